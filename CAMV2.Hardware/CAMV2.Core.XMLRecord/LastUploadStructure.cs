using CAMV2.Data;
using CAMV2.Hardware.Detect;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;

namespace CAMV2.Core.XMLRecord
{
    /// <summary>
    /// LastUploadData.json: the PC's latest state as uploaded every hour (read back by other PCs' CloudConnection).
    /// </summary>
    public class LastUploadStructure
    {
        public string HostName { get; set; }
        public string HostNickName { get; set; }
        public string MacAddress { get; set; }
        public bool IsMobileAccessed { get; set; }
        public TimeNow NowTime { get; set; }
        public GarvanorAllComponentData AllComponentData { get; set; }
        public TuningSettingStructure TuningSetting { get; set; }
        public NotificationStructure Notification { get; set; }
        public AccountPcData[] PCList { get; set; }
    }

    /// <summary>
    /// The GARVANOR devices of the PC.
    /// </summary>
    public class GarvanorAllComponentData
    {
        public GridPlus[] GridFanHub { get; set; }
        public Kraken[] KrakenCooler { get; set; }
        public HuePlus[] HuePlusLed { get; set; }
        public KrakenX[] KrakenX_Cooler { get; set; }
        public LumiH7[] LumiH7_Cooler { get; set; }
    }
}
