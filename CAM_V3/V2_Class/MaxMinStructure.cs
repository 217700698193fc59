namespace CAMV2.V2_Class
{
    /// <summary>Highest and lowest readings per component over one period.</summary>
    public class MaxMinStructure
    {
        /// <summary>
        /// Arrays and objects start null, so callers must create every entry before use.
        /// </summary>
        public NeedLoadAndTemperature[] Cpu;
        public NeedLoadAndTemperature[] Gpu;
        public MaxMinDouble[] HddHeat;
        public MaxMinDouble[] DiskLoad;
        public MaxMinDouble RamLoad;
        public MaxMinInt NetDownload;
        public MaxMinInt NetUpload;
        public MaxMinInt[] FanRPM;
    }
}
