using System;

namespace CAMV2.Data
{
    /// <summary>Kind and count of the LED strips on one Hue+ channel.</summary>
    [Serializable]
    public class LedType
    {
        public string Type { get; set; }
        public int Counts { get; set; }
    }

    [Serializable]
    public class ChannelType
    {
        public LedType Channel1 { get; set; }
        public LedType Channel2 { get; set; }
    }

    /// <summary>A Hue+ lighting controller on a serial port.</summary>
    [Serializable]
    public class HuePlus
    {
        public string DeviceID { get; set; }
        public string Name { get; set; }
        public string PortName { get; set; }
        public string FirmwareVersion { get; set; }
        public ChannelType AllChannelStatus { get; set; }
        /// <summary>
        /// This is a byte array, so each entry ranges from 0 to 255.
        /// </summary>
        public byte[] StripeCountsInChannel { get; set; }
    }

    /// <summary>A Grid+ fan hub on a serial port: per-channel readings and alert limits.</summary>
    [Serializable]
    public class GridPlus
    {
        public string Name { get; set; }
        public string PortName { get; set; }
        public double[] DCAmpere { get; set; }
        public double[] ChannelDCVoltage { get; set; }
        public bool[] IsChannelConnected { get; set; }
        public double[] Watt { get; set; }
        public int[] RPM { get; set; }
        public int SetFanSpeedPercent { get; set; }
        public int[] SetFanSpeedPercentOfChannel { get; set; }
        public double WattNotifyUpperLimit { get; set; }
        public int[] RpmNotifyLowerLimit { get; set; }
        public double VoltageNotifyLowerLimit { get; set; }
        public double VoltageNotifyUpperLimit { get; set; }
        public bool WattNotification { get; set; }
        public bool VoltageNotification { get; set; }
        public bool[] ChannelFanNotification { get; set; }
    }

    /// <summary>A Kraken (first generation) liquid cooler.</summary>
    [Serializable]
    public class Kraken
    {
        /// <summary>
        /// An IntPtr has meaning only inside the process that got it, so a stored or serialized
        /// value cannot be reused elsewhere.
        /// </summary>
        public IntPtr DynamicID { get; set; }
        public string Name { get; set; }
        public int FanSpeed { get; set; }
        public int PumpSpeed { get; set; }
        public double WaterTemperature { get; set; }
        public int SetSpeedPercent { get; set; }
    }

    /// <summary>A Kraken X liquid cooler on USB HID.</summary>
    [Serializable]
    public class KrakenX
    {
        public string Name { get; set; }
        public string SerialNumber { get; set; }
        public string FirmwareVersion { get; set; }
        public int DeviceNumber { get; set; }
        /// <summary>
        /// DataUpdateDate is DateTime.MinValue until it is set.
        /// </summary>
        public DateTime DataUpdateDate { get; set; }
        public double LiquidTemperature { get; set; }
        public int FanRPM { get; set; }
        public int PumpRPM { get; set; }
        public int FanSpeed { get; set; }
        public int PumpSpeed { get; set; }
    }

    /// <summary>A Lumi H7 cooler lighting on USB HID.</summary>
    [Serializable]
    public class LumiH7
    {
        public string SerialNumber { get; set; }
        public string FirmwareVersion { get; set; }
        public int DeviceNumber { get; set; }
        public DateTime DataUpdateDate { get; set; }
    }

    public static class CAMDataContext
    {
        /// <summary>The running CAM's version, reported with the hardware data.</summary>
        public static string CAMVersion { get; set; }
    }
}
