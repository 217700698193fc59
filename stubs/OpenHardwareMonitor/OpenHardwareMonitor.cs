// Stand-in for the OpenHardwareMonitor library (OpenHardwareMonitorLib), which no package registry serves.
// It holds only the members that CAM's HardwareDetector calls. It reads no hardware: the hardware and sensor
// values come from the JSON file named by the environment variable CAM_OHM_SENSORS (no hardware when unset).
// Format: { "Hardware": [ { "Name": "...", "HardwareType": "CPU|GpuNvidia|GpuAti|Mainboard|RAM|HDD",
//   "Sensors": [ { "Name": "CPU Core #1", "SensorType": "Temperature", "Value": 45.5 } ],
//   "Values": { "GPU Vendor": "NVIDIA", ... } (GPU information), "Drives": [ "C:\\" ], "SmartData": [ {HDDSmartData} ] } ] }
// The file is read again on each IHardware.Update(), so the values may change while the program runs.
// A value given to a sensor's Control (SetSoftware) is kept by its hardware and reported as that sensor's value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using OpenHardwareMonitor.Hardware.HDD;

namespace OpenHardwareMonitor.Hardware
{
    public enum HardwareType
    {
        Mainboard,
        CPU,
        RAM,
        GpuNvidia,
        GpuAti,
        HDD
    }

    public enum SensorType
    {
        Voltage,
        Clock,
        Temperature,
        Load,
        Fan,
        Control,
        Power,
        Data
    }

    public interface ISensor
    {
        string Name { get; }
        SensorType SensorType { get; }
        float? Value { get; }
        IControl Control { get; }
    }

    public interface IControl
    {
        void SetSoftware(float value);
    }

    public interface IHardware
    {
        string Name { get; }
        HardwareType HardwareType { get; }
        ISensor[] Sensors { get; }
        void Update();
    }

    public interface IHardwareInfo
    {
        Dictionary<string, object> Values { get; }
    }

    public class Computer
    {
        /// <summary>
        /// FanControllerEnabled is never read in this stub, while in OpenHardwareMonitor it turns
        /// on the fan-controller hardware.
        /// </summary>
        public const string SensorFileVariable = "CAM_OHM_SENSORS";

        /// <summary>
        /// In the library, changing an Enabled flag while the computer is open adds or removes that
        /// hardware at once. Here the flags count only when Open runs.
        /// </summary>
        public bool MainboardEnabled { get; set; }
        public bool CPUEnabled { get; set; }
        public bool RAMEnabled { get; set; }
        public bool GPUEnabled { get; set; }
        public bool FanControllerEnabled { get; set; }
        public bool HDDEnabled { get; set; }

        public IHardware[] Hardware { get; private set; } = new IHardware[0];

        public void Open()
        {
            var list = new List<IHardware>();
            var file = Environment.GetEnvironmentVariable(SensorFileVariable);
            JArray items = ReadHardware(file);
            for (int i = 0; items != null && i < items.Count; i++)
            {
                var item = (JObject)items[i];
                var type = (HardwareType)Enum.Parse(typeof(HardwareType), (string)item["HardwareType"]);
                if (!IsEnabled(type)) continue;
                SensorHardware hardware;
                if (type == HardwareType.GpuNvidia || type == HardwareType.GpuAti)
                    hardware = new GpuHardware();
                else if (type == HardwareType.HDD)
                    hardware = new DriveHardware();
                else
                    hardware = new SensorHardware();
                hardware.Load(file, i, item);
                list.Add(hardware);
            }
            Hardware = list.ToArray();
        }

        public void Close()
        {
            Hardware = new IHardware[0];
        }

        private bool IsEnabled(HardwareType type)
        {
            switch (type)
            {
                case HardwareType.Mainboard: return MainboardEnabled;
                case HardwareType.CPU: return CPUEnabled;
                case HardwareType.RAM: return RAMEnabled;
                case HardwareType.HDD: return HDDEnabled;
                default: return GPUEnabled;
            }
        }

        internal static JArray ReadHardware(string file)
        {
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) return null;
            return (JArray)JObject.Parse(File.ReadAllText(file))["Hardware"];
        }
    }

    internal class Sensor : ISensor, IControl
    {
        internal Dictionary<string, float> Software;

        public string Name { get; set; }
        public SensorType SensorType { get; set; }
        public float? Value { get; set; }
        /// <summary>
        /// Every sensor here returns itself as its Control. The library gives null for sensors that
        /// have no control.
        /// </summary>
        public IControl Control { get { return this; } }

        public void SetSoftware(float value)
        {
            // The library switches the control to software mode and drives the hardware. Here the
            // value only goes into the hardware's shared dictionary, keyed by sensor name, and it
            // overrides the file's value on every later reload of that hardware object.
            Software[Name] = value;
            Value = value;
        }
    }

    internal class SensorHardware : IHardware
    {
        private string _file;
        private int _index;
        private readonly Dictionary<string, float> _software = new Dictionary<string, float>();

        public string Name { get; private set; }
        public HardwareType HardwareType { get; private set; }
        public ISensor[] Sensors { get; private set; } = new ISensor[0];

        internal virtual void Load(string file, int index, JObject item)
        {
            _file = file;
            _index = index;
            Name = (string)item["Name"];
            HardwareType = (HardwareType)Enum.Parse(typeof(HardwareType), (string)item["HardwareType"]);
            Sensors = (item["Sensors"] as JArray ?? new JArray()).Select(s => (ISensor)new Sensor
            {
                Software = _software,
                Name = (string)s["Name"],
                SensorType = (SensorType)Enum.Parse(typeof(SensorType), (string)s["SensorType"]),
                Value = _software.ContainsKey((string)s["Name"]) ? _software[(string)s["Name"]] : (float?)s["Value"]
            }).ToArray();
        }

        /// <summary>
        /// The library refreshes the values of the same sensor objects. Here Load builds new Sensor
        /// objects, so sensor references taken before Update keep their old values.
        /// </summary>
        public void Update()
        {
            JArray items = Computer.ReadHardware(_file);
            if (items != null && _index < items.Count) Load(_file, _index, (JObject)items[_index]);
        }
    }

    internal class GpuHardware : SensorHardware, IHardwareInfo
    {
        public Dictionary<string, object> Values { get; private set; } = new Dictionary<string, object>();

        internal override void Load(string file, int index, JObject item)
        {
            base.Load(file, index, item);
            Values = new Dictionary<string, object>();
            foreach (var property in (item["Values"] as JObject ?? new JObject()).Properties())
            {
                var value = property.Value as JValue;
                // numbers are doubles, as the library gives them
                Values[property.Name] = value.Type == JTokenType.Integer || value.Type == JTokenType.Float ? (double)value : value.Value;
            }
        }
    }

    internal class DriveHardware : SensorHardware, ISmartDataSupport
    {
        private DriveData[] _drives = new DriveData[0];
        private HDDSmartData[] _smartData = new HDDSmartData[0];

        internal override void Load(string file, int index, JObject item)
        {
            base.Load(file, index, item);
            _drives = (item["Drives"] as JArray ?? new JArray()).Select(d => new DriveData { Name = (string)d }).ToArray();
            _smartData = (item["SmartData"] as JArray ?? new JArray()).Select(d => d.ToObject<HDDSmartData>()).ToArray();
        }

        public DriveData[] GetDrives()
        {
            return _drives;
        }

        public HDDSmartData[] GetSmartData()
        {
            return _smartData;
        }
    }
}

namespace OpenHardwareMonitor.Hardware.HDD
{
    public interface ISmartDataSupport
    {
        DriveData[] GetDrives();
        HDDSmartData[] GetSmartData();
    }

    public class DriveData
    {
        public string Name { get; set; }
    }
}
