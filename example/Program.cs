// The host: plays the part Unity plays. It registers the scene and prefab builders, starts the boot
// scene and runs frames, reading one command a line from a file or standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Start(Console.Out);
        string line;
        while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
        {
            Command(line.Trim(), Console.Out);
        }
        return 0;
    }

    /// <summary>Finds the data folder, registers the builders and loads the boot scene.</summary>
    public static void Start(TextWriter output)
    {
        if (Environment.GetEnvironmentVariable("GAME_DATA_PATH") == null)
        {
            EngineHost.DataPath = FindData(AppContext.BaseDirectory) ?? FindData(Directory.GetCurrentDirectory());
        }
        DataBuild.SeedSave(EngineHost.DataPath, DataBuild.Run(EngineHost.DataPath));
        EngineHost.SceneLoaded += name => output.WriteLine("scene: " + name);
        Scenes.Register();
        EngineHost.LoadScene(Scenes.Boot);
        EngineHost.Frame();
    }

    static string FindData(string dir)
    {
        for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
        {
            if (Directory.Exists(Path.Combine(d.FullName, "data", "Resources")))
            {
                return Path.Combine(d.FullName, "data");
            }
        }
        return null;
    }

    /// <summary>Runs one command: click, drag, key, hold, mouse, press, rclick, wheel, slide, wait, dump or quit.</summary>
    public static void Command(string line, TextWriter output)
    {
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return;
        }
        // Words split on spaces; a word in double quotes keeps its spaces (a name such as "Full Screen").
        string[] w = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        switch (w[0])
        {
            case "click":
                EventSystem.Click(Required(w[1]));
                EngineHost.Frame();
                break;
            case "drag":
                EventSystem.Drag(OnTop(Required(w[1])), () => OnTop(Required(w[2])));
                EngineHost.Frame();
                break;
            case "key":
                Input.PressKey(Key(w[1]));
                EngineHost.Frame();
                break;
            case "hold":
                // Every word but the last is a key held with the others.
                for (int i = 1; i < w.Length - 1; i++)
                {
                    Input.HoldKey(Key(w[i]), true);
                }
                EngineHost.Run(Seconds(w[w.Length - 1]));
                for (int i = 1; i < w.Length - 1; i++)
                {
                    Input.HoldKey(Key(w[i]), false);
                }
                EngineHost.Frame();
                break;
            case "mouse":
                Input.SetMousePosition(new Vector3(Seconds(w[1]), Seconds(w[2]), 0f));
                EngineHost.Frame();
                break;
            case "press":
                Input.SetMouseButton(0, true);
                EngineHost.Run(Seconds(w[1]));
                Input.SetMouseButton(0, false);
                EngineHost.Frame();
                break;
            case "rclick":
                // The right button down for a frame, then up: a right click on the object at PATH if one
                // is given and still there.
                GameObject over = w.Length > 1 ? Required(w[1]) : null;
                Input.SetMouseButton(1, true);
                EngineHost.Frame();
                Input.SetMouseButton(1, false);
                if (over != null)
                {
                    EventSystem.Click(over, PointerEventData.InputButton.Right);
                }
                EngineHost.Frame();
                break;
            case "wheel":
                // The wheel turned by STEPS for a frame, over the object at PATH if one is given.
                Input.SetScroll(Seconds(w[1]));
                if (w.Length > 2)
                {
                    EventSystem.Scroll(Required(w[2]), Seconds(w[1]));
                }
                EngineHost.Frame();
                break;
            case "slide":
                Slide(Required(w[1]), Seconds(w[2]));
                EngineHost.Frame();
                break;
            case "wait":
                EngineHost.Run(Seconds(w[1]));
                break;
            case "dump":
                foreach (GameObject root in EngineHost.AllRootObjects())
                {
                    Dump(root.transform, root.name, output);
                }
                break;
            case "quit":
                EngineHost.QuitRequested = true;
                break;
            default:
                output.WriteLine("unknown command: " + line);
                break;
        }
    }

    static void Dump(Transform t, string path, TextWriter output)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        var text = t.GetComponent<UnityEngine.UI.Text>();
        if (text != null && !string.IsNullOrEmpty(text.text))
        {
            output.WriteLine(path + ": " + text.text);
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            Dump(c, path + "/" + c.name, output);
        }
    }

    /// <summary>Moves the slider on go to value, as a player's drag would (Slider raises onValueChanged); a slider the player cannot use stays put.</summary>
    static void Slide(GameObject go, float value)
    {
        var slider = go.GetComponent<UnityEngine.UI.Slider>();
        if (slider == null)
        {
            throw new ArgumentException("no slider at " + go.name);
        }
        if (slider.IsInteractable())
        {
            slider.value = value;
        }
    }

    static GameObject Required(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            throw new ArgumentException("no active object at " + path);
        }
        return go;
    }

    /// <summary>
    /// What a pointer on go hits: of the active siblings sharing its name (a slot and the item
    /// drawn over it), the one drawn last, on top.
    /// </summary>
    static GameObject OnTop(GameObject go)
    {
        Transform parent = go.transform.parent;
        for (int i = parent == null ? -1 : parent.childCount - 1; i >= 0; i--)
        {
            Transform c = parent.GetChild(i);
            if (c.name == go.name && c.gameObject.activeInHierarchy)
            {
                return c.gameObject;
            }
        }
        return go;
    }

    static KeyCode Key(string name)
    {
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    static float Seconds(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}
