using Microsoft.WindowsAzure.Storage.Table;

namespace CAMV2.V2_Class
{
    /// <summary>Tracking record of an offline user (cloud table row).</summary>
    public class OfflineTrackerEntity : TableEntity
    {
        /// <summary>
        /// Public get/set properties become table columns next to the inherited keys.
        /// </summary>
        public string ClientID { get; set; }
        public string CAMVersion { get; set; }
    }
}
