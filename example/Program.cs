// The start: a console program that does what Unity's player does for this game. It builds the
// "GamePlay" scene, keeps PlayerPrefs in a file, steps frames and reads typed commands, one a line,
// from standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Main points Host at a prefs file and at GamePlayScene.Build, loads the scene, then feeds each
/// input line to Command until quit or the end of input, after which Host.Quit runs. Each line is
/// split on spaces and tabs; blank lines and lines starting with # are skipped, and an exception
/// from a command is printed while the loop goes on. Commands name objects, which Find resolves
/// with active objects first, and send, enter, exit and drag step one frame after acting.
/// </summary>
public static class Program
{
    /// <summary>
    /// One frame at 30 frames per second; each single step below uses it.
    /// </summary>
    const float Frame = 1f / 30f;

    public static void Main(string[] args)
    {
        // The first argument, if given, is the prefs file path; otherwise prefs.txt is used.
        Host.PrefsPath = args.Length > 0 ? args[0] : "prefs.txt";
        // BuildScene is set before the first Load, which builds the scene through it.
        Host.BuildScene = GamePlayScene.Build;
        Host.Load("GamePlay");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            // A missing word (index out of range), an unknown name from Find or a bad number ends
            // only this command, with an error line.
            try
            {
                if (!Command(words)) break;
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        Host.Quit();
    }

    /// <summary>Carries out one command; false for quit.</summary>
    public static bool Command(string[] w)
    {
        switch (w[0])
        {
            case "wait":
                Host.Run(Number(w[1]), Frame);
                break;
            case "send":
                // A PurchaseSuccessful message is never delivered from here; the note is printed
                // instead.
                if (w[2] == "PurchaseSuccessful")
                {
                    Console.WriteLine("the billing service answers purchases");
                    break;
                }
                object argument = w.Length > 3 ? Argument(w[3]) : null;
                // A fourth word naming objects of which none is active comes back null and is
                // reported rather than sent.
                if (w.Length > 3 && argument == null)
                {
                    Console.WriteLine("no active object named " + w[3]);
                    break;
                }
                Find(w[1]).SendMessage(w[2], argument);
                Host.Step(Frame);
                break;
            case "enter":
            case "exit":
                // As in the engine, both objects need an enabled collider for a trigger to reach them.
                string off = w.Skip(1).Take(2).FirstOrDefault(name => !(Find(name).GetComponent<Collider>() is Collider c && c.enabled && c.gameObject.activeInHierarchy));
                // off is the first of the two named objects whose collider is absent, disabled or
                // on an inactive object; e.g. enter Hero DropPoint2 is refused while Hero is
                // inactive.
                if (off != null)
                {
                    Console.WriteLine(off + " has no active collider");
                    break;
                }
                // Only the first object receives the message, with the second's collider as its
                // argument.
                Find(w[1]).SendMessage(w[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", Find(w[2]).GetComponent<Collider>());
                Host.Step(Frame);
                break;
            case "drag":
                if (!Find(w[1]).activeInHierarchy)
                {
                    Console.WriteLine(w[1] + " is not active");
                    break;
                }
                // Each EventTrigger on the object gets a begin at (x1, y1), then a drag and an end
                // at (x2, y2).
                foreach (EventTrigger trigger in Host.Components(Find(w[1])).OfType<EventTrigger>())
                {
                    trigger.OnBeginDrag(new PointerEventData { position = new Vector2(Number(w[2]), Number(w[3])) });
                    trigger.OnDrag(new PointerEventData { position = new Vector2(Number(w[4]), Number(w[5])) });
                    trigger.OnEndDrag(new PointerEventData { position = new Vector2(Number(w[4]), Number(w[5])) });
                }
                Host.Step(Frame);
                break;
            case "show":
                Console.Write(Show(Find(w[1])));
                break;
            case "list":
                foreach (GameObject go in Host.Objects)
                {
                    Console.WriteLine(go.name + (go.activeInHierarchy ? "" : " (inactive)"));
                }
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + w[0]);
                break;
        }
        return true;
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>The named object, an active one first.</summary>
    public static GameObject Find(string name)
    {
        // OrderBy is stable, so among several active objects with the name the first in
        // Host.Objects wins; an inactive one is used only when no active one exists.
        GameObject found = Host.Objects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
        if (found == null) throw new ArgumentException("no object named " + name);
        return found;
    }

    /// <summary>A number, true/false, another object's name (its active GameObject, else null), or a word.</summary>
    static object Argument(string word)
    {
        // Object names are checked before parsing, so a word such as true that names an object is
        // treated as that object.
        if (Host.Objects.Any(o => o.name == word)) return Host.Objects.FirstOrDefault(o => o.name == word && o.activeInHierarchy);
        if (bool.TryParse(word, out bool flag)) return flag;
        // Numbers are passed as double, not float.
        if (double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out double number)) return number;
        return word;
    }

    /// <summary>
    /// Whether the object is active, and each component's public values of simple types (numbers,
    /// bools, strings, enums, vectors, colours; objects by name).
    /// </summary>
    public static string Show(GameObject go)
    {
        string text = go.name + (go.activeInHierarchy ? " active" : " inactive") + Environment.NewLine;
        foreach (Component c in Host.Components(go))
        {
            // Public instance fields and properties are both read; indexers and properties
            // declared on Component or UnityEngine.Object are skipped.
            var values = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Select(f => Value(f.Name, f.FieldType, () => f.GetValue(c)))
                .Concat(c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.GetIndexParameters().Length == 0 && p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object))
                    .Select(p => Value(p.Name, p.PropertyType, () => p.GetValue(c))))
                .Where(v => v != null);
            text += "  " + c.GetType().Name + ": " + string.Join(", ", values) + Environment.NewLine;
        }
        return text;
    }

    static string Value(string name, Type type, Func<object> read)
    {
        // Value types, strings and Unity objects are printed with invariant formatting; any other
        // type, such as an array, gives null and is filtered out.
        if (!(type.IsValueType || type == typeof(string) || typeof(UnityEngine.Object).IsAssignableFrom(type))) return null;
        return name + "=" + Convert.ToString(read(), CultureInfo.InvariantCulture);
    }
}
