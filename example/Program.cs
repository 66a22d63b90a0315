// The host: a console program that does what the Unity player does for this game: it starts the
// scene (GameplayMgr), steps the engine loop and feeds the player's input, read as commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Runs the game headless: it sets the save folder, starts the scene, and then turns each line
    /// of standard input into UI actions, each followed by stepped engine frames.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Each stepped frame advances the engine by this fixed time, so one second of game time is
        /// 30 steps.
        /// </summary>
        const float FrameTime = 1f / 30f;

        public static int Main(string[] args)
        {
            // With no argument the save folder is "save" under the working directory, made
            // absolute. It is set before GameplayMgr.S is first touched, so scene start-up already
            // sees that folder.
            Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "save");
            Directory.CreateDirectory(Application.persistentDataPath);
            // Touching the singleton creates the scene; one frame is then stepped so it starts
            // before the first command.
            var game = GameplayMgr.S;
            Step(1);
            string line;
            // Console.ReadLine returns null at end of input, which ends the loop; the engine is
            // then quit below.
            while ((line = Console.ReadLine()) != null)
            {
                // A failing command only prints its message and the loop goes on. For example,
                // "click Nope" prints "error: no object Nope", and a command missing its argument
                // prints an index error.
                try
                {
                    // Run returns false only for "quit", which has already called EngineLoop.Quit,
                    // so Main returns without calling it again.
                    if (!Run(line))
                        return 0;
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
            EngineLoop.Quit();
            return 0;
        }

        /// <summary>
        /// Runs one command; false once the game has quit.
        /// </summary>
        public static bool Run(string line)
        {
            line = line.Trim();
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Splitting with empty entries removed makes repeated spaces harmless. A blank line
            // gives zero words and falls into the "" case.
            switch (words.Length > 0 ? words[0] : string.Empty)
            {
                case "show":
                    Show();
                    break;
                case "click":
                    Button button = Find(words[1]).GetComponent<Button>();
                    // A hidden or non-interactable button is reported and not invoked, but a frame
                    // is still stepped below.
                    if (!button.gameObject.activeInHierarchy || !button.interactable)
                        Console.WriteLine("not clickable: " + words[1]);
                    else
                        button.onClick.Invoke();
                    Step(1);
                    break;
                case "toggle":
                    Toggle toggle = Find(words[1]).GetComponent<Toggle>();
                    // Unlike click, no active or interactable check is made here. In Unity UI,
                    // setting isOn to a new value raises onValueChanged.
                    toggle.isOn = !toggle.isOn;
                    Step(1);
                    break;
                case "type":
                    InputField input = Find(words[1]).GetComponent<InputField>();
                    // The text is everything after the path, with inner spaces kept. For example,
                    // "type Login/Name  Ann Lee" gives "Ann Lee".
                    string text = line.Substring(line.IndexOf(words[1]) + words[1].Length).Trim();
                    input.text = text;
                    // Setting text does not end editing, so onEndEdit is raised by hand with the
                    // same text.
                    input.onEndEdit.Invoke(text);
                    Step(1);
                    break;
                case "tap":
                    // X and Y are read with the invariant culture, so "tap 1.5 -2" works in any
                    // locale; z is always 0.
                    Input.FeedMouseDown(new Vector3(ParseFloat(words[1]), ParseFloat(words[2]), 0));
                    Step(1);
                    break;
                case "wait":
                    // Seconds are rounded up to whole frames. For example, "wait 1" steps 30
                    // frames, "wait 0.05" steps 2 (from 1.5), and "wait 0" steps none.
                    Step((int)Math.Ceiling(ParseFloat(words[1]) / FrameTime));
                    break;
                case "back":
                    // The fed Escape key is only seen once a frame is stepped.
                    Input.FeedKeyDown(KeyCode.Escape);
                    Step(1);
                    break;
                case "open":
                    // Each remaining word becomes an int when it parses as one and stays a string
                    // otherwise. For example, "open ArchivePanel 3 x" passes [3, "x"].
                    object[] panelArgs = words.Skip(2).Select(a => int.TryParse(a, out int n) ? (object)n : a).ToArray();
                    // Enum.Parse is case-sensitive and throws on an unknown name; Main prints that
                    // error.
                    UIMgr.S.OpenPanel((UIID)Enum.Parse(typeof(UIID), words[1]), panelArgs);
                    Step(1);
                    break;
                case "quit":
                    EngineLoop.Quit();
                    return false;
                case "":
                    break;
                default:
                    Console.WriteLine("commands: show, click PATH, toggle PATH, type PATH TEXT, tap X Y, wait SECONDS, back, open UIID [ARGS], quit");
                    break;
            }
            return true;
        }

        /// <summary>
        /// A frame count of zero or less steps nothing.
        /// </summary>
        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++)
                EngineLoop.Step(FrameTime);
        }

        static float ParseFloat(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// PATH is the panel's name, then the names of the objects below it, separated by '/'; a
        /// name that several siblings share takes its index among them, as in `Row[2]`.
        /// </summary>
        public static GameObject Find(string path)
        {
            // The first name is matched among UIMgr's direct children, and each later name among
            // the children of the previous match. For example, "ArchivePanel/Row[2]".
            string[] names = path.Split('/');
            Transform found = FindChild(UIMgr.S.transform, names[0]);
            // The search stops at the first name that matches nothing, and the null result is then
            // reported.
            for (int i = 1; i < names.Length && found != null; i++)
                found = FindChild(found, names[i]);
            if (found == null)
                throw new ArgumentException("no object " + path);
            return found.gameObject;
        }

        static Transform FindChild(Transform parent, string name)
        {
            // Only direct children are searched, and the first child whose ChildName matches wins.
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (ChildName(child) == name)
                    return child;
            }
            return null;
        }

        /// <summary>
        /// The child's name in a PATH: a panel without "(Clone)", and an index where siblings
        /// share the name.
        /// </summary>
        static string ChildName(Transform child)
        {
            // "(Clone)" is removed only from the returned name. Siblings are counted by their raw
            // names, so an index is added only when raw names match exactly.
            string name = child.name.Replace("(Clone)", string.Empty);
            Transform parent = child.parent;
            int index = 0, count = 0;
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform other = parent.GetChild(i);
                if (other.name == child.name)
                {
                    if (other == child)
                        index = count;
                    count++;
                }
            }
            // For example, three children all named "Row" give Row[0], Row[1] and Row[2], while a
            // lone "Row" stays plain.
            return count > 1 ? name + "[" + index + "]" : name;
        }

        /// <summary>
        /// Prints the open panels, the top one last, with the texts, buttons and values of their
        /// active parts; then the fish in the water, where a tap can reach them.
        /// </summary>
        static void Show()
        {
            Transform root = UIMgr.S.transform;
            for (int i = 0; i < root.childCount; i++)
            {
                Transform panel = root.GetChild(i);
                if (!panel.gameObject.activeInHierarchy)
                    continue;
                Console.WriteLine("[" + ChildName(panel) + "]");
                // Printed paths start at the panel's name, so they can be pasted straight into
                // click, toggle or type.
                ShowParts(panel, ChildName(panel));
            }
            foreach (var fish in FishMgr.S.Fishs)
            {
                // A fish is listed only while it is under water and has a model; its position is
                // printed with two decimals in the invariant culture.
                if (fish.isUnderWater && fish.modelCtrl.TrsModel != null)
                {
                    Vector3 p = fish.modelCtrl.TrsModel.position;
                    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "fish {0} at {1:0.00} {2:0.00}", fish.GetID(), p.x, p.y));
                }
            }
            Console.WriteLine("music " + AudioMgr.S.playingBg);
        }

        static void ShowParts(Transform parent, string path)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                // An inactive part hides its whole subtree from the listing.
                if (!child.gameObject.activeInHierarchy)
                    continue;
                string childPath = path + "/" + ChildName(child);
                string value = Describe(child);
                if (value != null)
                    Console.WriteLine("  " + childPath + " " + value);
                // Children are visited even when the part itself prints nothing, so plain
                // containers still show their contents.
                ShowParts(child, childPath);
            }
        }

        static string Describe(Transform t)
        {
            // The first matching component wins, in the order Button, Toggle, InputField, Slider,
            // Text. A button's label sits on a child and is printed as that child's own line.
            Button button = t.GetComponent<Button>();
            if (button != null)
                return button.interactable ? "[button]" : "[button, disabled]";
            Toggle toggle = t.GetComponent<Toggle>();
            if (toggle != null)
                return toggle.isOn ? "[toggle on]" : "[toggle off]";
            InputField input = t.GetComponent<InputField>();
            if (input != null)
                return "[input] \"" + input.text + "\"";
            Slider slider = t.GetComponent<Slider>();
            if (slider != null)
                return "[slider] " + slider.value.ToString("0.00", CultureInfo.InvariantCulture);
            Text text = t.GetComponent<Text>();
            // Empty texts are skipped, and newlines become spaces so each part stays on one output
            // line.
            if (text != null && !string.IsNullOrEmpty(text.text))
                return "\"" + text.text.Replace("\n", " ") + "\"";
            return null;
        }
    }
}
