/*
 * Turns one line of text into engine steps: frames, touches and keys, calls and member writes on a
 * named object's components by reflection, and printed state. Run splits the line and dispatches
 * it, and Find resolves every object name, including names given as typed arguments. Convert
 * parses text into the parameter or member type, and Format turns results back into text. Both use
 * the invariant culture, so output and input do not depend on the machine's locale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// The typed commands: the player's touches and keys, the buttons, animation events and physics
/// messages that the scenes would bind, and a look at the game's state.
/// </summary>
public static class Commands
{
    /// <summary>
    /// DeclaredOnly limits each lookup to one type's own members, so Set walks the base types
    /// itself through Bases to reach inherited non-public fields.
    /// </summary>
    const BindingFlags AnyMember = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>Runs one command line; what it shows goes to standard output.</summary>
    public static void Run(string line)
    {
        // The line splits into at most four words, and the fourth keeps its spaces, so "set Obj
        // Text.text hello world" sets "hello world"; a missing word throws from the indexing.
        var words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "frames": Engine.Frames(int.Parse(words[1])); break;
            case "call":
                object result = Call(words[1], words[2], words.Length > 3 ? words[3] : null);
                if (result != null) Console.WriteLine(Format(result));
                break;
            case "set": Set(words[1], words[2], words[3]); break;
            // Phase names ignore case, and coordinates parse with a dot in any locale, e.g. "touch
            // began 1.5 2".
            case "touch": Engine.Touch(Enum.Parse<TouchPhase>(words[1], true), Number(words[2]), Number(words[3])); break;
            case "key": Engine.Key(Enum.Parse<KeyCode>(words[1], true)); break;
            case "show": Console.WriteLine(Show(words.Length > 1 ? words[1] : null)); break;
            case "prefs": foreach (var pref in Engine.Prefs) Console.WriteLine(pref.Key + " = " + pref.Value); break;
            default: throw new ArgumentException("unknown command " + words[0]);
        }
    }

    /// <summary>An object by its name (an active one first), or NAME#K for the K-th active one.</summary>
    public static GameObject Find(string name)
    {
        // "Door#2" picks the second active object named Door; K of 0 or past the count gives null
        // and the error below. Without #, ordering by !activeInHierarchy puts active ones first,
        // and the stable sort keeps their listed order.
        var parts = name.Split('#');
        var named = Engine.Objects.Where(o => o.name == parts[0]);
        var found = parts.Length > 1
            ? named.Where(o => o.activeInHierarchy).ElementAtOrDefault(int.Parse(parts[1]) - 1)
            : named.OrderBy(o => !o.activeInHierarchy).FirstOrDefault();
        return found ?? throw new ArgumentException("no object " + name);
    }

    /// <summary>Calls METHOD on each component of the object that has it; returns the last result.</summary>
    public static object Call(string objectName, string method, string arg = null)
    {
        object result = null;
        bool called = false;
        object[] args = { };
        // Every component with a matching method is called, and the last one's result is returned.
        foreach (var component in Find(objectName).GetComponents())
        {
            var m = Engine.FindMethod(component.GetType(), method, arg == null ? 0 : 1);
            if (m == null) continue;
            // The argument is converted again for each component, because the parameter type can
            // differ between them.
            if (arg != null) args = new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
            result = Engine.Send(component, method, args);
            called = true;
        }
        return called ? result : throw new ArgumentException(objectName + " has no " + method);
    }

    /// <summary>Sets COMPONENT.MEMBER (a field or property, public or not) of the object.</summary>
    public static void Set(string objectName, string member, string value)
    {
        var path = member.Split('.');
        // Components match on their own type name or any base type's, so "Graphic.color" reaches a
        // Text; a member with no dot throws from path[1].
        var component = Find(objectName).GetComponents().FirstOrDefault(c => Bases(c.GetType()).Any(t => t.Name == path[0]))
            ?? throw new ArgumentException(objectName + " has no " + path[0]);
        // At each level a field wins over a property, and the most derived type is searched first.
        var target = Bases(component.GetType()).Select(t => (MemberInfo)t.GetField(path[1], AnyMember) ?? t.GetProperty(path[1], AnyMember))
            .FirstOrDefault(m => m != null) ?? throw new ArgumentException(path[0] + " has no " + path[1]);
        if (target is FieldInfo f) f.SetValue(component, Convert(value, f.FieldType));
        else ((PropertyInfo)target).SetValue(component, Convert(value, ((PropertyInfo)target).PropertyType));
    }

    /// <summary>The active scene and its active objects, or one object's components and their public state.</summary>
    public static string Show(string objectName)
    {
        if (objectName == null)
            return "scene " + SceneManager.GetActiveScene().name + ": " + string.Join(", ", Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.name));
        var go = Find(objectName);
        var lines = new List<string> { go.name + (go.activeInHierarchy ? "" : " (inactive)") + ", tag " + go.tag };
        foreach (var component in go.GetComponents())
            lines.Add("  " + component.GetType().Name + ": " + string.Join("; ", State(component)));
        return string.Join(Environment.NewLine, lines);
    }

    static IEnumerable<Type> Bases(Type type)
    {
        for (var t = type; t != null; t = t.BaseType) yield return t;
    }

    /// <summary>Public fields and properties below MonoBehaviour (material copies are not made).</summary>
    static IEnumerable<string> State(Component component)
    {
        // Listing stops before MonoBehaviour or Component, so engine members such as transform are
        // left out.
        foreach (var t in Bases(component.GetType()).TakeWhile(t => t != typeof(MonoBehaviour) && t != typeof(Component)))
        {
            foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
                yield return f.Name + "=" + Format(f.GetValue(component));
            // Static fields are listed, but static properties are not. Indexers are skipped
            // because GetValue would need an index.
            foreach (var p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                if (p.GetIndexParameters().Length == 0 && !p.PropertyType.IsNested && p.Name != "material" && p.Name != "materials")
                    yield return p.Name + "=" + Format(p.GetValue(component));
        }
    }

    /// <summary>
    /// The order of cases matters: string comes before IEnumerable or "ab" would print as [a, b],
    /// and Object uses Unity's truth test, so a destroyed object prints null.
    /// </summary>
    static string Format(object value) => value switch
    {
        null => "null",
        Object o => o ? o.name : "null",
        string s => "\"" + s + "\"",
        float f => f.ToString("0.###", CultureInfo.InvariantCulture),
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]",
        _ => System.Convert.ToString(value, CultureInfo.InvariantCulture),
    };

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>A typed argument: an object's name for a Collision, collider or GameObject; x,y,z for a Vector3.</summary>
    static object Convert(string arg, Type type)
    {
        // A Collision is built around the named object, so OnCollisionEnter can be sent with a
        // name such as "call Ball OnCollisionEnter Tile".
        if (type == typeof(Collision)) return new Collision(Find(arg));
        if (type == typeof(GameObject)) return Find(arg);
        if (typeof(Component).IsAssignableFrom(type)) return Find(arg).GetComponent(type) ?? throw new ArgumentException(arg + " has no " + type.Name);
        if (type == typeof(Vector3))
        {
            // "1,2,3" gives (1, 2, 3); fewer than three parts throws.
            var v = arg.Split(',').Select(Number).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }
        if (type.IsEnum) return Enum.Parse(type, arg, true);
        // This covers the plain types such as int, bool, float and string.
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }
}
