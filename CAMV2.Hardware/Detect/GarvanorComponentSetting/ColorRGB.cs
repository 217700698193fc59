/*
 * Plain setting types: an RGB color, a named speed-temperature curve for custom cooling profiles,
 * and an empty sync structure.
 */
using System.Collections.Generic;

namespace CAMV2.Hardware.Detect.GarvanorComponentSetting
{
    public class ColorRGB
    {
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
    }

    public class CustomProfileList
    {
        public string Name { get; set; }
        /// <summary>
        /// Read by Common.CalculateSlopeValue: one speed per 5 °C step from 0 °C.
        /// </summary>
        public byte[] SpeedTempCurve { get; set; }
    }

    public class CoolingSyncStructure
    {
    }
}
