/*
 * Reacts to a shot by scoring on the scene's ZombieLauncher and spawning a two-second particle. It
 * cancels the body's velocity, launches it upward, plays a sound, and never reports a kill.
 */
using UnityEngine;

public class HitRagdoll : HitSurface {

    public override bool Hit(RaycastHit hit, Vector3 force, float damage, bool fire, LevelManager.DamageType dmgType)
    {
        FindObjectOfType<ZombieLauncher>().Score();
        GameObject pss = (GameObject)Instantiate(particle, hit.point, Quaternion.identity);
        Destroy(pss, 2);
        Rigidbody body = GetComponent<Rigidbody>();
        body.AddForce(-body.velocity + Vector3.up * 100, ForceMode.VelocityChange);
        audioSource.PlayOneShot(audioClip);
        return false;
    }
}
