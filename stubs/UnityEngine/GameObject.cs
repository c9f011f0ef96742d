// Stand-in for the Unity engine's API (GameObject): the object tree of a scene, its components
// and the lookups the scripts make. GameObject.Find stands for the scene that is not written: it
// gives the active object of that name, else an inactive one, else a new empty one.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        private bool active = true;
        private readonly Transform tr;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        /// <summary>A new object with these components; its transform is already a RectTransform.</summary>
        public GameObject(string name, params Type[] types) : this(name, false)
        {
            foreach (Type type in types)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            tr = new RectTransform();
            tr.gameObject = this;
            components.Add(tr);
            if (!asset)
            {
                Engine.roots.Add(this);
            }
        }

        public Transform transform
        {
            get { return tr; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parent)
                {
                    if (!t.gameObject.active)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>True while the object is part of the running scene (not a prefab asset, not destroyed).</summary>
        internal bool IsLive
        {
            get { return !destroyed && !tr.root.gameObject.isAsset; }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (IsLive && was != now)
            {
                if (now)
                {
                    Engine.Activate(this);
                }
                else
                {
                    Engine.Deactivate(this);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Behaviour b = c as Behaviour;
            if (b != null && IsLive && activeInHierarchy)
            {
                Engine.Awaken(b);
                if (b.enabled)
                {
                    Engine.Enable(b);
                }
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            // The engine's own component types are there when asked for, as if placed in the
            // editor; the game's scripts never are.
            if (type.Assembly == typeof(GameObject).Assembly && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                return AddComponent(type);
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        /// <summary>The active scene object of that name, else an inactive one, else a new empty one.</summary>
        public static GameObject Find(string name)
        {
            GameObject inactive = null;
            foreach (GameObject go in Engine.AllSceneObjects())
            {
                if (go.name == name)
                {
                    if (go.activeInHierarchy)
                    {
                        return go;
                    }
                    if (inactive == null)
                    {
                        inactive = go;
                    }
                }
            }
            return inactive ?? new GameObject(name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.AllSceneObjects())
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }
    }
}
