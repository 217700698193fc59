namespace CAMV2.V2_Class
{
    /// <summary>Tracked actions of the user.</summary>
    public class CAMTracker
    {
        /// <summary>Indexes into CAMTrackerHelper.AllSpendAction.</summary>
        public enum ActionIndex
        {
            /// <summary>
            /// In AllSpendAction, 20 is CoolingTab and 23 is KarkenCoolingEdit.
            /// </summary>
            CoolingPage = 20,
            CoolingCustom = 23
        }
    }
}
