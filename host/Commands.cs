// The host's commands (click, choose, tap, swipe, wait, show, quit), shared by the program and
// the tests, which step frames without waiting for real time.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Each command that acts on the scene (click, choose, tap, swipe) ends by running at least one
    /// frame through wait, so a following show already sees what the game's scripts did in
    /// response.
    /// </summary>
    public static class Commands
    {
        /// <summary>Runs frames for that many seconds: real time in the program, at once in tests.</summary>
        public static Action<float> wait = seconds => Engine.Run(seconds);

        /// <summary>
        /// One frame at 60 frames a second, about 0.0167 s. Click, Choose and Swipe wait this long
        /// so the scene advances by exactly one frame after each input.
        /// </summary>
        private static float Frame
        {
            get { return 1f / 60f; }
        }

        /// <summary>Runs one command line; false for quit.</summary>
        public static bool Execute(string line, TextWriter output)
        {
            // Trim and the dropped empty entries make extra spaces harmless: "tap  90   410" gives
            // three parts. A blank or all-space line gives none and is ignored without output or
            // flush.
            string[] p = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0)
            {
                return true;
            }
            // A missing argument raises IndexOutOfRangeException ("tap 90" reads p[2]), and a
            // non-number raises FormatException. An absent path raises ArgumentException from
            // Require. These are reported as usage and the session goes on; any other exception
            // leaves Execute.
            try
            {
                switch (p[0])
                {
                    case "click":
                        Click(p[1]);
                        break;
                    case "choose":
                        // The option index goes through int.Parse, which uses the current culture,
                        // unlike the invariant parse in F.
                        Choose(p[1], int.Parse(p[2]));
                        break;
                    case "tap":
                        Tap(F(p[1]), F(p[2]));
                        break;
                    case "swipe":
                        Swipe(F(p[1]), F(p[2]), F(p[3]), F(p[4]));
                        break;
                    case "wait":
                        wait(F(p[1]));
                        break;
                    case "show":
                        // Without a path, every active root is printed.
                        output.Write(Show(p.Length > 1 ? p[1] : null));
                        break;
                    case "quit":
                        // Quit returns before the flush below, so nothing is written for it.
                        return false;
                    default:
                        output.WriteLine("unknown command: " + p[0]);
                        break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                output.WriteLine("usage: " + e.Message);
            }
            // Flushing after each command lets a reader of the output see each reply as soon as
            // its command is done.
            output.Flush();
            return true;
        }

        private static float F(string s)
        {
            // Invariant culture makes "0.5" parse the same on any machine locale; "0,5" fails with
            // FormatException.
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>The scene object at root/child/... by names (active ones first), or null.</summary>
        public static GameObject Find(string path)
        {
            // Names match exactly at each level. Where siblings share a name, the first active one
            // wins; if none is active, the first one seen is kept.
            string[] names = path.Split('/');
            GameObject found = null;
            foreach (GameObject root in Engine.Roots())
            {
                if (root.name == names[0] && (found == null || (!found.activeInHierarchy && root.activeInHierarchy)))
                {
                    found = root;
                }
            }
            // The walk stops at the first name with no match and returns null, so "Canvas/Nope/X"
            // ends after Canvas.
            for (int i = 1; i < names.Length && found != null; i++)
            {
                GameObject next = null;
                foreach (Transform child in found.transform)
                {
                    if (child.gameObject.name == names[i] && (next == null || (!next.activeInHierarchy && child.gameObject.activeInHierarchy)))
                    {
                        next = child.gameObject;
                    }
                }
                found = next;
            }
            return found;
        }

        /// <summary>
        /// This turns a missing object into ArgumentException, which Execute reports as usage.
        /// </summary>
        private static GameObject Require(string path)
        {
            GameObject go = Find(path);
            if (go == null)
            {
                throw new ArgumentException("no object at " + path);
            }
            return go;
        }

        /// <summary>The button at path is pressed, unless it is inactive, disabled or not interactable: the Click() of the game's scripts on it runs.</summary>
        public static void Click(string path)
        {
            GameObject go = Require(path);
            Button button = go.GetComponent<Button>();
            // A hidden, disabled or non-interactable button is ignored entirely. Not even a frame
            // is run.
            if (!go.activeInHierarchy || !button.enabled || !button.interactable)
            {
                return;
            }
            // Every enabled script on the object that has a public parameterless Click gets it
            // called, in component order. Scripts from the engine's own assembly are skipped, so
            // only the game's handlers run.
            foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
            {
                MethodInfo click = script.GetType().GetMethod("Click", Type.EmptyTypes);
                if (script.GetType().Assembly != typeof(Engine).Assembly && click != null && script.enabled)
                {
                    Invoke(script, click, null);
                }
            }
            wait(Frame);
        }

        /// <summary>Option n of the Dropdown at path is picked and its handlers run.</summary>
        public static void Choose(string path, int n)
        {
            GameObject go = Require(path);
            Dropdown dropdown = go.GetComponent<Dropdown>();
            // Unlike Click, this sets the value without checking whether the object is active or
            // interactable.
            dropdown.value = n;
            foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
            {
                // Any public method with exactly one Dropdown parameter is called, whatever its
                // name and whether or not its script is enabled.
                foreach (MethodInfo m in script.GetType().GetMethods())
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType == typeof(Dropdown) && script.GetType().Assembly != typeof(Engine).Assembly)
                    {
                        Invoke(script, m, new object[] { dropdown });
                    }
                }
            }
            wait(Frame);
        }

        /// <summary>
        /// Reflection wraps a handler's exception in TargetInvocationException. Only its inner
        /// exception is logged, so one failing handler does not stop the others on the object or
        /// the command.
        /// </summary>
        private static void Invoke(MonoBehaviour script, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>A touch at screen pixel (x, y): down one frame, up the next.</summary>
        public static void Tap(float x, float y)
        {
            // A tap is a swipe of zero length and takes two frames.
            Swipe(x, y, x, y);
        }

        /// <summary>Pressed at one point, released at the other.</summary>
        public static void Swipe(float x1, float y1, float x2, float y2)
        {
            // The press and the release are one frame apart, so the game sees the touch go down in
            // one frame and up in the next. There are no frames in between, so the move from (x1,
            // y1) to (x2, y2) shows only at release.
            Input.Press(x1, y1);
            wait(Frame);
            Input.Release(x2, y2);
            wait(Frame);
        }

        /// <summary>The active objects under path (all roots when null) as an indented tree.</summary>
        public static string Show(string path)
        {
            StringBuilder sb = new StringBuilder();
            if (path == null)
            {
                foreach (GameObject root in Engine.Roots())
                {
                    Show(root, 0, sb);
                }
            }
            else
            {
                Show(Require(path), 0, sb);
            }
            return sb.ToString();
        }

        private static void Show(GameObject go, int depth, StringBuilder sb)
        {
            // An inactive object is skipped together with its whole subtree.
            if (!go.activeInHierarchy)
            {
                return;
            }
            sb.Append(' ', depth * 2).Append(go.name);
            // With a main camera, each line carries the object's screen position rounded to whole
            // pixels. These are the coordinates that tap and swipe take.
            Camera cam = Camera.main;
            if (cam != null)
            {
                Vector3 s = cam.WorldToScreenPoint(go.transform.position);
                sb.Append(" @").Append(Mathf.RoundToInt(s.x)).Append(',').Append(Mathf.RoundToInt(s.y));
            }
            foreach (Component c in go.GetComponents<Component>())
            {
                string what = Describe(c);
                if (what != null)
                {
                    sb.Append(' ').Append(what);
                    // A graphic faded to nothing shows nothing.
                    if (c is Graphic && ((Graphic)c).color.a == 0f)
                    {
                        sb.Append(" clear");
                    }
                }
            }
            sb.AppendLine();
            foreach (Transform child in go.transform)
            {
                Show(child.gameObject, depth + 1, sb);
            }
        }

        /// <summary>
        /// The checks run in order and the first match wins. Text, images and buttons are tested
        /// before the general MonoBehaviour case, because UI components are MonoBehaviours too.
        /// </summary>
        private static string Describe(Component c)
        {
            if (c is Text)
            {
                return "text=\"" + ((Text)c).text + "\"";
            }
            if (c is RawImage)
            {
                Texture t = ((RawImage)c).texture;
                return "texture=" + (t == null ? "none" : t.name);
            }
            if (c is Image)
            {
                Sprite s = ((Image)c).sprite;
                return "sprite=" + (s == null ? "none" : s.name);
            }
            if (c is SpriteRenderer)
            {
                Sprite s = ((SpriteRenderer)c).sprite;
                return "sprite=" + (s == null ? "none" : s.name);
            }
            if (c is Button)
            {
                return "interactable=" + ((Button)c).interactable;
            }
            if (c is MeshRenderer)
            {
                Texture t = ((MeshRenderer)c).material.mainTexture;
                // A mesh without a texture adds nothing to the line.
                return t == null ? null : "texture=" + t.name;
            }
            if (c is MonoBehaviour)
            {
                // Any other script is shown by its type name. Components like Transform give null
                // and are left out.
                return "[" + c.GetType().Name + "]";
            }
            return null;
        }
    }
}
