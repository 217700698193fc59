/*
 * Shows the signed-in user name and account each time the Account tab becomes visible, and hands
 * logging out to the main toolbar's log in/out handler.
 */
using CAMV2.Hardware.Detect;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// Settings, Account tab: the signed-in account and the log out button (MainToolbar's log in/out flow).
    /// </summary>
    public partial class SettingsAccount : UserControl
    {
        public SettingsAccount()
        {
            InitializeComponent();
        }

        public void ChangeLanguage()
        {
            TitleLabel.Content = MainWindow.MyresourceManager.GetString("Account", MainWindow.MycultureInfo);
            LogOutBtn.Content = MainWindow.MyresourceManager.GetString("LogOut", MainWindow.MycultureInfo);
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The tab is refreshed only when it becomes visible; with no login, both texts are
            // blanked and the log out button is collapsed.
            if (!IsVisible) return;
            bool login = LoginAccountAPI.IfAnyAccountLogin;
            UserNameText.Text = login ? LoginAccountAPI.UserName : "";
            AccountText.Text = login ? LoginAccountAPI.Account : "";
            LogOutBtn.Visibility = login ? Visibility.Visible : Visibility.Collapsed;
        }

        private void LogOutBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The settings window is hidden first, then the toolbar's handler runs with LogOutBtn
            // as sender, as if its own button had been clicked.
            Window.GetWindow(this)?.Hide();
            SetGraph2.MainWindow.MainWinToolbar.BtnLogInOut_MouseLeftButtonDown(LogOutBtn, e);
        }
    }
}
