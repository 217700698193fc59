/*
 * Runs a Facebook OAuth login in an embedded browser. The constructor shows the login window's
 * DisableGrid and opens a dialog URL built from FacebookApp's constants. WBrowser_Navigating then
 * watches each navigation for the callback address carrying an access token, reads the token from
 * the URI fragment, and asks the Graph API for id, name and email. With an email it copies these
 * onto LoginWindowRoot, closes, shows a loading bar and runs LoginAtStartingPage on a background
 * task; without one it deletes the Facebook login cookie and shows a failure message.
 * IsAuthenticateStart tells Window_Closed whether to close the loading bar.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Facebook;
using System.Windows.Navigation;
using CAMV2.Core.XMLRecord;
using CAMV2.V2_Class;
using System.Threading.Tasks;
using System.Windows.Threading;


namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// FacebookLoginWindow.xaml 的互動邏輯
    /// </summary>
    public partial class FacebookLoginWindow : Window
    {
        public class FacebookApp
        {
            public const string clientID = "YOUR_FACEBOOK_APP_ID";
            public const string scope = "email";
            public const string callBackUrl = "https://cam.example/";
        }
        //https://developers.facebook.com/docs/facebook-login/v2.3
        public static string destinationURL =
          string.Format(
            "https://www.facebook.com/dialog/oauth?client_id={0}&scope={1}&display=popup&redirect_uri={2}&response_type=token",
            FacebookApp.clientID, FacebookApp.scope, FacebookApp.callBackUrl);

        private FacebookClient FBClient { get; set; }
        /// <summary>
        /// Static, so the last parsed token stays readable through the class after this window
        /// closes.
        /// </summary>
        public static string AccessToken { get; set; }
        /// <summary>
        /// Set before Close() in the success path; Window_Closed reads it to skip CloseLoadingBar
        /// once a login has begun.
        /// </summary>
        private bool IsAuthenticateStart = false;

        public FacebookLoginWindow()
        {
            InitializeComponent();

            SetGraph2.MainWindow.LoginWindow.DisableGrid.Visibility = Visibility.Visible;

            WBrowser.Navigating += WBrowser_Navigating;
            WBrowser.Navigate(destinationURL);
        }

        private void WBrowser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // Only a redirect to the callback URL with "?#access_token" right after it matches;
            // other navigations go ahead unless they contain error_code=200.
            if (e.Uri.ToString().StartsWith(FacebookApp.callBackUrl + "?#access_token"))
            {
                try
                {
                    // For a fragment "#access_token=abc&expires_in=3600", splitting on '&' gives
                    // "#access_token=abc", and the Replace leaves "abc".
                    AccessToken = e.Uri.Fragment.Split('&')[0].Replace("#access_token=", "");
                    FBClient = new FacebookClient(AccessToken);
                    dynamic result = FBClient.Get("/me?fields=id,name,email");
                    // A Graph result without an email falls to the else branch, which treats the
                    // login as failed.
                    if (result.email != null)
                    {
                        SetMultipleServer.CamPageRoot.LoginWindowRoot.IsAccountFirstRun = true;
                        SetMultipleServer.CamPageRoot.LoginWindowRoot.SocialID = result.id;
                        SetMultipleServer.CamPageRoot.LoginWindowRoot.UserAccount = result.email;
                        SetMultipleServer.CamPageRoot.LoginWindowRoot.UserName = result.name;
                        SetMultipleServer.CamPageRoot.LoginWindowRoot.ExternalAccount = "facebook";
                        IsAuthenticateStart = true;

                        Close();

                        ShowLoadingBar();


                        // The login runs off the UI thread, so CloseLoadingBar is sent back
                        // through the Dispatcher and is called only when IsAnyAccountLogin is
                        // true.
                        Task.Run(async () =>
                        {

                            await SetGraph2.MainWindow.LoginWindow.LoginAtStartingPage("facebook");
                            if (CAMV2.V2_Class.SetMultipleServer.IsAnyAccountLogin)
                                await Dispatcher.BeginInvoke(new Action(() => SetGraph2.MainWindow.LoginWindow.CloseLoadingBar()));
                        });

                    }
                    else
                    {
                        Close();

                        SetGraph2.MainWindow.MainWinToolbar.DeleteLoginCookie("facebook");

                        SetGraph2.MainWindow.LoginWindow.ShowLoginFailMessage("This may be because the email was missing, invalid or hasn't been confirmed with Facebook");
                    }
                }
                catch
                {
                    // Any exception from parsing, creating the client or the Graph call closes the
                    // window and cancels the navigation.
                    Close();

                    e.Cancel = true;

                    return;
                }
                // Cancelling keeps the browser from loading the callback page itself.
                e.Cancel = true;
            }
            else if (e.Uri.ToString().Contains("error_code=200"))
                Close();
        }

        private void ShowLoadingBar()
        {
            // Clearing first leaves a single loading bar even if this method runs more than once.
            SetGraph2.MainWindow.LoginWindow.FacebookLoading.Children.Clear();

            LoginingUISmall2 loadingbar = new LoginingUISmall2();
            loadingbar.Height = 25;
            loadingbar.Width = 25;

            loadingbar.Margin = new Thickness(0);


            SetGraph2.MainWindow.LoginWindow.FacebookLoading.Children.Add(loadingbar);

            SetGraph2.MainWindow.LoginWindow.FacebookAuthenticating.Visibility = Visibility.Visible;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (!IsAuthenticateStart)
                SetGraph2.MainWindow.LoginWindow.CloseLoadingBar();
        }

    }
}
