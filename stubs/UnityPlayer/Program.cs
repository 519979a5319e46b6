// The start (stand-in for the Unity player): sets the paths, builds the boot scene, runs the frame loop
// at about 50 frames a second and takes typed commands from standard input, one a line.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

internal static class Program
{
    private const float FrameTime = 0.02f;

    private static int Main(string[] args)
    {
        // The paths come first: game classes read them in static initialisers.
        string data = Path.GetFullPath(args.Length > 0 ? args[0] : "PersistentData");
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        Run();
        return 0;
    }

    private static void Run()
    {
        Scenes.Register();
        EngineHost.LoadScene(Scenes.Boot);

        ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        bool inputEnded = false;
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Enqueue(line);
            Volatile.Write(ref inputEnded, true);
        });
        reader.IsBackground = true;
        reader.Start();

        Stopwatch clock = Stopwatch.StartNew();
        long frames = 0;
        int waitFrames = 0;
        while (!EngineHost.QuitRequested)
        {
            if (waitFrames > 0)
                waitFrames--;
            else
            {
                bool ended = Volatile.Read(ref inputEnded);
                string cmd;
                if (lines.TryDequeue(out cmd))
                {
                    if (!Command(cmd.Trim(), ref waitFrames))
                        break;
                }
                else if (ended)
                    break;
            }
            // Each frame is given a fixed step of 0.02 seconds whatever time really passed, where
            // the Unity player measures each frame.
            EngineHost.Frame(FrameTime);
            frames++;
            long ahead = frames * 20 - clock.ElapsedMilliseconds;
            if (ahead > 0)
                Thread.Sleep((int)ahead);
        }
        EngineHost.Quit();
    }

    // Returns false for quit.
    private static bool Command(string line, ref int waitFrames)
    {
        if (line == "")
            return true;
        string[] parts = line.Split(' ', 3);
        string rest = line.Length > parts[0].Length ? line.Substring(parts[0].Length + 1) : "";
        try
        {
            switch (parts[0])
            {
                case "quit":
                    return false;
                case "wait":
                    waitFrames = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / FrameTime);
                    return true;
                case "tap":
                    EngineHost.Tap(float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
                    return true;
                case "show":
                    Show();
                    return true;
                case "click":
                    // Clicks call the toggle or the listeners directly, without the EventSystem;
                    // in Unity a click on a control that is not interactable does nothing.
                    GameObject go = FindControl(rest, typeof(Button), typeof(Toggle));
                    if (go == null)
                        return true;
                    Toggle toggle = go.GetComponent<Toggle>();
                    if (toggle != null)
                        toggle.isOn = !toggle.isOn;
                    else
                        go.GetComponent<Button>().onClick.Invoke();
                    return true;
                case "type":
                    go = FindControl(parts[1], typeof(InputField));
                    if (go != null)
                        go.GetComponent<InputField>().text = parts.Length > 2 ? parts[2] : "";
                    return true;
                case "slide":
                    go = FindControl(parts[1], typeof(Slider));
                    if (go != null)
                        go.GetComponent<Slider>().value = float.Parse(parts[2], CultureInfo.InvariantCulture);
                    return true;
            }
            Console.WriteLine("[Player] unknown command: " + line);
        }
        catch (Exception e)
        {
            EngineHost.LogException(e);
        }
        return true;
    }

    // NAME is the object's name or the end of its path ("Parent/Name"); the newest active match wins.
    private static GameObject FindControl(string name, params Type[] controls)
    {
        string[] path = name.Split('/');
        GameObject found = null;
        foreach (GameObject go in EngineHost.SceneObjects)
        {
            if (!go.activeInHierarchy || !Array.Exists(controls, t => go.GetComponent(t) != null))
                continue;
            Transform t = go.transform;
            int i = path.Length - 1;
            while (i >= 0 && t != null && t.gameObject.name == path[i])
            {
                t = t.parent;
                i--;
            }
            if (i < 0)
                found = go;
        }
        if (found == null)
            Console.WriteLine("[Player] no " + name);
        return found;
    }

    private static void Show()
    {
        GameStartManager manager = UnityEngine.Object.FindObjectOfType<GameStartManager>();
        Transform uiRoot = manager == null ? null : manager.transform.Find("UIRoot");
        for (int i = 0; uiRoot != null && i < uiRoot.childCount; i++)
            ShowTree(uiRoot.GetChild(i), uiRoot.GetChild(i).gameObject.name);
        // The board: each shown child of the fight scene's root (stones, marks and the board shown).
        WQZFightStart fight = UnityEngine.Object.FindObjectOfType<WQZFightStart>();
        for (int i = 0; fight != null && i < fight.transform.childCount; i++)
        {
            Transform t = fight.transform.GetChild(i);
            if (t.gameObject.activeSelf)
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[Show] board {0} {1:F2} {2:F2}", t.gameObject.name, t.position.x, t.position.y));
        }
        Console.WriteLine("[Show] end");
    }

    private static void ShowTree(Transform t, string path)
    {
        GameObject go = t.gameObject;
        if (!go.activeSelf)
            return;
        Text text = go.GetComponent<Text>();
        if (text != null)
            Console.WriteLine("[Show] " + path + " = " + OneLine(text.text));
        InputField input = go.GetComponent<InputField>();
        if (input != null)
            Console.WriteLine("[Show] " + path + " = " + OneLine(input.text));
        if (go.GetComponent<Button>() != null)
            Console.WriteLine("[Show] " + path + " (button)");
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null)
            Console.WriteLine("[Show] " + path + " (toggle " + (toggle.isOn ? "on" : "off") + ")");
        Slider slider = go.GetComponent<Slider>();
        if (slider != null)
            Console.WriteLine("[Show] " + path + " (slider " + slider.value.ToString("F2", CultureInfo.InvariantCulture) + ")");
        // A bare part of a panel (a sub-panel such as matchObj or uiWinPanel) shows by its name.
        if (t.childCount == 0 && text == null && input == null && toggle == null && slider == null && go.GetComponent<Button>() == null)
            Console.WriteLine("[Show] " + path);
        for (int i = 0; i < t.childCount; i++)
            ShowTree(t.GetChild(i), path + "/" + t.GetChild(i).gameObject.name);
    }

    private static string OneLine(string s)
    {
        return s == null ? "" : s.Replace("\r", "").Replace("\n", "\\n");
    }
}
