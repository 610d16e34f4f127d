/*
 * Provides the base hit reaction that the other surfaces extend, and each override calls it first.
 * A shot spawns a particle and a decal facing along the hit normal, plus optional flames and a
 * sound. A melee hit spawns the same particle and decal with no rotation and no flames. Particles
 * and flames are parented so they move with the surface, while decals are not, and both methods
 * return false, meaning no kill.
 */
using UnityEngine;
using System.Collections;

public class HitSurface : MonoBehaviour {

    public GameObject particle;
    public GameObject decal;
    public GameObject fireParticle;
    public AudioSource audioSource;
    public AudioClip audioClip, meleeClip;

    public virtual bool Hit(RaycastHit hit, Vector3 force, float damage, bool fire, LevelManager.DamageType dmgType)
    {
        if (particle)
        {
            GameObject pss = (GameObject)Instantiate(particle, hit.point, Quaternion.LookRotation(hit.normal));
            pss.transform.parent = transform;
            Destroy(pss, 2);
        }
        if (decal)
        {
            GameObject dcl = (GameObject)Instantiate(decal, hit.point, Quaternion.LookRotation(hit.normal));
            Destroy(dcl, 2);
        }
        if (fire && fireParticle)
        {
            GameObject flames = (GameObject)Instantiate(fireParticle, hit.point, Quaternion.LookRotation(hit.normal));
            flames.transform.parent = transform;
            // Flames stop emitting after five seconds and are destroyed two seconds later, so
            // particles already alive can fade out.
            StartCoroutine(EndFire(flames));
        }
        if (audioSource && audioClip)
        {
            PlayOneShot(audioClip);
        }

        return false;
    }

    protected void PlayOneShot(AudioClip clip)
    {
        // A clip that is still playing is not interrupted, so rapid hits give one sound instead of
        // cutting each other off.
        if (!audioSource.isPlaying)
        {
            audioSource.clip = clip;
            // Volume is reapplied from the game's setting on every play.
            audioSource.volume = GameManager.instance.GetVolume(1.0f);
            audioSource.Play();
        }
    }

    public virtual bool HitMelee(Vector3 point, Vector3 force, float damage)
    {
        if (particle)
        {
            GameObject pss = (GameObject)Instantiate(particle, point, Quaternion.identity);
            pss.transform.parent = transform;
            Destroy(pss, 2);
        }
        if (decal)
        {
            GameObject dcl = (GameObject)Instantiate(decal, point, Quaternion.identity);
            Destroy(dcl, 2);
        }
        if (audioSource && meleeClip)
        {
            PlayOneShot(meleeClip);
        }
        return false;
    }

    protected IEnumerator EndFire(GameObject f)
    {
        ParticleSystem[] particles = f.GetComponentsInChildren<ParticleSystem>();
        yield return new WaitForSeconds(5);
        foreach(ParticleSystem p in particles)
        {
            p.Stop();
        }
        Destroy(f, 2);
    }
}
