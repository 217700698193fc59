/*
 * Plain settable record of CPU overclocking limits: an enable flag, a default core ratio with its
 * range, and the reference clock range.
 */
using Newtonsoft.Json;

namespace CAMV2.Hardware.Detect
{
    public class CpuOverlockData
    {
        public bool IsEnable { get; set; }

        public double CoreRatioDefault { get; set; }

        public double CoreRatioMin { get; set; }

        public double CoreRatioMax { get; set; }

        public double ReferenceClockMin { get; set; }

        public double ReferenceClockMax { get; set; }
    }
}
