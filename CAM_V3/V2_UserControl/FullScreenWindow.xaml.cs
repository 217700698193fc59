/*
 * Draws the full-screen charts from shared data rather than keeping its own: the line collections
 * of SetGraph2.SetAndCleanCharts and the history lists of AdvancedPanelDashboard. Each Report is
 * handled on the UI thread. The chart set is rebuilt when the shared CPU collection array is a
 * different object from the one it was built for. Second data is drawn on every update, the latest
 * minute's data only when the minute changes, and the hour and day histories only when those list
 * objects have been replaced. Closing only hides the window, so the same instance and its charts
 * can be shown again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using CAMV2.Data.HardwareStructure;
using CAMV2.Core.XMLRecord;
using CAMV2.V2_Class;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// Full-screen mode: the charts of CPU, GPU, RAM, network and FPS and the disks, drawn from every Report.
    /// </summary>
    public partial class FullScreenWindow : Window, IComputerDataHandler
    {
        private readonly List<FullScreenChartComponent> _charts = new List<FullScreenChartComponent>();
        private FullScreenDiskSet _disks;
        /// <summary>
        /// Reference to the shared CPU collection array the charts were built for; a new array
        /// means the shared collections were recreated and the charts must be rebuilt.
        /// </summary>
        private LineCollection[] _builtFor;
        /// <summary>
        /// Hour and day lists last drawn, compared by reference so a history is redrawn only when
        /// AdvancedPanelDashboard assigns a new list.
        /// </summary>
        private List<GraphXMLStructure> _hourList, _dayList;
        /// <summary>
        /// -1 matches no real minute, so the first visible update counts as a new minute.
        /// </summary>
        private int _minute = -1;

        public FullScreenWindow()
        {
            InitializeComponent();
        }

        void IConnectionReadyNotifyHandler.Ready(ServerConnection connection)
        {
        }

        void IComputerDataHandler.NotifyUpdate(MyComputer data)
        {
            // Runs after the advanced panel's update of the same Report (handlers are called in that order): the
            // full-screen lines show the collections that panel builds and fills, its hour and day lists and max/min.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                SetAndCleanChart shared = SetGraph2.SetAndCleanCharts;
                // Nothing is drawn until the shared collections exist.
                if (data == null || data.CPUs == null || shared.CollectionCpuSecH == null)
                    return;
                if (_builtFor != shared.CollectionCpuSecH)
                    BuildCharts();
                // The loading indicator is hidden once charts exist, even while the window is
                // hidden.
                AdvancedLoading.Visibility = Visibility.Collapsed;
                // Updates that arrive while hidden leave _minute and the cached lists unchanged,
                // so the first visible update catches up on the minute, hour and day charts.
                if (!IsVisible)
                    return;
                GraphDataCache cache = GraphDataCacheHelper.CloneGraphDataCache(data);
                // Example: last drawn at minute 14, data stamped 14:15 and a non-empty per-minute
                // list give true, and DataListPerMin[0] is drawn.
                bool newMinute = _minute != data.LastUpdateTime.Minute && AdvancedPanelDashboard.DataListPerMin.Count > 0;
                _minute = data.LastUpdateTime.Minute;
                foreach (FullScreenChartComponent chart in _charts)
                {
                    chart.PrintRealTimeSec(cache);
                    chart.PrintMaxMinTemp();
                    if (newMinute)
                        chart.Print60MinuteCharts(AdvancedPanelDashboard.DataListPerMin[0]);
                    if (_hourList != AdvancedPanelDashboard._hourList)
                        chart.PrintHistoryByHour(AdvancedPanelDashboard._hourList, data);
                    if (_dayList != AdvancedPanelDashboard._dayList)
                        chart.PrintHistoryByDay(AdvancedPanelDashboard._dayList, data);
                }
                _hourList = AdvancedPanelDashboard._hourList;
                _dayList = AdvancedPanelDashboard._dayList;
                // the collections stay in batch mode unless shown; full screen shows them every second
                foreach (LineCollection[] lines in new[] { shared.CollectionCpuSecH, shared.CollectionCpuSecL, shared.CollectionGpuSecH,
                    shared.CollectionGpuSecL, shared.CollectionRamSec, shared.CollectionNetSec, shared.CollectionCpuMinH,
                    shared.CollectionCpuMinL, shared.CollectionGpuMinH, shared.CollectionGpuMinL, shared.CollectionRamMin, shared.CollectionNetMin })
                    foreach (LineCollection line in lines)
                        if (line != null && line.ValueList != null)
                            line.ValueList.IsBatchModeActive = false;
                _disks.RefreshDiskUI(data, 0);
            }));
        }

        private void BuildCharts()
        {
            GraphSetting count = AdvancedPanelDashboard.AllCounts.GraphCount;
            _builtFor = SetGraph2.SetAndCleanCharts.CollectionCpuSecH;
            // Clearing the cached lists and minute makes the new charts receive every history on
            // the next update.
            _hourList = _dayList = null;
            _minute = -1;
            _charts.Clear();
            ChartPanel.Children.Clear();
            AddChart(count.CpuCount, "CPU");
            AddChart(count.GpuCount, "GPU");
            AddChart(count.RamCount, "RAM");
            AddChart(count.NetCount, "NET");
            // FPS always gets exactly one chart; the other types are skipped when their configured
            // count is below 1.
            AddChart(1, "Fps");
            _disks = new FullScreenDiskSet();
            ChartPanel.Children.Add(_disks);
        }

        private void AddChart(int count, string componentType)
        {
            if (count < 1)
                return;
            FullScreenChartComponent chart = new FullScreenChartComponent();
            ChartPanel.Children.Add(chart);
            chart.InitializeChartComponent(count, componentType);
            _charts.Add(chart);
        }

        private void FullScreen_Loaded(object sender, RoutedEventArgs e)
        {
            InitializeToolbarEvent();
        }

        private void InitializeToolbarEvent()
        {
            // Removing the handlers before adding them keeps repeated Loaded events from attaching
            // each one twice.
            FullScreenCAMToolbar.CloseBtn.MouseLeftButtonDown -= CloseBtn_MouseLeftButtonDown;
            FullScreenCAMToolbar.MinWindowBtn.MouseLeftButtonDown -= MinWindowBtn_MouseLeftButtonDown;
            FullScreenCAMToolbar.MaxWindowBtn.MouseLeftButtonDown -= MaxWindowBtn_MouseLeftButtonDown;

            FullScreenCAMToolbar.CloseBtn.MouseLeftButtonDown += CloseBtn_MouseLeftButtonDown;
            FullScreenCAMToolbar.MinWindowBtn.MouseLeftButtonDown += MinWindowBtn_MouseLeftButtonDown;
            FullScreenCAMToolbar.MaxWindowBtn.MouseLeftButtonDown += MaxWindowBtn_MouseLeftButtonDown;
        }

        private void MaxWindowBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FullScreenCAMToolbar.ShowNormalSizeCAM();
        }

        private void MinWindowBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void CloseBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Hide();
        }

        private void FullScreen_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close keeps this window instance usable; it is only hidden and can be
            // shown again.
            e.Cancel = true;
            this.Hide();
        }

        public void ChangeLanuage()
        {
            FullScreenCAMToolbar.ChangeLanguage();
            foreach (FullScreenChartComponent chart in _charts)
                chart.ChangeLanguage();
        }
    }
}
