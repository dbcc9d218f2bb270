/*
 * Turns typed command lines into actions on the running game. A line is split into words,
 * dispatched to Engine input calls, to a reflection call on a scene component or object, to a UI
 * value change or to a text dump of the screen, and then advanced by one frame at 60 frames per
 * second. Parse errors are printed and dropped. Exceptions thrown inside a called method are
 * instead added to Engine.Errors as well as printed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>The console's commands: the player's hand on the running game.</summary>
    public static class Commands
    {
        /// <summary>
        /// Every frame this console advances is a sixtieth of a second; Wait converts seconds at
        /// the same rate.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        public static void Frames(int count)
        {
            // The loop stops early once the engine asks to quit; a count of zero or less runs no
            // frame.
            for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.RunFrame(FrameTime);
        }

        /// <summary>
        /// Rounds to whole frames: 0.5 seconds gives 30 frames, 0.01 seconds gives 0.6 and so 1
        /// frame, and 0.005 seconds gives 0.3 and so none.
        /// </summary>
        public static void Wait(float seconds) => Frames((int)Math.Round(seconds * 60));

        /// <summary>Runs one command line; each but wait and show is followed by a frame.</summary>
        public static void Run(string line)
        {
            List<string> words = Split(line);
            // An empty or all-whitespace line yields no words and does nothing.
            if (words.Count == 0) return;
            // A missing argument makes List indexing throw ArgumentOutOfRangeException, which is
            // an ArgumentException, and an unknown key name makes Enum.Parse throw
            // ArgumentException, so both are caught here. Any other exception type propagates.
            try { Execute(words); }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine($"cannot run '{line}': {e.Message}");
            }
        }

        static void Execute(List<string> words)
        {
            // Rejoins the words from the given index with single spaces; a quoted phrase is
            // already one word, so it keeps its inner spacing.
            string rest(int from) => string.Join(" ", words.Skip(from));
            switch (words[0])
            {
                // wait and show return before the trailing frame: wait advances frames itself, and
                // show only prints.
                case "wait": Wait(Float(words[1])); return;
                case "show": Show(); return;
                // The key is held for one frame, then released. Falling through to the trailing
                // frame lets the release be seen, so key costs two frames in all.
                case "key":
                    Engine.Press(Key(words[1])); Frames(1);
                    Engine.Release(Key(words[1])); break;
                // hold and release only change input state; the trailing frame lets the game read
                // it.
                case "hold": Engine.Press(Key(words[1])); break;
                case "release": Engine.Release(Key(words[1])); break;
                case "mouse": Engine.SetMouse(new Vector2(Float(words[1]), Float(words[2]))); break;
                case "scroll": Engine.Scroll(Float(words[1])); break;
                case "stick": Engine.SetRightStick(new Vector2(Float(words[1]), Float(words[2]))); break;
                // Every word after the method name becomes an argument.
                case "call": Call(words[1], words[2], words.Skip(3).ToList()); break;
                // Everything after the name is the value, so "set Field hello world" types "hello
                // world".
                case "set": Set(words[1], rest(2)); break;
                // An unknown command prints a message and runs no frame.
                default: Console.WriteLine("unknown command: " + words[0]); return;
            }
            Frames(1);
        }

        /// <summary>
        /// Words are split on whitespace outside quotes. Quotes toggle quoting and are dropped, and
        /// "current ??= """ makes a pair of quotes with nothing between them produce an empty word.
        /// For example, set Name "a  b" gives set, Name and "a  b". An unclosed quote keeps the
        /// rest of the line in one word.
        /// </summary>
        static List<string> Split(string line)
        {
            var words = new List<string>();
            string current = null;
            bool quoted = false;
            foreach (char c in line.Trim())
            {
                if (c == '"') { quoted = !quoted; current ??= ""; }
                else if (char.IsWhiteSpace(c) && !quoted) { if (current != null) words.Add(current); current = null; }
                else current = (current ?? "") + c;
            }
            if (current != null) words.Add(current);
            return words;
        }

        /// <summary>
        /// The invariant culture makes "0.5" parse with a dot whatever the machine's locale is.
        /// </summary>
        static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);
        /// <summary>
        /// Case-insensitive, so "space" and "Space" give the same KeyCode.
        /// </summary>
        static KeyCode Key(string s) => (KeyCode)Enum.Parse(typeof(KeyCode), s, true);

        /// <summary>
        /// Active objects sort before inactive ones with the same name; the first is returned, or
        /// null if no object has the name.
        /// </summary>
        static GameObject Named(string name) =>
            Engine.SceneObjects().Where(g => g.name == name).OrderByDescending(g => g.activeInHierarchy).FirstOrDefault();

        /// <summary>What a button, hover or click event wired in the scene does: the method of the
        /// component of that type, or else of the object of that name, the active ones first.</summary>
        public static void Call(string target, string method, List<string> args)
        {
            // First looks for a component whose type name equals the target, taking active objects
            // first. A component that matches on type name alone is chosen even when it lacks the
            // method, and the lookup then fails below.
            object on = Engine.SceneObjects().OrderByDescending(g => g.activeInHierarchy)
                .SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == target);
            if (on == null)
            {
                // Otherwise the target is treated as an object name: the GameObject's own public
                // methods are tried first, then the first of its components that has a matching
                // method.
                GameObject g = Named(target);
                if (g == null) { Console.WriteLine("no object or component " + target); return; }
                on = Methods(g.GetType(), method, args.Count).Any() ? g
                    : g.GetComponents<Component>().FirstOrDefault(c => Methods(c.GetType(), method, args.Count).Any());
                if (on == null) { Console.WriteLine($"{target} has no method {method}"); return; }
            }
            // The first match among the candidate methods is used.
            MethodInfo m = Methods(on.GetType(), method, args.Count).FirstOrDefault();
            if (m == null) { Console.WriteLine($"{target} has no method {method}"); return; }
            ParameterInfo[] ps = m.GetParameters();
            var values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                // The last parameter takes all remaining words joined by spaces. For example,
                // Say(string) with the words hello and world receives "hello world".
                string word = i == ps.Length - 1 ? string.Join(" ", args.Skip(i)) : args[i];
                values[i] = Convert(word, ps[i].ParameterType);
            }
            // Conversion errors are thrown before this point and reach Run's filter. An exception
            // thrown inside the invoked method arrives wrapped in TargetInvocationException, and
            // its inner exception is recorded in Engine.Errors and printed.
            try { m.Invoke(on, values); }
            catch (TargetInvocationException e)
            {
                string error = $"{e.InnerException.GetType().Name}: {e.InnerException.Message} (in {on.GetType().Name}.{method})";
                Engine.Errors.Add(error);
                Console.WriteLine("ERROR " + error);
            }
        }

        /// <summary>
        /// Matches public, non-generic instance methods by name. The word count must equal the
        /// parameter count, or exceed it when the last parameter is a string so the extra words can
        /// merge into it. A method with no parameters needs exactly zero words.
        /// </summary>
        static IEnumerable<MethodInfo> Methods(Type type, string name, int argCount) =>
            type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(m => m.Name == name && !m.IsGenericMethodDefinition && (m.GetParameters().Length == argCount || (argCount > m.GetParameters().Length && m.GetParameters().LastOrDefault()?.ParameterType == typeof(string))));

        /// <summary>
        /// Strings, bools, ints, floats and colours are parsed. Any other type is looked up as a
        /// scene object by name and converted to that GameObject or its first component of the
        /// type; when nothing is found, null is passed as the argument.
        /// </summary>
        static object Convert(string word, Type type)
        {
            if (type == typeof(string)) return word;
            if (type == typeof(bool)) return bool.Parse(word);
            if (type == typeof(int)) return int.Parse(word, CultureInfo.InvariantCulture);
            if (type == typeof(float)) return Float(word);
            if (type == typeof(Color)) return ParseColor(word);
            GameObject g = Named(word);
            if (type == typeof(GameObject)) return g;
            return g?.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
        }

        static Color ParseColor(string word)
        {
            // A public static property of Color such as "red" is used when the name matches
            // exactly as written. Otherwise the word is read as comma-separated 0–1 floats, and
            // alpha defaults to 1: "1,0.5,0" gives orange. Fewer than three numbers throws
            // IndexOutOfRangeException, which Run catches.
            PropertyInfo named = typeof(Color).GetProperty(word, BindingFlags.Static | BindingFlags.Public);
            if (named != null) return (Color)named.GetValue(null);
            float[] p = word.Split(',').Select(Float).ToArray();
            return new Color(p[0], p[1], p[2], p.Length > 3 ? p[3] : 1f);
        }

        /// <summary>Moves the slider, ticks the toggle, moves the scrollbar or types into the field named.</summary>
        public static void Set(string name, string value)
        {
            GameObject g = Named(name);
            if (g == null) { Console.WriteLine("no object " + name); return; }
            // When an object has several of these components, the first kind in the order slider,
            // toggle, scrollbar, input field wins.
            if (g.GetComponent<Slider>() is Slider s) s.value = Float(value);
            else if (g.GetComponent<Toggle>() is Toggle t) t.isOn = bool.Parse(value);
            else if (g.GetComponent<Scrollbar>() is Scrollbar b) b.value = Float(value);
            else if (g.GetComponent<TMP_InputField>() is TMP_InputField f) f.text = value;
            else Console.WriteLine(name + " is no slider, toggle, scrollbar or input field");
        }

        /// <summary>Each active text on screen as name: text, and each button that is not interactable.</summary>
        public static void Show()
        {
            // Takes a list of the active objects before printing.
            foreach (GameObject g in Engine.SceneObjects().Where(g => g.activeInHierarchy).ToList())
            {
                // A culled renderer skips the object completely, including the button notice.
                if (g.GetComponent<CanvasRenderer>() is CanvasRenderer r && r.cull) continue;
                // Legacy Text is read before TMP_Text, and a disabled text counts as none; empty
                // texts are not printed.
                string text = g.GetComponent<Text>() is Text t && t.enabled ? t.text
                    : g.GetComponent<TMP_Text>() is TMP_Text m && m.enabled ? m.text : null;
                // Later lines of a multi-line text are indented by four spaces under the name.
                if (!string.IsNullOrEmpty(text)) Console.WriteLine($"{g.name}: {text.Replace("\n", "\n    ")}");
                if (g.GetComponent<Button>() is Button b && !b.interactable) Console.WriteLine($"{g.name}: (not interactable)");
            }
        }
    }
}
