/*
 * Hosts the CPU and GPU overclocking pages and feeds them hardware data and hub settings. Ready
 * stores the server connection. The hardware-data NotifyUpdate ignores updates until both a
 * connection and data exist; after that it initializes and refreshes each page on the control's
 * dispatcher. Settings arrive through NotifyUpdate(TuningSettingStructure). A CPU setting that
 * arrives before the CPU page has its hardware data is held as pending and handed over on the next
 * data update. When only the GPU tab is visible, the GPU page is selected automatically.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
        /// <summary>
        /// Static, so every instance compares against the same last accepted CPU setting by its
        /// UpdateDate.
        /// </summary>
        public static CpuOverclockStructure CpuOverclokSettings;
        public static GpuOverclockStructure GpuOverclokSettings;

        private ServerConnection _connection;
        /// <summary>
        /// True while an accepted CPU setting waits for the CPU page to have hardware data; it is
        /// cleared once the setting is delivered.
        /// </summary>
        private bool _isCpuSettingPending = false;

        public OverclockPage()
        {
            InitializeComponent();
        }

        private void CpuTab_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The chosen tab is shown at full opacity and its page is made visible; the other tab
            // is dimmed to 0.5 and its page collapsed.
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
            // The body runs through the control's dispatcher because it touches UI elements.
            await Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Until Ready has supplied a connection, hardware data is dropped because the
                    // pages cannot be initialized without it.
                    if (data == null || _connection == null)
                        return;
                    if (data.CPUs != null && data.CPUs.Length > 0)
                    {
                        // InitialUI runs on every update, before the readiness flag is checked.
                        CpuOverClockPage.InitialUI(data, _connection);
                        if (CpuOverClockPage.IsCpuComputerDataReady)
                        {
                            // A pending setting is delivered before UpdateView, so the view
                            // refreshes with that setting already in place.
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
                        // While no GPU setting is held, the page gets defaults sized to the
                        // current GPU count on each update.
                        if (GpuOverclokSettings == null)
                            GpuOverClockPage.NotifyUpdate(DefaultGpuSetting(data.GPUs.Length));
                        GpuOverClockPage.InitialUI(data, _connection);
                        if (GpuOverClockPage.IsGpuComputerDataReady)
                            GpuOverClockPage.UpdateView(data);
                    }
                    // When the CPU tab is hidden but the GPU tab shows and its page is not
                    // visible, the GPU tab's click handler is called with null arguments to select
                    // it.
                    if (CpuTab.Visibility != Visibility.Visible && GpuTab.Visibility == Visibility.Visible
                        && GpuOverClockPage.Visibility != Visibility.Visible)
                        GpuTab_MouseLeftButtonDown(null, null);
                }
                catch (Exception e)
                {
                    // Only the stack trace is posted, as an internal error.
                    GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.InternalError);
                }
            }));
        }

        /// <summary>
        /// The overclock settings of the tuning settings the hub broadcasts (every second): a page takes a setting
        /// only when it is newer than the one it holds, so edits not yet saved stay.
        /// </summary>
        public void NotifyUpdate(TuningSettingStructure data)
        {
            if (data == null || data.OverclockSetting == null)
                return;
            CpuOverclockStructure cpu = data.OverclockSetting.CpuSetting;
            // A setting is accepted only if its date is strictly newer than the held one: a
            // broadcast carrying the same UpdateDate as the held setting is ignored.
            if (cpu != null && (CpuOverclokSettings == null || cpu.UpdateDate > CpuOverclokSettings.UpdateDate))
            {
                CpuOverclokSettings = cpu;
                _isCpuSettingPending = true;
                // If the CPU page already has hardware data, the setting goes to it at once;
                // otherwise the next hardware-data update delivers it.
                if (CpuOverClockPage.IsCpuComputerDataReady)
                {
                    _isCpuSettingPending = false;
                    CpuOverClockPage.NotifyUpdate(CpuOverclokSettings);
                }
            }
            GpuOverclockStructure gpu = data.OverclockSetting.GpuSetting;
            // The GPU setting goes straight to the GPU page, with no pending step.
            if (gpu != null && (GpuOverclokSettings == null || gpu.UpdateDate > GpuOverclokSettings.UpdateDate))
                GpuOverClockPage.NotifyUpdate(gpu);
        }

        /// <summary>Until the hub holds a GPU setting: overclocking off, each GPU's fan left to the driver.</summary>
        private static GpuOverclockStructure DefaultGpuSetting(int gpuCount)
        {
            // Gives one entry per GPU; for example, two GPUs give FanModeIndex [0, 0] and
            // ManualRPMValue [40, 40], with an empty custom curve list.
            return new GpuOverclockStructure
            {
                FanModeIndex = Enumerable.Repeat(0, gpuCount).ToList(),
                ManualRPMValue = Enumerable.Repeat(40, gpuCount).ToList(),
                CustomMode = new List<V2CustomFan>()
            };
        }
    }
}
