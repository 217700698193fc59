/*
 * Builds a collapsible WPF panel that lists rows of hardware readings for one component: CPU, GPU,
 * motherboard, RAM, disks or network. It has two modes: live rows with current, max and min
 * columns (type 0), or static specification rows (type 1). The parameterised constructor picks a
 * Build method that appends row controls to both _allContentBar and MaxDetailPage, colours them,
 * sizes the popup and fills the first values; callers then re-run the public Update methods with
 * fresh data. Index 0 is a header row, so update loops start at 1, and _maxValue/_minValue are
 * indexed in step with _allContentBar. Label text and colours are also registered as actions with
 * LanguageActionBucket, DarkModeActionBucket and AccentColorActionBucket, which recompute them
 * from resources later. Each method catches its own exceptions and posts the stack trace to
 * GlobalMessageQueue.
 */
using Ionic.Zip;
using static CAMV2.SetGraph2;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using CAMV2.Hardware;
using CAMV2.Hardware.Detect;
using System.Management;
using System.Net.NetworkInformation;
using CAMV2.V2_Class;
namespace CAMV2.V2_UserControl {
	public partial class ExpandComponent : UserControl {
		/// <summary>
		/// Popup height for the collapsed state, applied when the max page is hidden.
		/// </summary>
		const int _popUpComponentMinHeight = 41;
		/// <summary>
		/// Fixed extra height added to the rows' total in PopComponentHeight; for example 10 rows
		/// give 10 * 32 + 54 = 374.
		/// </summary>
		const int _popUpComponenMaxHeightMargin = 54;

#region references
        /// <summary>
        /// Largest value seen per row, at the same index as _allContentBar. Every Create method
        /// replaces it with a fresh zero-filled array sized to the row count, so earlier values are
        /// lost whenever rows are rebuilt.
        /// </summary>
        public double[] _maxValue {
            set; get;
        }

        /// <summary>
        /// Smallest value seen per row, parallel to _maxValue and reallocated with it. A fresh
        /// array starts at 0, which is why UpdateMaxAndMinData treats 0 specially during the first
        /// build.
        /// </summary>
        public double[] _minValue {
            set; get;
        }

		/// <summary>
		/// Expanded popup height computed by PopComponentHeight and restored when the min page is
		/// clicked; it stays 0 until rows are built.
		/// </summary>
		int _popUpComponentMaxHeight = 0;
		/// <summary>
		/// Rows in creation order. Every add in this file also appends to MaxDetailPage.Children,
		/// so list index and child index match. Update methods find a row either by this index or
		/// by its TitleLB.Name.
		/// </summary>
		List<ExpandDetailComponent> _allContentBar = new List<ExpandDetailComponent>();
		/// <summary>
		/// Count of motherboard voltage rows saved by CreateMBAllBar; UpdatMbData uses it to find
		/// where the temperature rows begin.
		/// </summary>
		int _voltageLength = 0;
#endregion
        #region build component
        
        /// <summary>
        /// Only loads the XAML. No rows are created, so _maxValue and _minValue stay null and an
        /// Update call fails inside its own try block.
        /// </summary>
        public ExpandComponent()
        {
#region 2018 Feb 21 Edit
			InitializeComponent();
#endregion
        }
		/// <summary>
		/// type 0 builds live rows and type 1 builds spec rows. whichComponent selects the hardware
		/// in the order CPU, GPU, motherboard, RAM, HDD, NET; NET exists only in live mode. For
		/// type 0 each Build method colours and sizes itself, while type 1 does that after its
		/// switch. An unmatched type or component leaves only the dark-mode registration and, for
		/// type 1, the spec header.
		/// </summary>
		public ExpandComponent(CAMV2.Data.HardwareStructure.MyComputer data,int whichComponent,int type)
		{ 
			try {
				#region 2018 Feb 21 Edit
				InitializeComponent();

				#endregion
				if (type == 0) {
					switch (whichComponent) {
						case 0:
							MaxComponentName.Content = "CPU";
							MinComponentName.Content = "CPU";
							BuildCpuComponent (data);
							break;
						case 1:
							MaxComponentName.Content = "GPU";
							MinComponentName.Content = "GPU";
							BuildGpuComponent (data);
							break;
						case 2:

							// Only the motherboard name is localised. Its action is keyed on
							// MaxComponentName and rewrites both name labels from the current
							// culture.
							MaxComponentName.Content = MainWindow.MyresourceManager.GetString ("MOTHERBOARD2",MainWindow.MycultureInfo);
							MinComponentName.Content = MainWindow.MyresourceManager.GetString ("MOTHERBOARD2",MainWindow.MycultureInfo);
						LanguageActionBucket.PushAction(MaxComponentName, () => {
							MaxComponentName.Content = MainWindow.MyresourceManager.GetString ("MOTHERBOARD2",MainWindow.MycultureInfo);
							MinComponentName.Content = MainWindow.MyresourceManager.GetString ("MOTHERBOARD2",MainWindow.MycultureInfo);
						});
							BuildMbComponent (data);
							break;
						case 3:
							MaxComponentName.Content = "RAM";
							MinComponentName.Content = "RAM";
							BuildRAMComponent (data);
							break;
						case 4:
							MaxComponentName.Content = "HDD";
							MinComponentName.Content = "HDD";
							BuildHddComponent (data);
							break;
						case 5:
							MaxComponentName.Content = "NET";
							MinComponentName.Content = "NET";
							BuildNetComponent (data);
							break;
					}
				} else if (type == 1) {
					// The spec header goes in first so the spec rows start at index 1, where every
					// Update*SpecData loop begins.
					BuildSpecTitleBar ();
					switch (whichComponent) {
						case 0:
							MaxComponentName.Content = "CPU";
							MinComponentName.Content = "CPU";
							BuildCpuSpec (data);
							break;
						case 1:
							MaxComponentName.Content = "GPU";
							MinComponentName.Content = "GPU";
							BuildGpuSpec (data);
							break;
						case 2:
							MaxComponentName.Content = MainWindow.MyresourceManager.GetString ("MOTHERBOARD2",MainWindow.MycultureInfo);
							MinComponentName.Content = MainWindow.MyresourceManager.GetString ("MOTHERBOARD2",MainWindow.MycultureInfo);
						LanguageActionBucket.PushAction(MaxComponentName, () => {
							MaxComponentName.Content = MainWindow.MyresourceManager.GetString ("MOTHERBOARD2",MainWindow.MycultureInfo);
							MinComponentName.Content = MainWindow.MyresourceManager.GetString ("MOTHERBOARD2",MainWindow.MycultureInfo);
						});
							BuildMbSpec (data);
							break;
						case 3:
							MaxComponentName.Content = "RAM";
							MinComponentName.Content = "RAM";
							BuildRAMSpec (data);
							break;
						case 4:
							MaxComponentName.Content = "HDD";
							MinComponentName.Content = "HDD";
							BuildHddSpec (data);
							break;
					}
					// Both calls read MaxDetailPage.Children.Count, so they must follow the switch
					// that adds the rows.
					SetBackgroundAndForegroubdColor ();
					PopComponentHeight ();
				}
            // Repeats SetBackgroundAndForegroubdColor's styling over whatever children exist when
            // the action runs, not when it is registered. Row 0 gets the accent background with
            // BackgroundColor text; later rows get black text on alternating backgrounds.
            DarkModeActionBucket.PushAction(this, () =>
					{
							for (int i = 0; i < MaxDetailPage.Children.Count; i++)
							{
								if (i == 0)
								{
									var temp = (ExpandDetailComponent)MaxDetailPage.Children[i];
									temp.TitleLB.Foreground = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
									temp.CurrentLB.Foreground = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
									temp.MaxLB.Foreground = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
									temp.MinLB.Foreground = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
									temp.DetailBackground.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
								}
								else
								{
									var temp = (ExpandDetailComponent)MaxDetailPage.Children[i];
									temp.TitleLB.Foreground = (SolidColorBrush)Application.Current.Resources["FontColorBlack"];
									temp.CurrentLB.Foreground = (SolidColorBrush)Application.Current.Resources["FontColorBlack"];
									temp.MaxLB.Foreground = (SolidColorBrush)Application.Current.Resources["FontColorBlack"];
									temp.MinLB.Foreground = (SolidColorBrush)Application.Current.Resources["FontColorBlack"];

									// Even rows get BarColor238 and odd rows BackgroundColor; for
									// example rows 1, 3, 5 are plain and rows 2, 4 are shaded.
									if (i%2==0)
											temp.DetailBackground.Background = (SolidColorBrush)Application.Current.Resources["BarColor238"];
									else
											temp.DetailBackground.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
								}
							 }
						});
			} catch (Exception ex) {
				// A failure anywhere above leaves the control partly built, with whatever rows
				// were added before the exception.
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}

		/// <summary>
		/// Styles every child of MaxDetailPage. The cast means each child must be an
		/// ExpandDetailComponent; otherwise the exception is caught and later rows keep their
		/// default look.
		/// </summary>
		private void SetBackgroundAndForegroubdColor()
		{
			try{
			for (int i = 0; i < MaxDetailPage.Children.Count; i++)
			{
				if (i == 0)
				{
					var temp = (ExpandDetailComponent)MaxDetailPage.Children[i];
					temp.TitleLB.Foreground = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
					temp.CurrentLB.Foreground = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
					temp.MaxLB.Foreground = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
					temp.MinLB.Foreground = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
					temp.DetailBackground.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
				}
				else
				{
					var temp = (ExpandDetailComponent)MaxDetailPage.Children[i];
					temp.TitleLB.Foreground = (SolidColorBrush)Application.Current.Resources["FontColorBlack"];
					temp.CurrentLB.Foreground = (SolidColorBrush)Application.Current.Resources["FontColorBlack"];
					temp.MaxLB.Foreground = (SolidColorBrush)Application.Current.Resources["FontColorBlack"];
					temp.MinLB.Foreground = (SolidColorBrush)Application.Current.Resources["FontColorBlack"];

					if (i%2==0)
						temp.DetailBackground.Background = (SolidColorBrush)Application.Current.Resources["BarColor238"];
					else
						temp.DetailBackground.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
				}
			 }
			// Only row 0 uses the accent brush, so the accent action recolours just that row's
			// background.
			AccentColorActionBucket.PushAction(this, () =>
					{
							for (int i = 0; i < MaxDetailPage.Children.Count; i++)
							{
								if (i == 0)
								{
									var temp = (ExpandDetailComponent)MaxDetailPage.Children[i];
									temp.DetailBackground.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
								}
							 }
						});
			}
			catch (Exception ex)
			{
				GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
			}

		}
		/// <summary>
		/// Height is the row count times 32 plus the margin. A CPU with 4 entries has header +
		/// average + 4 cores + 4 extra rows = 10 rows, giving 374. It must run after the rows are
		/// added, and the result is also kept for re-expanding.
		/// </summary>
		private void PopComponentHeight() {
			try {
				var total = MaxDetailPage.Children.Count;
				total = total * 32;
				_popUpComponentMaxHeight = total + _popUpComponenMaxHeightMargin;
                PopComponent.Height = _popUpComponentMaxHeight;
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}

#region Build title bar
		/// <summary>
		/// Header for live mode, labelling the four columns. It becomes index 0 in both
		/// _allContentBar and MaxDetailPage, and its texts are re-read from resources by the
		/// registered language action.
		/// </summary>
		void BuildTitleBar() {
			ExpandDetailComponent title = new ExpandDetailComponent ();
			title.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Component",MainWindow.MycultureInfo);
			title.CurrentLB.Content = MainWindow.MyresourceManager.GetString ("Current",MainWindow.MycultureInfo);
			title.MaxLB.Content = MainWindow.MyresourceManager.GetString ("Max1",MainWindow.MycultureInfo);
			title.MinLB.Content = MainWindow.MyresourceManager.GetString ("Min1",MainWindow.MycultureInfo);
			_allContentBar.Add (title);
			MaxDetailPage.Children.Add(title);

			LanguageActionBucket.PushAction(title, () => {
				title.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Component",MainWindow.MycultureInfo);
				title.CurrentLB.Content = MainWindow.MyresourceManager.GetString ("Current",MainWindow.MycultureInfo);
				title.MaxLB.Content = MainWindow.MyresourceManager.GetString ("Max1",MainWindow.MycultureInfo);
				title.MinLB.Content = MainWindow.MyresourceManager.GetString ("Min1",MainWindow.MycultureInfo);
			});
		}

		/// <summary>
		/// Header for spec mode. Only the title column gets localised text and the current column
		/// is cleared. The language action refreshes just the title.
		/// </summary>
		void BuildSpecTitleBar() {
			try { 
			ExpandDetailComponent title = new ExpandDetailComponent ();
			title.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Component",MainWindow.MycultureInfo);
			title.CurrentLB.Content = "";
			_allContentBar.Add (title);
			MaxDetailPage.Children.Add(title);

			LanguageActionBucket.PushAction(title, () => {
				title.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Component",MainWindow.MycultureInfo);
			});
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}
#endregion
#region Build Spec
		/// <summary>
		/// Creates the named CPU spec rows, then fills them once from the same data.
		/// </summary>
		void BuildCpuSpec(CAMV2.Data.HardwareStructure.MyComputer data) {
			CreateCpuSpecBar (data);
			UpdateCpuSpecData (data);
		}
		/// <summary>
		/// Matches each row by the TitleLB.Name assigned in CreateCpuSpecBar and reads only
		/// CPUs[0]. An empty CPUs array or an unparsable TDP string throws, and the catch ends the
		/// loop, leaving later rows blank.
		/// </summary>
		public void UpdateCpuSpecData(CAMV2.Data.HardwareStructure.MyComputer data) {
			try {
			for (int i = 1; i < _allContentBar.Count; i++) {
				switch (_allContentBar [i].TitleLB.Name.ToString ()) {
				case "Model":
                        _allContentBar[i].CurrentLB.Content = data.CPUs[0].Name;
					break;
				case "CodeName":
					_allContentBar [i].CurrentLB.Content = data.CPUs [0].CodeName;
					break;
				case "MaxTDP":
                        double MaxTDP=0;
                        // ThermalDesignPower is a string parsed with the current culture. It is
                        // then rounded to two places, so "65.456" shows as "65.46 W".
                        MaxTDP = double.Parse(data.CPUs[0].ThermalDesignPower);

                        _allContentBar[i].CurrentLB.Content = Math.Round(MaxTDP, 2).ToString() + " W";
					break;
				case "SocketType":
					_allContentBar [i].CurrentLB.Content = data.CPUs [0].Package;
					break;
				case "ManufacturingTechnology":
                       // Puts a space before the unit, turning "14nm" into "14 nm".
                       _allContentBar[i].CurrentLB.Content = data.CPUs[0].ManufacturingProcess.Replace("nm", " nm");
					break;
				case "StockFrequency":
					_allContentBar [i].CurrentLB.Content = data.CPUs [0].BaseClock + " MHz";
					break;
				case "TurboClock":
					_allContentBar [i].CurrentLB.Content = data.CPUs [0].MaxClock.ToString ();
					break;
				default:
					break;
				  }
			   }
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}

		void BuildGpuSpec(CAMV2.Data.HardwareStructure.MyComputer data) {
			CreateGpuSpecBar (data);
			UpdateGpuSpecData (data, 0);
		}
		/// <summary>
		/// whichGpu indexes data.GPUs; an index out of range throws on the first matched row and is
		/// caught, so nothing is updated.
		/// </summary>
		public void UpdateGpuSpecData(CAMV2.Data.HardwareStructure.MyComputer data,int whichGpu) {
			try {
			for (int i = 1; i < _allContentBar.Count; i++) {
				switch (_allContentBar [i].TitleLB.Name.ToString ()) {
				case "Model":
					_allContentBar [i].CurrentLB.Content = data.GPUs [whichGpu].Name;
					break;
				case "CodeName":
					_allContentBar [i].CurrentLB.Content = data.GPUs [whichGpu].CodeName;
					break;
				case "MaxTDP":
					_allContentBar [i].CurrentLB.Content = CommonMethod.IsDataExist (data.GPUs[whichGpu].TDP, " W");
					break;
				case "MemoryType":
					_allContentBar [i].CurrentLB.Content = data.GPUs [whichGpu].MemoryType;
					break;
				case "ManufacturingTechnology":					
						// A null or empty Technology string shows "N/A"; any other value is shown
						// as is.
						_allContentBar [i].CurrentLB.Content = (data.GPUs [whichGpu].Technology == null || data.GPUs[whichGpu].Technology=="")? "N/A" : data.GPUs [whichGpu].Technology;
					break;
				case "DefaultClock":
					_allContentBar [i].CurrentLB.Content = CommonMethod.IsDataExist(data.GPUs[whichGpu].MaxCoreClock," MHz");
					break;
				case "TurboClock":
					// A BooseCoreClock of -1 is passed through unchanged; any other value is
					// divided by 1000 before formatting, so 1582000 becomes 1582 MHz.
					_allContentBar [i].CurrentLB.Content = CommonMethod.IsDataExist((data.GPUs [whichGpu].BooseCoreClock==-1)? data.GPUs[whichGpu].BooseCoreClock:data.GPUs [whichGpu].BooseCoreClock / 1000," MHz");
					break;
				case "UnifiedShaders":
					_allContentBar [i].CurrentLB.Content = CommonMethod.IsDataExist (data.GPUs [whichGpu].Shaders,"");
					break;
				case "BusWidth":
					_allContentBar [i].CurrentLB.Content = CommonMethod.IsDataExist (data.GPUs [whichGpu].BusWidth, " bit");
					break;
				case "PixelFillrate":
					// The rate is cast to double and scaled by 1000 before the unit is added, so
					// 0.12 becomes 120 GPixel/s; the texture rate below is scaled the same way.
					_allContentBar [i].CurrentLB.Content = CommonMethod.IsDataExist ((double)data.GPUs [whichGpu].PixelRate *1000," GPixel/s");
					break;
				case "TextureFillrate":
					_allContentBar [i].CurrentLB.Content = CommonMethod.IsDataExist ((double)data.GPUs [whichGpu].TextureRate *1000," GTexel/s");
					break;
				case "DriverVersion":
					_allContentBar [i].CurrentLB.Content = data.GPUs [whichGpu].DriverVersion;
					break;
				default:
					break;
				}
			 }
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}

		void BuildMbSpec(CAMV2.Data.HardwareStructure.MyComputer data) {
			CreateMbSpecBar (data);
			UpdateMbSpecData (data);
		}
		public void UpdateMbSpecData (CAMV2.Data.HardwareStructure.MyComputer data) {
			try {
			for (int i = 1; i < _allContentBar.Count; i++) {
				// The board name is split at its first space and recomputed on every pass of the
				// loop. "Vendor B450M" gives model "B450M" and manufacturer "Vendor Technology Co.
				// Ltd."; a name with no space gives the whole name as model and an empty
				// manufacturer. A null Name throws and is caught.
				int dot = data.MainBoard.Name.IndexOf (" ");

				switch (_allContentBar [i].TitleLB.Name.ToString ()) {
				case "Model":
					_allContentBar [i].CurrentLB.Content = (dot == -1) ? data.MainBoard.Name:data.MainBoard.Name.Substring (dot + 1);
					break;
				case "Manufacturer":
					_allContentBar [i].CurrentLB.Content = (dot == -1) ? "" : data.MainBoard.Name.Substring (0, dot) + " Technology Co. Ltd.";
					break;
				case "Chipset":
					_allContentBar [i].CurrentLB.Content = data.MainBoard.ChipSet;
					break;
				case "Southbridge":
					_allContentBar [i].CurrentLB.Content = data.MainBoard.SouthBridge;
					break;
				default:
					break;
				 }
			}
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}

		void BuildRAMSpec(CAMV2.Data.HardwareStructure.MyComputer data) {
			CreateRamSpecBar (data);
			UpdateRamSpecData (data);
		}
		/// <summary>
		/// Fills the RAM spec rows by name. Manufacturer and type come only from the first slot, so
		/// an empty RamSlot array throws when the first of those rows is reached.
		/// </summary>
		public void UpdateRamSpecData (CAMV2.Data.HardwareStructure.MyComputer data) {
			try {
			for (int i = 1; i < _allContentBar.Count; i++) {
				// The total is rebuilt for every row. Each slot's Capacity / 1024 is rounded to a
				// whole number before summing, with Math.Round's default to-even rounding. Slots
				// of 8192 and 4096 give 8 + 4 = 12 GB, while 1536 rounds to 2 and 2560 also rounds
				// to 2.
				double total = 0;
				for (int j = 0; j < data.RAM.RamSlot.Length; j++)
					total += Math.Round(data.RAM.RamSlot [j].Capacity / 1024.0,0);
				switch (_allContentBar [i].TitleLB.Name.ToString ()) {
				case "Manufacturer":
					_allContentBar [i].CurrentLB.Content = data.RAM.RamSlot [0].Manufacturer;
					break;
				case "Capacity":
					_allContentBar [i].CurrentLB.Content = total.ToString() + " GB";
					break;
				case "DefaultFrequency":
					_allContentBar [i].CurrentLB.Content = data.RAM.Frequency.ToString()+ " MHz";
					break;
				case "Type":
					_allContentBar [i].CurrentLB.Content = data.RAM.RamSlot [0].Type;
					break;
				case "Timings":
						// Four timing values joined by dashes, for example "16-18-18-38".
						_allContentBar [i].CurrentLB.Content = data.RAM.CASLatency+"-"+data.RAM.RASToCASDelay +"-"+data.RAM.RASPrecharge +"-"+data.RAM.TRAS;
					break;
				default:
					break;
				 }
			}
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}


		void BuildHddSpec(CAMV2.Data.HardwareStructure.MyComputer data) {
			CreateHddSpecBar (data);
			UpdateHddSpecData (data, 0);
		}
		/// <summary>
		/// UsedSpace is treated as a percentage of TotalSpace. The used size is kept in a local so
		/// the free-space row can subtract it, which relies on the UsedSpace row coming before
		/// FreeSpace, as CreateHddSpecBar orders them. Without it, free would show the whole
		/// capacity.
		/// </summary>
		public void UpdateHddSpecData(CAMV2.Data.HardwareStructure.MyComputer data,int whichHdd) {
			try {
				double usedSpace = 0;
				for (int i = 1; i < _allContentBar.Count; i++) {
					switch (_allContentBar [i].TitleLB.Name.ToString ()) {
					case "Model":
						_allContentBar [i].CurrentLB.Content = data.HDDs [whichHdd].Name+" GB";
						break;
					case "Capacity":
						_allContentBar [i].CurrentLB.Content = data.HDDs [whichHdd].TotalSpace+" GB";
						break;
					case "UsedSpace":
						// Used GB = TotalSpace * UsedSpace / 100, rounded to a whole number with
						// to-even rounding. For example 500 at 37.5% gives 187.5, which rounds to
						// 188.
						_allContentBar [i].CurrentLB.Content = Math.Round (data.HDDs [whichHdd].TotalSpace * (data.HDDs [whichHdd].UsedSpace /100.0),0)+" GB";
						usedSpace = Math.Round (data.HDDs [whichHdd].TotalSpace * (data.HDDs [whichHdd].UsedSpace /100.0),0);
						break;
					case "FreeSpace":
						// Free is the total rounded to two places minus the rounded used size;
						// continuing the example, 500 - 188 = 312 GB.
						_allContentBar [i].CurrentLB.Content = (Math.Round((double)data.HDDs [whichHdd].TotalSpace,2) - usedSpace)+" GB";
						break;
					default:
						break;
					}
				}
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}

		/// <summary>
		/// Creates one row per loop index. Each row gets a localised title, a TitleLB.Name that
		/// UpdateCpuSpecData matches on, and a language action that recomputes the title. The data
		/// parameter is not read here.
		/// </summary>
		void CreateCpuSpecBar(CAMV2.Data.HardwareStructure.MyComputer data) {
			try {
			for (int i = 0; i < 6; i++) {
				ExpandDetailComponent temp = new ExpandDetailComponent ();
				switch (i) {
				case 0:        //Model
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Model",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "Model";

						LanguageActionBucket.PushAction(temp, () => {
						temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Model",MainWindow.MycultureInfo);
						});
					break;
				case 1:         //CodeName
						temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("CodeName",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "CodeName";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("CodeName",MainWindow.MycultureInfo);
							
						});
					break;
				case 2:        //MaxTDP
						temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Max1",MainWindow.MycultureInfo)+"TDP";
					temp.TitleLB.Name = "MaxTDP";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Max1",MainWindow.MycultureInfo)+"TDP";
							
						});
					break;
				case 3:        //SocketType
						temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("SocketType",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "SocketType";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("SocketType",MainWindow.MycultureInfo);
								
						});
					break;
				case 4:        //ManufacturingTechnology
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Technology",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "ManufacturingTechnology";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Technology",MainWindow.MycultureInfo);
								
						});
					break;
				case 5:        //StockFrequency
						// Under en-US a fixed English label is used; other cultures use the
						// Frequency resource. The action checks the culture again each time it
						// runs.
						temp.TitleLB.Content = MainWindow.MycultureInfo.Name=="en-US"?"Stock Frequency":MainWindow.MyresourceManager.GetString ("Frequency",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "StockFrequency";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MycultureInfo.Name=="en-US"?"Stock Frequency":MainWindow.MyresourceManager.GetString ("Frequency",MainWindow.MycultureInfo);
								
						});
					break;
				case 6://TurboFrequency
					break;
				}
				_allContentBar.Add (temp);
				MaxDetailPage.Children.Add (temp);
				// The arrays are reallocated on every pass; only the last pass matters, leaving
				// them sized to the final row count and filled with zeros.
				_maxValue = new double[_allContentBar.Count];
				_minValue = new double[_allContentBar.Count];
			 }
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}
		/// <summary>
		/// Twelve GPU spec rows, each named to match a case in UpdateGpuSpecData. The order here is
		/// the display order.
		/// </summary>
		void CreateGpuSpecBar(CAMV2.Data.HardwareStructure.MyComputer data) {
			try {
			for (int i = 0; i < 12; i++) {
				ExpandDetailComponent temp = new ExpandDetailComponent ();
				 switch (i) {
				 case 0:        //Model
						temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Model",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "Model";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Model",MainWindow.MycultureInfo);
								
						});
					break;
				 case 1:         //CodeName
						temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("CodeName",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "CodeName";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("CodeName",MainWindow.MycultureInfo);
								
						});
					break;
				 case 2:        //MaxTDP
						temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Max1",MainWindow.MycultureInfo)+"TDP";
					temp.TitleLB.Name = "MaxTDP";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Max1",MainWindow.MycultureInfo)+"TDP";
								
						});
					break;
				 case 3:        //MemoryType
					// The label joins two resources with a space. The action repeats the join so
					// both parts follow a culture change.
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Memory",MainWindow.MycultureInfo)+" "+MainWindow.MyresourceManager.GetString ("Type2",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "MemoryType";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Memory",MainWindow.MycultureInfo)+" "+MainWindow.MyresourceManager.GetString ("Type2",MainWindow.MycultureInfo);
								
						});
					break;
				 case 4:        //ManufacturingTechnology
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Technology",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "ManufacturingTechnology";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Technology",MainWindow.MycultureInfo);
								
						});
					break;
				 case 5:        //DefaultClock
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("DefaultClock",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "DefaultClock";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("DefaultClock",MainWindow.MycultureInfo);
								
						});
					break;
				 case 6://TurboClock
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("TurboClock",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "TurboClock";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("TurboClock",MainWindow.MycultureInfo);
								
						});
					break;
				 case 7:  //UnifiedShaders
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("UnifiedShaders",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "UnifiedShaders";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("UnifiedShaders",MainWindow.MycultureInfo);
								
						});
					break;
				 case 8:        //BusWidth
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("BusWidth",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "BusWidth";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("BusWidth",MainWindow.MycultureInfo);
								
						});
					break;
				 case 9:
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("PixelFillrate",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "PixelFillrate";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("PixelFillrate",MainWindow.MycultureInfo);
								
						});
					break;
				 case 10:        //TextureFillrate
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("TextureFillrate",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "TextureFillrate";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("TextureFillrate",MainWindow.MycultureInfo);
								
						});
					break;
				 case 11:        //DriverVersion
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("DriverVersion",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "DriverVersion";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("DriverVersion",MainWindow.MycultureInfo);
								
						});
					break;
				}
				_allContentBar.Add (temp);
				MaxDetailPage.Children.Add (temp);
				_maxValue = new double[_allContentBar.Count];
				_minValue = new double[_allContentBar.Count];
			  }
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}

		/// <summary>
		/// Four motherboard spec rows keyed by the names UpdateMbSpecData switches on.
		/// </summary>
		void CreateMbSpecBar(CAMV2.Data.HardwareStructure.MyComputer data) {
			try {
			for (int i = 0; i < 4; i++) {
				ExpandDetailComponent temp = new ExpandDetailComponent();
				switch (i) {
				case 0:        //Model
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Model",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "Model";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Model",MainWindow.MycultureInfo);
						});
					break;
				case 1:         //Manufacturer
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Manufacturer",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "Manufacturer";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Manufacturer",MainWindow.MycultureInfo);
						});
					break;
				case 2:        //Chipset
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Chipset",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "Chipset";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Chipset",MainWindow.MycultureInfo);
						});
					break;
				 case 3:        //Southbridge
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Southbridge",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "Southbridge";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Southbridge",MainWindow.MycultureInfo);
						});
					break;
				}
				_allContentBar.Add (temp);
				MaxDetailPage.Children.Add (temp);
				_maxValue = new double[_allContentBar.Count];
				_minValue = new double[_allContentBar.Count];
			}
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}

		/// <summary>
		/// Five RAM spec rows. The type row uses the Type2 resource for its text but is named
		/// "Type" for lookup.
		/// </summary>
		void CreateRamSpecBar(CAMV2.Data.HardwareStructure.MyComputer data) {
			try {
			for (int i = 0; i < 5; i++) {
				ExpandDetailComponent temp = new ExpandDetailComponent();
				switch (i) {
				case 0:        
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Manufacturer",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "Manufacturer";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Manufacturer",MainWindow.MycultureInfo);
						});
					break;
				case 1:         
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Capacity",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "Capacity";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Capacity",MainWindow.MycultureInfo);
						});
					break;
				case 2:        
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("DefaultFrequency",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "DefaultFrequency";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("DefaultFrequency",MainWindow.MycultureInfo);
						});
					break;
				 case 3:        
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Type2",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "Type";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Type2",MainWindow.MycultureInfo);
						});
					break;
				 case 4:        
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Timings",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "Timings";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Timings",MainWindow.MycultureInfo);
						});
					break;
				}
				_allContentBar.Add (temp);
				MaxDetailPage.Children.Add (temp);
				_maxValue = new double[_allContentBar.Count];
				_minValue = new double[_allContentBar.Count];
			}
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}

		/// <summary>
		/// Four disk spec rows, with UsedSpace placed before FreeSpace so the free calculation can
		/// reuse the used value.
		/// </summary>
		void CreateHddSpecBar(CAMV2.Data.HardwareStructure.MyComputer data) {
			try {
			for (int i = 0; i < 4; i++) {
				ExpandDetailComponent temp = new ExpandDetailComponent();
				switch (i) {
				case 0:        
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Model",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "Model";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Model",MainWindow.MycultureInfo);
						});
					break;
				case 1:         
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Capacity",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "Capacity";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Capacity",MainWindow.MycultureInfo);
						});
					break;
				case 2:        
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Used",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "UsedSpace";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Used",MainWindow.MycultureInfo);
						});
					break;
				 case 3:    
					temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Free",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "FreeSpace";

						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Free",MainWindow.MycultureInfo);
						});
					break;
				}
				_allContentBar.Add (temp);
				MaxDetailPage.Children.Add (temp);
				_maxValue = new double[_allContentBar.Count];
				_minValue = new double[_allContentBar.Count];
			}
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}

		#endregion



		#region Build all component
		/// <summary>
		/// Live-mode build order: header, component rows, colours, popup height, then first values.
		/// The update writes into rows by index, so it must come last. Only this Build method has
		/// its own try; the others rely on the try inside each step.
		/// </summary>
		void BuildCpuComponent(CAMV2.Data.HardwareStructure.MyComputer data) {
			try { 
			BuildTitleBar();
			CreateCpuAllBar(data);
			SetBackgroundAndForegroubdColor ();
			PopComponentHeight ();
            UpdateCpuData(data);
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
        }
		void BuildGpuComponent(CAMV2.Data.HardwareStructure.MyComputer data) {
			BuildTitleBar();
            CreateGpuAllBar();
			SetBackgroundAndForegroubdColor ();
			PopComponentHeight ();
            UpdateGpuData(data, 0);
        }
		void BuildMbComponent(CAMV2.Data.HardwareStructure.MyComputer data) {
			BuildTitleBar();
			CreateMBAllBar(data);
			SetBackgroundAndForegroubdColor ();
			PopComponentHeight ();
            UpdatMbData(data);
        }
		void BuildRAMComponent(CAMV2.Data.HardwareStructure.MyComputer data) {
			BuildTitleBar();
            CreateRamAllbar();
			SetBackgroundAndForegroubdColor ();
			PopComponentHeight ();
            UpdateRamData(data);
        }
		void BuildHddComponent(CAMV2.Data.HardwareStructure.MyComputer data) {
            BuildTitleBar();
			CreateHddAllBar(data);
			SetBackgroundAndForegroubdColor ();
			PopComponentHeight ();
            UpdateHddData(data);
        }
		void BuildNetComponent(CAMV2.Data.HardwareStructure.MyComputer data) {
			BuildTitleBar();
			CreateNetAllBar ();
			SetBackgroundAndForegroubdColor ();
			PopComponentHeight ();
			UpdateNetData (data);
		}

		#endregion

		#region Build all bar
		/// <summary>
		/// Row layout for the CPU: index 1 is the average temperature, then one row per CPUs entry
		/// labelled CORE 1, CORE 2 and so on, then clock, multiplier, bus speed and voltage. With 4
		/// entries, rows 2-5 are cores and rows 6-9 are the four extras. UpdateCpuData computes the
		/// same positions.
		/// </summary>
		void CreateCpuAllBar(CAMV2.Data.HardwareStructure.MyComputer data) {
			try { 
            for (int i = 0; i < data.CPUs.Length + 1; i++)
            {
                ExpandDetailComponent temp = new ExpandDetailComponent();
                if (i == 0)
                {
						temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Average",MainWindow.MycultureInfo) +" "+ MainWindow.MyresourceManager.GetString ("Temperature",MainWindow.MycultureInfo);
						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Average",MainWindow.MycultureInfo) +" "+ MainWindow.MyresourceManager.GetString ("Temperature",MainWindow.MycultureInfo);
						});
                }
                else
                {
						// The for-loop variable is a single variable shared by all iterations. A
						// lambda capturing i would see its final value, so each action captures
						// its own copy.
						int backIndex=i;
                        temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("CORE",MainWindow.MycultureInfo) +" " + i + " "+ MainWindow.MyresourceManager.GetString ("Temperature",MainWindow.MycultureInfo);
						LanguageActionBucket.PushAction(temp, () => {
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("CORE",MainWindow.MycultureInfo) +" " + backIndex + " "+ MainWindow.MyresourceManager.GetString ("Temperature",MainWindow.MycultureInfo);
						});
                }
                _allContentBar.Add(temp);
                MaxDetailPage.Children.Add(temp);
            }

            for (int i = 0; i < 4; i++)
            {
                ExpandDetailComponent temp = new ExpandDetailComponent();
                switch (i)
                {
                    case 0:
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("CoreClock",MainWindow.MycultureInfo);
							LanguageActionBucket.PushAction(temp, () => {
								temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("CoreClock",MainWindow.MycultureInfo);
							});
                        break;
                    case 1:
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Multiplier",MainWindow.MycultureInfo);
							LanguageActionBucket.PushAction(temp, () => {
								temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Multiplier",MainWindow.MycultureInfo);
							});
                        break;
                    case 2:
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("BusSpeed",MainWindow.MycultureInfo);
							LanguageActionBucket.PushAction(temp, () => {
								temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("BusSpeed",MainWindow.MycultureInfo);
							});
                        break;
                    case 3:
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Voltage",MainWindow.MycultureInfo)+" (VID)";
							LanguageActionBucket.PushAction(temp, () => {
								temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Voltage",MainWindow.MycultureInfo)+" (VID)";
							});
                        break;
                }

                _allContentBar.Add(temp);
                MaxDetailPage.Children.Add(temp);
            }
            // Sized once after all rows exist, so there is one max/min slot per row, including the
            // unused header slot.
            _maxValue = new double[_allContentBar.Count];
            _minValue = new double[_allContentBar.Count];
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}
		/// <summary>
		/// Arithmetic mean of all CPU temperatures, rounded to two places; 50, 52 and 55 give 157 /
		/// 3 = 52.33. With an empty array the double division 0 / 0 gives NaN rather than throwing.
		/// </summary>
		double CaculateCpuAverageTemp(CAMV2.Data.HardwareStructure.MyComputer data) {
			double ave = 0;
			try {
			for (int i = 0; i < data.CPUs.Length; i++) {
				ave += data.CPUs [i].Temperature;
			}
                ave = Math.Round(ave / data.CPUs.Length,2);
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
			return ave;
		}

		/// <summary>
		/// Keeps the running max and min for one row and redraws those labels when they change. The
		/// stored values are in the unit passed by the caller, and "°C" rows are converted only for
		/// display. While _isFirstBuild is set, a stored 0 also counts as empty, so a fresh zero
		/// array takes the first reading. For example, the first reading of 45 sets both to 45; a
		/// later 40 lowers the min and a later 50 raises the max.
		/// </summary>
		void UpdateMaxAndMinData(int index,ExpandDetailComponent whichDetail,double currentData,string unit) {
			try {
			if (_maxValue [index] < currentData || (SetGraph2.MainWindow.ExpandPopoutWindow._isFirstBuild && _maxValue[index] == 0)) { 
				_maxValue [index] = currentData;
				if(unit!="°C")
				whichDetail.MaxLB.Content = CommonMethod.IsDataExist(_maxValue [index], unit);
				else
					whichDetail.MaxLB.Content = CommonMethod.IsDataExist(CommonMethod.DegreeValue(_maxValue [index]), CommonMethod.DegreeUnit());
			}
			if (_minValue [index] > currentData || (SetGraph2.MainWindow.ExpandPopoutWindow._isFirstBuild && _minValue[index] == 0)) {
				_minValue [index] = currentData;
				if(unit!="°C")
					whichDetail.MinLB.Content = CommonMethod.IsDataExist(_minValue [index], unit);
				else
					whichDetail.MinLB.Content = CommonMethod.IsDataExist(CommonMethod.DegreeValue(_minValue [index]), CommonMethod.DegreeUnit());
			}
			// Temperature labels are redrawn on every call, even without a new max or min, so the
			// display follows the current degree unit.
			if(unit=="°C")
			{
							whichDetail.MaxLB.Content = CommonMethod.IsDataExist(CommonMethod.DegreeValue(_maxValue [index]), CommonMethod.DegreeUnit());
						whichDetail.MinLB.Content = CommonMethod.IsDataExist(CommonMethod.DegreeValue(_minValue [index]), CommonMethod.DegreeUnit());

			}
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}

		/// <summary>
		/// Writes CPU live values into the rows laid out by CreateCpuAllBar. Row positions are
		/// derived from data.CPUs.Length, so it must match the count used at creation. Temperatures
		/// go to UpdateMaxAndMinData in raw °C and are converted only for display. Any parse
		/// failure below is caught and skips the remaining rows.
		/// </summary>
		public void UpdateCpuData(CAMV2.Data.HardwareStructure.MyComputer data) {
			try { 
            double averTemp=CaculateCpuAverageTemp(data);
                _allContentBar[1].CurrentLB.Content = CommonMethod.IsDataExist(CommonMethod.DegreeValue(averTemp), CommonMethod.DegreeUnit());
                UpdateMaxAndMinData(1, _allContentBar[1], averTemp, "°C");

                // Offset 2 skips the header and the average row, so CPU entry k lands at row k +
                // 2.
                int offset = 2;
                for (int i = offset; i < data.CPUs.Length + offset; i++)
                {
                    _allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(CommonMethod.DegreeValue(data.CPUs[i - offset].Temperature), CommonMethod.DegreeUnit());
                    UpdateMaxAndMinData(i, _allContentBar[i], data.CPUs[i - offset].Temperature, "°C");
                }

                // First row after the per-core temperatures; the clock, multiplier, bus and
                // voltage rows follow it in that order.
                int tempLength = (data.CPUs.Length + offset);
                _allContentBar[tempLength + 0].CurrentLB.Content = CommonMethod.IsDataExist(Math.Round(data.CPUs[0].Clock, 2)," MHz");
                UpdateMaxAndMinData(tempLength + 0, _allContentBar[tempLength + 0], Math.Round(data.CPUs[0].Clock, 2), " MHz");

                // Drops the first two characters of the multiplier string and parses the rest as a
                // number, using the current culture.
                _allContentBar[tempLength + 1].CurrentLB.Content = CommonMethod.IsDataExist(double.Parse(data.CPUs[0].Multiplier.Remove(0, 2)),"x ");
                UpdateMaxAndMinData(tempLength + 1, _allContentBar[tempLength + 1], double.Parse(data.CPUs[0].Multiplier.Remove(0, 2)), "x ");

                _allContentBar[tempLength + 2].CurrentLB.Content = CommonMethod.IsDataExist(double.Parse(data.CPUs[0].BusSpeed)," MHz");
                UpdateMaxAndMinData(tempLength + 2, _allContentBar[tempLength + 2], double.Parse(data.CPUs[0].BusSpeed), " MHz");

                _allContentBar[tempLength + 3].CurrentLB.Content = CommonMethod.IsDataExist(double.Parse(data.CPUs[0].CoreVoltage)," V");
                UpdateMaxAndMinData(tempLength + 3, _allContentBar[tempLength + 3], double.Parse(data.CPUs[0].CoreVoltage), " V");
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}

		/// <summary>
		/// Four live GPU rows, each named to match a case in UpdateGpuData.
		/// </summary>
		void CreateGpuAllBar() {
			try { 
            for (int i = 0; i < 4; i++)
            {
                ExpandDetailComponent temp = new ExpandDetailComponent();
                switch (i)
                {
                    case 0:
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Temperature",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "Temperature";

							LanguageActionBucket.PushAction(temp, () => {
								temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Temperature",MainWindow.MycultureInfo);
							});
                        break;
                    case 1:
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("CoreClock",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "CoreClock";

							LanguageActionBucket.PushAction(temp, () => {
								temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("CoreClock",MainWindow.MycultureInfo);
							});
                        break;

                    case 2:
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Memory",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "Memory";

							LanguageActionBucket.PushAction(temp, () => {
								temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Memory",MainWindow.MycultureInfo);
							});
                        break;

                    case 3:
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Fan",MainWindow.MycultureInfo)+" "+ MainWindow.MyresourceManager.GetString ("Speed3",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "FanSpeed";

							LanguageActionBucket.PushAction(temp, () => {
								temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Fan",MainWindow.MycultureInfo)+" "+ MainWindow.MyresourceManager.GetString ("Speed3",MainWindow.MycultureInfo);
							});
                        break;
                }

                _allContentBar.Add(temp);
                MaxDetailPage.Children.Add(temp);
            }
            _maxValue = new double[_allContentBar.Count];
            _minValue = new double[_allContentBar.Count];
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}
		/// <summary>
		/// Finds each row by name, so row order does not matter here. Fan speed reads only the
		/// first fan; an empty fan list throws, and because that row is last the earlier rows are
		/// already updated.
		/// </summary>
		public void UpdateGpuData(CAMV2.Data.HardwareStructure.MyComputer data,int whichGpu) {
            try { 
            for (int i = 1; i < _allContentBar.Count; i++)
            {             
                switch (_allContentBar[i].TitleLB.Name.ToString())
                {
                    case "Temperature":
                        _allContentBar[i].CurrentLB.Content =  CommonMethod.IsDataExist(CommonMethod.DegreeValue(data.GPUs[whichGpu].Temperature),CommonMethod.DegreeUnit());
                        UpdateMaxAndMinData(i, _allContentBar[i], data.GPUs[whichGpu].Temperature, "°C");

                        break;

                    case "CoreClock":
                            // AwayFromZero makes a midpoint round up in magnitude, so 1500.125
                            // becomes 1500.13 rather than to-even 1500.12.
                            _allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(Math.Round(data.GPUs[whichGpu].CoreClock,2,MidpointRounding.AwayFromZero)," MHz");
                        UpdateMaxAndMinData(i, _allContentBar[i], Math.Round(data.GPUs[whichGpu].CoreClock,2,MidpointRounding.AwayFromZero), " MHz");

                        break;
                    case "Memory":

							_allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(Math.Round(data.GPUs[whichGpu].MemoryClock,2,MidpointRounding.AwayFromZero)," MHz");

                            UpdateMaxAndMinData(i, _allContentBar[i], Math.Round(data.GPUs[whichGpu].MemoryClock,2,MidpointRounding.AwayFromZero), " MHz");  
                        break;

                    case "FanSpeed":
						_allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(data.GPUs[whichGpu].GpuFan[0].Speed," RPM");
                        UpdateMaxAndMinData(i, _allContentBar[i], data.GPUs[whichGpu].GpuFan[0].Speed, " RPM");
                        break;
                }
            }
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
        }
        /// <summary>
        /// Motherboard live rows: one per voltage name, with the name used verbatim and not
        /// localised, then one numbered temperature row per sensor, then a single fan row.
        /// _voltageLength records where the temperature rows start.
        /// </summary>
        void CreateMBAllBar(CAMV2.Data.HardwareStructure.MyComputer data)
        {
            try
            {

                for (int i = 0; i < data.MainBoard.VoltageName.Length; i++)
                {
                    ExpandDetailComponent temp = new ExpandDetailComponent();
                    temp.TitleLB.Content = data.MainBoard.VoltageName[i];
                    _allContentBar.Add(temp);
                    MaxDetailPage.Children.Add(temp);

                }
                _voltageLength = data.MainBoard.VoltageName.Length;
                int index = 0; 
                while (index < data.MainBoard.Temperature.Length)
                {
                    ExpandDetailComponent temp = new ExpandDetailComponent();
							// Temperature rows are numbered from 1, so the third sensor reads the
							// Temperature resource followed by 3.
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Temperature",MainWindow.MycultureInfo)+(index + 1);
					LanguageActionBucket.PushAction(temp, () => {
						// The index variable keeps changing after the lambda is created, so the
						// action does not use it. It takes the last character of the current label
						// as the sensor number and rebuilds the text around it.
						var index2 = temp.TitleLB.Content.ToString()[temp.TitleLB.Content.ToString().Length-1];
						temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Temperature",MainWindow.MycultureInfo)+index2;
					});
                    _allContentBar.Add(temp);
                    MaxDetailPage.Children.Add(temp);
                    index += 1;
                }

                ExpandDetailComponent temp3 = new ExpandDetailComponent();
                temp3.TitleLB.Content = "Fans RPM";
                _allContentBar.Add(temp3);
                MaxDetailPage.Children.Add(temp3);
                // Allocated after the fan row so the arrays cover voltages, temperatures and fan.
                _maxValue = new double[_allContentBar.Count];
                _minValue = new double[_allContentBar.Count];

            }
            catch (Exception ex)
            {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Row layout: voltages at 1..V, temperatures at V+1..V+T, fan at V+T+1. With 3 voltages
        /// and 2 sensors, voltages are rows 1-3, temperatures rows 4-5 and the fan row 6.
        /// VoltageValue entries are strings parsed as doubles; a failed parse is caught and skips
        /// everything after it.
        /// </summary>
        public void UpdatMbData(CAMV2.Data.HardwareStructure.MyComputer data)
        {
            try
            {
                int index=1;
                for (int i = index; i < _voltageLength+index; i++)
                {
                    _allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(double.Parse(data.MainBoard.VoltageValue[i - index])," V");
                    UpdateMaxAndMinData(i, _allContentBar[i], double.Parse(data.MainBoard.VoltageValue[i - index]), " V");
                }
				int lastIndex2 = index + _voltageLength;
				for (int i = lastIndex2; i < data.MainBoard.Temperature.Length + lastIndex2; i++)
                {
                    // Each temperature is rounded to a whole degree and converted with DegreeValue
                    // before storing. The unit passed is the DegreeUnit() text, not the "°C"
                    // marker, so max and min are kept in the converted unit.
                    _allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(CommonMethod.DegreeValue(Math.Round(data.MainBoard.Temperature[i - lastIndex2],0)), CommonMethod.DegreeUnit());
                    UpdateMaxAndMinData(i, _allContentBar[i], CommonMethod.DegreeValue(Math.Round(data.MainBoard.Temperature[i - lastIndex2],0)), CommonMethod.DegreeUnit());
                }
                int lastIndex = lastIndex2 + data.MainBoard.Temperature.Length;
                // Only the first fan is read; an empty Fans array throws here and the fan row
                // stays unchanged.
                _allContentBar[lastIndex].CurrentLB.Content =  CommonMethod.IsDataExist(Math.Round(data.MainBoard.Fans[0].Speed,2)," RPM");
                UpdateMaxAndMinData(lastIndex, _allContentBar[lastIndex], Math.Round(data.MainBoard.Fans[0].Speed,2), " RPM");
            }
            catch (Exception ex)
            {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
            }
        }

		/// <summary>
		/// Three live RAM rows named for lookup by UpdateRamData.
		/// </summary>
		void CreateRamAllbar() {
			try { 
            for (int i = 0; i < 3; i++)
            {
                ExpandDetailComponent temp = new ExpandDetailComponent();
                switch (i)
                {
                    case 0:
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Frequency",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "Frequency";

							LanguageActionBucket.PushAction(temp, () => {
								temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Frequency",MainWindow.MycultureInfo);
							});
                        break;
                    case 1:
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Load",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "Load";

							LanguageActionBucket.PushAction(temp, () => {
								temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Load",MainWindow.MycultureInfo);
							});
                        break;
                    case 2:
							temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Voltage",MainWindow.MycultureInfo);
					temp.TitleLB.Name = "Voltage";

							LanguageActionBucket.PushAction(temp, () => {
								temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Voltage",MainWindow.MycultureInfo);
							});
                        break;
                }
                _allContentBar.Add(temp);
                MaxDetailPage.Children.Add(temp);
            }
            _maxValue = new double[_allContentBar.Count];
            _minValue = new double[_allContentBar.Count];
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}
		public void UpdateRamData(CAMV2.Data.HardwareStructure.MyComputer data) {
            try { 
            for (int i = 1; i < _allContentBar.Count; i++)
            {
                switch (_allContentBar[i].TitleLB.Name.ToString())
                {
                    case "Frequency":
                            // -1 is used when RAM is null or Frequency is empty, so the row is
                            // still formatted instead of throwing. A non-empty but non-numeric
                            // string still throws in double.Parse.
                            double frequency = data.RAM != null && !string.IsNullOrEmpty(data.RAM.Frequency) ? double.Parse(data.RAM.Frequency) : -1;
								_allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(frequency," MHz");
                            UpdateMaxAndMinData(i, _allContentBar[i], frequency, " MHz");
                        break;
                    case "Load":
							// A null RAM gives -1; otherwise the load is rounded to two places.
							double load = data.RAM!=null? 
								Math.Round (data.RAM.Load,2) : -1;
							_allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(load," %");
							UpdateMaxAndMinData(i, _allContentBar[i], load, " %");
                        break;
                    case "Voltage":
						double v = data.RAM!=null && data.RAM.RamSlot!=null? Math.Round (Convert.ToDouble(data.RAM.RamSlot[0].VDD),2) : -1;
						_allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(v," V");
                            UpdateMaxAndMinData(i, _allContentBar[i], v, " V");
                        break;
                }
            }
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
        }
        /// <summary>
        /// One live row per disk, labelled with the disk's own name.
        /// </summary>
        void CreateHddAllBar(CAMV2.Data.HardwareStructure.MyComputer data)
        {
			try { 
            for (int i = 0; i < data.HDDs.Length; i++)
            {
                ExpandDetailComponent temp = new ExpandDetailComponent();
                temp.TitleLB.Content = data.HDDs [i].Name;
                _allContentBar.Add(temp);
                MaxDetailPage.Children.Add(temp);
            }
            _maxValue = new double[_allContentBar.Count];
            _minValue = new double[_allContentBar.Count];
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}
		/// <summary>
		/// Disk k is drawn in row k + 1.
		/// </summary>
		public void UpdateHddData(CAMV2.Data.HardwareStructure.MyComputer data)
		{
			try { 
			int offset = 1;
			for (int i = offset;i< data.HDDs.Length + offset;i++)
			{
					// The loop ends at the first disk whose temperature is 0, so that disk and all
					// later ones keep their previous text. With readings 35, 0, 40, only the first
					// disk's row is updated.
					if(data.HDDs[i-offset].Temperature==0)
						break;
						_allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(CommonMethod.DegreeValue(data.HDDs[i-offset].Temperature),CommonMethod.DegreeUnit());
						UpdateMaxAndMinData(i, _allContentBar[i], data.HDDs[i-offset].Temperature, "°C");
			}
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}

		/// <summary>
		/// Two rows, upload then download, named for lookup in UpdateNetData.
		/// </summary>
		void CreateNetAllBar() {
			try { 
			for (int i = 0; i < 2; i++) {
				ExpandDetailComponent temp = new ExpandDetailComponent();
				switch (i) {
				case 0:
						temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Upload",MainWindow.MycultureInfo)+" "+ MainWindow.MyresourceManager.GetString ("Speed3",MainWindow.MycultureInfo);
						temp.TitleLB.Name = "UploadSpeed";
					LanguageActionBucket.PushAction(temp, () => {
						temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Upload",MainWindow.MycultureInfo)+" "+ MainWindow.MyresourceManager.GetString ("Speed3",MainWindow.MycultureInfo);
					});
					break;
				case 1:
						temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Download",MainWindow.MycultureInfo)+" "+ MainWindow.MyresourceManager.GetString ("Speed3",MainWindow.MycultureInfo);
						temp.TitleLB.Name = "DownloadSpeed";
						LanguageActionBucket.PushAction(temp, () => {
						temp.TitleLB.Content = MainWindow.MyresourceManager.GetString ("Download",MainWindow.MycultureInfo)+" "+ MainWindow.MyresourceManager.GetString ("Speed3",MainWindow.MycultureInfo);
					});
					break;
				}
				_allContentBar.Add(temp);
				MaxDetailPage.Children.Add(temp);
			}
			_maxValue = new double[_allContentBar.Count];
			_minValue = new double[_allContentBar.Count];
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}
		/// <summary>
		/// Upload and download values are appended to " KB/s" directly, without
		/// CommonMethod.IsDataExist, and are still tracked by UpdateMaxAndMinData.
		/// </summary>
		public void UpdateNetData(CAMV2.Data.HardwareStructure.MyComputer data) {
			try { 
				for (int i = 1;i < _allContentBar.Count;i++) {
					switch (_allContentBar[i].TitleLB.Name.ToString()) {
					case "UploadSpeed":
						_allContentBar[i].CurrentLB.Content =data.NetStatus.Upload+" KB/s" ;
						UpdateMaxAndMinData(i, _allContentBar[i], data.NetStatus.Upload, " KB/s");
						break;
					case "DownloadSpeed":
						_allContentBar[i].CurrentLB.Content =data.NetStatus.Download +" KB/s" ;
						UpdateMaxAndMinData(i, _allContentBar[i], data.NetStatus.Download, " KB/s");
						break;
					}
				 }
			} catch (Exception ex) {
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}
		}
		#endregion

		
		/// <summary>
		/// Collapses to the small page at the fixed minimum height.
		/// </summary>
		private void MaxComponentChangeBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			MaxFullPage.Visibility = Visibility.Hidden;
			MinFullPage.Visibility = Visibility.Visible;
			PopComponent.Height = _popUpComponentMinHeight;
		}

		/// <summary>
		/// Expands again using the height PopComponentHeight stored; it is 0 for a control built
		/// with the parameterless constructor.
		/// </summary>
		private void MinPage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			MinFullPage.Visibility = Visibility.Hidden;
			MaxFullPage.Visibility = Visibility.Visible;
			PopComponent.Height = _popUpComponentMaxHeight;
		}

		/// <summary>
		/// Replaces every data row's three labels with the ResetStats text and registers a language
		/// action that rewrites that text. It needs _maxValue and _minValue to be allocated and at
		/// least as long as the row list; otherwise it throws, is caught and stops.
		/// </summary>
		public void ResetMaxAndMinValue()
		{
			try
			{
			for(int i=1;i<_allContentBar.Count;i++)
			{
				_allContentBar[i].MaxLB.Content = MainWindow.MyresourceManager.GetString ("ResetStats",MainWindow.MycultureInfo);
					_allContentBar[i].MinLB.Content = MainWindow.MyresourceManager.GetString ("ResetStats",MainWindow.MycultureInfo);
					_allContentBar[i].CurrentLB.Content = MainWindow.MyresourceManager.GetString ("ResetStats",MainWindow.MycultureInfo);
					// Out-of-range sentinels, so the next reading replaces both. For example, 45
					// is above -100000 and below 100000, making it the new max and min regardless
					// of _isFirstBuild.
					_maxValue [i] = -100000;
				_minValue [i] = 100000;

				// The row is copied to a local so each action keeps its own row.
				var bar = _allContentBar[i];
				LanguageActionBucket.PushAction(bar, () => {
					bar.MaxLB.Content = MainWindow.MyresourceManager.GetString ("ResetStats",MainWindow.MycultureInfo);
					bar.MinLB.Content = MainWindow.MyresourceManager.GetString ("ResetStats",MainWindow.MycultureInfo);
					bar.CurrentLB.Content = MainWindow.MyresourceManager.GetString ("ResetStats",MainWindow.MycultureInfo);
				});

			}
			}
			catch (Exception ex)
			{
				GlobalMessageQueue.PostMessage (ex.StackTrace, MessageType.Error);
			}

		}

		#endregion

    }

}
