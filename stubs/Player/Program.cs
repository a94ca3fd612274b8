// The start, a stand-in for the engine's player: builds each scene from the scene table, runs its
// frames at 60 a second and feeds it the device's input from a script (or standard input).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>The camera's z: the fade cover (z -700) is in front of the layouts, a dialog lies within 70 of it.</summary>
    const float CAMERA_Z = -800.0f;

    static readonly Stopwatch s_Clock = Stopwatch.StartNew();
    static long s_Frames;
    static bool s_Paused;

    public static int Main(string[] args)
    {
        Stubs.ServerStub server = null;
        if (Environment.GetEnvironmentVariable("GAME_SERVER") == null)
        {
            server = Stubs.ServerStub.Start();
            Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + server.Port);
        }
        registerScenes();
        PlayerLoop.loadScene("Scene_title");
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while (!PlayerLoop.quitRequested && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (!run(line)) break;
        }
        if (!PlayerLoop.quitRequested) PlayerLoop.quit();
        else PlayerPrefs.Save();
        if (server != null) server.Stop();
        return 0;
    }

    static void scene(string name, params Type[] components)
    {
        PlayerLoop.scenes[name] = () =>
        {
            List<Type> all = new List<Type> { typeof(Camera) };
            all.AddRange(components);
            PlayerLoop.buildObject("Main Camera", new Vector3(0, 0, CAMERA_Z), all.ToArray());
        };
    }

    public static void registerScenes()
    {
        scene("Scene_title", typeof(MotionTimer), typeof(Scene_mode_base), typeof(InfoDataLoder), typeof(Scene_title), typeof(Scene_title_MouseClick));
        scene("Scene_mode00", typeof(MotionTimer), typeof(Scene_mode_base), typeof(Scene_mode00_MouseClick), typeof(Scene_mode00), typeof(seqToTutorial), typeof(GoGauge));
        scene("Scene_mode01", typeof(MotionTimer), typeof(Scene_mode_base), typeof(Scene_mode01), typeof(Scene_mode01_MouseClick), typeof(seqToTutorial));
        scene("Scene_mode02", typeof(MotionTimer), typeof(Scene_mode_base), typeof(Scene_mode02), typeof(Scene_mode02_MouseClick), typeof(seqToTutorial));
        scene("Scene_mode03", typeof(MotionTimer), typeof(Scene_mode_base), typeof(Scene_mode03), typeof(Scene_mode03_MouseClick), typeof(seqToTutorial),
            typeof(TelvotroSaveController), typeof(TelvotroLoadController));
    }

    /// <summary>One frame, then a sleep so frames keep to 60 a second of the clock.</summary>
    static void frame(Vector3 position, bool down, bool up, bool escape)
    {
        Input.feed(position, down, up, escape);
        PlayerLoop.frame();
        s_Frames++;
        // Frames here are held to a fixed 60 a second against a stopwatch, unlike Unity, where
        // frame timing follows the device. After falling more than a second behind, resync starts
        // counting again from the clock instead of running the missed frames.
        double due = s_Frames * PlayerLoop.FRAME_TIME * 1000.0 - s_Clock.Elapsed.TotalMilliseconds;
        if (due > 0) Thread.Sleep((int)due);
        else if (due < -1000) resync();
    }

    /// <summary>Counts frames from now on, dropping the ones the clock ran ahead of.</summary>
    static void resync() { s_Frames = (long)(s_Clock.Elapsed.TotalMilliseconds / (PlayerLoop.FRAME_TIME * 1000.0)); }

    static void idle() { frame(Input.mousePosition, false, false, false); }

    /// <summary>Runs one script command; false ends the run.</summary>
    public static bool run(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "wait":
                double seconds = double.Parse(words[1], CultureInfo.InvariantCulture);
                if (s_Paused) { Thread.Sleep((int)(seconds * 1000)); break; }
                for (int i = 0; i < Math.Round(seconds * 60) && !PlayerLoop.quitRequested; i++) idle();
                break;
            case "click":
                {
                    GameObject go = find(line.Substring(6).Trim());
                    if (go == null) break;
                    Button button = go.GetComponent<Button>();
                    // As the engine's event system, a listener that throws is logged and the game goes on.
                    if (button != null) { try { button.onClick.Invoke(); } catch (Exception e) { Console.WriteLine("[exception] " + e); } idle(); break; }
                    Vector3 p = screenPoint(go);
                    frame(p, true, false, false);
                    // Other objects get a press on one frame and a release on the next, both at
                    // the collider's centre.
                    frame(p, false, true, false);
                }
                break;
            case "drag":
                {
                    List<GameObject> path = words.Skip(1).Select(find).ToList();
                    if (path.Contains(null)) break;
                    Vector3 from = screenPoint(path[0]);
                    frame(from, true, false, false);
                    foreach (GameObject go in path.Skip(1))
                    {
                        Vector3 to = screenPoint(go);
                        for (int i = 1; i <= 6; i++) frame(lerp(from, to, i / 6.0f), false, false, false);
                        from = to;
                    }
                    frame(from, false, true, false);
                }
                break;
            case "key":
                frame(Input.mousePosition, false, false, words.Length > 1 && words[1] == "Escape");
                idle();
                break;
            case "type":
                {
                    GameObject go = find(words[1]);
                    InputField field = go == null ? null : go.GetComponentInChildren<InputField>();
                    if (field != null) field.type(words.Length > 2 ? string.Join(" ", words.Skip(2)) : string.Empty);
                    else Console.WriteLine("[player] no input field " + words[1]);
                    idle();
                }
                break;
            case "tilt":
                Input.tilt(float.Parse(words[1], CultureInfo.InvariantCulture));
                idle();
                break;
            case "pause":
                s_Paused = true;
                PlayerLoop.pause(true);
                break;
            case "resume":
                s_Paused = false;
                PlayerLoop.pause(false);
                resync();
                break;
            case "screen":
                screen();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("[player] unknown command: " + words[0]);
                break;
        }
        return true;
    }

    static Vector3 lerp(Vector3 a, Vector3 b, float t) { return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, 0); }

    static GameObject find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) Console.WriteLine("[player] no object " + name);
        return go;
    }

    /// <summary>Where the object is on the screen: its collider's centre, else its position.</summary>
    static Vector3 screenPoint(GameObject go)
    {
        BoxCollider box = go.GetComponent<BoxCollider>();
        Vector3 world = box != null ? PlayerLoop.worldPoint(box) : go.transform.position;
        return PlayerLoop.worldToScreen(world);
    }

    /// <summary>Prints what a player would see: each drawn object and each UI text.</summary>
    static void screen()
    {
        Console.WriteLine("--- screen: " + PlayerLoop.currentScene + " ---");
        foreach (PlayerLoop.Drawn d in PlayerLoop.drawn())
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} x={1:0} y={2:0} tex={3} a={4:0.00}", d.name, d.x, d.y, d.texture, d.alpha) + (d.uv == null ? "" : " uv=" + d.uv) + (d.scale == null ? "" : " scale=" + d.scale));
        foreach (Text t in PlayerLoop.texts())
            Console.WriteLine("text " + t.name + ": \"" + t.text.Replace("\n", "\\n") + "\"");
        Console.WriteLine("--- end ---");
    }
}
