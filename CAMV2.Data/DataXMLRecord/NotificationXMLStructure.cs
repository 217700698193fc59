/*
 * Defines the notification record that XmlSerializer maps to and from a "File" element, with every
 * property written as an attribute, and the AlertType enum whose members label each alert. Several
 * enum members are aliases that share the value of an earlier member.
 */
using System;
using System.Xml.Serialization;

namespace DataXMLRecord
{
    /// <summary>
    /// The root and type names are both "File", so a serialized record is a single File element
    /// whose attributes are the properties below.
    /// </summary>
    [Serializable]
    [XmlRootAttribute("File")]
    [XmlTypeAttribute("File")]

    public class NotificationXMLStructure
    {
        /// <summary>
        /// Kept as a string rather than a bool, so any text round-trips unchanged and nothing here
        /// checks it.
        /// </summary>
        [XmlAttribute]
        public string isRead { get; set; }
        /// <summary>
        /// The timestamp is split into six integer attributes with no range checks, so a Month of
        /// 13 would still serialize.
        /// </summary>
        [XmlAttribute]
        public int Year { get; set; }
        [XmlAttribute]
        public int Month { get; set; }
        [XmlAttribute]
        public int Day { get; set; }
        [XmlAttribute]
        public int Hour { get; set; }
        [XmlAttribute]
        public int Min { get; set; }
        [XmlAttribute]
        public int Sec { get; set; }
        /// <summary>
        /// XmlSerializer writes an enum attribute as a member name, not as its number.
        /// </summary>
        [XmlAttribute]
        public AlertType Type { get; set; }
        [XmlAttribute]
        public string Name { get; set; } // Alert를 구분하기 위한 이름.
        [XmlAttribute]
        public string ModificationsName { get; set; }
        [XmlAttribute]
        public AlertType ModificationsType { get; set; }
        [XmlAttribute]
        public double Value { get; set; }
        [XmlAttribute]
        public double ModificationsValue { get; set; }
        [XmlAttribute]
        public int TimesLeft { get; set; }

    }

    /// <summary>
    /// Members without initializers are numbered from 0 in declaration order, so
    /// MainboardTemperature is 0 and CpuTemperature is 2.
    /// </summary>
    public enum AlertType
    {
        MainboardTemperature, MainboardVBat, CpuTemperature, CpuLoad, CpuFan, HddTemperature, HddLoad, GpuTemperature, GpuLoad, GpuFan, RamLoad, Network, AppUseLoad, Cleaning,
        MainboardAverageTemp, CpuAverageLoad, SpecModificationsHDD, SpecModificationsRAM, SpecModificationsGPU, SpecModificationsAdd, SpecModificationsRemove,
        SpecModificationsChange, WelcomeMessage, CAMComponentInstall, GridVoltageRange, GridWatt, GridFanNotWork, KrakenPump, KrakenWaterTemp, KrakenFan, 
        ClearNotifications, InternetOnOff, Disconnect, UploadSettingFailed, Custom, KrakenXPump, KrakenXWaterTemp, KrakenXFan,
        Corsair_WaterInTemp, Corsair_WaterOutTemp, CpuOverLoadTime, CpuTemp, CustomNotification, DeviceDisconnected, DeviceInstallNotConnect, Disconnected, GpuTemp, HddHeat, HwMonitor_DeviceDisconnect, InternalError, Kraken_Fan_Speed, Kraken_Pump_Speed, Mb_Fan1_Speed, Mb_Fan2_Speed, RamUsage, WelcomeUserName, gridFanDamaged, gridWattOverLoad, krakenMini, krakenWaterTemp, mbAverage, voltageChanged,
        // Kraken X alerts (KrakenX_Control) under the names NotificationXMLRecord handles: fan and pump below, liquid above the limit
        Fan = Kraken_Fan_Speed, Pump = Kraken_Pump_Speed, Water = Corsair_WaterInTemp,
        // the mailbox's names (MainToolbar.SetNotificationText) for the alerts NotificationXMLRecord records
        cpuTemp = CpuTemp, cpuPercentage = CpuLoad, fanSpeed = CpuFan, gpuTemp = GpuTemp, gpuPercentage = GpuLoad, hddLoad = HddLoad, hddTemp = HddHeat, ramLoad = RamUsage,
        welcome = WelcomeUserName, saveSetting = UploadSettingFailed, installComponent = DeviceInstallNotConnect, gridDisconnect = Disconnected, cpuAverage = CpuOverLoadTime,
        /// <summary>
        /// Aliases compare equal to their targets, so Fan, krakenGOneFanError and Kraken_Fan_Speed
        /// are one value, and a switch may use only one of them as a case label.
        /// </summary>
        krakenGOneFanError = Kraken_Fan_Speed, krakenGOnePumpError = Kraken_Pump_Speed, krakenGOneWaterTempError = Corsair_WaterInTemp
    }

}
