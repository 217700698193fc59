/*
 * Fills history bar charts from a list of recorded samples. The two entry points pick a point
 * count (7 for days, 24 for hours) and pass the same list to four per-device painters, once for
 * each chart set held in SetGraph2.SetAndCleanCharts and SetGraph2.SetAndCleanCharts2. Each
 * painter walks the list forward by index while filling chart points from the right end back to
 * point 0, so list entry 0 lands on the last point. The painters also store each chart's BarSeries
 * into the arrays passed in, so those shared arrays are rebound on every call. Exceptions are
 * caught inside each painter and their stack traces posted to GlobalMessageQueue.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using Telerik.Windows.Controls.ChartView;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace CAMV2
{
    /// <summary>
    /// All members are static and keep no state of their own; they work only on the charts, series
    /// and labels passed in or read from SetGraph2.
    /// </summary>
    public class SetGraphHistory
    {
        #region 繪製歷史紀錄 by Day 或 by Hour
        /// <summary>
        /// The list needs at least 7 entries. With fewer, indexing throws inside each painter and
        /// is caught there, leaving that chart partly updated. The component counts from
        /// _graphCount.GraphCount bound how many chart, series and label slots are touched.
        /// </summary>
        public static void PrintHistoryByDay(AllCount _graphCount, List<GraphXMLStructure> _dayList,MyComputer data)
        {
            //painting root chart by day

            //cpu part
            PrintCpuBarChartHeatLoad(SetGraph2.SetAndCleanCharts.ChartCpuWeekHeatLoad, _dayList, 7, _graphCount.GraphCount.CpuCount, SetGraph2.SetAndCleanCharts.BarCpuWeekH, SetGraph2.SetAndCleanCharts.BarCpuWeekL, SetGraph2.SetAndCleanCharts.LegendCpuWeekHeat, SetGraph2.SetAndCleanCharts.LegendCpuWeekLoad, data);
            //gpu part
            PrintGpuBarChartHeatLoad(SetGraph2.SetAndCleanCharts.ChartGpuWeekHeatLoad, _dayList, 7, _graphCount.GraphCount.GpuCount, SetGraph2.SetAndCleanCharts.BarGpuWeekH, SetGraph2.SetAndCleanCharts.BarGpuWeekL, SetGraph2.SetAndCleanCharts.LegendGpuWeekHeat, SetGraph2.SetAndCleanCharts.LegendGpuWeekLoad, data);
            //ram part
            PrintRamBarChartLoad(SetGraph2.SetAndCleanCharts.ChartRamWeekLoad, _dayList, 7, _graphCount.GraphCount.RamCount, SetGraph2.SetAndCleanCharts.BarRamWeek, data);
            //net part
            PrintNetBarChartLoad(SetGraph2.SetAndCleanCharts.ChartNetWeek, _dayList, 7, _graphCount.GraphCount.NetCount, SetGraph2.SetAndCleanCharts.BarNetWeek, data);








            //painting pro chart by day

            //cpu part
            PrintCpuBarChartHeatLoad(SetGraph2.SetAndCleanCharts2.ChartCpuWeekHeatLoad, _dayList, 7, _graphCount.GraphCount.CpuCount, SetGraph2.SetAndCleanCharts2.BarCpuWeekH, SetGraph2.SetAndCleanCharts2.BarCpuWeekL, SetGraph2.SetAndCleanCharts2.LegendCpuWeekHeat, SetGraph2.SetAndCleanCharts2.LegendCpuWeekLoad, data);
            //gpu part
            PrintGpuBarChartHeatLoad(SetGraph2.SetAndCleanCharts2.ChartGpuWeekHeatLoad, _dayList, 7, _graphCount.GraphCount.GpuCount, SetGraph2.SetAndCleanCharts2.BarGpuWeekH, SetGraph2.SetAndCleanCharts2.BarGpuWeekL, SetGraph2.SetAndCleanCharts2.LegendGpuWeekHeat, SetGraph2.SetAndCleanCharts2.LegendGpuWeekLoad, data);
            //ram part
            PrintRamBarChartLoad(SetGraph2.SetAndCleanCharts2.ChartRamWeekLoad, _dayList, 7, _graphCount.GraphCount.RamCount, SetGraph2.SetAndCleanCharts2.BarRamWeek, data);
            //net part
            PrintNetBarChartLoad(SetGraph2.SetAndCleanCharts2.ChartNetWeek, _dayList, 7, _graphCount.GraphCount.NetCount, SetGraph2.SetAndCleanCharts2.BarNetWeek, data);
        }

        /// <summary>
        /// Runs the same sequence as the day view with 24 points per chart, so _hourList needs at
        /// least 24 entries. Each painter catches its own exception, so a failure in one chart does
        /// not stop the charts after it.
        /// </summary>
        public static void PrintHistoryByHour(AllCount _graphCount, List<GraphXMLStructure> _hourList, MyComputer data)
        {
            //painting root chart by hour

            //cpu part
            PrintCpuBarChartHeatLoad(SetGraph2.SetAndCleanCharts.ChartCpu24hrHeatLoad, _hourList, 24, _graphCount.GraphCount.CpuCount, SetGraph2.SetAndCleanCharts.BarCpu24hrH, SetGraph2.SetAndCleanCharts.BarCpu24hrL, SetGraph2.SetAndCleanCharts.LegendCpu24hrHeat, SetGraph2.SetAndCleanCharts.LegendCpu24hrLoad, data);
            //gpu part
            PrintGpuBarChartHeatLoad(SetGraph2.SetAndCleanCharts.ChartGpu24hrHeatLoad, _hourList, 24, _graphCount.GraphCount.GpuCount, SetGraph2.SetAndCleanCharts.BarGpu24hrH, SetGraph2.SetAndCleanCharts.BarGpu24hrL, SetGraph2.SetAndCleanCharts.LegendGpu24hrHeat, SetGraph2.SetAndCleanCharts.LegendGpu24hrLoad, data);
            //ram part
            PrintRamBarChartLoad(SetGraph2.SetAndCleanCharts.ChartRam24hrLoad, _hourList, 24, _graphCount.GraphCount.RamCount, SetGraph2.SetAndCleanCharts.BarRam24hr, data);
            //net part
            PrintNetBarChartLoad(SetGraph2.SetAndCleanCharts.ChartNet24hr, _hourList, 24, _graphCount.GraphCount.NetCount, SetGraph2.SetAndCleanCharts.BarNet24hr, data);








            //painting pro chart by hour

            //cpu part
            PrintCpuBarChartHeatLoad(SetGraph2.SetAndCleanCharts2.ChartCpu24hrHeatLoad, _hourList, 24, _graphCount.GraphCount.CpuCount, SetGraph2.SetAndCleanCharts2.BarCpu24hrH, SetGraph2.SetAndCleanCharts2.BarCpu24hrL, SetGraph2.SetAndCleanCharts2.LegendCpu24hrHeat, SetGraph2.SetAndCleanCharts2.LegendCpu24hrLoad, data);
            //gpu part
            PrintGpuBarChartHeatLoad(SetGraph2.SetAndCleanCharts2.ChartGpu24hrHeatLoad, _hourList, 24, _graphCount.GraphCount.GpuCount, SetGraph2.SetAndCleanCharts2.BarGpu24hrH, SetGraph2.SetAndCleanCharts2.BarGpu24hrL, SetGraph2.SetAndCleanCharts2.LegendGpu24hrHeat, SetGraph2.SetAndCleanCharts2.LegendGpu24hrLoad, data);
            //ram part
            PrintRamBarChartLoad(SetGraph2.SetAndCleanCharts2.ChartRam24hrLoad, _hourList, 24, _graphCount.GraphCount.RamCount, SetGraph2.SetAndCleanCharts2.BarRam24hr, data);
            //net part
            PrintNetBarChartLoad(SetGraph2.SetAndCleanCharts2.ChartNet24hr, _hourList, 24, _graphCount.GraphCount.NetCount, SetGraph2.SetAndCleanCharts2.BarNet24hr, data);



        }

        #endregion


        #region 依照List印出各個圖表的實作

        /// <summary>
        /// Painting Cpu bar chart by History
        /// </summary>
        /// <param name="Chart">RadCartesianChart list</param>
        /// <param name="_historyList"></param>
        /// <param name="_pointcount">analysis point count</param>
        /// <param name="_count">analysis component count (example: There are 4 cpu in this computer)</param>
        /// <param name="barHeat">BarSeries list</param>
        /// <param name="data"></param>
        public static void PrintCpuBarChartHeatLoad(Telerik.Windows.Controls.RadCartesianChart[] Chart, List<GraphXMLStructure> _historyList, int _pointcount, int _count, BarSeries[] barHeat, BarSeries[] barLoad, Label[] heatLabel, Label[] loadLabel, MyComputer data)
        {
            // Index into _historyList. It rises while j falls, pairing list entry x with data
            // point _pointcount - 1 - x.
            int x = 0;
            try
            {
                // One pass per CPU. Chart, barHeat, barLoad, heatLabel and loadLabel must each
                // have at least _count slots.
                for (int i = 0; i < _count; i++)
                {
                    // Reset so that every CPU reads the list from entry 0.
                    x = 0;
                    // Series 0 is taken as heat and series 1 as load, and the references replace
                    // whatever the caller's arrays held. A chart with fewer than two series, or a
                    // series of another type, throws here.
                    barHeat[i] = (Telerik.Windows.Controls.ChartView.BarSeries)Chart[i].Series[0];
                    barLoad[i] = (Telerik.Windows.Controls.ChartView.BarSeries)Chart[i].Series[1];

                    //ensure cpu exist!
                    if (_historyList[x].NowTime.Cpus.Length > i)
                    {
                        // Trace with _pointcount 7: x=0 writes point 6, x=1 writes point 5, and so
                        // on until x=6 writes point 0. The list therefore needs at least
                        // _pointcount entries, and each series needs at least _pointcount data
                        // points.
                        for (int j = _pointcount - 1; j >= 0; j--)
                        {
                            //ensure cpu exist!
                            if (_historyList[x].NowTime.Cpus.Length > i)
                            {
                                // If an entry was recorded with fewer CPUs, both writes are
                                // skipped and that point keeps its earlier value.
                                barHeat[i].DataPoints[j].Value = _historyList[x].NowTime.Cpus[i].Temperature;
                                barLoad[i].DataPoints[j].Value = _historyList[x].NowTime.Cpus[i].Load;
                            }
                            // Advances even when the entry was skipped, so later entries keep
                            // their positions.
                            x++;
                        }

                        //painting now point
                        if (_historyList[_pointcount - 1].NowTime.Cpus.Length > i)
                        {
                            // Point 0 is filled again from entry _pointcount - 1, the same entry
                            // the loop mapped to it.
                            barHeat[i].DataPoints[0].Value = _historyList[_pointcount - 1].NowTime.Cpus[i].Temperature;
                            barLoad[i].DataPoints[0].Value = _historyList[_pointcount - 1].NowTime.Cpus[i].Load;
                        }


                        //painting top label
                        if (_historyList[0].NowTime.Cpus.Length > i)
                        {
                            // The labels show entry 0, the value plotted at the last point. The
                            // temperature is floored before formatting, so 61.8 becomes 61.
                            heatLabel[i].Content = V2_Class.CommonMethod.DegreeString(Math.Floor(_historyList[0].NowTime.Cpus[i].Temperature)); //using temperature!!!
                            // Load is rounded to one decimal and suffixed, so 45.67 shows as
                            // 45.7%.
                            loadLabel[i].Content = Math.Round((_historyList[0].NowTime.Cpus[i].Load), 1) + "%";
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Only the stack trace is posted, at Debug level. Points and labels written before
                // the exception stay as they are, and later CPUs in this call are not drawn.
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Debug, -1);
            }
        }

        /// <summary>
        /// Painting Gpu bar chart by History
        /// </summary>
        /// <param name="Chart">RadCartesianChart list</param>
        /// <param name="_historyList"></param>
        /// <param name="_pointcount">analysis point count</param>
        /// <param name="_count">analysis component count (example: There are 4 gpu in this computer)</param>
        /// <param name="barHeat">BarSeries list</param>
        /// <param name="data"></param>
        public static void PrintGpuBarChartHeatLoad(Telerik.Windows.Controls.RadCartesianChart[] Chart, List<GraphXMLStructure> _historyList, int _pointcount, int _count, BarSeries[] barHeat, BarSeries[] barLoad, Label[] heatLabel, Label[] loadLabel, MyComputer data)
        {
            // Uses the same mapping as the CPU painter, but without the up-front check on entry 0.
            // The series are always bound and each entry is checked on its own, so a GPU missing
            // from entry 0 can still get points from other entries while its labels stay
            // unchanged.
            int x = 0;
            try
            {
                for (int i = 0; i < _count; i++)
                {
                    x = 0;
                    barHeat[i] = (Telerik.Windows.Controls.ChartView.BarSeries)Chart[i].Series[0];
                    barLoad[i] = (Telerik.Windows.Controls.ChartView.BarSeries)Chart[i].Series[1];

                    // Entry x goes to point _pointcount - 1 - x. With 24 points, entry 23 lands on
                    // point 0.
                    for (int j = _pointcount - 1; j >= 0; j--)
                    {
                        if (_historyList[x].NowTime.Gpus.Length > i)
                        {
                            barHeat[i].DataPoints[j].Value = _historyList[x].NowTime.Gpus[i].Temperature;
                            barLoad[i].DataPoints[j].Value = _historyList[x].NowTime.Gpus[i].Load;
                        }
                        x++;
                    }

                    //painting now point
                    if (_historyList[_pointcount - 1].NowTime.Gpus.Length > i)
                    {
                        barHeat[i].DataPoints[0].Value = _historyList[_pointcount - 1].NowTime.Gpus[i].Temperature;
                        barLoad[i].DataPoints[0].Value = _historyList[_pointcount - 1].NowTime.Gpus[i].Load;
                    }

                    // The labels come from entry 0 only and are left as they were if that entry
                    // lacks this GPU.
                    if (_historyList[0].NowTime.Gpus.Length > i)
                    {
                        heatLabel[i].Content = V2_Class.CommonMethod.DegreeString(Math.Floor(_historyList[0].NowTime.Gpus[i].Temperature));
                        loadLabel[i].Content = Math.Round((_historyList[0].NowTime.Gpus[i].Load), 1) + "%";
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Debug, -1);
            }

        }

        /// <summary>
        /// Painting Ram bar chart by History
        /// </summary>
        /// <param name="Chart">RadCartesianChart list</param>
        /// <param name="_historyList"></param>
        /// <param name="_pointcount">analysis point count</param>
        /// <param name="_count">analysis component count</param>
        /// <param name="barLoad">BarSeries list</param>
        /// <param name="data"></param>
        public static void PrintRamBarChartLoad(Telerik.Windows.Controls.RadCartesianChart[] Chart, List<GraphXMLStructure> _historyList, int _pointcount, int _count, BarSeries[] barLoad, MyComputer data)
        {
            // Fills only series 1 of each RAM chart with Ram.Load. Every chart in the loop gets
            // the same values, because only the slot depends on i. A null Ram in any entry throws,
            // and the catch below ends the remaining charts.
            int x;
            try
            {
                for (int i = 0; i < _count; i++)
                {
                    x = 0;
                    // Series 1 is read and series 0 is left untouched, so each RAM chart still
                    // needs two series.
                    barLoad[i] = (Telerik.Windows.Controls.ChartView.BarSeries)Chart[i].Series[1];

                    // Same right-to-left mapping as the CPU painter: entry 0 fills the last point.
                    for (int j = _pointcount - 1; j >= 0; j--)
                    {
                        barLoad[i].DataPoints[j].Value = _historyList[x].NowTime.Ram.Load;
                        x++;
                    }

                    //painting now point
                    barLoad[i].DataPoints[0].Value = _historyList[_pointcount - 1].NowTime.Ram.Load;
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Debug, -1);
            }

        }

        /// <summary>
        /// Painting Net bar chart by History
        /// </summary>
        /// <param name="Chart">RadCartesianChart list</param>
        /// <param name="_historyList"></param>
        /// <param name="_pointcount">analysis point count</param>
        /// <param name="_count">analysis component count (upload and download)</param>
        /// <param name="barLoad">BarSeries list</param>
        /// <param name="data"></param>
        public static void PrintNetBarChartLoad(Telerik.Windows.Controls.RadCartesianChart[] Chart, List<GraphXMLStructure> _historyList, int _pointcount, int _count, BarSeries[] barLoad, MyComputer data)
        {
            // Chart i's series 0 carries upload when i is 0 and download when i is 1. For any
            // higher i, the series is bound into barLoad but no points are written.
            int x;
            try
            {
                for (int i = 0; i < _count; i++)
                {
                    x = 0;
                    barLoad[i] = (Telerik.Windows.Controls.ChartView.BarSeries)Chart[i].Series[0]; //upload download

                    if (i == 0)
                    {
                        for (int j = _pointcount - 1; j >= 0; j--)
                        {
                            // A recorded value of -1 is drawn as 0. Any other value, including
                            // other negatives, is drawn as it is.
                            barLoad[i].DataPoints[j].Value = _historyList[x].NowTime.NetWork.Upload == -1 ? 0 : _historyList[x].NowTime.NetWork.Upload;
                            x++;
                        }

                        //painting now point
                        barLoad[i].DataPoints[0].Value = _historyList[_pointcount - 1].NowTime.NetWork.Upload == -1 ? 0 : _historyList[_pointcount - 1].NowTime.NetWork.Upload;
                    }
                    else if (i == 1)
                    {
                        // Same right-to-left mapping as the upload branch, applied to Download
                        // with the same -1 to 0 rule.
                        for (int j = _pointcount - 1; j >= 0; j--)
                        {
                            barLoad[i].DataPoints[j].Value = _historyList[x].NowTime.NetWork.Download == -1 ? 0 : _historyList[x].NowTime.NetWork.Download;
                            x++;
                        }

                        //painting now point
                        barLoad[i].DataPoints[0].Value = _historyList[_pointcount - 1].NowTime.NetWork.Download == -1 ? 0 : _historyList[_pointcount - 1].NowTime.NetWork.Download;
                    }

                }
            }
            catch (Exception e)
            {
                // As in the other painters, an out-of-range index, such as a list shorter than
                // _pointcount, ends the whole call here.
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Debug, -1);
            }

        }



        #endregion
    }
}
