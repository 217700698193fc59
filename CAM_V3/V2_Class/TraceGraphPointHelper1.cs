using System;

namespace CAMV2.V2_Class
{
    /// <summary>
    /// Reads values for one chart point from shared static history lists. PeriodIndex 0 to 3
    /// selects DataListPerRound, DataListPerMin, DayListUnitByHour or WeekListUnitByDay, and
    /// BigChartIndex picks which CPU or GPU entry is read. Every getter except GetTopAppNow returns
    /// -1 for an unmatched type, an unmatched period or a failed lookup instead of throwing.
    /// </summary>
    public class TraceGraphPointHelper1
    {
        public int NodeIndex { get;set; }
        public bool BigChartOpen { get; set; }
        /// <summary>
        /// Index into the CPUs or GPUs collection of the selected entry; RAM reads ignore it. An
        /// index past the collection throws inside the getters and is turned into -1.
        /// </summary>
        public int BigChartIndex { get; set; }
        public int RowIndex { get; set; }
        /// <summary>
        /// Only the values 0 to 3 are handled; any other value makes the history getters fall
        /// through to -1.
        /// </summary>
        public int PeriodIndex { get; set; }
        public bool IfMouseInAnyBigChart { get; set; }
        /// <summary>
        /// Get the temperature in diff formate 
        /// </summary>
        /// <param name="_componentType"></param>
        /// <returns></returns>
        public double GetTemperature(string _componentType,int nodeIndex)
        {
            // nodeIndex counts back from a fixed last slot of the selected list: for PeriodIndex
            // 0, node 0 reads DataListPerRound[88] and node 88 reads [0]; the fixed slots are 58,
            // 23 and 6 for periods 1, 2 and 3. A node past that slot gives a negative index, which
            // throws and is caught below.
            try
            {
                // Component types are matched by exact, case-sensitive comparison, so "cpu"
                // matches no branch and yields -1.
                if (_componentType == "CPU")
                {
                    if (PeriodIndex == 0)
                        return Math.Round(V2_UserControl.AdvancedPanelDashboard.DataListPerRound[88 - nodeIndex].CPUs[BigChartIndex].Temperature, 0);
                    if (PeriodIndex == 1)
                        return Math.Round(V2_UserControl.AdvancedPanelDashboard.DataListPerMin[58 - nodeIndex].CPUs[BigChartIndex].Temperature, 0);
                    if (PeriodIndex == 2)
                        return Math.Round(TraceGraphPointV2.DayListUnitByHour[23 - nodeIndex].NowTime.Cpus[BigChartIndex].Temperature, 0);
                    if (PeriodIndex == 3)
                        return Math.Round(TraceGraphPointV2.WeekListUnitByDay[6 - nodeIndex].NowTime.Cpus[BigChartIndex].Temperature, 0);
                }
                if (_componentType == "GPU")
                {
                    if (PeriodIndex == 0)
                        return Math.Round(V2_UserControl.AdvancedPanelDashboard.DataListPerRound[88 - nodeIndex].GPUs[BigChartIndex].Temperature, 0);
                    if (PeriodIndex == 1)
                        return Math.Round(V2_UserControl.AdvancedPanelDashboard.DataListPerMin[58 - nodeIndex].GPUs[BigChartIndex].Temperature, 0);
                    if (PeriodIndex == 2)
                        return Math.Round(TraceGraphPointV2.DayListUnitByHour[23 - nodeIndex].NowTime.Gpus[BigChartIndex].Temperature, 0);
                    if (PeriodIndex == 3)
                        return Math.Round(TraceGraphPointV2.WeekListUnitByDay[6 - nodeIndex].NowTime.Gpus[BigChartIndex].Temperature, 0);
                }
                // RAM returns used memory rounded to one decimal rather than a temperature; for
                // example, 7.46 becomes 7.5, while CPU and GPU values are rounded to whole
                // numbers.
                if (_componentType == "RAM")
                {
                    if (PeriodIndex == 0)
                        return Math.Round(V2_UserControl.AdvancedPanelDashboard.DataListPerRound[88 - nodeIndex].RAM.UsedMemory, 1);
                    if (PeriodIndex == 1)
                        return Math.Round(V2_UserControl.AdvancedPanelDashboard.DataListPerMin[58 - nodeIndex].RAM.UsedMemory, 1);
                    if (PeriodIndex == 2)
                        return Math.Round(TraceGraphPointV2.DayListUnitByHour[23 - nodeIndex].NowTime.Others.RamUsedMemory, 1);
                    if (PeriodIndex == 3)
                        return Math.Round(TraceGraphPointV2.WeekListUnitByDay[6 - nodeIndex].NowTime.Others.RamUsedMemory, 1);
                }
                return -1;
            }
            catch (Exception)
            {
                // Any exception, such as a null entry or an out-of-range index, is swallowed and
                // reported as -1.
                return -1;
            }
        }
        /// <summary>
        /// Uses the same period selection and reversed node indexing as GetTemperature, rounding
        /// every load to a whole number.
        /// </summary>
        public double GetLoad(string _componentType,int nodeIndex)
        {
            try
            {
                if (_componentType == "CPU")
                {
                    if (PeriodIndex == 0)
                        return Math.Round(V2_UserControl.AdvancedPanelDashboard.DataListPerRound[88 - nodeIndex].CPUs[BigChartIndex].Load, 0);
                    if (PeriodIndex == 1)
                        return Math.Round(V2_UserControl.AdvancedPanelDashboard.DataListPerMin[58 - nodeIndex].CPUs[BigChartIndex].Load, 0);
                    if (PeriodIndex == 2)
                        return Math.Round(TraceGraphPointV2.DayListUnitByHour[23 - nodeIndex].NowTime.Cpus[BigChartIndex].Load, 0);
                    if (PeriodIndex == 3)
                        return Math.Round(TraceGraphPointV2.WeekListUnitByDay[6 - nodeIndex].NowTime.Cpus[BigChartIndex].Load, 0);
                }
                if (_componentType == "GPU")
                {
                    // GPU load comes from CoreLoad in the two dashboard lists but from Load in the
                    // day and week lists.
                    if (PeriodIndex == 0)
                        return Math.Round(V2_UserControl.AdvancedPanelDashboard.DataListPerRound[88 - nodeIndex].GPUs[BigChartIndex].CoreLoad, 0);
                    if (PeriodIndex == 1)
                        return Math.Round(V2_UserControl.AdvancedPanelDashboard.DataListPerMin[58 - nodeIndex].GPUs[BigChartIndex].CoreLoad, 0);
                    if (PeriodIndex == 2)
                        return Math.Round(TraceGraphPointV2.DayListUnitByHour[23 - nodeIndex].NowTime.Gpus[BigChartIndex].Load, 0);
                    if (PeriodIndex == 3)
                        return Math.Round(TraceGraphPointV2.WeekListUnitByDay[6 - nodeIndex].NowTime.Gpus[BigChartIndex].Load, 0);
                }
                if (_componentType == "RAM")
                {
                    if (PeriodIndex == 0)
                        return Math.Round(V2_UserControl.AdvancedPanelDashboard.DataListPerRound[88 - nodeIndex].RAM.Load, 0);
                    if (PeriodIndex == 1)
                        return Math.Round(V2_UserControl.AdvancedPanelDashboard.DataListPerMin[58 - nodeIndex].RAM.Load, 0);
                    // RAM load is read from NowTime.Ram here, while GetTemperature's RAM branch
                    // reads NowTime.Others.
                    if (PeriodIndex == 2)
                        return Math.Round(TraceGraphPointV2.DayListUnitByHour[23 - nodeIndex].NowTime.Ram.Load, 0);
                    if (PeriodIndex == 3)
                        return Math.Round(TraceGraphPointV2.WeekListUnitByDay[6 - nodeIndex].NowTime.Ram.Load, 0);
                }
                return -1;
            }
            catch (Exception)
            {
                return -1;
            }
        }
        /// <summary>
        /// Only "GPU" fills the name, always from the first GPU of DataListPerRound[0] regardless
        /// of BigChartIndex; any other type returns "N/A".
        /// </summary>
        public string GetTopAppNow(string componentType)
        {
            string name = "N/A";
            try
            {
                // A null name becomes "N/A". Names over 25 characters are cut to their first 25
                // plus "...", so a 30-character name becomes 28 characters.
                if (componentType == "GPU")
                    name = V2_UserControl.AdvancedPanelDashboard.DataListPerRound[0].GPUs[0].GpuAppName == null ? "N/A" :
                                V2_UserControl.AdvancedPanelDashboard.DataListPerRound[0].GPUs[0].GpuAppName.Length > 25 ?  V2_UserControl.AdvancedPanelDashboard.DataListPerRound[0].GPUs[0].GpuAppName.Remove(25) + "..." : V2_UserControl.AdvancedPanelDashboard.DataListPerRound[0].GPUs[0].GpuAppName;
                // Every "-1" inside the name is replaced with "N/A ", so a name that is exactly
                // "-1" is shown as "N/A ".
                name = name.Replace("-1", "N/A ");
            }
            catch (Exception ex)
            {
                // Unlike the other getters, a failure here is logged, and the method then returns
                // whatever name held, which is "N/A" if the lookup threw before assignment.
                Core.XMLRecord.ErrorXMLProcess.ExceptionForClient(ex);
            }
            return name;
        }
        /// <summary>
        /// Reads DataListPerRound[0], the slot GetLoad reaches with nodeIndex 88 in period 0;
        /// PeriodIndex has no effect here.
        /// </summary>
        public double GetLoadNow(string componentType)
        {
            try
            {
                if (componentType == "CPU")
                    return Math.Round(V2_UserControl.AdvancedPanelDashboard.DataListPerRound[0].CPUs[BigChartIndex].Load, 0);
                if (componentType == "GPU")
                    return Math.Round(V2_UserControl.AdvancedPanelDashboard.DataListPerRound[0].GPUs[BigChartIndex].CoreLoad, 0);
                if (componentType == "RAM")
                    return Math.Round(V2_UserControl.AdvancedPanelDashboard.DataListPerRound[0].RAM.Load, 0);
                return -1;
            }
            catch (Exception)
            {
                return -1;
            }
        }
        /// <summary>
        /// Same live slot as GetLoadNow; the RAM branch again returns used memory to one decimal.
        /// </summary>
        public double GetTemperatureNow(string componentType)
        {
            try
            {
                if (componentType == "CPU")
                    return Math.Round(V2_UserControl.AdvancedPanelDashboard.DataListPerRound[0].CPUs[BigChartIndex].Temperature, 0);
                if (componentType == "GPU")
                    return Math.Round(V2_UserControl.AdvancedPanelDashboard.DataListPerRound[0].GPUs[BigChartIndex].Temperature, 0);
                if (componentType == "RAM")
                    return Math.Round(V2_UserControl.AdvancedPanelDashboard.DataListPerRound[0].RAM.UsedMemory, 1);
                return -1;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }

    /// <summary>
    /// For chart width and grid
    /// </summary>
    public class GraphChartInfo
    {
        /// <summary>
        /// Plain holder for chart and grid sizes; nothing in this class sets or checks these
        /// values.
        /// </summary>
        public int ChartWidth;
        public int ChartHeight;
        public int GridWidth;
        public int GridHeight;
    }
}
