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
                Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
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
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + cmd);
                break;
        }
        return true;
    }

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

    /// <summary>As a finger does: down, up, click to each handler on the target (Button, Toggle, EventTrigger...),
    /// and OnMouseUp to a world object; a fault is logged, as Unity does.</summary>
    static void Press(Transform target)
    {
        var data = new PointerEventData(EventSystem.current);
        try
        {
            var handlers = target.GetComponents<Component>();
            foreach (var h in handlers.OfType<IPointerDownHandler>()) h.OnPointerDown(data);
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

    static IEnumerable<Transform> Find(Transform t, string path)
    {
        string own = PathOf(t);
        if (own == path) yield return t;
        else if (path.StartsWith(own + "/"))
            for (int i = 0; i < t.childCount; i++)
                foreach (var x in Find(t.GetChild(i), path)) yield return x;
    }
}
