/*
 * Runs a popup dropdown that lists up to five linked host PCs and switches the main window to the
 * host the user clicks. Opening the popup hides the host labels and refills them from
 * SetMultipleServer.LinkPcData. A click records the label's index in SelectedIndex and passes that
 * index and the host's name to SetGraph2.MainWindow before starting the server change. The manage
 * button instead opens a new ManagePC window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;

namespace CAMV2.V2_UserControl
{
    public partial class HostDropdownList
    {
        /// <summary>
        /// Index of the chosen host. It is used both as a child index into HostListStackPanel and
        /// as an index into SetMultipleServer.LinkPcData.
        /// </summary>
        public int SelectedIndex = 0;
        public int ShowedItemCount = 1;
        public bool IfHostListVisible = false;
        public bool IsSelectServer = false;


        public HostDropdownList()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Reads the index from the label's Name: "ManagePcBtn" gives 0, and "Host3" gives 3 after
        /// "Host" is stripped. A name that does not parse is logged and gives 0.
        /// </summary>
        public int GetHostIndex(object sender)
        {
            try
            {
                // Convert Host's Name to num
                return ((Label)sender).Name == "ManagePcBtn" ? 0 : int.Parse(((Label)sender).Name.Replace("Host", ""));
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.LogException);
            }

            return 0;
        }


        public void Label_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ((Label)sender).Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(184, 224, 243));
        }


        public void Label_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var _HostIndex = GetHostIndex(sender);
            // Both branches restore the same grey, so leaving a label undoes the highlight set in
            // Label_MouseEnter.
            if (_HostIndex == SelectedIndex)
                ((Label)sender).Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(102, 102, 102));

            else
                ((Label)sender).Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(102, 102, 102));
        }


        public void Label_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ((Label)HostListStackPanel.Children[SelectedIndex]).Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(102, 102, 102));
            // The previous selection's label is repainted above before SelectedIndex is
            // overwritten here.
            SelectedIndex = GetHostIndex(sender);
            ((Label)sender).Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(102, 102, 102));

            // Close Popup
            HostListMenu.IsOpen = false;
            // Both HostListMenu_Closed and HostListMenu_Opened reset this flag to false.
            IsSelectServer = true;
            SetGraph2.MainWindow.ChangeHostComboBoxIndex = SelectedIndex;
            // The connect target is set before ChangeServerFlow runs, so the flow sees the newly
            // chosen host.
            SetMultipleServer.ConnectToHostName = SetMultipleServer.LinkPcData[SelectedIndex].hostname;
            SetGraph2.MainWindow.SetCurrentHostText(((Label)sender).Content.ToString());
            SetGraph2.MainWindow.ChangeServerFlow();
        }


        public void Clear()
        {
            try
            {
                // The loop starts at 1 and stops before the last child, so the first and last
                // children of the stack panel stay visible.
                ShowedItemCount = 0;
                for (int i = 1; i < HostListStackPanel.Children.Count - 1; i++)
                    ((Label)HostListStackPanel.Children[i]).Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.LogException);
            }
        }



        /// <summary>
        /// Host i goes into child i + 1 because child 0 is kept outside the host entries.
        /// </summary>
        public void ShowThenSetName(int index, string name)
        {
            // Show label -> then it not collapse when set not at [0]
            ShowedItemCount += 1;
            ((Label)HostListStackPanel.Children[index + 1]).Visibility = Visibility.Visible;

            // Set its name
            ((Label)HostListStackPanel.Children[index + 1]).Content = name;
        }


        public void HostListMenu_Closed(object sender, EventArgs e)
        {
            IsSelectServer = false;
            HostListMenu.IsOpen = false;
            // StaysOpen is set back to true on close; HostListMenu_Opened sets it to false, so a
            // click outside the open popup closes it.
            HostListMenu.StaysOpen = true;
        }


        public void HostListMenu_Opened(object sender, EventArgs e)
        {
            IsSelectServer = false;
            HostListMenu.IsOpen = true;
            HostListMenu.StaysOpen = false;
            Clear();
            // Shows at most five hosts. With 7 entries, only entries 0 to 4 fill children 1 to 5.
            // A non-empty nickname is shown in place of the hostname.
            for (int i = 0; SetMultipleServer.LinkPcData != null && i < SetMultipleServer.LinkPcData.Length && i < 5; i++)
                ShowThenSetName(i, string.IsNullOrEmpty(SetMultipleServer.LinkPcData[i].hostnickname) ? SetMultipleServer.LinkPcData[i].hostname : SetMultipleServer.LinkPcData[i].hostnickname);
        }


        private void ManagePcBtn_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // A new ManagePC window is built only when a window object already exists and is
                // hidden.
                if (SetGraph2.MainWindow.ManagePCWindows != null && !SetGraph2.MainWindow.ManagePCWindows.IsVisible)
                {
                    HostListMenu_Closed(null, null);
                    SetGraph2.MainWindow.ManagePCWindows = new ManagePC();
                    SetGraph2.MainWindow.ManagePCWindows.ChangeLanguage();
                    SetGraph2.MainWindow.ManagePCWindows.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    // The null check is on LinkPcData, but the list passed in is
                    // LoginAccountAPI.PcDataOfAccount.
                    if (SetMultipleServer.LinkPcData != null)
                        SetGraph2.MainWindow.ManagePCWindows.UpdatePCList(LoginAccountAPI.PcDataOfAccount);
                    SetGraph2.MainWindow.ManagePCWindows.Show();
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.LogException);
            }
        }


        private void HostNow_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            HostListMenu_Closed(null, null);
        }





    }
}
