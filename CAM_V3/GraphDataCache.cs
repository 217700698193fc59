using System;
using CAMV2.Data.HardwareStructure;

namespace CAMV2
{
    /// <summary>The hardware readings of one update that the charts draw from.</summary>
    public class GraphDataCache
    {
        public CPU[] CPUs { get; set; }
        public GPU[] GPUs { get; set; }
        public HDD[] HDDs { get; set; }
        public Disk[] Disks { get; set; }
        public MainBoard MainBoard { get; set; }
        public RAM RAM { get; set; }
        public Network NetStatus { get; set; }
        /// <summary>
        /// Time of the update that these readings belong to.
        /// </summary>
        public DateTime LastUpdateTime { get; set; }
    }
}
