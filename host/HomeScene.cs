// The Home scene: the app's entry, the sound object and its switch, and one button for each army
// chess and CubeClear mode plus one for Sudoku.
using home;
using Home;
using UnityEngine;

namespace Host
{
    public static class HomeScene
    {
        public static void Build()
        {
            Scenes.MainCamera("Main Camera", 9.6f);
            Scenes.Add<AppEntryScp>("AppEntry");
            Scenes.VoicePlay();
            Scenes.Add<VoiceSwitchScp>("Canvas/VoiceSwitch");
            GameStarterScp.GAMEMODE[] modes =
            {
                GameStarterScp.GAMEMODE.JUNQI_JINGDIANFANQI, GameStarterScp.GAMEMODE.JUNQI_ZHADANFANQI,
                GameStarterScp.GAMEMODE.JUNQI_BAIBIANFANQI, GameStarterScp.GAMEMODE.JUNQI_RANGZIFANQI,
                GameStarterScp.GAMEMODE.CUBECLEAR_BAIBIAN, GameStarterScp.GAMEMODE.CUBECLEAR_LIUBIAN,
                GameStarterScp.GAMEMODE.CUBECLEAR_BAOSHI, GameStarterScp.GAMEMODE.CUBECLEAR_XIAOMIEFANGKUAI,
                GameStarterScp.GAMEMODE.SUDOKU_MEIRITIAOZHAN,
            };
            for (int i = 0; i < modes.Length; i++)
            {
                GameStarterScp.GAMEMODE mode = modes[i];
                GameStarterScp button = Scenes.Add<GameStarterScp>("Canvas/Modes/" + mode, b => b.gameMode = mode);
                button.transform.localPosition = new Vector3(0f, 0f, 6f - 1.5f * i);
            }
        }
    }
}
