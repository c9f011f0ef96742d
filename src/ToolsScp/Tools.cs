using System;
using UnityEngine;

namespace ToolsScp
{
    public static class Tools
    {
        private static readonly DateTime epoch = new DateTime(1970, 1, 1);

        /// <summary>
        /// Seconds from 1970-01-01 on the date's own clock, with no time zone applied, so that
        /// GetDateTime gives back the same date. No engine calls: worker threads use it.
        /// </summary>
        public static int GetTimeStamp(DateTime dt)
        {
            return (int)(dt - epoch).TotalSeconds;
        }

        public static DateTime GetDateTime(int timeStamp)
        {
            return epoch.AddSeconds(timeStamp);
        }

        public static void SetRectTransformSize(RectTransform rt, Vector2 size)
        {
            rt.sizeDelta = size;
        }
    }
}
