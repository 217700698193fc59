/*
 * Shows GPU temperature and core load either for a single GPU or for a pair of GPUs at a time,
 * with previous/next buttons paging through the pairs when there are more than two. The
 * constructor's GPU count fixes the layout, and _whichGpuSelect holds the index of the first GPU
 * in the shown pair. UpdateData keeps the latest snapshot in _data so the page handlers can redraw
 * right away without waiting for the next update. With the parameterless constructor the count
 * stays 0, so UpdateData only writes N/A.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CAMV2.Data;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;

namespace CAMV2.V2_UserControl
{
	/// <summary>
	/// Dashboard_GPU.xaml 的互動邏輯
	/// </summary>
	public partial class Dashboard_GPU : UserControl
	{
        /// <summary>
        /// Zero-based index of the first GPU in the visible pair; the second is this plus one, and
        /// the labels show both as one-based numbers.
        /// </summary>
        int _whichGpuSelect = 0;
        int _gpuLength = 0;
        MyComputer _data = new MyComputer();
		public Dashboard_GPU()
		{
			this.InitializeComponent();

		}

        public Dashboard_GPU(int gpuLength)
        {
            try
            {
                this.InitializeComponent();
                _gpuLength = gpuLength;

                // A count of 0 or 1 uses the single-GPU layout.
                if(_gpuLength <= 1)
                {
                    SingalGpu.Visibility = Visibility.Visible;
                    PluralGpu.Visibility = Visibility.Collapsed;
                }
                else
                {
                    PluralGpu.Visibility = Visibility.Visible;
                    SingalGpu.Visibility = Visibility.Collapsed;

                    PluraGpuPart1.CoreCountLB.Content = "GPU " + (_whichGpuSelect+1);
                    PluraGpuPart2.CoreCountLB.Content = "GPU " + (_whichGpuSelect+2);
                    
                    // Exactly two GPUs fill one page, so paging is only wired up for three or
                    // more.
                    if(_gpuLength <= 2)
                        SwitchGpuButton.Visibility = Visibility.Collapsed;
                    else
                    {
                        SwitchGpuButton.PrePage.MouseLeftButtonDown += PrePage_MouseLeftButtonDown;
                        SwitchGpuButton.NextbPage.MouseLeftButtonDown += NextbPage_MouseLeftButtonDown;
                    }
                    
                }

            }
            catch (Exception err)
            {
                GlobalMessageQueue.PostMessage(err.StackTrace, MessageType.Error, -1);
            }
        }

        /// <summary>
        /// Steps back by two without going below 0, and wraps from 0 to the last pair. With 5 GPUs,
        /// starting at 3 it goes 3 → 1 → 0 → 3, so pages can overlap.
        /// </summary>
        void PrePage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (_whichGpuSelect > 0)
                    _whichGpuSelect = Math.Max(_whichGpuSelect - 2, 0);
                else if (_whichGpuSelect == 0)
                    _whichGpuSelect = _gpuLength - 2;

                PluraGpuPart1.CoreCountLB.Content = "GPU " + (_whichGpuSelect + 1);
                PluraGpuPart2.CoreCountLB.Content = "GPU " + (_whichGpuSelect + 2);
                
                UpdateData(_data);
            }
            catch (Exception err)
            {
                GlobalMessageQueue.PostMessage(err.StackTrace, MessageType.Error, -1);
            }
        }

        /// <summary>
        /// Steps forward by two, clamped to the last pair start (_gpuLength - 2), and wraps from
        /// there to 0. With 5 GPUs, starting at 0 it goes 0 → 2 → 3 → 0.
        /// </summary>
        void NextbPage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (_whichGpuSelect < _gpuLength - 2)
                    _whichGpuSelect = Math.Min(_whichGpuSelect + 2, _gpuLength - 2);
                else if (_whichGpuSelect == _gpuLength - 2)
                    _whichGpuSelect = 0;

                PluraGpuPart1.CoreCountLB.Content = "GPU " + (_whichGpuSelect + 1);
                PluraGpuPart2.CoreCountLB.Content = "GPU " + (_whichGpuSelect + 2);

                UpdateData(_data);
            }
            catch (Exception err)
            {
                GlobalMessageQueue.PostMessage(err.StackTrace, MessageType.Error, -1);
            }
        }

        /// <summary>
        /// The snapshot is stored only when a GPU count was given and GPUs is non-null. The layout
        /// branch uses the constructor's count, so GPUs must hold at least _whichGpuSelect + 2
        /// entries in the plural layout; an index out of range lands in the catch.
        /// </summary>
        public void UpdateData(MyComputer data)
        {
            try
            {
                if (_gpuLength != 0 && data.GPUs != null)
                {
                    _data = data;
                    if (_gpuLength == 1)
                    {
                        //Temperature Convert
                        TemperatureText.Content = CommonMethod.DegreeString(Math.Round(_data.GPUs[0].Temperature, 0));
                        //negative load control
                        LoadText.Content = _data.GPUs[0].CoreLoad != -1 ? _data.GPUs[0].CoreLoad + "%" : "N/A";
                    }
                    else
                    {
                        //Temperature Convert
                        PluraGpuPart1.TemperatureText.Content = CommonMethod.DegreeString(Math.Round(_data.GPUs[_whichGpuSelect].Temperature, 0));
                        PluraGpuPart1.LoadText.Content = _data.GPUs[_whichGpuSelect].CoreLoad != -1 ? _data.GPUs[_whichGpuSelect].CoreLoad + "%" : "N/A";
                        //Temperature Convert
                        PluraGpuPart2.TemperatureText.Content = CommonMethod.DegreeString(Math.Round(_data.GPUs[_whichGpuSelect+1].Temperature, 0));
                        PluraGpuPart2.LoadText.Content = _data.GPUs[_whichGpuSelect+1].CoreLoad != -1 ? _data.GPUs[_whichGpuSelect + 1].CoreLoad + "%" : "N/A";
                    }
                }
                else
                {
                    // Only the single-GPU labels are written in this branch.
                    TemperatureText.Content = "N/A";
                    LoadText.Content        = "N/A";
                }
            }
            catch (Exception err)
            {
                GlobalMessageQueue.PostMessage(err.StackTrace, MessageType.Error, -1);
            }
        }

        /// <summary>
        /// Reloads only the single-GPU caption labels from the main window's shared resource
        /// manager in its current culture.
        /// </summary>
        public void ChangeLanguage()
        {
            TemperatureStringText.Content = MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
            LoadStringText.Content = MainWindow.MyresourceManager.GetString("LOAD2", MainWindow.MycultureInfo);
        }
	}
}
