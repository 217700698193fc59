/*
 * Keeps a wrapping page index for a WPF control: two left-click handlers step SelectIndex back or
 * forward through 0 to MaxIndex - 1, posting any exception's stack trace to GlobalMessageQueue as
 * an error.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using CAMV2.Hardware.Detect;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// SwitchButton.xaml 的交互逻辑
    /// </summary>
    public partial class SwitchButton : UserControl
    {
        /// <summary>
        /// Wrapping happens only at exactly -1 or MaxIndex, so the index stays in range only if it
        /// starts in range.
        /// </summary>
        public int SelectIndex = 0;
        public int MaxIndex = 2;

        public SwitchButton()
        {
            InitializeComponent();
        }

        #region Event
        
        public void PrePage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                SelectIndex--;
                // With MaxIndex 2, stepping back from 0 gives -1, which wraps to 1.
                if (SelectIndex == -1)
                    SelectIndex = MaxIndex - 1;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        public void NextbPage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                SelectIndex++;
                // With MaxIndex 2, stepping forward from 1 gives 2, which wraps to 0.
                if (SelectIndex == MaxIndex)
                    SelectIndex = 0;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
       #endregion
        
    }
}
