/*
 * Exercises the player through input lines that mix button names, axis values such as
 * Horizontal=1, screen points written as mouse=x,y, number keys for item slots and xN frame
 * counts. The tests cover walking and crawling, picking up items, equipping by slot, the gun and
 * reload, the medkit, the bat, throwables, notes, footsteps and ambient areas, and the cursor.
 * Shoot puts a target in front of the player and fires at it. Most assertions read
 * GameManager.control and the player's fields directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    /// <summary>
    /// A screen point near the right edge. Aiming at it sends shots and swings toward positive x,
    /// where the targets are placed.
    /// </summary>
    const string Right = "mouse=1900,709";

    /// <summary>
    /// Puts the target at (x, y), fires for one frame and keeps aiming for 15 more frames. If the
    /// target survives, it is then moved to x 300, out of the way of the next shot.
    /// </summary>
    static void Shoot(string target, float x, float y = 0)
    {
        var go = GameObject.Find(target);
        go.transform.position = new Vector3(x, y);
        Play("Aim Fire1 " + Right);
        Play("Aim " + Right + " x15");
        // Unity's bool conversion of a GameObject is false once the object is destroyed, so a
        // target killed by the shot is left alone.
        if (go)
        {
            go.transform.position = new Vector3(300, y);
        }
    }

    [Fact]
    public void WalkFacingTheMouseAndCrawlWithTheCandleFacingTheWay()
    {
        NewGame();
        Game.hasBat = true;
        Play("4");
        Play("Horizontal=1 mouse=0,540 x30");
        Assert.True(Player.transform.position.x > 4);
        Assert.Equal(-1, Player.transform.localScale.x);
        // While walking right with the mouse at the left edge, the player faced the mouse (scale
        // -1). Crawling switches to slot 0, the candle, and faces the way of travel (scale 1).
        Play("Vertical=-1 Horizontal=1 x3");
        Assert.True(Player.GetComponent<CharacterController2D>().crawling);
        Assert.Equal(0, Player.equipped);
        Assert.True(Player.items[0].activeSelf);
        Assert.Equal(1, Player.transform.localScale.x);
    }

    [Fact]
    public void UsePicksUpEveryItemWithItsNameAndSaves()
    {
        NewGame();
        // Each pickup is checked twice: after standing on it for 31 frames its sprite becomes
        // sprites[1], and after Use and one more frame it is destroyed.
        for (int id = 0; id < 9; id++)
        {
            var item = Find<Item>("Item " + id);
            Put("Player", item.transform.position.x);
            Play("x31");
            Assert.Same(item.sprites[1], item.GetComponent<SpriteRenderer>().sprite);
            Play("Use");
            Play("");
            Assert.True(item == null);
        }
        // All nine pickups together give 1 key, 1 special key, 32 ammo and 3 heal ammo, and set
        // all four possession flags.
        Assert.Equal((1, 1, 32, 3), (Game.keys, Game.specialKeys, Game.ammo, Game.healAmmo));
        Assert.True(Game.hasCandle && Game.hasGun && Game.hasMedkit && Game.hasBat);
        Assert.Equal(3, Player.equipped);
        Assert.Equal("Key", GameObject.Find("Text(Clone)").transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text);
        // With every item taken, the save lists no items.
        Assert.Empty(JsonUtility.FromJson<ObjectList>(SaveText).items);
        Object.Instantiate(Game.itemPrefabs[0], Player.transform.position, Quaternion.identity);
        Object.Instantiate(Game.itemPrefabs[0], Player.transform.position, Quaternion.identity);
        Play("x31");
        Play("Use");
        // Both copies of itemPrefabs[0] are taken by a single Use, so keys rises from 1 to 3.
        Assert.Equal(3, Game.keys);
    }

    [Fact]
    public void KeysEquipOnlyWhatIsOwnedAndTheGuiShowsIt()
    {
        NewGame();
        var gui = Game.guiManager;
        // Without the gun, key 2 changes nothing, and slot 0 stays equipped.
        Play("2");
        Play("");
        Assert.Equal(0, Player.equipped);
        Game.hasGun = true;
        Game.ammo = 5;
        Game.ammoInClip = 3;
        Play("2");
        Play("");
        Assert.Equal(1, Player.equipped);
        Assert.Same(gui.itemSprites[1], gui.item.sprite);
        // The gun shows its reserve ammo and its clip as 5 and 3.
        Assert.Equal(("5", "3"), (gui.ammoText.text, gui.ammoInClipText.text));
        Game.hasMedkit = true;
        Game.healAmmo = 2;
        Play("3");
        Play("");
        // The medkit leaves the reserve text empty and shows healAmmo 2 in the clip text.
        Assert.Equal(("", "2"), (gui.ammoText.text, gui.ammoInClipText.text));
        Game.health = 40;
        Play("x1");
        // At 40 of 100 health the bar fills to 0.4. Its colour has red 0.6 (1 − 0.4) and green
        // 0.4.
        Assert.Equal(0.4f, gui.health.fillAmount, 4);
        Assert.Equal(0.6f, gui.health.color.r, 4);
        Assert.Equal(0.4f, gui.health.color.g, 4);
        Assert.Equal("x 0", gui.keysText.text);
    }

    [Fact]
    public void TheGunDamagesByWhatItHits()
    {
        NewGame();
        Game.hasGun = true;
        Game.ammoInClip = 10;
        Play("2");
        Play("Aim " + Right + " x30");
        var enemy = Find<Enemy>("Enemy");
        var boss = Find<Boss>("Boss");
        enemy.enabled = boss.enabled = false;
        Shoot("Enemy", 5);
        // A body shot leaves the enemy at 35 health and sets its cooldown to 600.
        Assert.Equal(35, enemy.health);
        Assert.Equal(600, enemy.cooldown);
        Shoot("Boss", 5);
        Assert.Equal(30, boss.health);
        Shoot("Boss", 5, -0.75f);
        // A shot at y -0.75 takes 50 from the boss, from 30 to -20, and kills the enemy outright.
        Assert.Equal(-20, boss.health);
        Shoot("Enemy", 5, -0.75f);
        Assert.True(enemy == null);
        // The enemy is destroyed, but its bulletPrefab field is still read from the managed
        // instance.
        var bullet = Object.Instantiate(enemy.bulletPrefab, new Vector3(4, 1.25f), Quaternion.identity);
        Shoot("Bullet(Clone)", 4, 1.25f);
        // A shot bullet is not removed at once: its animator's Die flag is set instead.
        Assert.True(bullet.GetComponent<Animator>().GetBool("Die"));
        Object.Instantiate(Find<BossOld>("Old Boss").destroyPrefab[0], new Vector3(-300, 0), Quaternion.identity);
        Shoot("Dead Boss(Clone)", 5);
        Assert.Equal(1, Game.bossesKilled);
        Shoot("Barrel", 5, 0.8f);
        Assert.Null(GameObject.Find("Barrel"));
        // Seven Shoot calls leave 10 − 7 = 3 rounds in the clip.
        Assert.Equal(3, Game.ammoInClip);
    }

    [Fact]
    public void AnEmptyClipClicksAndReloadFillsItFromTheReserveAfterASecond()
    {
        NewGame();
        Game.hasGun = true;
        Game.ammo = 20;
        Play("2");
        Play("Aim " + Right + " x30");
        Play("Aim Fire1 " + Right);
        // With an empty clip, Fire1 plays noAmmoSound on the third audio source.
        Assert.Same(Player.noAmmoSound, Player.audioSources[2].clip);
        Play("x15");
        Play("Reload");
        Play("x50");
        Assert.Equal(0, Game.ammoInClip);
        Play("x15");
        // Reload takes effect between frame 50 and frame 65. It then fills the clip to 16 from a
        // reserve of 20, leaving 4.
        Assert.Equal((16, 4), (Game.ammoInClip, Game.ammo));
        Game.ammoInClip = 10;
        Play("x60");
        Play("Reload");
        Play("x65");
        // With 10 in the clip and only 4 in reserve, reload moves all 4, giving 14 and 0.
        Assert.Equal((14, 0), (Game.ammoInClip, Game.ammo));
    }

    [Fact]
    public void TheMedkitHealsFiftyForARefill()
    {
        NewGame();
        Game.hasMedkit = true;
        Game.healAmmo = 1;
        Game.health = 60;
        Play("3");
        Play("x40");
        Play("Fire1");
        // The medkit heals 50 without capping, so 60 becomes 110. The bar's fill still stops at 1
        // because fillAmount clamps.
        Assert.Equal((110, 0), (Game.health, Game.healAmmo));
        Play("");
        Assert.Equal(1, Game.guiManager.health.fillAmount);
    }

    [Fact]
    public void TheBatHitsWhatIsInFrontAndTurnsBullets()
    {
        NewGame();
        Game.hasBat = true;
        Play("4 mouse=1900,540");
        Play("mouse=1900,540 x40");
        var enemy = Find<Enemy>("Enemy");
        var boss = Find<Boss>("Boss");
        enemy.enabled = boss.enabled = false;
        Put("Enemy", 1.5f);
        var bullet = Object.Instantiate(enemy.bulletPrefab, new Vector3(0.5f, 2.8f), Quaternion.identity).GetComponent<EnemyBullet>();
        Play("Fire1 mouse=1900,540");
        Assert.InRange(enemy.health, 1, 49);
        // One swing hurts the enemy at x 1.5 and hits the bullet at (0.5, 2.8). The bullet's
        // vertical velocity is set to its speed, and its Die flag is set.
        Assert.Equal(bullet.speed, bullet.rb.velocity.y);
        Assert.True(bullet.GetComponent<Animator>().GetBool("Die"));
        Put("Enemy", 300);
        Put("Boss", 1.5f);
        Play("mouse=1900,540 x40");
        Play("Fire1 mouse=1900,540");
        Assert.Equal(6, boss.health);
        Put("Boss", 300);
        Object.Instantiate(Find<BossOld>("Old Boss").destroyPrefab[0], new Vector3(2, 0), Quaternion.identity);
        Play("mouse=1900,540 x40");
        Play("Fire1 mouse=1900,540");
        // A swing at the dead boss counts a kill, as the gun shot does.
        Assert.Equal(1, Game.bossesKilled);
    }

    [Fact]
    public void AThrowableIsLiftedAimedAlongItsTrajectoryAndThrown()
    {
        NewGame();
        var throwable = Find<Throwable>("Throwable");
        var body = throwable.GetComponent<Rigidbody2D>();
        Put("Player", -40);
        Play("x2");
        Play("Use");
        Assert.Same(throwable, Player.thrower);
        Assert.False(throwable.GetComponent<Collider2D>().enabled);
        Play("Aim mouse=1900,200 x2");
        var line = GameObject.Find("Trajectory(Clone)").GetComponent<LineRenderer>();
        // The trajectory starts at the lifted throwable's x and ends at y -0.1, using between 3
        // and 20 points.
        Assert.Equal(throwable.transform.position.x, line.GetPosition(0).x, 3);
        Assert.InRange(line.positionCount, 3, 20);
        Assert.Equal(-0.1f, line.GetPosition(line.positionCount - 1).y, 3);
        Play("Aim Fire1 mouse=1900,200");
        Assert.Null(Player.thrower);
        Assert.Null(Player.laser);
        Assert.Equal(1, body.gravityScale);
        Assert.True(throwable.GetComponent<Collider2D>().enabled);
        // The throw restores gravity and the collider and launches at a speed of 20, rounded to a
        // whole number.
        Assert.Equal(20, body.velocity.magnitude, 0);

        Put("Throwable", -40);
        body.velocity = Vector2.zero;
        Play("x31");
        Play("Use");
        // Pressing down while holding the throwable drops it without a throw: thrower is cleared
        // and the collider is enabled again.
        Play("Vertical=-1");
        Assert.Null(Player.thrower);
        Assert.True(throwable.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void ANoteOpensInTheGuiStopsTimeAndSavesUntilClosed()
    {
        NewGame();
        Game.keys = 6;
        // Instantiate without a position puts the copy where the original Note is.
        Object.Instantiate(GameObject.Find("Note"));
        Put("Player", -20);
        Play("x2");
        Play("Use");
        // Using the note opens it in the GUI rather than adding it to Player.notes.
        Assert.Empty(Player.notes);
        var gui = Game.guiManager;
        Assert.True(gui.note.activeSelf);
        Assert.Equal(("Diary", "The key is by the door."), (gui.noteTitleText.text, gui.noteBodyText.text));
        Assert.Same(gui.noteSprites[0], gui.note.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.Equal(0, Time.timeScale);
        // Opening the note saves, so the file holds the 6 keys.
        Assert.Equal(6, JsonUtility.FromJson<ObjectList>(SaveText).player.keys);
        Play("click=GUI/CloseNote");
        Assert.Equal(1, Time.timeScale);
        Assert.False(gui.note.activeSelf);
    }

    [Fact]
    public void FootstepsFollowTheAreaOrTheFloorAndAreasSwitchTheAmbientSound()
    {
        NewGame();
        Play("click=Player/FootStep");
        Assert.Same(Player.footstepSounds[0], Player.audioSources[1].clip);
        Put("Player", 12);
        Play("click=Player/FootStep");
        // FootStep picks its clip by where the player stands: x 0 gives footstepSounds[0], and x
        // 12 gives footstepSounds[1].
        Assert.Same(Player.footstepSounds[1], Player.audioSources[1].clip);
        Put("Player", -36);
        Play("x70");
        Assert.Equal(1, SoundManager.sound.soundIndex);
        Assert.Same(SoundManager.sound.clips[1], SoundManager.sound.GetComponent<AudioSource>().clip);
        // Inside the Cave area the ambient sound switches to clip 1, and the area's snapshot
        // becomes the active one.
        Assert.Same(Find<SoundArea>("Cave").snapshot, Host.Snapshot);
    }

    [Fact]
    public void TheCursorFollowsTheMouse()
    {
        NewGame();
        Play("mouse=1920,540 x2");
        // The mouse at the right edge of a 1920-wide screen puts the cursor at x 80/9 (about
        // 8.889), compared to three decimals.
        Assert.Equal(80 / 9f, GameObject.Find("Cursor").transform.position.x, 3);
    }
}
