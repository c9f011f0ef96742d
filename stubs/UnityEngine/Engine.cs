// Stand-in for the Unity engine's own loop (not part of Unity's API): the host and the tests step
// frames through it. Messages go in Unity's order: Awake and OnEnable when a script is added to an
// active object or its object becomes active, Start once before its first Update, Update every
// frame, OnDisable on deactivation, OnDestroy on destruction. A script's exception is logged and
// the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static string sceneToLoad;

        /// <summary>Builds the named scene's objects; set by the host. False for an unknown name.</summary>
        public static Func<string, bool> sceneBuilder;

        public static int frameCount { get; private set; }

        /// <summary>The roots of the running scene, in the order they were made.</summary>
        public static List<GameObject> Roots()
        {
            return roots.FindAll(g => !g.destroyed);
        }

        /// <summary>A prefab: an asset object outside the scene, whose scripts do not run until Instantiate clones it.</summary>
        public static GameObject CreateAsset(string name)
        {
            return new GameObject(name, true);
        }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject r in roots.ToArray())
            {
                Collect(r.transform, list);
            }
            return list;
        }

        private static void Collect(Transform t, List<GameObject> list)
        {
            if (t.destroyed)
            {
                return;
            }
            list.Add(t.gameObject);
            foreach (Transform c in t.children.ToArray())
            {
                Collect(c, list);
            }
        }

        private static MethodInfo Message(object target, string name)
        {
            Type type = target.GetType();
            Dictionary<string, MethodInfo> map;
            if (!messages.TryGetValue(type, out map))
            {
                map = new Dictionary<string, MethodInfo>();
                messages[type] = map;
            }
            MethodInfo m;
            if (!map.TryGetValue(name, out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                map[name] = m;
            }
            return m;
        }

        /// <summary>Sends a message (Awake, Start, Update, ...) to a script, logging what it throws.</summary>
        public static void Send(Behaviour b, string name)
        {
            MethodInfo m = Message(b, name);
            if (m == null)
            {
                return;
            }
            try
            {
                object result = m.Invoke(b, null);
                IEnumerator routine = result as IEnumerator;
                if (routine != null && b is MonoBehaviour)
                {
                    StartCoroutine((MonoBehaviour)b, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Awaken(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
        }

        internal static void Enable(Behaviour b)
        {
            if (!b.onEnableCalled && !b.destroyed)
            {
                b.onEnableCalled = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Send(b, "OnDisable");
            }
        }

        /// <summary>Awake and OnEnable for every script that has just become active under go.</summary>
        internal static void Activate(GameObject go)
        {
            if (!go.activeSelf || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && !b.destroyed && go.activeInHierarchy)
                {
                    Awaken(b);
                    if (b.isEnabled && go.activeInHierarchy)
                    {
                        Enable(b);
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        /// <summary>OnDisable for every script under go that was active; their coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    Disable(b);
                    if (b is MonoBehaviour)
                    {
                        StopCoroutines((MonoBehaviour)b, null, null);
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !toDestroy.Contains(obj))
            {
                toDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            // Given a Transform, this stub destroys its whole GameObject; Unity refuses to destroy
            // a Transform component and logs an error instead.
            if (go == null && obj is Transform)
            {
                go = ((Transform)obj).gameObject;
            }
            if (go != null)
            {
                DestroyTree(go);
                Transform t = go.transform;
                if (t.parentTransform != null)
                {
                    t.parentTransform.children.Remove(t);
                }
                roots.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                DestroyComponent(c);
            }
            go.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                Disable(b);
                if (b is MonoBehaviour)
                {
                    StopCoroutines((MonoBehaviour)b, null, null);
                }
                if (b.awoken)
                {
                    Send(b, "OnDestroy");
                }
            }
            c.destroyed = true;
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine which)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == (object)owner && (routine == null || co.routine == routine) && (which == null || co == which))
                {
                    co.done = true;
                }
            }
        }

        /// <summary>Runs a coroutine to its next yield and notes when it resumes.</summary>
        private static void Advance(Coroutine co)
        {
            co.waitFor = null;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (co.done)
                {
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.done = true;
                    }
                    continue;
                }
                object y = top.Current;
                WaitForSeconds wait = y as WaitForSeconds;
                IEnumerator nested = y as IEnumerator;
                Coroutine other = y as Coroutine;
                if (wait != null)
                {
                    co.resumeAt = Time.timeAsDouble + wait.seconds;
                    co.resumeFrame = frameCount + 1;
                    return;
                }
                if (nested != null)
                {
                    co.stack.Push(nested);
                    continue;
                }
                if (other != null)
                {
                    if (other.done)
                    {
                        continue;
                    }
                    co.waitFor = other;
                    return;
                }
                // Any other yielded value, null included, resumes on the next frame; a
                // WaitForEndOfFrame or WaitForFixedUpdate would also take this path, though Unity
                // resumes the first later in the same frame and the second after a physics step.
                co.resumeAt = 0;
                co.resumeFrame = frameCount + 1;
                return;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (co.waitFor != null && !co.waitFor.done)
                {
                    continue;
                }
                if (frameCount >= co.resumeFrame && Time.timeAsDouble + 1e-6 >= co.resumeAt)
                {
                    Advance(co);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Frames ----

        /// <summary>One frame of dt seconds: Start, Update, coroutines, LateUpdate, then the destroys and the scene load of the frame.</summary>
        public static void Step(float dt)
        {
            // Step sends no FixedUpdate or OnGUI and runs no physics step, both of which a Unity
            // frame would do.
            frameCount++;
            Time.Advance(dt);
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in AllSceneObjects())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        MonoBehaviour m = c as MonoBehaviour;
                        if (m != null && m.isEnabled)
                        {
                            scripts.Add(m);
                        }
                    }
                }
            }
            foreach (MonoBehaviour m in scripts)
            {
                if (!m.started && Running(m))
                {
                    m.started = true;
                    Send(m, "Start");
                }
            }
            foreach (MonoBehaviour m in scripts)
            {
                if (m.started && Running(m))
                {
                    Send(m, "Update");
                }
            }
            RunCoroutines();
            foreach (MonoBehaviour m in scripts)
            {
                if (m.started && Running(m))
                {
                    Send(m, "LateUpdate");
                }
            }
            foreach (Object o in toDestroy.ToArray())
            {
                DestroyNow(o);
            }
            toDestroy.Clear();
            Input.EndFrame();
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
            }
        }

        private static bool Running(MonoBehaviour m)
        {
            return !m.destroyed && m.isEnabled && m.gameObject.activeInHierarchy;
        }

        /// <summary>Steps frames of dt seconds until the given seconds of game time have passed.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0f; t < seconds - 1e-6f; t += dt)
            {
                Step(dt);
            }
        }

        internal static void RequestScene(string name)
        {
            sceneToLoad = name;
        }

        /// <summary>Destroys every scene object but the DontDestroyOnLoad ones and builds the named scene.</summary>
        public static bool LoadScene(string name)
        {
            foreach (GameObject go in roots.ToArray())
            {
                if (!go.dontDestroyOnLoad)
                {
                    DestroyNow(go);
                }
            }
            SceneManager.activeScene = new Scene(name);
            return sceneBuilder != null && sceneBuilder(name);
        }

        /// <summary>OnApplicationQuit to every script, as when the program ends.</summary>
        public static void Quit()
        {
            foreach (GameObject go in AllSceneObjects())
            {
                foreach (Component c in go.components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && b.awoken)
                    {
                        Send(b, "OnApplicationQuit");
                    }
                }
            }
        }

        /// <summary>Empties the scene and the clock: a fresh start, for tests.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
            {
                DestroyNow(go);
            }
            roots.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            sceneToLoad = null;
            frameCount = 0;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            // An original that is neither a GameObject nor a Component, such as a Material, throws
            // InvalidCastException in this stub, while Unity's Instantiate clones such assets as
            // well.
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(src, map);
            clone.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
            }
            clone.transform.SetParent(parent, false);
            if (position.HasValue)
            {
                clone.transform.position = position.Value;
            }
            if (rotation.HasValue)
            {
                clone.transform.rotation = rotation.Value;
            }
            if (clone.IsLive && clone.activeInHierarchy)
            {
                Activate(clone);
            }
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, true);
            go.tag = src.tag;
            go.layer = src.layer;
            if (!src.activeSelf)
            {
                go.SetActive(false);
            }
            map[src] = go;
            Transform st = src.transform;
            Transform t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localScale = st.localScale;
            t.localRotation = st.localRotation;
            ((RectTransform)t).sizeDelta = ((RectTransform)st).sizeDelta;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                if (c is Behaviour)
                {
                    ((Behaviour)copy).isEnabled = ((Behaviour)c).isEnabled;
                }
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parentTransform = t;
                t.children.Add(cc.transform);
            }
            go.isAsset = false;
            return go;
        }

        /// <summary>Copies a component's fields as Unity copies serialized ones: for the game's scripts the public ones, for the engine's own types all of their state.</summary>
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform)
            {
                return;
            }
            bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // For the game's scripts only public fields are copied; Unity copies what it
                    // serializes instead, so it also copies private fields marked [SerializeField]
                    // and skips public ones marked [NonSerialized].
                    if (!engineType && !f.IsPublic)
                    {
                        continue;
                    }
                    object v = f.GetValue(from);
                    Object o = v as Object;
                    Object mapped;
                    if (o != null && map.TryGetValue(o, out mapped))
                    {
                        v = mapped;
                    }
                    else if (v is Array)
                    {
                        v = ((Array)v).Clone();
                    }
                    // A List, or an instance of a plain [Serializable] class, is handed over as
                    // the same object and so is shared by original and clone, and Object
                    // references inside a cloned array still point at the original's objects;
                    // Unity copies these deeply and remaps references that point within the copied
                    // hierarchy.
                    f.SetValue(to, v);
                }
            }
        }
    }
}
