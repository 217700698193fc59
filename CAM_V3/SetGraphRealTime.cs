/*
 * Pushes the latest readings in a GraphDataCache into Telerik line charts and the legend labels
 * under them, for CPU, GPU, RAM and network. Chart series are shifted one step left with the new
 * value written last, either on LineSeries DataPoints or on LineCollection value lists. Legend
 * labels then take the new text and the matching series stroke colour, so the series arrays must
 * be filled first. Each method catches its own exceptions and posts only the stack trace to
 * GlobalMessageQueue, which silently ends the rest of that call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using Telerik.Charting;
using CAMV2.V2_UserControl;
using CAMV2.Hardware.Detect;
using CAMV2.Core;


namespace CAMV2
{
    /// <summary>
    /// Stateless helper: every member is static and works only on the controls, arrays and cache
    /// passed in or on static fields of SetGraph2, MainWindow and the advanced-section controls.
    /// </summary>
    public class SetGraphRealTime
    {
        /// <summary>
        /// Refreshes the CPU and GPU legend labels of the first chart set. It colours them from the
        /// LineCpuSecH/L and LineGpuSecH/L series already held by that set, so those arrays must be
        /// filled before this runs.
        /// </summary>
        public static void PrintRealTimeSec(AllCount _graphCount, GraphDataCache data)
        {
            UpdateCpuHeatLoadLabelUnderCharts(SetGraph2.SetAndCleanCharts, _graphCount.GraphCount.CpuCount, data, SetGraph2.SetAndCleanCharts.LineCpuSecH, SetGraph2.SetAndCleanCharts.LineCpuSecL);
            UpdateGpuHeatLoadLabelUnderCharts(SetGraph2.SetAndCleanCharts, _graphCount.GraphCount.GpuCount, data, SetGraph2.SetAndCleanCharts.LineGpuSecH, SetGraph2.SetAndCleanCharts.LineGpuSecL);
        }

        /// <summary>
        /// Does the same as PrintRealTimeSec for the second chart set, SetAndCleanCharts2, using
        /// that set's own series arrays and labels.
        /// </summary>
        public static void PrintRealTimeSec2(AllCount _graphCount, GraphDataCache data)
        {
            UpdateCpuHeatLoadLabelUnderCharts(SetGraph2.SetAndCleanCharts2, _graphCount.GraphCount.CpuCount, data, SetGraph2.SetAndCleanCharts2.LineCpuSecH, SetGraph2.SetAndCleanCharts2.LineCpuSecL);
            UpdateGpuHeatLoadLabelUnderCharts(SetGraph2.SetAndCleanCharts2, _graphCount.GraphCount.GpuCount, data, SetGraph2.SetAndCleanCharts2.LineGpuSecH, SetGraph2.SetAndCleanCharts2.LineGpuSecL);
        }

        /// <summary>
        /// Shifts the 60-point CPU, GPU, RAM and network collections of the first chart set, then
        /// rewrites the start and end time labels of all four periods. The device counts come from
        /// _graphCount, so each collection array needs at least that many entries.
        /// </summary>
        public static void Print60MinuteCharts(AllCount _graphCount, GraphDataCache data)
        {
            // Passes 60 as the point count, so each value list must hold at least 60 entries. The
            // oldest value is dropped and the newest is written at index 59.
            UpdateCpuCollection(60, _graphCount.GraphCount.CpuCount, data, SetGraph2.SetAndCleanCharts.CollectionCpuMinH, SetGraph2.SetAndCleanCharts.CollectionCpuMinL);
            UpdateGpuCollection(60, _graphCount.GraphCount.GpuCount, data, SetGraph2.SetAndCleanCharts.CollectionGpuMinH, SetGraph2.SetAndCleanCharts.CollectionGpuMinL);
            UpdateRamCollection(60, _graphCount.GraphCount.RamCount, data, SetGraph2.SetAndCleanCharts.CollectionRamMin);
            UpdateNetCollection(60, _graphCount.GraphCount.NetCount, data, SetGraph2.SetAndCleanCharts.CollectionNetMin);
            // Period indexes 0 to 3 pick the second, 60-minute, 24-hour and week ranges in
            // PrintNetTimeLabel. Each call fills both labels in its now and past arrays.
            PrintNetTimeLabel(0, SetGraph2.SetAndCleanCharts.LegendNetSecNowTime, SetGraph2.SetAndCleanCharts.LegendNetSecPastTime);
            PrintNetTimeLabel(1, SetGraph2.SetAndCleanCharts.LegendNet60minNowTime, SetGraph2.SetAndCleanCharts.LegendNet60minPastTime);
            PrintNetTimeLabel(2, SetGraph2.SetAndCleanCharts.LegendNet24hrNowTime, SetGraph2.SetAndCleanCharts.LegendNet24hrPastTime);
            PrintNetTimeLabel(3, SetGraph2.SetAndCleanCharts.LegendNetWeekNowTime, SetGraph2.SetAndCleanCharts.LegendNetWeekPastTime);
        }

        /// <summary>
        /// For the second chart set only the network time labels are refreshed here; no collection
        /// is shifted.
        /// </summary>
        public static void Print60MinuteCharts2(AllCount _graphCount, GraphDataCache data)
        {
            PrintNetTimeLabel(0, SetGraph2.SetAndCleanCharts2.LegendNetSecNowTime, SetGraph2.SetAndCleanCharts2.LegendNetSecPastTime);
            PrintNetTimeLabel(1, SetGraph2.SetAndCleanCharts2.LegendNet60minNowTime, SetGraph2.SetAndCleanCharts2.LegendNet60minPastTime);
            PrintNetTimeLabel(2, SetGraph2.SetAndCleanCharts2.LegendNet24hrNowTime, SetGraph2.SetAndCleanCharts2.LegendNet24hrPastTime);
            PrintNetTimeLabel(3, SetGraph2.SetAndCleanCharts2.LegendNetWeekNowTime, SetGraph2.SetAndCleanCharts2.LegendNetWeekPastTime);
        }

        /// <summary>
        /// For each of the first _count CPUs, writes temperature and load text into the legend
        /// labels and colours the labels of all four periods. Heat labels take the heat series
        /// stroke and load labels take the load series stroke. The catch sits outside the loop, so
        /// an out-of-range index stops the remaining CPUs without reporting which one failed.
        /// </summary>
        public static void UpdateCpuHeatLoadLabelUnderCharts(SetAndCleanChart setAndCleanCharts, int _count,GraphDataCache data, LineSeries[] _lineHeat, LineSeries[] _lineLoad)
        {
            try
            {
                for (int CpuCount = 0; CpuCount < _count; CpuCount++)
                {
                    // The per-second labels get new text only while connected to the realtime
                    // server, so otherwise they keep their last text. The 60-minute labels below
                    // are written every time.
                    if (MainWindow.IfConnectingToRealtimeServer)
                        setAndCleanCharts.LegendCpuSecHeat[CpuCount].Content = V2_Class.CommonMethod.DegreeString(Math.Floor(data.CPUs[CpuCount].Temperature));
                    // The temperature is floored before formatting, so 63.9 and 63.1 both show as
                    // 63.
                    setAndCleanCharts.LegendCpu60minHeat[CpuCount].Content = V2_Class.CommonMethod.DegreeString(Math.Floor(data.CPUs[CpuCount].Temperature));

                    if (MainWindow.IfConnectingToRealtimeServer)
                        setAndCleanCharts.LegendCpuSecLoad[CpuCount].Content = (Math.Round(data.CPUs[CpuCount].Load, 1)).ToString() + "%";
                    setAndCleanCharts.LegendCpu60minLoad[CpuCount].Content = (Math.Round(data.CPUs[CpuCount].Load, 1)).ToString() + "%";

                    // Colours are copied on every call, even when the text was not updated, so a
                    // change to a series stroke appears on the labels at the next refresh.
                    setAndCleanCharts.LegendCpuSecHeat[CpuCount].Foreground = _lineHeat[CpuCount].Stroke;
                    setAndCleanCharts.LegendCpu60minHeat[CpuCount].Foreground = _lineHeat[CpuCount].Stroke;
                    setAndCleanCharts.LegendCpu24hrHeat[CpuCount].Foreground = _lineHeat[CpuCount].Stroke;
                    setAndCleanCharts.LegendCpuWeekHeat[CpuCount].Foreground = _lineHeat[CpuCount].Stroke;

                    setAndCleanCharts.LegendCpuSecLoad[CpuCount].Foreground = _lineLoad[CpuCount].Stroke;
                    setAndCleanCharts.LegendCpu60minLoad[CpuCount].Foreground = _lineLoad[CpuCount].Stroke;
                    setAndCleanCharts.LegendCpu24hrLoad[CpuCount].Foreground = _lineLoad[CpuCount].Stroke;
                    setAndCleanCharts.LegendCpuWeekLoad[CpuCount].Foreground = _lineLoad[CpuCount].Stroke;
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is posted, not the exception message.
                GlobalMessageQueue.PostMessage(ex.StackTrace); 
            }
        }

        /// <summary>
        /// GPU counterpart of UpdateCpuHeatLoadLabelUnderCharts. Load comes from CoreLoad, with the
        /// same floor, one-decimal rounding, server-connection gate and colouring.
        /// </summary>
        public static void UpdateGpuHeatLoadLabelUnderCharts(SetAndCleanChart setAndCleanCharts, int _count, GraphDataCache data, LineSeries[] _lineHeat, LineSeries[] _lineLoad)
        {
            try
            {
                for (int Gpucount = 0; Gpucount < _count; Gpucount++)
                {
                    if (MainWindow.IfConnectingToRealtimeServer)
                        setAndCleanCharts.LegendGpuSecHeat[Gpucount].Content = V2_Class.CommonMethod.DegreeString(Math.Floor(data.GPUs[Gpucount].Temperature));
                    setAndCleanCharts.LegendGpu60minHeat[Gpucount].Content = V2_Class.CommonMethod.DegreeString(Math.Floor(data.GPUs[Gpucount].Temperature));

                    if (MainWindow.IfConnectingToRealtimeServer)
                        setAndCleanCharts.LegendGpuSecLoad[Gpucount].Content = (Math.Round(data.GPUs[Gpucount].CoreLoad, 1)).ToString() + "%";
                    setAndCleanCharts.LegendGpu60minLoad[Gpucount].Content = (Math.Round(data.GPUs[Gpucount].CoreLoad, 1)).ToString() + "%";

                    setAndCleanCharts.LegendGpuSecHeat[Gpucount].Foreground = _lineHeat[Gpucount].Stroke;
                    setAndCleanCharts.LegendGpu60minHeat[Gpucount].Foreground = _lineHeat[Gpucount].Stroke;
                    setAndCleanCharts.LegendGpu24hrHeat[Gpucount].Foreground = _lineHeat[Gpucount].Stroke;
                    setAndCleanCharts.LegendGpuWeekHeat[Gpucount].Foreground = _lineHeat[Gpucount].Stroke;

                    setAndCleanCharts.LegendGpuSecLoad[Gpucount].Foreground = _lineLoad[Gpucount].Stroke;
                    setAndCleanCharts.LegendGpu60minLoad[Gpucount].Foreground = _lineLoad[Gpucount].Stroke;
                    setAndCleanCharts.LegendGpu24hrLoad[Gpucount].Foreground = _lineLoad[Gpucount].Stroke;
                    setAndCleanCharts.LegendGpuWeekLoad[Gpucount].Foreground = _lineLoad[Gpucount].Stroke;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        /// <summary>
        /// For each full-screen CPU chart, caches its first series as heat and its second as load
        /// in the caller's arrays. It shifts both series one step left, writes the newest reading
        /// last, and then refreshes the full-screen labels. Each chart needs at least two series
        /// with at least _pointcount DataPoints. A _pointcount of zero indexes -1 and ends in the
        /// catch.
        /// </summary>
        public static void PrintCpuRealTimeFullScreen(Telerik.Windows.Controls.RadCartesianChart[] Chart, int _pointcount, int _count, LineSeries[] _lineHeat, LineSeries[] _lineLoad, GraphDataCache data, V2_Class.NewSetAndCleanChart setAndCleanCharts)
        {
            try
            {
                for (int CpuCount = 0; CpuCount < _count; CpuCount++)
                {
                    // The series is stored back into the caller's array element, so the label
                    // update that follows can read its Stroke.
                    _lineHeat[CpuCount] = (LineSeries)Chart[CpuCount].Series[0];
                    _lineHeat[CpuCount].DataPoints[_pointcount - 1].Value = data.CPUs[CpuCount].Temperature;
                    // Each point takes the value of its right-hand neighbour, moving the window
                    // one place toward index 0.
                    for (int index = 0; index < _pointcount - 1; index++)
                    {
                        _lineHeat[CpuCount].DataPoints[index].Value = _lineHeat[CpuCount].DataPoints[index + 1].Value;
                    }
                    // The current temperature ends up at the last point after the shift.
                    _lineHeat[CpuCount].DataPoints[_pointcount - 1].Value = data.CPUs[CpuCount].Temperature;

                    _lineLoad[CpuCount] = (LineSeries)Chart[CpuCount].Series[1];
                    _lineLoad[CpuCount].DataPoints[_pointcount - 1].Value = data.CPUs[CpuCount].Load;
                    for (int index = 0; index < _pointcount - 1; index++)
                    {
                        _lineLoad[CpuCount].DataPoints[index].Value = _lineLoad[CpuCount].DataPoints[index + 1].Value;
                    }
                    _lineLoad[CpuCount].DataPoints[_pointcount - 1].Value = data.CPUs[CpuCount].Load;
                }
                // Runs once after every chart is shifted; an exception in any chart skips it.
                UpdateCpuHeatLoadLabelFullScreen(setAndCleanCharts, _count, data, _lineHeat, _lineLoad);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        /// <summary>
        /// Like UpdateCpuHeatLoadLabelUnderCharts, but it writes to the full-screen chart object,
        /// whose label arrays are not split into CPU and GPU. The per-second text is again written
        /// only while connected to the realtime server.
        /// </summary>
        public static void UpdateCpuHeatLoadLabelFullScreen(V2_Class.NewSetAndCleanChart setAndCleanCharts, int _count, GraphDataCache data, LineSeries[] _lineHeat, LineSeries[] _lineLoad)
        {
            try
            {
                for (int CpuCount = 0; CpuCount < _count; CpuCount++)
                {
                    // Temperature is floored and load is rounded to one decimal with a "%" suffix,
                    // matching the under-chart labels.
                    if (MainWindow.IfConnectingToRealtimeServer)
                        setAndCleanCharts.LegendSecHeat[CpuCount].Content = V2_Class.CommonMethod.DegreeString(Math.Floor(data.CPUs[CpuCount].Temperature));
                    setAndCleanCharts.Legend60minHeat[CpuCount].Content = V2_Class.CommonMethod.DegreeString(Math.Floor(data.CPUs[CpuCount].Temperature));

                    if (MainWindow.IfConnectingToRealtimeServer)
                        setAndCleanCharts.LegendSecLoad[CpuCount].Content = (Math.Round(data.CPUs[CpuCount].Load, 1)).ToString() + "%";
                    setAndCleanCharts.Legend60minLoad[CpuCount].Content = (Math.Round(data.CPUs[CpuCount].Load, 1)).ToString() + "%";

                    setAndCleanCharts.LegendSecHeat[CpuCount].Foreground = _lineHeat[CpuCount].Stroke;
                    setAndCleanCharts.Legend60minHeat[CpuCount].Foreground = _lineHeat[CpuCount].Stroke;
                    setAndCleanCharts.Legend24hrHeat[CpuCount].Foreground = _lineHeat[CpuCount].Stroke;
                    setAndCleanCharts.LegendWeekHeat[CpuCount].Foreground = _lineHeat[CpuCount].Stroke;

                    setAndCleanCharts.LegendSecLoad[CpuCount].Foreground = _lineLoad[CpuCount].Stroke;
                    setAndCleanCharts.Legend60minLoad[CpuCount].Foreground = _lineLoad[CpuCount].Stroke;
                    setAndCleanCharts.Legend24hrLoad[CpuCount].Foreground = _lineLoad[CpuCount].Stroke;
                    setAndCleanCharts.LegendWeekLoad[CpuCount].Foreground = _lineLoad[CpuCount].Stroke;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        /// <summary>
        /// GPU version of PrintCpuRealTimeFullScreen. It reads Temperature into the first series
        /// and CoreLoad into the second, then calls UpdateGpuHeatLoadLabelFullScreen with the
        /// filled arrays.
        /// </summary>
        public static void PrintGpuRealTimeChartFullScreen(Telerik.Windows.Controls.RadCartesianChart[] Chart, int _pointcount, int _count, LineSeries[] _lineHeat, LineSeries[] _lineLoad, GraphDataCache data, V2_Class.NewSetAndCleanChart setAndCleanCharts)
        {
            try
            {
                for (int Gpucount = 0; Gpucount < _count; Gpucount++)
                {
                    _lineHeat[Gpucount] = (LineSeries)Chart[Gpucount].Series[0];
                    _lineHeat[Gpucount].DataPoints[_pointcount - 1].Value = data.GPUs[Gpucount].Temperature;
                    for (int index = 0; index < _pointcount - 1; index++)
                    {
                        _lineHeat[Gpucount].DataPoints[index].Value = _lineHeat[Gpucount].DataPoints[index + 1].Value;
                    }
                    _lineHeat[Gpucount].DataPoints[_pointcount - 1].Value = data.GPUs[Gpucount].Temperature;

                    _lineLoad[Gpucount] = (LineSeries)Chart[Gpucount].Series[1];
                    _lineLoad[Gpucount].DataPoints[_pointcount - 1].Value = data.GPUs[Gpucount].CoreLoad;
                    for (int index = 0; index < _pointcount - 1; index++)
                    {
                        _lineLoad[Gpucount].DataPoints[index].Value = _lineLoad[Gpucount].DataPoints[index + 1].Value;
                    }
                    _lineLoad[Gpucount].DataPoints[_pointcount - 1].Value = data.GPUs[Gpucount].CoreLoad;
                }
                // Full-screen GPU labels are refreshed only after every GPU chart is shifted.
                UpdateGpuHeatLoadLabelFullScreen(setAndCleanCharts, _count, data, _lineHeat, _lineLoad);
            }
            catch (Exception ex)
            { GlobalMessageQueue.PostMessage(ex.StackTrace); }
        }

        /// <summary>
        /// Writes GPU temperature and CoreLoad into the same full-screen label arrays the CPU
        /// version uses. Which one is shown depends on which method the caller runs.
        /// </summary>
        public static void UpdateGpuHeatLoadLabelFullScreen(V2_Class.NewSetAndCleanChart setAndCleanCharts, int _count, GraphDataCache data, LineSeries[] _lineHeat, LineSeries[] _lineLoad)
        {
            try
            {
                for (int Gpucount = 0; Gpucount < _count; Gpucount++)
                {
                    if (MainWindow.IfConnectingToRealtimeServer)
                        setAndCleanCharts.LegendSecHeat[Gpucount].Content = V2_Class.CommonMethod.DegreeString(Math.Floor(data.GPUs[Gpucount].Temperature));
                    setAndCleanCharts.Legend60minHeat[Gpucount].Content = V2_Class.CommonMethod.DegreeString(Math.Floor(data.GPUs[Gpucount].Temperature));

                    if (MainWindow.IfConnectingToRealtimeServer)
                        setAndCleanCharts.LegendSecLoad[Gpucount].Content = (Math.Round(data.GPUs[Gpucount].CoreLoad, 1)).ToString() + "%";
                    setAndCleanCharts.Legend60minLoad[Gpucount].Content = (Math.Round(data.GPUs[Gpucount].CoreLoad, 1)).ToString() + "%";

                    setAndCleanCharts.LegendSecHeat[Gpucount].Foreground = _lineHeat[Gpucount].Stroke;
                    setAndCleanCharts.Legend60minHeat[Gpucount].Foreground = _lineHeat[Gpucount].Stroke;
                    setAndCleanCharts.Legend24hrHeat[Gpucount].Foreground = _lineHeat[Gpucount].Stroke;
                    setAndCleanCharts.LegendWeekHeat[Gpucount].Foreground = _lineHeat[Gpucount].Stroke;

                    setAndCleanCharts.LegendSecLoad[Gpucount].Foreground = _lineLoad[Gpucount].Stroke;
                    setAndCleanCharts.Legend60minLoad[Gpucount].Foreground = _lineLoad[Gpucount].Stroke;
                    setAndCleanCharts.Legend24hrLoad[Gpucount].Foreground = _lineLoad[Gpucount].Stroke;
                    setAndCleanCharts.LegendWeekLoad[Gpucount].Foreground = _lineLoad[Gpucount].Stroke;
                }
            }
            catch (Exception ex)
            { GlobalMessageQueue.PostMessage(ex.StackTrace); }
        }

        /// <summary>
        /// Sets IsBatchModeActive to false on each paired heat and load value list. The loop length
        /// comes from loadCollection, so heatCollection must be at least as long.
        /// </summary>
        public static void OpenCollection1(V2_Class.LineCollection[] heatCollection, V2_Class.LineCollection[] loadCollection)
        {
            try
            {
                // A null load array returns at once. A null heat array with a non-null load array
                // ends in the catch.
                if (loadCollection == null) return;
                for (int CPUcount = 0; CPUcount < loadCollection.Length; CPUcount++)
                {
                    heatCollection[CPUcount].ValueList.IsBatchModeActive = false;
                    loadCollection[CPUcount].ValueList.IsBatchModeActive = false;
                }
            }
            catch (Exception ex)
            { GlobalMessageQueue.PostMessage(ex.StackTrace); }
        }

        /// <summary>
        /// Single-array version of OpenCollection1, for lists without a heat partner.
        /// </summary>
        public static void OpenCollection2(V2_Class.LineCollection[] loadCollection)
        {
            try
            {
                if (loadCollection == null) return;
                for (int RAMcount = 0; RAMcount < loadCollection.Length; RAMcount++)
                {
                    loadCollection[RAMcount].ValueList.IsBatchModeActive = false;
                }
            }
            catch (Exception ex)
            { GlobalMessageQueue.PostMessage(ex.StackTrace); }
        }

        /// <summary>
        /// Sets IsBatchModeActive back to true on each paired list. The loop is bounded by
        /// loadCollection's length, as in OpenCollection1.
        /// </summary>
        public static void CloseCollection1(V2_Class.LineCollection[] heatCollection, V2_Class.LineCollection[] loadCollection)
        {
            try
            {
                if (loadCollection == null) return;
                for (int CPUcount = 0; CPUcount < loadCollection.Length; CPUcount++)
                {
                    heatCollection[CPUcount].ValueList.IsBatchModeActive = true;
                    loadCollection[CPUcount].ValueList.IsBatchModeActive = true;
                }
            }
            catch (Exception ex)
            { GlobalMessageQueue.PostMessage(ex.StackTrace); }
        }

        /// <summary>
        /// Single-array version of CloseCollection1; it sets the flag to true on every list and
        /// returns on a null array.
        /// </summary>
        public static void CloseCollection2(V2_Class.LineCollection[] loadCollection)
        {
            try
            {
                if (loadCollection == null) return;
                for (int RAMcount = 0; RAMcount < loadCollection.Length; RAMcount++)
                {
                    loadCollection[RAMcount].ValueList.IsBatchModeActive = true;
                }
            }
            catch (Exception ex)
            { GlobalMessageQueue.PostMessage(ex.StackTrace); }
        }

        #region Update bar Realtime charts
        /// <summary>
        /// For each CPU, turns batch mode on for both lists, shifts them one slot left and stores
        /// the new temperature and load at index _pointcount - 1. With _pointcount 60, index 0
        /// takes the old index 1, and so on up to index 58, which takes the old index 59. The new
        /// reading then goes to index 59.
        /// </summary>
        public static void UpdateCpuCollection(int _pointcount, int _count, GraphDataCache data, V2_Class.LineCollection[] heatCollection, V2_Class.LineCollection[] loadCollection)
        {
            try
            {
                for (int CPUcount = 0; CPUcount < _count; CPUcount++)
                {
                    // The flag is set before the shift and is cleared again below only in some
                    // cases.
                    heatCollection[CPUcount].ValueList.IsBatchModeActive = true;
                    loadCollection[CPUcount].ValueList.IsBatchModeActive = true;
                    for (int index = 0; index < _pointcount - 1; index++)
                    {
                        heatCollection[CPUcount].ValueList[index] = heatCollection[CPUcount].ValueList[index + 1];
                        loadCollection[CPUcount].ValueList[index] = loadCollection[CPUcount].ValueList[index + 1];
                    }
                    heatCollection[CPUcount].ValueList[_pointcount - 1] = data.CPUs[CPUcount].Temperature;
                    loadCollection[CPUcount].ValueList[_pointcount - 1] = data.CPUs[CPUcount].Load;
                    // The flag is turned back off only for the big CAM size, or when a per-second
                    // view of the advanced CPU panel is selected and that panel is open. In every
                    // other case the lists stay in batch mode until something like OpenCollection1
                    // clears it.
                    if (MainWindow.WhichCAMSize == Core.XMLRecord.SizeOfCAM.bigCAM || ((V2_UserControl.V2AdvancedCPU.IsSecSelected1 || V2AdvancedCPU.IsSecSelected2) && AdvancedSection.IsCpuOpen))
                    {
                        heatCollection[CPUcount].ValueList.IsBatchModeActive = false;
                        loadCollection[CPUcount].ValueList.IsBatchModeActive = false;
                    }
                }
            }
            catch (Exception ex)
            { GlobalMessageQueue.PostMessage(ex.StackTrace); }
        }

        /// <summary>
        /// GPU version of UpdateCpuCollection. It stores Temperature and CoreLoad, and checks the
        /// advanced GPU panel's selection and open flags before leaving batch mode.
        /// </summary>
        public static void UpdateGpuCollection(int _pointcount, int _count, GraphDataCache data, V2_Class.LineCollection[] heatCollection, V2_Class.LineCollection[] loadCollection)
        {
            try
            {
                for (int Gpucount = 0; Gpucount < _count; Gpucount++)
                {
                    heatCollection[Gpucount].ValueList.IsBatchModeActive = true;
                    loadCollection[Gpucount].ValueList.IsBatchModeActive = true;
                    for (int index = 0; index < _pointcount - 1; index++)
                    {
                        heatCollection[Gpucount].ValueList[index] = heatCollection[Gpucount].ValueList[index + 1];
                        loadCollection[Gpucount].ValueList[index] = loadCollection[Gpucount].ValueList[index + 1];
                    }
                    heatCollection[Gpucount].ValueList[_pointcount - 1] = data.GPUs[Gpucount].Temperature;
                    loadCollection[Gpucount].ValueList[_pointcount - 1] = data.GPUs[Gpucount].CoreLoad;
                    // The same rule as for CPU, but gated on V2AdvancedGPU's selection flags and
                    // AdvancedSection.IsGpuOpen.
                    if (MainWindow.WhichCAMSize == Core.XMLRecord.SizeOfCAM.bigCAM || ((V2_UserControl.V2AdvancedGPU.IsSecSelected1 || V2AdvancedGPU.IsSecSelected2) && AdvancedSection.IsGpuOpen))
                    {
                        heatCollection[Gpucount].ValueList.IsBatchModeActive = false;
                        loadCollection[Gpucount].ValueList.IsBatchModeActive = false;
                    }
                }
            }
            catch (Exception ex)
            { GlobalMessageQueue.PostMessage(ex.StackTrace); }
        }

        /// <summary>
        /// Shifts each RAM load list one slot left and writes data.RAM.Load last. Every entry in
        /// the array receives the same single RAM reading.
        /// </summary>
        public static void UpdateRamCollection(int _pointcount, int _count, GraphDataCache data, V2_Class.LineCollection[] loadCollection)
        {
            try
            {
                for (int RAMcount = 0; RAMcount < _count; RAMcount++)
                {
                    loadCollection[RAMcount].ValueList.IsBatchModeActive = true;
                    for (int index = 0; index < _pointcount - 1; index++)
                    {
                        loadCollection[RAMcount].ValueList[index] = loadCollection[RAMcount].ValueList[index + 1];
                    }
                    loadCollection[RAMcount].ValueList[_pointcount - 1] = data.RAM.Load;
                    // Batch mode is cleared only for the big CAM size or an open advanced RAM
                    // panel with a per-second view selected.
                    if (MainWindow.WhichCAMSize == Core.XMLRecord.SizeOfCAM.bigCAM || ((V2_UserControl.V2AdvancedRAM.IsSecSelected1 || V2AdvancedRAM.IsSecSelected2) && AdvancedSection.IsRamOpen))
                    {
                        loadCollection[RAMcount].ValueList.IsBatchModeActive = false;
                    }
                }
            }
            catch (Exception ex)
            { GlobalMessageQueue.PostMessage(ex.StackTrace); }
        }

        /// <summary>
        /// Shifts each network list one slot left and writes the newest network value last.
        /// </summary>
        public static void UpdateNetCollection(int _pointcount, int _count, GraphDataCache data, V2_Class.LineCollection[] loadCollection)
        {

            try
            {
                for (int NetCount = 0; NetCount < _count; NetCount++)
                {
                    loadCollection[NetCount].ValueList.IsBatchModeActive = true;
                    for (int index = 0; index < _pointcount - 1; index++)
                    {
                        loadCollection[NetCount].ValueList[index] = loadCollection[NetCount].ValueList[index + 1];
                    }
                    // Index 0 takes Upload and index 1 takes Download, both cast to double. Any
                    // list past index 1 is shifted but gets no new last value, so it repeats its
                    // previous last value.
                    if (NetCount == 0) loadCollection[NetCount].ValueList[_pointcount - 1] = (double)data.NetStatus.Upload;
                    else if (NetCount == 1) loadCollection[NetCount].ValueList[_pointcount - 1] = (double)data.NetStatus.Download;
                    // The batch-mode release depends on the advanced network panel's selection
                    // flags and AdvancedSection.IsNetOpen.
                    if (MainWindow.WhichCAMSize == Core.XMLRecord.SizeOfCAM.bigCAM || ((V2_UserControl.V2AdvancedNET.IsSecSelected1 || V2AdvancedNET.IsSecSelected2) && AdvancedSection.IsNetOpen))
                    {
                        loadCollection[NetCount].ValueList.IsBatchModeActive = false;
                    }
                }
            }
            catch (Exception ex)
            { GlobalMessageQueue.PostMessage(ex.StackTrace); }
        }
        #endregion

        /// <summary>
        /// Shifts the CPU heat and load line series of the main charts in the same way as the
        /// full-screen version. It then refreshes the under-chart labels of the given chart set.
        /// Series[0] must be the heat line and Series[1] the load line.
        /// </summary>
        public static void PrintCpuRealTimeChartHeatLoad(Telerik.Windows.Controls.RadCartesianChart[] Chart, int _pointcount, int _count, LineSeries[] _lineHeat, LineSeries[] _lineLoad, GraphDataCache data, SetAndCleanChart setAndCleanCharts)
        {
            try
            {
                for (int CpuCount = 0; CpuCount < _count; CpuCount++)
                {
                    _lineHeat[CpuCount] = (LineSeries)Chart[CpuCount].Series[0];
                    _lineHeat[CpuCount].DataPoints[_pointcount - 1].Value = data.CPUs[CpuCount].Temperature;
                    for (int index = 0; index < _pointcount - 1; index++)
                    {
                        _lineHeat[CpuCount].DataPoints[index].Value = _lineHeat[CpuCount].DataPoints[index + 1].Value;
                    }
                    _lineHeat[CpuCount].DataPoints[_pointcount - 1].Value = data.CPUs[CpuCount].Temperature;

                    _lineLoad[CpuCount] = (LineSeries)Chart[CpuCount].Series[1];
                    _lineLoad[CpuCount].DataPoints[_pointcount - 1].Value = data.CPUs[CpuCount].Load;
                    for (int index = 0; index < _pointcount - 1; index++)
                    {
                        _lineLoad[CpuCount].DataPoints[index].Value = _lineLoad[CpuCount].DataPoints[index + 1].Value;
                    }
                    _lineLoad[CpuCount].DataPoints[_pointcount - 1].Value = data.CPUs[CpuCount].Load;
                }
                // Label colours come from the series just cached in _lineHeat and _lineLoad.
                UpdateCpuHeatLoadLabelUnderCharts(setAndCleanCharts, _count, data, _lineHeat, _lineLoad);
            }
            catch (Exception ex)
            { GlobalMessageQueue.PostMessage(ex.StackTrace); }
        }

        /// <summary>
        /// GPU version of PrintCpuRealTimeChartHeatLoad: Temperature goes to Series[0] and CoreLoad
        /// to Series[1] of each chart.
        /// </summary>
        public static void PrintGpuRealTimeChartHeatLoad(Telerik.Windows.Controls.RadCartesianChart[] Chart, int _pointcount, int _count, LineSeries[] _lineHeat, LineSeries[] _lineLoad, GraphDataCache data, SetAndCleanChart setAndCleanCharts)
        {
            try
            {
                for (int Gpucount = 0; Gpucount < _count; Gpucount++)
                {
                    _lineHeat[Gpucount] = (LineSeries)Chart[Gpucount].Series[0];
                    _lineHeat[Gpucount].DataPoints[_pointcount - 1].Value = data.GPUs[Gpucount].Temperature;
                    for (int index = 0; index < _pointcount - 1; index++)
                    {
                        _lineHeat[Gpucount].DataPoints[index].Value = _lineHeat[Gpucount].DataPoints[index + 1].Value;
                    }
                    _lineHeat[Gpucount].DataPoints[_pointcount - 1].Value = data.GPUs[Gpucount].Temperature;

                    _lineLoad[Gpucount] = (LineSeries)Chart[Gpucount].Series[1];
                    _lineLoad[Gpucount].DataPoints[_pointcount - 1].Value = data.GPUs[Gpucount].CoreLoad;
                    for (int index = 0; index < _pointcount - 1; index++)
                    {
                        _lineLoad[Gpucount].DataPoints[index].Value = _lineLoad[Gpucount].DataPoints[index + 1].Value;
                    }
                    _lineLoad[Gpucount].DataPoints[_pointcount - 1].Value = data.GPUs[Gpucount].CoreLoad;
                }
                // Called after all GPU charts are shifted; an exception in any chart skips the
                // label refresh.
                UpdateGpuHeatLoadLabelUnderCharts(setAndCleanCharts, _count, data, _lineHeat, _lineLoad);
            }
            catch (Exception ex)
            { GlobalMessageQueue.PostMessage(ex.StackTrace); }
        }

        /// <summary>
        /// Shifts only the load line of each RAM chart and writes data.RAM.Load last. No labels are
        /// updated here.
        /// </summary>
        public static void PrintRamRealTimeChartHeatLoad(Telerik.Windows.Controls.RadCartesianChart[] Chart, int _pointcount, int _count, LineSeries[] _lineLoad, GraphDataCache data)
        {
            try
            {
                for (int RAMcount = 0; RAMcount < _count; RAMcount++)
                {
                    // RAM load is read from Series[1], so each RAM chart needs at least two series
                    // even though only the second is used.
                    _lineLoad[RAMcount] = (LineSeries)Chart[RAMcount].Series[1];
                    _lineLoad[RAMcount].DataPoints[_pointcount - 1].Value = data.RAM.Load;
                    for (int index = 0; index < _pointcount - 1; index++)
                    {
                        _lineLoad[RAMcount].DataPoints[index].Value = _lineLoad[RAMcount].DataPoints[index + 1].Value;
                    }
                    _lineLoad[RAMcount].DataPoints[_pointcount - 1].Value = data.RAM.Load;
                }
            }
            catch (Exception ex)
            { GlobalMessageQueue.PostMessage(ex.StackTrace); }
        }

        /// <summary>
        /// Shifts the single line of each network chart. Chart 0 takes Upload and chart 1 takes
        /// Download. Charts past index 1 are shifted without a new value, so their last value
        /// repeats.
        /// </summary>
        public static void PrintNetRealTimeChartLoad(Telerik.Windows.Controls.RadCartesianChart[] Chart, int _pointcount, int _count, LineSeries[] _lineLoad, GraphDataCache data)
        {
            try
            {
                for (int NetCount = 0; NetCount < _count; NetCount++)
                {
                    // Network charts keep their only line in Series[0], unlike the RAM charts.
                    _lineLoad[NetCount] = (LineSeries)Chart[NetCount].Series[0];
                    if (NetCount == 0) _lineLoad[NetCount].DataPoints[_pointcount - 1].Value = (double)data.NetStatus.Upload;
                    else if (NetCount == 1) _lineLoad[NetCount].DataPoints[_pointcount - 1].Value = (double)data.NetStatus.Download;
                    for (int index = 0; index < _pointcount - 1; index++)
                    {
                        _lineLoad[NetCount].DataPoints[index].Value = _lineLoad[NetCount].DataPoints[index + 1].Value;
                    }
                    if (NetCount == 0) _lineLoad[NetCount].DataPoints[_pointcount - 1].Value = (double)data.NetStatus.Upload;
                    else if (NetCount == 1) _lineLoad[NetCount].DataPoints[_pointcount - 1].Value = (double)data.NetStatus.Download;
                }
            }
            catch (Exception ex)
            { GlobalMessageQueue.PostMessage(ex.StackTrace); }
        }

        /// <summary>
        /// Writes the start and end labels of a time range. Periods 0 and 1 use a 24-hour "HH:mm"
        /// form, and periods 2 and 3 use a "MM/dd" date. Both label arrays need at least two
        /// entries. An unmatched periodIndex rewrites nothing but still copies entry 0 to entry 1.
        /// </summary>
        public static void PrintNetTimeLabel(int periodIndex, Label[] nowTimelabel, Label[] pastTimelabel)
        {
            // The local clock is read once into dt, so both labels of the period-0 and period-1
            // ranges use the same instant.
            DateTime dt = DateTime.Now;
            TimeSpan ts = new TimeSpan(24, 0, 0);
            DateTime dtt = DateTime.Now - ts;

            try
            {
                if (periodIndex == 0)
                {
                    // Hour and minute are zero-padded, so 9:05 is shown as "09:05".
                    nowTimelabel[0].Content = dt.Hour.ToString().PadLeft(2, '0') + ":" + dt.Minute.ToString().PadLeft(2, '0');
                    // For period 0 the past label is two minutes earlier: at 14:07 it shows
                    // "14:05".
                    ts = new TimeSpan(0, 2, 0);
                    dt = dt - ts;
                    pastTimelabel[0].Content = dt.Hour.ToString().PadLeft(2, '0') + ":" + dt.Minute.ToString().PadLeft(2, '0');
                }
                else if (periodIndex == 1)
                {
                    nowTimelabel[0].Content = dt.Hour.ToString().PadLeft(2, '0') + ":" + dt.Minute.ToString().PadLeft(2, '0');
                    // For period 1 the past label is 59 minutes earlier: at 14:07 it shows
                    // "13:08".
                    ts = new TimeSpan(0, 59, 0);
                    dt = dt - ts;
                    pastTimelabel[0].Content = dt.Hour.ToString().PadLeft(2, '0') + ":" + dt.Minute.ToString().PadLeft(2, '0');
                }
                else if (periodIndex == 2)
                {
                    // For period 2 the end date is taken one hour back. At 00:30 on 03/05 this
                    // gives 23:30 on 03/04, so the label shows "03/04".
                    ts = new TimeSpan(1, 0, 0);
                    dtt = dt - ts;
                    nowTimelabel[0].Content = dtt.Month.ToString().PadLeft(2, '0') + "/" + dtt.Day.ToString().PadLeft(2, '0');
                    // A further 23 h 59 min back from that point gives 23:31 on 03/03, so the past
                    // label shows "03/03".
                    ts = new TimeSpan(23, 59, 0);
                    dtt = dtt - ts;
                    pastTimelabel[0].Content = dtt.Month.ToString().PadLeft(2, '0') + "/" + dtt.Day.ToString().PadLeft(2, '0');
                }
                else if (periodIndex == 3)
                {
                    // For period 3 the end date is 24 hours back. At 12:00 on 03/10 the label
                    // shows "03/09".
                    ts = new TimeSpan(24, 0, 0);
                    dtt = dt - ts;
                    nowTimelabel[0].Content = dtt.Month.ToString().PadLeft(2, '0') + "/" + dtt.Day.ToString().PadLeft(2, '0');
                    // A further 167 h 59 min, one minute short of seven days, gives 12:01 on
                    // 03/02, so the past label shows "03/02".
                    ts = new TimeSpan(167, 59, 0);
                    dtt = dtt - ts;
                    pastTimelabel[0].Content = dtt.Month.ToString().PadLeft(2, '0') + "/" + dtt.Day.ToString().PadLeft(2, '0');
                }
                // The second label of each pair mirrors the first, so both show the same text.
                nowTimelabel[1].Content = (nowTimelabel[0].Content.ToString());
                pastTimelabel[1].Content = (pastTimelabel[0].Content.ToString());
            }
            catch (Exception ex)
            { GlobalMessageQueue.PostMessage(ex.StackTrace); }
        }
    }
}
