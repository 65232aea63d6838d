/*
 * Drives scene behaviour through the shared game harness: it starts a fresh game, places objects,
 * plays input scripts frame by frame, then asserts on component state, audio clips and the saved
 * JSON. The tests cover the lever, the blast door, an explosive barrel, a branching dialog,
 * post-processing material caching and the wheel's spin. The material factory test registers its
 * shader with the host directly instead of starting a game.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
    [Fact]
    public void UsingTheLeverInvokesItAndSaves()
    {
        NewGame();
        Game.keys = 4;
        var lever = Find<Interactable>("Lever");
        // A copy of the lever with an empty onInteract event is added, so two interactables exist
        // while the original is the one checked.
        Object.Instantiate(lever.gameObject).GetComponent<Interactable>().onInteract = new UnityEngine.Events.UnityEvent();
        Put("Player", -24);
        Play("x2");
        Play("Use");
        Assert.Empty(Player.interactions);
        Assert.Same(lever.sprites[2], lever.GetComponent<SpriteRenderer>().sprite);
        Assert.False(Find<BlastDoor>("Blast Door").open);
        Assert.Same(Player.itemSounds[0], Player.audioSources[2].clip);
        // The four keys set before use appear in the save, so using the lever saved the game.
        Assert.Equal(4, JsonUtility.FromJson<ObjectList>(SaveText).player.keys);
    }

    [Fact]
    public void TheBlastDoorRetractsAndExtendsToTheFloor()
    {
        NewGame();
        var door = Find<BlastDoor>("Blast Door");
        var sprite = door.GetComponent<SpriteRenderer>();
        door.Interact();
        // The first Interact leaves the sprite 6.1 high and the door not open. The second brings
        // it back to height 1 and starts its audio.
        Assert.Equal(6.1f, sprite.size.y, 4);
        Assert.False(door.open);
        door.Interact();
        Assert.Equal(1, sprite.size.y);
        Assert.True(door.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void AnExplosiveDestroyableHurtsWhatIsNearAndPushesBodies()
    {
        NewGame();
        var barrel = Find<Destroyable>("Barrel");
        var enemy = Find<Enemy>("Enemy");
        enemy.enabled = false;
        Put("Player", -27);
        Put("Enemy", -33);
        barrel.Damage(10);
        Play("");
        // After the first hit, the bar's display and its child sprite's width both read 0.1.
        Assert.Equal(0.1f, barrel.GetComponent<HealthBar>().healthDisplay, 4);
        Assert.Equal(0.1f, barrel.transform.GetChild(0).GetComponent<SpriteRenderer>().size.x, 4);
        // The second hit disables the collider. The blast brings the player to 80 health and the
        // enemy to 0, and pushes the crate toward positive x.
        barrel.Damage(10);
        Assert.False(barrel.GetComponent<Collider2D>().enabled);
        Assert.Equal(80, Game.health);
        Assert.Equal(0, enemy.health);
        Assert.True(GameObject.Find("Crate").GetComponent<Rigidbody2D>().velocity.x > 0);
        // One more frame spawns the explosion and removes the box and barrel.
        Play("");
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.Null(GameObject.Find("Box"));
        Assert.Null(GameObject.Find("Barrel"));
    }

    [Fact]
    public void TheDialogShowsEachLineThenTheChosenBranchThenSaves()
    {
        NewGame();
        Game.keys = 3;
        Put("Player", -16);
        var shown = new List<string>();
        // Presses 2 on even frames and records each bubble text once when it changes, so the list
        // keeps the order the lines were shown.
        for (int frame = 0; frame < 900; frame++)
        {
            Play(frame % 2 == 0 ? "2" : "");
            var bubble = GameObject.Find("Speech Bubble(Clone)");
            string text = bubble == null ? null : bubble.GetComponent<SpeechBubble>().text.text;
            if (text != null && (shown.Count == 0 || shown[^1] != text))
            {
                shown.Add(text);
            }
        }
        Assert.Equal(new[] { "Hello there.", "Are you lost?", "Too bad.", "Bye.", "Really." }, shown);
        Assert.Equal(3, JsonUtility.FromJson<ObjectList>(SaveText).player.keys);
    }

    [Fact]
    public void MaterialFactoryCachesOneNamedMaterialPerShaderUntilDisposed()
    {
        Host.Asset<Shader>("Hidden/FX/Bloom");
        var factory = new UnityEngine.PostProcessing.MaterialFactory();
        Material material = factory.Get("Hidden/FX/Bloom");
        Assert.Same(material, factory.Get("Hidden/FX/Bloom"));
        Assert.Equal("PostFX - Bloom", material.name);
        // A shader name that isn't registered throws.
        Assert.Throws<System.ArgumentException>(() => factory.Get("Missing"));
        factory.Dispose();
        // After Dispose and one frame, the cached material compares equal to null under Unity's
        // overloaded ==, and Get builds a new one.
        Play("");
        Assert.True(material == null);
        Assert.NotSame(material, factory.Get("Hidden/FX/Bloom"));
    }

    [Fact]
    public void TheWheelSpinsWithTheArrowsAndFeedsItsClampedSpin()
    {
        NewGame();
        var wheel = Find<ExampleWheelController>("Wheel");
        var body = wheel.GetComponent<Rigidbody>();
        Play("up x2");
        // Two frames of up give an x angular velocity of -80 and a motion amount of 0.25. Two
        // frames of down bring the spin back to 0.
        Assert.Equal(-80, body.angularVelocity.x, 3);
        Assert.Equal(0.25f, wheel.motionVectorRenderer.material.GetFloat(Shader.PropertyToID("_MotionAmount")), 4);
        Play("down x2");
        Assert.Equal(0, body.angularVelocity.x, 3);
    }
}
