// Stand-in for the analytics service that GameStatScp reports to: there is no service here, so
// each event is written to the log and kept in a list.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static readonly List<string> events = new List<string>();

        public static void CustomEvent(string eventName, IDictionary<string, object> eventData)
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, object> item in eventData)
            {
                parts.Add(item.Key + "=" + item.Value);
            }
            string line = eventName + " " + string.Join(",", parts.ToArray());
            events.Add(line);
            Debug.Log("Analytics: " + line);
        }
    }
}
