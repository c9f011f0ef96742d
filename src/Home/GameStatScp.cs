using System.Collections.Generic;
using UnityEngine.Analytics;

namespace home
{
    /// <summary>
    /// Analytics hook: each game start is sent to the analytics service as an event.
    /// </summary>
    public static class GameStatScp
    {
        public static void StatGameClick(GameStarterScp.GAMEMODE gameMode)
        {
            Analytics.CustomEvent("game_click", new Dictionary<string, object> { { "game_mode", gameMode.ToString() } });
        }
    }
}
