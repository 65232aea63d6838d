/*
 * Tests enemies and bosses by placing them and the player along x, playing frames and then
 * checking cooldowns, velocity, health, animator flags, spawned clones and destruction.
 * Random.InitState seeds make the random draws repeat from run to run, so ranges can be asserted.
 * PlayInTime wraps the longer attack runs. Boss attacks are narrowed to one named entry at a time
 * so that each one is exercised.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets._2D;
using Xunit;

public class EnemyTests : GameTest
{
    [Fact]
    public void AnEnemySeesChasesShootsStrikesAndDies()
    {
        NewGame();
        // The seed fixes any Random draws made during the following frames, so the cooldown range
        // and the later hits come out the same on every run.
        Random.InitState(1);
        var enemy = Find<Enemy>("Enemy");
        Put("Player", 50);
        Put("Enemy", 44);
        Play("x5");
        Assert.InRange(enemy.cooldown, 490, 500);
        Assert.True(enemy.GetComponent<Rigidbody2D>().velocity.x > 0);
        Play("x240");
        Assert.Equal(1, enemy.transform.localScale.x);
        Assert.True(Game.health < 100);
        int health = Game.health;
        Put("Enemy", 48.5f);
        Play("x120");
        Assert.True(Game.health < health);
        // With its second attack removed, the enemy has fewer attacks to choose from in the ten
        // timed frames.
        enemy.attacks.RemoveAt(1);
        PlayInTime("x10");
        Game.health = 1000;
        enemy.Damage(10);
        Assert.Same(enemy.hurtSound, enemy.GetComponent<AudioSource>().clip);
        Assert.Equal(0.4f, enemy.GetComponent<HealthBar>().healthDisplay, 4);
        enemy.Damage(100);
        Play("");
        Assert.All(enemy.gameObject.GetComponents<Collider2D>(), c => Assert.False(c.enabled));
        // A destroyed Unity object compares equal to null through the overloaded ==. This is why
        // these checks use == null rather than Assert.Null, which would see a live C# reference.
        Assert.True(enemy == null);
    }

    [Fact]
    public void AnEnemyBulletFliesToThePlayerHurtsItAndVanishes()
    {
        NewGame();
        var enemy = Find<Enemy>("Enemy");
        enemy.attacks.RemoveAt(1);
        // Removing the second attack and fixing the cooldown at 600 makes the shot's timing
        // repeatable, so a bullet exists after 176 frames.
        enemy.cooldown = 600;
        Put("Player", 42);
        Put("Enemy", 50);
        Play("x176");
        var bullet = GameObject.Find("Bullet(Clone)");
        Assert.NotNull(bullet);
        Play("x60");
        // The bullet's hit takes the player from 100 to 90, and the bullet is gone afterwards.
        Assert.Equal(90, Game.health);
        Assert.True(bullet == null);
    }

    [Fact]
    public void TheBossDrawsEachAttackAndDies()
    {
        NewGame();
        Game.health = 1000;
        var boss = Find<Boss>("Boss");
        var attacks = boss.attacks;
        Put("Player", 50);
        Put("Boss", 58);
        foreach (string name in new[] { "Melee", "Laser", "Summon", "Projectile" })
        {
            // Each pass gives the boss a list holding only the attack with that name, taken from
            // its original list.
            boss.attacks = new List<Attack> { attacks.Find(a => a.name == name) };
            PlayInTime("x130");
        }
        Assert.Equal(1, boss.cooldown / 400);
        Assert.NotNull(GameObject.Find("Boss Laser(Clone)"));
        Assert.NotNull(GameObject.Find("Summon Marker(Clone)"));
        Assert.NotNull(GameObject.Find("Enemy(Clone)"));
        Assert.True(boss.GetComponent<Animator>().GetBool("Launch"));
        Assert.True(Game.health < 1000);
        Put("Boss", 52);
        PlayInTime("x70");
        // The full list is restored once the boss has been moved to x 52. The run then ends in the
        // Hit animator state.
        boss.attacks = attacks;
        Play("x70");
        Assert.True(boss.GetComponent<Animator>().GetBool("Hit"));
        boss.Damage(60);
        Play("");
        Assert.True(boss == null);
    }

    [Fact]
    public void TheOldBossFliesAtThePlayerFiresItsPatternsHealsAndDies()
    {
        NewGame();
        Game.health = 100000;
        Random.InitState(2);
        var old = Find<BossOld>("Old Boss");
        Put("Player", -64);
        Play("x3");
        Assert.InRange(old.GetComponent<Rigidbody2D>().velocity.x, 5, 6);
        Assert.True(old.health > 200);
        var healer = Find<BossHealer>("Healer");
        // The healer's laser ends at the old boss's x, checked to one decimal place.
        Assert.Equal(old.transform.position.x, healer.laser.GetPosition(1).x, 1);
        Play("x600");
        Assert.True(GameObject.Find("Laser Beam(Clone)") != null);
        Assert.True(Game.health < 100000);
        old.attacks = new List<AttackOld> { new AttackOld { id = 2, damage = 1, delay = 1 } };
        PlayInTime("x300");
        old.Damage(1000);
        Play("");
        Assert.True(old == null);
        Assert.NotNull(GameObject.Find("Dead Boss(Clone)"));
    }

    [Fact]
    public void TheDeadBossTakesTheCameraUntilItsEndingIsPlayed()
    {
        NewGame();
        var dead = Object.Instantiate(Find<BossOld>("Old Boss").destroyPrefab[0], new Vector3(5, 0), Quaternion.identity);
        Play("");
        var follow = Camera.main.GetComponent<Camera2DFollow>();
        Assert.Same(dead.transform, follow.target);
        Game.keys = 8;
        // Die is started as a coroutine on the player. Its code up to the first yield runs at
        // once, which is why the speech bubble already reads "You win."
        Player.StartCoroutine(dead.GetComponent<DeadBoss>().Die());
        Assert.Equal("You win.", GameObject.Find("Speech Bubble(Clone)").GetComponent<SpeechBubble>().text.text);
        Play("x60");
        Assert.InRange(dead.GetComponent<SpriteRenderer>().color.a, 0.1f, 0.4f);
        Play("x80");
        Assert.Same(Player.transform, follow.target);
        Assert.True(dead == null);
        // The save written when the ending finishes still holds the 8 keys that were set.
        Assert.Equal(8, JsonUtility.FromJson<ObjectList>(SaveText).player.keys);
    }
}
