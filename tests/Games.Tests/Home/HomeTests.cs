/*
 * Checks the home scene end to end. Each test either loads the scene through the base class, which
 * also runs its first half second of frames, or calls the static language, statistics, ad or slide
 * helpers directly. Loaded scenes are driven by clicking objects at their hierarchy paths. The
 * checks read back player prefs, components, the active scene or the helpers' results. The base
 * class clears the data folder and resets the engine before each test, so anything saved only
 * lasts within one test.
 */
using System.Collections.Generic;
using System.Reflection;
using Ads;
using home;
using Host;
using Language;
using ToolsScp;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Games.Tests.Home
{
    public class HomeTests : SceneTest
    {
        [Fact]
        public void StartWritesThePrefsAndShowsTheModesInTheSavedLanguage()
        {
            Load("Home");
            Assert.Equal("Home", PlayerPrefs.GetString("home_scene"));
            Assert.Equal("True", PlayerPrefs.GetString("audio_switch"));
            Assert.Equal("RECT", PlayerPrefs.GetString("screen_scale"));
            Assert.Equal(LanguageBase.GetLanguage().ToString(), PlayerPrefs.GetString("language_type"));

            // Saved before the second load, so the new scene's start reads Chinese when it fills
            // the mode labels.
            LanguageBase.SaveLanguage(LanguageBase.LanguageType.CH);
            Load("Home");
            Assert.Equal("经典翻棋", Find<Text>("Canvas/Modes/JUNQI_JINGDIANFANQI/Text").text);
        }

        [Fact]
        public void ChoosingAModeLoadsItsGameInThatMode()
        {
            Load("Home");
            // One click stores both the game and the full mode name, here CUBECLEAR_LIUBIAN giving
            // CUBECLEAR, and switches to the CubeClear scene.
            Commands.Click("Canvas/Modes/CUBECLEAR_LIUBIAN");
            Assert.Equal("CUBECLEAR", PlayerPrefs.GetString("game"));
            Assert.Equal("CUBECLEAR_LIUBIAN", PlayerPrefs.GetString("game_mode"));
            Assert.Equal("CubeClear", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void VoiceSwitchFlipsTheIconAndTheVolume()
        {
            Load("Home");
            // Both components are fetched once before clicking, so the asserts look at the same
            // objects the switch changes.
            AudioSource source = Find<AudioSource>("VoicePlay");
            Image icon = Find<Image>("Canvas/VoiceSwitch");
            // The first click mutes: the icon swaps to the 01 sprite and the volume drops to 0.
            // The second click restores both.
            Commands.Click("Canvas/VoiceSwitch");
            Assert.Equal("anniushenyin01", icon.sprite.name);
            Assert.Equal(0f, source.volume);
            Commands.Click("Canvas/VoiceSwitch");
            Assert.Equal("anniushenyin", icon.sprite.name);
            Assert.Equal(1f, source.volume);
        }

        [Fact]
        public void TextsAreFormattedWithTheirArgumentsInEachLanguage()
        {
            GameObject go = new GameObject("SudokuBoard");
            Transform text = go.transform.Find("Timer");
            LanguageBase.SaveLanguage(LanguageBase.LanguageType.EN);
            // The arguments 3 and 7 are padded to two digits. The language is read on each call,
            // so the same key gives the Chinese text after the save below, without reloading.
            text.SetLanguage_Text("ON_1", 3, 7);
            Assert.Equal("Time 03:07", text.GetComponent<Text>().text);
            LanguageBase.SaveLanguage(LanguageBase.LanguageType.CH);
            text.SetLanguage_Text("ON_1", 3, 7);
            Assert.Equal("用时 03:07", text.GetComponent<Text>().text);
        }

        [Fact]
        public void StatisticsAreKeptAcrossRunsAndALossEndsTheStreak()
        {
            Load("Home");
            GameStarterScp.GAMEMODE mode = GameStarterScp.GAMEMODE.JUNQI_RANGZIFANQI;
            // Starting values are read first, so the later checks stay relative to whatever was
            // already stored.
            int wins = StatisticScp.GetWin(mode);
            StatisticScp.RecordLose(mode);
            int best = StatisticScp.GetWinStreak(mode);
            StatisticScp.RecordWin(mode);
            StatisticScp.RecordWin(mode);
            StatisticScp.RecordLose(mode);
            // A loss resets the current streak to 0 in the encoded text.
            Assert.Contains(mode + "_WINSTREAKNOW:0", StatisticScp.Encode());
            StatisticScp.RecordWin(mode);
            StatisticScp.RecordDraw(mode);
            // A draw also ends the streak of one started by the win before it.
            Assert.Contains(mode + "_WINSTREAKNOW:0", StatisticScp.Encode());
            // The win after the loss starts a new streak of one, so the best stays at two.
            Assert.Equal(System.Math.Max(best, 2), StatisticScp.GetWinStreak(mode));

            // A new run starts with nothing in memory and reads what was saved.
            ((Dictionary<string, int>)typeof(StatisticScp).GetField("stat", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            Load("Home");
            // Three wins were recorded, so the count read back after the in-memory dictionary is
            // cleared shows they were written out when recorded.
            Assert.Equal(wins + 3, StatisticScp.GetWin(mode));
        }

        [Fact]
        public void RewardAdsRefillWithoutAnAdAndCallBackAfterOne()
        {
            Load("Home");
            int finished = 0;
            Advertisement.SetReady(false);
            // With no ad ready, the call returns false and the callback does not run.
            Assert.False(AdsScp.ShowVideoRewardAds(AdsScp.AdsVideoRewardType.UNDO, GameStarterScp.GAMEMODE.JUNQI_ZHADANFANQI, () => finished++));
            Assert.Equal(0, finished);
            // A reward type that has no placement for the mode is no ad either.
            Advertisement.SetReady(true);
            Assert.False(AdsScp.ShowVideoRewardAds(AdsScp.AdsVideoRewardType.UNDO, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_DASHI, () => finished++));
            // Once an ad is ready, the call returns true, and the counter is already 1 at the next
            // assert, so the callback runs while the ad is shown.
            Assert.True(AdsScp.ShowVideoRewardAds(AdsScp.AdsVideoRewardType.UNDO, GameStarterScp.GAMEMODE.JUNQI_ZHADANFANQI, () => finished++));
            Advertisement.SetReady(false);
            Assert.Equal(1, finished);
            // The last shown placement is the one for this mode's reward.
            Assert.Equal("vedio_reward_junqi_zhadan", Advertisement.shown[Advertisement.shown.Count - 1]);
            // The reward ad counts as the last video, so the next interstitial waits.
            Assert.False(AdsScp.CanShowVideoAds());
        }

        [Fact]
        public void AHorizontalMovePastTheThresholdIsASlideAndAnythingElseATap()
        {
            // Moves of 500 pixels that are mostly horizontal are slides either way. A 20-pixel
            // move and a mostly vertical one of 1000 pixels both count as taps.
            Assert.Equal(MouseSliderScp.SlideDirection.LEFT, MouseSliderScp.GetSlideDirection(new Vector2(800, 900), new Vector2(300, 950)));
            Assert.Equal(MouseSliderScp.SlideDirection.RIGHT, MouseSliderScp.GetSlideDirection(new Vector2(300, 900), new Vector2(800, 900)));
            Assert.Equal(MouseSliderScp.SlideDirection.NONE, MouseSliderScp.GetSlideDirection(new Vector2(500, 900), new Vector2(520, 905)));
            Assert.Equal(MouseSliderScp.SlideDirection.NONE, MouseSliderScp.GetSlideDirection(new Vector2(500, 400), new Vector2(700, 1400)));
        }
    }
}
