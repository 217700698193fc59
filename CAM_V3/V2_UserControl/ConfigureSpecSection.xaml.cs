/*
 * A WPF user control for editing the connected host's nickname, picture and PCPartPicker link.
 * When the user picks an image, it is shrunk to fit within 730×539, encoded into a shared
 * MemoryStream and previewed through the main window. Save writes that stream to a local file and
 * uploads it, pushes the nickname into the main window's labels and the global login data, and
 * imports the link. The text and picture handlers keep recomputing whether anything differs from
 * the baseline, and enable or disable Save to match. Exceptions are caught and posted as stack
 * traces to the global message queue.
 */
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// ConfigureSpecSection.xaml 的互動邏輯
    /// </summary>
    public partial class ConfigureSpecSection : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Pending-change flags that the handlers set and SaveButton_MouseLeftButtonDown reads,
        /// then clears after applying the edits.
        /// </summary>
        bool _isPictureChange = false;
        bool _isNickNameChange = false;
        bool _isPcpChange = false;
        /// <summary>
        /// Baseline link that the PCP text box is compared against, both for _isPcpChange and for
        /// IsChanged.
        /// </summary>
        private string _pcpLink = "http://";
        /// <summary>
        /// Shared across instances; it goes up on each successful pick and wraps to 0 once it
        /// passes 5, so it cycles through 0 to 5.
        /// </summary>
        private static int _pictureCounter = 0;
        /// <summary>
        /// Holds the encoded, scaled image from the latest pick and stays null until then. It is
        /// rewound after each write so later readers start at the beginning.
        /// </summary>
        private MemoryStream _nowOutStream = null;
        /// <summary>
        /// Reference to the background treated as saved. It is captured on load and again on save,
        /// IsChanged compares against it, and Cancel restores it.
        /// </summary>
        public Brush PreBackground = null;
        private PcPartPicker _pcPartPicker = new PcPartPicker();

        public ConfigureSpecSection()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, for example when the control is re-added to the
            // tree, so Events detaches before attaching to avoid duplicate handlers.
            Events();
            PreBackground = this.PictureBackground.Background;
        }

        private void Events()
        {
            // Removing a handler that was never attached does nothing, so this detach-then-attach
            // pattern is idempotent.
            this.PictureSelectButton.MouseLeftButtonDown -= PictureSelectButton_MouseLeftButtonDown;
            this.SaveButton.MouseLeftButtonDown -= SaveButton_MouseLeftButtonDown;
            this.CancelButton.MouseLeftButtonDown -= CancelButton_MouseLeftButtonDown;
            this.NickNameTextBox.TextChanged -= NickNameTextBox_TextChanged;
            this.PCPLinkTextBox.TextChanged -= PCPLinkTextBox_TextChanged;
            this.QuestionButton.MouseLeftButtonDown -= QuestionButton_MouseLeftButtonDown;
            this.ExitButton.MouseLeftButtonDown -= ExitButton_MouseLeftButtonDown;

            this.PictureSelectButton.MouseLeftButtonDown += PictureSelectButton_MouseLeftButtonDown;
            this.SaveButton.MouseLeftButtonDown += SaveButton_MouseLeftButtonDown;
            this.CancelButton.MouseLeftButtonDown += CancelButton_MouseLeftButtonDown;
            this.NickNameTextBox.TextChanged += NickNameTextBox_TextChanged;
            this.PCPLinkTextBox.TextChanged += PCPLinkTextBox_TextChanged;
            this.QuestionButton.MouseLeftButtonDown += QuestionButton_MouseLeftButtonDown;
            this.ExitButton.MouseLeftButtonDown += ExitButton_MouseLeftButtonDown;
        }

        private void StackPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // At a width of 521 or less the panel stacks vertically; above 521 it lays out
                // side by side.
                if (e.NewSize.Width <= 521)
                    this.MainPanel.Orientation = Orientation.Vertical;
                else
                    this.MainPanel.Orientation = Orientation.Horizontal;
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Error);
            }
        }

        private void PictureSelectButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clears any earlier size error before a new pick.
            ErrorMessage.Text = "";

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = ".txt";
            dlg.Filter = "Image files (*.jpg, *.jpeg, *.gif, *.png) | *.jpg; *.jpeg; *.gif; *.png";

            Nullable<bool> result = dlg.ShowDialog();

            try
            {
                if (result == true)
                {
                    // Integer division truncates to whole MiB, so 3,145,727 bytes gives 2 and is
                    // accepted, while 3,145,728 gives 3 and is rejected.
                    long fileSize = (new System.IO.FileInfo(dlg.FileName).Length) / (1024 * 1024);

                    if ((fileSize < 3) == false)
                    {
                        ErrorMessage.Text = "Your image size is over the 3MB limit. Please upload a smaller image file.";
                        return;
                    }

                    // The flag is set before decoding, so a failure after this point still leaves
                    // it true.
                    _isPictureChange = true;
                    FileName.Text = dlg.SafeFileName;

                    System.Drawing.Bitmap original_bmp = new System.Drawing.Bitmap(dlg.FileName);

                    var Height = (double)original_bmp.Height;
                    var Width = (double)original_bmp.Width;

                    var verticalResolution = original_bmp.VerticalResolution;
                    var horizontalResolution = original_bmp.HorizontalResolution;

                    // The final factor is the smaller of the width and height factors. Each stays
                    // 1.0 unless its side is too big, so images are only ever shrunk, never
                    // enlarged.
                    var scalingFactor = 1.0;

                    var scalingFactor2 = 1.0;

                    var scalingFactor3 = 1.0;

                    if (Width > 730)//width沒超過最大scal維持原1
                    {
                        // Example: a 1460×539 image gives a width factor of 0.5 and a height
                        // factor of 1.0. The minimum is 0.5, so the output is 730×269, since the
                        // (int) cast truncates 269.5.
                        scalingFactor2 = 730 / Width;//需要被縮小的倍數
                    }
                    if (Height > 539)//height一樣
                    {
                        scalingFactor3 = 539 / Height;
                    }

                    scalingFactor = Math.Min(scalingFactor2, scalingFactor3);
                    _nowOutStream = new MemoryStream();

                    // Scaled dimensions are truncated to whole pixels, which keeps the result
                    // within the 730×539 box.
                    using (var bmpScaled = new System.Drawing.Bitmap((int)(Width * scalingFactor), (int)(Height * scalingFactor)))
                    {
                        bmpScaled.SetResolution(72, 72);
                        using (var graph = System.Drawing.Graphics.FromImage(bmpScaled))
                        {
                            // Fills with white first so transparent areas of the source come out
                            // white instead of black.
                            graph.Clear(System.Drawing.Color.White);
                            graph.DrawImage(original_bmp,
                          new System.Drawing.Rectangle(0, 0, (int)(scalingFactor * Width), (int)(scalingFactor * Height)),
                          new System.Drawing.Rectangle(0, 0, (int)Width, (int)Height),
                          GraphicsUnit.Pixel);
                            // The encoding follows the source file's extension through
                            // GetImageFormat.
                            bmpScaled.Save(_nowOutStream, GetImageFormat(dlg.FileName));
                            // The stream is rewound so the main window reads from the start, then
                            // rewound again after it has been consumed.
                            _nowOutStream.Position = 0;

                            SetGraph2.MainWindow.SetPictureBackground(_nowOutStream, false);
                            _nowOutStream.Position = 0;
                        }
                    }
                    _pictureCounter++;
                    if (_pictureCounter > 5)
                        _pictureCounter = 0;
                    original_bmp.Dispose();
                    // Re-evaluates Save against the baseline; IsChanged compares the current
                    // background brush with PreBackground.
                    DisableButton(IsChanged());
                }
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Error);
            }
        }

        /// <summary>
        /// Maps the extension by exact, case-sensitive match. ".jpeg", upper-case extensions or
        /// anything unmatched fall back to Jpeg, as does an exception.
        /// </summary>
        private ImageFormat GetImageFormat(string path)
        {
            try
            {
                var ext = Path.GetExtension(path);
                switch (ext)
                {
                    case ".bmp":
                        return ImageFormat.Bmp;

                    case ".gif":
                        return ImageFormat.Gif;

                    case ".jpg":
                        return ImageFormat.Jpeg;

                    case ".png":
                        return ImageFormat.Png;
                }
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Error);
            }
            return ImageFormat.Jpeg;
        }

        /// <summary>
        /// 將電腦圖上傳至雲端
        /// </summary>
        private void SavePcImage()
        {
            try
            {
                // Uploads only when a new image was picked and a host is known; "NotFindHostName"
                // is the sentinel for no connected host.
                if (_isPictureChange && (SetMultipleServer.ConnectToHostName != "NotFindHostName"))
                {
                    //存成檔案
                    if (!System.IO.Directory.Exists("pcimages"))
                    {
                        System.IO.Directory.CreateDirectory("pcimages");
                    }
                    // Create a file to write to.
                    PreBackground = this.PictureBackground.Background;

                    // Relative to the working directory; FileMode.Create overwrites any earlier
                    // picture for this host.
                    FileStream fs = new FileStream(string.Format(@".\pcimages\{0}Pic.bmp", SetMultipleServer.ConnectToHostName), FileMode.Create, FileAccess.Write);
                    // MemoryStream.WriteTo writes the whole buffer regardless of Position.
                    _nowOutStream.WriteTo(fs);
                    fs.Dispose();

                    //存到夾層上
                    GetCloudData.UploadPictureToAzure(LoginAccountAPI.Account, SetMultipleServer.ConnectToHostName, this._nowOutStream);
                }
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Error);
            }
        }

        /// <summary>
        /// 將NickName,大頭貼,PCPTextBox的資料都改變時，按下Save之後直接進行表格的更新。
        /// </summary>
        private void SaveButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {

                // The image is saved first and on its own; SavePcImage checks its own flag, so
                // this runs even when only the nickname or link changed.
                SavePcImage();

                if (_isNickNameChange)
                {
                    // An empty box displays the host name instead, while LocalHostNickname below
                    // receives the raw, possibly empty, text.
                    string NameForChange = "";
                    if (NickNameTextBox.Text.ToString() != "")
                        NameForChange = NickNameTextBox.Text.ToString();
                    else
                        NameForChange = SetMultipleServer.ConnectToHostName;

                    SetMultipleServer.CamPageRoot.LocalHostNickname = NickNameTextBox.Text.ToString();
                    SetGraph2.MainWindow.SpecAllView.YourComputerText.Text = NameForChange;
                    //update Host_RoomPage的HostName_Label
                    //update Login視窗

                    //for在host_roompage上需要做的改變
                    for (int i = 1; i < SetGraph2.MainWindow.ChangeHostList.HostListStackPanel.Children.Count - 1; i++)
                    {
                        // The loop skips the first and last children of the host list. Labels are
                        // matched against ShowCurrentHost's old content, so this must run before
                        // ShowCurrentHost is renamed further down.
                        if (object.Equals(((System.Windows.Controls.Label)SetGraph2.MainWindow.ChangeHostList.HostListStackPanel.Children[i]).Content, SetGraph2.MainWindow.ShowCurrentHost.Content))
                            ((System.Windows.Controls.Label)SetGraph2.MainWindow.ChangeHostList.HostListStackPanel.Children[i]).Content = NameForChange;
                    }


                    // Only the first entry of PcDataOfAccount gets the new nickname. The PC list
                    // window is refreshed only when it is open and link data exists.
                    if ((LoginAccountAPI.PcDataOfAccount != null) && (LoginAccountAPI.PcDataOfAccount.Length > 0))
                    {
                        //更新全域脫機資料儲存
                        LoginAccountAPI.PcDataOfAccount[0].hostnickname = NameForChange;

                        //更新Pcmanage的上方資料區
                        if ((SetGraph2.MainWindow.ManagePCWindows != null) && (SetGraph2.MainWindow.ManagePCWindows.IsVisible))
                        {
                            if (SetMultipleServer.LinkPcData != null)
                                SetGraph2.MainWindow.ManagePCWindows.UpdatePCList(LoginAccountAPI.PcDataOfAccount);
                        }
                    }
                    // The remaining main-window labels are updated after the list loop, in this
                    // order, so that loop could still match the old name.
                    LoginAccountAPI.HostNickname = NameForChange;

                    SetGraph2.MainWindow.ChangeHostList.HostNow.Content = NameForChange;
                    SetGraph2.MainWindow.ShowCurrentHost.Content = NameForChange;
                    //左邊現在正連線的Host資訊內容
                    SetGraph2.MainWindow.MinCAMScreen.UserNameLB.Content = NameForChange;

                    //update Login視窗的HostImage，避免最新最近使用有顯示名稱不同問題。
                    SetGraph2.MainWindow.LoginWindow.ChangeHostNickname(SetMultipleServer.ConnectToHostName, SetMultipleServer.CamPageRoot.LocalHostNickname);

                    //更新TC那邊的大頭貼，如果現在要改的是最新資料庫裡的電腦。
                    SetGraph2.MainWindow.LoginWindow.Connection.Invoke("UpdateLastData");
                }

                // The link import happens only when the text differs from _pcpLink.
                if (_isPcpChange)
                {
                    GetPcPartPicker(PCPLinkTextBox.Text);
                }
                // After applying the edits, every flag is cleared and Save is disabled until the
                // next edit.
                _isPictureChange = false;
                _isNickNameChange = false;
                _isPcpChange = false;
                DisableButton(false);
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Error);
            }
        }

        private void CancelButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Switches the spec view back from edit mode to its default view.
            SetGraph2.MainWindow.SpecAllView.DefaultView.Visibility = System.Windows.Visibility.Visible;
            SetGraph2.MainWindow.SpecAllView.EditView.Visibility = System.Windows.Visibility.Collapsed;

            // Restores the baseline brush on both this control and the spec view, undoing any
            // previewed picture.
            this.PictureBackground.Background = this.PreBackground;
            SetGraph2.MainWindow.SpecAllView.PictureBackground.Background = this.PreBackground;

            // Setting Text raises NickNameTextBox_TextChanged, which recomputes _isNickNameChange
            // and the Save state from the restored name.
            NickNameTextBox.Text = SetGraph2.MainWindow.ShowCurrentHost.Content.ToString();

            // Cancel does not touch the link box or _isPcpChange.
            _isPictureChange = false;
            _isNickNameChange = false;
            DisableButton(false);
            ErrorMessage.Text = "";

            // Resets the file name caption to the localized "SelectPic" prompt.
            FileName.Text = MainWindow.MyresourceManager.GetString("SelectPic", MainWindow.MycultureInfo) + "...";
        }

        /// <summary>
        /// 依照是否開啟儲存(Save)按鈕並選擇改變的顏色
        /// </summary>
        /// <param name="isEnable">控制Save是否開啟</param>
        private void DisableButton(bool isEnable)
        {
            // true gives Save its enabled styles and white text; false disables it with the
            // disabled styles and grey text.
            this.SaveButton.IsEnabled = isEnable;
            this.SaveButton.Style = isEnable ? (System.Windows.Style)this.Resources["EnableButton"] : (System.Windows.Style)this.Resources["DisableButton"];
            this.borderSave.Style = isEnable ? (System.Windows.Style)this.Resources["EnableRectangle"] : (System.Windows.Style)this.Resources["DisableRectangle"];
            try
            {
                if (isEnable)
                {
                    this.SaveButton.Foreground = (SolidColorBrush)App.Current.Resources["DefaultWhite"];
                }
                else
                {
                    // Disabled text is a fixed grey, RGB 204,204,204.
                    this.SaveButton.Foreground = new SolidColorBrush(Color.FromRgb(204, 204, 204));
                }
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Error);
            }
        }

        /// <summary>
        /// 判斷目前右側細節(pc名、大頭貼)是否有改變
        /// </summary>
        /// <returns>如果有改變，回傳true，反之為false</returns>
        private bool IsChanged()
        {
            try
            {
                // Checks picture, nickname and link in that order and returns true on the first
                // difference. The brush check compares references, and an exception yields false.
                if (this.PreBackground != this.PictureBackground.Background)
                    return true;
                // When ShowCurrentHost has no content, the nickname check is skipped.
                if ((SetGraph2.MainWindow.ShowCurrentHost.Content != null) && (NickNameTextBox.Text != SetGraph2.MainWindow.ShowCurrentHost.Content.ToString()))
                    return true;
                if (PCPLinkTextBox.Text != _pcpLink)
                    return true;
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Error);
            }

            return false;
        }

        /// <summary>
        /// 判斷NickName是否有改變
        /// </summary>
        private void NickNameTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Save is re-evaluated before the nickname is truncated below, so a truncation
                // that re-enters this handler evaluates it again.
                DisableButton(IsChanged());
                if ((SetGraph2.MainWindow.ShowCurrentHost.Content != null) && (NickNameTextBox.Text != SetGraph2.MainWindow.ShowCurrentHost.Content.ToString()))
                    _isNickNameChange = true;
                else
                    _isNickNameChange = false;
                string NickNameStr = NickNameTextBox.Text.ToString();

                // The limit is 30 characters: a 31-character entry keeps its first 30 and the
                // caret moves to the end. Setting Text re-enters this handler, which then sees 30
                // characters and changes nothing.
                if (NickNameStr.Length >= 31)
                {
                    NickNameStr = NickNameStr.Remove(30);
                    this.NickNameTextBox.Text = NickNameStr;
                    NickNameTextBox.Select(NickNameStr.Length, 0);
                }

                // Example: 12 characters leaves 18. The clamp keeps the count from going below 0.
                int temp = 30 - NickNameStr.Length;
                temp = (temp >= 0) ? temp : 0;
                NicknameWordsCountingDown.Text = temp + " " + MainWindow.MyresourceManager.GetString("charactersLeft", MainWindow.MycultureInfo);
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Error);
            }
        }

        /// <summary>
        /// 判斷PCPLink是否有改變
        /// </summary>
        private void PCPLinkTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                DisableButton(IsChanged());
                // The link flag is true whenever the text differs from the baseline, even if the
                // user later types it back.
                if (PCPLinkTextBox.Text != _pcpLink)
                    _isPcpChange = true;
                else
                    _isPcpChange = false;
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Error);
            }
        }

        public void SetPcPartPicker()
        {
            // Delegates to PcPartPicker to refresh its data.
            _pcPartPicker.ReFreshPcPartPickerData();
        }

        public void GetPcPartPicker(string link)
        {
            // Imports the link into the spec view's OnceData, then records a PcpartPicker action
            // with the tracker.
            _pcPartPicker.GetPcPartPickerData(SetGraph2.MainWindow.SpecAllView.OnceData, link);
            SetGraph2.MainWindow._CamTracker.RecordSingleAction(CAMTrackerActionIndex.PcpartPicker);
        }

        private void QuestionButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Shows the help panel; ExitButton hides it again.
            QuestionPanel.Visibility = Visibility.Visible;
        }

        public void ChangeLanguage()
        {
            // Reapplies the localized text for the current culture. The counter is reset to 30 and
            // the file name prompt is restored whatever was shown before.
            PcpDescribeTB.Text = MainWindow.MyresourceManager.GetString("PCPartPickerDescribe", MainWindow.MycultureInfo);
            ImportTB.Text = MainWindow.MyresourceManager.GetString("ImportPCPartPicker", MainWindow.MycultureInfo);
            TitleTB.Text = MainWindow.MyresourceManager.GetString("ConfigureSpec", MainWindow.MycultureInfo);
            RecommendTB.Text = MainWindow.MyresourceManager.GetString("RecommendedSize", MainWindow.MycultureInfo);
            AllowedTB.Text = MainWindow.MyresourceManager.GetString("AllowedExtensions", MainWindow.MycultureInfo) + ": .jpg, .gif, .png";
            NicknameWordsCountingDown.Text = "30 " + MainWindow.MyresourceManager.GetString("charactersLeft", MainWindow.MycultureInfo);
            FileName.Text = MainWindow.MyresourceManager.GetString("SelectPic", MainWindow.MycultureInfo) + "...";
            UploadPCTB.Text = MainWindow.MyresourceManager.GetString("UploadPcImage", MainWindow.MycultureInfo);
            BrowseText.Text = MainWindow.MyresourceManager.GetString("Browse", MainWindow.MycultureInfo) + "...";
            ComputerNameText.Text = MainWindow.MyresourceManager.GetString("ComputerName", MainWindow.MycultureInfo);
            SaveButton.Content = MainWindow.MyresourceManager.GetString("Save", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Change2", MainWindow.MycultureInfo);
            CancelButton.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);
        }

        public void ExitButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Hidden rather than Collapsed, so the panel keeps its layout space.
            QuestionPanel.Visibility = Visibility.Hidden;
        }
    }
}
