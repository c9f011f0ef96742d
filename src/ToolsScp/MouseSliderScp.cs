using UnityEngine;

namespace ToolsScp
{
    /// <summary>
    /// Tells a slide from a tap by the press and release points on the screen.
    /// </summary>
    public static class MouseSliderScp
    {
        public enum SlideDirection
        {
            NONE, LEFT, RIGHT
        }

        // A horizontal move shorter than this share of the screen width is a tap.
        private const float slideRatio = 0.1f;

        public static SlideDirection GetSlideDirection(Vector2 down, Vector2 up)
        {
            float dx = up.x - down.x;
            float dy = up.y - down.y;
            if (Mathf.Abs(dx) < Screen.width * slideRatio || Mathf.Abs(dx) < Mathf.Abs(dy))
            {
                return SlideDirection.NONE;
            }
            return dx < 0 ? SlideDirection.LEFT : SlideDirection.RIGHT;
        }
    }
}
