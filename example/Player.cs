using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The player's typed commands: taps, drags, shakes and the rest, played on the scene at 60
/// frames of 1/60 s a second, so the same commands always give the same output.
/// </summary>
public class Player
{
    /// <summary>Builds the scene and runs its first frame: the game has started.</summary>
    public static Player Start()
    {
        Engine.Reset();
        Scene.Load();
        Engine.Step();
        return new Player();
    }

    /// <summary>Runs one command line; false for quit.</summary>
    public bool Execute(string line)
    {
        var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        try
        {
            switch (w[0])
            {
                case "tap": Tap(w[1]); break;
                case "down" when w.Length == 3: Down(F(1), F(2)); break;
                case "down": Down(w[1]); break;
                case "move": Move(F(1), F(2), w.Length > 3 ? F(3) : 0); break;
                case "up": Up(); break;
                case "wait": Wait(F(1)); break;
                case "shake": Shake(); break;
                case "tilt": Tilt(Enum.Parse<DeviceOrientation>(w[1], true)); break;
                case "key" when w.Length > 1 && w[1] == "escape": Escape(); break;
                case "pause": Engine.SendApplicationPause(true); Engine.Step(); break;
                case "resume": Engine.SendApplicationPause(false); Engine.Step(); break;
                case "show": Console.Write(Show()); break;
                case "quit": return false;
                default: Console.WriteLine("error: unknown command " + w[0]); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
        {
            Console.WriteLine("error: " + e.Message);
        }
        return true;
    }

    /// <summary>
    /// An active object by name, or by path "A/B" (a B under an A); a clone answers to its
    /// prefab's name. When several share a name, the topmost one on screen wins.
    /// </summary>
    public GameObject Find(string path)
    {
        var parts = path.Split('/');
        var found = Objects().Where(o => Matches(o.transform, parts)).OrderBy(o => OnScreen(o.transform.position)).LastOrDefault();
        return found ?? throw new ArgumentException("no active object named " + path);
    }

    private static bool OnScreen(Vector3 p) => p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;

    private static bool Matches(Transform t, string[] parts)
    {
        if (Plain(t.name) != parts[^1]) return false;
        for (int i = parts.Length - 2; i >= 0; i--)
        {
            do t = t.parent; while (t != null && Plain(t.name) != parts[i]);
            if (t == null) return false;
        }
        return true;
    }

    private static string Plain(string name) => name.Replace("(Clone)", "");

    private static GameObject[] Objects()
    {
        var roots = Engine.Roots();
        return roots.SelectMany(r => Walk(r.transform)).Where(o => o.activeInHierarchy).ToArray();
    }

    private static System.Collections.Generic.IEnumerable<GameObject> Walk(Transform t)
    {
        yield return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
            foreach (var o in Walk(t.GetChild(i))) yield return o;
    }

    public void Tap(string name)
    {
        Down(name);
        Up();
    }

    public void Down(string name)
    {
        var go = Find(name);
        PointerInput.Down(go.transform.position, go);
        Engine.Step();
    }

    public void Down(float x, float y)
    {
        PointerInput.Down(new Vector2(x, y));
        Engine.Step();
    }

    /// <summary>Moves the pointer in a straight line over the given seconds (one frame at least).</summary>
    public void Move(float x, float y, float seconds = 0)
    {
        Vector2 from = Input.mousePosition, to = new Vector2(x, y);
        int frames = Math.Max(1, (int)Math.Round(seconds * 60));
        for (int i = 1; i <= frames; i++)
        {
            PointerInput.Move(from + (to - from) * ((float)i / frames));
            Engine.Step();
        }
    }

    public void Up()
    {
        PointerInput.Up();
        Engine.Step();
    }

    public void Wait(float seconds) => Engine.Run(seconds);

    /// <summary>A sharp jolt of the device for a few frames, then still again.</summary>
    public void Shake()
    {
        var rest = Input.acceleration;
        for (int i = 0; i < 6; i++)
        {
            Input.acceleration = rest + new Vector3(i % 2 == 0 ? 4 : -4, 0, 0);
            Engine.Step();
        }
        Input.acceleration = rest;
        Engine.Step();
    }

    public void Tilt(DeviceOrientation orientation)
    {
        Input.deviceOrientation = orientation;
        Input.acceleration = orientation == DeviceOrientation.PortraitUpsideDown ? new Vector3(0, 1, 0) : new Vector3(0, -1, 0);
        Engine.Step();
    }

    public void Escape()
    {
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
    }

    /// <summary>The active tree, on-screen: names, texts, sprites, interactable, positions, animator states.</summary>
    public string Show()
    {
        var sb = new StringBuilder();
        void Line(Transform t, int depth)
        {
            var go = t.gameObject;
            if (!go.activeSelf) return;
            var p = t.position;
            sb.Append(new string(' ', depth * 2)).Append(go.name);
            if (!OnScreen(p)) sb.Append(" (off screen)");
            else sb.Append($" at {p.x:0},{p.y:0}");
            var text = go.GetComponent<TextMeshProUGUI>();
            if (text != null && text.text != "") sb.Append($" \"{text.text.Replace("\n", "\\n")}\"");
            var img = go.GetComponent<Image>();
            if (img != null && img.sprite != null && img.sprite.name != go.name) sb.Append(" [" + img.sprite.name + "]");
            var sel = go.GetComponent<Selectable>();
            if (sel != null && !sel.interactable) sb.Append(" (locked)");
            var anim = go.GetComponent<Animator>();
            if (anim != null && anim.state != null) sb.Append(" anim=" + anim.state);
            sb.AppendLine();
            for (int i = 0; i < t.childCount; i++) Line(t.GetChild(i), depth + 1);
        }
        foreach (var root in Engine.Roots().Where(r => r.activeSelf)) Line(root.transform, 0);
        return sb.ToString();
    }
}
