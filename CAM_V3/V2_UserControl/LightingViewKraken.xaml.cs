using System;
using System.Windows.Controls;
using CAMV2.Hardware.Detect;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// A Kraken (old series) on the lighting page: one switch for its lights, its mode, and the edit button.
    /// </summary>
    public partial class LightingViewKraken : UserControl
    {
        public LightingViewKraken()
        {
            InitializeComponent();
        }

        public void ChangeLanguage()
        {
            // Failures are only logged, so a language switch carries on past this control.
            try
            {
                // A missing "LOGO" entry leaves just " LED", because null concatenates as empty.
                LogoLabel.Content = MainWindow.MyresourceManager.GetString("LOGO", MainWindow.MycultureInfo) + " LED";
                LogoOnOffButton.ChangeLanguage();
                EditButton.Content = MainWindow.MyresourceManager.GetString("EditSettings", MainWindow.MycultureInfo);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.System);
            }
        }
    }
}
