/*
 * Holds static state for two history charts: which period each shows and which CPU or GPU it
 * follows. It turns a chart node position into that node's value, date or time label. The value
 * getters choose a source list by period: the per-round or per-minute lists on
 * AdvancedPanelDashboard, or the hourly and daily lists kept here. They read that list back to
 * front, so the highest node reads element 0, the same element the Now methods read. Methods
 * ending in 2 read the second chart's indexes, the others the first chart's. Failures come back as
 * -1 for numbers and as "N/A" or an empty string for labels.
 */
using System;
using System.Collections.Generic;
using System.Text;

using CAMV2;
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware;
using CAMV2.Hardware.Detect;
using CAMV2.Data;
using CAMV2.V2_UserControl;


namespace CAMV2
{    
    /// <summary>
    /// Every member is static, so both charts' state lives in one place and any write is seen by
    /// every caller at once.
    /// </summary>
    public class TraceGraphPointV2
    {
        #region Field
        public static List<GraphXMLStructure> ListUnitByMinute = new List<GraphXMLStructure>();
        /// <summary>
        /// Hourly records for period 2, where node n reads element 23 - n. With 24 elements, node 0
        /// reads element 23 and node 23 reads element 0. The list starts empty, so period 2 yields
        /// -1 until it is filled or replaced by CopyLists.
        /// </summary>
        public static List<GraphXMLStructure> DayListUnitByHour = new List<GraphXMLStructure>();
        /// <summary>
        /// Daily records for period 3, where node n reads element 6 - n. With 7 elements, node 6
        /// reads element 0. The list starts empty, so period 3 yields -1 until it is filled or
        /// replaced.
        /// </summary>
        public static List<GraphXMLStructure> WeekListUnitByDay = new List<GraphXMLStructure>();

        public static bool IfMouseInAnyBigChart { get; set; }
        public static int RowIndex { get; set; }
        public static int NodeIndex { get; set; }
        public static int ComponentIndex { get; set; }
        /// <summary>
        /// Period selectors for the first chart. 0 reads DataListPerRound, 1 reads DataListPerMin,
        /// 2 reads DayListUnitByHour and 3 reads WeekListUnitByDay. Any other value makes the
        /// numeric getters return -1 without logging.
        /// </summary>
        public static int CpuPeriodIndex { get; set; }
        public static int GpuPeriodIndex { get; set; }
        public static int RamPeriodIndex { get; set; }
        public static int NetPeriodIndex { get; set; }
        public static bool CpuBigChartOpen { get; set; }
        public static bool GpuBigChartOpen { get; set; }
        public static bool RamBigChartOpen { get; set; }
        public static bool NetBigChartOpen { get; set; }
        /// <summary>
        /// Position in a sample's CPU array that the first chart's CPU getters read.
        /// GpuBigChartIndex plays the same role for GPUs. An index past the array throws, and the
        /// getters catch that and return -1.
        /// </summary>
        public static int CpuBigChartIndex { get; set; }
        public static int GpuBigChartIndex { get; set; }
        public static int RamBigChartIndex { get; set; }
        public static int FpsPeriodIndex { get; set; }
        #endregion
        #region SecondGraph
        /// <summary>
        /// The second chart's copy of the state above. Only the methods whose names end in 2 read
        /// these; the hourly and daily lists are still shared with the first chart.
        /// </summary>
        public static bool IfMouseInAnyBigChart2 { get; set; }
        public static int RowIndex2 { get; set; }
        public static int NodeIndex2 { get; set; }
        public static int ComponentIndex2 { get; set; }
        public static int CpuPeriodIndex2 { get; set; }
        public static int GpuPeriodIndex2 { get; set; }
        public static int RamPeriodIndex2 { get; set; }
        public static int NetPeriodIndex2 { get; set; }
        public static bool CpuBigChartOpen2 { get; set; }
        public static bool GpuBigChartOpen2 { get; set; }
        public static bool RamBigChartOpen2 { get; set; }
        public static bool NetBigChartOpen2 { get; set; }
        public static int CpuBigChartIndex2 { get; set; }
        public static int GpuBigChartIndex2 { get; set; }
        public static int RamBigChartIndex2 { get; set; }
        #endregion
        /// <summary>
        /// Stores the caller's list references rather than copying the items. Later changes the
        /// caller makes to those lists therefore show up in the day and week readings, and the
        /// lists held before are dropped. A null argument is stored as it is; later reads then
        /// throw, and the getters turn that into -1.
        /// </summary>
        public static void CopyLists(List<GraphXMLStructure> dayListUnitByHour, List<GraphXMLStructure> weekListUnitByDay)
        {
            DayListUnitByHour = dayListUnitByHour;
            WeekListUnitByDay = weekListUnitByDay;
        }

        #region Temperature
        /// <summary>
        /// componentType 0 reads a CPU and 1 reads a GPU; any other type falls through to -1.
        /// nodeIndex is mirrored per period: 88 - n per round, 58 - n per minute, 23 - n per hour,
        /// 6 - n per day. Example: with period 1, nodeIndex 58 reads DataListPerMin[0], while
        /// nodeIndex 59 asks for index -1, throws, is logged, and yields -1.
        /// </summary>
        public static double GetTemperature(int componentType, int nodeIndex)
        {
            // One try block covers every list and array lookup, so any out-of-range node, device
            // index or null list ends in the same logged -1.
            try
            {
                if (componentType == 0)
                {
                    if (CpuPeriodIndex == 0)
                    {
                        // Math.Round to 0 digits rounds halves to even by default, so 64.5 gives
                        // 64 and 65.5 gives 66.
                        return Math.Round(AdvancedPanelDashboard.DataListPerRound[88 - nodeIndex].CPUs[CpuBigChartIndex].Temperature, 0);
                    }
                    else if (CpuPeriodIndex == 1)
                    {
                        return Math.Round(AdvancedPanelDashboard.DataListPerMin[58 - nodeIndex].CPUs[CpuBigChartIndex].Temperature, 0);
                    }
                    else if (CpuPeriodIndex == 2)
                    {
                        // Hourly and daily records keep their readings under NowTime.Cpus and
                        // NowTime.Gpus, not under the CPUs and GPUs arrays the live samples use.
                        return Math.Round(DayListUnitByHour[23 - nodeIndex].NowTime.Cpus[CpuBigChartIndex].Temperature, 0);
                    }
                    else if (CpuPeriodIndex == 3)
                    {
                        return Math.Round(WeekListUnitByDay[6 - nodeIndex].NowTime.Cpus[CpuBigChartIndex].Temperature, 0);
                    }
                }
                else if (componentType == 1)
                {
                    if (GpuPeriodIndex == 0)
                    {
                        return Math.Round(AdvancedPanelDashboard.DataListPerRound[88 - nodeIndex].GPUs[GpuBigChartIndex].Temperature, 0);
                    }
                    else if (GpuPeriodIndex == 1)
                    {
                        return Math.Round(AdvancedPanelDashboard.DataListPerMin[58 - nodeIndex].GPUs[GpuBigChartIndex].Temperature, 0);
                    }
                    else if (GpuPeriodIndex == 2)
                    {
                        return Math.Round(DayListUnitByHour[23 - nodeIndex].NowTime.Gpus[GpuBigChartIndex].Temperature, 0);
                    }
                    else if (GpuPeriodIndex == 3)
                    {
                        return Math.Round(WeekListUnitByDay[6 - nodeIndex].NowTime.Gpus[GpuBigChartIndex].Temperature, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is posted. Execution then continues to the -1 return
                // instead of rethrowing.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.MES_KERNEL_11_UPDATE_FAIL, -1);
            }
            
            // -1 is returned both for an unhandled component type or period and after a caught
            // failure.
            return -1;
        }
        /// <summary>
        /// Same lookup as GetTemperature, but driven by CpuPeriodIndex2, GpuPeriodIndex2,
        /// CpuBigChartIndex2 and GpuBigChartIndex2.
        /// </summary>
        public static double GetTemperature2(int componentType, int nodeIndex)
        {
            try
            {
                if (componentType == 0)
                {
                    if (CpuPeriodIndex2 == 0)
                    {
                        return Math.Round(AdvancedPanelDashboard.DataListPerRound[88 - nodeIndex].CPUs[CpuBigChartIndex2].Temperature, 0);
                    }
                    else if (CpuPeriodIndex2 == 1)
                    {
                        return Math.Round(AdvancedPanelDashboard.DataListPerMin[58 - nodeIndex].CPUs[CpuBigChartIndex2].Temperature, 0);
                    }
                    else if (CpuPeriodIndex2 == 2)
                    {
                        return Math.Round(DayListUnitByHour[23 - nodeIndex].NowTime.Cpus[CpuBigChartIndex2].Temperature, 0);
                    }
                    else if (CpuPeriodIndex2 == 3)
                    {
                        return Math.Round(WeekListUnitByDay[6 - nodeIndex].NowTime.Cpus[CpuBigChartIndex2].Temperature, 0);
                    }
                }
                else if (componentType == 1)
                {
                    if (GpuPeriodIndex2 == 0)
                    {
                        return Math.Round(AdvancedPanelDashboard.DataListPerRound[88 - nodeIndex].GPUs[GpuBigChartIndex2].Temperature, 0);
                    }
                    else if (GpuPeriodIndex2 == 1)
                    {
                        return Math.Round(AdvancedPanelDashboard.DataListPerMin[58 - nodeIndex].GPUs[GpuBigChartIndex2].Temperature, 0);
                    }
                    else if (GpuPeriodIndex2 == 2)
                    {
                        return Math.Round(DayListUnitByHour[23 - nodeIndex].NowTime.Gpus[GpuBigChartIndex2].Temperature, 0);
                    }
                    else if (GpuPeriodIndex2 == 3)
                    {
                        return Math.Round(WeekListUnitByDay[6 - nodeIndex].NowTime.Gpus[GpuBigChartIndex2].Temperature, 0);
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.MES_KERNEL_11_UPDATE_FAIL, -1);
            }
           
            return -1;
        }
        /// <summary>
        /// Ignores the period and always reads DataListPerRound[0]. That is the element node 88
        /// reads in period 0. Types other than 0 and 1 give -1.
        /// </summary>
        public static double GetTemperatureNow(int componentType)
        {
            try
            {
                if (componentType == 0)
                {
                    return Math.Round(AdvancedPanelDashboard.DataListPerRound[0].CPUs[CpuBigChartIndex].Temperature, 0);
                }
                else if (componentType == 1)
                {
                    return Math.Round(AdvancedPanelDashboard.DataListPerRound[0].GPUs[GpuBigChartIndex].Temperature, 0);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.MES_KERNEL_11_UPDATE_FAIL, -1);
            }

            
            return -1;
        }
        /// <summary>
        /// The second chart's version of GetTemperatureNow: the same element 0 of DataListPerRound,
        /// but indexed with CpuBigChartIndex2 or GpuBigChartIndex2.
        /// </summary>
        public static double GetTemperatureNow2(int componentType)
        {
            try
            {
                if (componentType == 0)
                {
                    return Math.Round(AdvancedPanelDashboard.DataListPerRound[0].CPUs[CpuBigChartIndex2].Temperature, 0);
                }
                else if (componentType == 1)
                {
                    return Math.Round(AdvancedPanelDashboard.DataListPerRound[0].GPUs[GpuBigChartIndex2].Temperature, 0);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.MES_KERNEL_11_UPDATE_FAIL, -1);
            }
            return -1;
        }
        #endregion

        #region Load&Usage
        /// <summary>
        /// Adds componentType 3 for RAM; type 2 is not handled and returns -1. Node mirroring and
        /// the -1 on failure follow GetTemperature. The reading is rounded to a whole number.
        /// </summary>
        public static double GetLoad(int componentType, int nodeIndex)
        {
            try
            {
                if (componentType == 0)
                {
                    if (CpuPeriodIndex == 0)
                    {
                        return Math.Round(AdvancedPanelDashboard.DataListPerRound[88 - nodeIndex].CPUs[CpuBigChartIndex].Load, 0);
                    }
                    else if (CpuPeriodIndex == 1)
                    {
                        return Math.Round(AdvancedPanelDashboard.DataListPerMin[58 - nodeIndex].CPUs[CpuBigChartIndex].Load, 0);
                    }
                    else if (CpuPeriodIndex == 2)
                    {
                        return Math.Round(DayListUnitByHour[23 - nodeIndex].NowTime.Cpus[CpuBigChartIndex].Load, 0);
                    }
                    else if (CpuPeriodIndex == 3)
                    {
                        return Math.Round(WeekListUnitByDay[6 - nodeIndex].NowTime.Cpus[CpuBigChartIndex].Load, 0);
                    }
                }
                else if (componentType == 1)
                {
                    if (GpuPeriodIndex == 0)
                    {
                        // Per-round and per-minute GPU samples give their load as CoreLoad.
                        return Math.Round(AdvancedPanelDashboard.DataListPerRound[88 - nodeIndex].GPUs[GpuBigChartIndex].CoreLoad, 0);
                    }
                    else if (GpuPeriodIndex == 1)
                    {
                        return Math.Round(AdvancedPanelDashboard.DataListPerMin[58 - nodeIndex].GPUs[GpuBigChartIndex].CoreLoad, 0);
                    }
                    else if (GpuPeriodIndex == 2)
                    {
                        // Hourly and daily GPU records give their load as Load.
                        return Math.Round(DayListUnitByHour[23 - nodeIndex].NowTime.Gpus[GpuBigChartIndex].Load, 0);
                    }
                    else if (GpuPeriodIndex == 3)
                    {
                        return Math.Round(WeekListUnitByDay[6 - nodeIndex].NowTime.Gpus[GpuBigChartIndex].Load, 0);
                    }
                }
                else if (componentType == 3)
                {
                    if (RamPeriodIndex == 0)
                    {
                        // RAM takes no device index. Both charts therefore read the same RAM
                        // record, and only the period index differs between them.
                        return Math.Round(AdvancedPanelDashboard.DataListPerRound[88 - nodeIndex].RAM.Load, 0);
                    }
                    else if (RamPeriodIndex == 1)
                    {
                        return Math.Round(AdvancedPanelDashboard.DataListPerMin[58 - nodeIndex].RAM.Load, 0);
                    }
                    else if (RamPeriodIndex == 2)
                    {
                        return Math.Round(DayListUnitByHour[23 - nodeIndex].NowTime.Ram.Load, 0);
                    }
                    else if (RamPeriodIndex == 3)
                    {
                        return Math.Round(WeekListUnitByDay[6 - nodeIndex].NowTime.Ram.Load, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.MES_KERNEL_11_UPDATE_FAIL, -1);
            }
            return -1;
        }
        /// <summary>
        /// Same as GetLoad, but driven by the second chart's period and device indexes. The RAM
        /// branch reads the same records and differs from GetLoad only through RamPeriodIndex2.
        /// </summary>
        public static double GetLoad2(int componentType, int nodeIndex)
        {
            try
            {
                if (componentType == 0)
                {
                    if (CpuPeriodIndex2 == 0)
                    {
                        return Math.Round(AdvancedPanelDashboard.DataListPerRound[88 - nodeIndex].CPUs[CpuBigChartIndex2].Load, 0);
                    }
                    else if (CpuPeriodIndex2 == 1)
                    {
                        return Math.Round(AdvancedPanelDashboard.DataListPerMin[58 - nodeIndex].CPUs[CpuBigChartIndex2].Load, 0);
                    }
                    else if (CpuPeriodIndex2 == 2)
                    {
                        return Math.Round(DayListUnitByHour[23 - nodeIndex].NowTime.Cpus[CpuBigChartIndex2].Load, 0);
                    }
                    else if (CpuPeriodIndex2 == 3)
                    {
                        return Math.Round(WeekListUnitByDay[6 - nodeIndex].NowTime.Cpus[CpuBigChartIndex2].Load, 0);
                    }
                }
                else if (componentType == 1)
                {
                    if (GpuPeriodIndex2 == 0)
                    {
                        return Math.Round(AdvancedPanelDashboard.DataListPerRound[88 - nodeIndex].GPUs[GpuBigChartIndex2].CoreLoad, 0);
                    }
                    else if (GpuPeriodIndex2 == 1)
                    {
                        return Math.Round(AdvancedPanelDashboard.DataListPerMin[58 - nodeIndex].GPUs[GpuBigChartIndex2].CoreLoad, 0);
                    }
                    else if (GpuPeriodIndex2 == 2)
                    {
                        return Math.Round(DayListUnitByHour[23 - nodeIndex].NowTime.Gpus[GpuBigChartIndex2].Load, 0);
                    }
                    else if (GpuPeriodIndex2 == 3)
                    {
                        return Math.Round(WeekListUnitByDay[6 - nodeIndex].NowTime.Gpus[GpuBigChartIndex2].Load, 0);
                    }
                }
                else if (componentType == 3)
                {
                    if (RamPeriodIndex2 == 0)
                    {
                        return Math.Round(AdvancedPanelDashboard.DataListPerRound[88 - nodeIndex].RAM.Load, 0);
                    }
                    else if (RamPeriodIndex2 == 1)
                    {
                        return Math.Round(AdvancedPanelDashboard.DataListPerMin[58 - nodeIndex].RAM.Load, 0);
                    }
                    else if (RamPeriodIndex2 == 2)
                    {
                        return Math.Round(DayListUnitByHour[23 - nodeIndex].NowTime.Ram.Load, 0);
                    }
                    else if (RamPeriodIndex2 == 3)
                    {
                        return Math.Round(WeekListUnitByDay[6 - nodeIndex].NowTime.Ram.Load, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.MES_KERNEL_11_UPDATE_FAIL, -1);
            }
            return -1;
        }
        /// <summary>
        /// Reads the element 0 sample of DataListPerRound whatever the period. CPU (0) and GPU core
        /// load (1) use the first chart's device index; RAM (3) needs none. Any other type gives
        /// -1.
        /// </summary>
        public static double GetLoadNow(int componentType)
        {
            try
            {
                if (componentType == 0)
                {
                    return Math.Round(AdvancedPanelDashboard.DataListPerRound[0].CPUs[CpuBigChartIndex].Load, 0);
                }
                else if (componentType == 1)
                {
                    return Math.Round(AdvancedPanelDashboard.DataListPerRound[0].GPUs[GpuBigChartIndex].CoreLoad, 0);
                }
                else if (componentType == 3)
                {
                    return Math.Round(AdvancedPanelDashboard.DataListPerRound[0].RAM.Load, 0);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.MES_KERNEL_11_UPDATE_FAIL, -1);
            }
            
            return -1;
        }
        /// <summary>
        /// The RAM branch returns exactly what GetLoadNow returns, because RAM has no per-chart
        /// device index.
        /// </summary>
        public static double GetLoadNow2(int componentType)
        {
            try
            {
                if (componentType == 0)
                {
                    return Math.Round(AdvancedPanelDashboard.DataListPerRound[0].CPUs[CpuBigChartIndex2].Load, 0);
                }
                else if (componentType == 1)
                {
                    return Math.Round(AdvancedPanelDashboard.DataListPerRound[0].GPUs[GpuBigChartIndex2].CoreLoad, 0);
                }
                else if (componentType == 3)
                {
                    return Math.Round(AdvancedPanelDashboard.DataListPerRound[0].RAM.Load, 0);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.MES_KERNEL_11_UPDATE_FAIL, -1);
            }
            return -1;
        }
        #endregion
        #region RamUsedSize
        /// <summary>
        /// Used memory rounded to one decimal with halves going to even, so 7.25 gives 7.2. Periods
        /// 0 and 1 read RAM.UsedMemory; periods 2 and 3 read NowTime.Others.RamUsedMemory from the
        /// stored records. Only RamPeriodIndex is consulted.
        /// </summary>
        public static double GetRamUsedSize(int nodeIndex)
        {
            try
            {
                if (RamPeriodIndex == 0)
                {
                    return Math.Round(AdvancedPanelDashboard.DataListPerRound[88 - nodeIndex].RAM.UsedMemory, 1);
                }
                else if (RamPeriodIndex == 1)
                {
                    return Math.Round(AdvancedPanelDashboard.DataListPerMin[58 - nodeIndex].RAM.UsedMemory, 1);
                }
                else if (RamPeriodIndex == 2)
                {
                    return Math.Round(DayListUnitByHour[23 - nodeIndex].NowTime.Others.RamUsedMemory, 1);
                }
                else if (RamPeriodIndex == 3)
                {
                    return Math.Round(WeekListUnitByDay[6 - nodeIndex].NowTime.Others.RamUsedMemory, 1);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.MES_KERNEL_11_UPDATE_FAIL, -1);
            }
            return -1;
        }
        /// <summary>
        /// Same as GetRamUsedSize, but selected by RamPeriodIndex2.
        /// </summary>
        public static double GetRamUsedSize2(int nodeIndex)
        {
            try
            {
                if (RamPeriodIndex2 == 0)
                {
                    return Math.Round(AdvancedPanelDashboard.DataListPerRound[88 - nodeIndex].RAM.UsedMemory, 1);
                }
                else if (RamPeriodIndex2 == 1)
                {
                    return Math.Round(AdvancedPanelDashboard.DataListPerMin[58 - nodeIndex].RAM.UsedMemory, 1);
                }
                else if (RamPeriodIndex2 == 2)
                {
                    return Math.Round(DayListUnitByHour[23 - nodeIndex].NowTime.Others.RamUsedMemory, 1);
                }
                else if (RamPeriodIndex2 == 3)
                {
                    return Math.Round(WeekListUnitByDay[6 - nodeIndex].NowTime.Others.RamUsedMemory, 1);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.MES_KERNEL_11_UPDATE_FAIL, -1);
            }
            return -1;
        }
        /// <summary>
        /// Reads no chart state, so it returns the same value whichever chart calls it. The value
        /// is element 0 of DataListPerRound, rounded to one decimal.
        /// </summary>
        public static double GetRamUsedSizeNow()
        {
            try
            {
                return Math.Round(AdvancedPanelDashboard.DataListPerRound[0].RAM.UsedMemory, 1);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.MES_KERNEL_11_UPDATE_FAIL, -1);
            }
            return -1;
        }
        #endregion

        /// <summary>
        /// Maps 1 to 12 onto month resource keys looked up in MainWindow.MyresourceManager for
        /// MainWindow.MycultureInfo. Any other number, including 0 or -1, gives an empty string.
        /// </summary>
        public static string TransferMonth(int month)
        {

            if (month == 1)
                return MainWindow.MyresourceManager.GetString("JANUARY", MainWindow.MycultureInfo);
            else if (month == 2)
                return MainWindow.MyresourceManager.GetString("FEBRUARY", MainWindow.MycultureInfo);
            else if (month == 3)
                return MainWindow.MyresourceManager.GetString("MARCH", MainWindow.MycultureInfo);
            else if (month == 4)
                return MainWindow.MyresourceManager.GetString("APRIL", MainWindow.MycultureInfo);
            else if (month == 5)
                return MainWindow.MyresourceManager.GetString("MAY", MainWindow.MycultureInfo);
            else if (month == 6)
                return MainWindow.MyresourceManager.GetString("JUNE", MainWindow.MycultureInfo);
            else if (month == 7)
                return MainWindow.MyresourceManager.GetString("JULY", MainWindow.MycultureInfo);
            else if (month == 8)
                return MainWindow.MyresourceManager.GetString("AUGUST", MainWindow.MycultureInfo);
            else if (month == 9)
                return MainWindow.MyresourceManager.GetString("SEPTEMBER", MainWindow.MycultureInfo);
            else if (month == 10)
                return MainWindow.MyresourceManager.GetString("OCTOBER", MainWindow.MycultureInfo);
            else if (month == 11)
                return MainWindow.MyresourceManager.GetString("NOVEMBER", MainWindow.MycultureInfo);
            else if (month == 12)
                return MainWindow.MyresourceManager.GetString("DECEMBER", MainWindow.MycultureInfo);
            else
                return "";


        }
        /// <summary>
        /// Takes the day as text: "1" for Monday through "7" for Sunday. "0", a padded "01" or
        /// anything else gives an empty string.
        /// </summary>
        public static string TransferWeekofDay(string day)
        {

            if (day == "1")
                return MainWindow.MyresourceManager.GetString("Monday", MainWindow.MycultureInfo);
            else if (day == "2")
                return MainWindow.MyresourceManager.GetString("Tuesday", MainWindow.MycultureInfo);
            else if (day == "3")
                return MainWindow.MyresourceManager.GetString("Wednesday", MainWindow.MycultureInfo);
            else if (day == "4")
                return MainWindow.MyresourceManager.GetString("Thursday", MainWindow.MycultureInfo);
            else if (day == "5")
                return MainWindow.MyresourceManager.GetString("Friday", MainWindow.MycultureInfo);
            else if (day == "6")
                return MainWindow.MyresourceManager.GetString("Saturday", MainWindow.MycultureInfo);
            else if (day == "7")
                return MainWindow.MyresourceManager.GetString("Sunday", MainWindow.MycultureInfo);
            else
                return "";
        }
        /// <summary>
        /// Builds "&lt;month name&gt; &lt;day&gt;, &lt;year&gt;". Periods 0 and 1 cut the timestamp
        /// string by fixed positions: year in characters 0 to 3, month in 5 and 6, day in 8 and 9.
        /// Remove(4, 15) needs at least 19 characters and keeps only the year when there are
        /// exactly 19. Periods 2 and 3 use the numeric fields of the record's NowTime.
        /// </summary>
        public static string GetNodeDate(List<string> dataTimePerMin, List<string> dataTimePerRound, int periodIndex, int nodeIndex)
        {
            string nodeDate = null;
            try
            {
                if (periodIndex == 0)
                {
                    // Remove(7, 12) keeps characters 0 to 6 and Remove(0, 5) then leaves the two
                    // month digits. int.Parse turns "07" into 7. A non-digit month throws, and the
                    // catch returns "N/A".
                    int month_int = int.Parse(dataTimePerRound[88 - nodeIndex].Remove(7, 12).Remove(0, 5));
                    string year = dataTimePerRound[88 - nodeIndex].Remove(4, 15);
                    // Remove(10, 9) keeps the first ten characters and Remove(0, 8) leaves
                    // characters 8 and 9. The day keeps its leading zero, so "07" prints as "07".
                    string day = dataTimePerRound[88 - nodeIndex].Remove(10, 9).Remove(0, 8);
                    string nodeDate_string = TransferMonth(month_int) + " " + day + ", " + year;
                   
                    nodeDate = nodeDate_string;
                }
                else if (periodIndex == 1)
                {
                    int month_int = int.Parse(dataTimePerMin[58 - nodeIndex].Remove(7, 12).Remove(0, 5));
                    string year = dataTimePerMin[58 - nodeIndex].Remove(4, 15);
                    string day = dataTimePerMin[58 - nodeIndex].Remove(10, 9).Remove(0, 8);
                    string nodeDate_string = TransferMonth(month_int) + " " + day + ", " + year;
                    nodeDate = nodeDate_string;
                }
                else if (periodIndex == 2)
                {
                    // Day and Year are printed as numbers here, so the day has no leading zero,
                    // unlike periods 0 and 1.
                    nodeDate = TransferMonth(DayListUnitByHour[23 - nodeIndex].NowTime.Month) + " " + DayListUnitByHour[23 - nodeIndex].NowTime.Day + ", " + DayListUnitByHour[23 - nodeIndex].NowTime.Year;
                }
                else if (periodIndex == 3)
                {
                    nodeDate = TransferMonth(WeekListUnitByDay[6 - nodeIndex].NowTime.Month) + " " + WeekListUnitByDay[6 - nodeIndex].NowTime.Day + ", " + WeekListUnitByDay[6 - nodeIndex].NowTime.Year;
                }
                // For a period outside 0 to 3, nodeDate is still null, Replace throws, and the
                // catch returns "N/A". Otherwise any "-1" text becomes "N/A ". Example: Month, Day
                // and Year all -1 give " -1, -1", which turns into " N/A , N/A ".
                nodeDate = nodeDate.Replace("-1", "N/A ");
            }
            catch (Exception)
            {
                nodeDate = "N/A";
            }
            return nodeDate;
        }
        /// <summary>
        /// The same fixed-position parsing as period 0 of GetNodeDate, applied to
        /// dataTimePerRound[0], the entry node 88 reads in that period.
        /// </summary>
        public static string GetNodeDateNow(List<string> dataTimePerRound)
        {
            string nodeDate = null;
            try
            {

                int month_int = int.Parse(dataTimePerRound[0].Remove(7, 12).Remove(0, 5));
                string year = dataTimePerRound[0].Remove(4, 15);
                string day = dataTimePerRound[0].Remove(10, 9).Remove(0, 8);
                string nodeDate_string = TransferMonth(month_int) + " " + day + ", " + year;
                nodeDate = nodeDate_string;
                nodeDate = nodeDate.Replace("-1", "N/A ");
            }
            catch (Exception)
            {
                nodeDate = "N/A";
            }
            return nodeDate;
        }
        /// <summary>
        /// Builds a 12-hour label. Periods 0 and 1 cut hour from characters 11 and 12, minute from
        /// 14 and 15, and second from 17 onward. Period 2 gives an hour range and period 3 gives an
        /// empty string. Parse failures and periods outside 0 to 3 return "N/A".
        /// </summary>
        public static string GetNodeTime(List<string> dataTimePerMin, List<string> dataTimePerRound, int periodIndex, int nodeIndex)
        {
            string nodeTime = null;
            try
            {
                if (periodIndex == 0)
                {
                    string h_time = dataTimePerRound[88 - nodeIndex].Remove(13, 6).Remove(0, 11);
                    string m_time = dataTimePerRound[88 - nodeIndex].Remove(16, 3).Remove(0, 14);
                    string s_time = dataTimePerRound[88 - nodeIndex].Remove(0, 17);
                    string time_string = h_time + ":" + m_time + ":" + s_time;
                    // Rebuilds the hour from its two digits: "15" gives 1 * 10 + 5 = 15. A
                    // non-digit throws a FormatException, which is caught as "N/A".
                    int time_string_int = int.Parse(time_string[0].ToString()) * 10 + int.Parse(time_string[1].ToString());
                    string AorP = " AM";
                    // Only hours above 12 switch to PM and lose 12. Hours 0 to 12 keep AM and
                    // their own number.
                    if (time_string_int > 12)
                    {
                        AorP = " PM";
                        time_string_int -= 12;
                    }
                    // Example "15:07:09": Insert(8, " PM") gives "15:07:09 PM", Remove(0, 2) gives
                    // ":07:09 PM", and Insert(0, "3") gives "3:07:09 PM". The hour loses its
                    // leading zero, so "09:05:00" becomes "9:05:00 AM".
                    time_string = time_string.Insert(8, AorP).Remove(0, 2).Insert(0, time_string_int.ToString());
                    nodeTime = time_string;
                }
                else if (periodIndex == 1)
                {
                    string h_time = dataTimePerMin[58 - nodeIndex].Remove(13, 6).Remove(0, 11);
                    string m_time = dataTimePerMin[58 - nodeIndex].Remove(16, 3).Remove(0, 14);
                    // Per-minute stamps show no seconds, so the label is "HH:mm" before the AM or
                    // PM is added.
                    string time_string = h_time + ":" + m_time;
                    int time_string_int = int.Parse(time_string[0].ToString()) * 10 + int.Parse(time_string[1].ToString());
                    string AorP = " AM";
                    if (time_string_int > 12)
                    {
                        AorP = " PM";
                        time_string_int -= 12;
                    }
                    // Example "15:07": Insert(5, " PM") gives "15:07 PM", Remove(0, 2) gives ":07
                    // PM", and the new hour gives "3:07 PM". Inserting at 5 relies on the label
                    // being exactly five characters.
                    time_string = time_string.Insert(5, AorP).Remove(0, 2).Insert(0, time_string_int.ToString());
                    nodeTime = time_string;
                }
                else if (periodIndex == 2)
                {
                    // The start and end hours are each reduced by 12 when above 12. The suffix
                    // comes from Hour / 12, so hours 12 to 23 are PM. Examples: 13 gives
                    // "1:00~2:00 PM", 11 gives "11:00~12:00 AM", 23 gives "11:00~12:00 PM". An
                    // Hour of -1 gives "-1:00~0:00 AM", which the Replace below turns into "N/A
                    // :00~0:00 AM".
                    nodeTime = ((DayListUnitByHour[23 - nodeIndex].NowTime.Hour > 12) ? (DayListUnitByHour[23 - nodeIndex].NowTime.Hour - 12) : (DayListUnitByHour[23 - nodeIndex].NowTime.Hour)) + ":00~" + ((DayListUnitByHour[23 - nodeIndex].NowTime.Hour + 1 > 12) ? (DayListUnitByHour[23 - nodeIndex].NowTime.Hour + 1 - 12) : (DayListUnitByHour[23 - nodeIndex].NowTime.Hour + 1)) + ":00" + ((DayListUnitByHour[23 - nodeIndex].NowTime.Hour / 12) > 0 ? (" PM") : (" AM"));
                }
                else if (periodIndex == 3)
                {
                    nodeTime = "";
                }
                // For a period outside 0 to 3, nodeTime is still null, Replace throws, and the
                // catch returns "N/A".
                nodeTime = nodeTime.Replace("-1", "N/A ");
            }
            catch (Exception)
            {
                nodeTime = "N/A";
            }
            return nodeTime;
        }
        /// <summary>
        /// The same parsing and AM/PM handling as period 0 of GetNodeTime, applied to
        /// dataTimePerRound[0].
        /// </summary>
        public static string GetNodeTimeNow(List<string> dataTimePerRound)
        {
            string nodeTime = null;
            try
            {
                string h_time = dataTimePerRound[0].Remove(13, 6).Remove(0, 11);
                string m_time = dataTimePerRound[0].Remove(16, 3).Remove(0, 14);
                string s_time = dataTimePerRound[0].Remove(0, 17);
                string time_string = h_time + ":" + m_time + ":" + s_time;
                int time_string_int = int.Parse(time_string[0].ToString()) * 10 + int.Parse(time_string[1].ToString());
                string AorP = " AM";
                if (time_string_int > 12)
                {
                    AorP = " PM";
                    time_string_int -= 12;
                }
                time_string = time_string.Insert(8, AorP).Remove(0, 2).Insert(0, time_string_int.ToString());
                nodeTime = time_string;
                nodeTime = nodeTime.Replace("-1", "N/A ");
            }
            catch (Exception)
            {
                nodeTime = "N/A";
            }
            return nodeTime;
        }


        /// <summary>
        /// Indexes the per-second FPS list for FPSRecordProcessor.GameIndex directly by nodeIndex,
        /// with no mirroring. A record whose GameName differs from element 0's gives "N/A", so only
        /// records from element 0's game show a number. That number is RawFPS rounded to one
        /// decimal and formatted with the current culture. Index errors also give "N/A".
        /// </summary>
        public static string GetFPSFromSecList(int nodeIndex)
        {
            string FPS = "";
            try
            {
                if (FPSRecordProcessor.FPSRecordListsSec[FPSRecordProcessor.GameIndex][nodeIndex].GameName != FPSRecordProcessor.FPSRecordListsSec[FPSRecordProcessor.GameIndex][0].GameName)
                    FPS = "N/A";
                else FPS = (Math.Round(FPSRecordProcessor.FPSRecordListsSec[FPSRecordProcessor.GameIndex][nodeIndex].RawFPS, 1)).ToString();
            }
            catch (Exception)
            {
                FPS = "N/A";
            }
            return FPS;
        }
        /// <summary>
        /// Same as GetFPSFromSecList but over the per-minute list FPSRecordListsMin.
        /// </summary>
        public static string GetFPSFromMinList(int nodeIndex)
        {
            string FPS = "";
            try
            {
                if (FPSRecordProcessor.FPSRecordListsMin[FPSRecordProcessor.GameIndex][nodeIndex].GameName != FPSRecordProcessor.FPSRecordListsMin[FPSRecordProcessor.GameIndex][0].GameName)
                    FPS = "N/A";
                else FPS = (Math.Round(FPSRecordProcessor.FPSRecordListsMin[FPSRecordProcessor.GameIndex][nodeIndex].RawFPS, 1)).ToString();
            }
            catch (Exception)
            {
                FPS = "N/A";
            }
            return FPS;
        }
        /// <summary>
        /// Uses the current game's GameName as a key into allGameFullName on the FPS page and casts
        /// the result to string. Any exception, such as a bad GameIndex or a failed cast, is
        /// swallowed and leaves the empty string.
        /// </summary>
        public static string GetFPSGameName()
        {
            string GameName = "";
            try
            {
                GameName = (string)SetGraph2.MainWindow.FpsPage.FpsHistoryTablePart.allGameFullName[FPSRecordProcessor.GameFPSRecordList[FPSRecordProcessor.GameIndex].GameName];
            }
            catch (Exception)
            {
            }
            return GameName;
        }
        /// <summary>
        /// Builds "&lt;month name&gt; &lt;day&gt;, &lt;year&gt;" from the record's RecordTime, with
        /// the day unpadded. A failure returns an empty string, not the "N/A" the chart label
        /// methods return.
        /// </summary>
        public static string GetFPSDateFromSecList(int nodeIndex)
        {
            string FPSDate = "";
            try
            {
                FPSDate = TransferMonth(FPSRecordProcessor.FPSRecordListsSec[FPSRecordProcessor.GameIndex][nodeIndex].RecordTime.Month) + " " + FPSRecordProcessor.FPSRecordListsSec[FPSRecordProcessor.GameIndex][nodeIndex].RecordTime.Day + ", " + FPSRecordProcessor.FPSRecordListsSec[FPSRecordProcessor.GameIndex][nodeIndex].RecordTime.Year;
            }
            catch (Exception)
            {
            }
            return FPSDate;
        }
        /// <summary>
        /// Same as GetFPSDateFromSecList for the per-minute list. listIndex is used directly as the
        /// position, again without mirroring.
        /// </summary>
        public static string GetFPSDateFromMinList(int listIndex)
        {
            string FPSDate = "";
            try
            {
                FPSDate = TransferMonth(FPSRecordProcessor.FPSRecordListsMin[FPSRecordProcessor.GameIndex][listIndex].RecordTime.Month) + " " + FPSRecordProcessor.FPSRecordListsMin[FPSRecordProcessor.GameIndex][listIndex].RecordTime.Day + ", " + FPSRecordProcessor.FPSRecordListsMin[FPSRecordProcessor.GameIndex][listIndex].RecordTime.Year;
            }
            catch (Exception)
            {
            }
            return FPSDate;
        }
        /// <summary>
        /// Hours above 12 become PM and lose 12, and hour, minute and second are each padded to two
        /// digits. Example: 15:07:09 gives "03:07:09 PM" and 09:05:00 gives "09:05:00 AM". This
        /// differs from GetNodeTime, which drops the hour's leading zero. A failure returns an
        /// empty string.
        /// </summary>
        public static string GetFPSTimeFromSecList(int nodeIndex)
        {
            string FPSTime = "";
            try
            {
                int h_time_int = FPSRecordProcessor.FPSRecordListsSec[FPSRecordProcessor.GameIndex][nodeIndex].RecordTime.Hour;
                string AorP = " AM";
                if (h_time_int > 12)
                {
                    AorP = " PM";
                    h_time_int -= 12;
                }
                FPSTime = h_time_int.ToString().PadLeft(2, '0') + ":" + FPSRecordProcessor.FPSRecordListsSec[FPSRecordProcessor.GameIndex][nodeIndex].RecordTime.Minute.ToString().PadLeft(2, '0') + ":" + FPSRecordProcessor.FPSRecordListsSec[FPSRecordProcessor.GameIndex][nodeIndex].RecordTime.Second.ToString().PadLeft(2, '0') + AorP;
            }
            catch (Exception)
            {

            }
            return FPSTime;
        }
        /// <summary>
        /// Same rule as GetFPSTimeFromSecList but without seconds, so 15:07 gives "03:07 PM". A
        /// failure returns an empty string.
        /// </summary>
        public static string GetFPSTimeFromMinList(int listIndex)
        {
            string FPSTime = "";
            try
            {
                int h_time_int = FPSRecordProcessor.FPSRecordListsMin[FPSRecordProcessor.GameIndex][listIndex].RecordTime.Hour;
                string AorP = " AM";
                if (h_time_int > 12)
                {
                    AorP = " PM";
                    h_time_int -= 12;
                }
                FPSTime = h_time_int.ToString().PadLeft(2, '0') + ":" + FPSRecordProcessor.FPSRecordListsMin[FPSRecordProcessor.GameIndex][listIndex].RecordTime.Minute.ToString().PadLeft(2, '0') + AorP;
            }
            catch (Exception)
            {

            }
            return FPSTime;
        }
    }
}
