/*
 * Adaptive music that alternates between channel activo and the next channel. Each track holds a
 * clip and loop regions tagged with an intensity. The active channel repeats the current region by
 * jumping back to its start at the region's end, and after a random number of repeats a different
 * track starts on the other channel and the two crossfade. Every two seconds the region's
 * intensity is compared with the LevelManager's, and a better region is queued to take over at the
 * next loop end. On player death or victory, both channels stop and a single clip plays instead.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    [System.Serializable]
    public class Bucle
    {
        public float start;
        public int intensidad = 1;
        public float end = 1.0f;
        public int transicion = -1;
    }

    [System.Serializable]
    public class TemaMusical
    {
        public AudioClip pista;
        public Bucle[] bucles;

        [HideInInspector]
        public Bucle actual;
        protected Bucle siguiente;

        /// <summary>
        /// A queued region replaces actual only at Switch, which FinPista calls at a loop end; a
        /// later Next overwrites an earlier one.
        /// </summary>
        public void Next(Bucle n) { siguiente = n; }
        public bool IsWaiting() { return (siguiente != null); }
        
        public void Switch()
        {
            actual = siguiente;
            siguiente = null;
        }

        /// <summary>
        /// Needs transicion to be a valid index; CheckIntensidad calls this only when it is 0 or
        /// more.
        /// </summary>
        public void Transition()
        {
            Next(bucles[actual.transicion]);
        }
    }

    public AudioSource[] canales;
    public TemaMusical[] pistas;
    public AudioClip muerte;
    public AudioClip victory;

    protected int activo;
    protected TemaMusical actual;
    protected int repeticiones;
    protected bool cambiando;
    protected float intensidadTimer = 0.0f;
    protected bool fin;
    protected LevelManager lvlManager;

    void Start()
    {
        // CambioPista reads the LevelManager through the GameManager itself, so it works before
        // lvlManager is assigned, provided the LevelManager registered in its Awake.
        CambioPista();
        lvlManager = GameManager.instance.GetLevelManager();
    }

    void Update()
    {
        // Once fin is set, the death or victory clip plays out and nothing else runs.
        if (actual == null || fin) return;

        FPSController player = lvlManager.GetPlayerFPSController();

        if (player.isDead())
        {
            fin = true;
            canales[(activo + 1) % canales.Length].Stop();
            canales[activo].Stop();
            canales[activo].volume = GameManager.instance.GetMusicVolume();
            canales[activo].clip = muerte;
            canales[activo].time = 0.0f;
            canales[activo].loop = false;
            canales[activo].Play();
            return;
        }

        if (player.IsWinner())
        {
            fin = true;
            canales[(activo + 1) % canales.Length].Stop();
            canales[activo].Stop();
            canales[activo].volume = GameManager.instance.GetMusicVolume();
            canales[activo].clip = victory;
            canales[activo].time = 18.85f;
            canales[activo].loop = false;
            canales[activo].Play();
            return;
        }

        // The old channel eases toward silence and the other toward music volume. Once within 5%
        // of both targets, the volumes are snapped, the old channel is disabled and the roles
        // swap. No loop-end check runs during the fade.
        if (cambiando)
        {
            // LERP
            canales[activo].volume = Mathf.Lerp(canales[activo].volume, 0.0f, Time.deltaTime * 0.25f);

            int otro = (activo + 1) % canales.Length;
            canales[otro].volume = Mathf.Lerp(canales[otro].volume, GameManager.instance.GetMusicVolume(), Time.deltaTime * 0.25f);

            if (canales[activo].volume < 0.05f && canales[otro].volume > (GameManager.instance.GetMusicVolume() * 0.95f))
            {
                canales[activo].volume = 0.0f;
                canales[otro].volume = GameManager.instance.GetMusicVolume();
                canales[activo].enabled = false;

                activo = otro;

                cambiando = false;
            }
        }
        else
        {
            // Looks one frame ahead. Dividing by timeScale turns scaled frame time back into real
            // time, so at scale 0.5 a 0.01 s scaled step counts as 0.02 s. The jump back therefore
            // happens before the region end is passed.
            if (canales[activo].time + (Time.deltaTime / Time.timeScale) > actual.actual.end)
            {
                FinPista();
            }
        }

        intensidadTimer += Time.deltaTime;

        if (intensidadTimer > 2.0f)
        {
            CheckIntensidad();
        }
    }

    /// <summary>
    /// At each loop end this counts a repeat, applies a queued region (restarting the count) and
    /// jumps back to the region start. maxRepeticiones is 10 minus a tenth of the region length, so
    /// a 30 s region gives 7. A track change happens once repeticiones exceeds a fresh random value
    /// from 0 to 7, so longer regions change sooner.
    /// </summary>
    protected void FinPista()
    {
        repeticiones++;

        if (actual.IsWaiting())
        {
            actual.Switch();

            repeticiones = 0;
        }

        canales[activo].time = actual.actual.start;

        int maxRepeticiones = Mathf.RoundToInt(10 - ((actual.actual.end - actual.actual.start) / 10.0f));

        if (repeticiones > Random.Range(0, maxRepeticiones + 1))
        {
            CambioPista();
        }
    }

    /// <summary>
    /// Draws tracks until one differs from the current track, whenever more than one exists. It
    /// then picks the region whose intensity is nearest the level's: only gaps under 10 count, and
    /// on ties the first region wins. The region is started on the inactive channel, and setting
    /// cambiando makes Update crossfade.
    /// </summary>
    protected void CambioPista()
    {
        cambiando = true;

        int i = Random.Range(0, pistas.Length);

        while (pistas.Length > 1 && actual == pistas[i])
        {
            i = Random.Range(0, pistas.Length);
        }

        actual = pistas[i];

        // Calcular la repeticion correcta :)

        int levelIntensity = GameManager.instance.GetLevelManager().GetIntensidad();
        int bestScore = 10;
        Bucle bestOption = null;

        foreach (Bucle b in actual.bucles)
        {
            int score = Mathf.Abs(levelIntensity - b.intensidad);

            if (score < bestScore)
            {
                bestScore = score;
                bestOption = b;
            }
        }

        actual.actual = bestOption;

        int otro = (activo + 1) % canales.Length;

        canales[otro].enabled = true;
        canales[otro].clip = actual.pista;
        canales[otro].time = actual.actual.start;
        canales[otro].Play();
    }

    /// <summary>
    /// Rising intensity with a transition set queues that region; otherwise the nearest-intensity
    /// region is queued if it differs from the current one. For example, at level 4 with current
    /// intensity 2, no transition, and regions tagged 1, 2 and 5, the scores are 3, 2 and 1, so the
    /// region tagged 5 is queued. It takes effect only when FinPista switches.
    /// </summary>
    public void CheckIntensidad()
    {
        intensidadTimer = 0.0f;

        int levelIntensity = GameManager.instance.GetLevelManager().GetIntensidad();
        int actualIntensity = actual.actual.intensidad;

        if (levelIntensity != actualIntensity)
        {
            if (levelIntensity > actualIntensity && actual.actual.transicion >= 0)
            {
                actual.Transition();
            }
            else
            {
                int bestScore = 10;
                Bucle bestOption = null;

                foreach (Bucle b in actual.bucles)
                {
                    int score = Mathf.Abs(levelIntensity - b.intensidad);

                    if (score < bestScore)
                    {
                        bestScore = score;
                        bestOption = b;
                    }
                }

                if (bestOption != actual.actual)
                {
                    actual.Next(bestOption);
                }
            }
        }
    }
}
