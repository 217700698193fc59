using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using Telerik.Windows.Controls.ChartView;
using System;

namespace CAMV2
{
    /// <summary>
    /// Writes the latest live reading into the final slot of each line collection or bar series.
    /// Older slots are neither shifted nor cleared here.
    /// </summary>
    public class SetGraphNow
    {
        #region 繪製目前數值

        /// <summary>
        /// Painting Cpu Heat linechart by current time
        /// </summary>
        /// <param name="_pointcount"></param>
        /// <param name="_count"></param>
        /// <param name="data"></param>
        /// <param name="collection"></param>
        public static void UpdateCpuLineChartHeatNow(int _pointcount, int _count, MyComputer data, ref V2_Class.LineCollection[] collection)
        {
            try
            {
                // Only null is checked. If data.CPUs holds fewer than _count entries, the
                // out-of-range access is caught and the remaining CPUs are skipped. Collections
                // already written keep their new value.
                if (data.CPUs != null)
                {
                    for (int i = 0; i < _count; i++)
                    {
                        // With _pointcount 60, as passed by UpdateNowPoint, the value goes to
                        // ValueList[59]. The list must already hold that many entries.
                        collection[i].ValueList[_pointcount - 1] = data.CPUs[i].Temperature;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Debug, -1);
            }
        }

        /// <summary>
        /// Painting Cpu Load linechart by current time
        /// </summary>
        /// <param name="_pointcount"></param>
        /// <param name="_count"></param>
        /// <param name="data"></param>
        /// <param name="collection"></param>
        public static void UpdateCpuLineChartLoadNow(int _pointcount, int _count, MyComputer data, ref V2_Class.LineCollection[] collection)
        {
            try
            {
                if (data.CPUs != null)
                {
                    for (int i = 0; i < _count; i++)
                    {
                        collection[i].ValueList[_pointcount - 1] = data.CPUs[i].Load;
                    }
                }
            }

            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Debug, -1);
            }
        }

        /// <summary>
        /// Painting Gpu Heat linechart by current time
        /// </summary>
        /// <param name="_pointcount"></param>
        /// <param name="_count"></param>
        /// <param name="data"></param>
        /// <param name="collection"></param>
        public static void UpdateGpuLineChartHeatNow(int _pointcount, int _count, MyComputer data, ref V2_Class.LineCollection[] collection)
        {
            try
            {
                // GPUs also needs at least one entry. An empty array skips the update instead of
                // throwing at index 0, though fewer entries than _count still throws and is
                // caught.
                if (data.GPUs != null && data.GPUs.Length > 0)
                {
                    for (int i = 0; i < _count; i++)
                    {
                        collection[i].ValueList[_pointcount - 1] = data.GPUs[i].Temperature;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Debug, -1);
            }
        }

        /// <summary>
        /// Painting Gpu Load linechart by current time
        /// </summary>
        /// <param name="_pointcount"></param>
        /// <param name="_count"></param>
        /// <param name="data"></param>
        /// <param name="collection"></param>
        public static void UpdateGpuLineChartLoadNow(int _pointcount, int _count, MyComputer data, ref V2_Class.LineCollection[] collection)
        {
            try
            {
                if (data.GPUs != null && data.GPUs.Length > 0)
                {
                    for (int i = 0; i < _count; i++)
                    {
                        // The load here is CoreLoad, the same field the GPU bar method uses.
                        collection[i].ValueList[_pointcount - 1] = data.GPUs[i].CoreLoad;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Debug, -1);
            }

        }

        /// <summary>
        /// Painting Ram linechart by current time
        /// </summary>
        /// <param name="_pointcount"></param>
        /// <param name="_count"></param>
        /// <param name="data"></param>
        /// <param name="collection"></param>
        public static void UpdateRamLineChartLoadNow(int _pointcount, int _count, MyComputer data, ref V2_Class.LineCollection[] collection)
        {
            try
            {
                if (data.RAM != null)
                {
                    for (int i = 0; i < _count; i++)
                    {
                        // Every collection receives the same RAM.Load, whatever _count is.
                        collection[i].ValueList[_pointcount - 1] = data.RAM.Load;
                    }
                }
            }

            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Debug, -1);
            }
        }

        /// <summary>
        /// Painting Net linechart by current time
        /// </summary>
        /// <param name="_pointcount"></param>
        /// <param name="_count"></param>
        /// <param name="data"></param>
        /// <param name="collection"></param>
        public static void UpdateLineChartLoadNow(int _pointcount, int _count, MyComputer data, ref V2_Class.LineCollection[] collection)
        {
            try
            {
                if (data.NetStatus != null)
                {
                    for (int i = 0; i < _count; i++)
                    {
                        // Only indices 0 and 1 are filled. Upload and Download are written as they
                        // arrive, so a -1 is not turned into 0 the way it is in the history
                        // charts.
                        if (i == 0) //upload
                            collection[i].ValueList[_pointcount - 1] = data.NetStatus.Upload;
                        else if (i == 1) //download
                            collection[i].ValueList[_pointcount - 1] = data.NetStatus.Download;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Debug, -1);
            }
        }

        /// <summary>
        /// Use Bar to show current point
        /// </summary>
        /// <param name="_pointcount"></param>
        /// <param name="_count"></param>
        /// <param name="_line"></param>
        /// <param name="data"></param>
        public static void PrintCpuBarChartHeatNow(int _pointcount, int _count, BarSeries[] _line, MyComputer data)
        {
            try
            {
                if (data.CPUs != null)
                {
                    for (int i = 0; i < _count; i++)
                    {
                        // The bar series must already hold _pointcount points, because no point is
                        // added here and only the value of the last one changes.
                        _line[i].DataPoints[_pointcount - 1].Value = data.CPUs[i].Temperature;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Debug, -1);
            }

        }

        /// <summary>
        /// Use Bar to show current point
        /// </summary>
        /// <param name="_pointcount"></param>
        /// <param name="_count"></param>
        /// <param name="_line"></param>
        /// <param name="data"></param>
        public static void PrintCpuBarChartLoadNow(int _pointcount, int _count, BarSeries[] _line, MyComputer data)
        {
            try
            {
                if (data.CPUs != null)
                {
                    for (int i = 0; i < _count; i++)
                    {
                        _line[i].DataPoints[_pointcount - 1].Value = data.CPUs[i].Load;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Debug, -1);
            }

        }

        /// <summary>
        /// Use Bar to show current point
        /// </summary>
        /// <param name="_pointcount"></param>
        /// <param name="_count"></param>
        /// <param name="_line"></param>
        /// <param name="data"></param>
        public static void PrintGpuBarChartHeatNow(int _pointcount, int _count, BarSeries[] _line, MyComputer data)
        {
            try
            {
                // This uses the same guard as the GPU line methods: a null or empty GPUs array
                // leaves the bars untouched.
                if (data.GPUs != null && data.GPUs.Length > 0)
                {
                    for (int i = 0; i < _count; i++)
                    {
                        _line[i].DataPoints[_pointcount - 1].Value = data.GPUs[i].Temperature;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Debug, -1);
            }


        }

        /// <summary>
        /// Use Bar to show current point
        /// </summary>
        /// <param name="_pointcount"></param>
        /// <param name="_count"></param>
        /// <param name="_line"></param>
        /// <param name="data"></param>
        public static void PrintGpuBarChartLoadNow(int _pointcount, int _count, BarSeries[] _line, MyComputer data)
        {
            try
            {
                if (data.GPUs != null && data.GPUs.Length > 0)
                {
                    for (int i = 0; i < _count; i++)
                    {
                        _line[i].DataPoints[_pointcount - 1].Value = data.GPUs[i].CoreLoad;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Debug, -1);
            }

        }

        /// <summary>
        /// Use Bar to show current point
        /// </summary>
        /// <param name="_pointcount"></param>
        /// <param name="_count"></param>
        /// <param name="_line"></param>
        /// <param name="data"></param>
        public static void PrintRamBarChartLoadNow(int _pointcount, int _count, BarSeries[] _line, MyComputer data)
        {
            try
            {
                if (data.RAM != null)
                {
                    for (int i = 0; i < _count; i++)
                    {
                        // Every bar series receives the same RAM.Load.
                        _line[i].DataPoints[_pointcount - 1].Value = data.RAM.Load;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Debug, -1);
            }
        }

        /// <summary>
        /// Use Bar to show current point
        /// </summary>
        /// <param name="_pointcount"></param>
        /// <param name="_count"></param>
        /// <param name="_line"></param>
        /// <param name="data"></param>
        public static void PrintNetBarChartLoadNow(int _pointcount, int _count, BarSeries[] _line, MyComputer data)
        {
            //based on net status, and should following linechart's method
            try
            {
                if (data.NetStatus != null)
                {
                    for (int i = 0; i < _count; i++)
                    {
                        // This uses the same upload/download split as the line version, again
                        // without mapping -1 to 0.
                        if (i == 0) //upload
                            _line[i].DataPoints[_pointcount - 1].Value = data.NetStatus.Upload;
                        else if (i == 1) //download
                            _line[i].DataPoints[_pointcount - 1].Value = data.NetStatus.Download;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Debug, -1);
            }


        }

        /// <summary>
        /// Update and print the linechart
        /// </summary>
        /// <param name="_graphCount"></param>
        /// <param name="data"></param>
        public static void UpdateNowPoint(AllCount _graphCount, MyComputer data)
        {

            //cpu part
            UpdateCpuLineChartHeatNow(60, _graphCount.GraphCount.CpuCount, data, ref SetGraph2.SetAndCleanCharts.CollectionCpuMinH);
            // This call and the heat call above it update only the SetAndCleanCharts collections;
            // SetAndCleanCharts2 is not touched by this method. The fixed 60 places each reading
            // in slot 59.
            UpdateCpuLineChartLoadNow(60, _graphCount.GraphCount.CpuCount, data, ref SetGraph2.SetAndCleanCharts.CollectionCpuMinL);

            //gpu part
            UpdateGpuLineChartHeatNow(60, _graphCount.GraphCount.GpuCount, data, ref SetGraph2.SetAndCleanCharts.CollectionGpuMinH);
            UpdateGpuLineChartLoadNow(60, _graphCount.GraphCount.GpuCount, data, ref SetGraph2.SetAndCleanCharts.CollectionGpuMinL);

            //ram part
            UpdateRamLineChartLoadNow(60, _graphCount.GraphCount.RamCount, data, ref SetGraph2.SetAndCleanCharts.CollectionRamMin);

            //net part
            UpdateLineChartLoadNow(60, _graphCount.GraphCount.NetCount, data, ref SetGraph2.SetAndCleanCharts.CollectionNetMin);

        }
        #endregion
    }
}
