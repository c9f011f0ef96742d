// The ArmyChess scene: the board with the pieces' and arrows' prefabs, the canvas with its menu,
// rules, statistics, transform wheel, game-over and undo objects, the rating canvas, the camera and
// the sound object.
using ArmyChess;
using home;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class ArmyChessScene
    {
        public static void Build()
        {
            // The app's entry, for a start straight into this scene: the prefs and the statistics.
            Scenes.Add<AppEntryScp>("AppEntry");
            Scenes.VoicePlay();
            Scenes.MainCamera("Main Camera", 9.6f);
            Scenes.Add<MainCameraScp>("Main Camera");

            // A piece lies flat on the board; its outline is shown when it is picked.
            GameObject piece = Scenes.Prefab("Piece");
            piece.transform.localScale = new Vector3(1f, 0.1f, 1f);
            piece.AddComponent<PieceScp>();
            Scenes.Object("Outline", piece).SetActive(false);
            GameObject pieceInUI = Scenes.Prefab("PieceInUI");
            pieceInUI.transform.localScale = new Vector3(1f, 0.1f, 0.5f);
            pieceInUI.AddComponent<PieceInUIScp>();
            Scenes.Object("Outline", pieceInUI).SetActive(false);
            GameObject arrow = Scenes.Prefab("Arrow");
            arrow.AddComponent<ArrowScp>();

            // The canvas's children start in this order: the menu before its button, which hides it,
            // and everything before the board, which opens the rules page in its Start.
            Scenes.Add<CanvasScp>("Canvas");
            Scenes.Add<MenuImageScp>("Canvas/MenuImage");
            Scenes.Add<MenuRuleButtonScp>("Canvas/MenuImage/MenuRuleButton");
            Scenes.Add<MenuStatButtonScp>("Canvas/MenuImage/MenuStatButton");
            Scenes.Add<MenuStartOverButtonScp>("Canvas/MenuImage/MenuStartOverButton");
            Scenes.Add<MenuReturnButtonScp>("Canvas/MenuImage/MenuReturnButton");
            Scenes.Add<MenuSureButtonScp>("Canvas/MenuImage/MenuSureButton");
            Scenes.Add<MenuRuleSureButtonScp>("Canvas/MenuImage/MenuRuleImage/MenuRuleSureButton");
            Scenes.Add<MenuRule2ImageScp>("Canvas/MenuImage/MenuRule2Image");
            Text("Canvas/MenuImage/MenuRule2Image/MenuRule2SpecialText", "特色：");
            Text("Canvas/MenuImage/MenuRule2Image/MenuRule2InfoText", "提示：");
            Text("Canvas/MenuImage/MenuRule2Image/MenuRule2CommonText", "规则：");
            Text("Canvas/MenuImage/MenuRule2Image/MenuRule2ScoreBestText", "最佳：");
            Text("Canvas/MenuImage/MenuRule2Image/MenuRule2ScoreText", "战绩：");
            Scenes.Add<MenuRule2SureButtonScp>("Canvas/MenuImage/MenuRule2Image/MenuRule2SureButton");
            Scenes.Add<MenuStatImageScp>("Canvas/MenuImage/MenuStatImage");
            Scenes.Add<MenuStatCampScp>("Canvas/MenuImage/MenuStatImage/MenuStatCampRed");
            Scenes.Add<MenuStatCampScp>("Canvas/MenuImage/MenuStatImage/MenuStatCampBlue");
            Scenes.Add<MenuStatSureButtonScp>("Canvas/MenuImage/MenuStatImage/MenuStatSureButton");
            Scenes.Add<MenuButtonScp>("Canvas/MenuButton");

            // The wheel lays its pieces out from its size, the one-to-one view from its width.
            Scenes.Add<WheelImageScp>("Canvas/BianshenImage/WheelImage", w => w.piecePrefab = pieceInUI.transform);
            Scenes.Object("Canvas/BianshenImage/WheelImage").GetComponent<RectTransform>().sizeDelta = new Vector2(4f, 4f);
            Scenes.Add<OneToOneImageScp>("Canvas/BianshenImage/OneToOneImage", o => o.piecePrefab = piece.transform);
            Scenes.Object("Canvas/BianshenImage/OneToOneImage").GetComponent<RectTransform>().sizeDelta = new Vector2(4f, 2f);
            Scenes.Add<BianshenSureButtonScp>("Canvas/BianshenImage/BianshenSureButton");
            Scenes.Add<BianshenReturnButtonScp>("Canvas/BianshenImage/BianshenReturnButton");
            Scenes.Add<BianshenImageScp>("Canvas/BianshenImage");

            Scenes.Add<GameOverSureButtonScp>("Canvas/GameOverImage/GameOverSureButton");
            Scenes.Add<GameOverReturnButtonScp>("Canvas/GameOverImage/GameOverReturnButton");
            Scenes.Add<UndoButtonScp>("Canvas/UndoButton");

            Scenes.Object("ChessBoard").tag = "ChessBoard";
            Scenes.Add<ChessBoardScp>("ChessBoard", c =>
            {
                c.piecePrefab = piece.transform;
                c.arrowPrefab = arrow.transform;
            });
            Scenes.CanvasRate();
        }

        /// <summary>The text that a Text shows before the scripts add to it.</summary>
        private static void Text(string path, string text)
        {
            Scenes.Object(path).GetComponent<Text>().text = text;
        }
    }
}
