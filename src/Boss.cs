/*
 * Drives a ground boss that chases the player, draws random attacks from its list and runs each as
 * a coroutine, takes damage and dies. Update gates its behaviour on health and the cooldown frame
 * counter: seeing the player sets it to 500, it counts down each active frame, and a negative
 * value is counted up to zero before the boss acts. Save copies the transform, health and facing
 * into a BossData and appends it to the game manager's list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(HealthBar))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Animator))]
public class Boss : MonoBehaviour
{
    private Animator anim;
    private Rigidbody2D rb;
    private AudioSource audioSource;
    /// <summary>
    /// One BossData is refilled on every Save.
    /// </summary>
    private BossData data = new BossData();
    public List<Attack> attacks;
    public int health = 50;
    public float speed = 5f;
    public Transform shot;
    public Transform laser;
    public Vector3 raycastOffset = new Vector3(0, 2, 0);
    public float detectionRange;
    public float FOV = 45;
    public LayerMask layerMask;
    public LayerMask coverMask;
    public int damage;
    /// <summary>
    /// Game time before which no new attack may start; set to the start time plus the attack's
    /// delayAmount.
    /// </summary>
    private float attackDelay;

    public int id;
    public bool flying;
    public bool ranged;
    public GameObject bulletPrefab;
    public GameObject laserPrefab;
    public GameObject summonPrefab;
    public AudioClip deathSound;
    public AudioClip hurtSound;
    private bool dead;
    private Vector3 direction;
    /// <summary>
    /// Positive values keep the boss chasing after it loses sight; negative values hold it inactive
    /// until counted back to zero.
    /// </summary>
    public int cooldown;
    public enum AttackType
    {
        Projectile, Laser, Summon, Melee
    }
    void Start()
    {
        // Initial facing follows the sign of the x scale, so a boss placed with scale -1 starts
        // facing left.
        direction = Vector2.right * transform.localScale.x;
        GameManager.control.bosses.Add(this);
        audioSource = GetComponent<AudioSource>();
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        anim.SetFloat("Speed", Mathf.Abs(rb.velocity.x));
    }
    public void Save()
    {
        data.posX = transform.position.x;
        data.posY = transform.position.y;
        data.posZ = transform.position.z;
        data.rotX = transform.rotation.x;
        data.rotY = transform.rotation.y;
        data.rotZ = transform.rotation.z;
        data.rotW = transform.rotation.w;
        data.health = health;
        data.id = id;
        data.dirX = direction.x;
        GameManager.control.lists.bosses.Add(data);
    }
    // Update is called once per frame
    void Update()
    {
        // Zero health or a negative cooldown skips the chase; only a living boss with negative
        // cooldown counts it up.
        if (health > 0&&cooldown>=0)
        {
            // CanSeePlayer is evaluated first, so it runs every active frame and can refresh
            // cooldown; the boss also engages while cooldown remains or the player is within 6
            // units.
            if (CanSeePlayer() || cooldown > 0 || (Vector2.Distance(transform.position, GameManager.control.player.transform.position) < 6))
            {
                if (GameManager.control.player.transform.position.x > transform.position.x)
                {
                    direction = Vector2.right;
                    transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    direction = Vector2.left;
                    transform.localScale = new Vector3(-1, 1, 1);
                }

                Vector2 vel = rb.velocity;
                // Beyond 3 units only non-melee attacks are drawn and the boss pushes toward the
                // player; within 3 units only melee. Each loop redraws at random until the type
                // matches.
                if (Vector2.Distance(transform.position, GameManager.control.player.transform.position) > 3)
                {
                    if (attackDelay < Time.time && attacks.Exists(a => a.type != AttackType.Melee))
                    {
                        Attack attack = attacks[Random.Range(0, attacks.Count)];
                        while (attack.type == AttackType.Melee)
                        {
                            attack = attacks[Random.Range(0, attacks.Count)];
                        }
                        // The delay counts from when the attack starts, not from when a coroutine
                        // with waits finishes.
                        StartCoroutine(Attack(attack));
                        attackDelay = Time.time + attack.delayAmount;
                    }
                    // With the player on the right, scale x is 1 and vel.x is -speed, so
                    // AddForce(-vel) pushes +speed toward the player; the y part opposes the
                    // current vertical velocity.
                    vel.x = transform.localScale.x * -speed;
                }
                else if(attackDelay < Time.time && attacks.Exists(a => a.type == AttackType.Melee))
                {
                    Attack attack = attacks[Random.Range(0, attacks.Count)];
                    while (attack.type != AttackType.Melee)
                    {
                        attack = attacks[Random.Range(0, attacks.Count)];
                    }
                    StartCoroutine(Attack(attack));
                    attackDelay = Time.time + attack.delayAmount;
                }
                anim.SetFloat("Speed", Mathf.Abs(rb.velocity.x));
                // Within 3 units vel is the unchanged velocity, so this force only brakes the
                // boss.
                rb.AddForce(-vel);
            }

            // One per frame, so the 500 set by CanSeePlayer gives 500 frames of pursuit after
            // sight is lost.
            if(cooldown>0)
            {
                cooldown -= 1;
            }
        }
        else if(health>0)
        {
            // A cooldown of -120 takes 120 frames to reach 0.
            cooldown += 1;
        }
    }
    /// <summary>
    /// Runs one attack by type. Melee and projectile attacks finish in the same frame; a laser
    /// waits attack.speed seconds between aiming and firing, and a summon waits half a second
    /// between the marker and the enemy.
    /// </summary>
    IEnumerator Attack(Attack attack)
    {
        Debug.Log("Boss Attack");
        if (attack.type == AttackType.Melee)
        {
            anim.SetTrigger("Hit");
            // Melee reach is a 3-unit ray from the offset point along the facing; only a first hit
            // tagged Player takes damage.
            RaycastHit2D hit = Physics2D.Raycast(transform.position + raycastOffset, direction, 3, layerMask);
            if (hit.collider != null)
            {
                Debug.DrawLine(transform.position + raycastOffset, hit.point, Color.green, attack.delayAmount);
                // This test passes because StartCoroutine runs this part before Update sets the
                // new attackDelay.
                if (hit.collider.tag == "Player" && attackDelay < Time.time)
                {
                    Debug.Log("Somthing has hit the player!");
                    hit.collider.GetComponent<Player2D>().Damage(damage);
                }
            }
            else
            {
                Debug.DrawRay(transform.position + raycastOffset, direction, Color.red, attack.delayAmount);
            }
        }
        else if(attack.type == AttackType.Laser)
        {
            anim.SetTrigger("Summon");
            //Look at player
            float AngleRad = Mathf.Atan2(
                GameManager.control.player.transform.position.y - laser.transform.position.y,
                GameManager.control.player.transform.position.x - laser.transform.position.x);
            // Atan2 gives radians from laser to player; a player straight above gives π/2, or 90
            // degrees.
            float AngleDeg = (180 / Mathf.PI) * AngleRad;
            laser.transform.rotation = Quaternion.Euler(0, 0, AngleDeg);
            // The aim is fixed before the wait, so a player who moves during it can leave the
            // line.
            yield return new WaitForSeconds(attack.speed);
            Quaternion targetRot = laser.transform.rotation;
            // Jitters the rotation's raw z component by a random amount within ±spread/100.
            targetRot.z = laser.transform.rotation.z + Random.Range(attack.spread * -0.01f, attack.spread * 0.01f);
            // The ray is unlimited. A Player hit takes base damage times the attack multiplier,
            // and a BossHealer-tagged collider is damaged through Destroyable.
            RaycastHit2D hit = Physics2D.Raycast(laser.transform.position, targetRot * Vector2.right, Mathf.Infinity, layerMask);
            if (hit.collider != null)
            {
                if (hit.collider.tag == "Player")
                {
                    hit.collider.GetComponent<Player2D>().Damage(damage*attack.damage);
                }
                else if (hit.collider.tag == "BossHealer")
                {
                    hit.collider.GetComponent<Destroyable>().Damage(damage * attack.damage);
                }
                GameObject laserObj = Instantiate(laserPrefab, laser.transform.position, laser.transform.rotation);
                laserObj.GetComponent<LineRenderer>().SetPosition(0, laser.transform.position);
                laserObj.GetComponent<LineRenderer>().SetPosition(1, hit.point);
            }
            else
            {
                // With no hit, the drawn beam is 10 units long.
                GameObject laserObj = Instantiate(laserPrefab, laser.transform.position, laser.transform.rotation);
                laserObj.GetComponent<LineRenderer>().SetPosition(0, laser.transform.position);
                laserObj.GetComponent<LineRenderer>().SetPosition(1, laser.transform.position + targetRot * Vector2.right * 10);
            }
        }
        else if(attack.type == AttackType.Projectile)
        {
            anim.SetTrigger("Launch");
            GameObject g = Instantiate(bulletPrefab, shot.position, Quaternion.identity);
            //Look at player
            float AngleRad = Mathf.Atan2(
                GameManager.control.player.transform.position.y - shot.transform.position.y,
                GameManager.control.player.transform.position.x - shot.transform.position.x);
            float AngleDeg = (180 / Mathf.PI) * AngleRad;
            g.transform.rotation = Quaternion.Euler(0, 0, AngleDeg);
            // The bullet faces the player first, so an impulse of attack.speed along its local x
            // sends it toward the player.
            g.GetComponent<Rigidbody2D>().AddRelativeForce(new Vector2(attack.speed, 0), ForceMode2D.Impulse);
            // Base damage times the multiplier, e.g. 10 × 3 = 30.
            g.GetComponent<EnemyBullet>().damage = damage*attack.damage;
        }
        else if(attack.type == AttackType.Summon)
        {
            anim.SetTrigger("Summon");
            // spread sets how far in front of the boss the summon appears.
            Vector3 pos = transform.position + new Vector3(attack.spread * direction.x, 0);
            Instantiate(summonPrefab, pos, Quaternion.identity);
            yield return new WaitForSeconds(0.5f);
            // attack.id indexes the game manager's enemy prefab list.
            Instantiate(GameManager.control.enemyPrefabs[attack.id], pos, Quaternion.identity);
        }
        Debug.Log("Boss Completed Attack " + attack.name);
    }
    /// <summary>
    /// The hurt sound and animation play on every hit, including a fatal one.
    /// </summary>
    public void Damage(int damageAmount)
    {
        PlaySound(hurtSound);
        anim.SetTrigger("Damage");
        health -= damageAmount;
        // dead keeps a second fatal hit from running Die again.
        if (health <= 0)
        {
            if (!dead)
            {
                GetComponent<HealthBar>().healthDisplay = 0;
                Die();
            }
        }
        else
        {
            // Health 50 shows 0.5 on the bar.
            GetComponent<HealthBar>().healthDisplay = health * 0.01f;
        }
    }
    /// <summary>
    /// Only the Boss component is removed, so the body stays in the scene with its own colliders
    /// and its first child's colliders disabled; GetChild(0) needs at least one child.
    /// </summary>
    private void Die()
    {
        dead = true;
        PlaySound(deathSound);
        anim.SetTrigger("Die");
        foreach (Collider2D col in GetComponents<Collider2D>())
        {
            col.enabled = false;
        }
        foreach(Collider2D col in transform.GetChild(0).GetComponents<Collider2D>())
        {
            col.enabled = false;
        }
        Destroy(this);
    }
    /// <summary>
    /// Uses half the FOV on each side of the facing, so a FOV of 45 allows 22.5 degrees. The first
    /// hit of a ray limited to detectionRange on coverMask must then carry the Player tag.
    /// </summary>
    protected bool CanSeePlayer() //if player is infront of enemy and close, this will be true
    {
        Vector3 playerDirection = GameManager.control.player.transform.position - (transform.position+raycastOffset);
        if (Vector3.Angle(playerDirection, direction) <= FOV * 0.5f)
        {
            RaycastHit2D hit = Physics2D.Raycast(transform.position + raycastOffset, playerDirection, detectionRange, coverMask);
            if (hit.collider != null)
            {
                Debug.DrawLine(transform.position + raycastOffset, hit.point, Color.green);

                if (hit.transform.CompareTag("Player"))
                {
                    cooldown = 500;
                    return true;
                }
            }
            else
            {
                Debug.DrawRay(transform.position + raycastOffset, playerDirection, Color.red);
            }
        }
        return false;
    }
    public void PlaySound(AudioClip sound)
    {
        // Random pitch from 0.8 to 1.2 varies repeated sounds; setting a new clip cuts off any
        // sound still playing.
        audioSource.pitch = Random.Range(0.8f, 1.2f);
        audioSource.clip = sound;
        audioSource.Play();
    }
}
/// <summary>
/// Settings for one attack. Depending on type, speed is the laser's wait or the bullet impulse,
/// spread is the laser jitter or the summon distance, id is the summoned enemy's prefab index, and
/// damage multiplies the boss's damage.
/// </summary>
[System.Serializable]
public class Attack
{
    public string name = "Attack";
    public Boss.AttackType type;
    public float delayAmount = 0.1f;
    public float spread;
    public float speed;
    public int damage = 1;
    public int id;
}
