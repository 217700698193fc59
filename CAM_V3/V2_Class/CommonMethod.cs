/*
 * Helpers here turn raw sensor readings into display text and numbers, with -1 as the marker for
 * missing data, which becomes "N/A" or stays -1. The temperature helpers read the Fahrenheit flag
 * from SetMultipleServer.CamPageRoot.CAMSetting on every call, so their output follows the current
 * setting, and DegreeTransfer writes its text straight into a WPF Label. Most helpers catch
 * exceptions, post the stack trace to GlobalMessageQueue as an error and return a fallback value.
 * The file also holds an icon lookup, the enums for icon and component kinds, a retry delay and
 * the popup type constants.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect;
using CAMV2.IconByCode;

namespace CAMV2.V2_Class
{
    public class CommonMethod
    {
        public class Icon
        {
            /// <summary>
            /// Each Icon instance creates its own set of controls. NoGPU gets a second IconGPU_Big
            /// instance rather than the GPU entry's control.
            /// </summary>
            public Dictionary<BrandIcon, UserControl> IconDictionary = new Dictionary<BrandIcon, UserControl>()
            {
                {BrandIcon.CPU, new IconCPU_Big() },
                {BrandIcon.GPU , new IconGPU_Big()},
                {BrandIcon.DISK , new Icon_Disk()},
                {BrandIcon.GRID , new Icon_Grid()},
                {BrandIcon.KRAKEN , new Icon_kraken()},
                {BrandIcon.MB , new Icon_Mb()},
                {BrandIcon.NoGPU , new IconGPU_Big() },
                {BrandIcon.RAM , new Icon_Memory()},
                { BrandIcon.KRAKENX , new Logo_KrakenX() }
            };
        }

        /// <summary>
        /// Every member has an entry in IconDictionary.
        /// </summary>
        public enum BrandIcon
        {
            CPU,
            GPU,
            DISK,
            MB,
            KRAKEN,
            GRID,
            NoGPU,
            RAM,
            KRAKENX
        }

        /// <summary>
        /// The member order differs from BrandIcon, and HUE exists only here, so the numeric values
        /// don't line up between the two enums: MB is 3 in BrandIcon but 2 here.
        /// </summary>
        public enum ComponentType
        {
            CPU,
            GPU,
            MB,
            RAM,
            DISK,
            KRAKEN,
            GRID,
            HUE,
            KRAKENX
        }

        public static string IsDataExist(double Value, string Unit)
        {
            string returnValue = "";
            try
            {
                // The check is an exact comparison against the -1 missing-data marker.
                if (Value == -1) returnValue = "N/A";
                else
                {
                    // Only the unit "x " goes in front of the value: value 2 with "x " gives "x
                    // 2", and with "%" it gives "2%".
                    if (Unit != "x ")
                        returnValue = Value.ToString() + Unit;
                    else
                        returnValue = Unit + Value.ToString();
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            // If an exception was caught, the result is still the empty string.
            return returnValue;
        }

        public static string ValueString(double value)
        {
            try
            {
                if (value == -1)
                    return "N/A";
                else
                    return value.ToString();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            return "N/A";
        }

        public static string DegreeString(double value)
        {
            try
            {
                // Fahrenheit values are rounded to whole degrees and Celsius values are not: 36.5
                // becomes "98°F" (97.7 rounded), or "36.5°C".
                if (value == -1)
                    return "N/A";
                else
                    if (SetMultipleServer.CamPageRoot.CAMSetting.IsFahrenheit)
                    return Math.Round(value * 9 / 5 + 32, 0).ToString() + "°F";
                else
                    return value.ToString() + "°C";
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            return "N/A";
        }

        public static double DegreeValue(double value)
        {
            try
            {
                // -1 is passed through in either unit so callers can still detect missing data.
                // The converted value matches the number shown by DegreeString.
                if (value == -1)
                    return -1;
                else
                    if (SetMultipleServer.CamPageRoot.CAMSetting.IsFahrenheit)
                    return Math.Round(value * 9 / 5 + 32, 0);
                else
                    return value;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            return -1;
        }

        public static string DegreeUnit()
        {
            // There is no try/catch here, so any exception from reading the setting reaches the
            // caller.
            if (SetMultipleServer.CamPageRoot.CAMSetting.IsFahrenheit)
                return "°F";
            else
                return "°C";
        }

        public static string ReplaceSymbols(string name)
        {
            try
            {
                // Each symbol becomes a two-character code starting with '$': "a/b,c" gives
                // "a$@b$!c". A null name throws, is logged, and yields string.Empty.
                name = name.Replace("/", "$@");
                name = name.Replace(",", "$!");
                name = name.Replace("+", "$^");

                return name;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            return string.Empty;
        }

        /// <summary>
        /// increase count, and return count * 60s, at most 24 h
        /// </summary>
        public static int RetryTime(ref int count)
        {
            // The count is raised before the delay is computed, so a first call with count 0
            // returns 60000 ms. The 86400000 ms cap is reached at count 1440.
            count++;
            int retryTime;
            try
            {
                retryTime = 60000 * count;

                if (retryTime < 86400000)
                    return retryTime;
                else
                    return 86400000;  //24 h
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            return 86400000;
        }

        public static void DegreeTransfer(double value, Label valueLabel)
        {
            try
            {
                // When the root or its settings are null, the label keeps its previous content.
                if (SetMultipleServer.CamPageRoot != null && SetMultipleServer.CamPageRoot.CAMSetting != null)
                {
                    if (value == -1)
                        valueLabel.Content = "N/A";
                    else if (SetMultipleServer.CamPageRoot.CAMSetting.IsFahrenheit)
                    {
                        try
                        {
                            // Unlike DegreeString, the number and the unit are separated by a
                            // space.
                            valueLabel.Content = string.Format("{0} {1}", Math.Round(value * 9 / 5 + 32, 0).ToString(), ConstStrings.Fahrenheit);
                        }
                        catch (Exception ex)
                        {
                            GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
                        }
                    }
                    else
                    {
                        valueLabel.Content = string.Format("{0} {1}", value, ConstStrings.CelsiusUnit);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
    }

    /// <summary>
    /// The integer codes name the kinds of popup: Status is 0 and Spec is 1.
    /// </summary>
    public class PopUpType
    {
        public const int Status = 0;

        public const int Spec = 1;
    }
}
