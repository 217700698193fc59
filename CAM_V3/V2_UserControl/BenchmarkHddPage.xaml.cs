/*
 * Lets the user pick a disk, asks a remote connection to benchmark it, animates a progress bar
 * while polling for the result, and then shows the rounded figures. UpdateData rebuilds a map from
 * disk name to device name, and UpdateComboBox lists that map's keys in the drop-down. The start
 * handler finds the chosen entry by walking the same map in the same enumeration order, so map
 * order and combo index must stay aligned. Every view change is applied to the HddPage of both
 * dashboard panels. The poll loop runs off the UI thread and reaches controls only through the
 * dispatcher.
 */
#pragma warning disable 1591
namespace CAMV2.V2_UserControl {
	using CAMV2.Data.HardwareStructure;
	using CAMV2.Hardware.Detect;
	using static CAMV2.Hardware.Detect.BenchmarkStructure;
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;


	/// <summary>
	/// Interaction logic for BenchmarkHddPage.xaml
	/// </summary>
	public partial class BenchmarkHddPage : UserControl {
		public BenchmarkHddPage() {
			InitializeComponent();
		}

		/// <summary>
		/// Latest hardware snapshot; the selection handler reads its Disks for the free-space
		/// check.
		/// </summary>
		MyComputer _data;
		/// <summary>
		/// Maps each disk's DiskName to the Name of the HDD whose Drives contain it, or "" when
		/// none matches; its Count also decides whether UpdateData rebuilds.
		/// </summary>
		Dictionary<string, string> _target = new Dictionary<string, string>();
		object _lock = new object();

		public void UpdateData(MyComputer data) {
			_data = data;

			try {
				// Rebuilds only when the disk count changes, e.g. 2 disks becoming 3; a same-count
				// swap of disks keeps the old map.
				if (_data.Disks.Length != _target.Count) {
					_target = new Dictionary<string, string>();

					for (int i = 0; i < _data.Disks.Length; i++) {
						string keyName = "";
						if (_data.HDDs != null) {
							for (int j = 0; j < _data.HDDs.Length; j++) {
								if (data.HDDs[j].Drives == null) {
									break;
								}

								// Matches by exact string equality against the disk's DiskName.
								string drive = data.HDDs[j].Drives.Where(x => x == _data.Disks[i].DiskName).FirstOrDefault();
								if (drive != null) {
									keyName = data.HDDs[j].Name;
									break;
								}
							}
						}

						// A duplicate DiskName makes Add throw; the catch posts the stack trace
						// and leaves the map partly filled.
						_target.Add(_data.Disks[i].DiskName, keyName);
					}

					// The combo box is refilled only after a rebuild, so an unchanged count leaves
					// the user's selection alone.
					UpdateComboBox();
				}
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.ERROR, -1);
			}
		}


		private void UpdateComboBox() {
			try {
				DriveSelector.Items.Clear();

				foreach (var drive in _target) {		
					// For example, "C:\" becomes "C: Drive".
					string viewName = drive.Key.Replace("\\", "");
					viewName += " Drive";

					ComboBoxItem item = new ComboBoxItem();
					item.Content = viewName;
					DriveSelector.Items.Add(item);
				}

				DriveSelector.SelectedIndex = 0;
			} catch(Exception ex) {
				GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.ERROR, -1);
			}
		}

		private void DriveSelector_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			try {
				var comboBox = (ComboBox)sender;

				// Mirrors the choice onto both panels; WPF raises SelectionChanged only when the
				// index actually changes, so the mirrored assignment does not loop.
				SetGraph2.MainWindow.DashboardAdvancedPanel.HddPage.DriveSelector.SelectedIndex = comboBox.SelectedIndex;
				SetGraph2.MainWindow.DashboardAdvancedPanel2.HddPage.DriveSelector.SelectedIndex = comboBox.SelectedIndex;

				// Guards against no selection (-1) and an index past the end of Disks.
				if(_data != null && _data.Disks != null && _data.Disks.Length > 0 && comboBox.SelectedIndex != -1 && _data.Disks.Length > comboBox.SelectedIndex) {
					// The warning shows at 10 GB free or less, e.g. 10 shows it and 10.5 hides it.
					if (_data.Disks[comboBox.SelectedIndex].AvailableGB > 10)
						WarningMask.Visibility = Visibility.Hidden;
					else
						WarningMask.Visibility = Visibility.Visible;
				}
			}
			catch (Exception ex) {
				GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.ERROR, -1);
			}
		}

		private void StartBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			string targetDrive = "";
			string diskName = "";
			int temp = 0;

            try {
                // Counts positions through the map until it reaches SelectedIndex; with no
                // selection both strings stay "".
                foreach (var target in _target) {
                    if (temp == DriveSelector.SelectedIndex) {
                        targetDrive = target.Key;
                        diskName = target.Value;
                    }

                    temp++;
                }

                SetGraph2.MainWindow.DashboardAdvancedPanel.HddPage.StartPage.Visibility = Visibility.Hidden;
                SetGraph2.MainWindow.DashboardAdvancedPanel.HddPage.ProgressPage.Visibility = Visibility.Visible;
                SetGraph2.MainWindow.DashboardAdvancedPanel.HddPage.ProgressTitleDrive.Content = targetDrive.Replace("\\", "");
                SetGraph2.MainWindow.DashboardAdvancedPanel.HddPage.ResultTitleDrive.Content = targetDrive.Replace("\\", "");

                SetGraph2.MainWindow.DashboardAdvancedPanel2.HddPage.StartPage.Visibility = Visibility.Hidden;
                SetGraph2.MainWindow.DashboardAdvancedPanel2.HddPage.ProgressPage.Visibility = Visibility.Visible;
                SetGraph2.MainWindow.DashboardAdvancedPanel2.HddPage.ProgressTitleDrive.Content = targetDrive.Replace("\\", "");
                SetGraph2.MainWindow.DashboardAdvancedPanel2.HddPage.ResultTitleDrive.Content = targetDrive.Replace("\\", "");

                // Polling starts right after this request, and the benchmark itself runs on the
                // other end of the connection.
                SetGraph2.MainWindow.LoginWindow.Connection.Invoke("StartHddBenchmarkSequential", targetDrive, diskName);

                UpdateLoadingBar();
            } catch(Exception ex) {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.ERROR, -1);
            }
		}

		private void ReStartBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			// Only switches views; the bar and percentage were already reset to 0 when the
			// previous run finished.
			SetGraph2.MainWindow.DashboardAdvancedPanel.HddPage.ResultPage.Visibility = Visibility.Hidden;
			SetGraph2.MainWindow.DashboardAdvancedPanel.HddPage.StartPage.Visibility = Visibility.Visible;

			SetGraph2.MainWindow.DashboardAdvancedPanel2.HddPage.ResultPage.Visibility = Visibility.Hidden;
			SetGraph2.MainWindow.DashboardAdvancedPanel2.HddPage.StartPage.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// value, and the two done flags, live in the closure below; each Dispatcher.Invoke blocks
		/// until the UI update finishes, so the UI always shows the current value.
		/// </summary>
		private void UpdateLoadingBar() {
			int value = 0;
			bool isSequentialDone = false;
			bool isRandomDone = false;

			// Runs on a pool thread so the Thread.Sleep pacing does not freeze the UI.
			Task.Run(async() => {
				try {
					while (true) {
						if(App.Current != null) {
							DriveBenchmarkStructure result = await SetGraph2.MainWindow.LoginWindow.Connection.Invoke<DriveBenchmarkStructure>("GetDriveBenchmarkResult");

							if (result != null) {
								// A phase counts as done once both its read and write figures are
								// nonzero; the flags are never cleared within a run.
								if(result.SequentialRead != 0 && result.SequentialWrite != 0) {
									isSequentialDone = true;
								}
								
								if(result.RandomRead != 0 && result.RandomWrite != 0) {
									isRandomDone = true;
								}
							}

							// Each pass polls, waits 200 ms, then may advance one percent. Before
							// the sequential phase ends it advances every 800 ms up to 41. After
							// that phase it advances every 400 ms up to 71. After the random phase
							// it advances every 100 ms up to 101.
							Thread.Sleep(200);
							// Random은 Top으로
							if(isRandomDone && value <= 100) {
								Application.Current.Dispatcher.Invoke(() => {
									SetGraph2.MainWindow.DashboardAdvancedPanel.HddPage.ProgressBarValue.Content = value.ToString() + "%";
									SetGraph2.MainWindow.DashboardAdvancedPanel2.HddPage.ProgressBarValue.Content = value.ToString() + "%";
								});

								Application.Current.Dispatcher.Invoke(() => {
									SetGraph2.MainWindow.DashboardAdvancedPanel.HddPage.LoadingBar.Value = value;
									SetGraph2.MainWindow.DashboardAdvancedPanel2.HddPage.LoadingBar.Value = value;
								});

								Thread.Sleep(100);
								value++;
							} else if (isSequentialDone && value <= 70) {
								Application.Current.Dispatcher.Invoke(() => {
									SetGraph2.MainWindow.DashboardAdvancedPanel.HddPage.ProgressBarValue.Content = value.ToString() + "%";
									SetGraph2.MainWindow.DashboardAdvancedPanel2.HddPage.ProgressBarValue.Content = value.ToString() + "%";
								});

								Application.Current.Dispatcher.Invoke(() => {
									SetGraph2.MainWindow.DashboardAdvancedPanel.HddPage.LoadingBar.Value = value;
									SetGraph2.MainWindow.DashboardAdvancedPanel2.HddPage.LoadingBar.Value = value;
								});
								Thread.Sleep(400);
								value++;
							} else if(!isSequentialDone && !isRandomDone && value <= 40) {
								Application.Current.Dispatcher.Invoke(() => {
									SetGraph2.MainWindow.DashboardAdvancedPanel.HddPage.ProgressBarValue.Content = value.ToString() + "%";
									SetGraph2.MainWindow.DashboardAdvancedPanel2.HddPage.ProgressBarValue.Content = value.ToString() + "%";
								});

								Application.Current.Dispatcher.Invoke(() => {
									SetGraph2.MainWindow.DashboardAdvancedPanel.HddPage.LoadingBar.Value = value;
									SetGraph2.MainWindow.DashboardAdvancedPanel2.HddPage.LoadingBar.Value = value;
								});

								Thread.Sleep(800);
								value++;
							} else {
								// value passes 100 only through the random branch, so results
								// appear only after both phases report.
								if (value >= 100) {
									{
										// Uses the last polled result. A -1 field prints as "N/A",
										// and other values are rounded to whole numbers, e.g.
										// 512.6 shows as 513.
										Dispatcher.BeginInvoke(new Action(() => {
											SetGraph2.MainWindow.DashboardAdvancedPanel.HddPage.ProgressPage.Visibility = Visibility.Hidden;
											SetGraph2.MainWindow.DashboardAdvancedPanel.HddPage.ResultPage.Visibility = Visibility.Visible;

											SetGraph2.MainWindow.DashboardAdvancedPanel.HddPage.ProgressBarValue.Content = "0%";
											SetGraph2.MainWindow.DashboardAdvancedPanel.HddPage.LoadingBar.Value = 0;

											SetGraph2.MainWindow.DashboardAdvancedPanel.HddPage.SequentialReadValue.Content = result.SequentialRead != -1 ? Math.Round(result.SequentialRead, 0).ToString() : "N/A";
											SetGraph2.MainWindow.DashboardAdvancedPanel.HddPage.SequentialWriteValue.Content = result.SequentialWrite != -1 ? Math.Round(result.SequentialWrite, 0).ToString() : "N/A";
											SetGraph2.MainWindow.DashboardAdvancedPanel.HddPage.RandomReadValue.Content = result.RandomRead != -1 ? Math.Round(result.RandomRead, 0).ToString() : "N/A";
											SetGraph2.MainWindow.DashboardAdvancedPanel.HddPage.RandomWriteValue.Content = result.RandomWrite != -1 ? Math.Round(result.RandomWrite, 0).ToString() : "N/A";

											SetGraph2.MainWindow.DashboardAdvancedPanel2.HddPage.ProgressPage.Visibility = Visibility.Hidden;
											SetGraph2.MainWindow.DashboardAdvancedPanel2.HddPage.ResultPage.Visibility = Visibility.Visible;

											SetGraph2.MainWindow.DashboardAdvancedPanel2.HddPage.ProgressBarValue.Content = "0%";
											SetGraph2.MainWindow.DashboardAdvancedPanel2.HddPage.LoadingBar.Value = 0;

											SetGraph2.MainWindow.DashboardAdvancedPanel2.HddPage.SequentialReadValue.Content = result.SequentialRead != -1 ? Math.Round(result.SequentialRead, 0).ToString() : "N/A";
											SetGraph2.MainWindow.DashboardAdvancedPanel2.HddPage.SequentialWriteValue.Content = result.SequentialWrite != -1 ? Math.Round(result.SequentialWrite, 0).ToString() : "N/A";
											SetGraph2.MainWindow.DashboardAdvancedPanel2.HddPage.RandomReadValue.Content = result.RandomRead != -1 ? Math.Round(result.RandomRead, 0).ToString() : "N/A";
											SetGraph2.MainWindow.DashboardAdvancedPanel2.HddPage.RandomWriteValue.Content = result.RandomWrite != -1 ? Math.Round(result.RandomWrite, 0).ToString() : "N/A";
										}));
										// Ends the loop after queuing the result display.
										// BeginInvoke does not wait, so the loop exits before the
										// UI updates.
										break;
									}
								}
							}
						}
					}
				}
				catch(Exception ex) {
					// Any exception ends polling, and the bar stays where it stopped.
					GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.ERROR, -1);
				}
			});
		}

		public void ChangeLanguage() {
			// Reloads this page's labels for the current culture from the main window's resource
			// manager.
			this.Title.Content = MainWindow.MyresourceManager.GetString("Benchmarking", MainWindow.MycultureInfo);
			this.StartBtn.Content = MainWindow.MyresourceManager.GetString("STARTTEST", MainWindow.MycultureInfo);
			this.ProgressBarTitle.Content = MainWindow.MyresourceManager.GetString("TestInProgress", MainWindow.MycultureInfo);
			this.ReStartBtn.Content = MainWindow.MyresourceManager.GetString("RESTARTTEST", MainWindow.MycultureInfo);
			this.ResultString.Content = MainWindow.MyresourceManager.GetString("Results", MainWindow.MycultureInfo);
		}
	}
}
#pragma warning restore 1591
