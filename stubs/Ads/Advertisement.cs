// Stand-in for the ad network SDK behind AdsScp: an ad service cannot be had here. No ad is ever
// ready, so every caller takes its no-ad path; only a test's own call (SetReady) makes one ready,
// to check the path where the reward follows the ad.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed, Skipped, Finished
    }

    public static class Advertisement
    {
        private static bool ready;

        /// <summary>The placements shown so far, in order.</summary>
        public static readonly List<string> shown = new List<string>();

        public static string gameId { get; private set; }

        /// <summary>For tests only: whether the network has an ad to show.</summary>
        public static void SetReady(bool value)
        {
            ready = value;
        }

        public static void Initialize(string id)
        {
            gameId = id;
        }

        public static bool IsReady(string placementId)
        {
            return ready && gameId != null;
        }

        /// <summary>Plays the ad to its end, when one is ready.</summary>
        public static void Show(string placementId, Action<ShowResult> resultCallback)
        {
            if (!IsReady(placementId))
            {
                resultCallback(ShowResult.Failed);
                return;
            }
            shown.Add(placementId);
            resultCallback(ShowResult.Finished);
        }

        public static bool ShowBanner(string placementId)
        {
            if (!IsReady(placementId))
            {
                return false;
            }
            shown.Add(placementId);
            return true;
        }
    }
}
