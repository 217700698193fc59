/*
 * Switches the main window to its full-size layout, fixing both its maximum and current size to
 * 704 by 887 and setting normal state. It then restores the saved position or centers the window,
 * shows the advanced full-page panel, and records the new size state in the settings XML. GetWin
 * must be called first, since the settings steps read the stored window.
 */
using System;
using CAMV2.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CAM;
using CAMV2.Data;
using Telerik.Windows.Controls.ChartView;
using CAMV2.Core.XMLRecord;
using System.Management;
using Newtonsoft.Json.Linq;
using CAMV2.Hardware.Detect;


namespace CAMV2.V2_Class
{
    public class ResizeFullPage
    {
        /// <summary>
        /// Limits in device-independent pixels; MaxWindows applies MaxHeight and MaxWidth as both
        /// limit and current size.
        /// </summary>
        static public double MaxHeight = 887;
        static public double MinHeight = 712;
        static public double MaxWidth = 704;
        static public bool IsChangeWidth = true;

        private MainWindow _win = null;
        private AllWindowProcess _process = new AllWindowProcess();
        private string _camPageXMLPath = "V2CamPageSaving.xml";

        /// <summary>
        /// Forces a layout pass on the main window.
        /// </summary>
        static public void FirstSetWindows(double dashboardHeight)
        {
            SetGraph2.MainWindow.UpdateLayout();
        }

        public void MaxWindows()
        {
            #region First to fit windows size, then setting window position
            SetGraph2.MainWindow.MaxWidth = MaxWidth;
            SetGraph2.MainWindow.MaxHeight = MaxHeight;
            SetGraph2.MainWindow.Height = SetGraph2.MainWindow.MaxHeight;
            SetGraph2.MainWindow.Width = MaxWidth;
            // Normal state lets the explicit size and position apply to a restored window rather
            // than a maximized one.
            SetGraph2.MainWindow.MainWin.WindowState = System.Windows.WindowState.Normal;

            try
            {
                // A position is restored only when both saved Top and Left are non-empty,
                // otherwise the window is centered. A value double.Parse cannot read throws, and
                // the catch then skips every remaining step, including the save.
                if (SetMultipleServer.CamPageRoot.WindowsSetting.Top != null && SetMultipleServer.CamPageRoot.WindowsSetting.Top != "" && SetMultipleServer.CamPageRoot.WindowsSetting.Left != null && SetMultipleServer.CamPageRoot.WindowsSetting.Left != "")
                {
                    SetGraph2.MainWindow.MainWin.Top = double.Parse(SetMultipleServer.CamPageRoot.WindowsSetting.Top);
                    SetGraph2.MainWindow.MainWin.Left = double.Parse(SetMultipleServer.CamPageRoot.WindowsSetting.Left);
                }
                else
                    SetGraph2.MainWindow.MainWin.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                #endregion

               
                // Without a prior GetWin call, _win is null here, so this throws and the state
                // below is neither updated nor saved.
                _win.DashboardAdvancedPanel.AdvancedFullPage.Visibility = System.Windows.Visibility.Visible;
                SetMultipleServer.CamPageRoot.WhichCAMSize = SizeOfCAM.Max;
                SetMultipleServer.CamPageRoot.DashboardSetting.IsManualCollapse = false;            // Reset manual collapse state
                SetMultipleServer.CamPageRoot.WindowsSetting.Height = _win.ActualHeight;
                SetMultipleServer.CamPageRoot.WindowsSetting.Width = _win.Width;
                // Persists the changed size state and window dimensions so they can be read back
                // from the settings file.
                _process.SaveXMLRecord(SetMultipleServer.CamPageRoot, _camPageXMLPath);
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.error);
            }
        }

        public void GetWin(MainWindow win)
        {
            this._win = win;
        }
    }
}
