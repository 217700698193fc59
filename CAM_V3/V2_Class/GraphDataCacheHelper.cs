using CAMV2.Core.XMLRecord;
using CAMV2.Data.HardwareStructure;

namespace CAMV2.V2_Class
{
    /// <summary>Copies of the readings that the charts keep (the source is reused for the next update).</summary>
    public static class GraphDataCacheHelper
    {
        /// <summary>
        /// Null input returns null rather than an empty cache.
        /// </summary>
        public static GraphDataCache CloneGraphDataCache(MyComputer data)
        {
            if (data == null)
                return null;
            // All series come from one deep copy, so the cache shares no objects with data, which
            // the caller goes on filling.
            MyComputer copy = DeepCloneHelper.DeepClone(data);
            return new GraphDataCache
            {
                CPUs = copy.CPUs,
                GPUs = copy.GPUs,
                HDDs = copy.HDDs,
                Disks = copy.Disks,
                MainBoard = copy.MainBoard,
                RAM = copy.RAM,
                NetStatus = copy.NetStatus,
                LastUpdateTime = copy.LastUpdateTime,
            };
        }
    }
}
