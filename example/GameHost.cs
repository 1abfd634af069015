/*
 * Drives the game from text commands. Start fixes the culture, registers the prefabs and three
 * scenes and loads scene 0; Run then feeds each input line to Execute, which dispatches to one
 * method per command. Objects are named by paths that Find resolves among active objects and
 * PathOf produces, so any path Look prints can be typed back. Down, Drag and Up share pressed and
 * pointer, so a held object keeps its pointer position across commands, and the input commands
 * advance frames through EngineHost.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Does the engine's part for the game: registers the scenes and prefabs built in code, starts scene 0,
    /// steps frames of game time and turns a player's touches (commands) into UI events.
    /// </summary>
    public class GameHost
    {
        /// <summary>
        /// The object held by Down or Drag until Up, and the pointer position for it; Send reports
        /// pointer instead of the object's own position whenever its target is the pressed object.
        /// </summary>
        GameObject pressed;
        Vector2 pointer;

        public void Start()
        {
            // Set before any scene is built, so formatting done by game code does not follow the
            // machine's settings.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
            EngineHost.Reset();
            Prefabs.Register();
            EngineHost.RegisterScene(0, "Startup", StartupScene.Build);
            EngineHost.RegisterScene(1, "MainMenu", MainMenuScene.Build);
            EngineHost.RegisterScene(2, "ParkingGame", GameScene.Build);
            EngineHost.LoadScene(0);
        }

        public void Wait(float seconds) { EngineHost.Run(seconds); }

        /// <summary>
        /// Compares parts from the last one upward through the parents, so a path is a tail of the
        /// hierarchy: "Pause/Resume" matches a Resume whose parent is Pause at any depth, and a
        /// hierarchy shorter than the path fails.
        /// </summary>
        static bool Matches(GameObject go, string[] parts)
        {
            Transform t = go.transform;
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
            {
                if (t == null || t.name != parts[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>The active object named by path ("Name" or "Parent/Name", "#N" for the N-th of equal paths), or null.</summary>
        public GameObject Find(string path)
        {
            // Only a '#' after the first character starts an index: "Play#2" gives nth 2 and parts
            // ["Play"], while a non-number or a value below 1 leaves nth 0 and keeps the whole
            // text, '#' included, as the path.
            int hash = path.LastIndexOf('#');
            int nth = hash > 0 && int.TryParse(path.Substring(hash + 1), out int n) ? n : 0;
            string[] parts = (nth > 0 ? path.Substring(0, hash) : path).Split('/');
            List<GameObject> found = EngineHost.Objects.Where(go => go.activeInHierarchy && Matches(go, parts)).ToList();
            // An index past the count falls through to the unique check, so "Play#3" still returns
            // the single Play when only one matches.
            if (nth > 0 && nth <= found.Count)
            {
                return found[nth - 1];
            }
            if (found.Count == 1)
            {
                return found[0];
            }
            Console.WriteLine(found.Count == 0 ? "no active object " + path : path + " is not unique: " + string.Join(", ", found.Select(PathOf)));
            return null;
        }

        /// <summary>The shortest path that names go among the active objects.</summary>
        public string PathOf(GameObject go)
        {
            // Adds parent names one at a time until the path matches at most one active object,
            // and at the root still ambiguous appends the 1-based position among the matches. Both
            // lists follow EngineHost.Objects as Find does, so Find(PathOf(go)) gives back an
            // active go; two button labels become "Play/Text" and "Quit/Text".
            List<GameObject> active = EngineHost.Objects.Where(o => o.activeInHierarchy).ToList();
            string path = go.name;
            for (Transform t = go.transform.parent; ; t = t.parent)
            {
                string[] parts = path.Split('/');
                List<GameObject> same = active.Where(o => Matches(o, parts)).ToList();
                if (same.Count <= 1)
                {
                    return path;
                }
                if (t == null)
                {
                    return path + "#" + (same.IndexOf(go) + 1);
                }
                path = t.name + "/" + path;
            }
        }

        /// <summary>
        /// Walks from go itself up to the root and returns the first object carrying a component of
        /// T, or null.
        /// </summary>
        static GameObject Handler<T>(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t.gameObject.GetComponents<T>().Length > 0)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        static Vector2 ScreenPoint(GameObject go) { return go.transform.position; }

        /// <summary>The object that takes touch T for the object at path: itself or its nearest parent with a handler.</summary>
        GameObject Target<T>(string path)
        {
            GameObject go = Find(path);
            GameObject target = go == null ? null : Handler<T>(go);
            // Find has already printed why go is null, so this message means only that no handler
            // was found.
            if (go != null && target == null)
            {
                Console.WriteLine(path + " does not take that touch");
            }
            return target;
        }

        /// <summary>
        /// A null target sends nothing but still steps a frame unless step is false, so a command
        /// on a missing object advances time all the same.
        /// </summary>
        void Send<T>(GameObject target, Action<T, PointerEventData> call, bool step = true)
        {
            if (target != null)
            {
                var data = new PointerEventData { position = ReferenceEquals(target, pressed) ? pointer : ScreenPoint(target) };
                // As the engine's event system: the enabled handlers are picked before any runs (one may close the menu).
                foreach (T handler in target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList())
                {
                    call(handler, data);
                }
            }
            if (step)
            {
                EngineHost.Step();
            }
        }

        public void Click(string path) { Send<IPointerClickHandler>(Target<IPointerClickHandler>(path), (h, e) => h.OnPointerClick(e)); }

        public void Down(string path)
        {
            // pressed is replaced even when no target is found, so a failed Down also drops an
            // earlier press.
            pressed = Target<IPointerDownHandler>(path);
            pointer = pressed == null ? Vector2.zero : ScreenPoint(pressed);
            Send<IPointerDownHandler>(pressed, (h, e) => h.OnPointerDown(e));
        }

        public void Up(string path)
        {
            Send<IPointerUpHandler>(Target<IPointerUpHandler>(path), (h, e) => h.OnPointerUp(e));
            // Cleared after sending, so the up event still carries the pointer a drag moved; it is
            // cleared even when path names another object.
            pressed = null;
        }

        /// <summary>Presses the object at its top edge (unless already held), moves the pointer by dx, dy in five steps and keeps holding.</summary>
        public void Drag(string path, float dx, float dy)
        {
            GameObject target = Target<IDragHandler>(path);
            if (target == null)
            {
                return;
            }
            // A fresh press starts at the top edge with no frame step before the first move: a
            // 200-high element at y 150 is pressed at y 250, and drag 0 -100 moves by -20 five
            // times to end at y 150. No up is sent, so the hold lasts until an up command.
            if (!ReferenceEquals(target, pressed))
            {
                pressed = target;
                var rt = target.GetComponent<RectTransform>();
                pointer = ScreenPoint(target) + new Vector2(0, rt == null ? 0 : rt.sizeDelta.y / 2);
                Send<IPointerDownHandler>(target, (h, e) => h.OnPointerDown(e), false);
            }
            var delta = new Vector2(dx / 5, dy / 5);
            for (int i = 0; i < 5; i++)
            {
                pointer += delta;
                foreach (IDragHandler h in target.GetComponents<IDragHandler>())
                {
                    h.OnDrag(new PointerEventData { position = pointer, delta = delta });
                }
                EngineHost.Step();
            }
        }

        public void Slide(string path, float value)
        {
            // A missing or non-interactable slider is left alone, yet a frame still steps.
            Slider slider = Find(path)?.GetComponent<Slider>();
            if (slider != null && slider.interactable)
            {
                slider.value = value;
            }
            EngineHost.Step();
        }

        public void Toggle(string path)
        {
            Toggle toggle = Find(path)?.GetComponent<Toggle>();
            if (toggle != null && toggle.interactable)
            {
                toggle.isOn = !toggle.isOn;
            }
            EngineHost.Step();
        }

        public void Key(string name)
        {
            // Names match KeyCode members ignoring case, so "key escape" presses KeyCode.Escape;
            // an unknown name throws ArgumentException, which Execute reports as a bad command.
            EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), name, true));
            EngineHost.Step();
        }

        public void Pause(bool paused)
        {
            EngineHost.ApplicationPause(paused);
            EngineHost.Step();
        }

        /// <summary>Each active object that shows a text, then the objects that take a click.</summary>
        public string Look()
        {
            var sb = new StringBuilder();
            List<GameObject> active = EngineHost.Objects.Where(o => o.activeInHierarchy).ToList();
            foreach (GameObject go in active)
            {
                Text text = go.GetComponent<Text>();
                if (text != null && text.isActiveAndEnabled && text.text.Length > 0)
                {
                    sb.AppendLine(PathOf(go) + ": " + text.text);
                }
                Slider slider = go.GetComponent<Slider>();
                if (slider != null)
                {
                    sb.AppendLine(PathOf(go) + ": [slider " + slider.value.ToString(CultureInfo.InvariantCulture) + "]");
                }
                Toggle toggle = go.GetComponent<Toggle>();
                if (toggle != null)
                {
                    sb.AppendLine(PathOf(go) + ": [toggle " + (toggle.isOn ? "on" : "off") + "]");
                }
            }
            // Buttons are active objects with any event handler component, leaving out Selectables
            // that are not interactable.
            IEnumerable<string> buttons = active.Where(go => go.GetComponents<IEventSystemHandler>().Length > 0
                && (go.GetComponent<Selectable>() == null || go.GetComponent<Selectable>().interactable)).Select(PathOf);
            sb.AppendLine("buttons: " + string.Join(", ", buttons));
            return sb.ToString();
        }

        /// <summary>
        /// Invariant culture, so "0.5" parses the same everywhere; bad text throws FormatException.
        /// </summary>
        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>Runs one command line; false on quit.</summary>
        public bool Execute(string line)
        {
            // Null separators split on any whitespace; blank lines and lines starting with '#' do
            // nothing and keep the run going.
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return true;
            }
            try
            {
                switch (words[0])
                {
                    case "wait": Wait(Number(words[1])); break;
                    case "click": Click(words[1]); break;
                    case "down": Down(words[1]); break;
                    case "up": Up(words[1]); break;
                    case "drag": Drag(words[1], Number(words[2]), Number(words[3])); break;
                    case "slide": Slide(words[1], Number(words[2])); break;
                    case "toggle": Toggle(words[1]); break;
                    case "key": Key(words[1]); break;
                    case "pause": Pause(true); break;
                    case "resume": Pause(false); break;
                    case "look": Console.Write(Look()); break;
                    case "quit": return false;
                    default: Console.WriteLine("unknown command: " + words[0]); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                Console.WriteLine("bad command: " + line + " (" + e.Message + ")");
            }
            return true;
        }

        public void Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                // Each line is echoed before it runs; reading stops at the end of input or at
                // quit.
                Console.WriteLine("> " + line);
                if (!Execute(line))
                {
                    break;
                }
            }
        }
    }
}
