/*
 * Drives a two-tab FPS chart panel. Clicking the minute or hour label shows that label's chart
 * grid, hides the other one, sets TraceGraphPointV2.FpsPeriodIndex to 0 or 1, and restyles the
 * chosen label with the accent look. The constructor selects the minute tab and registers a
 * dark-mode callback that restyles each label based on which grid is visible, so the two grids'
 * Visibility is the tab state. Hover handlers add a gray border only to the unselected label,
 * which they find by comparing brush colors.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls.ChartView;
using CAMV2.Data;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;

#pragma warning disable 1591

namespace CAMV2.V2_UserControl
{
    public partial class V2AdvancedFPS : UserControl
    {
        /// <summary>
        /// Key passed with the foreground callbacks on AccentColorActionBucket; the border
        /// callbacks are keyed by the control itself.
        /// </summary>
        private readonly object _obj = new object();

        public V2AdvancedFPS()
        {
            InitializeComponent();
            // Selects the minute tab at startup; the handler never reads sender or the event args,
            // so passing null is harmless.
            LabelButtonMinute_MouseLeftButtonDown(null, null);
            DarkModeActionBucket.PushAction(this, () =>
            {
                try
                {
                    // A hidden grid gives its label the neutral tab look, while a visible grid
                    // gives it the selected look with the accent border.
                    if (GridForMinBigChart.Visibility != Visibility.Visible)
                    {
                        LabelButtonMinute.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        LabelButtonMinute.Foreground = new SolidColorBrush(Color.FromRgb(153, 153, 153));
                        LabelButtonMinute.BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                    }
                    else
                    {
                        LabelButtonMinute.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
                        LabelButtonMinute.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                        LabelButtonMinute.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                    }

                    if (GridForHourBigChart.Visibility != Visibility.Visible)
                    {
                        LabelButtonHour.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        LabelButtonHour.Foreground = new SolidColorBrush(Color.FromRgb(153, 153, 153));
                        LabelButtonHour.BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                    }
                    else
                    {
                        LabelButtonHour.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
                        LabelButtonHour.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                        LabelButtonHour.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                    }
                }
                catch (Exception err)
                {
                    // Restyling failures are posted with their stack trace instead of escaping the
                    // callback.
                    GlobalMessageQueue.PostMessage(err.StackTrace, MessageType.ERROR, -1);
                }
            });
        }


        /// <summary>
        /// 初始化BigChart顶部按钮
        /// </summary>
        private void InitializeLabelButtonColor()
        {
            // Resets both labels to the unselected look, so each click handler only has to restyle
            // the label it selects. The foreground is an opaque gray with every channel at 153.
            LabelButtonMinute.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
            LabelButtonMinute.Foreground = new SolidColorBrush(Color.FromRgb(153, 153, 153));
            LabelButtonMinute.BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];

            LabelButtonHour.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
            LabelButtonHour.Foreground = new SolidColorBrush(Color.FromRgb(153, 153, 153));
            LabelButtonHour.BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
        }

        private void LabelButtonMinute_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            InitializeLabelButtonColor();
            LabelButtonMinute.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
            // The brush is looked up again inside the callback, so it reads whatever resource
            // value is current when the callback runs.
            AccentColorActionBucket.PushAction(_obj, () =>
            {
                LabelButtonMinute.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
            });
            // Setting the background to the BackgroundColor resource is how the hover handlers
            // recognise the selected label.
            LabelButtonMinute.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
            LabelButtonMinute.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
            AccentColorActionBucket.PushAction(this, () =>
            {
                LabelButtonMinute.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
            });
            // Index 0 pairs with the minute grid, and the hour handler uses 1.
            TraceGraphPointV2.FpsPeriodIndex = 0;
            GridForMinBigChart.Visibility = Visibility.Visible;
            GridForHourBigChart.Visibility = Visibility.Hidden;

        }

        private void LabelButtonHour_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Same steps as the minute handler, but with index 1, the grid visibilities
                // swapped, and the work wrapped in try/catch.
                InitializeLabelButtonColor();
                LabelButtonHour.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
                AccentColorActionBucket.PushAction(_obj, () =>
                {
                    LabelButtonHour.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
                });
                LabelButtonHour.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                LabelButtonHour.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                AccentColorActionBucket.PushAction(this, () =>
                {
                    LabelButtonHour.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                });
                TraceGraphPointV2.FpsPeriodIndex = 1;
                GridForMinBigChart.Visibility = Visibility.Hidden;
                GridForHourBigChart.Visibility = Visibility.Visible;
            }
            catch (Exception err)
            {
                GlobalMessageQueue.PostMessage(err.StackTrace, MessageType.ERROR, -1);
            }
        }

        private void LabelButtonMinute_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // Brushes are compared through ToString, which for a SolidColorBrush gives its
                // color text, so a different brush instance with the same color still counts as
                // selected. Only an unselected label gets the hover border, a gray at alpha 153 of
                // 255. The cast assumes the sender is a Label.
                if (((Label)sender).Background.ToString() != ((SolidColorBrush)Application.Current.Resources["BackgroundColor"]).ToString())
                    ((Label)sender).BorderBrush = new SolidColorBrush(Color.FromArgb(153, 153, 153, 153));
            }
            catch (Exception err)
            {
                GlobalMessageQueue.PostMessage(err.StackTrace, MessageType.ERROR, -1);
            }
        }

        private void LabelButtonMinute_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                // Puts the unselected label's border back to BackgroundColor, undoing the hover
                // border, and skips the selected label so its accent border stays.
                if (((Label)sender).Background.ToString() != ((SolidColorBrush)Application.Current.Resources["BackgroundColor"]).ToString())
                    ((Label)sender).BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
            }
            catch (Exception err)
            {
                GlobalMessageQueue.PostMessage(err.StackTrace, MessageType.ERROR, -1);

            }
        }



        public void ChangeLanguage()
        {
            // Each text is read from MainWindow's resource manager for MainWindow.MycultureInfo; a
            // key that is not found yields null and leaves the label blank.
            LabelButtonMinute.Content = MainWindow.MyresourceManager.GetString("MINUTE2", MainWindow.MycultureInfo);
            LabelButtonHour.Content = MainWindow.MyresourceManager.GetString("HOUR", MainWindow.MycultureInfo);
            AverageLB.Content = MainWindow.MyresourceManager.GetString("Average", MainWindow.MycultureInfo);
            GameText.Content = MainWindow.MyresourceManager.GetString("Game", MainWindow.MycultureInfo);
        }
    }
}
