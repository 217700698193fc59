/*
 * Drives a card with two circular gauges and their labels, used for CPU, GPU or fan readings.
 * UpdateHeatLoad puts a temperature on the left gauge and a load, parsed from text, on the right
 * one. UpdateGpuHeatLoadByIndex either passes the first GPU to UpdateHeatLoad or, in the two-GPU
 * layout, shows each GPU's core load on its own gauge. The two fan methods reuse the same gauges
 * for speeds: a known speed fills the gauge and "N/A" empties it. Errors in the heat and load
 * updates go to the global message queue as stack traces instead of being thrown.
 */
using System;
using System.Windows.Controls;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// A card of the BASIC page: CPU (temperature and load), GPU (one GPU, or two of the same name side by side) or fans (CPU and GPU fan).
    /// </summary>
    public partial class HeatLoadCircularBars : UserControl
    {
        public double AverageTemp = 0;
        public double AverageLoad = 0;
        /// <summary>
        /// Set by the owner to choose the side-by-side layout; it is read only by
        /// UpdateGpuHeatLoadByIndex, which ignores it when fewer than two GPUs are reported.
        /// </summary>
        public bool IsTwoGpuUi = false;

        public HeatLoadCircularBars()
        {
            InitializeComponent();
            Bar1.ChangeBarColor();
            Bar2.ChangeBarColor();
        }

        /// <summary>Temperature in the left gauge, load (a number as text, or null) in the right one.</summary>
        public void UpdateHeatLoad(double temperature, string load, string tag, string name)
        {
            try
            {
                ComponentTag.Content = tag;
                ComponentSpecName.Content = name;
                HeatReadings1.Content = CommonMethod.DegreeString(temperature);
                // The raw temperature is passed straight to the gauge as its percentage value.
                Bar1.SetPercentage(temperature);

                double value;
                // Load is shown only when it parses as a number other than -1, and -1 counts as no
                // reading; "42" gives "42%" and a 42 gauge, while null, "abc" or "-1" give "N/A"
                // and an empty gauge.
                if (load != null && double.TryParse(load, out value) && value != -1)
                {
                    // The original text is shown, not the parsed value, so the caller's formatting
                    // is kept.
                    LoadReadings2.Content = load + "%";
                    Bar2.SetPercentage(value);
                }
                else
                {
                    LoadReadings2.Content = "N/A";
                    Bar2.SetPercentage(0);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        public void UpdateGpuHeatLoadByIndex(MyComputer data)
        {
            try
            {
                // GPUs[0] is read before any check, so a null or empty array ends in the catch
                // below.
                GPU first = data.GPUs[0];
                if (!IsTwoGpuUi || data.GPUs.Length < 2)
                {
                    // Both values are rounded to whole numbers; for example 64.6 and 37.4 give 65
                    // and "37". Math.Round rounds halves to even by default, so 36.5 gives 36.
                    UpdateHeatLoad(Math.Round(first.Temperature, 0), Math.Round(first.CoreLoad, 0).ToString(), "GPU", first.Name);
                    return;
                }

                // In the two-GPU layout both gauges show core load, not temperature; temperatures
                // appear only as text, and the card title takes the first GPU's name.
                GPU second = data.GPUs[1];
                ComponentTag.Content = "GPU";
                ComponentSpecName.Content = first.Name;
                ComponentTag1.Content = "GPU 1";
                ComponentTag2.Content = "GPU 2";
                HeatReadings1.Content = CommonMethod.DegreeString(Math.Round(first.Temperature, 0));
                HeatReadings2.Content = CommonMethod.DegreeString(Math.Round(second.Temperature, 0));
                LoadReadings1.Content = CommonMethod.IsDataExist(Math.Round(first.CoreLoad, 0), "%");
                LoadReadings2.Content = CommonMethod.IsDataExist(Math.Round(second.CoreLoad, 0), "%");
                // The gauges get the unrounded load, while the labels above show the rounded
                // value.
                Bar1.SetPercentage(first.CoreLoad);
                Bar2.SetPercentage(second.CoreLoad);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>CPU fan speed (already formatted, or "N/A") in the left gauge.</summary>
        public void UpdateCpuFanRPM(string rpm)
        {
            // The fan card relabels the shared controls: the tag becomes the fan title and the
            // left gauge caption becomes the CPU RPM label.
            ComponentTag.Content = MainWindow.MyresourceManager.GetString("FAN2", MainWindow.MycultureInfo);
            TempLabel1.Content = "CPU " + MainWindow.MyresourceManager.GetString("RPM", MainWindow.MycultureInfo);
            HeatReadings1.Content = rpm;
            // The gauge is not scaled to the speed: any text other than exactly "N/A" fills it to
            // 100.
            Bar1.SetPercentage(rpm == "N/A" ? 0 : 100);
        }

        /// <summary>Speed of the first GPU's first fan in the right gauge.</summary>
        public void UpdateGpuFanByIndex(MyComputer data)
        {
            string rpm = "N/A";
            // The text stays "N/A" unless the first GPU reports at least one fan; each level is
            // null-checked before GpuFan[0] is read.
            if (data.GPUs != null && data.GPUs.Length > 0 && data.GPUs[0].GpuFan != null && data.GPUs[0].GpuFan.Length > 0)
                rpm = CommonMethod.ValueString(Math.Round(data.GPUs[0].GpuFan[0].Speed, 0));

            LoadLabel2.Content = "GPU " + MainWindow.MyresourceManager.GetString("RPM", MainWindow.MycultureInfo);
            LoadReadings2.Content = rpm;
            Bar2.SetPercentage(rpm == "N/A" ? 0 : 100);
        }
    }
}
