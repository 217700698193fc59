/*
 * Keeps a text box and a slider holding the same CPU ratio in step. Pressing Enter in the box
 * checks its number and clamps it into the slider's range, and each slider change writes the
 * rounded value back to the box. When the whole-number value changes and Index is not -1, the
 * control stores Index in OverclockCpu.CoreIndex before raising RatioValueChange, so listeners can
 * read which core changed. IsCoreRatio chooses whole numbers or two-decimal values for both
 * display and input checks. Exceptions in either handler are posted to GlobalMessageQueue instead
 * of being thrown.
 */
using CAMV2.Hardware.Detect;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Point = System.Windows.Point;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// OverclockCpuCoreRatio.xaml 的互動邏輯
    /// </summary>
    public partial class OverclockCpuCoreRatio : UserControl
    {
        /// <summary>
        /// Ratio裡面的數字有變更時觸發的事件
        /// </summary>
        private Action ratioValueChange;
        /// <summary>
        /// Ratio裡面的數字有變更時觸發的事件
        /// </summary>
        public event Action RatioValueChange
        {
            add { ratioValueChange += value; }
            remove { ratioValueChange -= value; }
        }
        /// <summary>
        /// 有哪些內核進行超頻
        /// </summary>
        public int Index = 0;
        /// <summary>
        /// Last whole-number slider value reported to listeners, compared against to suppress
        /// repeat notifications.
        /// </summary>
        public double Value = 0;
        public bool IsCoreRatio = true;

        /// <summary>
        /// OverclockCpuCoreRatio
        /// </summary>
        public OverclockCpuCoreRatio()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 當Ratio改變時,則會運行
        /// </summary>
        private void RatioBox_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    // A non-numeric entry is thrown away by restoring the slider's current value.
                    if (!IsNumeric(RatioBox.Text))
                    {
                        RatioBox.Text = RatioSlider.Value.ToString();
                        return;
                    }
                    // Example with a range of 8 to 50: typing 60 sets both to 50, typing 5 sets
                    // both to 8, and typing 30 moves the slider, whose handler then rewrites the
                    // box.
                    if (double.Parse(RatioBox.Text) >= RatioSlider.Maximum)
                    {
                        RatioSlider.Value = RatioSlider.Maximum;
                        RatioBox.Text = RatioSlider.Maximum.ToString();
                    }
                    else
                    {
                        if (double.Parse(RatioBox.Text) >= RatioSlider.Minimum)
                        {
                            RatioSlider.Value = double.Parse(RatioBox.Text);
                        }
                        else
                        {
                            RatioSlider.Value = RatioSlider.Minimum;
                            RatioBox.Text = RatioSlider.Minimum.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
        /// <summary>
        /// 當Ratio SldierBar 改變時,則會運行
        /// </summary>
        private void RatioSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {

                // Guards against the handler running before RatioBox exists, as can happen while
                // InitializeComponent sets up the slider.
                if (RatioBox!=null)
                {
                    if (IsCoreRatio)
                        RatioBox.Text = Math.Round(RatioSlider.Value, 0).ToString();
                    else
                        RatioBox.Text = Math.Round(RatioSlider.Value, 2).ToString();

                }
                // Fires only when the value rounded to a whole number differs from the last one
                // reported, so fractional moves within one step do not notify again; an Index of
                // -1 turns notification off.
                if (Index != -1 && ratioValueChange != null&& Value != Math.Round(RatioSlider.Value, 0))
                {
                    Value = Math.Round(RatioSlider.Value, 0);
                    // The shared index is set before listeners are invoked so they see which core
                    // changed.
                    OverclockCpu.CoreIndex = Index;
                    ratioValueChange();
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }

        }
        /// <summary>
        /// 檢查是否是數字
        /// </summary>
        /// <param name="strNumber">輸入的數字</param>
        /// <returns></returns>
        public bool IsNumeric(string strNumber)
        {
            // Non-core ratios need digits with an optional single decimal part, such as 1.25,
            // while core ratios pass only when no character falls outside 0-9.
            if (!IsCoreRatio)
                return Regex.IsMatch(strNumber, @"^[0-9]+(\.[0-9]+)?$");
            Regex NonNumericRegEx = new Regex(@"[^0-9]");
            return !NonNumericRegEx.IsMatch(strNumber);
        }
    }
}
