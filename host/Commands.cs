/*
 * Turns one console line into words, walks the first word's dotted path and prints where it ends.
 * FindType resolves the type from the two listed assemblies. A Unity object type starts at a live
 * scene object; any other type starts with no instance, so only its statics are reachable. Each
 * path step then takes a list index, a dictionary key, a method call, a field or a property.
 * Convert turns argument words into parameter types, and Fits uses it to rank overloads. A void
 * call prints "done" instead of a value, and errors go to the caller as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Standard input as the screen: `Type.Method args` calls what a button would call on the live
/// component of that type (or a static), `Type.Member.Path` prints a value (a number in the path picks
/// a list's item, another word a dictionary's entry by key), `run SECONDS` advances game time, `quit` quits.
/// The argument `null` passes no object (a button that hands on null).
/// </summary>
public static class Commands
{
    static readonly Assembly[] assemblies = { typeof(GalvoviaSettings).Assembly, typeof(GameObject).Assembly };
    const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;

    public static void Execute(string line)
    {
        var words = Split(line);
        // Blank lines and lines whose first word starts with # do nothing.
        if (words.Count == 0 || words[0].StartsWith("#")) return;
        if (words[0] == "run")
        {
            // The seconds are parsed with the invariant culture, so `run 1.5` means one and a half
            // seconds on any machine.
            Program.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            return;
        }
        var path = words[0].Split('.');
        // `Type[n]` picks the n-th live object of the type (a card or list item among several).
        int pick = -1;
        int bracket = path[0].IndexOf('[');
        // A name must come before the bracket: `Card[2]` gives type Card and pick 2.
        if (bracket > 0)
        {
            pick = int.Parse(path[0].Substring(bracket + 1).TrimEnd(']'), CultureInfo.InvariantCulture);
            path[0] = path[0].Substring(0, bracket);
        }
        var type = FindType(path[0]);
        if (type == null) throw new ArgumentException("No type " + path[0]);
        object target = null;
        if (typeof(Object).IsAssignableFrom(type))
            target = pick >= 0 ? Object.FindObjectsOfType(type).ElementAtOrDefault(pick) : Object.FindObjectOfType(type) ?? FindInactive(type);
        var args = words.Skip(1).ToArray();
        object value = target;
        Type current = type;
        // current follows the runtime type of each value, so later steps see a subclass's members.
        for (int i = 1; i < path.Length; i++)
        {
            bool last = i == path.Length - 1;
            // A numeric segment indexes a list: `Panel.Items.2` takes item 2. A null item ends the
            // walk and prints null.
            if (value is System.Collections.IList items && int.TryParse(path[i], out int index))
            {
                value = items[index];
                if (value == null) break;
                current = value.GetType();
                continue;
            }
            // The key word is converted to the first generic argument, so `.3` looks up the int
            // key 3. A non-generic dictionary falls through to member lookup.
            if (value is System.Collections.IDictionary map && current.IsGenericType)
            {
                value = map[Convert(path[i], current.GetGenericArguments()[0])];
                if (value == null) break;
                current = value.GetType();
                continue;
            }
            // Methods are tried before fields and properties of the same name.
            var methods = current.GetMethods(Members).Where(m => m.Name == path[i]).ToArray();
            if (methods.Length > 0)
            {
                // Of the overloads taking that many arguments, one that the words convert to.
                var method = methods.Where(m => m.GetParameters().Length == (last ? args.Length : 0) && !IsParams(m.GetParameters().LastOrDefault()))
                                    .OrderBy(m => Fits(m.GetParameters(), args) ? 0 : 1).FirstOrDefault()
                             ?? methods.FirstOrDefault(m => last && m.GetParameters().Count(p => !p.IsOptional && !IsParams(p)) <= args.Length
                                                             && (m.GetParameters().Length >= args.Length || IsParams(m.GetParameters().LastOrDefault())));
                // Middle segments call only parameterless methods, and only the last segment gets
                // the words. When no overload matches the count exactly, one whose required
                // parameters are covered is taken. For example, the word `5` with Add(int, bool =
                // false) calls Add(5, false).
                if (method == null) throw new ArgumentException("No " + path[i] + " taking " + args.Length + " arguments");
                if (!method.IsStatic && value == null) throw new InvalidOperationException("No live " + current.Name);
                var ps = method.GetParameters();
                var converted = new object[ps.Length];
                for (int p = 0; p < ps.Length; p++)
                {
                    if (IsParams(ps[p]))
                    {
                        // A params array takes the remaining arguments.
                        var rest = last ? args.Skip(p).ToArray() : new string[0];
                        var array = Array.CreateInstance(ps[p].ParameterType.GetElementType(), rest.Length);
                        for (int r = 0; r < rest.Length; r++) array.SetValue(Convert(rest[r], ps[p].ParameterType.GetElementType()), r);
                        converted[p] = array;
                    }
                    else
                        converted[p] = p < args.Length && last ? Convert(args[p], ps[p].ParameterType) : ps[p].DefaultValue;
                }
                // The method's own exception is rethrown instead of the reflection wrapper.
                try { value = method.Invoke(method.IsStatic ? null : value, converted); }
                catch (TargetInvocationException e) { throw e.InnerException; }
                // A non-void result goes on along the path, or is printed if this was the last
                // segment.
                if (method.ReturnType == typeof(void)) { Console.WriteLine("> " + line + ": done"); return; }
            }
            else
            {
                // A field wins over a property of the same name.
                var field = current.GetField(path[i], Members);
                var property = field == null ? current.GetProperty(path[i], Members) : null;
                if (field == null && property == null) throw new ArgumentException(current.Name + " has no " + path[i]);
                bool isStatic = field != null ? field.IsStatic : property.GetGetMethod(true).IsStatic;
                if (!isStatic && value == null) throw new InvalidOperationException("No live " + current.Name);
                value = field != null ? field.GetValue(isStatic ? null : value) : property.GetValue(isStatic ? null : value);
            }
            // A null value stops the walk, and the line prints null.
            if (value == null) break;
            current = value.GetType();
        }
        Console.WriteLine("> " + words[0] + " = " + Describe(value));
    }

    static bool Fits(ParameterInfo[] ps, string[] args)
    {
        // Only the first min(parameters, words) pairs are checked. Any conversion exception ranks
        // the overload last.
        try { for (int p = 0; p < ps.Length && p < args.Length; p++) Convert(args[p], ps[p].ParameterType); return true; }
        catch (Exception) { return false; }
    }

    static bool IsParams(ParameterInfo p)
    {
        return p != null && p.IsDefined(typeof(ParamArrayAttribute), false);
    }

    static Object FindInactive(Type type)
    {
        // true includes inactive objects; the first instance of the type is returned.
        var all = Object.FindObjectsOfType<Object>(true);
        return all.FirstOrDefault(type.IsInstanceOfType);
    }

    static Type FindType(string name)
    {
        // The game's assembly is searched before UnityEngine's, and the first type matching by
        // short or full name wins.
        foreach (var a in assemblies)
            foreach (var t in a.GetTypes())
                if (t.Name == name || t.FullName == name) return t;
        return null;
    }

    static object Convert(string text, Type type)
    {
        // For value types, `null` goes on to conversion and fails there.
        if (text == "null" && !type.IsValueType) return null;
        if (type == typeof(string)) return text;
        // Enum names match regardless of case.
        if (type.IsEnum) return Enum.Parse(type, text, true);
        if (type == typeof(bool)) return bool.Parse(text);
        // Nullable types are unwrapped, so an `int?` parameter takes `7` as 7.
        return System.Convert.ChangeType(text, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
    }

    static string Describe(object value)
    {
        if (value == null) return "null";
        if (value is string s) return s;
        // Strings are caught first, or they would print as a list of characters. Nested
        // collections print recursively, e.g. [1, [2, 3]].
        if (value is System.Collections.IEnumerable list)
            return "[" + string.Join(", ", list.Cast<object>().Select(Describe)) + "]";
        return value.ToString();
    }

    static List<string> Split(string line)
    {
        var words = new List<string>();
        var current = new System.Text.StringBuilder();
        bool quoted = false;
        foreach (char c in line.Trim())
        {
            // Quotes are dropped and only group words: `say "a b"` gives `say` and `a b`. An empty
            // pair "" adds no word.
            if (c == '"') { quoted = !quoted; continue; }
            if (char.IsWhiteSpace(c) && !quoted)
            {
                if (current.Length > 0) { words.Add(current.ToString()); current.Clear(); }
                continue;
            }
            current.Append(c);
        }
        if (current.Length > 0) words.Add(current.ToString());
        return words;
    }
}
