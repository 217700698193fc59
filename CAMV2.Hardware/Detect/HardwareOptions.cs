using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;
using OpenHardwareMonitor.Hardware;

namespace CAMV2.Hardware.Detect
{
    public static class HardwareDetectionOptions
    {
        public static bool TopApp = true;
        public static bool Kraken = true;
    }

    public static class GPUFilter
    {
        // GPUs whose temperature the hardware monitor does not read: taken from the CPUID SDK
        private static readonly string[] _cpuidTemperatureGpus = { "Intel" };

        public static bool IsFilterByCPUID(string gpuName)
        {
            // A null name is never filtered. The match is a case-sensitive substring, so any name
            // containing "Intel" counts.
            return gpuName != null && _cpuidTemperatureGpus.Any(a => gpuName.Contains(a));
        }
    }

    public static class DeskTopChecker
    {
        /// <summary>
        /// A PC with a battery is a laptop.
        /// </summary>
        public static bool IsLaptop()
        {
            // An Unknown charge status counts as no battery, so such a PC is treated as a desktop.
            return SystemInformation.PowerStatus.BatteryChargeStatus != BatteryChargeStatus.NoSystemBattery
                && SystemInformation.PowerStatus.BatteryChargeStatus != BatteryChargeStatus.Unknown;
        }
    }

    public class GpuOverclock
    {
        public static List<IHardwareInfo> NvGPU = new List<IHardwareInfo>();
        public static List<IHardwareInfo> AmdGPU = new List<IHardwareInfo>();

        /// <summary>
        /// GPU fan speed (%) from the overclock setting: mode 1 manual speed, mode 2+ a custom curve over the GPU temperature;
        /// handed to the GPU's "GPU Fan" control (the GPU of the same name, in the order the detector lists them).
        /// </summary>
        public void SetFan(MyComputer data, ref TuningSettingStructure settings, Hysteresis[] gpuHysteresis)
        {
            if (settings == null || settings.OverclockSetting == null || settings.OverclockSetting.GpuSetting == null || data.GPUs == null) return;
            var gpuSetting = settings.OverclockSetting.GpuSetting;
            if (!gpuSetting.IsFanEnable || gpuSetting.FanModeIndex == null) return;
            // GPUs past the end of FanModeIndex are left untouched.
            for (int i = 0; i < data.GPUs.Length && i < gpuSetting.FanModeIndex.Count; i++)
            {
                int mode = gpuSetting.FanModeIndex[i];
                if (mode == 0) continue; // fan left to the driver
                // The smoothed hysteresis value is used only when the global switch is on and the
                // array covers this GPU. Otherwise the raw reading is used.
                double temperature = gpuHysteresis != null && i < gpuHysteresis.Length && Hysteresis.IsHysteresis ? gpuHysteresis[i].LastValue : data.GPUs[i].Temperature;
                // Mode n from 2 up uses curve n-2, so mode 3 uses CustomMode[1]. A mode with no
                // matching curve falls back to the manual value.
                double speed = mode == 1 || gpuSetting.CustomMode == null || mode - 2 >= gpuSetting.CustomMode.Count
                    ? gpuSetting.ManualRPMValue[i]
                    : Common.CalculateSlopeValue(temperature, gpuSetting.CustomMode[mode - 2].SpeedTempCurve);
                string name = data.GPUs[i].Name;
                // Same-named GPUs are paired by rank. For GPUs [A, A], index 1 counts one earlier
                // A and takes the second hardware named A. With no such hardware, nothing is set.
                IHardware gpu = NvGPU.Concat(AmdGPU).OfType<IHardware>().Where(a => a.Name == name).ElementAtOrDefault(data.GPUs.Take(i).Count(a => a.Name == name));
                ISensor fan = gpu?.Sensors.FirstOrDefault(a => a.Name == "GPU Fan" && a.SensorType == SensorType.Control);
                fan?.Control.SetSoftware((float)speed);
            }
        }
    }

    public class CpuOverclock
    {
        public CpuOverlockData Limit { get; private set; } = new CpuOverlockData();

        /// <summary>
        /// Keeps a CPU overclock setting in the tuning settings; the limits stay disabled, no overclocking driver here.
        /// </summary>
        public void Init(ref TuningSettingStructure settings)
        {
            if (settings.OverclockSetting == null) settings.OverclockSetting = new OverclockStructure();
            if (settings.OverclockSetting.CpuSetting == null)
                settings.OverclockSetting.CpuSetting = new CpuOverclockStructure { IsAllowed = Limit.IsEnable, UpdateDate = DateTime.UtcNow };
        }
    }
}
