namespace Velterel.Service
{
    // No analytics backend is here: the session start and every event are written to the log.
    public class AnalyticsService : IAnalyticsService
    {
        private const string LogPrefix = "ANALYTICS | ";

        public void Init()
        {
            ProfilerUtils.Log(LogPrefix + "session started", 0, ProfilerUtils.ProfilingGroupes.Other);
        }

        public static void Log(string eventName, string parameter = "", string value = "")
        {
            ProfilerUtils.Log(LogPrefix + eventName + " | " + parameter + " | " + value, 0, ProfilerUtils.ProfilingGroupes.Other);
        }
    }
}
