using System;
using System.Collections.Generic;
using CAMV2.Data.HardwareStructure;

namespace CAMV2.Core
{
    /// <summary>
    /// Peak readings since the core started, tracked on every update of the loop.
    /// </summary>
    public static class PeekTrackContext
    {
        /// <summary>
        /// This holds the highest value seen for each reading name. The dictionary is also the lock
        /// taken in Track.
        /// </summary>
        public static Dictionary<string, double> Peaks { get; } = new Dictionary<string, double>();

        public static void Track(MyComputer data)
        {
            if (data == null) return;
            lock (Peaks)
            {
                // All CPUs feed one "CPU Temperature" and one "CPU Load" entry, so each is the
                // highest over every CPU, not per CPU.
                if (data.CPUs != null)
                    foreach (var cpu in data.CPUs)
                    {
                        Set("CPU Temperature", cpu.Temperature);
                        Set("CPU Load", cpu.Load);
                    }
                if (data.GPUs != null)
                    foreach (var gpu in data.GPUs)
                    {
                        Set("GPU Temperature", gpu.Temperature);
                        Set("GPU Load", gpu.CoreLoad);
                    }
                if (data.RAM != null) Set("RAM Load", data.RAM.Load);
            }
        }

        private static void Set(string name, double value)
        {
            double peak;
            // The first value for a name is stored as it is, even zero. After that, only a higher
            // value replaces it.
            if (!Peaks.TryGetValue(name, out peak) || value > peak) Peaks[name] = value;
        }
    }
}
