/*
 * Checks level one's doors by placing the player and playing frames of input. A locked door opens
 * on Use only while a key is held. Opening it spends the key, disables its colliders, swaps its
 * sprite and saves. Without a key it plays a sound and shows "Locked". A disabled door stays shut,
 * and a special door needs a special key. Walking left into the unlocked door opens it.
 */
using UnityEngine;
using Xunit;

public class DoorTests : GameTest
{
    [Fact]
    public void UseOpensALockedDoorWithAKeyAndSaves()
    {
        NewGame();
        Game.keys = 1;
        var door = Find<Door>("Locked Door");
        // At x 6.2, forty frames are enough for the door to become the player's openable door and
        // show sprites[1].
        Put("Player", 6.2f);
        Play("x40");
        Assert.Same(door, Player.openableDoor);
        Assert.Same(door.sprites[1], door.GetComponent<SpriteRenderer>().sprite);
        Play("Use");
        Assert.True(door.open);
        Assert.Null(Player.openableDoor);
        Assert.Equal(0, Game.keys);
        Assert.All(door.GetComponents<Collider2D>(), c => Assert.False(c.enabled));
        Assert.Same(door.sprites[2], door.GetComponent<SpriteRenderer>().sprite);
        // The saved door keeps locked true even after it has been opened.
        Assert.Contains("\"open\":true,\"locked\":true", SaveText);
    }

    [Fact]
    public void ALockedDoorWithoutAKeyShowsLockedAndADisabledOnePlaysItsSound()
    {
        NewGame();
        var locked = Find<Door>("Locked Door");
        Put("Player", 6.2f);
        Play("x40");
        Play("Use");
        Assert.False(locked.open);
        Assert.Same(locked.sounds[1], locked.GetComponent<AudioSource>().clip);
        Assert.Equal("Locked", GameObject.Find("Text(Clone)").transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text);

        var disabled = Find<Door>("Disabled Door");
        disabled.Open();
        Assert.False(disabled.open);
        Assert.Same(disabled.sounds[2], disabled.GetComponent<AudioSource>().clip);

        var special = Find<Door>("Special Door");
        Game.keys = 1;
        // An ordinary key neither opens the special door nor gets spent, so keys stays 1.
        special.Open();
        Assert.False(special.open);
        Game.specialKeys = 1;
        special.Open();
        Assert.True(special.open);
        Assert.Equal(0, Game.specialKeys);
        Assert.Equal(1, Game.keys);
    }

    [Fact]
    public void WalkingIntoAnUnlockedDoorOpensIt()
    {
        NewGame();
        Play("Horizontal=-1 mouse=0,540 x30");
        Assert.True(Find<Door>("Door").open);
        Assert.False(Find<Door>("Locked Door").open);
    }
}
