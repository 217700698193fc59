// Entry.cs names types of the namespace CAMV2.Hardware.Detect.GarvanorComponentSetting as GarvanorComponentSetting.X.
global using GarvanorComponentSetting = CAMV2.Hardware.Detect.GarvanorComponentSetting;
