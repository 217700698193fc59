using System;
using System.Collections.Generic;
using System.Windows;
using CAMV2.Data.HardwareStructure;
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

        public FullScreenWindow()
        {
            InitializeComponent();
        }

        void IConnectionReadyNotifyHandler.Ready(ServerConnection connection)
        {
        }

        void IComputerDataHandler.NotifyUpdate(MyComputer data)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (data == null || data.CPUs == null)
                    return;
                if (_charts.Count == 0)
                    BuildCharts(data);
                AdvancedLoading.Visibility = Visibility.Collapsed;
                if (!IsVisible)
                    return;
                GraphDataCache cache = GraphDataCacheHelper.CloneGraphDataCache(data);
                foreach (FullScreenChartComponent chart in _charts)
                    chart.PrintRealTimeSec(cache);
                _disks.RefreshDiskUI(data, 0);
            }));
        }

        private void BuildCharts(MyComputer data)
        {
            AddChart(data.CPUs.Length, "CPU");
            AddChart(data.GPUs == null ? 0 : data.GPUs.Length, "GPU");
            AddChart(1, "RAM");
            AddChart(1, "NET");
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

        public void ChangeLanuage()
        {
            FullScreenCAMToolbar.ChangeLanguage();
            foreach (FullScreenChartComponent chart in _charts)
                chart.ChangeLanguage();
        }
    }
}
