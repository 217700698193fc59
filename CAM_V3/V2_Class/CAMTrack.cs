namespace CAMV2.V2_Class
{
    /// <summary>A record of tracked actions.</summary>
    public class CAMTrack
    {
        /// <summary>Indexes into CAMTrackerHelper.AllSpendAction.</summary>
        public enum Actions
        {
            /// <summary>
            /// Must equal the SettingsPage position, 19, in AllSpendAction.
            /// </summary>
            Settings = 19
        }
    }
}
