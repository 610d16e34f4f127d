/*
 * Drives a melee weapon's hit collider and its wear. Melee input events make the collider solid
 * while attacking and a trigger otherwise. On collision, HitBody and HitFat read isAttacking,
 * damage and force, then call Hit. Each Hit wears the weapon through the save by a random amount
 * up to a per-type cap. When the save reports the weapon broken, the model is swapped for two
 * pieces, the collider is reshaped, and damage and force fall to 10% and 1%.
 */
using UnityEngine;

public class MeleeWeapon : MonoBehaviour {

    public AudioSource audioSouce;
    public AudioClip audioClip;
    public Animator animator;
    public GameObject actual, partA, partB;
    public float damage = 10, force = 2;
    protected bool broked = false;
    protected bool attacking;
    protected float endurance = 100;
    protected Collider collider;
    protected GunController controller;
    public bool indestructible;
    /// <summary>
    /// Upper bound of random wear per hit: axe 0.1, baseball 0.2 and katana 0.05, while other types
    /// keep 1.
    /// </summary>
    protected float maxDamage = 1.0f;
	// Use this for initialization
	void Start () {
        collider = GetComponent<Collider>();
        controller = GetComponentInParent<GunController>();
        switch (controller.weaponType)
        {
            case Weapon.WpnType.Axe: maxDamage = 0.1f; break;
            case Weapon.WpnType.Baseball: maxDamage = 0.2f; break;
            case Weapon.WpnType.Katana: maxDamage = 0.05f; break;
        }
	}
	
	// Update is called once per frame
	void Update () {
        // Pitch follows the time scale, so the weapon's sound slows along with the game.
        audioSouce.pitch = Time.timeScale;
	}

    void OnEnable()
    {
        InputManager.MeleeEvent += Attack;
        InputManager.MeleeEndEvent += EndAttack;
    }

    void OnDisable()
    {
        InputManager.MeleeEvent -= Attack;
        InputManager.MeleeEndEvent -= EndAttack;
    }

    protected void Attack(string animTrigger)
    {
        // A solid collider during the attack is what lets the struck bodies' OnCollisionEnter
        // fire.
        collider.isTrigger = false;
        attacking = true;
    }

    protected void EndAttack()
    {
        collider.isTrigger = true;
        attacking = false;
    }

    public bool isAttacking()
    {
        return attacking;
    }

    public float GetDamage()
    {
        float dmg = broked ? 0.1f : 1.0f;
        return damage * dmg;
    }

    public float GetForce()
    {
        float frc = broked ? 0.01f : 1.0f;
        return force * frc;
    }

    public void Hit()
    {
        // Broken or indestructible weapons take no more wear.
        if (broked || indestructible) { return; }
        float toDamage = Random.Range(0.0f, maxDamage);
        if (GameManager.instance.GetActualSave().DamageWeapon(controller.weaponType, toDamage))
        {
            GameManager.instance.GetActualSave().BreakWeapon(controller.weaponType);
            broked = true;
            BoxCollider boxCollider = GetComponent<BoxCollider>();
            Vector3 center = boxCollider.center;
            Vector3 size = boxCollider.size;
            actual.SetActive(false);
            partA.SetActive(true);
            partB.SetActive(true);
            // Unparenting lets part B fall away on its own instead of following the weapon.
            partB.transform.parent = null;
            // The collider is resized to fit the broken piece that stays in hand.
            center.x = -0.2f;
            center.z = -0.1f;
            size.x = 1;
            size.z = 0.3f;
            boxCollider.center = center;
            boxCollider.size = size;
            audioSouce.PlayOneShot(audioClip, GameManager.instance.GetVolume(1.0f));
        }
    }
}
