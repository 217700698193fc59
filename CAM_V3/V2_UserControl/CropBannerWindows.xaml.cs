/*
 * Lets the user pick a horizontal band of a picture and turns that band into the banner image.
 * InitialMask must run first: it copies the picture, records its shown height and sizes the band
 * from the banner's aspect ratio. The three mouse handlers move the band only through SetBand,
 * which keeps it inside the shown picture. SaveBtn_Click scales the band back to image pixels,
 * crops and encodes it, then pushes the result to the settings page and the main window before
 * closing.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CAMV2.V2_Class;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// Crops the chosen picture to the banner's shape: the user drags the band over the picture (shown 704 wide);
    /// Save puts the cropped JPEG in UploadStream and shows it as the banner until the settings are saved or cancelled.
    /// </summary>
    public partial class CropBannerWindows : Window
    {
        /// <summary>
        /// Stays null if the window is cancelled; each Save replaces it with a new stream holding
        /// the encoded crop.
        /// </summary>
        public MemoryStream UploadStream;
        private System.Drawing.Bitmap _image;
        /// <summary>
        /// Display height of the picture; SaveBtn_Click divides the bitmap's pixel height by it to
        /// map band positions back to pixels.
        /// </summary>
        private double _shownHeight;
        private double _bandHeight;
        private double _bandTop;
        /// <summary>
        /// Distance from the band's top to the pointer while the left button is held; null
        /// otherwise, which makes MouseMove do nothing.
        /// </summary>
        private double? _dragStart;

        public CropBannerWindows()
        {
            InitializeComponent();
        }

        public void ChangeLanguage()
        {
            TitleLabel.Content = MainWindow.MyresourceManager.GetString("BANNER", MainWindow.MycultureInfo);
            SaveBtn.Content = MainWindow.MyresourceManager.GetString("Save", MainWindow.MycultureInfo);
            CancelBtn.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);
        }

        /// <summary>Keeps a copy of the picture (shown height: height) and puts the band, of the banner's shape, at the top.</summary>
        public void InitialMask(System.Drawing.Image img, double height)
        {
            _image = new System.Drawing.Bitmap(img);
            _shownHeight = height;
            FrameworkElement banner = SetGraph2.MainWindow.MainWinBanner;
            // The fallback covers a banner not yet laid out (ActualWidth 0). Example: a 1280 x 93
            // banner gives 0.0727, so a 704-wide grid gets a band about 51.2 high.
            double ratio = banner.ActualWidth > 0 ? banner.ActualHeight / banner.ActualWidth : 93.0 / 1280;
            // A band never exceeds the picture's shown height, so a short picture is taken whole.
            _bandHeight = Math.Min(height, MainGrid.Width * ratio);
            SetBand(0);
        }

        private void SetBand(double top)
        {
            // Clamps the band inside the picture: shown height 400 and band 51.2 allow tops from 0
            // to 348.8; a band as tall as the picture is pinned at 0.
            _bandTop = Math.Max(0, Math.Min(top, _shownHeight - _bandHeight));
            TopMask.Height = _bandTop;
            Canvas.SetTop(CropArea, _bandTop);
            CropArea.Height = _bandHeight;
            Canvas.SetTop(BottomMask, _bandTop + _bandHeight);
            // Max keeps the height from going negative when rounding leaves the band slightly past
            // the picture's end.
            BottomMask.Height = Math.Max(0, _shownHeight - _bandTop - _bandHeight);
        }

        private void Mask_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Storing the pointer's offset keeps the band from jumping to the pointer; capturing
            // the mouse keeps moves and the release coming when the pointer leaves the mask.
            _dragStart = e.GetPosition(MainGrid).Y - _bandTop;
            ((UIElement)sender).CaptureMouse();
        }

        private void Mask_MouseMove(object sender, MouseEventArgs e)
        {
            if (_dragStart.HasValue)
                SetBand(e.GetPosition(MainGrid).Y - _dragStart.Value);
        }

        private void Mask_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _dragStart = null;
            ((UIElement)sender).ReleaseMouseCapture();
        }

        private void SaveBtn_Click(object sender, RoutedEventArgs e)
        {
            // Example: a 1000-pixel-high bitmap shown 400 high gives a scale of 2.5.
            double scale = _image.Height / _shownHeight;
            // Always keeps the full width. With scale 2.5, top 100 and band 51.2, the crop starts
            // at row 250 and is 128 rows high, cut down to the rows left in the image and never
            // below 1.
            var area = new System.Drawing.Rectangle(0, (int)(_bandTop * scale), _image.Width, Math.Max(1, Math.Min((int)(_bandHeight * scale), _image.Height - (int)(_bandTop * scale))));
            UploadStream = new MemoryStream();
            using (System.Drawing.Bitmap cropped = _image.Clone(area, _image.PixelFormat))
                cropped.Save(UploadStream, ImageFormat.Jpeg);
            SettingsGeneral settings = SetGraph2.MainWindow.SettingWindows.SettingsGeneral;
            settings.PictureBackground.Background = GetCloudData.ConvertToImageBrush(UploadStream);
            SetGraph2.MainWindow.MainWinBanner.Background = settings.PictureBackground.Background;
            settings.IsPictureChange = true;
            SettingsGeneral.IsPictureBanner = true;
            // IsChanged decides whether the settings' Save and Cancel buttons stay enabled now
            // that the picture counts as changed.
            settings.DisableButton(settings.IsChanged());
            Close();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
