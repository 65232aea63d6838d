/*
 * Saves after keys are set, the player is placed and one item is destroyed, then parses the
 * written JSON as an ObjectList to check the player's keys, position, scene and the count of each
 * object kind.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void SaveWritesThePlayerAndTheSceneAndDropsDestroyedObjects()
    {
        NewGame();
        Game.keys = 2;
        Put("Player", 3, 1);
        Object.Destroy(GameObject.Find("Item 0"));
        Play("x1");
        Game.Save();
        ObjectList saved = JsonUtility.FromJson<ObjectList>(SaveText);
        Assert.Equal(2, saved.player.keys);
        Assert.Equal(3, saved.player.playerX);
        Assert.Equal("LEVEL 1", saved.player.scene);
        Assert.Equal(8, saved.items.Count);
        // The saved and live item lists both hold eight entries.
        Assert.Equal(8, Game.items.Count);
        Assert.Equal((1, 1, 4, 1, 1), (saved.enemies.Count, saved.bosses.Count, saved.doors.Count, saved.throwables.Count, saved.positions.Count));
    }
}
