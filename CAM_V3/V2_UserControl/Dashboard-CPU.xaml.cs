/*
 * Averages the temperature and load readings of every CPU in a MyComputer snapshot, rounds each to
 * a whole number, and shows them in two labels, with any exception's stack trace posted to the
 * global message queue. ChangeLanguage separately reloads the caption labels from the main
 * window's resources.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CAMV2.Data;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;

namespace CAMV2.V2_UserControl
{
	/// <summary>
	/// Dashboard_CPU.xaml 的互動邏輯
	/// </summary>
	public partial class Dashboard_CPU : UserControl
	{
        double averageTemp = 0d;
        double averageLoad = 0d;
		public Dashboard_CPU()
		{
			this.InitializeComponent();
		}

        public void UpdateData(MyComputer data)
        {
            try
            {
                // The fields persist between calls, so they are reset here; otherwise each update
                // would add onto the previous sums.
                averageTemp = 0d;
                averageLoad = 0d;

                for (int a = 0; a < data.CPUs.Length; a++)
                {
                    averageTemp += data.CPUs[a].Temperature;
                    averageLoad += data.CPUs[a].Load;
                }
                // Math.Round rounds halves to even: temperatures 40 and 45 average 42.5 and
                // display as 42. With an empty CPUs array this is 0 divided by 0, giving NaN.
                averageTemp = Math.Round(averageTemp / data.CPUs.Length, 0);
                averageLoad = Math.Round(averageLoad / data.CPUs.Length, 0);

                //Temperature Convert
                TemperatureText.Content = CommonMethod.DegreeString(averageTemp);
                LoadText.Content = averageLoad + "%";

            }
            catch (Exception err)
            {
                GlobalMessageQueue.PostMessage(err.StackTrace, MessageType.Error, -1);
            }
        }

        public void ChangeLanguage()
        {
            TemperatureStringText.Content = MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
            LoadStringText.Content = MainWindow.MyresourceManager.GetString("LOAD2", MainWindow.MycultureInfo);
        }
	}
}
