namespace AIScp
{
    /// <summary>
    /// Called when the game's scene is left. The game is saved to its file after every action and
    /// no board is kept between scenes, so there is no record to clear.
    /// </summary>
    public static class VirtualChessBoardRecord
    {
        public static void reset()
        {
        }
    }
}
