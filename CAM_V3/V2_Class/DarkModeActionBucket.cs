using System;

namespace CAMV2.V2_Class
{
    /// <summary>Actions run when dark mode is switched.</summary>
    public static class DarkModeActionBucket
    {
        /// <summary>
        /// One bucket for all callers. The owner is passed through as given.
        /// </summary>
        private static readonly ActionBucket _bucket = new ActionBucket();

        public static void PushAction(object owner, Action action)
        {
            _bucket.PushAction(owner, action);
        }

        public static void Run()
        {
            _bucket.Run();
        }
    }
}
