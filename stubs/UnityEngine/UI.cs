// Stand-in for the Unity engine's UI API (UnityEngine.UI): the components hold their state as set;
// there is no drawing. The host's `show` reads what they hold.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class Slider : Selectable
    {
        public float maxValue = 1f;
        /// <summary>
        /// A plain field here. Unity's Slider clamps value between its minimum and maxValue and
        /// raises onValueChanged; this stub does neither.
        /// </summary>
        public float value;
    }

    public class Dropdown : Selectable
    {
        public int value;
        public List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();

        public void ClearOptions()
        {
            options.Clear();
        }

        public void AddOptions(List<string> names)
        {
            foreach (string n in names)
            {
                options.Add(new Dropdown.OptionData(n));
            }
        }

        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }
    }

    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;

        public RectOffset()
        {
        }

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing;
        public RectOffset padding = new RectOffset();
    }
}
