// Stand-in for the Unity engine's API (Transform, RectTransform): the object tree and positions.
// World position = parent's world position + parent's world scale times local position; the
// rotation is stored, not applied to children. Transform.Find gives the child of that name, else a
// new empty child, standing for the scene that is not written.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null)
                {
                    t = t.parentTransform;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                for (Transform t = parentTransform; t != null; t = t.parentTransform)
                {
                    s = Vector3.Scale(s, t.localScale);
                }
                return s;
            }
        }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null)
                {
                    return localPosition;
                }
                return parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition);
            }
            set
            {
                if (parentTransform == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 s = parentTransform.lossyScale;
                Vector3 d = value - parentTransform.position;
                localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public Quaternion rotation
        {
            // Unity's rotation is the world rotation, composed with every parent's; this stub gets
            // and sets the local rotation only.
            get { return localRotation; }
            set { localRotation = value; }
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            localRotation = relativeTo == Space.Self ? localRotation * Quaternion.Euler(eulers) : Quaternion.Euler(eulers) * localRotation;
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(gameObject);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else if (!gameObject.isAsset)
            {
                Engine.roots.Add(gameObject);
            }
            if (worldPositionStays)
            {
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
                position = world;
            }
            bool nowActive = gameObject.activeInHierarchy;
            if (gameObject.IsLive && wasActive != nowActive)
            {
                if (nowActive)
                {
                    Engine.Activate(gameObject);
                }
                else
                {
                    Engine.Deactivate(gameObject);
                }
            }
        }

        /// <summary>The child at that name or path ("a/b"); where the scene has none, a new empty child.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t.children)
                {
                    if (c.gameObject.name == part && !c.destroyed)
                    {
                        found = c;
                        break;
                    }
                }
                // Unity's Find returns null when a name is missing. Here the missing child is made
                // instead, so a misspelt path gives a new empty object rather than null.
                if (found == null)
                {
                    GameObject go = new GameObject(part, gameObject.isAsset);
                    go.transform.SetParent(t, false);
                    found = go.transform;
                }
                t = found;
            }
            return t;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        /// <summary>The rectangle in its own pixels, centred on its pivot.</summary>
        public Rect rect
        {
            // Unity's rect also depends on the anchors; this stub has none and takes sizeDelta as
            // the whole size.
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }

        /// <summary>
        /// The four corners in world space (bottom left, top left, top right, bottom right): the
        /// UI lies in the world's x-z plane, which the camera looks down on.
        /// </summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            Vector3 s = lossyScale;
            Vector3 p = position;
            corners[0] = p + new Vector3(r.xMin * s.x, 0f, r.yMin * s.z);
            corners[1] = p + new Vector3(r.xMin * s.x, 0f, r.yMax * s.z);
            corners[2] = p + new Vector3(r.xMax * s.x, 0f, r.yMax * s.z);
            corners[3] = p + new Vector3(r.xMax * s.x, 0f, r.yMin * s.z);
        }
    }
}
