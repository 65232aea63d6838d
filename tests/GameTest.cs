using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's game in a fresh world and save folder for each test.
public abstract class GameTest
{
    protected readonly string dir = Directory.CreateTempSubdirectory().FullName;

    protected GameTest()
    {
        Program.Start(dir);
    }

    protected static GameManager Game => GameManager.control;
    protected static Player2D Player => Find<Player2D>("Player");
    protected string SaveText => File.ReadAllText(dir + "/Save.ken");

    protected static void Play(string line) => Program.Play(line);
    // Fails, rather than hangs, when a frame never ends.
    protected static void PlayInTime(string line) => Assert.True(Task.Run(() => Play(line)).Wait(10000));
    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static void NewGame()
    {
        Play("click=GameManager/New");
        Play("x2");
    }

    protected static void Put(string name, float x, float y = 0)
    {
        GameObject.Find(name).transform.position = new Vector3(x, y);
    }
}
