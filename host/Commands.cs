// The typed commands: each plays what a player or the device would do, then reports.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// Each command runs a player's or the device's action inside the host and returns text to
    /// print. Many end with Engine.Frame so the action's effects are processed before the next line
    /// is read.
    /// </summary>
    public static class Commands
    {
        public const string Help = "commands: wait <s> | call <Component>.<Method> [args] | click <object> | tap <object> | drag <object> <object>... | key <KeyCode> | away <minutes> | gui [label|#n] [text] | level <n> | show | prefs | quit";

        /// <summary>
        /// Splits the line and chooses the command by its first word. Blank lines and lines
        /// starting with # return the empty string, and Program prints nothing for an empty reply.
        /// </summary>
        public static string Run(string line)
        {
            var words = Split(line);
            if (words.Count == 0 || words[0].StartsWith("#")) return "";
            var rest = words.Skip(1).ToArray();
            try
            {
                switch (words[0])
                {
                    // Seconds are parsed as an invariant-culture float, so 'wait 1.5' runs
                    // Engine.Run(1.5f) on any machine.
                    case "wait": Engine.Run(F(rest[0])); return "";
                    case "call": return Call(rest);
                    case "click": return Click(rest[0]);
                    case "tap": Tap(Find(rest[0])); return "";
                    case "drag": Drag(rest.Select(n => Find(n)).ToArray()); return "";
                    // The key name must match a KeyCode member exactly, as in 'key Escape'. An
                    // unknown name makes Enum.Parse throw ArgumentException, which the handler
                    // below turns into an error reply.
                    case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest[0])); Engine.Frame(); return "";
                    case "away": return Away(F(rest[0]));
                    case "gui": return Gui(rest);
                    case "level": LevelsMap.SelectLevel(int.Parse(rest[0])); Engine.Frame(); return "";
                    case "show": return Show();
                    case "prefs": return Prefs();
                    case "quit": Application.Quit(); return "";
                    default: return Help;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is InvalidOperationException)
            {
                // Only these exception types become an 'error:' reply: a missing argument (rest[0]
                // on an empty array), an unparsable number, an unknown enum name or object, or an
                // invalid operation. Any other exception leaves Run, including one a reflected
                // method throws, which Invoke wraps.
                return "error: " + e.Message;
            }
        }

        /// <summary>
        /// The invariant culture makes '.' the decimal separator whatever the machine's locale.
        /// </summary>
        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>
        /// Splits on spaces outside double quotes. A quote only toggles the quoted state and is not
        /// kept, so 'gui "Player name" Ann' gives gui, Player name, Ann. Runs of spaces add no
        /// empty words, and a lone "" adds no word.
        /// </summary>
        static List<string> Split(string line)
        {
            var words = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false;
            // The appended space ends the last word the same way a space inside the line does,
            // since a word is only added when a space closes it.
            foreach (var c in line.Trim() + " ")
            {
                if (c == '"') quoted = !quoted;
                else if (c == ' ' && !quoted) { if (sb.Length > 0) words.Add(sb.ToString()); sb.Clear(); }
                else sb.Append(c);
            }
            return words;
        }

        /// <summary>A live object by name or path, active ones first; only active ones for what a player presses.</summary>
        public static GameObject Find(string name, bool activeOnly = false)
        {
            // Unity's GameObject.Find returns only active objects and accepts a name or a
            // hierarchy path. The fallback below also reaches inactive objects and path endings.
            var go = GameObject.Find(name);
            if (go) return go;
            // Takes the first object in Engine.AllObjects order whose name matches or whose full
            // path ends with '/' plus the name. So 'WinPopup/Btn_Close' picks that popup's button
            // among several Btn_Close objects. With activeOnly set, inactive matches are passed
            // over.
            go = Engine.AllObjects().FirstOrDefault(o => (o.name == name || Path(o).EndsWith("/" + name)) && (o.activeInHierarchy || !activeOnly));
            if (!go) throw new ArgumentException("no object " + name);
            return go;
        }

        /// <summary>
        /// Walks parents up to the root, giving paths such as Canvas/UIServer/WinPopup; Find and
        /// Show both rely on this format.
        /// </summary>
        static string Path(GameObject go)
        {
            var t = go.transform;
            var path = t.name;
            while (t.parent != null) { t = t.parent; path = t.name + "/" + path; }
            return path;
        }

        /// <summary>Methods only an approved store purchase reaches (CC_Interface.PurchaseItem): no button calls them.</summary>
        static readonly string[] PaidOnly = { "RemoveAds.BuyRemoveAdsSuccess", "RemoveAds.BuyRemoveAds", "RemoveAds.ActiveRemoveAds", "RemoveAdsPurchaseButton.SetInActive" };

        /// <summary>What a Button's OnClick entry does: a method on a live component, with arguments.</summary>
        static string Call(string[] rest)
        {
            // The whole first word is compared exactly, before any lookup, so call refuses these
            // four entries whatever arguments follow.
            if (PaidOnly.Contains(rest[0])) return "error: only an approved store purchase reaches " + rest[0];
            // The method name is what follows the last dot. With no dot, dot is -1 and Substring
            // throws ArgumentOutOfRangeException, an ArgumentException, so Run reports an error.
            var dot = rest[0].LastIndexOf('.');
            string typeName = rest[0].Substring(0, dot), method = rest[0].Substring(dot + 1);
            // Matches the component's short class name, without namespace. A component on an
            // active object is preferred, and only when none exists are all objects searched, so
            // an inactive instance can still be called.
            var target = Engine.AllObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Component>())
                .FirstOrDefault(c => c.GetType().Name == typeName)
                ?? Engine.AllObjects().SelectMany(o => o.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == typeName);
            if (target == null) return "error: no " + typeName + " in the scene";
            var args = rest.Skip(1).ToArray();
            // Picks the first public or non-public, instance or static method with that name and
            // exactly as many parameters as words given. Overloads with the same count are not
            // told apart.
            var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) return "error: no " + typeName + "." + method + " with " + args.Length + " arguments";
            // Each word is converted to the type of the parameter at the same position.
            var values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            var result = m.Invoke(m.IsStatic ? null : target, values);
            // A returned IEnumerator is started as a coroutine on the target instead of being
            // printed, and the following frame lets it and the call's other effects advance. Void
            // and coroutine results print nothing; other results print their ToString.
            if (result is System.Collections.IEnumerator routine) ((MonoBehaviour)target).StartCoroutine(routine);
            Engine.Frame();
            return result == null || result is System.Collections.IEnumerator ? "" : result.ToString();
        }

        /// <summary>
        /// Strings pass unchanged, objects and components are found by name (inactive ones
        /// included) and enums are parsed by member name. Anything else goes through ChangeType
        /// with the invariant culture, e.g. '3' for an int, '0.5' for a float, 'true' for a bool. A
        /// component missing on the found object comes back null.
        /// </summary>
        static object Convert(string arg, Type type)
        {
            if (type == typeof(string)) return arg;
            if (type == typeof(GameObject)) return Find(arg);
            if (typeof(Component).IsAssignableFrom(type)) return Find(arg).GetComponent(type);
            if (type.IsEnum) return Enum.Parse(type, arg);
            return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Only an active object with a Button that is active and interactable can be clicked. The
        /// button becomes the EventSystem's selection before its onClick listeners run, then one
        /// frame passes.
        /// </summary>
        static string Click(string name)
        {
            var button = Find(name, true).GetComponent<Button>();
            if (button == null) return "error: " + name + " is not a button";
            if (!button.IsActive() || !button.IsInteractable()) return "error: " + name + " is not interactable";
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(button.gameObject);
            button.onClick.Invoke();
            Engine.Frame();
            return "";
        }

        static Vector3 ScreenOf(GameObject go)
        {
            // With a main camera the world position is projected to screen pixels; without one the
            // world position is returned unchanged.
            var cam = Camera.main;
            return cam ? cam.WorldToScreenPoint(go.transform.position) : go.transform.position;
        }

        /// <summary>Mouse down on an object and up again, as a tap on the board.</summary>
        static void Tap(GameObject go)
        {
            Engine.Click(ScreenOf(go));
        }

        /// <summary>Mouse down on the first object, moved onto each next one over a few frames (a chain), then up.</summary>
        static void Drag(GameObject[] path)
        {
            // Fewer than two objects is reported by Run as an error, before the mouse button is
            // touched.
            if (path.Length < 2) throw new ArgumentException("drag needs two objects or more");
            Input.SetMousePosition(ScreenOf(path[0]));
            Input.SetMouseButton(0, true);
            Engine.Frame();
            // Each hop between neighbouring objects takes four frames, at 25%, 50%, 75% and 100%
            // of the way, with both ends projected afresh each frame. A drag over three objects
            // takes 1 + 2×4 + 1 = 10 frames.
            for (int k = 1; k < path.Length; k++)
                for (int i = 1; i <= 4; i++)
                {
                    Input.SetMousePosition(Vector3.Lerp(ScreenOf(path[k - 1]), ScreenOf(path[k]), i / 4f));
                    Engine.Frame();
                }
            Input.SetMouseButton(0, false);
            Engine.Frame();
        }

        /// <summary>The app goes to the background, the clock moves on, and it comes back.</summary>
        static string Away(float minutes)
        {
            // The frame after ApplicationPause(true) runs before the offset changes, so pause
            // handlers see the old time and resume handlers the new one. 'away 90' adds 90 minutes
            // to UnbiasedTime.Offset, and fractions such as 'away 0.5' work too.
            Engine.ApplicationPause(true);
            Engine.Frame();
            UnbiasedTime.Offset += TimeSpan.FromMinutes(minutes);
            Engine.ApplicationPause(false);
            Engine.Frame();
            return "";
        }

        /// <summary>
        /// Lists the immediate-mode controls GUIRecorder holds. With arguments, it first presses or
        /// types into one of them and then lists the controls again.
        /// </summary>
        static string Gui(string[] rest)
        {
            var controls = GUIRecorder.Controls;
            if (rest.Length > 0)
            {
                // A text field has no label of its own: text goes to the field right after the named label or toggle.
                var named = controls.Where(x => "#" + x.Index == rest[0] || x.Label.Trim() == rest[0].Trim());
                // With one word, the first matching control is pressed. With text, a matching text
                // control is used itself, otherwise the control right after the match; this relies
                // on each control's Index being its place in the list. The first candidate of a
                // Text kind wins.
                var c = rest.Length == 1 ? named.FirstOrDefault() : named.Select(x => x.Kind.StartsWith("Text") ? x : controls.ElementAtOrDefault(x.Index + 1))
                    .FirstOrDefault(x => x != null && x.Kind.StartsWith("Text"));
                if (c == null) return "error: no control " + rest[0];
                // Two frames run and the list is read again, so the listing shows the controls
                // after the input.
                if (rest.Length > 1) GUIRecorder.Type(c.Index, rest[1]); else GUIRecorder.Press(c.Index);
                Engine.Frame();
                Engine.Frame();
                controls = GUIRecorder.Controls;
            }
            // One line per control, as '#2 <kind> <label> = <value>'; the '= value' part appears
            // only when Value is not null.
            return string.Join("\n", controls.Select(c => "#" + c.Index + " " + c.Kind + " " + c.Label + (c.Value != null ? " = " + c.Value : "")));
        }

        /// <summary>The text screen: scene, open pages, visible texts and bars, and the board when there is one.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            sb.AppendLine("scene: " + SceneManager.GetActiveScene().name);
            // Only objects active in the hierarchy are listed, and a page is any such object with
            // a CPanel.
            var live = Engine.AllObjects().Where(o => o.activeInHierarchy).ToList();
            var pages = live.Where(o => o.GetComponent<CPanel>() != null).Select(o => o.name).ToList();
            sb.AppendLine("pages: " + (pages.Count == 0 ? "-" : string.Join(", ", pages)));
            foreach (var o in live)
            {
                var text = o.GetComponent<Text>();
                // Disabled or empty Texts are skipped, and line breaks become ' / ' so each text
                // stays on one line.
                if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) sb.AppendLine("  " + Path(o) + ": " + text.text.Replace("\n", " / "));
                var image = o.GetComponent<Image>();
                // An Image counts as a bar only while fillAmount is below 1, and it prints with
                // two decimals, so 0.456 shows as 'bar 0.46'. A full bar is not listed.
                if (image != null && image.fillAmount < 1) sb.AppendLine("  " + Path(o) + ": bar " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            }
            // The scene builders set Board. The editor's version returns an empty string while
            // another scene is active.
            if (Board != null) sb.Append(Board());
            // TrimEnd drops the line break the last AppendLine left.
            return sb.ToString().TrimEnd();
        }

        /// <summary>Draws the board as text; set by the Game scene.</summary>
        public static Func<string> Board;

        static string Prefs()
        {
            // One 'key = value' line per saved preference, in the order PlayerPrefs.Dump gives
            // them.
            return string.Join("\n", PlayerPrefs.Dump().Select(kv => kv.Key + " = " + kv.Value));
        }
    }
}
