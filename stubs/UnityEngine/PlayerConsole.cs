// Stand-in for the Unity player's input and screen: the console commands of the host (ui, world,
// click, tap, wait, key, ads, pause, resume, guide, quit) and the text it prints for the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using HedgehogTeam.EasyTouch;
using Qarth;
using Spine.Unity;
using TMPro;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Player
    {
        private static GameObject s_StartObject;

        public static TextWriter Output = Console.Out;

        /// <summary>
        /// Args: --data DIR (default ./save), --seed N, --config key=value (repeatable). Reads one
        /// command a line until quit or the end of input, then quits the app (which saves).
        /// </summary>
        public static int RunConsole(Type startScript, string[] args, TextReader input, TextWriter output)
        {
            Output = output;
            string data = "save";
            int seed = 0;
            List<string> config = new List<string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data")
                {
                    data = args[i + 1];
                }
                else if (args[i] == "--seed")
                {
                    seed = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--config")
                {
                    config.Add(args[i + 1]);
                }
            }
            Start(startScript, data, seed, config.ToArray());
            string line;
            while ((line = input.ReadLine()) != null && Execute(line))
            {
            }
            Quit();
            return 0;
        }

        /// <summary>
        /// Starts a fresh game; config entries ("key=value") override the remote-config settings.
        /// </summary>
        public static GameObject Start(Type startScript, string dataPath, int seed, params string[] config)
        {
            Reset();
            foreach (string entry in config)
            {
                int split = entry.IndexOf('=');
                ABTestMgr_CHS.Override(entry.Substring(0, split), entry.Substring(split + 1));
            }
            s_StartObject = Boot(startScript, dataPath, seed);
            return s_StartObject;
        }

        /// <summary>
        /// Runs one command; false once the command is quit.
        /// </summary>
        public static bool Execute(string line)
        {
            string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return true;
            }
            string arg = parts.Length > 1 ? parts[1].Trim() : null;
            float seconds;
            KeyCode key;
            // Game time moves only when a command runs frames. After ui, world or ads the game
            // stands still until the next such command, unlike a running Unity player.
            switch (parts[0])
            {
                case "ui":
                    PrintUI();
                    break;
                case "world":
                    PrintWorld();
                    break;
                case "click":
                    Click(arg);
                    break;
                case "tap":
                    Tap(arg);
                    break;
                case "wait":
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        Print("error: wait takes a number of seconds");
                        break;
                    }
                    Wait(seconds);
                    break;
                case "key":
                    if (!Enum.TryParse(arg, out key))
                    {
                        Print("error: unknown key " + arg);
                        break;
                    }
                    Input.Press(key);
                    Frame();
                    break;
                case "ads":
                    AdsMgrExtend.s_Ready = arg != "off";
                    Print("ads " + (AdsMgrExtend.s_Ready ? "on" : "off"));
                    break;
                case "pause":
                    Pause(true);
                    break;
                case "resume":
                    Pause(false);
                    break;
                case "guide":
                    Guard(() => GuideRunner.Run(arg));
                    Frame();
                    break;
                case "quit":
                    return false;
                default:
                    Print("error: unknown command " + parts[0]);
                    break;
            }
            return true;
        }

        internal static void Print(string text)
        {
            Output.WriteLine(text);
        }

        private static void Click(string path)
        {
            GameObject go = Find(path);
            Button button = go == null ? null : go.GetComponent<Button>();
            if (go == null || !IsShown(go.transform))
            {
                Print("error: no shown object at " + path);
            }
            else if (button == null || !button.interactable)
            {
                Print("error: " + path + " is not a button that can be pressed");
            }
            else
            {
                // onClick is invoked directly. Unlike a real press in Unity, nothing checks
                // whether the Button component is enabled, whether a CanvasGroup or another
                // graphic above would block the touch, and no pointer events reach other handlers
                // on the object.
                Guard(button.onClick.Invoke);
                Frame();
            }
        }

        /// <summary>
        /// One touch: over nothing, over a UI object, or over a world object, which a raycast
        /// then hits.
        /// </summary>
        private static void Tap(string path)
        {
            GameObject target = path == null ? null : Find(path);
            if (path != null && (target == null || !IsShown(target.transform)))
            {
                Print("error: no shown object at " + path);
                return;
            }
            bool overUI = target != null && IsUI(target.transform);
            // Every tap lands at the screen center whatever the target. What it hits is decided by
            // m_OverUI and s_TapTarget, not by position as a real touch would be.
            Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Gesture gesture = new Gesture { position = center, startPosition = center, m_OverUI = overUI };
            Physics.s_TapTarget = overUI || target == null ? null : target.transform;
            Guard(() => EasyTouch.Tap(gesture));
            Physics.s_TapTarget = null;
            Frame();
        }

        /// <summary>
        /// Active, and not shrunk to nothing by a zero scale on it or above it.
        /// </summary>
        private static bool IsShown(Transform t)
        {
            // Only activity and the x and y scale count here. Z scale, CanvasGroup alpha, masks
            // and positions off screen are not considered.
            return t.gameObject.activeInHierarchy && IsUnscaled(t);
        }

        private static bool IsUnscaled(Transform t)
        {
            return t == null || (t.localScale.x != 0f && t.localScale.y != 0f && IsUnscaled(t.parent));
        }

        private static bool IsUI(Transform t)
        {
            return t != null && (t.GetComponent<Canvas>() != null || IsUI(t.parent));
        }

        /// <summary>
        /// Object names joined by '/', from a top-level object or one of its children (a panel
        /// under the UI root, a world object under the start object); "name#i" picks one of
        /// siblings that share a name. Otherwise the last match wins.
        /// </summary>
        internal static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string[] names = path.Split('/');
            GameObject found = null;
            foreach (GameObject root in SceneObjects())
            {
                if (root.transform.parent != null)
                {
                    continue;
                }
                GameObject match = root.name == names[0] ? Descend(root, names, 1) : Descend(root, names, 0);
                if (match != null)
                {
                    found = match;
                }
            }
            return found;
        }

        private static GameObject Descend(GameObject from, string[] names, int index)
        {
            if (index == names.Length)
            {
                return from;
            }
            GameObject match = null;
            foreach (Transform child in from.transform.m_Children)
            {
                GameObject below = PathName(child) == names[index] || child.name == names[index] ? Descend(child.gameObject, names, index + 1) : null;
                if (below != null)
                {
                    match = below;
                }
            }
            return match;
        }

        /// <summary>
        /// The name, with "#i" (its number among them from 0) where siblings share it.
        /// </summary>
        private static string PathName(Transform t)
        {
            if (t.parent == null)
            {
                return t.name;
            }
            int index = 0;
            int count = 0;
            foreach (Transform sibling in t.parent.m_Children)
            {
                if (sibling.name == t.name)
                {
                    if (sibling == t)
                    {
                        index = count;
                    }
                    count++;
                }
            }
            return count > 1 ? t.name + "#" + index : t.name;
        }

        private static void PrintUI()
        {
            foreach (GameObject root in SceneObjects())
            {
                if (root.transform.parent == null && root.GetComponent<Canvas>() != null)
                {
                    foreach (Transform panel in root.transform.m_Children.ToArray())
                    {
                        PrintUI(panel.gameObject, panel.name);
                    }
                }
            }
        }

        private static void PrintUI(GameObject go, string path)
        {
            if (!IsShown(go.transform))
            {
                return;
            }
            StringBuilder line = new StringBuilder();
            foreach (Component component in go.m_Components)
            {
                Behaviour behaviour = component as Behaviour;
                if (behaviour == null || !behaviour.enabled)
                {
                    continue;
                }
                if (component is Text && ((Text)component).text.Length > 0)
                {
                    line.Append(" \"" + ((Text)component).text + "\"");
                }
                else if (component is TextMeshProUGUI && ((TextMeshProUGUI)component).text.Length > 0)
                {
                    line.Append(" \"" + ((TextMeshProUGUI)component).text + "\"");
                }
                else if (component is Image)
                {
                    Image image = (Image)component;
                    if (image.sprite != null)
                    {
                        line.Append(" [" + image.sprite.name + "]");
                    }
                    if (image.fillAmount < 1f)
                    {
                        line.Append(" fill=" + image.fillAmount.ToString("F2", CultureInfo.InvariantCulture));
                    }
                }
                else if (component is Button)
                {
                    line.Append(((Button)component).interactable ? " (button)" : " (button, off)");
                }
                else if (component is SkeletonGraphic)
                {
                    string clip = ((SkeletonGraphic)component).AnimationState.Current(0);
                    if (clip != null)
                    {
                        line.Append(" <" + clip + ">");
                    }
                }
            }
            if (line.Length > 0)
            {
                Print(path + line);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                PrintUI(child.gameObject, path + "/" + PathName(child));
            }
        }

        private static void PrintWorld()
        {
            if (s_StartObject != null)
            {
                foreach (Transform child in s_StartObject.transform.m_Children.ToArray())
                {
                    PrintWorld(child, PathName(child));
                }
            }
        }

        private static void PrintWorld(Transform t, string path)
        {
            if (t.gameObject.activeInHierarchy)
            {
                Print(path + " " + t.position);
                foreach (Transform child in t.m_Children.ToArray())
                {
                    PrintWorld(child, path + "/" + PathName(child));
                }
            }
        }
    }
}
