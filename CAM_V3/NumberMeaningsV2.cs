namespace CAMV2
{
    /// <summary>
    /// Codes are unique only within each group: components (CPU to FPS, 0 to 6), readings (Heat 0,
    /// Load 1) and time spans (MIN 0 to Week 3). So 1 means GPU, Load or Hour, depending on which
    /// group a value is read against.
    /// </summary>
    public class NumberMeaningsV2
    {
        /// <summary>
        ///讀取線條的數值代表 CPU
        /// </summary>
        public const int CPU = 0;
        /// <summary>
        ///讀取線條的數值代表 GPU
        /// </summary>
        public const int GPU = 1;
        /// <summary>
        ///讀取線條的數值代表 Mainboard
        /// </summary>
        public const int Mainboard = 2;
        /// <summary>
        ///讀取線條的數值代表 RAM
        /// </summary>
        public const int RAM = 3;
        /// <summary>
        ///讀取線條的數值代表 NET
        /// </summary>
        public const int NET = 5;
        /// <summary>
        ///讀取線條的數值代表 FPS
        /// </summary>
        public const int FPS = 6;
        /// <summary>
        ///讀取線條的數值代表 HDD
        /// </summary>
        public const int HDD = 4;
        /// <summary>
        ///讀取線條的數值代表 Load
        /// </summary>
        public const int Load = 1;
        /// <summary>
        ///讀取線條的數值代表 Heat
        /// </summary>
        public const int Heat = 0;
        /// <summary>
        ///讀取線條的數值代表 MIN
        /// </summary>
        public const int MIN = 0;
        /// <summary>
        ///讀取線條的數值代表 Hour
        /// </summary>
        public const int Hour = 1;
        /// <summary>
        ///讀取線條的數值代表 Day
        /// </summary>
        public const int Day = 2;
        /// <summary>
        ///讀取線條的數值代表 Week
        /// </summary>
        public const int Week = 3;

    }
}
