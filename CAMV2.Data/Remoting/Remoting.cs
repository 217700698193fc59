using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using CAMV2.Data.HardwareStructure;
using Newtonsoft.Json;

namespace CAMV2.Data.Remoting
{
    /// <summary>The object CAM serves at ipc://CAMIPCV2/Server (overlay, reporting extension).</summary>
    public interface ICAMRemoteObject
    {
        MyComputer GetData();
        string GetAccount();
        OverlaySetting GetOverlaySetting();
        void ReceiveFPSData(FPSDataEntity inputData);
        void ReceiveMessage(string message);
    }

    /// <summary>The object CAM serves at ipc://CAMIPCV2/Test (launcher, test tools).</summary>
    public interface ICAMTestObject
    {
        MyComputer GetData();
        void SetData(MyComputer data);
        void SupsendHardwareDataUpdate();
        void ResumeHardwareDataUpdate();
        void SuspendGridDataUpdate();
        void ResumeGridDataUpdate();
        void SuspendKrakenDataUpdate();
        void ResumeKrakenDataUpdate();
        bool IsReadyForTest();
        void SetNotificationTriggerTime(int perXRound);
        bool LoginStatus();
        void SetLoginData();
        void SetLogoutData();
        void SetOffLineData();
        string CurrentVersion();
        double GetStopWatch(string type);
        bool IsLoadingFinish();
        void OpenCam();
    }

    public static class TestEnviormentState
    {
        public static bool IsReadyForTest { get; set; }
        public static bool SuspendHardwareUpdate { get; set; }
        public static bool SuspendGridUpdate { get; set; }
        public static bool SuspendKrakenUpdate { get; set; }
    }

    /// <summary>One FPS sample sent by the game overlay.</summary>
    [Serializable]
    public class FPSDataEntity
    {
        public string InstanceID { get; set; }
        public string GameName { get; set; }
        public DateTime RecordTime { get; set; }
        public double RawFPS { get; set; }
        public double AverageFPS { get; set; }
        public double MaxFPS { get; set; }
        public double MinFPS { get; set; }
        public string Resolution { get; set; }
        public bool VSync { get; set; }
        public bool MSAA { get; set; }
    }

    /// <summary>One game session in the FPS history.</summary>
    [Serializable]
    public class FPSHistory
    {
        public string InstanceID { get; set; }
        public string GameName { get; set; }
        public DateTime RecordStartTime { get; set; }
        public DateTime RecordEndTime { get; set; }
        public double RawFPS { get; set; }
        public double AverageFPS { get; set; }
        public double MaxFPS { get; set; }
        public double MinFPS { get; set; }
        public string Resolution { get; set; }
        public bool VSync { get; set; }
        public bool MSAA { get; set; }
    }

    public enum OverlayPosition { LeftTop, RightTop, LeftBottom, RightBottom }

    [Serializable]
    public class CustomOverlayLocation
    {
        public bool Enable { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
    }

    [Serializable]
    public class OverlayDisplayItems
    {
        public bool FPS { get; set; }
        public bool DetailFPS { get; set; }
        public bool Resolution { get; set; }
        public bool Effects { get; set; }
        public bool GPU { get; set; }
        public bool CPU { get; set; }
        public bool MemoryUsage { get; set; }
        public bool Timer { get; set; }
    }

    [Serializable]
    public class OverlayHotKeys
    {
        public bool UseShift { get; set; }
        public Keys Overlay { get; set; }
        public Keys Position { get; set; }
        public Keys FrameTime { get; set; }
    }

    /// <summary>The game overlay's settings: saved by the overlay page, read by the overlay over IPC.</summary>
    [Serializable]
    public class OverlaySetting
    {
        public int OverlayVersion { get; set; } = 2;
        public bool Enabled { get; set; }
        public string TemperatureUnit { get; set; }
        public string FontFamily { get; set; }
        [XmlIgnore]
        public Color FontColor { get; set; }
        [JsonIgnore]
        [XmlElement("FontColor")]
        public int FontColorArgb { get => FontColor.ToArgb(); set => FontColor = Color.FromArgb(value); }
        public bool AutoScaleFont { get; set; }
        public int FontSize { get; set; }
        public OverlayPosition DisplayPosition { get; set; }
        public int DefaultFrameTime_Timeout { get; set; }
        public CustomOverlayLocation OverlayLocation { get; set; } = new CustomOverlayLocation();
        public OverlayDisplayItems DisplayItems { get; set; } = new OverlayDisplayItems();
        public OverlayHotKeys HotKeys { get; set; } = new OverlayHotKeys();
    }
}
