using System;
using System.Collections.Generic;
using System.Linq;
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect.AudioBassDetect;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;

namespace CAMV2.Hardware.Detect
{
    /// <summary>
    /// Colour arithmetic of the smart and audio lighting modes: a reading (temperature, FPS, RPM, sound level)
    /// picks a colour along the profile's colour list.
    /// </summary>
    public class LightingCommonBackend
    {
        private const double MaxFanRpm = 2000;

        /// <summary>
        /// Scales against MaxFanRpm and clamps the result to 0-100. For example, 500 rpm gives 25,
        /// 3000 rpm gives 100 and a negative reading gives 0.
        /// </summary>
        public double GetRpmToPercentage(double rpm)
        {
            return Math.Max(0, Math.Min(100, rpm * 100 / MaxFanRpm));
        }

        /// <summary>
        /// The reading a smart mode follows: average CPU or GPU temperature, or the game's FPS.
        /// </summary>
        public double GetSmartCurrentValue(string mode, HardwareDetector.Computer detector)
        {
            var data = detector._aComputer;
            switch (mode)
            {
                case "CPU TEMP":
                    // A null or empty sensor array reads as 0 instead of letting Average throw.
                    // Any mode string other than the three listed also reads 0.
                    return data.CPUs != null && data.CPUs.Length > 0 ? data.CPUs.Average(c => c.Temperature) : 0;
                case "GPU TEMP":
                    return data.GPUs != null && data.GPUs.Length > 0 ? data.GPUs.Average(g => g.Temperature) : 0;
                case "FPS":
                    return Math.Max(0, FPSRecordProcessor.CurrentGameFps);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// The colour at value: colour k covers [(offsetSteps + k) * step, (offsetSteps + k + 1) * step),
        /// blended toward colour k + 1 inside that range.
        /// </summary>
        public PresetSettings GetLayeredColor(List<ColorRGB> colorList, double value, int offsetSteps, double step)
        {
            // Position is clamped to [0, Count - 1]. For example, value 45, step 10 and
            // offsetSteps 2 give 2.5, which is halfway from colour 2 to colour 3. An empty list
            // throws on the index below.
            double position = Math.Max(0, Math.Min(colorList.Count - 1, value / step - offsetSteps));
            int index = (int)Math.Floor(position);
            double part = position - index;
            ColorRGB from = colorList[index];
            // At the last colour, to is the same as from, so nothing blends past the end of the
            // list.
            ColorRGB to = colorList[Math.Min(index + 1, colorList.Count - 1)];
            return OneColor(new ColorRGB
            {
                R = (byte)Math.Round(from.R + (to.R - from.R) * part),
                G = (byte)Math.Round(from.G + (to.G - from.G) * part),
                B = (byte)Math.Round(from.B + (to.B - from.B) * part)
            });
        }

        public double GetAudioSetValue(string patternMode, NewVolumeDetector volumeDetector, BassDetector bassDetector)
        {
            return patternMode == "BASS" ? bassDetector.BassLevel : volumeDetector.GetVolume();
        }

        /// <summary>
        /// The colour of the step (of width step) that value falls in.
        /// </summary>
        public PresetSettings GetAudioColor(List<ColorRGB> colorList, double value, double step)
        {
            // Colour k covers (k*step, (k+1)*step]. With step 10, a value of 10 picks colour 0 and
            // 10.1 picks colour 1. Values of 0 or less clamp to colour 0, and values past the list
            // end clamp to the last colour.
            int index = Math.Max(0, Math.Min(colorList.Count - 1, (int)Math.Ceiling(value / step) - 1));
            ColorRGB color = colorList[index];
            return OneColor(new ColorRGB { R = color.R, G = color.G, B = color.B });
        }

        /// <summary>
        /// The colour dimmed to the bass level (0-100).
        /// </summary>
        public PresetSettings GetBassColor(ColorRGB color, double value)
        {
            // Each channel is scaled and then truncated. For example, value 50 turns (201,100,0)
            // into (100,50,0).
            return OneColor(new ColorRGB
            {
                R = (byte)(color.R * value / 100),
                G = (byte)(color.G * value / 100),
                B = (byte)(color.B * value / 100)
            });
        }

        /// <summary>
        /// Every colour result has the same shape: one colour in a profile named "Default" at speed
        /// 2, with the other bytes left 0.
        /// </summary>
        private static PresetSettings OneColor(ColorRGB color)
        {
            return new PresetSettings { ProfileName = "Default", Speed = 2, ColorThList = new List<ColorRGB> { color } };
        }
    }
}
