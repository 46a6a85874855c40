/*
 * Registers the four scene builders, loads the scene named by the first argument (otherwise
 * Loading) and steps one frame, then reads commands from standard input, one per line, until input
 * ends or a line reads quit. Do splits each line into a command word and the rest of the line.
 * Most input commands call a Host method and then step one frame, so the scene has reacted before
 * the next line is read. Split, F and Find turn the rest of the line into arguments, numbers and
 * objects, and Show prints what is on screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: loads a scene (default Loading), then turns typed commands, one a line, into the
/// host's work: frames, input, and what the screen shows. See README.md for the command list.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.RegisterAll();
        Host.LoadScene(args.Length > 0 ? args[0] : "Loading");
        Host.Step();
        // Commands read from a file or pipe are printed back with "> ", so a transcript shows
        // which command each block of output belongs to.
        bool echo = Console.IsInputRedirected;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with '#' are skipped before the echo, so comments in
            // a script never appear in the output.
            if (line == "" || line.StartsWith("#")) continue;
            if (echo) Console.WriteLine("> " + line);
            if (line == "quit") break;
            // A bad number, an unknown key name or a missing argument throws here; the message is
            // printed and the next line is still read.
            try { Do(line); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
    }

    static void Do(string line)
    {
        int sp = line.IndexOf(' ');
        string cmd = sp < 0 ? line : line.Substring(0, sp);
        // For "drag A -> B", cmd is "drag" and rest is "A -> B".
        string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
        List<string> a = Split(rest);
        switch (cmd)
        {
            // The scene name is the whole rest of the line, so a name may hold spaces without
            // quotes.
            case "load": SceneManager.LoadScene(rest); Host.Step(); break;
            case "run": Host.Run(F(a, 0)); break;
            case "show": Show(); break;
            case "prefs":
                string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                if (string.IsNullOrEmpty(file)) file = "PlayerPrefs.txt";
                Console.Write(File.Exists(file) ? File.ReadAllText(file) : "(no saved prefs)\n");
                break;
            case "click": case "down": case "up":
                // With exactly one argument, the quote-stripped form is used. Otherwise the raw
                // rest is used, so an unquoted path with spaces, such as Canvas/Start Btn, still
                // resolves.
                GameObject go = Find(a.Count == 1 ? a[0] : rest);
                // Find has already printed "no object"; no frame is stepped.
                if (go == null) return;
                if (cmd == "click") Host.Click(go); else if (cmd == "down") Host.Down(go); else Host.Up(go);
                Host.Step();
                break;
            case "drag":
                int arrow = rest.IndexOf(" -> ");
                // The arrow form needs no quotes. "Canvas/A B -> Canvas/C" gives the two paths
                // "Canvas/A B" and "Canvas/C".
                if (arrow >= 0) a = new List<string> { rest.Substring(0, arrow).Trim().Trim('"'), rest.Substring(arrow + 4).Trim().Trim('"') };
                if (a.Count != 2) { Console.WriteLine("usage: drag FROM TO (quote paths with spaces, or FROM -> TO)"); return; }
                GameObject from = Find(a[0]), to = Find(a[1]);
                if (from == null || to == null) return;
                Host.Drag(from, to);
                Host.Step();
                break;
            // Case is ignored, so "key space" gives KeyCode.Space.
            case "key": Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); Host.Step(); break;
            case "mouse": Host.Mouse(F(a, 0), F(a, 1)); Host.Step(); break;
            case "hold": Host.Hold(int.Parse(rest)); Host.Step(); break;
            case "release": Host.Release(int.Parse(rest)); Host.Step(); break;
            case "pan": Host.Pan(F(a, 0), F(a, 1)); Host.Step(); break;
            case "swipe": Host.Swipe(F(a, 0), F(a, 1)); Host.Step(); break;
            // A choice no toolbar took in that frame is dropped.
            case "toolbar": Host.ToolbarChoice = int.Parse(rest); Host.Step(); Host.ToolbarChoice = -1; break;
            default:
                Console.WriteLine("commands: load SCENE | run SECONDS | show | prefs | click PATH | down PATH | up PATH | drag PATH TOPATH"
                    + " | key KEYCODE | mouse X Y | hold BUTTON | release BUTTON | pan DX DY | swipe DX DY | toolbar N | quit");
                break;
        }
    }

    /// <summary>Every active object with a Text, Button, Toggle or Slider, as `PATH: value`.</summary>
    static void Show()
    {
        foreach (GameObject go in new List<GameObject>(Host.SceneObjects))
        {
            if (go == null || !go.activeInHierarchy) continue;
            List<string> parts = new List<string>();
            if (go.GetComponent<Button>() != null) parts.Add("[button]");
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null) parts.Add(toggle.isOn.ToString());
            Slider slider = go.GetComponent<Slider>();
            // The invariant culture always writes a '.' separator. For example, 0.33333 prints as
            // "0.333" and 1 prints as "1".
            if (slider != null) parts.Add(slider.value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture));
            Text text = go.GetComponent<Text>();
            // Newlines are escaped so each object stays on one output line. A disabled Text is
            // left out.
            if (text != null && text.enabled) parts.Add(text.text == null ? "" : text.text.Replace("\n", "\\n"));
            if (parts.Count > 0) Console.WriteLine(Host.PathOf(go) + ": " + string.Join(" ", parts));
        }
    }

    static GameObject Find(string path)
    {
        // GameObject.Find sees only active objects, so a button on a hidden panel reports "no
        // object".
        GameObject go = GameObject.Find(path);
        if (go == null) Console.WriteLine("no object " + path);
        return go;
    }

    /// <summary>
    /// A missing argument index throws, and Main prints the error.
    /// </summary>
    static float F(List<string> a, int i) => float.Parse(a[i], System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>Splits on spaces, keeping "double quoted" parts (which may hold spaces) whole.</summary>
    static List<string> Split(string s)
    {
        List<string> list = new List<string>();
        StringBuilder cur = new StringBuilder();
        bool quoted = false, any = false;
        foreach (char c in s)
        {
            // A quote toggles quoting anywhere inside a word and also marks the word as present.
            // So a"b c"d gives "ab cd", and "" on its own gives one empty argument.
            if (c == '"') { quoted = !quoted; any = true; }
            else if (c == ' ' && !quoted) { if (any) list.Add(cur.ToString()); cur.Clear(); any = false; }
            else { cur.Append(c); any = true; }
        }
        // Runs of spaces add nothing, because a part is only added once a character or quote has
        // set any.
        if (any) list.Add(cur.ToString());
        return list;
    }
}
