// Stand-in for UnityEngine (Unity engine): EngineHost, which runs the scene frame by frame and drives it from text commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 0.02f;

        // Stand-ins clear their static state here.
        public static event Action ResetHooks;

        private static readonly Dictionary<Type, MemberInfo> s_TextMembers = new Dictionary<Type, MemberInfo>();

        // True once Quit ran (the "quit" command or Application.Quit); the host stops reading then.
        public static bool HasQuit { get; private set; }

        // Destroys every scene object (OnDisable/OnDestroy run), clears time, input and caches, then runs ResetHooks.
        public static void Reset()
        {
            foreach (GameObject go in Scene.Roots())
            {
                if (go)
                {
                    Scene.DestroyNow(go);
                }
            }
            Scene.Clear();
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            ViewLoader.Reset();
            LayerMask.Reset();
            PlayerPrefs.Reset();
            HasQuit = false;
            ResetHooks?.Invoke();
        }

        // A new empty scene with a "Main Camera" (tag MainCamera) where Unity puts it; PlayerPrefs read from disk.
        public static void Boot()
        {
            Reset();
            PlayerPrefs.Load();
            var camera = new GameObject("Main Camera", typeof(Camera));
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 1f, -10f);
        }

        public static void RunFrame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            Scene.RunStarts();
            if (Time.timeScale > 0f)
            {
                Time.s_InFixedStep = true;
                Scene.RunPhase("FixedUpdate");
                Time.s_InFixedStep = false;
            }
            Scene.RunPhase("Update");
            Scene.ResumeCoroutines(false);
            Scene.RunPhase("LateUpdate");
            Scene.ResumeCoroutines(true);
            Scene.RunPendingDestroys();
        }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !HasQuit; i++)
            {
                RunFrame();
            }
        }

        // A press at the screen centre in the next frame, released in the frame after.
        public static void Tap()
        {
            Input.Tap();
        }

        public static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
        }

        // Pointer down on every component of the top-most active, interactable Button or Toggle (or other click
        // handler) with that name, or with that path below its panel (see Label); the given seconds of game time;
        // then pointer up and click.
        public static bool Hold(string name, float seconds)
        {
            GameObject target = Find(name, IsClickable);
            if (target == null)
            {
                return false;
            }
            var data = new PointerEventData(null);
            Send<IPointerDownHandler>(target, down => down.OnPointerDown(data));
            RunSeconds(seconds);
            Send<IPointerUpHandler>(target, up => up.OnPointerUp(data));
            Send<IPointerClickHandler>(target, click => click.OnPointerClick(data));
            return true;
        }

        // A hold of no time: pointer down, up and click.
        public static bool Click(string name)
        {
            return Hold(name, 0f);
        }

        // Puts the text into the top-most active, interactable InputField with that name or path, as typing does.
        public static bool Type(string name, string text)
        {
            GameObject target = Find(name, go => go.GetComponent<InputField>() is InputField field && field.isActiveAndEnabled && field.interactable);
            if (target == null)
            {
                return false;
            }
            target.GetComponent<InputField>().text = text;
            return true;
        }

        // The first object in UiFirstOrder with that name or path that is usable. Every behaviour made before has had
        // its Start, as in the engine, where nothing can be touched before it has been drawn once.
        private static GameObject Find(string name, Func<GameObject, bool> usable)
        {
            Scene.RunStarts();
            foreach (GameObject go in UiFirstOrder())
            {
                if ((go.name == name || Label(go) == name || Label(go).EndsWith("/" + name)) && go.activeInHierarchy && usable(go))
                {
                    return go;
                }
            }
            return null;
        }

        private static void Send<T>(GameObject target, Action<T> handle)
        {
            foreach (Component c in target.m_Components.ToArray())
            {
                if (c is T handler && Receives(c))
                {
                    Handle(() => handle(handler));
                }
            }
        }

        // The names from below the object's panel (a child of a root canvas) down to the object, joined by '/';
        // a name its siblings share gets its place among them, as "Item(Clone)[2]".
        private static string Label(GameObject go)
        {
            string label = Step(go.transform);
            for (Transform t = go.transform.m_Parent; t != null && t.m_Parent != null && t.m_Parent.GetComponent<Canvas>() == null; t = t.m_Parent)
            {
                label = Step(t) + "/" + label;
            }
            return label;
        }

        private static string Step(Transform t)
        {
            if (t.m_Parent == null)
            {
                return t.name;
            }
            int same = 0;
            int index = 0;
            foreach (Transform sibling in t.m_Parent.m_Children)
            {
                if (sibling == t)
                {
                    index = same;
                }
                if (sibling.name == t.name)
                {
                    same++;
                }
            }
            return same > 1 ? t.name + "[" + index + "]" : t.name;
        }

        private static bool IsClickable(GameObject go)
        {
            foreach (Component c in go.m_Components)
            {
                if (c is Selectable s ? (s is Button || s is Toggle) && s.isActiveAndEnabled && s.interactable
                    : c is IPointerClickHandler && Receives(c))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool Receives(Component c)
        {
            return !(c is Behaviour b) || b.isActiveAndEnabled;
        }

        private static void Handle(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // The root canvases' children from the last sibling (top-most) to the first, then every other object.
        private static List<GameObject> UiFirstOrder()
        {
            var order = new List<GameObject>();
            foreach (GameObject canvas in RootCanvases())
            {
                for (int i = canvas.transform.m_Children.Count - 1; i >= 0; i--)
                {
                    AddTopFirst(canvas.transform.m_Children[i], order);
                }
            }
            var listed = new HashSet<GameObject>(order);
            foreach (GameObject go in Scene.Objects)
            {
                if (!go.m_Destroyed && !listed.Contains(go))
                {
                    order.Add(go);
                }
            }
            return order;
        }

        private static void AddTopFirst(Transform t, List<GameObject> order)
        {
            order.Add(t.gameObject);
            for (int i = t.m_Children.Count - 1; i >= 0; i--)
            {
                AddTopFirst(t.m_Children[i], order);
            }
        }

        // Active canvases with no canvas above them, highest sorting order first (the later made first on a tie).
        private static List<GameObject> RootCanvases()
        {
            var roots = new List<GameObject>();
            foreach (GameObject go in Scene.Objects)
            {
                Transform parent = go.transform.m_Parent;
                if (!go.m_Destroyed && go.activeInHierarchy && go.GetComponent<Canvas>() != null
                    && (parent == null || parent.gameObject.GetComponentInParent<Canvas>() == null))
                {
                    roots.Insert(0, go);
                }
            }
            return roots.OrderByDescending(go => go.GetComponent<Canvas>().sortingOrder).ToList();
        }

        // Open panels (active UI children of the root canvases, top-most first) with their active texts, buttons,
        // toggles and input fields, then the active root objects that have no canvas, each with its prefab instances.
        public static string DescribeScreen()
        {
            var sb = new StringBuilder();
            foreach (GameObject canvas in RootCanvases())
            {
                for (int i = canvas.transform.m_Children.Count - 1; i >= 0; i--)
                {
                    GameObject panel = canvas.transform.m_Children[i].gameObject;
                    if (panel.activeInHierarchy && panel.transform is RectTransform)
                    {
                        sb.Append('[').Append(panel.name).Append("]\n");
                        DescribeItems(panel.transform, sb);
                    }
                }
            }
            var world = new List<string>();
            foreach (GameObject go in Scene.Roots())
            {
                if (go.activeInHierarchy && go.GetComponent<Canvas>() == null)
                {
                    var placed = new List<string>();
                    AddInstances(go.transform, placed);
                    world.Add(placed.Count == 0 ? go.name : go.name + " (" + string.Join(", ", placed) + ")");
                }
            }
            sb.Append("world: ").Append(string.Join(", ", world));
            return sb.ToString();
        }

        // The active prefab instances (named "...(Clone)") placed below the object, not those inside them.
        private static void AddInstances(Transform t, List<string> placed)
        {
            foreach (Transform child in t.m_Children)
            {
                if (!child.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (child.name.EndsWith("(Clone)", StringComparison.Ordinal))
                {
                    placed.Add(child.name);
                }
                else
                {
                    AddInstances(child, placed);
                }
            }
        }

        private static void DescribeItems(Transform t, StringBuilder sb)
        {
            GameObject go = t.gameObject;
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components)
            {
                if (!Receives(c))
                {
                    continue;
                }
                if (c is Toggle toggle)
                {
                    sb.Append("  toggle ").Append(Label(go)).Append(": ").Append(toggle.isOn ? "on" : "off").Append('\n');
                }
                else if (c is Button button)
                {
                    sb.Append("  button ").Append(Label(go)).Append(button.interactable ? "" : " (disabled)").Append('\n');
                }
                else if (c is InputField input)
                {
                    sb.Append("  input ").Append(Label(go)).Append(": ").Append(input.text).Append('\n');
                }
                else if (TextOf(c) is string text && text.Length > 0)
                {
                    sb.Append("  text ").Append(Label(go)).Append(": ").Append(text.Replace("\r", "").Replace("\n", "\\n")).Append('\n');
                }
            }
            foreach (Transform child in t.m_Children)
            {
                DescribeItems(child, sb);
            }
        }

        // Any component with a public string "text" (Text, TextMeshProUGUI...).
        private static string TextOf(Component c)
        {
            Type type = c.GetType();
            if (!s_TextMembers.TryGetValue(type, out MemberInfo member))
            {
                member = (MemberInfo)type.GetProperty("text", BindingFlags.Instance | BindingFlags.Public) ?? type.GetField("text", BindingFlags.Instance | BindingFlags.Public);
                s_TextMembers[type] = member;
            }
            object value = member is PropertyInfo p ? p.GetValue(c) : member is FieldInfo f ? f.GetValue(c) : null;
            return value as string;
        }

        // OnApplicationPause(true), OnApplicationFocus(false) and OnApplicationQuit to every behaviour; PlayerPrefs saved.
        public static void Quit()
        {
            foreach (string message in new[] { "OnApplicationPause", "OnApplicationFocus", "OnApplicationQuit" })
            {
                foreach (MonoBehaviour mb in Scene.Behaviours.ToArray())
                {
                    if (!mb.m_Destroyed)
                    {
                        Scene.SendMessage(mb, message, message == "OnApplicationPause", true);
                    }
                }
            }
            PlayerPrefs.Save();
            HasQuit = true;
        }

        // "wait S" | "tap" | "click NAME" | "hold NAME S" | "type NAME TEXT" | "key K" | "screen" | "quit"; returns the text to print ("" for none).
        public static string Execute(string line)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (command)
            {
                case "":
                    return "";
                case "wait":
                    if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                    {
                        return "bad wait: " + argument;
                    }
                    RunSeconds(seconds);
                    return "";
                case "tap":
                    Tap();
                    RunFrame();
                    return "";
                case "click":
                    if (!Click(argument))
                    {
                        return "no such button: " + argument;
                    }
                    RunFrame();
                    return "";
                case "hold":
                    int last = argument.LastIndexOf(' ');
                    if (last < 0 || !float.TryParse(argument.Substring(last + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float held))
                    {
                        return "bad hold: " + argument;
                    }
                    string button = argument.Substring(0, last).Trim();
                    if (!Hold(button, held))
                    {
                        return "no such button: " + button;
                    }
                    RunFrame();
                    return "";
                case "type":
                    int gap = argument.IndexOf(' ');
                    string field = gap < 0 ? argument : argument.Substring(0, gap);
                    if (!Type(field, gap < 0 ? "" : argument.Substring(gap + 1)))
                    {
                        return "no such input: " + field;
                    }
                    RunFrame();
                    return "";
                case "key":
                    if (!Enum.TryParse(argument, true, out KeyCode key))
                    {
                        return "no such key: " + argument;
                    }
                    PressKey(key);
                    RunFrame();
                    return "";
                case "screen":
                    return DescribeScreen();
                case "quit":
                    Quit();
                    return "";
                default:
                    return "unknown command: " + line;
            }
        }
    }
}
