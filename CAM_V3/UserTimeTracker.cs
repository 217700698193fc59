namespace CAMV2
{
    /// <summary>Time the user spends on pages.</summary>
    public class UserTimeTracker
    {
        /// <summary>Indexes into CAMTrackerHelper.AllSpendAction.</summary>
        public enum TimeType
        {
            /// <summary>
            /// Must equal the MiniCamMode position, 7, in AllSpendAction.
            /// </summary>
            HomePageMinCAMTime = 7
        }
    }
}
