using System.Windows.Controls;
using CAMV2.IconByCode;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// What is plugged into one Hue+ channel, as shown on the lighting page: one icon per Aer fan or one small strip per LED strip.
    /// </summary>
    public partial class LightingViewChannelComponent : UserControl
    {
        public LightingViewChannelComponent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clearing first makes repeated calls replace the icons rather than add to them. A count
        /// of zero or less leaves the channel empty.
        /// </summary>
        public void InitializeAerUI(int aerCounts)
        {
            ChannelPanel.Children.Clear();
            for (int i = 0; i < aerCounts; i++)
                ChannelPanel.Children.Add(new Icon_Aer { Width = 40, Height = 40, Margin = new System.Windows.Thickness(2) });
        }

        /// <summary>
        /// Same rebuild as the Aer case, with one small strip per LED strip.
        /// </summary>
        public void InitializeStripsUI(int stripCounts)
        {
            ChannelPanel.Children.Clear();
            for (int i = 0; i < stripCounts; i++)
                ChannelPanel.Children.Add(new LedSmallStrip { Margin = new System.Windows.Thickness(2) });
        }
    }
}
