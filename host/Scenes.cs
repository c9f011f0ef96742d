// The scenes that are not written: each is a short method that puts the game's scripts on the
// objects where the scripts look for them, with the Inspector values they need. Plain objects and
// engine components come from the stand-in when the scripts look them up.
using System;
using System.Collections.Generic;
using AudioControl;
using Rate;
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
        {
            { "Home", HomeScene.Build },
            { "ArmyChess", ArmyChessScene.Build },
            { "Sudoku", SudokuScene.Build },
            { "CubeClear", CubeClearScene.Build },
        };

        public static IEnumerable<string> Names
        {
            get { return builders.Keys; }
        }

        public static bool Build(string name)
        {
            Action build;
            if (!builders.TryGetValue(name, out build))
            {
                return false;
            }
            build();
            return true;
        }

        /// <summary>The object at root/child/... (made where missing), in the scene or under a prefab when one is given.</summary>
        public static GameObject Object(string path, GameObject prefab = null)
        {
            string[] names = path.Split('/');
            Transform t = null;
            if (prefab != null)
            {
                t = prefab.transform;
            }
            else
            {
                foreach (GameObject root in Engine.Roots())
                {
                    if (root.name == names[0])
                    {
                        t = root.transform;
                    }
                }
                if (t == null)
                {
                    t = new GameObject(names[0]).transform;
                }
            }
            for (int i = prefab != null ? 0 : 1; i < names.Length; i++)
            {
                t = t.Find(names[i]);
            }
            return t.gameObject;
        }

        /// <summary>Puts a script on the object at path, with its Inspector values set before its Awake.</summary>
        public static T Add<T>(string path, Action<T> inspector = null, GameObject prefab = null) where T : MonoBehaviour
        {
            return Add(Object(path, prefab), inspector);
        }

        /// <summary>Puts a script on the given object, with its Inspector values set before its Awake.</summary>
        public static T Add<T>(GameObject go, Action<T> inspector = null) where T : MonoBehaviour
        {
            bool active = go.activeSelf;
            if (inspector != null && active)
            {
                go.SetActive(false);
            }
            T script = go.AddComponent<T>();
            if (inspector != null)
            {
                inspector(script);
                go.SetActive(active);
            }
            return script;
        }

        /// <summary>An inactive object: its scripts wake when the game shows it.</summary>
        public static GameObject Hidden(string path)
        {
            GameObject go = Object(path);
            go.SetActive(false);
            return go;
        }

        /// <summary>A prefab: an asset object outside the scene, whose scripts run only in its clones.</summary>
        public static GameObject Prefab(string name)
        {
            return Engine.CreateAsset(name);
        }

        /// <summary>The sound object that every scene has: it keeps the first of them across scenes.</summary>
        public static VoicePlayScp VoicePlay()
        {
            // A new object each time: the one kept from an earlier scene removes this copy itself.
            GameObject go = new GameObject("VoicePlay");
            go.tag = "VoicePlay";
            return Add<VoicePlayScp>(go, v =>
            {
                v.acTouch = Clip("touch");
                v.acArmyChessGameBegin = Clip("armychess_begin");
                v.acArmyChessGameWin = Clip("armychess_win");
                v.acArmyChessGameDraw = Clip("armychess_draw");
                v.acArmyChessGameLose = Clip("armychess_lose");
                v.acArmyChessPieceMove = Clip("armychess_move");
                v.acArmyChessPieceAttack = Clip("armychess_attack");
                v.acArmyChessPieceAttackZhadan = Clip("armychess_attack_zhadan");
                v.acArmyChessPieceAttackJunqi = Clip("armychess_attack_junqi");
                v.acCubeClearLose = Clip("cubeclear_lose");
                v.acCubeClearPlace = Clip("cubeclear_place");
                v.acCubeClearClear = Clip("cubeclear_clear");
            });
        }

        /// <summary>The rate panel that follows a game's end, with its like, comment and confirm panels.</summary>
        public static void CanvasRate()
        {
            Add<CanvasRateScp>("CanvasRate");
            Add<LikeButtonScp>("CanvasRate/LikeImage/LikeButton");
            Add<SkipButtonScp>("CanvasRate/LikeImage/SkipButton");
            Add<CommentButtonScp>("CanvasRate/LikeImage/CommentButton");
            Add<CommentSureButtonScp>("CanvasRate/CommentImage/CommentSureButton");
            Add<CommentConfirmButtonScp>("CanvasRate/CommentConfirmImage/CommentConfirmButton");
        }

        /// <summary>A sound under Resources/Audio.</summary>
        public static AudioClip Clip(string name)
        {
            return Resources.Load<AudioClip>("Audio/" + name);
        }

        /// <summary>The main camera: orthographic, looking down from above, tagged MainCamera.</summary>
        public static Camera MainCamera(string name, float size)
        {
            GameObject go = Object(name);
            go.tag = "MainCamera";
            go.transform.position = new Vector3(0f, 10f, 0f);
            Camera cam = go.GetComponent<Camera>();
            cam.orthographicSize = size;
            return cam;
        }
    }
}
