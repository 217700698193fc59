/*
 * Drives one network panel of the advanced dashboard: each period handler calls SelectPeriod,
 * which shows one of four scroll views, marks its label with the accent brush, covers day and week
 * with LoginMask while no account is logged in, and records the period in TraceGraphPointV2 in the
 * slot that IndexOfThis selects. SelectPeriod then calls CheckSecSelected, which reads the minute
 * views of both dashboard panels into the shared static flags and opens or closes the per-second
 * network collection. The other two methods only refill label texts.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// The network section of the ADVANCED view (charts are built into the StackPanelNET* panels by SetGraph2).
    /// </summary>
    public partial class V2AdvancedNET : UserControl
    {
        /// <summary>
        /// A value of 2 sends this panel's period to TraceGraphPointV2.NetPeriodIndex2; 1 and every
        /// other value send it to NetPeriodIndex.
        /// </summary>
        public int IndexOfThis = 1;
        /// <summary>
        /// Static, so both panels share these flags; CheckSecSelected overwrites both from the two
        /// dashboard panels, so the initial true holds only until its first full run.
        /// </summary>
        public static bool IsSecSelected1 = true;
        public static bool IsSecSelected2 = true;

        public V2AdvancedNET()
        {
            InitializeComponent();
            // Starts the panel on the minute view, since the handler ignores its null arguments;
            // if SetGraph2.MainWindow is not yet set, CheckSecSelected returns without touching
            // the collection.
            LabelButtonMinute_MouseLeftButtonDown(null, null);
        }

        public void LabelButtonMinute_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectPeriod(0);
        }

        private void LabelButtonHour_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectPeriod(1);
        }

        private void LabelButtonDay_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectPeriod(2);
        }

        private void LabelButtonWeek_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectPeriod(3);
        }

        /// <summary>Shows the charts of one period (0 minute, 1 hour, 2 day, 3 week); day and week need an account.</summary>
        private void SelectPeriod(int period)
        {
            try
            {
                Label[] buttons = { LabelButtonMinute, LabelButtonHour, LabelButtonDay, LabelButtonWeek };
                ScrollViewer[] views = { ScrollViewMinute, ScrollViewHour, ScrollViewDay, ScrollViewWeek };
                for (int i = 0; i < buttons.Length; i++)
                {
                    // Hidden keeps the other three views in the layout but invisible; for period
                    // 1, only ScrollViewHour shows and only LabelButtonHour gets the accent
                    // border.
                    views[i].Visibility = i == period ? Visibility.Visible : Visibility.Hidden;
                    buttons[i].BorderBrush = (SolidColorBrush)Application.Current.Resources[i == period ? "AccentColorBrush" : "BackgroundColor"];
                }
                // Period 2 or 3 with no logged-in account shows the mask; periods 0 and 1 always
                // hide it.
                LoginMask.Visibility = period >= 2 && !SetMultipleServer.IsAnyAccountLogin ? Visibility.Visible : Visibility.Hidden;

                if (IndexOfThis != 2)
                    TraceGraphPointV2.NetPeriodIndex = period;
                else
                    TraceGraphPointV2.NetPeriodIndex2 = period;
                // Must run after the loop, because CheckSecSelected reads the minute view's
                // visibility that the loop has just set.
                CheckSecSelected();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>The per-second network lines are fed only while one of the two ADVANCED panels shows the minute charts.</summary>
        public void CheckSecSelected()
        {
            if (SetGraph2.MainWindow == null)
                return;
            // Reads the two dashboard panels, not this instance: with the first on hour and the
            // second on minute, flag 1 is false, flag 2 is true, and the collection stays open.
            IsSecSelected1 = SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedNetPart.ScrollViewMinute.Visibility == Visibility.Visible;
            IsSecSelected2 = SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedNetPart.ScrollViewMinute.Visibility == Visibility.Visible;
            if (IsSecSelected1 || IsSecSelected2)
                SetGraphRealTime.OpenCollection2(SetGraph2.SetAndCleanCharts.CollectionNetSec);
            else
                SetGraphRealTime.CloseCollection2(SetGraph2.SetAndCleanCharts.CollectionNetSec);
        }

        public void UpdateAdvancedNetData(MyComputer data)
        {
            // Without NetStatus the labels keep their previous text.
            if (data.NetStatus == null)
                return;
            UploadText.Content = MainWindow.MyresourceManager.GetString("Upload", MainWindow.MycultureInfo) + ": " + CommonMethod.IsDataExist(data.NetStatus.Upload, " KB/s");
            DownloadText.Content = MainWindow.MyresourceManager.GetString("Download", MainWindow.MycultureInfo) + ": " + CommonMethod.IsDataExist(data.NetStatus.Download, " KB/s");
            HostText.Content = data.NetStatus.HostName + "  " + data.NetStatus.HostIP + "  " + data.NetStatus.MacAddress;
        }

        public void ChangeLanguage()
        {
            NetTitleText.Content = MainWindow.MyresourceManager.GetString("Network", MainWindow.MycultureInfo);
            NetStatusText.Content = MainWindow.MyresourceManager.GetString("Network", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Status", MainWindow.MycultureInfo);
            LabelButtonMinute.Content = MainWindow.MyresourceManager.GetString("MINUTE2", MainWindow.MycultureInfo);
            LabelButtonHour.Content = MainWindow.MyresourceManager.GetString("HOUR", MainWindow.MycultureInfo);
            LabelButtonDay.Content = MainWindow.MyresourceManager.GetString("DAY", MainWindow.MycultureInfo);
            LabelButtonWeek.Content = MainWindow.MyresourceManager.GetString("WEEK", MainWindow.MycultureInfo);
            LoginMask.Content = MainWindow.MyresourceManager.GetString("PleaseLogInToContinue", MainWindow.MycultureInfo);
        }
    }
}
