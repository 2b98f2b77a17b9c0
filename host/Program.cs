// The start: a console program that plays Unity's part. It starts the game's server stand-in, registers
// the scene builders, loads the first scene and then reads commands from standard input until it ends.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")))
        {
            var server = new GameServer.Server();
            server.Start();
            Environment.SetEnvironmentVariable("GAME_SERVER", server.Origin);
        }
        Scenes.RegisterAll();
        SceneManager.LoadScene("EnterGameRoot");
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            Console.WriteLine("> " + line);
            if (!Run(line)) break;
        }
        Engine.Quit();
        return 0;
    }

    /// <summary>Runs one command; false ends the program.</summary>
    public static bool Run(string line)
    {
        string cmd = line.Split(' ')[0];
        string arg = line.Length > cmd.Length ? line.Substring(cmd.Length + 1).Trim() : "";
        switch (cmd)
        {
            case "wait":
                if (Number(arg, out float seconds)) Engine.Run(seconds);
                else Console.WriteLine("wait: not a number of seconds: " + arg);
                break;
            case "show":
                Show();
                break;
            case "click":
                Click(arg);
                Engine.Frame();
                break;
            case "back":
                Input.SetKey(KeyCode.Escape);
                Engine.Frame();
                break;
            case "tap":
                Input.Tap();
                var screen = FullScreenTarget();
                if (screen != null) Press(screen);
                Engine.Frame();
                break;
            case "zoom":
            case "drag":
                if (!Number(arg, out float d))
                    Console.WriteLine(cmd + ": not a number: " + arg);
                // One wheel notch a frame; a sideways move over five frames.
                else if (cmd == "zoom") Gesture(Math.Max(1, (int)Math.Round(Math.Abs(d))), Math.Sign(d) * 0.1f, 0f);
                else Gesture(5, 0f, d / 5f);
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + cmd);
                break;
        }
        return true;
    }

    static bool Number(string text, out float value) =>
        float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);

    static IEnumerable<Transform> Roots()
    {
        return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null);
    }

    /// <summary>The path of names; a child that shares its name with earlier siblings gets "[k]", k of them before it.</summary>
    static string PathOf(Transform t)
    {
        if (t.parent == null) return t.name;
        int same = 0;
        for (int i = 0; t.parent.GetChild(i) != t; i++) if (t.parent.GetChild(i).name == t.name) same++;
        return PathOf(t.parent) + "/" + t.name + (same > 0 ? "[" + same + "]" : "");
    }

    /// <summary>Whether the object itself is shown; the walks from the roots stop at the first hidden one, so a
    /// child is visible when it and every ancestor are shown.</summary>
    static bool Shown(Transform t)
    {
        if (!t.gameObject.activeSelf) return false;
        var group = t.GetComponents<CanvasGroup>().FirstOrDefault();
        if (group != null && group.alpha <= 0f) return false;
        return t.localScale.x != 0f && t.localScale.y != 0f;
    }

    static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        var stack = UIPanelManager.Instance.mPanelTypeStack.Reverse().Select(p => p.ToString());
        Console.WriteLine("panels: " + string.Join(" > ", stack));
        var camera = Camera.main;
        if (camera != null)
            Console.WriteLine(FormattableString.Invariant($"camera: fov {camera.fieldOfView:0.##} position ({camera.transform.position.x:0.##}, {camera.transform.position.y:0.##}, {camera.transform.position.z:0.##})"));
        foreach (var root in Roots())
        {
            Walk(root);
        }
    }

    static void Walk(Transform t)
    {
        if (!Shown(t)) return;
        foreach (var text in t.GetComponents<Text>())
        {
            if (text.enabled && !string.IsNullOrEmpty(text.text))
                Console.WriteLine("text " + PathOf(t) + ": " + text.text.Replace("\n", "\\n"));
        }
        if (t.GetComponents<Component>().Any(c => c is IPointerClickHandler || c is IPointerDownHandler || MouseUp(c)))
        {
            var label = t.GetComponentsInChildren<Text>().FirstOrDefault(x => !string.IsNullOrEmpty(x.text));
            Console.WriteLine("button " + PathOf(t) + ": " + (label != null ? label.text.Replace("\n", "\\n") : ""));
        }
        for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i));
    }

    static void Click(string path)
    {
        var target = Roots().SelectMany(r => Find(r, path)).FirstOrDefault();
        if (target == null)
        {
            Console.WriteLine("no such button: " + path);
            return;
        }
        Press(target);
    }

    /// <summary>As a finger does: down (the selection moves to the target), up, click to each handler on the target
    /// (Button, Toggle, EventTrigger...), and OnMouseUp to a world object; a fault is logged, as Unity does.</summary>
    static void Press(Transform target, bool down = true, bool up = true)
    {
        var data = new PointerEventData(EventSystem.current);
        try
        {
            var handlers = target.GetComponents<Component>();
            if (down)
            {
                EventSystem.current.SetSelectedGameObject(null);
                foreach (var h in handlers.OfType<IPointerDownHandler>()) h.OnPointerDown(data);
            }
            if (!up) return;
            foreach (var h in handlers.OfType<IPointerUpHandler>()) h.OnPointerUp(data);
            foreach (var h in handlers.OfType<IPointerClickHandler>()) h.OnPointerClick(data);
            foreach (var h in handlers.Where(MouseUp)) MouseUpMethod(h).Invoke(h, null);
        }
        catch (Exception e)
        {
            Debug.LogException(e is System.Reflection.TargetInvocationException ? e.InnerException : e);
        }
    }

    static System.Reflection.MethodInfo MouseUpMethod(Component c) =>
        c.GetType().GetMethod("OnMouseUp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);

    static bool MouseUp(Component c) => c is MonoBehaviour && MouseUpMethod(c) != null;

    /// <summary>A finger put down on the full-screen target, held over the given frames with these wheel and sideways
    /// axes each, then lifted: the held frames run between the frame it goes down and the frame it comes up, and the
    /// target hears of the release after the behaviours saw the finger come up.</summary>
    static void Gesture(int frames, float wheel, float mouseX)
    {
        var screen = FullScreenTarget();
        if (screen != null) Press(screen, up: false);
        Input.Hold(true, false);
        Engine.Frame();
        for (int i = 0; i < frames; i++)
        {
            Input.Hold(false, false, wheel, mouseX);
            Engine.Frame();
        }
        Input.Hold(false, true);
        Engine.Frame();
        if (screen != null) Press(screen, down: false);
    }

    /// <summary>A tap lands on the topmost visible click target that stretches over the whole screen.</summary>
    static Transform FullScreenTarget()
    {
        Transform found = null;
        void Look(Transform t)
        {
            if (!Shown(t)) return;
            var rt = t as RectTransform;
            if (rt != null && rt.anchorMin == Vector2.zero && rt.anchorMax == Vector2.one && t.GetComponents<Component>().Any(c => c is IPointerClickHandler)) found = t;
            for (int i = 0; i < t.childCount; i++) Look(t.GetChild(i));
        }
        foreach (var root in Roots()) Look(root);
        return found;
    }

    /// <summary>The shown objects at that path; a hidden one (or one under a hidden parent) is not found.</summary>
    static IEnumerable<Transform> Find(Transform t, string path)
    {
        if (!Shown(t)) yield break;
        string own = PathOf(t);
        if (own == path) yield return t;
        else if (path.StartsWith(own + "/"))
            for (int i = 0; i < t.childCount; i++)
                foreach (var x in Find(t.GetChild(i), path)) yield return x;
    }
}
