/*
 * Shows the sync-mode panel: the constructor widens the on/off toggle and labels both of its
 * states ENABLED, and the status label text follows whichever toggle grid is visible.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CAMV2.Core.XMLRecord;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// LightingViewSyn.xaml 的互動邏輯
    /// </summary>
    public partial class LightingViewSyn : UserControl
    {
        public LightingViewSyn()
        {
            InitializeComponent();
           InitialOnOffLedUI();
        }
        private void InitialOnOffLedUI()
        {
            try
            {
                // Both states' grids and backgrounds are set to 70 wide with 46-wide labels, and
                // both states use the same ENABLED text.
                OnOffButton.OnGrid.Width = 70;
                OnOffButton.OnBackground.Width = 70;
                OnOffButton.OffGrid.Width = 70;
                OnOffButton.OffBackground.Width = 70;
                OnOffButton.OnLabel.Width = 46;
                OnOffButton.OnLabel.Content = "ENABLED";
                OnOffButton.OffLabel.Width = 46;
                OnOffButton.OffLabel.Content = "ENABLED";
            }
            catch (Exception exp)
            {
                Core.XMLRecord.ErrorXMLProcess.ExceptionForClient(exp);
            }
        }

        public void ChangeLanguage()
        {
            OnOffButton.ChangeLanguage();
            EditButton.Content = MainWindow.MyresourceManager.GetString("EditSyncSettings", MainWindow.MycultureInfo);
            // The enabled message comes from the resource manager, while the disabled message is
            // fixed English text; the click handler below applies the same rule.
            if (OnOffButton.OnGrid.Visibility == Visibility.Visible) SyncEnabledLabel.Content = MainWindow.MyresourceManager.GetString("SyncEnabled", MainWindow.MycultureInfo);
            else SyncEnabledLabel.Content ="Sync mode is currently disabled";
        }

        private void OnOffButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (OnOffButton.OnGrid.Visibility == Visibility.Visible) SyncEnabledLabel.Content = MainWindow.MyresourceManager.GetString("SyncEnabled", MainWindow.MycultureInfo);
            else SyncEnabledLabel.Content = "Sync mode is currently disabled";
        }
    }
}
