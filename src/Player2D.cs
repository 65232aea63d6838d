/*
 * Controls a 2D player character. Each frame, Update runs standing or crawling behaviour based on
 * the CharacterController2D's crawling flag, then sends the "Use" button to whatever the trigger
 * callbacks have gathered nearby. Nearby objects are checked in this order: pickups, then the
 * door, then interactables, then notes. Shared game state lives in GameManager.control (health,
 * ammo, keys, owned tools, item list) and is saved after most pickups and interactions. One
 * `delay` timestamp is the cooldown for use, shooting, melee, healing and reloading, so each of
 * those actions also blocks the others for a while.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Animator))]
public class Player2D : MonoBehaviour
{
    public GameObject laserPrefab;
    public GameObject shotLaserPrefab;
    public GameObject hitPrefab;
    /// <summary>
    /// Used by the bullet raycast, the melee sweep, the footstep ground check and the throw
    /// trajectory preview.
    /// </summary>
    public LayerMask layerMask;
    /// <summary>
    /// Subtracted from the cursor's world y before the aim angle is taken, which raises or lowers
    /// the aim point relative to the body.
    /// </summary>
    public float aimOffsetY;

    public GameObject textPrefab;

    /// <summary>
    /// Start point of bullet raycasts and of the tracer lines drawn for each shot.
    /// </summary>
    public GameObject shot;
    public GameObject arms;
    /// <summary>
    /// Index into items, set only by Equip; 1 enables gun aiming, 2 healing and 3 melee in
    /// UpdateStand.
    /// </summary>
    public int equipped;
    /// <summary>
    /// Trajectory preview for a held object; created on demand while aiming and destroyed when the
    /// object is thrown or Aim is released.
    /// </summary>
    public GameObject laser;

    public AudioClip gunSound;
    public AudioClip reloadSound;
    public AudioClip noAmmoSound;

    /// <summary>
    /// Indexed by SoundManager.sound.soundIndex, or by a FootstepSoundOverride id found under the
    /// player.
    /// </summary>
    public List<AudioClip> footstepSounds = new List<AudioClip>();
    public List<Item> pickups;
    public List<Interactable> interactions;
    public List<Note> notes;
    /// <summary>
    /// The object currently carried; throwable is only the one in trigger range that could be
    /// picked up.
    /// </summary>
    public Throwable thrower;
    public Throwable throwable;
    public List<GameObject> items;
    public Door openableDoor;
    private Animator anim;
    /// <summary>
    /// Index 0 plays gunshots, 1 footsteps and 2 all other sounds, so at least three sources are
    /// required.
    /// </summary>
    public List<AudioSource> audioSources;
    public List<AudioClip> itemSounds;
    public List<AudioClip> noteSounds;
    public CapsuleCollider2D playerCollider;
    /// <summary>
    /// Shared cooldown: an action is allowed once Time.time passes this value, and each action
    /// pushes it forward by its own lockout.
    /// </summary>
    float delay;
    /// <summary>
    /// The mouse position is scaled by this before conversion through the camera that is the first
    /// child of Camera.main; for example, (900, 600) becomes (297, 198).
    /// </summary>
    public float mouseMultiplier = 0.33f;
    public ContactFilter2D contacts;
    /// <summary>
    /// Previous gun-aim rotation, so the Lerp below eases toward the cursor from where the arm last
    /// was.
    /// </summary>
    private Quaternion lastRot = Quaternion.identity;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }
    private void Start()
    {
        // Registers with GameManager and moves to the stored position; a save runs on Start unless
        // a load is in progress.
        GameManager.control.player = gameObject;
        transform.position = GameManager.control.playerPos;
        if (!GameManager.control.loading)
        {
            GameManager.control.Save();
        }
    }
    private void Update()
    {
        if (!GetComponent<CharacterController2D>().crawling)
        {
            UpdateStand();
        }
        else
        {
            UpdateCrawl();
        }
        // This is an else-if chain, so one press handles a single category. Loops run backwards
        // because Use, Interact and Read remove the current element from the list being walked.
        if (pickups.Count > 0 && Input.GetButtonDown("Use") && delay < Time.time)
        {
            for (int i = pickups.Count - 1; i >= 0; i--)
            {
                Use(pickups[i]);
            }
            delay = Time.time + 0.5f;
        }
        else if (Input.GetButtonDown("Use") && openableDoor != null && delay < Time.time)
        {
            // Shows "Locked" when a door is locked and no key of the matching kind is held. Open
            // is still called in every case; the text is only feedback.
            if ((openableDoor.locked && GameManager.control.keys < 1 && !openableDoor.special) || (openableDoor.locked && GameManager.control.specialKeys < 1 && openableDoor.special))
            {
                GameObject text = Instantiate(textPrefab, openableDoor.transform.position + new Vector3(0, 3), openableDoor.transform.rotation);
                text.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Locked";
            }
            openableDoor.Open();
            delay = Time.time + 0.5f;
        }
        else if (interactions.Count > 0 && Input.GetButtonDown("Use") && delay < Time.time)
        {
            for (int i = interactions.Count - 1; i >= 0; i--)
            {
                Interact(interactions[i]);
            }
            delay = Time.time + 0.5f;
        }
        else if (notes.Count > 0 && Input.GetButtonDown("Use") && delay < Time.time)
        {
            for (int i = notes.Count - 1; i >= 0; i--)
            {
                Read(notes[i]);
            }
            delay = Time.time + 0.5f;
        }
    }
    private void UpdateStand()
    {
        // Only tools already owned can be equipped, and only the first matching key in this chain
        // counts per frame.
        if (Input.GetKeyDown("1") && GameManager.control.hasCandle)
        {
            Equip(0);
        }
        else if (Input.GetKeyDown("2") && GameManager.control.hasGun)
        {
            Equip(1);
        }
        else if (Input.GetKeyDown("3") && GameManager.control.hasMedkit)
        {
            Equip(2);
        }
        else if (Input.GetKeyDown("4") && GameManager.control.hasBat)
        {
            Equip(3);
        }

        // On pickup, gravity is switched off, the object's colliders are disabled and its spin is
        // stopped, so it can ride on the arms without physics pulling it away.
        if (throwable != null && Input.GetButtonDown("Use"))
        {
            throwable.GetComponent<Rigidbody2D>().gravityScale = 0;
            anim.SetBool("Holding", true);
            anim.SetBool("Heavy", throwable.heavy);
            thrower = throwable;
            foreach (Collider2D collider in thrower.GetComponents<Collider2D>())
            {
                collider.enabled = false;
            }
            thrower.GetComponent<Rigidbody2D>().angularVelocity = 0;
        }
        if (thrower != null)
        {
            // The held object is moved to the arms every frame; heavy objects sit one unit higher.
            thrower.transform.position = thrower.heavy ? arms.transform.position + new Vector3(0, 1) : arms.transform.position;
            if (Input.GetButton("Aim"))
            {
                // Atan2(dy, dx) from the player (minus aimOffsetY) to the cursor; a cursor 3 units
                // right and 3 units up gives 45 degrees.
                var angle = Mathf.Atan2(Camera.main.transform.GetChild(0).GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x * mouseMultiplier, Input.mousePosition.y * mouseMultiplier, 1)).y - transform.position.y - aimOffsetY, Camera.main.transform.GetChild(0).GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x * mouseMultiplier, Input.mousePosition.y * mouseMultiplier, 1)).x - transform.position.x);
                var degrees = Mathf.Rad2Deg * angle;

                // Light objects turn with the aim. Heavy ones stay level, so their preview and
                // throw always run along their unrotated local right.
                if (!thrower.heavy)
                {
                    arms.transform.rotation = Quaternion.Euler(0, 0, degrees);
                    thrower.transform.rotation = Quaternion.Euler(0, 0, degrees);

                }
                else
                {
                    arms.transform.rotation = Quaternion.identity;
                    thrower.transform.rotation = Quaternion.identity;
                }

                // Both axes take the sign of the player's x scale, which the facing code below
                // keeps at 1 or -1.
                Vector3 localScale = arms.transform.localScale;
                localScale.x = transform.localScale.x;
                localScale.y = transform.localScale.x;
                arms.transform.localScale = localScale;
                thrower.transform.localScale = localScale;

                Cursor.visible = false;
                Debug.DrawRay(shot.transform.position, Quaternion.Euler(0, 0, degrees) * Vector2.right * 20);
                if (laser == null)
                {
                    laser = Instantiate(laserPrefab, transform);
                }
                LineRenderer line = laser.GetComponent<LineRenderer>();
                Rigidbody2D rb = thrower.GetComponent<Rigidbody2D>();
                // Previews the path from the held object along its facing. The 1000 is the same
                // force that AddRelativeForce applies on throw.
                TrajectorySimulation.PhysicsCast(thrower.transform.position, thrower.transform.rotation * Vector2.right, 1000, line, 20, layerMask, rb.mass, 1);
                // A throw needs Aim held. It restores gravity and colliders, pushes the object
                // along its local right, releases it and removes the preview.
                if (Input.GetButtonDown("Fire1"))
                {
                    rb.gravityScale = 1;
                    rb.AddRelativeForce(new Vector2(1000, 0));
                    foreach (Collider2D collider in thrower.GetComponents<Collider2D>())
                    {
                        collider.enabled = true;
                    }
                    thrower = null;
                    Destroy(laser);
                    laser = null;
                }
            }
            else
            {
                // Releasing Aim only removes the preview; the object stays held.
                Destroy(laser);
                laser = null;
            }
        }
        else
        {
            anim.SetBool("Holding", false);
        }

        // Healing needs health below 100, a heal charge and the medkit equipped. Because it sets
        // delay to now, not now plus a lockout, it waits 0.5 s between uses while other actions
        // are not blocked. With 80 health, one use gives 130.
        if (Input.GetButtonDown("Fire1") && GameManager.control.health < 100 && GameManager.control.healAmmo > 0 && equipped == 2 && delay + 0.5f < Time.time)
        {
            anim.SetTrigger("Use");
            GameManager.control.health += 50;
            GameManager.control.healAmmo--;
            delay = Time.time;
        }
        // Vertical offset is measured from the arms and horizontal offset from the player's
        // position.
        if (Input.GetButton("Aim") && equipped == 1)
        {
            items[1].SetActive(true);
            anim.SetBool("Aiming", true);
            Debug.DrawLine(arms.transform.position, Camera.main.transform.GetChild(0).GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x * mouseMultiplier, Input.mousePosition.y * mouseMultiplier, 1)));
            var angle = Mathf.Atan2(Camera.main.transform.GetChild(0).GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x * mouseMultiplier, Input.mousePosition.y * mouseMultiplier, 1)).y - arms.transform.position.y - aimOffsetY, Camera.main.transform.GetChild(0).GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x * mouseMultiplier, Input.mousePosition.y * mouseMultiplier, 1)).x - transform.position.x);
            var degrees = Mathf.Rad2Deg * angle;

            // Each frame the arm covers 20% of the remaining turn toward the cursor. The debug ray
            // uses the target angle, not this smoothed one.
            arms.transform.rotation = Quaternion.Lerp(lastRot, Quaternion.Euler(0, 0, degrees), 0.2f);
            lastRot = arms.transform.rotation;

            Vector3 localScale = arms.transform.localScale;
            localScale.x = transform.localScale.x;
            localScale.y = transform.localScale.x;
            arms.transform.localScale = localScale;

            Cursor.visible = false;
            Debug.DrawRay(shot.transform.position, Quaternion.Euler(0, 0, degrees) * Vector2.right * 20);

            // With rounds in the clip a shot fires and uses one round. An empty clip plays the dry
            // sound instead; both have a 0.2 s lockout.
            if (Input.GetButtonDown("Fire1") && GameManager.control.ammoInClip > 0 && delay < Time.time)
            {
                Fire();
                GameManager.control.ammoInClip--;
                delay = Time.time + 0.2f;
            }
            else if (Input.GetButtonDown("Fire1") && delay < Time.time)
            {
                PlaySound(noAmmoSound);
                delay = Time.time + 0.2f;
            }
        }
        else
        {
            // Runs whenever the gun is not being aimed, so the gun model is visible only while
            // aiming. It also runs after the throw-aiming block above, and resets the arms and
            // cursor that block set.
            arms.transform.rotation = Quaternion.Euler(0, 0, 0);
            Vector3 localScale = arms.transform.localScale;
            localScale.x = 1;
            localScale.y = 1;
            arms.transform.localScale = localScale;
            items[1].SetActive(false);
            Cursor.visible = true;
            anim.SetBool("Aiming", false);
        }
        if (Input.GetButtonDown("Fire1") && equipped == 3 && delay < Time.time)
        {
            Hit();
            delay = Time.time + 0.5f;
        }

        // Facing follows the cursor side: scale x becomes 1 or -1. WalkingForward is true when
        // velocity points the way the player faces. If the cursor is level with the player,
        // nothing changes.
        if (Camera.main.transform.GetChild(0).GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x * mouseMultiplier, Input.mousePosition.y * mouseMultiplier, 1)).x > transform.position.x)
        {
            if (GetComponent<Rigidbody2D>().velocity.x > 0)
            {
                anim.SetBool("WalkingForward", true);
            }
            else
            {
                anim.SetBool("WalkingForward", false);
            }
            Vector3 localScale = transform.localScale;
            localScale.x = 1;
            transform.localScale = localScale;
        }
        else if (Camera.main.transform.GetChild(0).GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x * mouseMultiplier, Input.mousePosition.y * mouseMultiplier, 1)).x < transform.position.x)
        {
            if (GetComponent<Rigidbody2D>().velocity.x < 0)
            {
                anim.SetBool("WalkingForward", true);
            }
            else
            {
                anim.SetBool("WalkingForward", false);
            }
            Vector3 localScale = transform.localScale;
            localScale.x = -1;
            transform.localScale = localScale;
        }
        // Reload blocks other actions for 2 s, while the coroutine refills after 1 s.
        if (Input.GetButtonDown("Reload") && delay < Time.time)
        {
            StartCoroutine(Reload());
            delay = Time.time + 2;
        }
    }
    private void UpdateCrawl()
    {
        // Forces slot 0 every crawling frame, without checking hasCandle.
        Equip(0);
        // While crawling, facing follows horizontal velocity instead of the cursor; zero velocity
        // keeps the last facing.
        if (GetComponent<Rigidbody2D>().velocity.x < 0)
        {
            Vector3 localScale = transform.localScale;
            localScale.x = -1;
            transform.localScale = localScale;
        }
        else if (GetComponent<Rigidbody2D>().velocity.x > 0)
        {
            Vector3 localScale = transform.localScale;
            localScale.x = 1;
            transform.localScale = localScale;
        }
        if (thrower == null)
        {
            return;
        }
        // A carried object is dropped when crawling begins: gravity and colliders come back and no
        // force is applied.
        Rigidbody2D rb = thrower.GetComponent<Rigidbody2D>();
        rb.gravityScale = 1;
        foreach (Collider2D collider in thrower.GetComponents<Collider2D>())
        {
            collider.enabled = true;
        }
        thrower = null;
    }
    public void Damage(int damage)
    {
        GameManager.control.health -= damage;
        // At or below zero, the death coroutine starts on GameManager.
        if (GameManager.control.health <= 0)
        {
            StartCoroutine(GameManager.control.Die());
        }
    }
    public void PlaySound(AudioClip sound)
    {
        // All general sounds share source 2, so a new clip replaces one still playing. The pitch
        // is randomised by up to 15% either way.
        audioSources[2].pitch = Random.Range(0.85f, 1.15f);
        audioSources[2].clip = sound;
        audioSources[2].Play();
    }
    public void FootStep()
    {
        audioSources[1].pitch = Random.Range(0.85f, 1.15f);
        // The default step clip comes from the current sound index. A FootstepSoundOverride within
        // 0.5 units below the player replaces it with its own id.
        audioSources[1].clip = footstepSounds[SoundManager.sound.soundIndex];
        RaycastHit2D hit2D = Physics2D.Raycast(transform.position, Vector2.down, 0.5f, layerMask);
        if (hit2D.collider != null && hit2D.collider.GetComponent<FootstepSoundOverride>() != null)
        {
            audioSources[1].clip = footstepSounds[hit2D.collider.GetComponent<FootstepSoundOverride>().id];
        }
        audioSources[1].Play();
    }
    private void Interact(Interactable interaction)
    {
        // Sprite 2 marks an interactable as used. It is removed from the list, so it cannot be
        // triggered again until the player re-enters its trigger.
        interaction.GetComponent<SpriteRenderer>().sprite = interaction.sprites[2];
        interaction.onInteract.Invoke();
        interactions.Remove(interaction);
        PlaySound(itemSounds[interaction.sound]);
        GameManager.control.Save();
    }
    private void Use(Item item)
    {
        // Item ids map as follows: 0 and 1 are keys; 2 is 16 ammo; 3 and 4 are one or two heal
        // charges; 5 to 8 unlock and equip the candle, gun (plus 16 ammo), medkit and bat. Any
        // other id only gets the shared steps below.
        if (item.id == 0)
        {
            GameManager.control.keys++;
            GameManager.control.Save();
        }
        else if (item.id == 1)
        {
            GameManager.control.specialKeys++;
            GameManager.control.Save();
        }
        else if (item.id == 2)
        {
            GameManager.control.ammo += 16;
        }
        else if (item.id == 3)
        {
            GameManager.control.healAmmo += 1;
        }
        else if (item.id == 4)
        {
            GameManager.control.healAmmo += 2;
        }
        else if (item.id == 5)
        {
            GameManager.control.hasCandle = true;
            Equip(0);
        }
        else if (item.id == 6)
        {
            GameManager.control.hasGun = true;
            GameManager.control.ammo += 16;
            Equip(1);
        }
        else if (item.id == 7)
        {
            GameManager.control.hasMedkit = true;
            Equip(2);
        }
        else if (item.id == 8)
        {
            GameManager.control.hasBat = true;
            Equip(3);
        }
        // Every pickup plays its sound and shows its name 3 units above the player. It is then
        // removed from both lists, destroyed and saved.
        PlaySound(itemSounds[item.sound]);
        GameObject text = Instantiate(textPrefab, transform.position + new Vector3(0, 3), transform.rotation);
        text.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = item.name;
        pickups.Remove(item);
        GameManager.control.items.Remove(item);
        Destroy(item.gameObject);
        GameManager.control.Save();
    }
    private void Read(Note note)
    {
        // The note id selects both the sound and the GUI page. The sprite is reset to 0 after
        // reading.
        PlaySound(noteSounds[note.id]);
        Debug.Log("activating note");
        GameManager.control.guiManager.OpenNote(note.title, note.body, note.id);
        GameManager.control.Save();
        notes.Remove(note);
        note.GetComponent<SpriteRenderer>().sprite = note.sprites[0];
        Debug.Log("activated note");
    }
    private void Fire()
    {
        // Any Enemy within 10 units of a point 2 above the player has its cooldown set to 600.
        Collider2D[] zombieCheck = Physics2D.OverlapCircleAll(transform.position + new Vector3(0, 2, 0), 10);
        foreach (Collider2D col in zombieCheck)
        {
            if (col.GetComponent<Enemy>() != null)
            {
                col.GetComponent<Enemy>().cooldown = 600;
            }
        }
        anim.SetTrigger("Use");
        audioSources[0].pitch = Random.Range(1, 1.1f);
        audioSources[0].clip = gunSound;
        audioSources[0].Play();
        var rotation = arms.transform.rotation;
        // Spread is added straight to the quaternion's z component. Near level aim, ±0.02 works
        // out to about ±2.3 degrees.
        rotation.z = arms.transform.rotation.z + Random.Range(-0.02f, 0.02f);
        // A 50-unit hitscan. The first collider on layerMask decides the outcome.
        RaycastHit2D hit = Physics2D.Raycast(shot.transform.position, rotation * Vector2.right, 50, layerMask);
        if (hit.collider != null)
        {
            Instantiate(hitPrefab, hit.point, Quaternion.LookRotation(transform.TransformDirection(Vector3.forward), hit.normal));
            Debug.DrawLine(shot.transform.position, hit.point, Color.green, 2.0f);
            GameObject line = Instantiate(shotLaserPrefab, shot.transform.position, rotation);
            line.GetComponent<LineRenderer>().SetPosition(0, shot.transform.position);
            line.GetComponent<LineRenderer>().SetPosition(1, hit.point);
            // Damage by tag: Enemy 15, Boss 20, Destroyable 20. A Head collider takes 200 if its
            // parent is an Enemy and 50 otherwise, going through the parent's Boss. DeadBoss adds
            // to the kill count and runs its Die coroutine.
            if (hit.collider.tag == "Enemy")
            {
                hit.collider.GetComponent<Enemy>().Damage(15);
            }
            else if (hit.collider.tag == "Boss")
            {
                hit.collider.GetComponent<Boss>().Damage(20);
            }
            else if (hit.collider.tag == "DeadBoss")
            {
                GameManager.control.bossesKilled++;
                StartCoroutine(hit.collider.GetComponent<DeadBoss>().Die());
            }
            else if (hit.collider.tag == "EnemyBullet")
            {
                hit.collider.GetComponent<EnemyBullet>().Die();
            }
            else if (hit.collider.tag == "Destroyable")
            {
                hit.collider.GetComponent<Destroyable>().Damage(20);
            }
            else if (hit.collider.tag == "Head")
            {
                if (hit.collider.transform.parent.GetComponent<Enemy>() != null)
                {
                    Debug.Log("Headshot Enemy");
                    hit.collider.transform.parent.GetComponent<Enemy>().Damage(200);
                }
                else
                {
                    Debug.Log("Headshot Boss");
                    hit.collider.transform.parent.GetComponent<Boss>().Damage(50);
                }
            }
        }
        else
        {
            Debug.DrawRay(shot.transform.position, rotation * Vector2.right * 50, Color.red, 2.0f);

            // On a miss, the tracer still spans the full 50 units along the shot direction.
            GameObject line = Instantiate(shotLaserPrefab, shot.transform.position, shot.transform.rotation);
            line.GetComponent<LineRenderer>().SetPosition(0, shot.transform.position);
            line.GetComponent<LineRenderer>().SetPosition(1, shot.transform.position + rotation * Vector2.right * 50);
        }
    }
    private IEnumerator Reload()
    {
        Debug.Log("Reloading");
        PlaySound(reloadSound);
        yield return new WaitForSeconds(1);
        // Moves as many rounds as the clip has room for, limited by reserve ammo, measured after
        // the 1 s wait. Clip 10 with 30 in reserve gives 16 and 24; clip 10 with 4 in reserve
        // gives 14 and 0.
        int rounds = GameManager.control.ammo >= 16 - GameManager.control.ammoInClip ? 16 - GameManager.control.ammoInClip : GameManager.control.ammo;
        GameManager.control.ammoInClip += rounds;
        GameManager.control.ammo -= rounds;
    }
    private void Equip(int id)
    {
        anim.SetInteger("Equipped", id);
        equipped = id;
        // All tool models are hidden first, so only items[id] stays active; id must be a valid
        // index into items.
        foreach (GameObject item in items)
        {
            item.SetActive(false);
        }
        GameManager.control.guiManager.UpdateItem(id);
        items[id].SetActive(true);
    }
    private void Hit()
    {
        anim.SetTrigger("Use");
        // Sweeps 2-unit rays from the bat. The angle is updated at the end of each pass, so
        // straight up is cast twice, then 85 down to -35 degrees when facing right (mirrored when
        // facing left). That makes 27 rays in total.
        var rotation = Quaternion.Euler(0, 0, 90);
        for (float i = 0; i > -135; i -= 5)
        {
            RaycastHit2D hit = Physics2D.Raycast(items[3].transform.position, rotation * Vector2.right, 2, layerMask);
            if (hit.collider != null)
            {
                Debug.DrawLine(items[3].transform.position, hit.point, Color.green, 1);
                // Each ray that lands deals damage, so a target crossed by several rays is hit
                // several times: 1 per ray for Enemy, 2 for Boss, 10 for Destroyable.
                if (hit.collider.GetComponent<Enemy>() != null)
                {
                    hit.collider.GetComponent<Enemy>().Damage(1);
                }
                else if (hit.collider.GetComponent<Boss>() != null)
                {
                    hit.collider.GetComponent<Boss>().Damage(2);
                }
                else if (hit.collider.GetComponent<DeadBoss>() != null)
                {
                    GameManager.control.bossesKilled++;
                    StartCoroutine(hit.collider.GetComponent<DeadBoss>().Die());
                    // Ends the sweep so the dead boss is counted and its Die coroutine started
                    // only once per swing.
                    break;
                }
                else if (hit.collider.GetComponent<EnemyBullet>())
                {
                    // The bullet is sent along the player's up direction at its own speed, then
                    // Die is called on it.
                    hit.collider.GetComponent<EnemyBullet>().rb.velocity = transform.rotation * Vector3.up * hit.collider.GetComponent<EnemyBullet>().speed;
                    hit.collider.GetComponent<EnemyBullet>().Die();
                }
                else if (hit.collider.GetComponent<Destroyable>() != null)
                {
                    hit.collider.GetComponent<Destroyable>().Damage(10);
                }
                else if (hit.collider.tag == "Head")
                {
                    if (hit.collider.transform.parent.GetComponent<Enemy>() != null)
                    {
                        hit.collider.transform.parent.GetComponent<Enemy>().Damage(3);
                    }
                    else
                    {
                        hit.collider.transform.parent.GetComponent<Boss>().Damage(3);
                    }
                }
            }
            else
            {
                Debug.DrawRay(items[3].transform.position, rotation * Vector2.right * 2, Color.red, 1);
            }
            rotation = Quaternion.Euler(0, 0, 90 + (i * (int)transform.localScale.x));
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Checks run as an else-if chain, so a collider carrying several of these components
        // counts only as the first match. Entering shows sprite 1 and exiting shows sprite 0.
        if (collision.GetComponent<Item>() != null)
        {
            Item item = collision.GetComponent<Item>();
            pickups.Add(item);
            item.GetComponent<SpriteRenderer>().sprite = item.sprites[1];
        }
        else if (collision.GetComponent<SoundArea>() != null)
        {
            SoundArea area = collision.GetComponent<SoundArea>();
            // Entering a sound area changes the ambient clip and moves to its mixer snapshot over
            // 0.1 s.
            StartCoroutine(SoundManager.sound.UpdateSound(area.clipIndex));
            area.snapshot.TransitionTo(0.1f);
        }
        else if (collision.GetComponent<Door>() != null)
        {
            Door door = collision.GetComponent<Door>();
            door.GetComponent<SpriteRenderer>().sprite = door.sprites[1];
            // Only one door is tracked; entering a second door's trigger replaces the first.
            openableDoor = door;
        }
        else if (collision.GetComponent<Interactable>())
        {
            Interactable interaction = collision.GetComponent<Interactable>();
            interactions.Add(interaction);
            interaction.GetComponent<SpriteRenderer>().sprite = interaction.sprites[1];
        }
        else if (collision.GetComponent<Throwable>())
        {
            // Only one throwable is tracked at a time.
            throwable = collision.GetComponent<Throwable>();
            throwable.GetComponent<SpriteRenderer>().sprite = throwable.sprites[1];
        }
        else if (collision.GetComponent<Note>())
        {
            Note note = collision.GetComponent<Note>();
            notes.Add(note);
            note.GetComponent<SpriteRenderer>().sprite = note.sprites[1];
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.GetComponent<Item>() != null)
        {
            Item item = collision.GetComponent<Item>();
            pickups.Remove(item);
            item.GetComponent<SpriteRenderer>().sprite = item.sprites[0];
        }
        else if (collision.GetComponent<Door>() != null)
        {
            Door door = collision.GetComponent<Door>();
            door.GetComponent<SpriteRenderer>().sprite = door.sprites[0];
            // Leaving any door's trigger clears the tracked door.
            openableDoor = null;
        }
        else if (collision.GetComponent<Interactable>())
        {
            Interactable interaction = collision.GetComponent<Interactable>();
            interactions.Remove(interaction);
            interaction.GetComponent<SpriteRenderer>().sprite = interaction.sprites[0];
        }
        else if (collision.GetComponent<Throwable>())
        {
            throwable = collision.GetComponent<Throwable>();
            throwable.GetComponent<SpriteRenderer>().sprite = throwable.sprites[0];
            throwable = null;
        }
        else if (collision.GetComponent<Note>())
        {
            Note note = collision.GetComponent<Note>();
            notes.Remove(note);
            note.GetComponent<SpriteRenderer>().sprite = note.sprites[0];
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.GetComponent<Door>() != null)
        {
            // Bumping into a door faster than 0.5 units/s opens it without pressing Use.
            if (collision.relativeVelocity.magnitude > 0.5)
            {
                Door door = collision.collider.GetComponent<Door>();
                door.Open();
            }
        }
    }
}
