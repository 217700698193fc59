/*
 * Lets the user choose Hue, Grid and Kraken components, then downloads zipped driver packages and
 * launches their installers. On load, any component already detected through LightingPage or
 * CoolingPage has its install tile swapped for an "already installed" panel. Clicking a tile
 * toggles a selection flag, and CheckSelectStatus enables Install only while at least one flag is
 * set. Install runs on a background task that shows progress steps, downloads, installs, reports
 * "Completed" and closes the window. Hue and Grid share the chipset driver package, which is
 * fetched once if either is selected.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Ionic.Zip;
using CAMV2.Hardware.Detect;
using System.Diagnostics;

namespace CAMV2.V2_UserControl
{
    public partial class InstallComponentWindows : Window
    {
        /// <summary>
        /// Set by the tile click handlers on the UI thread and read later by the background install
        /// task.
        /// </summary>
        private bool _isHueSelected = false, _isGridSelected = false, _isKrakenSelected = false;
        /// <summary>
        /// Each folder name is where a package is extracted. The matching application path is
        /// appended to that folder's parent directory by RunInstall.
        /// </summary>
        private string _chipsetDriver = "ChipsetDriver",
                       _chipsetDriverApplication = @"\ChipsetDriver\ChipsetDriver.exe",
                       _krakenDriver = "KrakenDriver",
                       _krakenDriverApplication = @"\KrakenDriver\KrakenDriver.exe";
        /// <summary>
        /// Addresses of the zip packages that Download fetches.
        /// </summary>
        private string _chipsetDriverLink = "http://downloads.example/componentdriver/ChipsetDriver.zip",
                       _krakenDriverLink = "http://downloads.example/componentdriver/KrakenDriver.zip";
        /// <summary>
        /// Serializes the progress steps in RunForLoop.
        /// </summary>
        private object _lock = new object();


        public InstallComponentWindows()
        {
            InitializeComponent();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            IconHueAlready.ChangeBackgroundBlack();

            IconGridAlready.Fill1.Fill = new SolidColorBrush(Color.FromRgb(153, 153, 153));
            IconGridAlready.Fill2.Fill = new SolidColorBrush(Color.FromRgb(153, 153, 153));
            IconGridAlready.Fill3.Fill = new SolidColorBrush(Color.FromRgb(153, 153, 153));
            IconGridAlready.Fill4.Fill = new SolidColorBrush(Color.FromRgb(153, 153, 153));
            IconGridAlready.Fill5.Fill = new SolidColorBrush(Color.FromRgb(153, 153, 153));
            IconGridAlready.Fill6.Fill = new SolidColorBrush(Color.FromRgb(153, 153, 153));
            IconGridAlready.Fill7.Fill = new SolidColorBrush(Color.FromRgb(153, 153, 153));
            IconGridAlready.Fill8.Fill = new SolidColorBrush(Color.FromRgb(153, 153, 153));
            IconGridAlready.Fill9.Fill = new SolidColorBrush(Color.FromRgb(153, 153, 153));

            IconKrakenAlready.Fill1.Fill = new SolidColorBrush(Color.FromRgb(153, 153, 153));

            // Called last, after the "already installed" icons have been greyed.
            DetectComponent();
        }


        private void DetectComponent()
        {
            // A component counts as installed when its page array is non-null and has at least one
            // element.
            if (LightingPage._allHuePlusViewComponent != null && LightingPage._allHuePlusViewComponent.Length > 0)
            {
                // A collapsed install tile receives no clicks, so an installed component's
                // selection flag stays false.
                HueInstall.Visibility = Visibility.Collapsed;
                HueAlready.Visibility = Visibility.Visible;
            }
            if (CoolingPage.KrakenPage != null && CoolingPage.KrakenPage.Length > 0)
            {
                KrakenInstall.Visibility = Visibility.Collapsed;
                KrakenAlready.Visibility = Visibility.Visible;
            }
            // Grid counts as installed if either the V1 or the V2 page array has entries.
            if ((CoolingPage.GridV1Page != null && CoolingPage.GridV1Page.Length > 0) ||
                (CoolingPage.GridV2Page != null && CoolingPage.GridV2Page.Length > 0))
            {
                GridInstall.Visibility = Visibility.Collapsed;
                GridAlready.Visibility = Visibility.Visible;
            }
        }


        /// <summary>
        /// Looks up each text through the main window's resource manager in its current culture.
        /// All three "already installed" labels use the same key.
        /// </summary>
        public void ChangeLanguage()
        {
            InstallComponentString.Text = MainWindow.MyresourceManager.GetString("InstallGARVANORComponent", MainWindow.MycultureInfo);
            DescriptionString.Text = MainWindow.MyresourceManager.GetString("CheckTheComponentsYouWishToInstall", MainWindow.MycultureInfo);
            Install.Content = MainWindow.MyresourceManager.GetString("INSTALL", MainWindow.MycultureInfo);
            Cancel.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);

            HueAlreadyString.Content = MainWindow.MyresourceManager.GetString("AlreadyInstalled", MainWindow.MycultureInfo);
            GridAlreadyString.Content = MainWindow.MyresourceManager.GetString("AlreadyInstalled", MainWindow.MycultureInfo);
            KrakenAlreadyString.Content = MainWindow.MyresourceManager.GetString("AlreadyInstalled", MainWindow.MycultureInfo);
        }


        private void HueInstall_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Each click flips the flag, the border colour and the checkbox together, so the three
            // stay in step.
            if (!_isHueSelected)
            {
                HueInstall.BorderBrush = new SolidColorBrush(Color.FromRgb(0, 152, 207));
                HueCheckBox.IsChecked = true;
                _isHueSelected = true;
            }
            else
            {
                HueInstall.BorderBrush = new SolidColorBrush(Color.FromRgb(204, 204, 204));
                HueCheckBox.IsChecked = false;
                _isHueSelected = false;
            }
            CheckSelectStatus();
        }


        private void GridInstall_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!_isGridSelected)
            {
                GridInstall.BorderBrush = new SolidColorBrush(Color.FromRgb(250, 166, 53));
                GridCheckBox.IsChecked = true;
                _isGridSelected = true;
            }
            else
            {
                GridInstall.BorderBrush = new SolidColorBrush(Color.FromRgb(204, 204, 204));
                GridCheckBox.IsChecked = false;
                _isGridSelected = false;
            }
            CheckSelectStatus();
        }


        private void KrakenInstall_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!_isKrakenSelected)
            {
                KrakenInstall.BorderBrush = new SolidColorBrush(Color.FromRgb(34, 157, 138));
                KrakenCheckBox.IsChecked = true;
                _isKrakenSelected = true;
            }
            else
            {
                KrakenInstall.BorderBrush = new SolidColorBrush(Color.FromRgb(204, 204, 204));
                KrakenCheckBox.IsChecked = false;
                _isKrakenSelected = false;
            }
            CheckSelectStatus();
        }


        /// <summary>
        /// Install is enabled only while at least one component is selected. Otherwise it is greyed
        /// and disabled.
        /// </summary>
        private void CheckSelectStatus()
        {
            if (_isHueSelected || _isGridSelected || _isKrakenSelected)
            {
                Install.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                Install.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultGray"];
                Install.IsEnabled = true;
            }
            else
            {
                Install.Background = new SolidColorBrush(Color.FromRgb(204, 204, 204));
                Install.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                Install.IsEnabled = false;
            }
        }


        private void Install_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The work runs on Task.Run so the window stays responsive. Every UI change inside the
            // task goes through Dispatcher.Invoke.
            InstallingPage.Visibility = Visibility.Visible;
            // Loading Demo
            Task.Run(() =>
            {
                try
                {
                    // The three progress runs of 20, 50 and 30 steps add 100 in total to the bar
                    // and the counter.
                    RunForLoop(20, 10);

                    // Download
                    if (_isHueSelected || _isGridSelected) Download(_chipsetDriverLink, _chipsetDriver);
                    // All downloads finish before any installer starts, so RunInstall finds its
                    // extracted executable.
                    if (_isKrakenSelected) Download(_krakenDriverLink, _krakenDriver);

                    RunForLoop(50, 10);

                    // Install
                    if (_isHueSelected || _isGridSelected) RunInstall(_chipsetDriver, _chipsetDriverApplication);
                    // Process.Start returns once the installer is launched, so "Completed" shows
                    // without waiting for the installers to exit.
                    if (_isKrakenSelected) RunInstall(_krakenDriver, _krakenDriverApplication);

                    RunForLoop(30, 10);

                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        InstallStatus.Content = "Completed";
                    });
                    
                    // Keeps "Completed" on screen for one second before the window closes.
                    System.Threading.Thread.Sleep(1000);
                    // Dispatcher change main thread to delegate thread
                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        Close();
                    });
                }
                catch (Exception ex)
                {
                    // A failed download or launch is logged here. The window then stays open with
                    // progress stopped where the failure happened.
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.LogException);
                }
            });
        }



        /* Install function */

        private void Download(string link, String folder)
        {
            // Download from internet
            var clientToDownloadData = new WebClient();
            // DownloadData reads the whole zip into memory before extraction begins.
            var byteArray = new MemoryStream(clientToDownloadData.DownloadData(link));
            // Rewinds the stream so ZipFile.Read starts at the first byte.
            byteArray.Position = 0;

            // Extract
            using (Ionic.Zip.ZipFile zip = ZipFile.Read(byteArray))
            {
                // The folder is relative to the current working directory. CreateDirectory does
                // nothing if it already exists.
                Directory.CreateDirectory(folder);
                foreach (ZipEntry e in zip)
                {
                    // Existing files are overwritten, so a repeated install replaces the earlier
                    // extraction.
                    e.Extract(folder, ExtractExistingFileAction.OverwriteSilently);
                }
            }
        }


        private void RunInstall(String folder, String path)
        {
            // Run the app
            FileInfo fi = new FileInfo(folder);
            Process process = new Process();
            // For folder "ChipsetDriver", FileInfo resolves to the working directory's
            // ChipsetDriver entry, and its Directory is the working directory. The started path is
            // therefore that directory followed by \ChipsetDriver\ChipsetDriver.exe.
            process = System.Diagnostics.Process.Start(fi.Directory.ToString() + path);
        }


        /// <summary>
        /// Each step adds 1 to LoadingBar and to the integer in LoadingText, then sleeps runingTime
        /// milliseconds. 20 steps of 10 ms take about 0.2 s.
        /// </summary>
        private void RunForLoop(int count, int runingTime)
        {
            for (int i = 0; i < count; i++)
            {
                lock (_lock)
                {
                    try
                    {
                        Application.Current.Dispatcher.Invoke(delegate
                        {
                            LoadingBar.Value += 1;
                        });

                        Application.Current.Dispatcher.Invoke(delegate
                        {
                            // LoadingText must hold an integer. A parse failure is caught for that
                            // step only, and the loop carries on.
                            LoadingText.Text = (int.Parse(LoadingText.Text) + 1).ToString();
                        });
                        System.Threading.Thread.Sleep(runingTime);
                    }
                    catch (Exception ex)
                    {
                        GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.LogException);
                    }
                }
            }
        }
        /* Install function */


        private void Cancel_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Close();
        }


        private void DragArea_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Marks the click handled before DragMove takes over the mouse until the button is
            // released.
            e.Handled = true;
            this.DragMove();
            this.WindowState = System.Windows.WindowState.Normal;
        }
    }
}
