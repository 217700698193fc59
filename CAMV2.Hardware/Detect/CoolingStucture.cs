using System.Collections.Generic;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;

namespace CAMV2.Hardware.Detect
{
    /// <summary>
    /// Cooling setting of one fan or pump channel.
    /// </summary>
    public class CoolingStucture
    {
        public string Name { get; set; }
        /// <summary>
        /// 0 is manual speed, 1 and 2 are the built-in curves, and 3 and up select
        /// CustomProfile[Mode - 3] (see GridControl.GetSpeedPercent).
        /// </summary>
        public int Mode { get; set; }
        /// <summary>
        /// 1 follows the GPU temperature when a GPU exists; any other value follows the CPU.
        /// </summary>
        public int SpeedChangeWith { get; set; }
        public int ManualSpeed { get; set; }
        public List<CustomProfileList> CustomProfile { get; set; }
    }

    /// <summary>
    /// Custom fan curve of the old (V2) setting files.
    /// </summary>
    public class V2CustomFan
    {
        public string Name { get; set; }
        public byte[] SpeedTempCurve { get; set; }
    }
}
