// The host's part: loads the menu, then plays standard input one line a frame (see README.md).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        string dir = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "save");
        Directory.CreateDirectory(dir);
        Start(dir);
        string line, shown = Status();
        Console.WriteLine(shown);
        while (!Host.Quit && (line = Console.ReadLine()) != null)
        {
            Play(line);
            if (Status() != shown)
            {
                Console.WriteLine(shown = Status());
            }
        }
        Console.WriteLine("End: " + Status());
    }

    // The scene and what the GUI shows.
    static string Status()
    {
        GameGuiManager gui = GameManager.control == null ? null : GameManager.control.guiManager;
        string scene = "[" + SceneManager.GetActiveScene().name + "]";
        return gui == null ? scene : $"{scene} health {gui.health.fillAmount:0.00}, keys {gui.keysText.text}, special keys {gui.specialKeysText.text}, ammo '{gui.ammoInClipText.text}' / '{gui.ammoText.text}'";
    }

    public static void Start(string dir)
    {
        Host.Reset(dir);
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Host.Frame(2);
    }

    // Held buttons and keys, Axis=v, mouse=x,y and click=Object/Method[/arg] (_ for a space, a number
    // as an int); xN runs N frames.
    public static void Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
        int frames = 1;
        if (words.Count > 0 && words[^1].StartsWith("x") && int.TryParse(words[^1].Substring(1), out frames))
        {
            words.RemoveAt(words.Count - 1);
        }
        foreach (string click in words.Where(w => w.StartsWith("click=")).ToList())
        {
            string[] parts = click.Substring(6).Replace('_', ' ').Split('/');
            object arg = parts.Length < 3 ? null : int.TryParse(parts[2], out int n) ? n : parts[2];
            GameObject.Find(parts[0]).SendMessage(parts[1], arg);
            words.Remove(click);
        }
        Host.Input(string.Join(" ", words));
        Host.Frame(frames);
    }
}
