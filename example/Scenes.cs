// The host's part: builds the game's scenes from the real classes with the inspector values that a
// scene file would hold. Prefabs are stand-in prefab assets; sprites, clips and shaders are blank.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using UnityStandardAssets._2D;

public static class Scenes
{
    /// <summary>
    /// Layer numbers given to objects through Make; the masks below are built from them.
    /// </summary>
    public const int Ground = 0, PlayerLayer = 8, EnemyLayer = 9, TriggerLayer = 10;
    /// <summary>
    /// Shifts bind tighter than |, so Sight is 1 | 256 = 257 (the ground and player layers) and
    /// Solid adds 512 for enemies, giving 769.
    /// </summary>
    public const int Sight = 1 << Ground | 1 << PlayerLayer, Solid = Sight | 1 << EnemyLayer;

    /// <summary>
    /// Loaded in Register and handed to the graphics menu when MainMenu builds, so Register has to
    /// run before that scene is loaded.
    /// </summary>
    static PostProcessingProfile profile;

    /// <summary>
    /// Gives the host a builder for each scene name, which Program.Start follows at once by loading
    /// MainMenu. It also gives Player2D the order number 1 and EnvironmentLoader the number 2.
    /// </summary>
    public static void Register()
    {
        profile = Host.Asset<PostProcessingProfile>("Profile");
        Host.Scene("MainMenu", MainMenu);
        Host.Scene("LEVEL 1", Level);
        Host.Order(typeof(Player2D), 1);
        Host.Order(typeof(EnvironmentLoader), 2);
    }

    /// <summary>
    /// Parents first with the local position kept, then sets position in world space, so x and y
    /// are world coordinates even for children. A child made at x -4 under a parent at x -4 ends
    /// with local x 0. z is always 0.
    /// </summary>
    static GameObject Make(string name, float x, float y, Transform parent = null, int layer = Ground, string tag = "Untagged")
    {
        var go = new GameObject(name) { layer = layer, tag = tag };
        go.transform.SetParent(parent, false);
        go.transform.position = new Vector3(x, y);
        return go;
    }

    /// <summary>
    /// The collider's offset lifts it by half its height, so its bottom edge sits on the object's
    /// origin: h 3 gives offset 1.5 and a span from y 0 to 3. A SpriteRenderer is always added, so
    /// Box&lt;SpriteRenderer&gt; returns that one; for other types an existing T is reused before a
    /// new one is added.
    /// </summary>
    static T Box<T>(GameObject go, float w, float h, bool trigger = false) where T : Component
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.offset = new Vector2(0, h / 2);
        box.isTrigger = trigger;
        go.AddComponent<SpriteRenderer>();
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static List<Sprite> Sprites(int count) => Enumerable.Range(0, count).Select(i => Host.Asset<Sprite>("sprite " + i)).ToList();
    /// <summary>
    /// Clips are mono at 44100 samples a second, so the default half second is 22050 samples and
    /// seconds 1 gives 44100.
    /// </summary>
    static List<AudioClip> Clips(int count, float seconds = 0.5f) => Enumerable.Range(0, count).Select(i => AudioClip.Create("clip " + i, (int)(44100 * seconds), 1, 44100, false)).ToList();

    /// <summary>
    /// Builds a plain object with a sprite, plus a LineRenderer when line is set, and returns
    /// whatever Host.Prefab makes of it.
    /// </summary>
    static GameObject Prefab(string name, bool line = false)
    {
        var go = Make(name, 0, 0);
        go.AddComponent<SpriteRenderer>();
        if (line)
        {
            go.AddComponent<LineRenderer>();
        }
        return Host.Prefab(go);
    }

    /// <summary>
    /// The bubble's SpeechBubble.text points at the text component on the same object, which is
    /// where DialogGenerator writes each line.
    /// </summary>
    static GameObject Bubble()
    {
        var go = Make("Speech Bubble", 0, 0);
        go.AddComponent<SpeechBubble>().text = go.AddComponent<TextMeshProUGUI>();
        return Host.Prefab(go);
    }

    /// <summary>
    /// Shared body for enemies and bosses: a 1 by 2 collider on the enemy layer. Rigidbody2D and
    /// HealthBar are read right after Box without being added here, so they must come with T.
    /// Children are made in the order Head, then Shot, which is why callers take GetChild(1) as the
    /// shot point.
    /// </summary>
    static T Fighter<T>(string name, float x, string tag) where T : MonoBehaviour
    {
        var go = Make(name, x, 0, null, EnemyLayer, tag);
        var fighter = Box<T>(go, 1, 2);
        go.GetComponent<Rigidbody2D>().gravityScale = 0;
        go.GetComponent<Rigidbody2D>().mass = 1000;
        go.GetComponent<HealthBar>().healthPrefab = Prefab("Health");
        go.GetComponent<HealthBar>().healthDisplay = 0.5f;
        // The head spans y 2 to 2.5, just above the body box that runs from 0 to 2, and has its
        // own Head tag.
        Box<SpriteRenderer>(Make("Head", x, 2, go.transform, EnemyLayer, "Head"), 1, 0.5f);
        Make("Shot", x, 1.5f, go.transform);
        return fighter;
    }

    /// <summary>
    /// Enemy that sees the ground and player layers, uses the same mask for cover, and shares one
    /// clip for its hurt and death sounds.
    /// </summary>
    static Enemy EnemyAt(float x)
    {
        var enemy = Fighter<Enemy>("Enemy", x, "Enemy");
        enemy.detectionRange = 10;
        enemy.layerMask = enemy.coverMask = Sight;
        enemy.hurtSound = enemy.deathSound = Clips(1)[0];
        enemy.damage = 10;
        enemy.shot = enemy.transform.GetChild(1);
        enemy.attacks = new List<EnemyAttack>
        {
            new EnemyAttack { type = Enemy.AttackType.Projectile, delayAmount = 1, damage = 1, speed = 10 },
            new EnemyAttack { type = Enemy.AttackType.Melee, delayAmount = 1, damage = 1 }
        };
        // Each call builds a new bullet object, so every enemy and boss gets its own prefab.
        enemy.bulletPrefab = Bullet();
        return enemy;
    }

    /// <summary>
    /// Trigger bullet on the enemy layer, tagged EnemyBullet, with gravity turned off on its body.
    /// </summary>
    static GameObject Bullet()
    {
        var go = Make("Bullet", 0, 0, null, EnemyLayer, "EnemyBullet");
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        var bullet = Box<EnemyBullet>(go, 0.5f, 0.5f, true);
        bullet.layerMask = Sight;
        bullet.speed = 10;
        go.AddComponent<Animator>();
        return Host.Prefab(go);
    }

    static Boss BossAt(float x)
    {
        var boss = Fighter<Boss>("Boss", x, "Boss");
        boss.detectionRange = 10;
        boss.layerMask = boss.coverMask = Sight;
        boss.hurtSound = boss.deathSound = Clips(1)[0];
        boss.damage = 10;
        // Shot and laser are the same child, the Shot point made by Fighter.
        boss.shot = boss.laser = boss.transform.GetChild(1);
        boss.attacks = new List<Attack>
        {
            new Attack { name = "Projectile", type = Boss.AttackType.Projectile, delayAmount = 1, speed = 10 },
            new Attack { name = "Laser", type = Boss.AttackType.Laser, delayAmount = 1, speed = 0.5f },
            new Attack { name = "Summon", type = Boss.AttackType.Summon, delayAmount = 2, spread = 2 },
            new Attack { name = "Melee", type = Boss.AttackType.Melee, delayAmount = 1 }
        };
        boss.bulletPrefab = Bullet();
        boss.laserPrefab = Prefab("Boss Laser", true);
        boss.summonPrefab = Prefab("Summon Marker");
        return boss;
    }

    /// <summary>
    /// The name is looked up by id in a nine-entry table, so id 2 names Ammo and any id outside 0
    /// to 8 throws.
    /// </summary>
    static Item ItemAt(int id, float x, Transform parent)
    {
        var item = Box<Item>(Make("Item " + id, x, 0, parent, TriggerLayer), 1, 1, true);
        item.id = id;
        item.name = new[] { "Key", "Special Key", "Ammo", "Medkit Refill", "Medkit Refills", "Candle", "Gun", "Medkit", "Bat" }[id];
        item.sprites = Sprites(2);
        return item;
    }

    static Throwable ThrowableAt(float x, Transform parent)
    {
        var go = Make("Throwable", x, 0, parent, TriggerLayer);
        var throwable = Box<Throwable>(go, 1, 1, true);
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        throwable.sprites = Sprites(2);
        return throwable;
    }

    /// <summary>
    /// Builds the menu scene: a camera and a GameManager that holds one prefab per item id and one
    /// each for enemy, boss and throwable. It also adds a music player with two one-second tracks
    /// and a graphics menu with four labels.
    /// </summary>
    static void MainMenu()
    {
        var camera = Make("Main Camera", 0, 0, null, Ground, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<Animator>();

        var manager = Make("GameManager", 0, 0).AddComponent<GameManager>();
        // List position equals item id, because ids 0 to 8 are built in order and ItemAt stores
        // the id on each.
        manager.itemPrefabs = Enumerable.Range(0, 9).Select(id => Host.Prefab(ItemAt(id, 0, null).gameObject)).ToList();
        manager.enemyPrefabs = new List<GameObject> { Host.Prefab(EnemyAt(0).gameObject) };
        manager.bossPrefabs = new List<GameObject> { Host.Prefab(BossAt(0).gameObject) };
        manager.throwablePrefabs = new List<GameObject> { Host.Prefab(ThrowableAt(0, null).gameObject) };

        var music = Make("Music", 0, 0);
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicManager>().tracks = Clips(2, 1);

        var graphics = Make("Graphics", 0, 0).AddComponent<GraphicsMenuManager>();
        graphics.profile = profile;
        graphics.text = Enumerable.Range(0, 4).Select(i => Make("Label " + i, 0, 0, graphics.transform).AddComponent<Text>()).ToList();
    }

    /// <summary>
    /// Builds the playable level along the x axis, from the old boss at -70 to the exit at 140,
    /// with each object placed at its world x.
    /// </summary>
    static void Level()
    {
        var camera = Make("Main Camera", 0, 0, null, Ground, "MainCamera");
        camera.AddComponent<Camera>();
        var view = Make("Player View", 0, 0, camera.transform).AddComponent<Camera>();
        Host.Target(view, 1 / 3f);
        // The ground is 400 wide and centred at 50, so it runs from x -150 to 250. Lifted by its
        // half height, it spans y -1.1 to -0.1.
        Box<SpriteRenderer>(Make("Ground", 50, -1.1f), 400, 1);
        // A strip 4 wide, from x 10 to 14, whose top is at y 0, with footstep id 1.
        Box<FootstepSoundOverride>(Make("Gravel", 12, -1), 4, 1).id = 1;

        Make("Rock", -50, -1).AddComponent<PolygonMesh2D>();

        var objects = Make("Objects", 0, 0).AddComponent<ObjectLoader>();
        // Local helper that makes a door under the Objects loader. Box gives it a 3 by 3 trigger.
        // A thin 0.5 by 3 collider is then added with its offset left at zero, so it is centred on
        // the origin and spans y -1.5 to 1.5.
        Door DoorAt(string name, float x)
        {
            var go = Make(name, x, 0, objects.transform);
            var door = Box<Door>(go, 3, 3, true);
            go.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 3);
            door.dark = Make("Dark", x, 0, go.transform);
            door.sprites = Sprites(3);
            door.sounds = Clips(3);
            return door;
        }
        // Doors sit at -8 (disabled), -4, 8 (locked) and 34 (locked and special).
        DoorAt("Door", -4);
        DoorAt("Locked Door", 8).locked = true;
        var special = DoorAt("Special Door", 34);
        special.locked = special.special = true;
        DoorAt("Disabled Door", -8).disabled = true;
        // The crate is the fifth child of Objects, after the four doors, so PositionSaver records
        // sibling index 4 for it.
        var crate = Make("Crate", -12, 0, objects.transform);
        Box<PositionSaver>(crate, 1, 1);
        var crateBody = crate.AddComponent<Rigidbody2D>();
        crateBody.gravityScale = 0;
        crateBody.mass = 10;

        // CharacterController2D requires a Rigidbody2D, so one exists by the time gravity is
        // turned off below.
        var go = Make("Player", 0, 0, null, PlayerLayer, "Player");
        var player = go.AddComponent<Player2D>();
        player.playerCollider = go.AddComponent<CapsuleCollider2D>();
        // A 1 by 2.5 capsule lifted by 1.25, so it spans y 0 to 2.5 above the player's origin.
        player.playerCollider.size = new Vector2(1, 2.5f);
        player.playerCollider.offset = new Vector2(0, 1.25f);
        go.AddComponent<CharacterController2D>();
        go.GetComponent<Rigidbody2D>().gravityScale = 0;
        player.audioSources = new List<AudioSource> { go.AddComponent<AudioSource>(), go.AddComponent<AudioSource>(), go.AddComponent<AudioSource>() };
        // 769 with the player bit 256 cleared gives 513: ground and enemies, leaving out the
        // player's own layer.
        player.layerMask = Solid & ~(1 << PlayerLayer);
        player.arms = Make("Arms", 0, 1.5f, go.transform);
        player.shot = Make("Shot", 1, 1.5f, player.arms.transform);
        // Held items under the arms, made in the order Candle, Gun, Medkit, Bat, which is the same
        // order as item ids 5 to 8 in ItemAt.
        player.items = new[] { "Candle", "Gun", "Medkit", "Bat" }.Select(n => Make(n, 0.5f, 1.5f, player.arms.transform)).ToList();
        player.laserPrefab = Prefab("Trajectory", true);
        player.shotLaserPrefab = Prefab("Shot Laser", true);
        player.hitPrefab = Prefab("Hit");
        // The text template gets its label child before it goes to Host.Prefab, so the label is
        // part of it. The field keeps the object that was built here.
        player.textPrefab = Make("Text", 0, 0);
        Make("Label", 0, 0, player.textPrefab.transform).AddComponent<TextMeshProUGUI>();
        Host.Prefab(player.textPrefab);
        player.gunSound = Clips(1)[0];
        player.reloadSound = Clips(1)[0];
        player.noAmmoSound = Clips(1)[0];
        player.footstepSounds = Clips(2);
        player.itemSounds = Clips(1);
        player.noteSounds = Clips(1);
        // The camera follows the player's transform.
        camera.AddComponent<Camera2DFollow>().target = go.transform;

        var gui = Make("GUI", 0, 0).AddComponent<GameGuiManager>();
        var hud = Make("HUD", 0, 0, gui.transform);
        Text Label(string name, Transform parent) => Make(name, 0, 0, parent).AddComponent<Text>();
        // Each HUD entry is an Image or Text on its own child object of the HUD or of the note
        // panel.
        gui.health = Make("Health", 0, 0, hud.transform).AddComponent<Image>();
        gui.item = Make("Item", 0, 0, hud.transform).AddComponent<Image>();
        gui.ammoText = Label("Ammo", hud.transform);
        gui.ammoInClipText = Label("Clip", hud.transform);
        gui.medkitText = Label("Medkit", hud.transform);
        gui.keysText = Label("Keys", hud.transform);
        gui.specialKeysText = Label("Special Keys", hud.transform);
        gui.itemSprites = Sprites(4);
        gui.noteSprites = Sprites(1);
        gui.note = Make("Note Panel", 0, 0, gui.transform);
        Make("Note Image", 0, 0, gui.note.transform).AddComponent<Image>();
        gui.noteTitleText = Label("Note Title", gui.note.transform);
        gui.noteBodyText = Label("Note Body", gui.note.transform);
        // The note panel starts inactive, and the HUD is listed to be hidden when a note opens.
        gui.note.SetActive(false);
        gui.hideOnNoteOpen = new List<GameObject> { hud };

        var pause = Make("Pause", 0, 0).AddComponent<PauseMenuManager>();
        pause.PauseMenu = Make("Pause Menu", 0, 0, pause.transform);
        pause.PauseMenu.SetActive(false);
        // Pausing hides the HUD, several of its children one by one, and the note panel.
        pause.disableOnPause = new List<GameObject> { hud, gui.health.gameObject, gui.item.gameObject, gui.keysText.gameObject, gui.specialKeysText.gameObject, gui.note };

        var sound = Make("Sound", 0, 0);
        sound.AddComponent<AudioSource>();
        // Two ambient clips. The cave area's clipIndex 1 must stay below this count, because
        // SoundManager.UpdateSound indexes clips with it.
        sound.AddComponent<SoundManager>().clips = Clips(2);
        var area = Box<SoundArea>(Make("Cave", -36, 0, null, TriggerLayer), 2, 3, true);
        area.clipIndex = 1;
        area.snapshot = Host.Asset<AudioMixerSnapshot>("Cave Snapshot");

        Make("Cursor", 0, 0).AddComponent<MousePos>().multiplier = 1;

        var note = Box<Note>(Make("Note", -20, 0, null, TriggerLayer), 1, 1, true);
        note.title = "Diary";
        note.body = "The key is by the door.";
        note.sprites = Sprites(2);

        // The blast door hangs at y 6 with lengths 1 and 10, checks only the ground layer (mask 1)
        // and starts open. The lever's interact event calls its Interact.
        var blast = Make("Blast Door", -28, 6);
        blast.AddComponent<SpriteRenderer>();
        blast.AddComponent<AudioSource>();
        var blastDoor = blast.AddComponent<BlastDoor>();
        blastDoor.retractedLength = 1;
        blastDoor.extendedLength = 10;
        blastDoor.mask = 1 << Ground;
        blastDoor.open = true;
        var lever = Box<Interactable>(Make("Lever", -24, 0, null, TriggerLayer), 1, 1, true);
        lever.sprites = Sprites(3);
        lever.onInteract.AddListener(blastDoor.Interact);

        // Local helper for breakable props on the enemy layer, tagged Destroyable, with 20 health.
        Destroyable DestroyableAt(string name, float x)
        {
            var destroyable = Box<Destroyable>(Make(name, x, 0, null, EnemyLayer, "Destroyable"), 1, 1);
            destroyable.GetComponent<HealthBar>().healthPrefab = Prefab("Health");
            destroyable.GetComponent<HealthBar>().healthDisplay = 0.2f;
            destroyable.health = 20;
            return destroyable;
        }
        var barrel = DestroyableAt("Barrel", -30);
        DestroyableAt("Box", -32);
        // Only the barrel explodes. Its destroy event calls its own Explode, and it gets the Solid
        // mask and an explosion prefab.
        barrel.explosive = true;
        barrel.layerMask = Solid;
        barrel.instantiatePrefab = Prefab("Explosion");
        barrel.onDestroy.AddListener(barrel.Explode);

        // The NPC talks only when the player enters its 2 by 2 trigger. Its tree plays two lines,
        // then key 1 picks Yes and key 2 picks No. Each answer has an empty branch list, which
        // ends the dialog and triggers a save. "Hello there." has 12 characters, so it shows for
        // 2.4 seconds.
        var npc = Box<DialogGenerator>(Make("NPC", -16, 0, null, TriggerLayer), 2, 2, true);
        npc.speechBubblePrefab = Bubble();
        npc.useTrigger = true;
        npc.talkOnStart = false;
        npc.dialog = new DialogBranch
        {
            dialog = new List<string> { "Hello there.", "Are you lost?" },
            branches = new List<DialogBranch>
            {
                new DialogBranch { answer = "Yes", dialog = new List<string> { "Good." }, branches = new List<DialogBranch>() },
                new DialogBranch { answer = "No", dialog = new List<string> { "Too bad.", "Bye.", "Really." }, branches = new List<DialogBranch>() }
            }
        };

        // Built in the scene, then registered with Host.Prefab as the old boss's destroy prefab.
        // Its dialog adds one line to the branch the component already holds.
        var dead = Make("Dead Boss", 0, 0, null, EnemyLayer, "DeadBoss");
        Box<DeadBoss>(dead, 2, 2);
        dead.AddComponent<Rigidbody2D>().gravityScale = 0;
        var deadDialog = dead.AddComponent<DialogGenerator>();
        deadDialog.speechBubblePrefab = Bubble();
        deadDialog.talkOnStart = false;
        deadDialog.dialog.dialog.Add("You win.");
        // Old boss at -70 with 200 health and three attacks with ids 0 to 2; only the first sets
        // an amount.
        var old = Make("Old Boss", -70, 0, null, EnemyLayer);
        var bossOld = Box<BossOld>(old, 2, 2);
        old.AddComponent<Rigidbody2D>().gravityScale = 0;
        old.AddComponent<Animator>();
        old.GetComponent<HealthBar>().healthPrefab = Prefab("Health");
        old.GetComponent<HealthBar>().healthDisplay = 1;
        bossOld.laser = Make("Laser", -70, 1, old.transform);
        bossOld.laserBeamPrefab = Prefab("Laser Beam", true);
        bossOld.speed = 1;
        bossOld.detectionRange = 10;
        bossOld.layerMask = Sight;
        bossOld.health = 200;
        bossOld.destroyPrefab = new List<GameObject> { Host.Prefab(dead) };
        bossOld.attacks = new List<AttackOld>
        {
            new AttackOld { id = 0, damage = 1, spread = 5, delay = 1, amount = 3 },
            new AttackOld { id = 1, damage = 1, spread = 5, delay = 1 },
            new AttackOld { id = 2, damage = 1, spread = 1, delay = 1 }
        };
        // A 4 by 4 trigger tagged BossHealer, centred on the old boss's x, with two beam
        // LineRenderers.
        var healer = Box<BossHealer>(Make("Healer", -70, 0, null, TriggerLayer, "BossHealer"), 4, 4, true);
        healer.laser = Make("Beam", -70, 0, healer.transform).AddComponent<LineRenderer>();
        healer.laser1 = Make("Beam 1", -70, 0, healer.transform).AddComponent<LineRenderer>();

        // Uses the 3D Rigidbody, not Rigidbody2D, and a material made from the Wheel shader asset.
        var wheel = Make("Wheel", 60, 0);
        wheel.AddComponent<Rigidbody>();
        var controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 2000;
        controller.motionVectorRenderer = wheel.AddComponent<MeshRenderer>();
        controller.motionVectorRenderer.material = new Material(Host.Asset<Shader>("Wheel"));

        // The exit at x 140 loads MainMenu.
        Box<NextLevel>(Make("Exit", 140, 0, null, TriggerLayer), 1, 3, true).level = "MainMenu";

        // Items go under the environment loader: id 0 at x 4 and ids 1 to 8 at 14 + 2·id, which is
        // 16 up to 30.
        var environment = Make("Environment", 0, 0).AddComponent<EnvironmentLoader>();
        ItemAt(0, 4, environment.transform);
        for (int id = 1; id < 9; id++)
        {
            ItemAt(id, 14 + 2 * id, environment.transform);
        }
        // SetParent's default keeps world position, so the enemy stays at 80 and the boss at 110,
        // mirrored in x by its -1 scale.
        EnemyAt(80).transform.SetParent(environment.transform);
        var boss = BossAt(110);
        boss.transform.localScale = new Vector3(-1, 1, 1);
        boss.transform.SetParent(environment.transform);
        ThrowableAt(-40, environment.transform);
    }
}
