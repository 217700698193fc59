/*
 * Lets the user save the JPEG held in picStream, which the owner sets, to a file chosen in a save
 * dialog. A successful save is recorded with the tracker and then closes the window, while Cancel
 * just closes it.
 */
using System.IO;
using System.Windows;

namespace CAMV2.V2_UserControl
{
    /// <summary>A screenshot of the main window (picStream: the JPEG), saved to a file by the user.</summary>
    public partial class ScreenShot : Window
    {
        public MemoryStream picStream;

        public ScreenShot()
        {
            InitializeComponent();
        }

        public void ChangeLanguage()
        {
            SaveBtn.Content = MainWindow.MyresourceManager.GetString("Save", MainWindow.MycultureInfo);
            CancelBtn.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);
        }

        private void SaveBtn_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new Microsoft.Win32.SaveFileDialog() { DefaultExt = ".jpg", Filter = "JPEG (*.jpg)|*.jpg", FileName = "CAM" };
            // Without a stream, or when the dialog is cancelled, nothing is written and the window
            // stays open.
            if (picStream == null || dialog.ShowDialog() != true)
                return;
            // MemoryStream.ToArray copies the whole buffer, whatever the stream's current position
            // is.
            File.WriteAllBytes(dialog.FileName, picStream.ToArray());
            SetGraph2.MainWindow._CamTracker.RecordSingleAction(V2_Class.CAMTrackerActionIndex.ScreenShotLocal);
            Close();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
