/*
 * Shows a read-only Kraken X lighting overview with localized logo and ring labels; calling
 * InitialLumiLogo switches the view to the Lumi logo and makes the ring label read UNDERGLOW from
 * then on.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// LightingViewKrakenX.xaml 的互動邏輯
    /// </summary>
    public partial class LightingViewKrakenX : UserControl
    {
        public LightingViewKrakenX()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Chooses between the RING and UNDERGLOW resource strings in ChangeLanguage; only
        /// InitialLumiLogo clears it.
        /// </summary>
        bool isKraken=true;
        public void InitialLumiLogo()
        {
            Logo.Visibility = Visibility.Collapsed;
            KrakenBigLogo.Visibility = Visibility.Collapsed;
            LumiBigLogo.Visibility = Visibility.Visible ;
            RingLabel.Text = "UNDERGLOW LED";
            isKraken = false;
        }
    
        public void ChangeLanguage() {
            try
            {
                LogoLabel.Content = MainWindow.MyresourceManager.GetString("LOGO", MainWindow.MycultureInfo) + " LED";
                if(isKraken)RingLabel.Text = MainWindow.MyresourceManager.GetString("RING", MainWindow.MycultureInfo) + " LED";
                else RingLabel.Text = MainWindow.MyresourceManager.GetString("UNDERGLOW", MainWindow.MycultureInfo) + " LED";
                LogoOnOffButton.ChangeLanguage();
                RingOnOffButton.ChangeLanguage();
                EditButton.Content = MainWindow.MyresourceManager.GetString("EditSettings", MainWindow.MycultureInfo);
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.System);
            }
        }
    }
}
