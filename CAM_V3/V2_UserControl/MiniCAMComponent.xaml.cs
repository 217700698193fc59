/*
 * A WPF user control holding a page index that the previous and next mouse handlers step through,
 * wrapping within 0 to MaxIndex-1. Any exception in either handler is posted as an error to
 * GlobalMessageQueue.
 */
using System;
using System.Windows.Controls;
using CAMV2.Hardware.Detect;


namespace CAMV2.V2_UserControl
{
    public partial class MiniCAMComponent : UserControl
    {

        public int SelectIndex = 0;
        /// <summary>
        /// Both handlers use this as the exclusive upper bound of SelectIndex.
        /// </summary>
        public int MaxIndex = 2;


        public MiniCAMComponent()
        {
            InitializeComponent();

        }

        public void PrePage_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {

                SelectIndex--;
                // Wraps only when the index lands exactly on -1, so SelectIndex must already lie
                // in range; with MaxIndex 2, index 0 becomes 1.
                if (SelectIndex == -1) SelectIndex = MaxIndex - 1;





            }
            catch (System.Exception ex)
            {
                // Only the stack trace is posted, not the exception message.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }


        }



        public void NextbPage_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            try
            {

                SelectIndex++;

                // With MaxIndex 2, index 1 steps to 2 and wraps to 0.
                if (SelectIndex == MaxIndex) SelectIndex = 0;





            }
            catch (System.Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }

        }










    }

}
