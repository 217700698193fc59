/*
 * Signs a user in through QQ. The window opens QQ's authorize page in a WebBrowser and watches
 * navigations to the callback address. On a token callback it cancels the navigation, asks QQ's
 * graph endpoint for the openid, closes itself, stores the openid in the login window's fields and
 * starts the "qq" login on a background task. An error callback or any exception just closes the
 * window. Window_Closed closes the loading bar when no login has been marked as started.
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
    /// QQ sign-in: the OAuth page in a WebBrowser; the access token on the callback address gives the user's openid,
    /// then CAM's own login runs with account type "qq" (the account API's qq_auth takes the openid).
    /// </summary>
    public partial class QQLoginWindow : Window
    {
        public class QQApp
        {
            public const string clientID = "YOUR_QQ_APP_ID";
            public const string callBackUrl = "https://cam.example/";
            public const string openIdUrl = "https://graph.qq.com/oauth2.0/me?access_token=";
        }

        /// <summary>
        /// The request uses response_type=token, so QQ returns the token in the URL fragment of the
        /// callback, which is why the fragment is parsed below.
        /// </summary>
        public static string destinationURL =
          string.Format(
            "https://graph.qq.com/oauth2.0/authorize?client_id={0}&redirect_uri={1}&response_type=token&display=pc",
            QQApp.clientID, QQApp.callBackUrl);

        /// <summary>
        /// Set when the login task is started; Window_Closed reads it to decide whether to close
        /// the loading bar itself.
        /// </summary>
        private bool IsAuthenticateStart = false;

        public QQLoginWindow()
        {
            InitializeComponent();

            // Shows the login window's DisableGrid while this window is open.
            SetGraph2.MainWindow.LoginWindow.DisableGrid.Visibility = Visibility.Visible;

            WBrowser.Navigating += WBrowser_Navigating;
            WBrowser.Navigate(destinationURL);
        }

        private void WBrowser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // The callback is matched by the start of the address, with a fragment that begins
            // with #access_token.
            if (e.Uri.ToString().StartsWith(QQApp.callBackUrl) && e.Uri.Fragment.StartsWith("#access_token"))
            {
                // The navigation is cancelled, so the browser never loads the callback address
                // itself.
                e.Cancel = true;
                try
                {
                    // The token is the first &-separated part of the fragment; for example,
                    // "#access_token=abc&expires_in=..." gives "abc".
                    string accessToken = e.Uri.Fragment.Split('&')[0].Replace("#access_token=", "");
                    string answer;
                    // The reply is downloaded synchronously inside the Navigating handler. The
                    // JSON between its first { and last } is then cut out of the callback wrapper
                    // and parsed.
                    using (WebClient client = new WebClient())
                        answer = client.DownloadString(QQApp.openIdUrl + accessToken);
                    //回傳格式: callback( {"client_id":"...","openid":"..."} );
                    JObject result = JObject.Parse(answer.Substring(answer.IndexOf('{'), answer.LastIndexOf('}') - answer.IndexOf('{') + 1));
                    string openId = (string)result["openid"];

                    Close();
                    // With an empty openid, nothing is stored and no login starts.
                    if (string.IsNullOrEmpty(openId)) return;

                    // The openid fills SocialID, UserAccount and UserName alike, and
                    // ExternalAccount "qq" tells the login which account type to use.
                    SetMultipleServer.CamPageRoot.LoginWindowRoot.IsAccountFirstRun = true;
                    SetMultipleServer.CamPageRoot.LoginWindowRoot.SocialID = openId;
                    SetMultipleServer.CamPageRoot.LoginWindowRoot.UserAccount = openId;
                    SetMultipleServer.CamPageRoot.LoginWindowRoot.UserName = openId;
                    SetMultipleServer.CamPageRoot.LoginWindowRoot.ExternalAccount = "qq";
                    IsAuthenticateStart = true;

                    // The login runs off the UI thread, and closing the loading bar is marshalled
                    // back through this window's Dispatcher.
                    Task.Run(async () =>
                    {
                        await SetGraph2.MainWindow.LoginWindow.LoginAtStartingPage("qq");
                        await Dispatcher.BeginInvoke(new Action(() => SetGraph2.MainWindow.LoginWindow.CloseLoadingBar()));
                    });
                }
                catch
                {
                    // A failure in the token, download or parse steps just closes the window.
                    Close();
                }
            }
            else if (e.Uri.ToString().StartsWith(QQApp.callBackUrl) && e.Uri.ToString().Contains("error="))
                Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // The loading bar is closed here only if IsAuthenticateStart is still false when the
            // window closes.
            if (!IsAuthenticateStart)
                SetGraph2.MainWindow.LoginWindow.CloseLoadingBar();
        }
    }
}
