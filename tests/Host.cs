using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>
/// Runs the host on a command script from the start, in a temporary HOME (saves go under
/// LocalApplicationData) with its own copy of data/.
/// </summary>
public sealed class Host : IDisposable
{
    public readonly string Home = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public string Data => Path.Combine(Home, "data");

    const string Lock = "click avgPlayer/UiControl/CanvasUIHandler/LockPanel";
    const string Yes = "click dialogPrefab/dialogPanelBk/dialog_dialogPanel/dialog_yesButton";

    /// <summary>New game, the prologue read through (its choice "Join" taken), to the hub "top".</summary>
    public static readonly string[] ToHub = { "wait 6", "click TitleCanvas/Title_Panel/UiPanel/NewGame", "wait 6",
        Lock, "wait 0.2", Lock, "wait 1", Lock, "wait 1",
        "click avgPlayer/UiControl/SelectHandler/selectButton0", "wait 2", "key Return", "wait 1", "key Return", "wait 4" };

    /// <summary>From the hub: the quest screen, the quest accepted, into its dungeon.</summary>
    public static readonly string[] ToDungeon = { "click TopCanvas/SideMenuPanel/ButtonPanel/Town/quest_Button", "wait 3",
        "click QuestCanvas/Panel/GButton/applyButton", "wait 1", Yes, "wait 8" };

    /// <summary>On a floor: F1 (pressed twice), the quick save question, and the save in slot 0.</summary>
    public static readonly string[] QuickSave = { "key F1", "wait 0.05", "key F1", "wait 2", Yes, "wait 2" };

    /// <summary>On a floor: F2 (pressed twice), the quick load question, and the load of slot 0.</summary>
    public static readonly string[] QuickLoad = { "key F2", "wait 0.05", "key F2", "wait 2", Yes, "wait 10" };

    /// <summary>New game, the prologue read through, the hub, then the commands and "quit".</summary>
    public static string[] Hub(params string[] then)
    {
        return Script(ToHub, then);
    }

    /// <summary>The start's commands, then the others and "quit".</summary>
    public static string[] Script(IEnumerable<string> start, params string[] then)
    {
        var s = new List<string>(start);
        s.AddRange(then);
        s.Add("quit");
        return s.ToArray();
    }

    /// <summary>Asserts that the parts stand in the output in this order.</summary>
    public static void InOrder(string output, params string[] parts)
    {
        int at = 0;
        foreach (string p in parts)
        {
            int i = output.IndexOf(p, at);
            Assert.True(i >= 0, "missing, or out of order: " + p + "\n" + output);
            at = i + p.Length;
        }
    }

    public Host()
    {
        string source = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(source, "data", "Resources")))
        {
            source = Path.GetDirectoryName(source);
        }
        Copy(Path.Combine(source, "data"), Data);
        // .NET gives LocalApplicationData only where the folder exists.
        Directory.CreateDirectory(Path.Combine(Home, ".local", "share"));
    }

    /// <summary>The game's save folder, the one folder named SaveDatas under LocalApplicationData.</summary>
    public string SaveDir => Directory.GetDirectories(Path.Combine(Home, ".local", "share"), "SaveDatas", SearchOption.AllDirectories)[0];

    static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from))
        {
            File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        }
        foreach (string d in Directory.GetDirectories(from))
        {
            Copy(d, Path.Combine(to, Path.GetFileName(d)));
        }
    }

    /// <summary>Runs the commands, one a line, and returns what the host printed.</summary>
    public string Run(params string[] commands)
    {
        string script = Path.Combine(Home, "script.txt");
        File.WriteAllLines(script, commands);
        var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" \"" + script + "\"")
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        info.Environment["HOME"] = Home;
        info.Environment.Remove("XDG_DATA_HOME");
        info.Environment["GAME_DATA_PATH"] = Data;
        using Process p = Process.Start(info);
        var error = p.StandardError.ReadToEndAsync();
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        if (p.ExitCode != 0)
        {
            throw new Exception("host failed (" + p.ExitCode + "):\n" + output + error.Result);
        }
        return output;
    }

    public void Dispose()
    {
        Directory.Delete(Home, true);
    }
}
