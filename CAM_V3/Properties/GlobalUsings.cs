// GarvanorComponentSetting is a namespace that the UI writes as if it were a static class (GarvanorComponentSetting.X).
global using GarvanorComponentSetting = CAMV2.Hardware.Detect.GarvanorComponentSetting;
// Three files write HardwareStructure.MyComputer with only `using CAMV2.Data;`, which does not bring in nested namespaces.
global using HardwareStructure = CAMV2.Data.HardwareStructure;
