/*
 * Signs in with Google by opening the OAuth authorization page in the embedded browser, using the
 * token response type. Every navigation is checked for the callback address. When the callback
 * carries an access token, the user profile is downloaded and its id, email and name are stored on
 * the login root. The window then closes and the app's own login runs in the background. A profile
 * without an email deletes the Google login cookie and shows a failure message. An error callback
 * or any exception just closes the window, and Window_Closed then removes the login loading bar.
 */
using CAMV2.V2_Class;
using Newtonsoft.Json.Linq;
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Navigation;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// Google sign-in: the OAuth page in a WebBrowser; the access token on the callback address gives the user's id, name and email,
    /// then CAM's own login runs with account type "google" (as FacebookLoginWindow does for Facebook).
    /// </summary>
    public partial class GoogleLoginWindow : Window
    {
        public class GoogleApp
        {
            public const string clientID = "YOUR_GOOGLE_CLIENT_ID";
            public const string scope = "email%20profile";
            public const string callBackUrl = "https://cam.example/";
            public const string userInfoUrl = "https://www.googleapis.com/oauth2/v2/userinfo?access_token=";
        }

        /// <summary>
        /// Because response_type is token, Google returns the access token in the callback's
        /// fragment rather than its query, which is why WBrowser_Navigating reads Uri.Fragment.
        /// </summary>
        public static string destinationURL =
          string.Format(
            "https://accounts.google.com/o/oauth2/v2/auth?client_id={0}&scope={1}&redirect_uri={2}&response_type=token",
            GoogleApp.clientID, GoogleApp.scope, GoogleApp.callBackUrl);

        /// <summary>
        /// Set before Close is called on a successful profile, so Window_Closed leaves the loading
        /// bar for the background login to close.
        /// </summary>
        private bool IsAuthenticateStart = false;

        public GoogleLoginWindow()
        {
            InitializeComponent();

            // Blocks the login window behind this one while authentication is in progress.
            SetGraph2.MainWindow.LoginWindow.DisableGrid.Visibility = Visibility.Visible;

            WBrowser.Navigating += WBrowser_Navigating;
            WBrowser.Navigate(destinationURL);
        }

        private void WBrowser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            if (e.Uri.ToString().StartsWith(GoogleApp.callBackUrl) && e.Uri.Fragment.StartsWith("#access_token"))
            {
                // Cancelling stops the browser from loading the callback page itself; only the
                // token in its address is needed.
                e.Cancel = true;
                try
                {
                    // Takes the text before the first '&': a fragment
                    // "#access_token=abc&token_type=Bearer" yields "abc".
                    string accessToken = e.Uri.Fragment.Split('&')[0].Replace("#access_token=", "");
                    JObject result;
                    using (WebClient client = new WebClient())
                        result = JObject.Parse(client.DownloadString(GoogleApp.userInfoUrl + accessToken));

                    if (result["email"] != null)
                    {
                        SetMultipleServer.CamPageRoot.LoginWindowRoot.IsAccountFirstRun = true;
                        SetMultipleServer.CamPageRoot.LoginWindowRoot.SocialID = (string)result["id"];
                        SetMultipleServer.CamPageRoot.LoginWindowRoot.UserAccount = (string)result["email"];
                        SetMultipleServer.CamPageRoot.LoginWindowRoot.UserName = (string)result["name"];
                        SetMultipleServer.CamPageRoot.LoginWindowRoot.ExternalAccount = "google";
                        // Must be set before Close, because Close raises Window_Closed, which
                        // would otherwise close the loading bar.
                        IsAuthenticateStart = true;

                        Close();
                        ShowLoadingBar();

                        // The login runs off the UI thread; the loading bar is closed through the
                        // Dispatcher only if some account ended up logged in.
                        Task.Run(async () =>
                        {
                            await SetGraph2.MainWindow.LoginWindow.LoginAtStartingPage("google");
                            if (SetMultipleServer.IsAnyAccountLogin)
                                await Dispatcher.BeginInvoke(new Action(() => SetGraph2.MainWindow.LoginWindow.CloseLoadingBar()));
                        });
                    }
                    else
                    {
                        Close();
                        SetGraph2.MainWindow.MainWinToolbar.DeleteLoginCookie("google");
                        SetGraph2.MainWindow.LoginWindow.ShowLoginFailMessage("This may be because the email was missing, invalid or hasn't been confirmed with Google");
                    }
                }
                catch
                {
                    // Any failure closes the window without a message; Window_Closed then removes
                    // the loading bar unless the flag had already been set.
                    Close();
                }
            }
            else if (e.Uri.ToString().StartsWith(GoogleApp.callBackUrl) && e.Uri.ToString().Contains("error="))
                Close();
        }

        private void ShowLoadingBar()
        {
            // Clearing first keeps a single spinner even if this runs more than once.
            SetGraph2.MainWindow.LoginWindow.GoogleLoading.Children.Clear();
            SetGraph2.MainWindow.LoginWindow.GoogleLoading.Children.Add(new LoginingUISmall2() { Height = 25, Width = 25, Margin = new Thickness(0) });
            SetGraph2.MainWindow.LoginWindow.GoogleAuthenticating.Visibility = Visibility.Visible;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (!IsAuthenticateStart)
                SetGraph2.MainWindow.LoginWindow.CloseLoadingBar();
        }
    }
}
