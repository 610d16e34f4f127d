/*
 * Holds the per-level state. It registers itself with the GameManager on Awake and unregisters on
 * destroy, keeps lists of zombie and survivor AIs, and tracks elapsed time, notes found, kills and
 * extra points for scoring. Each frame it runs a bullet-time meter that can randomly trigger slow
 * motion through the GameManager's time manager. Every two seconds it recomputes an intensity
 * level from nearby zombies. It also packs nav-layer flags into masks for agents and records
 * one-time game events, passing them to the MissionManager or failing the player on "LOSE".
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Inspector-editable set of nav area flags, packed into an int mask by GetNavLayer.
    /// </summary>
    [Serializable]
    public class NavLayers
    {
        public bool normal = true;
        public bool notWalkable;
        public bool jump = false;
        public bool puerta0 = false;
        public bool puerta1 = false;
        public bool puerta2 = false;
        public bool puerta3 = false;
        public bool puerta4 = false;
        public bool puerta5 = false;
        public bool puerta6 = false;
        public bool puerta7 = false;
        public bool puerta8 = false;
        public bool puerta9 = false;

        public int GetNavLayer()
        {
            // Builds a binary string with the most significant bit first, so normal is bit 0,
            // notWalkable bit 1, jump bit 2, and puerta0 to puerta9 are bits 3 to 12. With only
            // normal and jump set, the string ends in "101" and the result is 5.
            string binario = string.Empty;

            binario += (puerta9) ? "1" : "0";
            binario += (puerta8) ? "1" : "0";
            binario += (puerta7) ? "1" : "0";
            binario += (puerta6) ? "1" : "0";
            binario += (puerta5) ? "1" : "0";
            binario += (puerta4) ? "1" : "0";
            binario += (puerta3) ? "1" : "0";
            binario += (puerta2) ? "1" : "0";
            binario += (puerta1) ? "1" : "0";
            binario += (puerta0) ? "1" : "0";

            binario += (jump) ? "1" : "0";
            binario += (notWalkable) ? "1" : "0";
            binario += (normal) ? "1" : "0";

            return Convert.ToInt32(binario, 2);
        }
    }

    public enum DamageType
    {
        None, Melee, Launcher, Respawn, Fat,
        RevolverNormal, RevolverEmpty, RevolverFire, RevolverExplosive,
        DRS50Normal, DRS50Empty, DRS50Fire, DRS50Explosive,
        M4Normal, M4Empty, M4Fire, M4Explosive,
        ShotgunNormal, ShotgunFire,
        UziNormal, UziEmpty,
        RPGNormal, RPGFire
    }

    /// <summary>
    /// Compared against the survivor plus zombie count by isMaxCharacters.
    /// </summary>
    public int maxCharacters = 15;
    public float bulletTimeLimit = 250.0f;
    public float bulletTimeReduction = 100.0f;
    public int maxTime = 3600;
    public int maxNotes = 1;

    public NavLayers survivorLayers;
    public NavLayers zombieLayers;

    /// <summary>
    /// Meter that Update clamps to the range from minus bulletTimeLimit to twice bulletTimeLimit.
    /// It drains by bulletTimeReduction per second while the player can start bullet time and is
    /// held at minus bulletTimeLimit otherwise.
    /// </summary>
    public float bulletTime;

    /// <summary>
    /// Grows on each new AddZombie and is not lowered by RemoveZombie, so it counts every zombie
    /// that took part; it is the kill-ratio denominator.
    /// </summary>
    protected int maxZombies;
    protected int zombiesDead;

    protected float time;
    protected int notes;
    protected int extra;

    protected FPSController player = null;
    protected List<string> gameEvents = new List<string>();

    protected List<ZombieAI> zombies = new List<ZombieAI>();
    protected List<SurvivorAI> survivors = new List<SurvivorAI>();

    /// <summary>
    /// CalculateIntensidad keeps this between 1 and 9, but the setter and the Add and Sub methods
    /// can move it outside that range.
    /// </summary>
    protected int intensidad = 1;
    protected float intensidadTimer = 2.0f;

    /// <summary>
    /// Registering here lets other components' Start fetch this object through the GameManager, as
    /// MusicManager does.
    /// </summary>
    void Awake()
    {
        GameManager.instance.SetLevelManager(this);
        player = FindObjectOfType<FPSController>();
        GetComponent<FPSDisplay>().enabled = false;
    }

    public Transform GetPlayerTransform()
    {
        return player.transform;
    }

    public CharacterController GetPlayerController()
    {
        return player.GetComponent<CharacterController>();
    }

    public FPSController GetPlayerFPSController()
    {
        return player;
    }

    public GameObject GetPlayerGameObject()
    {
        return player.gameObject;
    }

    void Update()
    {
        time += Time.deltaTime;

        // Clamping first bounds any value written to the public field before this frame's drain.
        bulletTime = Mathf.Clamp(bulletTime, -bulletTimeLimit, bulletTimeLimit * 2.0f);

        if (player && player.CanStartBulletTime())
        {
            bulletTime -= Time.deltaTime * bulletTimeReduction;

            // Only a meter above the limit triggers anything. It is cut back to the limit, and
            // with a 5% chance per frame (Range(0,100) gives 0 to 99, and 0 to 4 pass) starts slow
            // motion at scale 0.5, lasting 2 seconds, with a 1-second fade-in and a 2-second
            // fade-out.
            if (bulletTime > bulletTimeLimit)
            {
                bulletTime = bulletTimeLimit;

                if (UnityEngine.Random.Range(0, 100) < 5)
                {
                    player.BulletTime();
                    GameManager.instance.timeManager.BulletTime(0.5f, 2.0f, 1.0f, 2.0f);
                }
            }
            else
            if (bulletTime < 0.0f)
            {
                // Negative values are raised to zero only while bullet time is possible; otherwise
                // the else branch resets the meter.
                bulletTime = 0.0f;
            }
        }
        else
        {
            bulletTime = -bulletTimeLimit;
        }

        intensidadTimer -= Time.deltaTime;

        if (intensidadTimer < 0.0f)
        {
            intensidadTimer = 2.0f;
            CalculateIntensidad();
        }
    }

    protected void CalculateIntensidad()
    {
        float total = 0.0f;

        // Each zombie within 25 units adds 25 minus its distance, so one zombie at 5 units adds
        // 20. The sum times 0.05 is clamped to 0 to 8, then 1 is added and the result rounded. A
        // sum of 20 gives 2, and a sum of 160 or more gives 9.
        foreach (ZombieAI zombie in zombies)
        {
            float dist = Vector3.Distance(zombie.transform.position, player.transform.position);

            if (dist < 25.0f)
            {
                total += 25.0f - dist;
            }
        }

        total = Mathf.Clamp(total * 0.05f, 0, 8);
        intensidad = Mathf.RoundToInt(total + 1.0f);
    }

    public string GetLevelName()
    {
        // Indexed by the selected level minus one, so level 1 is Tutorial and level 7 is Final
        // Boss. Any other value is outside the array and throws.
        string[] name = { "Tutorial", "Level 01", "Level 02", "Level 03", "Level 04", "Level 05", "Final Boss" };
        int sel = GameManager.instance.GetSelectedLevel() - 1;
        return name[sel];
    }

    public void SetIntensidad(int i) { intensidad = i; }

    public int GetIntensidad() { return intensidad; }
    /// <summary>
    /// Add and Sub return the value from before the change, as the postfix operators do.
    /// </summary>
    public int AddIntensidad() { return intensidad++; }
    public int SubIntensidad() { return intensidad--; }

    public int GetTotalZombies() { return maxZombies; }
    public void AddExtra(int value) { extra += value; }
    public int GetFoundedNotes() { return notes; }
    /// <summary>
    /// Notes found never exceed maxNotes.
    /// </summary>
    public void NoteFounded() { notes = Mathf.Clamp(notes + 1, 0, maxNotes); }
    public void ZombieDie() { zombiesDead++; }
    public int GetZombiesDead() { return zombiesDead; }
    public float GetTime() { return time; }

    public float CalculateScore()
    {
        // Full 50000 when the level took at most maxTime seconds, shrinking in proportion beyond
        // that: 7200 s with maxTime 3600 gives 25000. At zero elapsed time the division gives
        // infinity, which Clamp01 caps at 1.
        float tScore = Mathf.Clamp01(maxTime / time) * 50000.0f;
        // Notes are worth up to 250000 and kills up to 150000, each by the fraction achieved. Each
        // share is paid in full when its maximum is zero. Extra is then added and the total
        // clamped to 0 to 999999.
        float nScore = (maxNotes > 0) ? Mathf.Clamp01((float)notes / (float)maxNotes) * 250000.0f : 250000.0f;
        float kScore = (maxZombies > 0) ? Mathf.Clamp01((float)zombiesDead / (float)maxZombies) * 150000.0f : 150000.0f;

        return Mathf.Clamp(tScore + nScore + kScore + extra, 0.0f, 999999.0f);
    }

    public float GetCurrentScore()
    {
        // Running score that counts only notes and extra. Unlike the final score, it gives no note
        // share when maxNotes is zero.
        float nScore = (maxNotes > 0) ? Mathf.Clamp01((float)notes / (float)maxNotes) * 250000.0f : 0.0f;

        return Mathf.Clamp(nScore + extra, 0.0f, 999999.0f);
    }

    public int GetSurvivorLayers() { return survivorLayers.GetNavLayer(); }
    public int GetZombieLayers() { return zombieLayers.GetNavLayer(); }

    /// <summary>
    /// True only when the count strictly exceeds maxCharacters, so with 15 it becomes true at 16
    /// characters.
    /// </summary>
    public bool isMaxCharacters() { return maxCharacters < (survivors.Count + zombies.Count); }

    public NavLayers GetRawSurvivorLayers() { return survivorLayers; }
    public NavLayers GetRawZombieLayers() { return zombieLayers; }

    /// <summary>
    /// Pushes the new mask to every survivor registered at this moment.
    /// </summary>
    public void SetSurvivorLayers(NavLayers navLayers)
    {
        survivorLayers = navLayers;

        foreach (SurvivorAI a in survivors)
        {
            a.SetNavLayer(survivorLayers.GetNavLayer());
        }
    }

    public void SetZombieLayers(NavLayers navLayers)
    {
        zombieLayers = navLayers;

        foreach (ZombieAI a in zombies)
        {
            a.SetNavLayer(zombieLayers.GetNavLayer());
        }
    }

    public void RegisterGameEvent(string gameEvent, string message)
    {
        // An empty message skips the on-screen text, but the event is still recorded.
        if (message.Length > 0)
        {
            GetPlayerFPSController().gui.SetMessage(message, 1.0f);
        }

        // Each event is handled once; repeats only show the message. "LOSE" fails the player
        // instead of reaching the MissionManager, which is fetched from this same object.
        if (!gameEvents.Contains(gameEvent))
        {
            gameEvents.Add(gameEvent);

            if (gameEvent == "LOSE")
            {
                player.Fail();
            }
            else
            {
                GetComponent<MissionManager>().SetMission(gameEvent);
            }
        }
    }

    public bool EventExists(string gameEvent)
    {
        return gameEvents.Contains(gameEvent);
    }

    /// <summary>
    /// Returns true for an empty array.
    /// </summary>
    public bool EventsExists(string[] gameEvent)
    {
        foreach(string a in gameEvent)
        {
            if (!gameEvents.Contains(a))
            {
                return false;
            }
        }

        return true;
    }

    public void AddSurvivor(SurvivorAI survivor)
    {
        if (!survivors.Contains(survivor))
        {
            survivors.Add(survivor);
        }
    }

    public void RemoveSurvivor(SurvivorAI survivor)
    {
        if (survivors.Contains(survivor))
        {
            survivors.Remove(survivor);
        }
    }

    public void AddZombie(ZombieAI zombie)
    {
        if (!zombies.Contains(zombie))
        {
            maxZombies++;

            zombies.Add(zombie);
        }
    }

    public void RemoveZombie(ZombieAI zombie)
    {
        if (zombies.Contains(zombie))
        {
            zombies.Remove(zombie);
        }
    }

    public int GetZombieCount()
    {
        return zombies.Count;
    }

    public ZombieAI[] GetZombiesInArea(Vector3 position, float distance)
    {
        List<ZombieAI> areaZombies = new List<ZombieAI>();

        foreach(ZombieAI zombie in zombies)
        {
            float dist = Vector3.Distance(zombie.transform.position, position);

            if(dist < distance)
            {
                areaZombies.Add(zombie);
            }
        }

        return areaZombies.ToArray();
    }

    /// <summary>
    /// Survivors come before zombies in the result. As in the other area queries, a character
    /// exactly at the given distance is excluded.
    /// </summary>
    public AIController[] GetCharactersInArea(Vector3 position, float distance)
    {
        List<AIController> areaCharacters = new List<AIController>();

        foreach (SurvivorAI survivor in survivors)
        {
            if (Vector3.Distance(survivor.transform.position, position) < distance)
            {
                areaCharacters.Add(survivor);
            }
        }

        foreach (ZombieAI zombie in zombies)
        {
            if (Vector3.Distance(zombie.transform.position, position) < distance)
            {
                areaCharacters.Add(zombie);
            }
        }

        return areaCharacters.ToArray();
    }

    public SurvivorAI[] GetSurvivorsInArea(Vector3 position, float distance)
    {
        List<SurvivorAI> areaSurvivors = new List<SurvivorAI>();

        foreach (SurvivorAI survivor in survivors)
        {
            float dist = Vector3.Distance(survivor.transform.position, position);

            if (dist < distance)
            {
                areaSurvivors.Add(survivor);
            }
        }

        return areaSurvivors.ToArray();
    }

    /// <summary>
    /// Returns null when no zombie is registered. Unlike GetClosestSurvivor, it applies no isAlive
    /// filter.
    /// </summary>
    public ZombieAI GetClosestZombie(Vector3 position)
    {
        ZombieAI finalResult = null;
        float bestDistance = float.MaxValue;

        foreach (ZombieAI zombie in zombies)
        {
            float distance = Vector3.Distance(zombie.transform.position, position);

            if(distance < bestDistance)
            {
                finalResult = zombie;
                bestDistance = distance;
            }
        }

        return finalResult;
    }

    public SurvivorAI GetClosestSurvivor(Vector3 position)
    {
        // Skips survivors whose isAlive is false, and returns null if none qualify.
        SurvivorAI finalResult = null;
        float bestDistance = float.MaxValue;

        foreach (SurvivorAI survivor in survivors)
        {
            if (survivor.isAlive())
            {
                float distance = Vector3.Distance(survivor.transform.position, position);

                if (distance < bestDistance)
                {
                    finalResult = survivor;
                    bestDistance = distance;
                }
            }
        }

        return finalResult;
    }

    void OnDestroy()
    {
        GameManager.instance.SetLevelManager(null);
    }
}
