using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// The OVERCLOCKING tab of the tuning page: a CPU tab and a GPU tab. Holds the saved settings the two pages
    /// compare against and hands them the hardware data and the settings from the hub.
    /// </summary>
    public partial class OverclockPage : UserControl, IComputerDataHandler
    {
        public static CpuOverclockStructure CpuOverclokSettings;
        public static GpuOverclockStructure GpuOverclokSettings;

        private ServerConnection _connection;
        private bool _isCpuSettingPending = false;

        public OverclockPage()
        {
            InitializeComponent();
        }

        private void CpuTab_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CpuTab.Opacity = 1;
            GpuTab.Opacity = 0.5;
            CpuOverClockPage.Visibility = Visibility.Visible;
            GpuOverClockPage.Visibility = Visibility.Collapsed;
        }

        private void GpuTab_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CpuTab.Opacity = 0.5;
            GpuTab.Opacity = 1;
            CpuOverClockPage.Visibility = Visibility.Collapsed;
            GpuOverClockPage.Visibility = Visibility.Visible;
        }

        void IConnectionReadyNotifyHandler.Ready(ServerConnection connection)
        {
            _connection = connection;
        }

        async void IComputerDataHandler.NotifyUpdate(MyComputer data)
        {
            await Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (data == null || _connection == null)
                        return;
                    if (data.CPUs != null && data.CPUs.Length > 0)
                    {
                        CpuOverClockPage.InitialUI(data, _connection);
                        if (CpuOverClockPage.IsCpuComputerDataReady)
                        {
                            if (_isCpuSettingPending && CpuOverclokSettings != null)
                            {
                                _isCpuSettingPending = false;
                                CpuOverClockPage.NotifyUpdate(CpuOverclokSettings);
                            }
                            CpuOverClockPage.UpdateView(data);
                        }
                    }
                    if (data.GPUs != null && data.GPUs.Length > 0)
                    {
                        GpuOverClockPage.InitialUI(data, _connection);
                        if (GpuOverClockPage.IsGpuComputerDataReady)
                            GpuOverClockPage.UpdateView(data);
                    }
                    if (CpuTab.Visibility != Visibility.Visible && GpuTab.Visibility == Visibility.Visible
                        && GpuOverClockPage.Visibility != Visibility.Visible)
                        GpuTab_MouseLeftButtonDown(null, null);
                }
                catch (Exception e)
                {
                    GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.InternalError);
                }
            }));
        }

        /// <summary>The overclock settings of the tuning settings the hub broadcast.</summary>
        public void NotifyUpdate(TuningSettingStructure data)
        {
            if (data == null || data.OverclockSetting == null)
                return;
            if (data.OverclockSetting.CpuSetting != null)
            {
                CpuOverclokSettings = data.OverclockSetting.CpuSetting;
                _isCpuSettingPending = true;
                if (CpuOverClockPage.IsCpuComputerDataReady)
                {
                    _isCpuSettingPending = false;
                    CpuOverClockPage.NotifyUpdate(CpuOverclokSettings);
                }
            }
            if (data.OverclockSetting.GpuSetting != null)
                GpuOverClockPage.NotifyUpdate(data.OverclockSetting.GpuSetting);
        }
    }
}
