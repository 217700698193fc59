namespace CAMV2.V2_Class
{
    /// <summary>Process-wide switches of the client: report broadcasting, load testing, dispatcher queue limit, GPU maker.</summary>
    public static class ContextGlobalHelper
    {
        /// <summary>The local hub raises Report, BoardcastNotification and BoardcastTuningSettings each second while true.</summary>
        public static bool Report = true;

        /// <summary>Load test: the reports are sped up and carry a random CPU load.</summary>
        public static bool LoadTesting = false;
        /// <summary>
        /// Paired with LoadTesting. The default is 1000.
        /// </summary>
        public static int LoadingTestTimeInterval = 1000;

        /// <summary>Pending dispatcher operations; reports wait while it is over the limit and DispatcherQueueAbout is set.</summary>
        public static int DispatcherQueue = 0;
        /// <summary>
        /// Off by default, so the queue limit does not hold reports back until some code sets this.
        /// </summary>
        public static bool DispatcherQueueAbout = false;
        /// <summary>
        /// Compared with DispatcherQueue; 100 pending operations by default.
        /// </summary>
        public static int DispatcherQueueLimit = 100;

        /// <summary>"NVIDIA" or "AMD", set by the dashboard from the first GPU.</summary>
        public static string GPUType = string.Empty;
    }
}
