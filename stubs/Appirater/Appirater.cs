// Stand-in for the Appirater rating plugin (the store's own rating prompt): there is no store
// here. Init takes the prompt's settings and logs that the prompt would be asked for.
namespace Appirater
{
    public static class Appirater
    {
        public static string appId { get; private set; }

        public static void Init(string id, int daysUntilPrompt, int usesUntilPrompt, int significantEventsUntilPrompt, int timeBeforeReminding, bool debug)
        {
            appId = id;
            UnityEngine.Debug.Log(string.Format("Appirater: rating prompt for {0} (days {1}, uses {2}, events {3}, remind {4})",
                id, daysUntilPrompt, usesUntilPrompt, significantEventsUntilPrompt, timeBeforeReminding));
        }
    }
}
