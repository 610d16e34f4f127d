/*
 * Runs a wave-based zombie survival loop. Each wave sets a zombie quota and spawns zombies one at
 * a time at tagged spawn nodes that pass a distance and raycast test against the player. A wave
 * ends when the quota is spent and no zombies remain; an interlude then runs before the next wave
 * starts. FixedUpdate rechecks one node per tick, so the validNodes and validFats pools change
 * gradually, and Spawn only reads them. In Normal mode a trader and a cash pickup appear at tagged
 * points and are replaced each minute; in Arena mode the trader screen opens between waves
 * instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Waves : MonoBehaviour
{
    public enum WaveType { Normal, Arena }
    public WaveType type;
	/// <summary>
	/// Wave n's quota is startNumberZombies + n*extraZombiesPerWave, so with the defaults wave 1
	/// has 22 zombies and wave 5 has 30.
	/// </summary>
	public int startNumberZombies=20;
	public int extraZombiesPerWave=2;
    /// <summary>
    /// Seconds of interlude, counted after a wave's last zombie is gone, before NewWave runs.
    /// </summary>
    public float timeBetweenWaves = 10;

    public LayerMask layerMask;
    public float maxSpawnDistance = 100;
    public AudioClip startWaveSound;
    public AudioClip endWaveSound;
	public MissionAnimation mission;
    public EffectManager waveShow;

    public GameObject traderPrefab;
    public AudioClip traderSound;
    public GameObject cashPrefab;
    public AudioClip cashSound;    
	
	public GameObject[] zombies;

	/// <summary>
	/// Starts at 0, so the first interlude skips the wave-complete branch and NewWave then makes it
	/// 1.
	/// </summary>
	protected int wave=0;
	/// <summary>
	/// Zombies of the current wave not yet spawned; Spawn counts it down, and a wave can only end
	/// once it is 0.
	/// </summary>
	protected int zombieWave;
	protected int totalZombies;
	protected WaveNode[] nodes;
    protected List<WaveNode> validNodes;
    /// <summary>
    /// The valid nodes tagged WaveFat; this is the only pool used for the last zombies prefab.
    /// </summary>
    protected List<WaveNode> validFats;
    protected Transform[] traders;
    protected Transform[] cashPoints;
    protected GameObject trader;
    protected GameObject cash;
    protected GameObject player;
    protected float interludeTimer;

    protected LevelManager manager;

    /// <summary>
    /// Seconds since the last Spawn started; Update starts no new Spawn until it passes 2.
    /// </summary>
    protected float timeBetweenZombies;
    
    /// <summary>
    /// Starts at 1, so the very first FixedUpdate already checks a node.
    /// </summary>
    protected float nodeTimer = 1;
    protected int nodeIndex;
    protected int lastTrader;
    protected int lastCash;
    protected float traderTimer;
    protected float cashTimer;
    /// <summary>
    /// Trader price multiplier; the trader label shows 100 - 100*discount as a percentage.
    /// </summary>
    protected float discount = 1;

	protected AudioSource audioSource;

	private void Start()
	{
        manager = GameManager.instance.GetLevelManager();
	    player = manager.GetPlayerGameObject();
	    if (!player)
	    {
	        player = GameObject.FindGameObjectWithTag("Player");
	    }

        GameObject[] found = GameObject.FindGameObjectsWithTag("WaveTrader");
        traders = new Transform[found.Length];
	    for (int i = 0; i < traders.Length; i++)
		{
	        traders[i] = found[i].transform;
		}

        found = GameObject.FindGameObjectsWithTag("WaveCash");
        cashPoints = new Transform[found.Length];
        for (int i = 0; i < cashPoints.Length; i++)
        {
            cashPoints[i] = found[i].transform;
        }

        // Fat points fill the front of nodes and plain points follow, so CheckNode visits both
        // kinds in one round robin.
        GameObject[] fats = GameObject.FindGameObjectsWithTag("WaveFat");
        found = GameObject.FindGameObjectsWithTag("WaveNode");
        nodes = new WaveNode[fats.Length + found.Length];
	    for (int i = 0; i < fats.Length; i++)
	    {
            nodes[i] = new WaveNode(fats[i].transform, layerMask, maxSpawnDistance);
	    }
		for(int i=0;i<found.Length;i++)
		{
            nodes[i + fats.Length] = new WaveNode(found[i].transform, layerMask, maxSpawnDistance);
		}

        validNodes = new List<WaveNode>();
        validFats = new List<WaveNode>();

        // Moves the mission counter and the wave number display (through its grandparent) onto the
        // player's HUD.
        Transform missionHUD = player.GetComponent<FPSController>().gui.missionPos;
        mission.transform.parent = missionHUD;
        mission.transform.localPosition = Vector3.zero;
        mission.SetDestination(Vector3.zero);
        waveShow.transform.parent.parent = missionHUD;
        waveShow.transform.parent.localPosition = new Vector3(3.65f, 1.85f, 0);

	    audioSource = GetComponent<AudioSource>();

        GenerateTrader();
        StartCoroutine("GenerateCash");
	}

    private void Update()
	{
        timeBetweenZombies += Time.deltaTime;
        if (mission.gameObject.activeSelf)
        {
            // Shows unspawned plus living zombies against the quota: with a quota of 22, after 5
            // spawns and 2 kills it reads 17 + 3 = 20 / 22.
            mission.SetText((zombieWave + manager.GetZombieCount()).ToString() + " / " + totalZombies.ToString());
        }
        if (zombieWave == 0)
		{
            if (manager.GetZombieCount() == 0)
            {
                // interludeTimer is 0 only on the interlude's first frame, because it grows right
                // after, so the wave-end messages, achievements and save run once per wave.
                if (interludeTimer == 0 && wave > 0)
                {
                    mission.Erase();
                    if (type == WaveType.Normal)
                    {
                        player.GetComponent<FPSController>().gui.SetMessage("Wave complete!", 1);
                        if (wave >= 10)
                            GameManager.instance.achievementsManager.Survivor();
                        if (wave >= 25)
                            GameManager.instance.achievementsManager.UltimateSurvivor();

                        GameManager.instance.achievementsManager.WaveCompleted(wave);
                        GameManager.instance.GetActualSave().SetWaveData(Application.loadedLevel - 9, wave, Mathf.RoundToInt(manager.GetCurrentScore()));
                    }
                    else
                    {
                        player.GetComponent<FPSController>().gui.SetMessage("Victorious!", 1);
                        GameManager.instance.achievementsManager.BattleFinish(wave);
                    }
                    audioSource.PlayOneShot(endWaveSound, GameManager.instance.GetVolume());
                }

			    interludeTimer+=Time.deltaTime;
			    if (interludeTimer > timeBetweenWaves)
			    {
                    if (type == WaveType.Arena)
                    {
                        // Only Arena changes discount here. After wave 10 the upper bound is 0.9,
                        // so a discount of 1 becomes 0.9 and the trader shows 10% off.
                        discount = Mathf.Clamp(discount, 0.5f, 1f - wave / 100f);
                        ShowTrader();
                    }
                    NewWave();
			    }
            }
		}
        else if (timeBetweenZombies > 2 && !manager.isMaxCharacters())
		{
            StartCoroutine("Spawn");
		}
        
        traderTimer += Time.deltaTime;
        // Renews the trader every 60 seconds, whatever the wave; GenerateTrader resets
        // traderTimer.
        if (traderTimer > 60)
        {
            GenerateTrader();
        }
        cashTimer += Time.deltaTime;
        if (cashTimer > 60)
        {
            // GenerateCash holds cashTimer at or below 0 while it waits, so this does not restart
            // it every frame.
            StartCoroutine("GenerateCash");
        }
	}

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so roughly one node is checked per
        // second.
        nodeTimer += Time.deltaTime;
        if (nodeTimer > 1)
        {
            CheckNode();
        }
    }

    protected IEnumerator GenerateCash()
    {
        if (cash)
            Destroy(cash);
        if (type == WaveType.Normal)
        {
            int cp = lastCash;
            // A map with one cash point uses it every time.
            while (cp == lastCash && cashPoints.Length > 1)
            {
                cp = Random.Range(0, cashPoints.Length);
            }
            lastCash = cp;
            // The wait below lasts 10 to 60 seconds, so cashTimer climbs from -60 to at most 0 and
            // cannot pass 60 before it is reset.
            cashTimer = -60;
            float rt = Random.Range(10f, 60f);
            yield return new WaitForSeconds(rt);
            cashTimer = 0;
            // The integer Range excludes its upper bound: on wave 3 this gives 53 to 64.
            int c = Random.Range(50 + wave, 50 + wave * 5);
            cash = (GameObject)Instantiate(cashPrefab, cashPoints[cp].position + Vector3.up * 1.05f, cashPoints[cp].rotation);
            cash.GetComponent<CashAction>().Set(this, c);
        }
        else {
            cashTimer = 0;
        }
    }

    /// <summary>
    /// Called with the picked-up amount; it pays out and schedules the next cash drop.
    /// </summary>
    public void GetCash(int c)
    {
        audioSource.PlayOneShot(cashSound, GameManager.instance.GetVolume());
        GameManager.instance.GetActualSave().AddMoney(c);
        StartCoroutine("GenerateCash");
    }

    public void ShowTrader()
    {
        audioSource.PlayOneShot(traderSound, GameManager.instance.GetVolume());
        // Slows game time to 0.005 while the trader screen is shown. In Arena mode the
        // GenerateTrader call below only resets traderTimer.
        Time.timeScale = 0.005f;
        GameManager.instance.GetLevelManager().GetPlayerGameObject().GetComponent<FPSController>().gui.ShowTrader(discount);
        GenerateTrader();
    }

    protected void GenerateTrader()
    {
        if (trader)
            Destroy(trader);
        traderTimer=0;
        if(type == WaveType.Normal)
        {
            int t = lastTrader;
            // Draws again until the point differs from the previous trader's point.
            while(t == lastTrader)
            {
                t = Random.Range(0,traders.Length);
            }
            lastTrader = t;
            // On wave 8 dLimit is 0.9, so discount falls in [0.9, 0.98) and the label reads 2% to
            // 10%; later waves allow deeper discounts.
            float dLimit = Mathf.Clamp01((98 - wave) * 0.01f);
            discount = Random.Range(dLimit,0.98f);

            trader = (GameObject)Instantiate(traderPrefab, traders[t].position + Vector3.up * 1.05f, traders[t].rotation);
            trader.GetComponent<TraderAction>().Init(this);
            trader.GetComponentInChildren<EffectManager>().Text = Mathf.FloorToInt(100 - 100*discount) + "%";
        }
    }

    protected void CheckNode()
    {
        bool isValid = nodes[nodeIndex].Check(player.transform);
        // Adds a node to or removes it from the pools only on a change, so neither list holds
        // duplicates.
        if (isValid && !validNodes.Contains(nodes[nodeIndex]))
        {
            validNodes.Add(nodes[nodeIndex]);
            if (nodes[nodeIndex].node.tag == "WaveFat" && !validFats.Contains(nodes[nodeIndex]))
            {
                validFats.Add(nodes[nodeIndex]);
            }
        }
        else if (!isValid && validNodes.Contains(nodes[nodeIndex]))
        {
            validNodes.Remove(nodes[nodeIndex]);
            if (nodes[nodeIndex].node.tag == "WaveFat" && validFats.Contains(nodes[nodeIndex]))
            {
                validFats.Remove(nodes[nodeIndex]);
            }
        }
        // Steps through every node in turn, wrapping at the end.
        nodeIndex = (nodeIndex + 1) % nodes.Length;
        nodeTimer = 0;
    }

	protected void NewWave()
    {
        mission.gameObject.SetActive(true);
		interludeTimer = 0;
		wave++;
        waveShow.Text = wave.ToString();
        waveShow.PlayAnimation();
		zombieWave = startNumberZombies + wave*extraZombiesPerWave;
		totalZombies = zombieWave;
		
		mission.SetText(zombieWave.ToString()+"/"+totalZombies.ToString());
		mission.PlayText();

        if (type == WaveType.Normal)
        {
            player.GetComponent<FPSController>().gui.SetMessage("Next wave inbound!", 2);
        }
        else
        {
            player.GetComponent<FPSController>().gui.SetMessage("Prepare yourself!", 2);
        }
        // Saves the game at the start of each wave.
        GameManager.instance.SaveGame();
        audioSource.PlayOneShot(startWaveSound, GameManager.instance.GetVolume());
	}

	protected IEnumerator Spawn()
    {
        timeBetweenZombies = 0;

        // Any prefab index can be drawn, since the integer Range excludes zombies.Length.
        int z=Random.Range(0,zombies.Length);
        // The last prefab in zombies is spawned only at WaveFat nodes. Every other prefab can use
        // any valid node, fat nodes included. With no such node yet, the spawn waits for a later try.
        List<WaveNode> spawnNodes = z == zombies.Length - 1 ? validFats : validNodes;
        if (spawnNodes.Count == 0)
            yield break;
        // The quota drops only after a node is found, so a try that fails costs nothing.
        zombieWave--;
        int t=Random.Range(0,spawnNodes.Count);

        GameObject zombie = (GameObject)Instantiate(zombies[z], spawnNodes[t].node.position, spawnNodes[t].node.rotation);
        // Waits until the end of the frame before configuring the new zombie.
        yield return new WaitForEndOfFrame();
        zombie.GetComponent<ZombieAI>().SetBehaviour(AIController.AIBehaviour.Player);
        // Scaling by wave: on wave 5 the animation speed is 1.1 and health is 140, or HitFat life
        // is 110.
        zombie.GetComponent<Animator>().speed = 1 + (wave-1) * 0.025f;
        ZombieController body = zombie.GetComponent<ZombieController>();
        if (body)
        {
            body.health = 100 + (wave - 1) * 10;
        }
        else
        {
            zombie.GetComponent<HitFat>().life = 50 + (wave - 1) * 15;
        }
	}

    /// <summary>
    /// A spawn point, plus whether it passed its last check against the player.
    /// </summary>
    public class WaveNode
    {
        public Transform node;
        protected LayerMask layerMask;
        public bool valid=true;
        protected float maxSpawnDistance = 100;

        public WaveNode(Transform node, LayerMask mask, float distance)
        {
            this.node = node;
            layerMask = mask;
            maxSpawnDistance = distance;
        }

        public bool Check(Transform player)
        {
            Vector3 direction = node.position - player.position;
            // Valid when the node is closer than maxSpawnDistance and a ray from the player toward
            // the node, as long as the gap, hits a collider in layerMask.
            valid = direction.magnitude < maxSpawnDistance && Physics.Raycast(player.position, direction, direction.magnitude, (int)layerMask);
            return valid;
        }
    }
}
