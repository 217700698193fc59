/*
 * Code-behind for a UserControl whose constructor only loads its XAML through InitializeComponent;
 * its two private fields start at zero.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// FanCircularBar.xaml 的互動邏輯
    /// </summary>
    public partial class FanCircularBar : UserControl
    {
        int _preSpeed=0;
        Double _preLevel=0;
        public FanCircularBar()
        {
            InitializeComponent();
        }
    }
}
