/*
 * Code-behind for a settings window that switches among five panels through five tab labels and
 * marks the selected tab with the application's accent brush. Each tab handler first calls
 * ResetTab to collapse every panel and grey every tab, then shows its own panel. Closing while
 * visible only hides the window, so the same instance and its panel state are reused. Visibility
 * changes drive the main window's tracker: showing starts timing the Settings action, and hiding
 * hands timing back to whatever action was active before. Handler exceptions are posted to
 * GlobalMessageQueue with their stack trace instead of being rethrown.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Diagnostics;
using System.Data;
using System.Media;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Microsoft.Win32;
using CAMV2.V2_Class;
using CAMV2.Hardware.Detect;
namespace CAMV2.V2_UserControl
{
    public partial class SettingWindows : Window
    {
        /// <summary>
        /// Tracker action index captured when the window becomes visible, and restarted when it is
        /// hidden; stays -1 until the first show.
        /// </summary>
        int preActionIndex = -1;
        public SettingWindows()
        {
            InitializeComponent();
        }

        private void SettingBanner_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops it from bubbling further. DragMove returns only once
            // the button is released, so the window is set back to Normal state after the drag.
            e.Handled = true;
            this.DragMove();
            WindowState = WindowState.Normal;
        }

        private void MinBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void CloseBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            try
            {
                // Pending edits in the general panel go through its Cancel path, with null sender
                // and args, before the window goes away.
                if (SettingsGeneral.IsChanged()) SettingsGeneral.Cancel(null, null);

                // Close raises Window_Closing, which cancels the close and hides the window while
                // it is visible.
                Close();


              
                // The color editor hangs off the main window and may never have been created, so
                // it is checked for null and visibility before it is closed.
                if (SetGraph2.MainWindow.ColorEditorWindows != null && SetGraph2.MainWindow.ColorEditorWindows.IsVisible)
                    SetGraph2.MainWindow.ColorEditorWindows.Close();
            }
            catch (Exception E)
            {
                GlobalMessageQueue.PostMessage(E.StackTrace, CAMV2.Hardware.Detect.MessageType.EXCEPTION, -1);
            }
        }

        
        /// <summary>
        /// Collapses all five panels and paints every tab grey text (#666666) on light grey
        /// (#EEEEEE). The caller then shows one panel, so only one is visible at a time.
        /// </summary>
        void ResetTab()
        {
           
            SettingsAccount.Visibility = Visibility.Collapsed;
            SettingsGeneral.Visibility = Visibility.Collapsed;
            NotificationsPanel.Visibility = Visibility.Collapsed;
            OverlaySetting.Visibility = Visibility.Collapsed;
            SettingsMobileDevice.Visibility = Visibility.Collapsed;

            AccountTab.Foreground = new SolidColorBrush(Color.FromRgb(0x66, 0x66, 0x66));
            AccountTab.Background = new SolidColorBrush(Color.FromRgb(0xee, 0xee, 0xee));
            GeneralTab.Foreground = new SolidColorBrush(Color.FromRgb(0x66, 0x66, 0x66));
            GeneralTab.Background = new SolidColorBrush(Color.FromRgb(0xee, 0xee, 0xee));
            FpsTab.Foreground = new SolidColorBrush(Color.FromRgb(0x66, 0x66, 0x66));
            FpsTab.Background = new SolidColorBrush(Color.FromRgb(0xee, 0xee, 0xee));
            NotificationsTab.Foreground = new SolidColorBrush(Color.FromRgb(0x66, 0x66, 0x66));
            NotificationsTab.Background = new SolidColorBrush(Color.FromRgb(0xee, 0xee, 0xee));
            DevicesTab.Foreground = new SolidColorBrush(Color.FromRgb(0x66, 0x66, 0x66));
            DevicesTab.Background = new SolidColorBrush(Color.FromRgb(0xee, 0xee, 0xee));



        }

        private void AccountTab_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
         try
            {
                ResetTab();
                SettingsAccount.Visibility = Visibility.Visible;
                // The accent brush is read from application resources. The cast throws if that
                // resource is not a SolidColorBrush, and the catch below reports it.
                AccountTab.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                AccountTab.Background = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));
            }
            catch (Exception E)
            {
                GlobalMessageQueue.PostMessage(E.StackTrace, CAMV2.Hardware.Detect.MessageType.EXCEPTION, -1);
            }
        }


        private void GeneralTab_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ResetTab();
                SettingsGeneral.Visibility = Visibility.Visible;

                GeneralTab.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                GeneralTab.Background = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));


                // With no account logged in, the general panel's LoginMask is shown over it;
                // nothing in this window hides it again.
                if (!SetMultipleServer.IsAnyAccountLogin) SettingsGeneral.LoginMask.Visibility = Visibility.Visible;



            }
            catch (Exception E)
            {
                GlobalMessageQueue.PostMessage(E.StackTrace, CAMV2.Hardware.Detect.MessageType.EXCEPTION, -1);
            }
        }

        /// <summary>
        /// Public, unlike the other tab handlers, so other code can open the overlay panel directly
        /// by calling it.
        /// </summary>
        public void FpsTab_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ResetTab();
                OverlaySetting.Visibility = Visibility.Visible;

                FpsTab.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                FpsTab.Background = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));

            }
            catch (Exception E)
            {
                GlobalMessageQueue.PostMessage(E.StackTrace, CAMV2.Hardware.Detect.MessageType.EXCEPTION, -1);
            }
        }

        private void NotificationsTab_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
         try
            {
                ResetTab();
                NotificationsPanel.Visibility = Visibility.Visible;
                NotificationsTab.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                NotificationsTab.Background = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));
            }
            catch (Exception E)
            {
                GlobalMessageQueue.PostMessage(E.StackTrace, CAMV2.Hardware.Detect.MessageType.EXCEPTION, -1);
            }
        }

        private void DevicesTab_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
         try
            {
                ResetTab();

                SettingsMobileDevice.Visibility = Visibility.Visible;
                DevicesTab.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                DevicesTab.Background = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));
            }
            catch (Exception E)
            {
                GlobalMessageQueue.PostMessage(E.StackTrace, CAMV2.Hardware.Detect.MessageType.EXCEPTION, -1);
            }
        }

        /// <summary>
        /// Child panels refresh their own text first, then the tab labels and banner are reloaded
        /// from the main window's resource manager for its current culture.
        /// </summary>
        public void ChangeLanguage()
        {
            SettingsAccount.ChangeLanguage();
            SettingsGeneral.ChangeLanguageSelf();
            SettingsMobileDevice.ChangeLanguage();
            OverlaySetting.ChangeLanguage();

            AccountTab.Content = MainWindow.MyresourceManager.GetString("Account", MainWindow.MycultureInfo);
            GeneralTab.Content = MainWindow.MyresourceManager.GetString("General", MainWindow.MycultureInfo);
            NotificationsTab.Content = MainWindow.MyresourceManager.GetString("NOTIFICATIONS", MainWindow.MycultureInfo);
            DevicesTab.Content = MainWindow.MyresourceManager.GetString("MobileDevices", MainWindow.MycultureInfo);
            // The banner text is the fixed prefix "CAM " followed by the localized string.
            BannerLabel.Content = "CAM " + MainWindow.MyresourceManager.GetString("Settings2", MainWindow.MycultureInfo);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Registers a callback with this window as key; when run, it re-reads the accent brush
            // into the General tab's foreground.
            AccentColorActionBucket.PushAction(this, () =>
            {
                try
                {
                    GeneralTab.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                }
                catch (Exception E)
                {
                    GlobalMessageQueue.PostMessage(E.StackTrace, CAMV2.Hardware.Detect.MessageType.EXCEPTION, -1);
                }
            });
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Cancelling only while visible lets a close on an already hidden window go
                // through normally.
                if (Visibility == System.Windows.Visibility.Visible)
                {
                    e.Cancel = true;
                    this.Hide();
                }
            }
            catch (Exception E)
            {
                GlobalMessageQueue.PostMessage(E.StackTrace, CAMV2.Hardware.Detect.MessageType.EXCEPTION, -1);
            }
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
          try
            {
                // Example: if the tracker's preActionIndex is 3 when the window shows, 3 is saved
                // here and Settings timing starts.
                if (Visibility == System.Windows.Visibility.Visible)
                {
                    preActionIndex = SetGraph2.MainWindow._CamTracker.preActionIndex;
                    SetGraph2.MainWindow._CamTracker.RecordTimeAction((int)CAMTrack.Actions.Settings, true);
                }
                else
                {
                    // Hiding the window later stops Settings and restarts action 3, but only if
                    // Settings is still the tracker's current action. If another action has taken
                    // over in the meantime, nothing is recorded, so that action's timing is not
                    // disturbed.
                    if (SetGraph2.MainWindow._CamTracker.preActionIndex == (int)CAMTrack.Actions.Settings)
                    {
                        SetGraph2.MainWindow._CamTracker.RecordTimeAction((int)CAMTrack.Actions.Settings, false);
                        SetGraph2.MainWindow._CamTracker.RecordTimeAction(preActionIndex, true);
                    }
                }
            }
            catch (Exception E)
            {
                GlobalMessageQueue.PostMessage(E.StackTrace, CAMV2.Hardware.Detect.MessageType.EXCEPTION, -1);
            }
        }



    }
}
