/*
 * Maps a reading (average GPU temperature, average CPU temperature or the current game FPS) to a
 * color step and a blend amount. CheckLevelThByValue does the mapping. SetGradientColor then
 * blends the profile's color at that step with the next one and clamps each channel to 0–255. The
 * nine static arrays are shared by every caller for the life of the process.
 */
using System;
using System.Collections.Generic;

namespace CAMV2.Hardware.Detect
{
    public class HuePlusSmartGradientProcessor
    {
        /// <summary>
        /// Each array has ten slots starting at −1.
        /// </summary>
        public static int[] SmartGpuTempR = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        public static int[] SmartGpuTempG = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        public static int[] SmartGpuTempB = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        public static int[] SmartCpuTempR = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        public static int[] SmartCpuTempG = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        public static int[] SmartCpuTempB = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        public static int[] SmartFpsR = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        public static int[] SmartFpsG = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        public static int[] SmartFpsB = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };

        /// <summary>
        /// Below 30 gives step 0 with no blend, and 100 or more gives step 8 with no blend. In
        /// between, the step is the ten-wide band starting at 20, so 47.3 gives step 2 and blend 7.
        /// </summary>
        public static void CheckLevelThByValue(ref int colorTh, ref int gradientTh, double value)
        {
            try
            {
                if (value < 30)
                {
                    colorTh = 0;
                    gradientTh = 0;
                }
                else if (value >= 100)
                {
                    colorTh = 8;
                    gradientTh = 0;
                }
                else
                {
                    // Values reaching this loop lie in 30–99.x, so only steps 1 to 7 are produced
                    // here.
                    for (int i = 0; i < 9; i++)
                    {
                        if (value >= (i * 10 + 20) && value < ((i + 1) * 10 + 20))
                        {
                            colorTh = i;
                            gradientTh = (int)value - (i * 10 + 20);
                            return;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error, -1);
            }
        }

        public static void CheckColorThByGpuTemp(ref int colorTh, ref int gradientTh, CAMV2.Data.HardwareStructure.MyComputer data)
        {
            try
            {
                double temp = 0;
                // The temperature is averaged over all GPUs. With no GPUs the value stays 0, which
                // maps to step 0.
                if (data.GPUs != null && data.GPUs.Length > 0)
                {
                    for (int j = 0; j < data.GPUs.Length; j++)
                    {
                        temp += data.GPUs[j].Temperature;
                    }
                    temp /= data.GPUs.Length;
                }
                CheckLevelThByValue(ref colorTh, ref gradientTh, temp);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        public static void CheckColorThByCpuTemp(ref int colorTh, ref int gradientTh, CAMV2.Data.HardwareStructure.MyComputer data)
        {
            try
            {
                double temp = 0;
                if (data.CPUs != null && data.CPUs.Length > 0)
                {
                    for (int j = 0; j < data.CPUs.Length; j++)
                    {
                        temp += data.CPUs[j].Temperature;
                    }
                    temp /= data.CPUs.Length;
                }

                CheckLevelThByValue(ref colorTh, ref gradientTh, temp);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        /// <summary>
        /// Uses the FPS value held by FPSRecordProcessor.
        /// </summary>
        public static void CheckColorThByFps(ref int colorTh, ref int gradientTh)
        {
            CheckLevelThByValue(ref colorTh, ref gradientTh, CAMV2.Core.XMLRecord.FPSRecordProcessor.CurrentGameFps);
        }

        public static void SetGradientRGB(int gradientTh, int which, int[] elementColor, byte color, byte nextColor)
        {
            // Linear blend in tenths with integer division. Color 100, next 200 and blend 7 give
            // 170, while 200, 100 and 5 give 150.
            elementColor[which] = (int)(color + (nextColor - color) * gradientTh / 10);
        }

        /// <summary>
        /// Steps below 8 need colors at colorTh and colorTh + 1, and step 8 needs a ninth color.
        /// Errors are posted as error messages and the slot keeps its previous value.
        /// </summary>
        public static void SetGradientColor(List<PresetSettings> smartMode, int profileIndex, int colorTh, int gradientTh, int which, int[] smartR, int[] smartG, int[] smartB)
        {
            try
            {
                if (colorTh < 8)
                {
                    SetGradientRGB(gradientTh, which, smartR, smartMode[profileIndex].ColorThList[colorTh].R, smartMode[profileIndex].ColorThList[colorTh + 1].R);
                    SetGradientRGB(gradientTh, which, smartG, smartMode[profileIndex].ColorThList[colorTh].G, smartMode[profileIndex].ColorThList[colorTh + 1].G);
                    SetGradientRGB(gradientTh, which, smartB, smartMode[profileIndex].ColorThList[colorTh].B, smartMode[profileIndex].ColorThList[colorTh + 1].B);
                }
                else
                {
                    smartR[which] = (int)(smartMode[profileIndex].ColorThList[colorTh].R);
                    smartG[which] = (int)(smartMode[profileIndex].ColorThList[colorTh].G);
                    smartB[which] = (int)(smartMode[profileIndex].ColorThList[colorTh].B);
                }

                // Clamps each written channel to 0–255.
                smartR[which] = smartR[which] < 0 ? 0 : smartR[which];
                smartR[which] = smartR[which] > 255 ? 255 : smartR[which];
                smartG[which] = smartG[which] < 0 ? 0 : smartG[which];
                smartG[which] = smartG[which] > 255 ? 255 : smartG[which];
                smartB[which] = smartB[which] < 0 ? 0 : smartB[which];
                smartB[which] = smartB[which] > 255 ? 255 : smartB[which];
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        /// <summary>
        /// Standalone form of the same 0–255 clamp: −5 becomes 0, 300 becomes 255, and 128 is
        /// returned unchanged.
        /// </summary>
        public static int SetWithinByteRange(int value)
        {
            if (value < 0)
                return 0;
            else if (value > 255)
                return 255;
            else
                return value;
        }
    }
}
