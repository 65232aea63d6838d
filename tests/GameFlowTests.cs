/*
 * Drives the game's top-level flow through "click=Object/Method" lines and frame counts: new game,
 * load, quit, death, pause, notes while paused, graphics toggles, music across scenes and the
 * level exit. Assertions read GameManager.control's fields, the active scene, Time.timeScale and
 * the parsed save file. The save from NewGame is what a later load or death returns to.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameFlowTests : GameTest
{
    [Fact]
    public void NewResetsTheValuesLoadsTheLevelAndSaves()
    {
        // These values are set before New so the test can show that New resets keys, health,
        // ammoInClip and the player position.
        Game.keys = 5;
        Game.health = 3;
        Game.ammoInClip = 7;
        Game.playerPos = new Vector3(9, 9);
        NewGame();
        Assert.Equal("LEVEL 1", SceneManager.GetActiveScene().name);
        Assert.Equal((0, 100, 0), (Game.keys, Game.health, Game.ammoInClip));
        Assert.Equal(0, Player.transform.position.x);
        var saved = JsonUtility.FromJson<ObjectList>(SaveText);
        Assert.Equal(0, saved.player.keys);
        // The fresh save lists nine items and one enemy, one boss and one throwable. The nine
        // items are the same Item 0 to Item 8 that PlayerTests picks up.
        Assert.Equal((9, 1, 1, 1), (saved.items.Count, saved.enemies.Count, saved.bosses.Count, saved.throwables.Count));
    }

    [Fact]
    public void LoadRestoresTheValuesAndRebuildsTheLevel()
    {
        NewGame();
        Game.keys = 1;
        Find<Door>("Door").Open();
        Put("Crate", -14);
        Find<Boss>("Boss").health = 33;
        // Save is called directly so the opened door, moved crate and boss health go into the
        // file. Only then are keys reset to 0 and Load clicked.
        Game.Save();
        Game.keys = 0;
        Play("click=GameManager/Load");
        // Three frames are played so the loaded level has been rebuilt before the checks.
        Play("x3");
        Assert.Equal(1, Game.keys);
        Assert.True(Find<Door>("Door").open);
        Assert.False(Find<Door>("Door").dark.activeSelf);
        Assert.Equal(-14, GameObject.Find("Crate").transform.position.x);
        // The name Boss(Clone) shows that the boss is instantiated from the saved data rather than
        // kept from the scene.
        var boss = Find<Boss>("Boss(Clone)");
        Assert.Equal(33, boss.health);
        Assert.Equal(-1, boss.transform.localScale.x);
        Assert.NotNull(GameObject.Find("Throwable(Clone)"));
        Assert.Equal(12, GameObject.Find("Environment").transform.childCount);
    }

    [Fact]
    public void LoadWithNoSaveFileStartsANewGame()
    {
        // This test skips NewGame, so the fresh folder holds no Save.ken. Load then falls back to
        // a new game, which resets health to 100 and writes the file.
        Game.health = 5;
        Play("click=GameManager/Load");
        Play("x2");
        Assert.Equal("LEVEL 1", SceneManager.GetActiveScene().name);
        Assert.Equal(100, Game.health);
        Assert.True(File.Exists(dir + "/Save.ken"));
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Play("click=GameManager/Quit");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void DeathSlowsTimeThenLoadsTheLastSave()
    {
        NewGame();
        Player.Damage(100);
        // Lethal damage slows time to 0.3. Health stays 0 for 90 frames, and within 20 more the
        // save from NewGame is loaded with health 100 and timeScale 1.
        Assert.Equal(0.3f, Time.timeScale);
        Play("x90");
        Assert.Equal(0, Game.health);
        Play("x20");
        Assert.Equal(100, Game.health);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PauseStopsTimeAndHidesTheGuiUntilResumed()
    {
        NewGame();
        var pause = Find<PauseMenuManager>("Pause");
        Play("Cancel");
        Assert.True(pause.PauseMenu.activeSelf);
        Assert.False(GameObject.Find("GUI").transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // An empty frame separates the two Cancel presses.
        Play("");
        Play("Cancel");
        Assert.Equal(1, Time.timeScale);
        Assert.False(pause.PauseMenu.activeSelf);
        Assert.True(GameObject.Find("HUD").activeSelf);
        // The note stays hidden on resume because it was not open when the game paused. The next
        // test covers the other case.
        Assert.False(Game.guiManager.note.activeSelf);

        Game.keys = 4;
        Play("Cancel");
        Play("click=Pause/Save");
        // Saving from the pause menu also unpauses, and the file holds the 4 keys set just before.
        Assert.False(pause.IsPaused);
        Assert.Equal(4, JsonUtility.FromJson<ObjectList>(SaveText).player.keys);

        Play("click=Pause/MainMenu x2");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Camera.main.GetComponent<Animator>().GetBool("Skip"));
    }

    [Fact]
    public void ANoteOpenWhenPausedStaysOpenOnResume()
    {
        NewGame();
        Put("Player", -20);
        Play("x2");
        Play("Use");
        Play("Cancel");
        // Pausing hides the open note. Resuming shows it again, and time stays at 0, as it does
        // while a note is open.
        Assert.False(Game.guiManager.note.activeSelf);
        Play("");
        Play("Cancel");
        Assert.True(Game.guiManager.note.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // Going to LEVEL_1 from the pause menu restores timeScale to 1 and closes the note.
        Play("click=Pause/GoToScene/LEVEL_1 x2");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Game.guiManager.note.activeSelf);
    }

    [Fact]
    public void GraphicsButtonsToggleAndRelabel()
    {
        // The Graphics menu is found without NewGame, so it exists in the scene each test starts
        // in.
        var graphics = Find<GraphicsMenuManager>("Graphics");
        Assert.Equal("GRAIN: False", graphics.text[0].text);
        Play("click=Graphics/ChangeValue/1");
        Play("click=Graphics/ChangeValue/chromatic_aberration");
        Assert.True(graphics.profile.chromaticAberration.enabled);
        Assert.Equal("CHROMATIC ABERRATION: True", graphics.text[2].text);
        NewGame();
        Play("click=Pause/MainMenu x2");
        // The chromatic aberration label still reads True after a trip to a level and back to the
        // main menu.
        Assert.Equal("CHROMATIC ABERRATION: True", Find<GraphicsMenuManager>("Graphics").text[2].text);
    }

    [Fact]
    public void MusicPlaysTracksOneAfterAnotherWithOneManagerAcrossScenes()
    {
        var music = MusicManager.music;
        var source = music.GetComponent<AudioSource>();
        Assert.Contains(source.clip, music.tracks);
        Assert.True(source.isPlaying);
        // With its clip cleared, the manager has picked another of its tracks within 62 frames.
        source.clip = null;
        Play("x62");
        Assert.Contains(source.clip, music.tracks);
        NewGame();
        Play("click=Pause/MainMenu x2");
        // After the scene change the same instance is still MusicManager.music, and its object is
        // active.
        Assert.Same(music, MusicManager.music);
        Assert.True(music.gameObject.activeInHierarchy);
    }

    [Fact]
    public void TheExitLoadsTheNamedScene()
    {
        NewGame();
        // At x 140 the player reaches the exit, which loads MainMenu within two frames.
        Put("Player", 140);
        Play("x2");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
