// Stand-in for the CPUID SDK wrapper class CPUIDSDK (a native driver that no package registry serves).
// It holds only the members that CAM calls and reports no device: counts are 0, numbers -1, names empty,
// sensor lists absent (null).
using System.Collections.Generic;

namespace CAMV2.Hardware.Detect
{
    public class CPUIDSDK
    {
        public void LoadDriver() { }
        public void InitSDK() { }
        public void InitSDKWithoutHDD() { }
        public void Close() { }
        public void GenerateDump(string fileName) { }
        public void RefreshInformation() { }
        public Dictionary<uint, List<int>> GetInterestDevice() { return new Dictionary<uint, List<int>>(); }

        public int GetProcessorCoreCount(int processor) { return 0; }
        public double GetProcessorCoreClockFrequency(int processor, int core) { return -1; }
        public float GetProcessorCoreClockMultiplier(int processor, int core) { return -1; }
        public float GetProcessorStockClockFrequency(int processor) { return -1; }
        public string GetProcessorCodeName(int processor) { return string.Empty; }
        public float GetProcessorTDP(int processor) { return -1; }
        public string GetProcessorPackage(int processor) { return string.Empty; }
        public float GetProcessorManufacturingProcess(int processor) { return -1; }
        public float GetProcessorVoltageID(int processor) { return -1; }
        public float GetBusFrequency() { return -1; }
        public List<double[]> GetCPUTemperature(Dictionary<uint, List<int>> devices, ref string name) { return null; }
        public List<double[]> GetGPUData(Dictionary<uint, List<int>> devices, List<string> gpuNames) { return null; }

        public List<double[]> GetMainboardTempData(Dictionary<uint, List<int>> devices) { return null; }
        public double GetMainboardV3V(Dictionary<uint, List<int>> devices) { return -1; }
        public Dictionary<string, Dictionary<string, double[]>> GetMainboardFanData() { return null; }
        public Dictionary<string, Dictionary<string, double[]>> UpdateSensor() { return null; }
        public Dictionary<string, Dictionary<string, double[]>> UpdateSensorTemperature() { return null; }
        public string GetNorthBridgeModel() { return string.Empty; }
        public string GetSouthBridgeModel() { return string.Empty; }
        public string GetBIOSVendor() { return string.Empty; }
        public string GetBIOSVersion() { return string.Empty; }
        public string GetBIOSDate() { return string.Empty; }

        public int GetMemoryType() { return 0; }
        public int GetMemorySize() { return -1; }
        public bool IS_I_DEFINED(int value) { return value != -1; }
        public float GetMemoryCASLatency() { return -1; }
        public float GetMemoryRAStoCASDelay() { return -1; }
        public float GetMemoryRASPrecharge() { return -1; }
        public float GetMemoryTRAS() { return -1; }
        public float GetMemoryClockFrequency() { return -1; }
        public string GetSPDModulesVDD(int module) { return string.Empty; }
        public string[] GetSPDModulesManufacturer() { return new string[0]; }
    }
}
