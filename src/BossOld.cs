/*
 * Drives a flying boss that aims its laser at the player, moves by setting its velocity toward the
 * player while in range, and heals while touching BossHealer triggers. Idle polls every half
 * second until the player is within detectionRange, then stops aiming, sets the Animator's
 * Attacking flag and starts Fire. Fire picks a random attack, runs its laser pattern, then resumes
 * aiming, clears Attacking and starts Idle with a random wait. Damage updates the health bar and, at zero, spawns
 * the destroyPrefab objects and removes the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(HealthBar))]
public class BossOld : MonoBehaviour
{
    public GameObject laserBeamPrefab;
    public GameObject laser;
    private Animator anim;
    public float speed;
    public float detectionRange;
    public LayerMask layerMask;

    public int health;
    public List<GameObject> destroyPrefab;
    public List<AttackOld> attacks = new List<AttackOld>();

    public int id;
    public float rotationSpeed = 45f;
    public int damage = 20;
    /// <summary>
    /// One BossData is refilled on every Save; no facing is stored.
    /// </summary>
    private BossData data = new BossData();

    void Awake()
    {
        anim = GetComponent<Animator>();
    }
    void Start()
    {
        StartCoroutine(Idle(0.5f));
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
        data.id = id;
        data.health = health;
        GameManager.control.lists.bosses.Add(data);
    }
    /// <summary>
    /// While true, Update turns the laser toward the player every frame; Idle clears it when an
    /// attack begins and Fire sets it back.
    /// </summary>
    private bool look = true;
    
    // Update is called once per frame
    void Update()
    {
        Transform player = GameManager.control.player.transform;
        if(look)
        {
            //Look at player
            float AngleRad = Mathf.Atan2(player.position.y - laser.transform.position.y,
                player.position.x - laser.transform.position.x);
            // Radians to degrees; a player straight to the left gives 180.
            float AngleDeg = (180 / Mathf.PI) * AngleRad;
            laser.transform.rotation = Quaternion.Euler(0, 0, AngleDeg);
        }
        if (Vector2.Distance(transform.position, GameManager.control.player.transform.position) < detectionRange)
        {
            // Velocity grows with distance: 4 units away with speed 2 gives 8 units per second
            // toward the player, so the boss slows as it closes in. Outside detectionRange the
            // velocity is left unchanged.
            Vector2 force = new Vector2((transform.position.x - GameManager.control.player.transform.position.x) * speed, 
                (transform.position.y - GameManager.control.player.transform.position.y) * speed);
            GetComponent<Rigidbody2D>().velocity = -force;
        }
        // Facing follows the sign of horizontal velocity; a velocity of zero keeps the current
        // scale.
        if (GetComponent<Rigidbody2D>().velocity.x < 0)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else if (GetComponent<Rigidbody2D>().velocity.x > 0)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
    }
    IEnumerator Fire()
    {
        // Only type 0 attacks fire; any other type goes straight to the cleanup below.
        AttackOld attack = attacks[UnityEngine.Random.Range(0,attacks.Count)];
        if(attack.type == 0)
        {
            if (attack.id == 0)
            {
                // Pattern 0 fires amount beams in the same frame, each jittered by a random
                // ±spread/100 on the rotation's raw z component.
                for (int i = 0; i < attack.amount; i++)
                {
                    Quaternion targetRot = laser.transform.rotation;
                    targetRot.z = laser.transform.rotation.z + UnityEngine.Random.Range(attack.spread * -0.01f, attack.spread * 0.01f);
                    // Rays are unlimited, and a BossHealer-tagged hit is damaged the same way as
                    // the player.
                    RaycastHit2D hit = Physics2D.Raycast(laser.transform.position, targetRot * Vector2.right, Mathf.Infinity, layerMask);
                    if (hit.collider != null)
                    {
                        if (hit.collider.tag == "Player")
                        {
                            hit.collider.GetComponent<Player2D>().Damage(damage * attack.damage);
                        }
                        else if (hit.collider.tag == "BossHealer")
                        {
                            hit.collider.GetComponent<Destroyable>().Damage(damage * attack.damage);
                        }
                        GameObject laserObj = Instantiate(laserBeamPrefab, laser.transform.position, laser.transform.rotation);
                        laserObj.GetComponent<LineRenderer>().SetPosition(0, laser.transform.position);
                        laserObj.GetComponent<LineRenderer>().SetPosition(1, hit.point);
                    }
                    else
                    {
                        GameObject laserObj = Instantiate(laserBeamPrefab, laser.transform.position, laser.transform.rotation);
                        laserObj.GetComponent<LineRenderer>().SetPosition(0, laser.transform.position);
                        // A miss draws a 10-unit beam.
                        laserObj.GetComponent<LineRenderer>().SetPosition(1, laser.transform.position + targetRot * Vector2.right * 10);
                    }
                }
            }
            else if (attack.id == 1)
            {
                // Pattern 1 sweeps: i grows by 12 × spread degrees per step until 360 × amount, so
                // spread 1 and amount 1 fire 30 beams, waiting 0.05 × delay seconds between them.
                float i = 0;
                while (i < 360 * attack.amount)
                {
                    Quaternion targetRot = laser.transform.rotation;
                    RaycastHit2D hit = Physics2D.Raycast(laser.transform.position, targetRot * Vector2.right, Mathf.Infinity, layerMask);
                    if (hit.collider != null)
                    {
                        if (hit.collider.tag == "Player")
                        {
                            // Sweep beams deal half damage with integer division: 20 × 1 / 2 = 10,
                            // but 5 × 1 / 2 = 2.
                            hit.collider.GetComponent<Player2D>().Damage(damage * attack.damage / 2);
                        }
                        else if(hit.collider.tag == "BossHealer")
                        {
                            hit.collider.GetComponent<Destroyable>().Damage(damage * attack.damage / 2);
                        }
                        GameObject laserObj = Instantiate(laserBeamPrefab, laser.transform.position, laser.transform.rotation);
                        laserObj.GetComponent<LineRenderer>().SetPosition(0, laser.transform.position);
                        laserObj.GetComponent<LineRenderer>().SetPosition(1, hit.point);
                    }
                    else
                    {
                        GameObject laserObj = Instantiate(laserBeamPrefab, laser.transform.position, laser.transform.rotation);
                        laserObj.GetComponent<LineRenderer>().SetPosition(0, laser.transform.position);
                        laserObj.GetComponent<LineRenderer>().SetPosition(1, laser.transform.position + targetRot * Vector2.right * 10);
                    }
                    // Each step sets the laser to i degrees plus the previous rotation's raw z
                    // component.
                    laser.transform.rotation = Quaternion.Euler(0, 0, i + targetRot.z);
                    yield return new WaitForSeconds(0.05f*attack.delay);
                    i += 12 * attack.spread;
                }
            }
            else if (attack.id == 2)
            {
                // Pattern 2 sweeps the same way but fires a fan each step: j advances by 90 ×
                // spread, so spread 1 gives four beams at 0, 90, 180 and 270 degrees past i, all
                // in one frame.
                float i = 0;
                while (i < 360 * attack.amount)
                {
                    for (float j = 0; j < 360; j += 90 * attack.spread)
                    {
                        Quaternion targetRot = laser.transform.rotation;
                        RaycastHit2D hit = Physics2D.Raycast(laser.transform.position, targetRot * Vector2.right, Mathf.Infinity, layerMask);
                        if (hit.collider != null)
                        {
                            if (hit.collider.tag == "Player")
                            {
                                hit.collider.GetComponent<Player2D>().Damage(damage * attack.damage / 2);
                            }
                            else if(hit.collider.tag == "BossHealer")
                            {
                                hit.collider.GetComponent<Destroyable>().Damage(damage * attack.damage / 2);
                            }
                            GameObject laserObj = Instantiate(laserBeamPrefab, laser.transform.position, laser.transform.rotation);
                            laserObj.GetComponent<LineRenderer>().SetPosition(0, laser.transform.position);
                            laserObj.GetComponent<LineRenderer>().SetPosition(1, hit.point);
                        }
                        else
                        {
                            GameObject laserObj = Instantiate(laserBeamPrefab, laser.transform.position, laser.transform.rotation);
                            laserObj.GetComponent<LineRenderer>().SetPosition(0, laser.transform.position);
                            laserObj.GetComponent<LineRenderer>().SetPosition(1, laser.transform.position + targetRot * Vector2.right * 10);
                        }
                        // Each beam in the fan turns the laser before the next one is cast.
                        laser.transform.rotation = Quaternion.Euler(0, 0, j + i + targetRot.z);
                    }
                    yield return new WaitForSeconds(0.05f*attack.delay);
                    i += 12 * attack.spread;
                }
            }
        }
        Debug.Log("Boss performed attack #"+attack.type+", "+attack.id);
        look = true;
        // The next Idle waits a random time between 1% and three times delay, e.g. 0.05 to 15
        // seconds for a delay of 5.
        StartCoroutine(Idle(UnityEngine.Random.Range(attack.delay*0.01f,attack.delay*3)));
        anim.SetBool("Attacking", false);
    }
    /// <summary>
    /// Restarts itself every 0.5 seconds until the player is in range, then clears look, sets
    /// Attacking and starts Fire.
    /// </summary>
    IEnumerator Idle(float time)
    {
        yield return new WaitForSeconds(time);
        if (Vector2.Distance(transform.position, GameManager.control.player.transform.position) < detectionRange)
        {
            look = false;
            anim.SetBool("Attacking", true);
            StartCoroutine(Fire());
        }
        else
        {
            StartCoroutine(Idle(0.5f));
        }
    }
    /// <summary>
    /// Runs every physics step while the trigger overlaps, so healing is amount per step. The check
    /// comes before the heal, so 249 health with amount 5 reaches 254.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if(other.tag == "BossHealer")
        {
            int amount = other.GetComponent<BossHealer>().amount;
            if(health<250)
            {
                // Negative damage heals and reuses the bar update.
                Damage(-amount);
            }
            // Both healer beams are redrawn from the healer to one unit above the boss, even when
            // no healing happens.
            other.GetComponent<BossHealer>().laser.SetPosition(0, other.transform.position);
            other.GetComponent<BossHealer>().laser.SetPosition(1, transform.position + new Vector3(0, 1, 0));
            other.GetComponent<BossHealer>().laser1.SetPosition(0, other.transform.position);
            other.GetComponent<BossHealer>().laser1.SetPosition(1, transform.position + new Vector3(0, 1, 0));
        }
    }
    public void Damage(int damage)
    {
        health -= damage;
        // Health 200 shows 1.0 on the bar.
        GetComponent<HealthBar>().healthDisplay = health * 0.005f;
        if(health<=0)
        {
            for(int i=0;i<destroyPrefab.Count;i++)
            {
                Instantiate(destroyPrefab[i], transform.position, transform.rotation);
            }
            // Removes the whole GameObject after spawning each destroyPrefab.
            Destroy(gameObject);
        }
    }
}
/// <summary>
/// Settings for one old-style attack. Type 0 selects the laser group, id picks pattern 0 to 2,
/// spread sets the jitter or sweep step, delay scales the pauses, and amount is the beam count or
/// number of full turns.
/// </summary>
[System.Serializable]
public class AttackOld
{
    public int type;
    public int id;
    public int damage;
    public float spread = 1;
    public float delay;
    public int amount = 1;
}
