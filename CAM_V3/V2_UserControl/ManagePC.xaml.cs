/*
 * Lists the account's PCs and lets the user unlink any PC other than this one. UpdatePCList
 * rebuilds the panel from an array. Every row whose host name differs from the local host name
 * gets an unlink button, and the button's Tag carries that host name. Unlink_Click runs the unlink
 * call off the UI thread and then redraws the list from the account's PC data with that host
 * filtered out.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;

namespace CAMV2.V2_UserControl
{
    /// <summary>The PCs of the account (name, link status); a PC other than this one can be unlinked from the account.</summary>
    public partial class ManagePC : Window
    {
        public ManagePC()
        {
            InitializeComponent();
        }

        public void ChangeLanguage()
        {
            Title = MainWindow.MyresourceManager.GetString("ManageComputers2", MainWindow.MycultureInfo);
            TitleLabel.Content = Title;
        }

        public void UpdatePCList(AccountPcData[] pcList)
        {
            PCListPanel.Children.Clear();
            // A null list just leaves the panel empty.
            foreach (AccountPcData pc in pcList ?? new AccountPcData[0])
            {
                DockPanel row = new DockPanel() { Margin = new Thickness(0, 4, 0, 4) };
                // This PC is recognised by host name alone, so the local machine's row gets no
                // unlink button.
                if (pc.hostname != SetMultipleServer.CamPageRoot.LocalHostName)
                {
                    // The Tag holds the host name that Unlink_Click reads back.
                    Button unlink = new Button() { Content = "×", Width = 24, Tag = pc.hostname };
                    unlink.Click += Unlink_Click;
                    DockPanel.SetDock(unlink, Dock.Right);
                    row.Children.Add(unlink);
                }
                // The nickname is shown when it is set, otherwise the host name, followed by the
                // link status in brackets.
                row.Children.Add(new Label() { Content = (string.IsNullOrEmpty(pc.hostnickname) ? pc.hostname : pc.hostnickname) + "  (" + pc.linkstatus + ")", Foreground = (System.Windows.Media.Brush)Application.Current.Resources["FontColorBlack"] });
                PCListPanel.Children.Add(row);
            }
        }

        private async void Unlink_Click(object sender, RoutedEventArgs e)
        {
            string hostName = (string)((Button)sender).Tag;
            await Task.Run(() => LoginAccountAPI.UnlinkSpecificPcOfAccount(LoginAccountAPI.Account, hostName));
            // The unlinked host is filtered out here as well, so it leaves the list even if
            // PcDataOfAccount still contains it.
            UpdatePCList((LoginAccountAPI.PcDataOfAccount ?? new AccountPcData[0]).Where(a => a.hostname != hostName).ToArray());
        }
    }
}
