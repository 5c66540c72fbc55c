using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's commands, one a line: tap NAME, press NAME METHOD [ARG], wait SECONDS, show [NAME].
/// </summary>
public static class Commands
{
    private const float FrameTime = 0.1f;

    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        try
        {
            switch (words[0])
            {
                case "tap": Tap(words[1]); break;
                case "press": Press(Named(words[1]), words[2], string.Join(" ", words.Skip(3))); break;
                case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "show": Show(words.Length > 1 ? Named(words[1]).transform : null); break;
                default: Console.WriteLine("Unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            Engine.LogException(e);
        }
    }

    private static GameObject Named(string name)
    {
        GameObject go = Engine.Find(name);
        if (go == null) throw new ArgumentException("No object named " + name);
        return go;
    }

    /// <summary>
    /// Taps the newest of the active objects of the name that is the first thing hit at some point
    /// of its box.
    /// </summary>
    private static void Tap(string name)
    {
        Collider[] boxes = UnityEngine.Object.FindObjectsOfType<Collider>().Where(c => c.gameObject.name == name).Reverse().ToArray();
        if (boxes.Length == 0) throw new ArgumentException(name + " is not an active object that can be tapped");
        if (!boxes.Any(Tap)) throw new ArgumentException(name + " is covered: no point of it is hit first");
    }

    /// <summary>
    /// Taps the box at its centre, or else at another point of it where it is the first thing hit,
    /// then runs one frame; false when no point of it is.
    /// </summary>
    private static bool Tap(Collider box)
    {
        Camera camera = Camera.main;
        for (int step = 0; step <= 4; step++)
        {
            for (int sx = -step; sx <= step; sx++)
            {
                for (int sz = -step; sz <= step; sz++)
                {
                    Vector3 point = box.transform.position + new Vector3(box.size.x * sx / 9f, 0, box.size.z * sz / 9f);
                    Vector3 screen = camera.WorldToScreenPoint(point);
                    RaycastHit hit;
                    if (Physics.Raycast(camera.ScreenPointToRay(screen), out hit) && hit.collider == box)
                    {
                        Engine.Tap(screen);
                        Engine.Frame(FrameTime);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// A button: calls the method on the object or on its component that has it, then runs one
    /// frame.
    /// </summary>
    private static void Press(GameObject go, string method, string arg)
    {
        int count = arg.Length > 0 ? 1 : 0;
        foreach (object target in Engine.ComponentsOf(go).Cast<object>().Prepend(go))
        {
            MethodInfo m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == count);
            if (m == null) continue;
            object[] args = count == 0 ? new object[0] : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
            try
            {
                object result = m.Invoke(target, args);
                if (m.ReturnType != typeof(void)) Console.WriteLine(method + ": " + result);
            }
            catch (TargetInvocationException e)
            {
                Engine.LogException(e.InnerException);
            }
            Engine.Frame(FrameTime);
            return;
        }
        throw new ArgumentException(go.name + " has no method " + method + " taking " + count + " argument(s)");
    }

    private static object Convert(string arg, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, arg);
        if (type == typeof(string)) return arg;
        if (type == typeof(GameObject)) return Named(arg);
        if (typeof(Component).IsAssignableFrom(type)) return Engine.ComponentsOf(Named(arg)).First(type.IsInstanceOfType);
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    private static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Writes the active objects one a line, indented, with a Text's text, an Image's sprite, an
    /// Animator's state and the clip an AudioSource plays.
    /// </summary>
    public static void Show(Transform root)
    {
        foreach (GameObject go in root != null ? new[] { root.gameObject } : Engine.Roots()) Show(go.transform, 0);
    }

    private static void Show(Transform t, int depth)
    {
        if (!t.gameObject.activeInHierarchy) return;
        string line = new string(' ', depth * 2) + t.name;
        foreach (Component c in Engine.ComponentsOf(t.gameObject))
        {
            if (c is Text text) line += " \"" + text.text.Replace("\n", " | ") + "\"";
            if (c is Image image && image.enabled && image.sprite != null) line += " <" + image.sprite.name + ">";
            if (c is Animator animator && Engine.AnimatorState(animator) != null) line += " [" + Engine.AnimatorState(animator) + "]";
            if (c is AudioSource source && Engine.PlayingClip(source) != null) line += " (playing " + Engine.PlayingClip(source) + ")";
        }
        Console.WriteLine(line);
        foreach (Transform child in t) Show(child, depth + 1);
    }
}
