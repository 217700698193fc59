using System.Windows.Controls;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// The mode editor shared by the lighting device pages: preset, smart, custom, audio and game (CS:GO) tabs.
    /// </summary>
    public partial class LightingTabControl : UserControl
    {
        /// <summary>
        /// Reapplies the tab headers and each page's text for the current culture.
        /// </summary>
        public LightingTabControl()
        {
            InitializeComponent();
        }

        // isKraken: the preset tab shows the Kraken X / Kraken modes instead of the Hue+ ones.
        public void ChangeLanguage(bool isKraken)
        {
            CustomTab.Header = MainWindow.MyresourceManager.GetString("CUSTOM", MainWindow.MycultureInfo);
            AudioTab.Header = MainWindow.MyresourceManager.GetString("AUDIO", MainWindow.MycultureInfo);
            // The null-conditional keeps a missing "Game" entry from throwing; the header is then
            // left empty.
            GameTab.Header = MainWindow.MyresourceManager.GetString("Game", MainWindow.MycultureInfo)?.ToUpper();
            // Only the preset page depends on the device type. The other pages translate the same
            // way for every device.
            PresetPage.ChangeLanguage(isKraken);
            SmartPage.ChangeLanguage();
            CustomPage.ChangeLanguage();
            AudioPage.ChangeLanguage();
            GamePage.ChangeLanguage();
        }
    }
}
