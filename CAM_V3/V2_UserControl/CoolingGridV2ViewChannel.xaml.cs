/*
 * Shows one cooling channel as a read-only card with a small line chart of its fan curve, live RPM
 * and wattage readings, and an inline name editor. Init must run first: BuildChart builds the
 * chart in code, wraps it in a bordered frame inside ViewChartGrid and seeds the line with 21
 * placeholder points, which PrintLine then overwrites in place. UpdateSettingView picks the curve
 * for the channel's mode and hands it to PrintLine, while UpdateDataView refreshes the readings.
 * SaveName flags the channel in CoolingPage.GridV2Page at the index field once a new name is
 * committed.
 */
#pragma warning disable 1591

namespace CAMV2.V2_UserControl
{
    using CAMV2.Core;
    using CAMV2.Data;
    using CAMV2.Hardware.Detect;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Windows.Markup;
    using Telerik.Charting;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.ChartView;
    using System.Windows.Media;
    using CAMV2.V2_Class;

    /// <summary>
    /// CoolingGridV2ViewChannel
    /// </summary>
    public partial class CoolingGridV2ViewChannel : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        #region [ Public variable ]

        /// <summary>
        /// Created with the control and only filled and placed into the visual tree by BuildChart,
        /// not by XAML.
        /// </summary>
        public RadCartesianChart ViewChart = new RadCartesianChart();

        // 圖表上的線
        public LineSeries ViewLine = new Telerik.Windows.Controls.ChartView.LineSeries();

        /// <summary>
        /// Position SaveName uses to flag the channel in CoolingPage.GridV2Page; it defaults to 0
        /// and is separate from the index parameters of the update methods.
        /// </summary>
        public int index = 0;
        #endregion
        #region [ Private variable ]

        private bool _isFirstRun = true;
        #endregion

        #region [ Constructor Method ]
        /// <summary>
        /// CoolingGridV2ViewChannel
        /// </summary>
        public CoolingGridV2ViewChannel()
        {
            this.InitializeComponent();
        }
        #endregion

        public void Init()
        {
            this.BuildChart();
        }

        public void UpdateDataView(GridPlus data, int index)
        {

            // The reading arrays are offset by one from the channel index, so channel 0 reads
            // RPM[1] and Watt[1]; this method has no try block, so a short array throws to the
            // caller.
            this.RPMValue.Content = data.RPM[index + 1].ToString();
            // Wattage is rounded to one decimal, for example 12.36 becomes "12.4 W".
            this.WattValue.Content = Math.Round(data.Watt[index + 1], 1).ToString() + " W";
        }
        public void UpdateSettingView(GarvanorComponentSetting.GridSettingStructure data, int index)
        {
            try
            {
                //==================Channel======================
                ChannelName.Content = data.CoolingPage[index].Name;
                ChannelNameTextBox.Text = data.CoolingPage[index].Name;
                int mode = data.CoolingPage[index].Mode;
                if (data.CoolingPage[index].SpeedChangeWith == 1) ChannelTemperatureWith.Content = "GPU";
                else ChannelTemperatureWith.Content = "CPU";
                //==================Mode Info======================
                if (mode == 0)
                {
                    this.ChannelMode.Content = MainWindow.MyresourceManager.GetString("FIXED2", MainWindow.MycultureInfo);
                    // Fixed mode draws a flat line: the manual speed is cast to byte and repeated
                    // in all 21 points.
                    byte tmp = (byte)data.CoolingPage[index].ManualSpeed;
                    this.PrintLine(new byte[21] { tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp });
                }
                else if (mode == 1) // Silent Mode
                {
                    this.ChannelMode.Content = MainWindow.MyresourceManager.GetString("Silent2", MainWindow.MycultureInfo);
                    this.PrintLine(CAMV2.Core.XMLRecord.ConstStrings.KrakenSilentSpeedLevels);
                }
                else if (mode == 2) //Performance Mode
                {
                    this.ChannelMode.Content = MainWindow.MyresourceManager.GetString("Performance2", MainWindow.MycultureInfo);
                    this.PrintLine(CAMV2.Core.XMLRecord.ConstStrings.KrakenPerformanceSpeedLevels);
                }
                else //Custom
                {
                    // As on the edit tile, custom profiles come from CoolingPage[0] with the mode
                    // offset by 3, so mode 3 uses CustomProfile[0] for both the label and the
                    // curve.
                    ChannelMode.Content = data.CoolingPage[0].CustomProfile[mode - 3].Name.ToString();
                    PrintLine(data.CoolingPage[0].CustomProfile[mode - 3].SpeedTempCurve);

                }
            }
            catch(Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
           
        }

        public void BuildChart()
        {
            try
            {
                // The vertical range of -0.5 to 102 leaves a small margin around curve values from
                // 0 to 100, and the -1 placeholder points added below lie under its minimum.
                this.ViewChart.FocusVisualStyle = null;

                // 基本上等於是畫boundary的框 (小框框)
                this.ViewChart.VerticalAxis = new Telerik.Windows.Controls.ChartView.LinearAxis
                {
                    Minimum = -0.5,
                    Maximum = 102,

                    /*
                     * 將 TickThickness 設為 0 並隱藏標籤，以隱藏虛線與 Y 軸數值
                     */
                    Visibility = Visibility.Hidden,
                    TickThickness = 0,
                    ShowLabels = false,
                    LineThickness = 1.1,
                    LineStroke = Brushes.Black
                };

                this.ViewChart.HorizontalAxis = new CategoricalAxis()
                {
                    //隱藏底部 虛線
                    TickThickness = 0,
                    Visibility = Visibility.Hidden,

                    ShowLabels = false,
                    LineThickness = 1.1,
                    LineStroke = Brushes.Black
                };

                // 這兩個指示了邊線
                this.ViewChart.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                this.ViewChart.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;

                // 小框框大小 ， 依據pannel 大小來決定
                this.ViewChart.MinWidth = this.ViewChartGrid.Width ;
                // The chart's minimum size must be set before DrawAxis, which copies it onto the
                // border.
                this.ViewChart.MinHeight = this.ViewChartGrid.Height ;


                /*Draw Boundary */
                Border _border_v = new Border();

                DrawAxis(this.ViewChart, _border_v);

                // The border becomes the chart's parent, and only the border is added to the grid.
                _border_v.Child = this.ViewChart;
                this.ViewChartGrid.Children.Add(_border_v);

                // 圖表上線 (實線)
                this.ViewLine.Stroke = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];  // 顏色 AccentColorBrush
                this.ViewLine.StrokeThickness = 1;                                                         // 寬度

                // Every call adds another border to the grid and 21 more points to the line, while
                // PrintLine writes only the first 21.
                this.ViewChart.Series.Add(this.ViewLine);


                // 資訊點
                for (int i = 0; i < 21; ++i)
                    this.ViewLine.DataPoints.Add(new CategoricalDataPoint { Value = -1 });
            }
            catch(Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        /// <summary>
        /// The draw axis.
        /// </summary>
        /// <param name="chart">
        /// The chart whose size the border takes.
        /// </param>
        /// <param name="axisBorder">
        /// The border drawn as the left and bottom axis lines.
        /// </param>
        private void DrawAxis(RadCartesianChart chart, Border axisBorder)
        {
            axisBorder.Width = chart.MinWidth;
            axisBorder.Height = chart.MinHeight;
            axisBorder.BorderThickness = new Thickness(0.5, 0, 0, 0.5);
            axisBorder.BorderBrush = new SolidColorBrush(Color.FromRgb(150, 150, 150));
            axisBorder.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            axisBorder.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            axisBorder.Margin = new Thickness(0, 0, 0, 0);
        }

        public void PrintLine(byte[] points)
        {
            try
            {
                // Exactly 21 points are copied by position. An array shorter than 21 throws part
                // way, leaving the earlier points updated, and the error is only posted. Before
                // BuildChart the line has no points, and the first write fails the same way.
                for (int i = 0; i < 21; i++)
                {
                    this.ViewLine.DataPoints[i].Value = (double)points[i];
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }

          
        }

        /// <summary>
        /// Clicking the edit button swaps it for the name text box; HideEditName swaps them back.
        /// </summary>
        private void EditNameButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ChannelNameTextBox.Visibility = Visibility.Visible;
            EditNameButton.Visibility = Visibility.Collapsed;
        }

        public void HideEditName()
        {
            ChannelNameTextBox.Visibility = Visibility.Collapsed;
            EditNameButton.Visibility = Visibility.Visible;
        }

        private void ChannelNameTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Return commits the name and other keys only edit the text box. Losing keyboard
                // focus also commits, so leaving the box without pressing Return still saves.
                SaveName();
            }
        }

        private void SaveName()
        {
            try
            {
                // Names are cut to 12 characters, for example "Radiator Fans Top" keeps "Radiator
                // Fan".
                if (ChannelNameTextBox.Text.ToString().Length > 12)
                    ChannelNameTextBox.Text = ChannelNameTextBox.Text.ToString().Remove(12);
                HideEditName();
                this.ChannelName.Content = ChannelNameTextBox.Text;
                // Flags the entry at the index field, not at any update index, so the field must
                // match this card's channel.
                CoolingPage.GridV2Page[index].IsChannelNameChanged = true;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        private void ChannelNameTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            SaveName();
        }
    }
}
