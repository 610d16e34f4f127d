/*
 * Aims one gun of a pair from mouse or stick deltas and fires it. OnEnable resets the parent pivot
 * and subscribes to the left or right aim event depending on type, and OnDisable unsubscribes.
 * Each aim input rotates the pivot and, if no shot is running, triggers the "Shot" animation at
 * eight times speed. StartShot spawns a bullet with flash and sound, and EndShot clears the flag
 * so a later aim can fire again.
 */
using UnityEngine;

public class UziRunner : MonoBehaviour
{
    public enum UziRunnerType { Left, Right };

    public UziRunnerType type;

    public Transform exitPoint;

    public vp_MuzzleFlash muzzle;

    public AudioSource audio;

    public SpriteRenderer crossair;

    public AudioClip shotSound;

    public GameObject bulletPrefab;

    public float sensitivity = 4.0f;

    protected Transform rotatePoint;

    protected Vector3 rotation;

    protected Animator animator;

    protected bool shooting;

    void Start()
    {

        animator = GetComponent<Animator>();
    }

    void OnEnable()
    {
        rotatePoint = transform.parent;
        // The pivot and the stored angles are zeroed on every enable, so aiming restarts centred.
        rotatePoint.localRotation = Quaternion.identity;
        rotation = Vector3.zero;

        if (type == UziRunnerType.Left)
            InputManager.AimLeftEvent += this.AimEvent;
        else
            InputManager.AimRightEvent += this.AimEvent;
    }

    void OnDisable()
    {
        if (type == UziRunnerType.Left)
            InputManager.AimLeftEvent -= this.AimEvent;
        else
            InputManager.AimRightEvent -= this.AimEvent;
    }

    public void StartShot()
    {
        GameObject bulletGM = ((GameObject)Instantiate(bulletPrefab, exitPoint.position, exitPoint.rotation));
        bulletGM.GetComponent<Bullet>().Init(null);
        muzzle.Shoot();
        audio.PlayOneShot(shotSound, GameManager.instance.GetVolume());
        audio.pitch = Time.timeScale;
    }

    public void EndShot()
    {
        shooting = false;
        animator.speed = 1.0f;
    }

    public void AimEvent(Vector2 deltaPosition)
    {
        if (type == UziRunnerType.Left)
            Aim(deltaPosition, -45.0f, 20.0f);
        else
            Aim(deltaPosition, -20.0f, 45.0f);
    }

    public void Aim(Vector2 deltaPosition, float min, float max)
    {
        float sens = sensitivity * GameManager.instance.GetLookSens();
        // With sensitivity 4, look sensitivity 1, time scale 1 and a y delta of 2, rotation.x
        // drops by 2 × 1.15 × 4 = 9.2 degrees.
        rotation.x -= deltaPosition.y * Time.timeScale * 1.15f * sens;
        rotation.y += deltaPosition.x * Time.timeScale * 1.15f * sens;

        rotation.x = Mathf.Clamp(rotation.x, -30.0f, 10.0f);
        // Yaw limits mirror each other by side: Left uses -45 to 20 and Right uses -20 to 45.
        rotation.y = Mathf.Clamp(rotation.y, min, max);

        rotatePoint.localRotation = Quaternion.Euler(rotation);

        // The flag stays set until EndShot, so steady aiming doesn't retrigger the animation.
        if (!shooting)
        {
            shooting = true;
            animator.SetTrigger("Shot");
            animator.speed = 8.0f;
        }
    }
}
