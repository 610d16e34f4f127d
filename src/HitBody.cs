/*
 * Turns hits on one body part into damage on its BodyController. The base HitSurface effects play
 * first, then the damage is scaled by percent, and a killing blow pushes the part 1.5 times
 * harder. Clicking a part on the Zombie layer asks the player for a touch point and spawns a
 * five-second particle facing the camera. Melee collisions arrive through OnCollisionEnter, and a
 * head part struck by anything not tagged Bate hands the hit to its parent's HitBody. After
 * SetDead, Hit and HitMelee return false before any damage is dealt.
 */
using UnityEngine;

public class HitBody : HitSurface {

    public GameObject touchParticle;
    /// <summary>
    /// Multiplier on incoming damage for this part, so 0.5 turns a 40-point hit into 20.
    /// </summary>
    public float percent = 1.0f;
    public BodyController controller;
    protected FPSController player;
    protected AIController ai;
    bool dead = false;
    // Use this for initialization
    void Start () {
        player = GameManager.instance.GetLevelManager().GetPlayerFPSController();
        // A controller not assigned in the inspector is the parent's; ai is the controller's.
        if (!controller)
        {
            controller = GetComponentInParent<BodyController>();
        }
        ai = controller.GetComponent<AIController>();
    }

    void OnMouseDown()
    {
        if(gameObject.layer == LayerMask.NameToLayer("Zombie") && player)
        {
            if (player.SetTouchPoint(transform))
            {
                // The particle is placed 0.1 units toward the camera from the part's position and
                // is rotated to face the camera.
                Vector3 normal = Camera.main.transform.position - transform.position;
                GameObject particle = (GameObject)Instantiate(touchParticle, transform.position + normal.normalized * 0.1f, Quaternion.LookRotation(normal));
                particle.transform.parent = transform;
                Destroy(particle, 5.0f);
            }
        }
        
    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.collider.gameObject.layer == LayerMask.NameToLayer("Melee"))
        {
            MeleeWeapon melee = collision.collider.GetComponent<MeleeWeapon>();
            if (melee.isAttacking())
            {
                if (name.Contains("Head") && collision.collider.tag != "Bate")
                {
                    // The head's parent must carry a HitBody, and the whole hit is resolved there
                    // instead of here.
                    transform.parent.GetComponent<HitBody>().HitMelee(collision.contacts[0].point, -collision.contacts[0].normal * melee.GetForce(), melee.GetDamage());
                }
                else
                {
                    HitMelee(collision.contacts[0].point, -collision.contacts[0].normal * melee.GetForce(), melee.GetDamage());
                }
                // Reports the landed blow to the weapon, which can wear it down or break it.
                melee.Hit();
            }
        }
    }

    public override bool Hit(RaycastHit hit, Vector3 force, float damage, bool fire, LevelManager.DamageType dmgType)
    {
        bool death = base.Hit(hit, force, damage, fire, dmgType);
        // The base particles, decal and sound have already played at this point, even for a dead
        // part.
        if(dead) { return false; }
        
        if (controller)
        {
            // Damage returns true on a kill, and the force is then raised by half before the
            // impulse below.
            if (controller.Damage(transform, damage * percent, force.magnitude, fire, dmgType))
            {
                force *= 1.5f;
                death = true;
            }
            else if (ai && ai.enabled)
            {//Applys a hit reaction animation
                ai.Damaged();
            }
            
        }
        // The impulse goes to the rigidbody the ray reports at the hit point.
        if (hit.rigidbody)
        {
            hit.rigidbody.AddForceAtPosition(force, hit.point, ForceMode.Impulse);
        }
        return death;
    }

    public override bool HitMelee(Vector3 point, Vector3 force, float damage)
    {
        bool death = base.HitMelee(point, force, damage);
        if(dead) { return false; }
        if (controller)
        {
            if (controller.Damage(transform, damage * percent, force.magnitude, false, LevelManager.DamageType.Melee))
            {
                force *= 1.5f;
                death = true;
            }   
        }
        // A melee hit has no ray, so the impulse goes to this object's own Rigidbody, if it has
        // one.
        Rigidbody body = GetComponent<Rigidbody>();
        if (body)
        {
            body.AddForceAtPosition(force, point, ForceMode.Impulse);
        }
        return death;
    }

    public void SetDead()
    {
        dead = true;
    }

    public bool isDead()
    {
        return dead;
    }
}
