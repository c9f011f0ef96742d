namespace ToolsScp
{
    /// <summary>
    /// Maps lengths between the design picture and the screen; scale is screen pixels per picture
    /// pixel.
    /// </summary>
    public static class SpaceMap
    {
        public static float Picture2Screen(float v, float scale)
        {
            return v * scale;
        }

        public static float Screen2Picture(float v, float scale)
        {
            return v / scale;
        }
    }
}
