/*
 * Shows a read-only HUE+ lighting overview: for each of its two channels a
 * LightingViewChannelComponent is built from the channel's LED type and count and added to that
 * channel's panel, and ChangeLanguage fills the labels from the resource manager.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect;
using CAMV2.IconByCode;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// LightingViewHuePlus.xaml 的互動邏輯
    /// </summary>
    public partial class LightingViewHuePlus : UserControl
    {
        public LightingViewHuePlus
            ()
        {
            InitializeComponent();
            Logo.ChangeBackgroundBlack();

        }
        public void BuildChannelComponent(Data.HuePlus huePlus)
        {

            InsertChannelComponent(huePlus.AllChannelStatus.Channel1, Channel1Panel);
            InsertChannelComponent(huePlus.AllChannelStatus.Channel2, Channel2Panel);
        }
        /// <summary>
        /// A type of exactly "Aer" builds the Aer layout; any other type, including null, builds
        /// the strip layout with the same count. If initialization throws, the component is not
        /// added and the stack trace is posted.
        /// </summary>
        void InsertChannelComponent(Data.LedType ledType, StackPanel channelPanel)
        {
            var title = new LightingViewChannelComponent();
            try {

                if (ledType.Type == "Aer")
                {
                    title.InitializeAerUI(ledType.Counts);
                    channelPanel.Children.Add(title);
                }
                else
                {
                    title.InitializeStripsUI(ledType.Counts);
                    channelPanel.Children.Add(title);
                }

            }
            catch (Exception ex) {

                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.System);
            }
           

        }
        public void ChangeLanguage() {
            DeviceOnOffLabel.Content = "HUE+ " + MainWindow.MyresourceManager.GetString("UNITLIGHT", MainWindow.MycultureInfo);
            Channel1Label.Content = MainWindow.MyresourceManager.GetString("CHANNEL", MainWindow.MycultureInfo) + " 1";
            Channel2Label.Content = MainWindow.MyresourceManager.GetString("CHANNEL", MainWindow.MycultureInfo) + " 2";
            EditButton.Content = MainWindow.MyresourceManager.GetString("EditSettings", MainWindow.MycultureInfo);
            DeviceOnOffButton.ChangeLanguage();
     
            Channel1OnOffButton.ChangeLanguage();
            Channel2OnOffButton.ChangeLanguage();

        }

    }
}
