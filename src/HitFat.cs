/*
 * Makes an exploding body that soaks up damage in life. Every shot or melee hit also adds its
 * damage to the level's bulletTime, and once life falls below zero the body explodes. Explode runs
 * once: it adds 100 bulletTime, counts a zombie death, and spawns the explosion effect. It then
 * damages the player, survivors and zombies within 10 units, scaled by radius over distance.
 * Zombies with a BodyController take the blast on a random bone, while another fat body takes it
 * as a melee hit that can chain into its own explosion. Kills from one blast unlock achievements
 * at 3 and 5, and the object then destroys itself.
 */
using UnityEngine;

public class HitFat : HitSurface {

    public GameObject explosion;
    public GameObject touchParticle;
    /// <summary>
    /// Only life strictly below zero explodes: with 50, a single 50-point hit leaves 0 and the body
    /// survives.
    /// </summary>
    public float life = 50;
    protected FPSController player;
    /// <summary>
    /// Keeps Explode from running a second time, for example when another blast reaches this body
    /// before it is destroyed.
    /// </summary>
    protected bool exploded = false;
    /// <summary>
    /// Counts only kills from this body's own blast, since each chained explosion keeps its own
    /// count.
    /// </summary>
    protected int kills = 0;
	// Use this for initialization
	void Start () {
        player = GameManager.instance.GetLevelManager().GetPlayerFPSController();
	}

    void OnMouseDown()
    {
        if (player.SetTouchPoint(transform))
        {
            Vector3 normal = Camera.main.transform.position - transform.position;
            GameObject particle = (GameObject)Instantiate(touchParticle, transform.position + normal.normalized * 0.1f, Quaternion.LookRotation(normal));
            particle.transform.parent = transform;
            Destroy(particle, 5.0f);
        }
    }

    public override bool Hit(RaycastHit hit, Vector3 force, float damage, bool fire, LevelManager.DamageType dmgType)
    {
        bool death = base.Hit(hit, force, damage, fire, dmgType);
        // Every hit feeds bulletTime by its damage, whether or not it kills.
        GameManager.instance.GetLevelManager().bulletTime += damage;
        life -= damage;
        if (life < 0)
        {
            death = true;
            Explode(true);
        }
        return death;
    }

    public override bool HitMelee(Vector3 point, Vector3 force, float damage)
    {
        bool death = base.HitMelee(point, force, damage);
        GameManager.instance.GetLevelManager().bulletTime += damage;
        life -= damage;
        if (life < 0)
        {
            death = true;
            Explode(true);
        }
        return death;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Melee"))
        {
            MeleeWeapon melee = collision.collider.GetComponent<MeleeWeapon>();
            if (melee.isAttacking())
            {
                // A melee hit that makes this body explode unlocks the Insane achievement.
                if (HitMelee(collision.contacts[0].point, -collision.contacts[0].normal * melee.GetForce(), melee.GetDamage()))
                {
                    GameManager.instance.achievementsManager.Insane();
                }
                melee.Hit();
            }
        }
    }

    public void Explode(bool killed = false)
    {
        if (exploded) { return; }
        LevelManager lm = GameManager.instance.GetLevelManager();
        lm.bulletTime += 100;
        lm.ZombieDie();
        exploded = true;
        // The effect is raised one unit and given a random turn about the vertical axis.
        GameObject expl = (GameObject)Instantiate(explosion, transform.position + Vector3.up, Quaternion.AngleAxis(Random.Range(0.0f, 360.0f), Vector3.up));
        Destroy(expl, 5);
        float radius = 10;
        Vector3 direction = transform.position - player.transform.position;
        // Damage is radius / distance × 50, so the player takes 100 at 5 units and nothing at 10
        // or more.
        if (direction.magnitude < radius)
        {
            player.OnDamage(direction, (radius / direction.magnitude) * 50);
        }
        LevelManager level = GameManager.instance.GetLevelManager();
        SurvivorAI[] nearSurvivors = level.GetSurvivorsInArea(transform.position, radius);
        foreach(SurvivorAI survivor in nearSurvivors)
        {
            direction = transform.position - survivor.transform.position;
            float distance = direction.magnitude;
            // The area query's results are checked against the radius again before any damage.
            if (distance < radius)
            {
                // Both values passed to the survivor use the same falloff, for example 125 at 4
                // units.
                survivor.OnDamage(direction, (radius / distance) * 50, (radius / distance) * 50);
            }
        }
        HumanBodyBones[] bonesToHit = new HumanBodyBones[] { HumanBodyBones.Spine, HumanBodyBones.LeftUpperArm, HumanBodyBones.RightUpperArm, HumanBodyBones.Head };
        ZombieAI[] nearZombies = level.GetZombiesInArea(transform.position, radius);
        foreach (ZombieAI zombie in nearZombies)
        {
            // This direction points away from the blast, so the pushes below throw zombies
            // outward, whereas the player and survivor directions point toward it.
            direction = zombie.transform.position - transform.position;
            float distance = direction.magnitude;
            if (distance < radius)
            {
                BodyController body = zombie.GetComponent<BodyController>();
                if (body)
                {
                    // Random.Range with int bounds excludes the upper bound, so any of the four
                    // bones can be chosen.
                    HumanBodyBones hit = bonesToHit[Random.Range(0, bonesToHit.Length)];
                    Transform bone = body.GetBone(hit);
                    // Zombies take half the player's scale, radius / distance × 25, for example 50
                    // at 5 units.
                    if(body.Damage(bone,(radius/distance)*25, (radius/distance)*25, false, LevelManager.DamageType.Fat))
                    {
                        kills++;
                    }
                    // The chosen bone's Rigidbody gets the same falloff as an outward impulse,
                    // whether or not the zombie died.
                    bone.GetComponent<Rigidbody>().AddForce(direction.normalized * (radius / distance) * 25, ForceMode.Impulse);       
                }
                else if (zombie.gameObject != gameObject)
                {
                    // A zombie without a BodyController is expected to carry a HitFat, and the
                    // check above keeps this body from hitting itself.
                    HitFat fat = zombie.GetComponent<HitFat>();
                    float blastDamage = (radius / distance) * 25;
                    // Counts as a kill when the blast takes its life below zero and it explodes.
                    if (fat.HitMelee(transform.position,direction.normalized, blastDamage))
                    {
                        kills++;
                        // Every fat body that this blast sets off also unlocks ButterFlyEffect.
                        GameManager.instance.achievementsManager.ButterFlyEffect();
                    }
                }
            }      
        }
        // Three or more kills from this blast give ChainReaction, and five or more also give
        // Ecologic.
        if (kills >= 3)
        {
            GameManager.instance.achievementsManager.ChainReaction();
        }
        if (kills >= 5)
        {
            GameManager.instance.achievementsManager.Ecologic();
        }
        Destroy(gameObject);
    }
}
