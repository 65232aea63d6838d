/*
 * An enemy that chases and attacks the player held in GameManager.control. Each frame, Update
 * turns to face the player and pushes the rigidbody toward them. It does this while CanSeePlayer
 * succeeds, the player is within 3 units, or the pursuit counter cooldown is still above zero.
 * Attack is started as a coroutine to fire a projectile or make a melee raycast. The attack chosen
 * comes at random from the attacks list, and attackDelay holds the earliest time for the next one.
 * Damage lowers health and updates the HealthBar, and Die runs once. Save and the enemy's
 * registration in Start let its state be stored in GameManager.control.lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(HealthBar))]
[RequireComponent (typeof(AudioSource))]
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Animator))]
public class Enemy : MonoBehaviour
{
    private Animator anim;

    /// <summary>
    /// A positive value counts down the frames of pursuit left after the player was last seen. A
    /// negative value pauses all behaviour and counts up by one each frame until it reaches zero.
    /// </summary>
    public int cooldown;
    public int health = 50;

    public float detectionRange;
    public LayerMask layerMask, coverMask;

    public Vector2 speed = new Vector2(5, 0);
    public int damage;

    private float attackDelay;
    public float attackDelayAmount;

    public int id;

    public Transform shot;
    public List<EnemyAttack> attacks;
    public GameObject bulletPrefab;

    AudioSource audioSource;
    public AudioClip deathSound;
    public AudioClip hurtSound;

    Rigidbody2D rb;

    public Vector3 raycastOffset = new Vector3(0, 2, 0);

    bool dead;
    Vector3 direction;
    EnemyData data = new EnemyData();

    public float FOV = 45;

    public enum AttackType
    {
        Projectile,
        Melee
    }

    private void Start()
    {
        // This uses the scale set by a loader right after Instantiate, because Start runs later
        // than that, so a restored enemy faces the saved way.
        direction = Vector2.right * transform.localScale.x;
        GameManager.control.enemies.Add(this);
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

        GameManager.control.lists.enemies.Add(data);
    }

    private void Update()
    {
        if(health > 0 && cooldown >= 0)
        {
            // CanSeePlayer comes first in this test, so it runs every frame and resets cooldown to
            // 500 whenever the player is in sight.
            if(CanSeePlayer() || cooldown > 0 || Vector2.Distance(transform.position, GameManager.control.player.transform.position) < 3f)
            {
                if(GameManager.control.player.transform.position.x > transform.position.x) 
                {   
                    direction = Vector2.right;
                    transform.localScale = new Vector3(1, 1, 1);
                }
                else 
                {   
                    direction = Vector2.left;
                    transform.localScale = new Vector3(-1, 1, 1);
                }

                // Within 2 units v keeps the current velocity, so the AddForce(-v) below works
                // against the enemy's own motion.
                Vector2 v = rb.velocity;

                if(Vector2.Distance(transform.position, GameManager.control.player.transform.position) > 2) 
                {
                    // attackDelay holds a future time, so a projectile waits 3 seconds beyond the
                    // last attack's delayAmount. If the random pick is a melee attack, nothing
                    // fires this frame.
                    if(attackDelay + 3f < Time.time)
                    {
                        EnemyAttack attack = attacks[UnityEngine.Random.Range(0, attacks.Count)];
                        if(attack.type == AttackType.Projectile)
                        {
                            StartCoroutine(Attack(attack));
                            attackDelay = Time.time + attack.delayAmount;
                        }
                    }

                    // The force applied is -v. Take speed (5, 0), facing right and 10 units from
                    // the player: v is (-15, 10), so the push is 15 right and 10 down, and both
                    // grow with distance.
                    v.x = transform.localScale.x * -(speed.x + Vector2.Distance(transform.position, GameManager.control.player.transform.position));
                    v.y = transform.localScale.y * -speed.y + Vector2.Distance(transform.position, GameManager.control.player.transform.position);
                }
                else if(attackDelay < Time.time && attacks.Exists(a => a.type == AttackType.Melee))
                {
                    EnemyAttack attack = attacks[UnityEngine.Random.Range(0, attacks.Count)];
                    while(attack.type != AttackType.Melee)
                    {
                        attack = attacks[UnityEngine.Random.Range(0, attacks.Count)];
                    }

                    // StartCoroutine runs Attack up to its first yield before attackDelay is
                    // changed, so the melee hit check in Attack still sees the old, already-passed
                    // time.
                    StartCoroutine(Attack(attack));
                    attackDelay = Time.time + attack.delayAmount;
                }
                anim.SetFloat("Speed", Mathf.Abs(rb.velocity.x));
                rb.AddForce(-v);
            }   
            if(cooldown > 0)
                cooldown--;
        }
        else if(health > 0)
        {
            cooldown++;
        }
    }

    private IEnumerator Attack(EnemyAttack attack)
    {
        Debug.Log("Enemy Attack");
        // The melee ray is 2.5 units long from the raised eye point in the facing direction. Only
        // a collider tagged Player takes damage.
        if(attack.type == AttackType.Melee)
        {
            anim.SetTrigger("Attack");
            RaycastHit2D hit =  Physics2D.Raycast(transform.position + raycastOffset, direction, 2.5f, layerMask);
            if(hit.collider != null)
            {
                Debug.DrawLine(transform.position + raycastOffset, hit.point, Color.green, attack.delayAmount);
                if(hit.collider.tag == "Player" && attackDelay < Time.time)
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
        else if(attack.type == AttackType.Projectile)
        {
            anim.SetTrigger("Launch"); 

            GameObject bullet = Instantiate(bulletPrefab, shot.position, Quaternion.identity);
            // The bullet is turned to face the player and pushed along its local x. For example,
            // damage 10 and attack.damage 2 give the bullet 20.
            var dir = GameManager.control.player.transform.position - shot.transform.position;
            var angle = Mathf.Atan2 (dir.y, dir.x);
            var angleDeg = Mathf.Rad2Deg * angle; 
            bullet.transform.rotation = Quaternion.Euler(0, 0, angleDeg);
            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(new Vector2(attack.speed, 0), ForceMode2D.Impulse);
            bullet.GetComponent<EnemyBullet>().damage = damage * attack.damage;
        }
        yield return new WaitForSeconds(0);
    }

    public void Damage(int damageAmount)
    {
        PlaySound(hurtSound);
        anim.SetTrigger("Damage"); 

        health -= damageAmount;
        // Removing the component in Die only takes effect at the end of the frame, so dead stops a
        // second hit in the same frame from running Die again.
        if (health <= 0)
        {
            if(dead == false)
            {
                GetComponent<HealthBar>().healthDisplay = 0;
                Die();
            }
        }
        else
        {
            // For example, health 50 shows 0.5 on the bar.
            GetComponent<HealthBar>().healthDisplay = health * 0.01f;
        }
    }

    private void Die()
    {
        dead = true;
        PlaySound(deathSound);
        anim.SetTrigger("Die"); 
        foreach(Collider2D collider in GetComponents<Collider2D>())
        {
            collider.enabled = false;
        }
        // The first child must exist, because its colliders are turned off too.
        foreach(Collider2D collider in transform.GetChild(0).GetComponents<Collider2D>())
        {
            collider.enabled = false;
        }
        // Only the Enemy component is removed. The GameObject stays, with its Animator playing the
        // death trigger.
        Destroy(this);
    }

    bool CanSeePlayer()
    {
        // The target is 2 units above the player's origin, and the ray starts from the raised eye
        // point. With FOV 45, the player must be within 22.5 degrees of the facing direction.
        Vector3 playerDirection = GameManager.control.player.transform.position + new Vector3(0, 2f) - (transform.position + raycastOffset);
        RaycastHit2D rayCastHit2d;

        if(Vector3.Angle(playerDirection, direction) <= FOV * .5f)
        {
            rayCastHit2d = Physics2D.Raycast(transform.position + raycastOffset, playerDirection, detectionRange, coverMask);
            if(rayCastHit2d.collider != null)
            {
                Debug.DrawLine(transform.position + raycastOffset, rayCastHit2d.point, Color.green);
                // The first collider on coverMask must be the player. Anything hit first blocks
                // the view.
                if(rayCastHit2d.transform.CompareTag("Player"))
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
        audioSource.pitch = Random.Range(0.8f, 1.2f);
        audioSource.clip = sound;
        audioSource.Play();
    }
}

[System.Serializable]
public class EnemyAttack
{
    public Enemy.AttackType type;
    public string name = "Attack";
    public float delayAmount;

    public int damage;
    public float spread;

    public float speed;

    public int id;
}
