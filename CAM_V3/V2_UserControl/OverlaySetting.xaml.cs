/*
 * Lets the user edit the overlay settings and keeps one shared settings object,
 * Core.CAMRemoteObject.OverlaySettings, in step with the controls and with the JSON file
 * overlaySettingsV2.set. Load reads the file (first migrating overlaySettings.set if it still
 * exists) and fills the controls, and Save does the reverse: it copies every control value into
 * the shared object and serializes it. Each change handler redraws the scaled preview panel and
 * then calls DisableButton(IsChanged()), so the save button and cancel link are active only while
 * the controls differ from the shared object. Most handlers do nothing until IsLoaded is true, and
 * the custom-position handler also waits for _isFirstLoad to clear.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CAMV2.V2_UserControl;
using Newtonsoft.Json.Linq;

namespace CAMV2.V2_UserControl
{
	public partial class OverlaySetting
	{
		/// <summary>
		/// Font colour as last loaded or saved; btnCancel_Click puts it back on the swatch and
		/// preview after reloading.
		/// </summary>
		private SolidColorBrush _beforeSaveColors = new SolidColorBrush();
		/// <summary>
		/// Stays true until a Load call finishes without an exception, and txtCustomX_TextChanged
		/// returns at once while it is set, so the custom X/Y boxes are neither clamped nor used to
		/// place the preview during that first fill.
		/// </summary>
		private bool _isFirstLoad = true;

		public OverlaySetting()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Migrates the old file if present, then either fills the controls from
		/// overlaySettingsV2.set or, when that file is missing, writes one from the current
		/// controls. On any exception the controls are reset to defaults, the stack trace is posted
		/// and those defaults are saved.
		/// </summary>
		public void Load()
		{
			try
			{
				// LoadAndMigrate deletes the old file and calls Save, so by the next check the V2
				// file normally exists and is read in the normal way.
				if (System.IO.File.Exists("overlaySettings.set"))
					LoadAndMigrate();

				if (System.IO.File.Exists("overlaySettingsV2.set"))
				{
					bool needVersionUpgrade = false;
					// First pass only reads the version marker; a missing OverlayVersion or any
					// value other than 2 marks the file for upgrade.
					using (StreamReader reader = new StreamReader("overlaySettingsV2.set"))
					{
						Newtonsoft.Json.Linq.JObject json = Newtonsoft.Json.Linq.JObject.Parse(reader.ReadToEnd());
						if (json["OverlayVersion"] == null || json["OverlayVersion"].Value<int>() != 2)
							needVersionUpgrade = true;
					}


					// The file is opened a second time because the first reader has already been
					// read to the end.
					using (StreamReader reader = new StreamReader("overlaySettingsV2.set"))
					{
						Newtonsoft.Json.JsonSerializer deserializer = new Newtonsoft.Json.JsonSerializer();
						Data.Remoting.OverlaySetting setting = (Data.Remoting.OverlaySetting)deserializer.Deserialize(reader, typeof(Data.Remoting.OverlaySetting));

						// Upgrade turns Effects and Timer on, replaces the location with a
						// disabled custom location, and turns on font auto-scaling.
						if (needVersionUpgrade)
						{
							setting.DisplayItems.Effects = true;
							setting.DisplayItems.Timer = true;
							setting.OverlayLocation = new Data.Remoting.CustomOverlayLocation
							{
								Enable = false
							};
							setting.AutoScaleFont = true;
						}

						// From here on the deserialized object is the shared setting that Save and
						// IsChanged compare against.
						Core.CAMRemoteObject.OverlaySettings = setting;

						chkEnableOverlay.IsChecked = Core.CAMRemoteObject.OverlaySettings.Enabled;

						// Selects the list item whose text equals the stored family name; if no
						// item matches, the current selection is left as it is.
						for (int fontFamilyIndex = 0; fontFamilyIndex < cbFontFamily.Items.Count; fontFamilyIndex++)
						{
							if (((ListBoxItem)cbFontFamily.Items[fontFamilyIndex]).Content.ToString().Equals(Core.CAMRemoteObject.OverlaySettings.FontFamily))
							{
								cbFontFamily.SelectedIndex = fontFamilyIndex;
								break;
							}
						}

						// The stored colour is copied into a WPF brush channel by channel, for
						// example A=255, R=255, G=0, B=0 gives opaque red on the swatch.
						_beforeSaveColors = new SolidColorBrush(Color.FromArgb(Core.CAMRemoteObject.OverlaySettings.FontColor.A, Core.CAMRemoteObject.OverlaySettings.FontColor.R, Core.CAMRemoteObject.OverlaySettings.FontColor.G, Core.CAMRemoteObject.OverlaySettings.FontColor.B));
						brFontColor.Background = _beforeSaveColors;

						chkAutoScale.IsChecked = Core.CAMRemoteObject.OverlaySettings.AutoScaleFont;

						// Sizes 8, 12, 16 and 24 map to indices 1 to 4; any other stored size
						// leaves the combo box unchanged. Index 0 stands for auto-scaling, which
						// Save turns back into size 12.
						switch (Core.CAMRemoteObject.OverlaySettings.FontSize)
						{
							case 8: cbFontSize.SelectedIndex = 1; break;
							case 12: cbFontSize.SelectedIndex = 2; break;
							case 16: cbFontSize.SelectedIndex = 3; break;
							case 24: cbFontSize.SelectedIndex = 4; break;
						}

						// Auto-scaling wins over the fixed size, so a stored size of 16 with
						// AutoScaleFont true still shows index 0.
						if (Core.CAMRemoteObject.OverlaySettings.AutoScaleFont) cbFontSize.SelectedIndex = 0;

						txtCustomX.Text = Core.CAMRemoteObject.OverlaySettings.OverlayLocation.X.ToString();
						txtCustomY.Text = Core.CAMRemoteObject.OverlaySettings.OverlayLocation.Y.ToString();

						// An enabled custom location clears all four corner buttons and checks the
						// custom one; otherwise the stored corner is checked.
						if (Core.CAMRemoteObject.OverlaySettings.OverlayLocation.Enable)
						{
							rbLeftBottom.IsChecked = rbLeftTop.IsChecked = rbRightTop.IsChecked = rbRightBottom.IsChecked = false;
							rbCustomPosition.IsChecked = true;
						}
						else
						{
							switch (Core.CAMRemoteObject.OverlaySettings.DisplayPosition)
							{
								case Data.Remoting.OverlayPosition.LeftTop: rbLeftTop.IsChecked = true; break;
								case Data.Remoting.OverlayPosition.RightTop: rbRightTop.IsChecked = true; break;
								case Data.Remoting.OverlayPosition.LeftBottom: rbLeftBottom.IsChecked = true; break;
								case Data.Remoting.OverlayPosition.RightBottom: rbRightBottom.IsChecked = true; break;
							}
						}

						chkFPS.IsChecked = Core.CAMRemoteObject.OverlaySettings.DisplayItems.FPS;
						chkAvgFPS.IsChecked = Core.CAMRemoteObject.OverlaySettings.DisplayItems.DetailFPS;
						chkResolution.IsChecked = Core.CAMRemoteObject.OverlaySettings.DisplayItems.Resolution;
						chkEffects.IsChecked = Core.CAMRemoteObject.OverlaySettings.DisplayItems.Effects;
						chkGPU.IsChecked = Core.CAMRemoteObject.OverlaySettings.DisplayItems.GPU;
						chkCPU.IsChecked = Core.CAMRemoteObject.OverlaySettings.DisplayItems.CPU;
						chkMemoryUsage.IsChecked = Core.CAMRemoteObject.OverlaySettings.DisplayItems.MemoryUsage;
						chkTimer.IsChecked = Core.CAMRemoteObject.OverlaySettings.DisplayItems.Timer;

						// Index 0 of the first hotkey box means the shift variant and index 1 the
						// other, the same mapping Save and IsChanged use.
						cbHotKey_First.SelectedIndex = (Core.CAMRemoteObject.OverlaySettings.HotKeys.UseShift) ? 0 : 1;
						// Hotkeys are stored as virtual-key codes and shown as WPF key names, so
						// each one goes code to Key and then to text.
						txtOverlayToggle.Text = new KeyConverter().ConvertToString(KeyInterop.KeyFromVirtualKey((int)Core.CAMRemoteObject.OverlaySettings.HotKeys.Overlay));
						txtOverlayPosition.Text = new KeyConverter().ConvertToString(KeyInterop.KeyFromVirtualKey((int)Core.CAMRemoteObject.OverlaySettings.HotKeys.Position));
						txtFrameTime.Text = new KeyConverter().ConvertToString(KeyInterop.KeyFromVirtualKey((int)Core.CAMRemoteObject.OverlaySettings.HotKeys.FrameTime));
						txtFrameTimeTimeout.Text = Core.CAMRemoteObject.OverlaySettings.DefaultFrameTime_Timeout.ToString();
						// These calls redraw the preview from the freshly filled controls. They
						// run only if IsLoaded is already true, and custom positioning is skipped
						// while _isFirstLoad is still set.
						FPSRunner.OverlayEnable = Core.CAMRemoteObject.OverlaySettings.Enabled;
						rbLeftTop_Checked(rbLeftTop, null);
						ColorWindowsOk(System.Drawing.Color.FromArgb((int)Core.CAMRemoteObject.OverlaySettings.FontColor.A, (int)Core.CAMRemoteObject.OverlaySettings.FontColor.R, (int)Core.CAMRemoteObject.OverlaySettings.FontColor.G, (int)Core.CAMRemoteObject.OverlaySettings.FontColor.B));
						cbFontSize_SelectionChanged(this, null);
						cbFontFamily_SelectionChanged(this, null);
						chkFPS_Checked(this, null);
					}


					// Saving after an upgrade writes the forced values back to
					// overlaySettingsV2.set.
					if (needVersionUpgrade)
						Save();

				}
				else
				{

					// Without a V2 file the preview is placed and Save writes the controls'
					// current values as the first V2 file.
					rbLeftTop_Checked(rbLeftTop, null);

					Save();
				}

				// Reached only when no exception occurred; the catch block leaves _isFirstLoad as
				// it was.
				_isFirstLoad = false;
			}
			catch (Exception ex)
			{
				// Resets the controls to defaults first, so that the Save below writes those
				// defaults rather than the values that failed to load.
				ResetSettings_MouseLeftButtonDown(this, null);

				Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.error);
				Save();
			}
		}

		/// <summary>
		/// Reads the old-format file into the shared object and fills the controls much like Load.
		/// It forces the overlay on and sets the frame-time timeout text to -1, and it fills
		/// neither the custom location boxes nor the custom position button. It then deletes the
		/// old file and saves in the V2 format.
		/// </summary>
		private void LoadAndMigrate()
		{
			try
			{
				using (StreamReader reader = new StreamReader("overlaySettings.set"))
				{
					Newtonsoft.Json.JsonSerializer deserializer = new Newtonsoft.Json.JsonSerializer();
					Data.Remoting.OverlaySetting setting = (Data.Remoting.OverlaySetting)deserializer.Deserialize(reader, typeof(Data.Remoting.OverlaySetting));

					Core.CAMRemoteObject.OverlaySettings = setting;

					chkEnableOverlay.IsChecked = true;

					for (int fontFamilyIndex = 0; fontFamilyIndex < cbFontFamily.Items.Count; fontFamilyIndex++)
					{
						if (((ListBoxItem)cbFontFamily.Items[fontFamilyIndex]).Content.ToString().Equals(Core.CAMRemoteObject.OverlaySettings.FontFamily))
						{
							cbFontFamily.SelectedIndex = fontFamilyIndex;
							break;
						}
					}

					_beforeSaveColors = new SolidColorBrush(Color.FromArgb(Core.CAMRemoteObject.OverlaySettings.FontColor.A, Core.CAMRemoteObject.OverlaySettings.FontColor.R, Core.CAMRemoteObject.OverlaySettings.FontColor.G, Core.CAMRemoteObject.OverlaySettings.FontColor.B));
					brFontColor.Background = _beforeSaveColors;

					chkAutoScale.IsChecked = Core.CAMRemoteObject.OverlaySettings.AutoScaleFont;

					switch (Core.CAMRemoteObject.OverlaySettings.FontSize)
					{
						case 8: cbFontSize.SelectedIndex = 1; break;
						case 12: cbFontSize.SelectedIndex = 2; break;
						case 16: cbFontSize.SelectedIndex = 3; break;
						case 24: cbFontSize.SelectedIndex = 4; break;
					}

					// Only the four corner positions are applied, because the old format is read
					// without using a custom location.
					switch (Core.CAMRemoteObject.OverlaySettings.DisplayPosition)
					{
						case Data.Remoting.OverlayPosition.LeftTop: rbLeftTop.IsChecked = true; break;
						case Data.Remoting.OverlayPosition.RightTop: rbRightTop.IsChecked = true; break;
						case Data.Remoting.OverlayPosition.LeftBottom: rbLeftBottom.IsChecked = true; break;
						case Data.Remoting.OverlayPosition.RightBottom: rbRightBottom.IsChecked = true; break;
					}

					chkFPS.IsChecked = Core.CAMRemoteObject.OverlaySettings.DisplayItems.FPS;
					chkAvgFPS.IsChecked = Core.CAMRemoteObject.OverlaySettings.DisplayItems.DetailFPS;
					chkResolution.IsChecked = Core.CAMRemoteObject.OverlaySettings.DisplayItems.Resolution;
					chkEffects.IsChecked = Core.CAMRemoteObject.OverlaySettings.DisplayItems.Effects;
					chkGPU.IsChecked = Core.CAMRemoteObject.OverlaySettings.DisplayItems.GPU;
					chkCPU.IsChecked = Core.CAMRemoteObject.OverlaySettings.DisplayItems.CPU;
					chkMemoryUsage.IsChecked = Core.CAMRemoteObject.OverlaySettings.DisplayItems.MemoryUsage;
					chkTimer.IsChecked = Core.CAMRemoteObject.OverlaySettings.DisplayItems.Timer;

					cbHotKey_First.SelectedIndex = (Core.CAMRemoteObject.OverlaySettings.HotKeys.UseShift) ? 0 : 1;
					txtOverlayToggle.Text = new KeyConverter().ConvertToString(KeyInterop.KeyFromVirtualKey((int)Core.CAMRemoteObject.OverlaySettings.HotKeys.Overlay));
					txtOverlayPosition.Text = new KeyConverter().ConvertToString(KeyInterop.KeyFromVirtualKey((int)Core.CAMRemoteObject.OverlaySettings.HotKeys.Position));
					txtFrameTime.Text = new KeyConverter().ConvertToString(KeyInterop.KeyFromVirtualKey((int)Core.CAMRemoteObject.OverlaySettings.HotKeys.FrameTime));
					// The old format carries no frame-time timeout here, so -1 is written to the
					// box and Save stores it.
					txtFrameTimeTimeout.Text = "-1";
				}

				// The delete comes only after the controls are filled without error; if anything
				// above throws, the old file stays and migration runs again on the next Load.
				System.IO.File.Delete("overlaySettings.set"); //only once
				Save();
			}
			catch (Exception ex)
			{
				ResetSettings_MouseLeftButtonDown(this, null);
				Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.error);
				Save();
			}
		}

		/// <summary>
		/// Copies each control into the shared OverlaySettings object in place, then serializes the
		/// whole object to overlaySettingsV2.set. An exception is only posted; fields assigned
		/// before it stay changed in memory, and when it comes before the writer is opened the file
		/// is not rewritten.
		/// </summary>
		private void Save()
		{
			try
			{
				Core.CAMRemoteObject.OverlaySettings.FontFamily = ((ListBoxItem)cbFontFamily.SelectedValue).Content.ToString();
				// The swatch brush is turned back into a drawing colour channel by channel, and
				// _beforeSaveColors is refreshed so a later Cancel returns to this colour.
				Core.CAMRemoteObject.OverlaySettings.FontColor = System.Drawing.Color.FromArgb((int)((SolidColorBrush)brFontColor.Background).Color.A, (int)((SolidColorBrush)brFontColor.Background).Color.R, (int)((SolidColorBrush)brFontColor.Background).Color.G, (int)((SolidColorBrush)brFontColor.Background).Color.B);
				_beforeSaveColors = new SolidColorBrush(Color.FromArgb(Core.CAMRemoteObject.OverlaySettings.FontColor.A, Core.CAMRemoteObject.OverlaySettings.FontColor.R, Core.CAMRemoteObject.OverlaySettings.FontColor.G, Core.CAMRemoteObject.OverlaySettings.FontColor.B));
				Core.CAMRemoteObject.OverlaySettings.Enabled = chkEnableOverlay.IsChecked.Value;


				// FontSize and AutoScaleFont are both set from the size index; index 0 stores 12
				// with auto-scaling on, and indices 1 to 4 store 8, 12, 16 or 24 with it off.
				switch (cbFontSize.SelectedIndex)
				{
					case 0: Core.CAMRemoteObject.OverlaySettings.FontSize = 12; Core.CAMRemoteObject.OverlaySettings.AutoScaleFont = true; break;
					case 1: Core.CAMRemoteObject.OverlaySettings.FontSize = 8; Core.CAMRemoteObject.OverlaySettings.AutoScaleFont = false; break;
					case 2: Core.CAMRemoteObject.OverlaySettings.FontSize = 12; Core.CAMRemoteObject.OverlaySettings.AutoScaleFont = false; break;
					case 3: Core.CAMRemoteObject.OverlaySettings.FontSize = 16; Core.CAMRemoteObject.OverlaySettings.AutoScaleFont = false; break;
					case 4: Core.CAMRemoteObject.OverlaySettings.FontSize = 24; Core.CAMRemoteObject.OverlaySettings.AutoScaleFont = false; break;
				}

				// When the custom button is the checked one, none of these match, so
				// DisplayPosition keeps its previous corner.
				if (rbLeftTop.IsChecked.Value) Core.CAMRemoteObject.OverlaySettings.DisplayPosition = Data.Remoting.OverlayPosition.LeftTop;
				if (rbRightTop.IsChecked.Value) Core.CAMRemoteObject.OverlaySettings.DisplayPosition = Data.Remoting.OverlayPosition.RightTop;
				if (rbLeftBottom.IsChecked.Value) Core.CAMRemoteObject.OverlaySettings.DisplayPosition = Data.Remoting.OverlayPosition.LeftBottom;
				if (rbRightBottom.IsChecked.Value) Core.CAMRemoteObject.OverlaySettings.DisplayPosition = Data.Remoting.OverlayPosition.RightBottom;

				// The custom flag is stored separately, so the last corner and the custom location
				// are both kept.
				if (rbCustomPosition.IsChecked.Value) Core.CAMRemoteObject.OverlaySettings.OverlayLocation.Enable = true;
				else Core.CAMRemoteObject.OverlaySettings.OverlayLocation.Enable = false;

				// Non-numeric text here throws, and the catch block then skips writing the file.
				Core.CAMRemoteObject.OverlaySettings.OverlayLocation.X = int.Parse(txtCustomX.Text);
				Core.CAMRemoteObject.OverlaySettings.OverlayLocation.Y = int.Parse(txtCustomY.Text);

				Core.CAMRemoteObject.OverlaySettings.DisplayItems.FPS = chkFPS.IsChecked.Value;
				Core.CAMRemoteObject.OverlaySettings.DisplayItems.DetailFPS = chkAvgFPS.IsChecked.Value;
				Core.CAMRemoteObject.OverlaySettings.DisplayItems.Resolution = chkResolution.IsChecked.Value;
				Core.CAMRemoteObject.OverlaySettings.DisplayItems.Effects = chkEffects.IsChecked.Value;
				Core.CAMRemoteObject.OverlaySettings.DisplayItems.GPU = chkGPU.IsChecked.Value;
				Core.CAMRemoteObject.OverlaySettings.DisplayItems.CPU = chkCPU.IsChecked.Value;
				Core.CAMRemoteObject.OverlaySettings.DisplayItems.MemoryUsage = chkMemoryUsage.IsChecked.Value;
				Core.CAMRemoteObject.OverlaySettings.DisplayItems.Timer = chkTimer.IsChecked.Value;

				Core.CAMRemoteObject.OverlaySettings.HotKeys.UseShift = (cbHotKey_First.SelectedIndex == 0) ? true : false;
				// Reverses the Load mapping: key name to WPF Key, then to a virtual-key code cast
				// to the Forms key type.
				Core.CAMRemoteObject.OverlaySettings.HotKeys.Overlay = (System.Windows.Forms.Keys)KeyInterop.VirtualKeyFromKey((Key)new KeyConverter().ConvertFromString(txtOverlayToggle.Text));
				Core.CAMRemoteObject.OverlaySettings.HotKeys.Position = (System.Windows.Forms.Keys)KeyInterop.VirtualKeyFromKey((Key)new KeyConverter().ConvertFromString(txtOverlayPosition.Text));
				Core.CAMRemoteObject.OverlaySettings.HotKeys.FrameTime = (System.Windows.Forms.Keys)KeyInterop.VirtualKeyFromKey((Key)new KeyConverter().ConvertFromString(txtFrameTime.Text));
				Core.CAMRemoteObject.OverlaySettings.DefaultFrameTime_Timeout = int.Parse(txtFrameTimeTimeout.Text);
				FPSRunner.OverlayEnable = Core.CAMRemoteObject.OverlaySettings.Enabled;

				// StreamWriter overwrites the file, or creates it when it does not exist.
				using (System.IO.StreamWriter writer = new System.IO.StreamWriter("overlaySettingsV2.set"))
				{
					Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
					serializer.Serialize(writer, Core.CAMRemoteObject.OverlaySettings);
				}

				// Right after a successful save IsChanged should find no difference, so this
				// normally leaves the buttons inactive.
				DisableButton(IsChanged());
			}
			catch (Exception ex)
			{
				Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.error);
			}
		}

		/// <summary>
		/// True enables the update panel, gives the save button its enabled style and shows cancel;
		/// false does the opposite and hides cancel without collapsing it.
		/// </summary>
		private void DisableButton(bool isEnable)
		{
			updatePanel.IsEnabled = isEnable;
			btnSave.Style = (isEnable) ? (Style)Resources["EnableButton"] : (Style)Resources["DisableButton"];
			btnCancel.Visibility = (isEnable) ? Visibility.Visible : Visibility.Hidden;
		}

		/// <summary>
		/// Returns true at the first control that differs from the shared settings object. It
		/// returns false when nothing differs and also when a comparison throws, for example on
		/// non-numeric X/Y or timeout text.
		/// </summary>
		private bool IsChanged()
		{
			try
			{
				// Compares the stored string with the item's Content object, so this matches only
				// while the items hold string content.
				if (!Core.CAMRemoteObject.OverlaySettings.FontFamily.Equals(((ListBoxItem)cbFontFamily.SelectedValue).Content)) return true;
				if (Core.CAMRemoteObject.OverlaySettings.FontColor.ToArgb() != System.Drawing.Color.FromArgb((int)((SolidColorBrush)brFontColor.Background).Color.A, (int)((SolidColorBrush)brFontColor.Background).Color.R, (int)((SolidColorBrush)brFontColor.Background).Color.G, (int)((SolidColorBrush)brFontColor.Background).Color.B).ToArgb()) return true;
				if (Core.CAMRemoteObject.OverlaySettings.AutoScaleFont != chkAutoScale.IsChecked.Value) return true;
				if (Core.CAMRemoteObject.OverlaySettings.Enabled != chkEnableOverlay.IsChecked.Value) return true;
				// Index 0 checks only that auto-scaling is on, because Save stores size 12 for it;
				// indices 1 to 4 compare the fixed size.
				switch (cbFontSize.SelectedIndex)
				{
					case 0:
						if (!Core.CAMRemoteObject.OverlaySettings.AutoScaleFont) return true;
						break;
					case 1:
						if (Core.CAMRemoteObject.OverlaySettings.FontSize != 8) return true;
						break;
					case 2:
						if (Core.CAMRemoteObject.OverlaySettings.FontSize != 12) return true;
						break;
					case 3:
						if (Core.CAMRemoteObject.OverlaySettings.FontSize != 16) return true;
						break;
					case 4:
						if (Core.CAMRemoteObject.OverlaySettings.FontSize != 24) return true;
						break;
				}

				// Only the checked corner is compared; when custom is checked the corner tests are
				// skipped and the custom flag check below applies.
				if (rbLeftTop.IsChecked.Value) { if (Core.CAMRemoteObject.OverlaySettings.DisplayPosition != Data.Remoting.OverlayPosition.LeftTop) return true; }
				if (rbRightTop.IsChecked.Value) { if (Core.CAMRemoteObject.OverlaySettings.DisplayPosition != Data.Remoting.OverlayPosition.RightTop) return true; }
				if (rbLeftBottom.IsChecked.Value) { if (Core.CAMRemoteObject.OverlaySettings.DisplayPosition != Data.Remoting.OverlayPosition.LeftBottom) return true; }
				if (rbRightBottom.IsChecked.Value) { if (Core.CAMRemoteObject.OverlaySettings.DisplayPosition != Data.Remoting.OverlayPosition.RightBottom) return true; }

				if (Core.CAMRemoteObject.OverlaySettings.OverlayLocation.Enable != rbCustomPosition.IsChecked.Value) return true;
				if (Core.CAMRemoteObject.OverlaySettings.OverlayLocation.X != int.Parse(txtCustomX.Text)) return true;
				if (Core.CAMRemoteObject.OverlaySettings.OverlayLocation.Y != int.Parse(txtCustomY.Text)) return true;

				if (Core.CAMRemoteObject.OverlaySettings.DisplayItems.FPS != chkFPS.IsChecked.Value ||
						Core.CAMRemoteObject.OverlaySettings.DisplayItems.DetailFPS != chkAvgFPS.IsChecked.Value ||
						Core.CAMRemoteObject.OverlaySettings.DisplayItems.Resolution != chkResolution.IsChecked.Value ||
						Core.CAMRemoteObject.OverlaySettings.DisplayItems.Effects != chkEffects.IsChecked.Value ||
						Core.CAMRemoteObject.OverlaySettings.DisplayItems.GPU != chkGPU.IsChecked.Value ||
						Core.CAMRemoteObject.OverlaySettings.DisplayItems.CPU != chkCPU.IsChecked.Value ||
						Core.CAMRemoteObject.OverlaySettings.DisplayItems.Timer != chkTimer.IsChecked.Value ||
						Core.CAMRemoteObject.OverlaySettings.DisplayItems.MemoryUsage != chkMemoryUsage.IsChecked.Value) return true;

				// Recomputes the shift index from the stored flag with the same 0/1 mapping Load
				// uses.
				int overlay_first = (Core.CAMRemoteObject.OverlaySettings.HotKeys.UseShift) ? 0 : 1;
				if (overlay_first != cbHotKey_First.SelectedIndex) return true;
				if ((int)Core.CAMRemoteObject.OverlaySettings.HotKeys.Overlay != KeyInterop.VirtualKeyFromKey((Key)new KeyConverter().ConvertFromString(txtOverlayToggle.Text))) return true;
				if ((int)Core.CAMRemoteObject.OverlaySettings.HotKeys.Position != KeyInterop.VirtualKeyFromKey((Key)new KeyConverter().ConvertFromString(txtOverlayPosition.Text))) return true;
				if ((int)Core.CAMRemoteObject.OverlaySettings.HotKeys.FrameTime != KeyInterop.VirtualKeyFromKey((Key)new KeyConverter().ConvertFromString(txtFrameTime.Text))) return true;
				if (Core.CAMRemoteObject.OverlaySettings.DefaultFrameTime_Timeout != int.Parse(txtFrameTimeTimeout.Text)) return true;
			}
			catch (Exception ex)
			{
				Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.error);
			}

			return false;
		}

		/// <summary>
		/// DisableButton(false) runs after Save even when Save posted an error, so the buttons go
		/// inactive either way.
		/// </summary>
		private void btnSave_Click(object sender, RoutedEventArgs e)
		{
			Save();
			DisableButton(false);
		}

		/// <summary>
		/// Shows the effects checkbox only for one GPU type string, then loads the settings and
		/// reapplies colour, font, size, shown items and position to the preview. These later calls
		/// run after Load has cleared _isFirstLoad, so a custom position is placed here.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				if (V2_Class.ContextGlobalHelper.GPUType == "NVIDIA")
					chkEffects.Visibility = Visibility.Visible;
				else
					chkEffects.Visibility = Visibility.Hidden;

				// Falls back to a name lookup in case the generated field is still null when the
				// control loads.
				if (pnlOverlayPreview == null)
					pnlOverlayPreview = this.FindName("pnlOverlayPreview") as StackPanel;

				// Load may throw inside its own catch, which resets and saves; an exception
				// escaping this method is only posted.
				Load();
				SetPreviewTextColor((SolidColorBrush)brFontColor.Background);
				cbFontFamily_SelectionChanged(cbFontFamily, null);
				cbFontSize_SelectionChanged(cbFontSize, null);
				chkFPS_Checked(chkFPS, null);
				rbLeftTop_Checked(null, null);
			}
			catch (Exception ex) { Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.error); }
		}

		/// <summary>
		/// Queues ToggleColorEditor on the dispatcher and does nothing before the control is
		/// loaded; ToggleColorEditor calls this with null arguments to reopen the editor.
		/// </summary>
		private async void brFontColor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (this.IsLoaded) await this.Dispatcher.BeginInvoke(new Action(ToggleColorEditor));
		}

		/// <summary>
		/// Applies a colour given as a drawing colour to the swatch and every preview text, then
		/// recomputes the change state; Load calls it with the stored colour.
		/// </summary>
		public void ColorWindowsOk(System.Drawing.Color colorSample)
		{
			try
			{
				SolidColorBrush aSolidColor = new SolidColorBrush(Color.FromArgb(colorSample.A, colorSample.R, colorSample.G, colorSample.B));
				SetPreviewTextColor(aSolidColor);
				DisableButton(IsChanged());
			}
			catch (Exception ex) { Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.error); }
		}

		/// <summary>
		/// Walks the preview recursively, setting the foreground of each TextBlock and descending
		/// into each nested StackPanel; other child types are skipped.
		/// </summary>
		void SetAllPreviewTextColor(StackPanel parent, SolidColorBrush color)
		{
			try
			{
				foreach (object objText in parent.Children)
				{
					if (objText is TextBlock) ((TextBlock)objText).Foreground = color;
					if (objText is StackPanel) SetAllPreviewTextColor((StackPanel)objText, color);
				}
			}
			catch (Exception ex) { Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.error); }
		}

		/// <summary>
		/// The swatch background and the preview text are kept the same colour, and Save and
		/// IsChanged later read the colour back from the swatch.
		/// </summary>
		void SetPreviewTextColor(SolidColorBrush setColors)
		{
			try
			{
				brFontColor.Background = setColors;
				SetAllPreviewTextColor(pnlOverlayPreview, setColors);
			}
			catch (Exception ex) { Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.error); Core.XMLRecord.ErrorXMLProcess.ExceptionForClient(ex); }

		}

		/// <summary>
		/// Handles the position buttons and is also called directly whenever the preview size
		/// changes. Corners place the preview by its top-left margin inside an area 504 wide and
		/// 360 high that starts 94 from the top, using the scaled size of the panel.
		/// </summary>
		private void rbLeftTop_Checked(object sender, RoutedEventArgs e)
		{
			try
			{
				if (!this.IsLoaded) return;
				if (rbLeftTop.IsChecked.Value)
				{
					// Top-left uses a fixed margin of 94 from the top, the same offset the custom
					// formula adds.
					if (pnlOverlayPreview != null) pnlOverlayPreview.Margin = new Thickness(0, 94, 0, 0);
				}
				else if (rbLeftBottom != null && rbLeftBottom.IsChecked.Value)
				{
					// Bottom margin subtracts the scaled height, for example 360 - 160 × 0.5 = 280
					// for a panel 160 high at scale 0.5.
					if (pnlOverlayPreview != null) pnlOverlayPreview.Margin = new Thickness(0, 360 - pnlOverlayPreview.ActualHeight * ((ScaleTransform)pnlOverlayPreview.LayoutTransform).ScaleY, 0, 0);
				}
				else if (rbRightTop != null && rbRightTop.IsChecked.Value)
				{
					// Right margin subtracts the scaled width, for example 504 - 200 × 0.5 = 404
					// for a panel 200 wide at scale 0.5.
					if (pnlOverlayPreview != null) pnlOverlayPreview.Margin = new Thickness(504 - pnlOverlayPreview.ActualWidth * ((ScaleTransform)pnlOverlayPreview.LayoutTransform).ScaleX, 94, 0, 0);
				}
				else if (rbRightBottom != null && rbRightBottom.IsChecked.Value)
				{
					if (pnlOverlayPreview != null) pnlOverlayPreview.Margin = new Thickness(504 - pnlOverlayPreview.ActualWidth * ((ScaleTransform)pnlOverlayPreview.LayoutTransform).ScaleX, 360 - pnlOverlayPreview.ActualHeight * ((ScaleTransform)pnlOverlayPreview.LayoutTransform).ScaleY, 0, 0);
				}
				else if (rbCustomPosition != null && rbCustomPosition.IsChecked.Value)
				{
					// The same text-changed handler serves both boxes and tells them apart by the
					// sender's name; each call applies both X and Y.
					txtCustomX_TextChanged(txtCustomX, null);
					txtCustomX_TextChanged(txtCustomY, null);
				}

				DisableButton(IsChanged());
			}
			catch (Exception ex) { Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.error); }
		}

		/// <summary>
		/// Recursively sets a new FontFamily built from the given name on every TextBlock in the
		/// preview and its nested StackPanels.
		/// </summary>
		void SetAllPreviewFont(StackPanel parent, string fontName)
		{
			try
			{
				foreach (object objText in parent.Children)
				{
					if (objText is TextBlock) ((TextBlock)objText).FontFamily = new FontFamily(fontName);
					if (objText is StackPanel) SetAllPreviewFont((StackPanel)objText, fontName);
				}
			}
			catch (Exception ex) { Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.error); }
		}

		/// <summary>
		/// A new font changes the preview's size, so the custom position is recomputed after the
		/// font is applied.
		/// </summary>
		private void cbFontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{

			try
			{
				if (!this.IsLoaded) return;
				if (pnlOverlayPreview != null && cbFontFamily.SelectedValue != null)
				{
					SetAllPreviewFont(pnlOverlayPreview, ((ListBoxItem)cbFontFamily.SelectedValue).Content.ToString());
					txtCustomX_TextChanged(txtCustomX, null);
					txtCustomX_TextChanged(txtCustomY, null);
				}
				DisableButton(IsChanged());
			}
			catch (Exception ex) { Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.error); }
		}


		/// <summary>
		/// Scales the whole preview to match the chosen size, then repositions it for both custom
		/// and corner placement.
		/// </summary>
		private void cbFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				if (!this.IsLoaded) return;
				if (pnlOverlayPreview != null)
				{
					ScaleTransform previewScaling = (ScaleTransform)pnlOverlayPreview.LayoutTransform;
					// Index 0 (auto) and index 2 both use 0.5; indices 1, 3 and 4 use 0.4, 0.6 and
					// 0.7.
					switch (cbFontSize.SelectedIndex)
					{
						case 0: previewScaling.ScaleY = previewScaling.ScaleX = 0.5; break;
						case 1: previewScaling.ScaleY = previewScaling.ScaleX = 0.4; break;
						case 2: previewScaling.ScaleY = previewScaling.ScaleX = 0.5; break;
						case 3: previewScaling.ScaleY = previewScaling.ScaleX = 0.6; break;
						case 4: previewScaling.ScaleY = previewScaling.ScaleX = 0.7; break;
					}
					// Forces layout so ActualWidth and ActualHeight reflect the new content before
					// the margins are computed from them.
					pnlOverlayPreview.UpdateLayout();
					txtCustomX_TextChanged(txtCustomX, null);
					txtCustomX_TextChanged(txtCustomY, null);
					rbLeftTop_Checked(this, null);
				}
				DisableButton(IsChanged());
			}
			catch (Exception ex) { Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.error); }
		}

		/// <summary>
		/// Shows or hides each preview row from its checkbox, then forces layout and repositions,
		/// because collapsed rows shrink the preview.
		/// </summary>
		private void chkFPS_Checked(object sender, RoutedEventArgs e)
		{
			try
			{
				if (!this.IsLoaded) return;
				// Collapsed rather than Hidden removes the row from layout, so the panel's
				// measured size really changes.
				pnlFPS.Visibility = (chkFPS.IsChecked.Value) ? Visibility.Visible : Visibility.Collapsed;
				pnlDetailFPS.Visibility = (chkAvgFPS.IsChecked.Value) ? Visibility.Visible : Visibility.Collapsed;
				pnlResolution.Visibility = (chkResolution.IsChecked.Value) ? Visibility.Visible : Visibility.Collapsed;
				pnlEffect.Visibility = (chkEffects.IsChecked.Value) ? Visibility.Visible : Visibility.Collapsed;
				pnlGPU.Visibility = (chkGPU.IsChecked.Value) ? Visibility.Visible : Visibility.Collapsed;
				pnlTimer.Visibility = (chkTimer.IsChecked.Value) ? Visibility.Visible : Visibility.Collapsed;
				pnlCPU.Visibility = (chkCPU.IsChecked.Value) ? Visibility.Visible : Visibility.Collapsed;
				pnlRAM.Visibility = (chkMemoryUsage.IsChecked.Value) ? Visibility.Visible : Visibility.Collapsed;
				pnlOverlayPreview.UpdateLayout();
				txtCustomX_TextChanged(txtCustomX, null);
				txtCustomX_TextChanged(txtCustomY, null);
				rbLeftTop_Checked(this, null);
				DisableButton(IsChanged());
			}
			catch (Exception ex) { Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.error); }
		}

		/// <summary>
		/// Disables the whole settings area while the overlay checkbox is off.
		/// </summary>
		private void chkEnableOverlay_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (!this.IsLoaded) return;
				// The cast assumes the checkbox value is never null.
				root.IsEnabled = (bool)chkEnableOverlay.IsChecked;
				DisableButton(IsChanged());
			}
			catch (Exception ex) { Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.error); }
		}

		/// <summary>
		/// Reloads from the file, which discards unsaved edits, then restores the saved colour and
		/// preview rows and deactivates the buttons.
		/// </summary>
		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				Load();
				SetPreviewTextColor(_beforeSaveColors);
				chkFPS_Checked(null, null);
				DisableButton(false);
			}
			catch (Exception ex) { Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.error); }
		}

		/// <summary>
		/// Fills labels from the resource manager for the current culture; a few labels add fixed
		/// text around the looked-up word.
		/// </summary>
		public void ChangeLanguage()
		{
			SmallItem.Content = MainWindow.MyresourceManager.GetString("Small", MainWindow.MycultureInfo);
			MediumItem.Content = MainWindow.MyresourceManager.GetString("Medium", MainWindow.MycultureInfo);
			LargeItem.Content = MainWindow.MyresourceManager.GetString("Large", MainWindow.MycultureInfo);
			XLargeItem.Content = MainWindow.MyresourceManager.GetString("XLarge", MainWindow.MycultureInfo);
			ResetSettings.Content = MainWindow.MyresourceManager.GetString("Reset", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("SETTINGS", MainWindow.MycultureInfo);
			OverlaySettingText.Text = "FPS Overlay " + MainWindow.MyresourceManager.GetString("Settings2", MainWindow.MycultureInfo);

			// For de-DE the fixed overlay label comes before the translated "Enable" word; for
			// every other culture it comes after.
			if (MainWindow.MycultureInfo.Name == "de-DE")
				chkEnableOverlay.Content = "CAM Overlay " + MainWindow.MyresourceManager.GetString("Enable", MainWindow.MycultureInfo);
			else
				chkEnableOverlay.Content = MainWindow.MyresourceManager.GetString("Enable", MainWindow.MycultureInfo) + " CAM Overlay";

			DisplayInfoText.Content = MainWindow.MyresourceManager.GetString("DisplayTheFollowInformations", MainWindow.MycultureInfo) + ":";
			FontFamilyText.Content = MainWindow.MyresourceManager.GetString("FontFamily", MainWindow.MycultureInfo) + ":";
			FontColorText.Content = MainWindow.MyresourceManager.GetString("FontColor", MainWindow.MycultureInfo) + ":";
			FontSizeText.Content = MainWindow.MyresourceManager.GetString("FontSize", MainWindow.MycultureInfo) + ":";
			chkAutoScale.Content = MainWindow.MyresourceManager.GetString("ScaleFontWithResolution", MainWindow.MycultureInfo);
			PositionText.Content = "Overlay " + MainWindow.MyresourceManager.GetString("Position", MainWindow.MycultureInfo) + ":";
			rbLeftTop.Content = MainWindow.MyresourceManager.GetString("TopLeft", MainWindow.MycultureInfo);
			rbRightTop.Content = MainWindow.MyresourceManager.GetString("TopRight", MainWindow.MycultureInfo);
			rbLeftBottom.Content = MainWindow.MyresourceManager.GetString("BottomLeft", MainWindow.MycultureInfo);
			rbRightBottom.Content = MainWindow.MyresourceManager.GetString("BottomRight", MainWindow.MycultureInfo);
			btnSave.Content = MainWindow.MyresourceManager.GetString("SaveChanges", MainWindow.MycultureInfo);
			btnCancel.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);
			chkResolution.Content = MainWindow.MyresourceManager.GetString("Resolution", MainWindow.MycultureInfo);
			chkEffects.Content = MainWindow.MyresourceManager.GetString("Effects", MainWindow.MycultureInfo);
			chkMemoryUsage.Content = MainWindow.MyresourceManager.GetString("Memory", MainWindow.MycultureInfo);
			HotKeySetting.Content = MainWindow.MyresourceManager.GetString("HotKey", MainWindow.MycultureInfo);
			OverlyToggleLB.Text = MainWindow.MyresourceManager.GetString("OverlayToggle", MainWindow.MycultureInfo);
			MoveLB.Text = MainWindow.MyresourceManager.GetString("MovePosition", MainWindow.MycultureInfo);
			chkTimer.Content = MainWindow.MyresourceManager.GetString("Time", MainWindow.MycultureInfo);
			chkAvgFPS.Content = MainWindow.MyresourceManager.GetString("Avg", MainWindow.MycultureInfo) + "FPS";
			rbCustomPosition.Content = MainWindow.MyresourceManager.GetString("CUSTOM2", MainWindow.MycultureInfo);

		}

		/// <summary>
		/// Sets controls to default values without writing them; the final IsChanged call enables
		/// the save button if these differ from the stored settings. The frame-time key and its
		/// timeout are not touched.
		/// </summary>
		private void ResetSettings_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			chkEnableOverlay.IsChecked = true;
			// Index 1 is the default family item, whatever its text is.
			cbFontFamily.SelectedIndex = 1;
			chkAutoScale.IsChecked = true;
			cbFontSize.SelectedIndex = 0;
			rbCustomPosition.IsChecked = false;
			rbLeftTop.IsChecked = true;
			chkFPS.IsChecked = true;
			chkAvgFPS.IsChecked = true;
			chkResolution.IsChecked = false;
			chkEffects.IsChecked = true;
			chkGPU.IsChecked = true;
			chkCPU.IsChecked = true;
			chkMemoryUsage.IsChecked = false;
			chkTimer.IsChecked = true;
			SetPreviewTextColor(new SolidColorBrush(Colors.White));
			txtOverlayPosition.Text = "T";
			txtOverlayToggle.Text = "O";
			cbHotKey_First.SelectedIndex = 0;
			chkAutoScale.IsChecked = true;
			chkFPS_Checked(null, null);
			rbLeftTop_Checked(null, null);

			DisableButton(IsChanged());
		}

		/// <summary>
		/// Shared by the toggle and position hotkey boxes; replaces the box text with the pressed
		/// key's name for letters, top-row digits, numpad digits, F1 to F12 and a few navigation
		/// keys.
		/// </summary>
		private void txtOverlayToggle_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				string keyString = new KeyConverter().ConvertToString(e.Key);
				// A key whose name already sits in either box is ignored, so the two hotkeys
				// cannot be set to the same key.
				if (keyString != txtOverlayToggle.Text && keyString != txtOverlayPosition.Text)
				{
					if (e.Key >= Key.A && e.Key <= Key.Z)
					{
						((TextBox)sender).Text = new KeyConverter().ConvertToString(e.Key);
					}
					else if (e.Key >= Key.D0 && e.Key <= Key.D9)
					{
						((TextBox)sender).Text = new KeyConverter().ConvertToString(e.Key);
					}
					else if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
					{
						((TextBox)sender).Text = new KeyConverter().ConvertToString(e.Key);
					}
					else if (e.Key >= Key.F1 && e.Key <= Key.F12)
					{
						((TextBox)sender).Text = new KeyConverter().ConvertToString(e.Key);
					}
					else if (e.Key == Key.Home || e.Key == Key.End || e.Key == Key.Delete || e.Key == Key.Back || e.Key == Key.PageDown || e.Key == Key.PageUp || e.Key == Key.Insert || e.Key == Key.Scroll)
					{
						((TextBox)sender).Text = new KeyConverter().ConvertToString(e.Key);
					}
				}
				// Every non-modifier key is marked handled so the TextBox never types it itself,
				// while shift, alt and ctrl still pass through.
				if (e.Key != Key.LeftShift && e.Key != Key.RightShift && e.Key != Key.LeftAlt && e.Key != Key.RightAlt && e.Key != Key.LeftCtrl && e.Key != Key.RightCtrl)
				{
					e.Handled = true;
				}
				DisableButton(IsChanged());
			}
			catch (Exception ex) { Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.error); }
		}

		private void cbHotKey_First_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				if (!this.IsLoaded) return;
				DisableButton(IsChanged());
			}
			catch (Exception ex) { Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.error); }
		}

		/// <summary>
		/// Same key capture as the hotkey handler above but for the frame-time box, without the
		/// duplicate check against the other boxes.
		/// </summary>
		private void txtFrametime_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.Key >= Key.A && e.Key <= Key.Z) { ((TextBox)sender).Text = new KeyConverter().ConvertToString(e.Key); }
				if (e.Key >= Key.D0 && e.Key <= Key.D9) { ((TextBox)sender).Text = new KeyConverter().ConvertToString(e.Key); }
				if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) { ((TextBox)sender).Text = new KeyConverter().ConvertToString(e.Key); }
				else if (e.Key >= Key.F1 && e.Key <= Key.F12) { ((TextBox)sender).Text = new KeyConverter().ConvertToString(e.Key); }
				else if (e.Key == Key.Home || e.Key == Key.End || e.Key == Key.Delete || e.Key == Key.Back || e.Key == Key.PageDown || e.Key == Key.PageUp || e.Key == Key.Insert || e.Key == Key.Scroll) { ((TextBox)sender).Text = new KeyConverter().ConvertToString(e.Key); }
				if (e.Key != Key.LeftShift && e.Key != Key.RightShift && e.Key != Key.LeftAlt && e.Key != Key.RightAlt && e.Key != Key.LeftCtrl && e.Key != Key.RightCtrl) e.Handled = true;
				DisableButton(IsChanged());
			}
			catch (Exception ex) { Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.error); }
		}

		/// <summary>
		/// Only validates the timeout text; when it does not parse as an int the user is told and
		/// the box is set to -1.
		/// </summary>
		private void txtFrameTimeTimeout_LostFocus(object sender, RoutedEventArgs e)
		{
			try
			{
				int text = int.Parse(txtFrameTimeTimeout.Text);
			}
			catch (Exception ex)
			{
				MessageBox.Show("wrong format, must be number");
				txtFrameTimeTimeout.Text = "-1";
				Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.error);
			}
		}

		/// <summary>
		/// Keeps a custom X or Y box between 0 and 100 with no leading zeros, then places the
		/// preview at that percentage of the free space. Writing to Text raises this handler again,
		/// which then validates the new text. Text that does not parse, including an empty box,
		/// ends up as 0.
		/// </summary>
		private void txtCustomX_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (_isFirstLoad) return;
			TextBox target = (TextBox)sender;
			try
			{
				int tmp = int.Parse(target.Text);
				// Values of 0 or less become "0" and values over 100 become "100", so "-5" becomes
				// "0" and "250" becomes "100".
				if (tmp <= 0) { target.Text = "0"; }
				else if (tmp > 100) { target.Text = "100"; }

				// Strips leading zeros, so "007" becomes "7"; all-zero text such as "00" has
				// already become "0" above and is skipped by the length check.
				if (target.Text.Length > 1 && target.Text[0].ToString() == "0")
				{
					int length = target.Text.Length;

					string tmpStr = target.Text;
					for (int i = 0; i < length; i++)
					{
						if (tmpStr[i].ToString() != "0")
							break;

						if (tmpStr[i].ToString() == "0")
						{
							tmpStr = tmpStr.Remove(0, 1);
							length--;
							// Stepping back with i after each removal makes the next pass look at
							// index 0 again.
							i--;
						}
					}
					if (target.Name == "txtCustomX")
						txtCustomX.Text = tmpStr;
					else
						txtCustomY.Text = tmpStr;
				}

				if (rbCustomPosition.IsChecked.Value)
				{
					if (pnlOverlayPreview != null)
					{
						// X is a percentage of 504 minus the scaled width; Y is a percentage of
						// 278 minus the scaled height, plus the 94 top offset. For a 200×160 panel
						// at scale 0.5 with X 50 and Y 25: X = 404 / 100 × 50 = 202 and Y = 198 /
						// 100 × 25 + 94 = 143.5.
						pnlOverlayPreview.Margin = new Thickness((504 - pnlOverlayPreview.ActualWidth * ((ScaleTransform)pnlOverlayPreview.LayoutTransform).ScaleX) / 100 * int.Parse(txtCustomX.Text), (278 - pnlOverlayPreview.ActualHeight * ((ScaleTransform)pnlOverlayPreview.LayoutTransform).ScaleY) / 100 * int.Parse(txtCustomY.Text) + 94, 0, 0);
					}
				}

				DisableButton(IsChanged());
			}
			catch (Exception ex) { Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.error); target.Text = "0"; }
		}

		/// <summary>
		/// Only updates the buttons; Save takes the auto-scale flag from the size index, not from
		/// this checkbox.
		/// </summary>
		private void chkAutoScale_Click(object sender, RoutedEventArgs e)
		{
			DisableButton(IsChanged());
		}

		/// <summary>
		/// Opens a new colour editor seeded with the swatch colour when none exists or the current
		/// one is not visible. Otherwise it closes the visible editor and queues another call
		/// through the click handler, which then opens a fresh one.
		/// </summary>
		private void ToggleColorEditor()
		{
			try
			{
				if (SetGraph2.MainWindow.ColorEditorWindows == null || (SetGraph2.MainWindow.ColorEditorWindows != null && !SetGraph2.MainWindow.ColorEditorWindows.IsVisible))
				{
					SetGraph2.MainWindow.ColorEditorWindows = new ColorEditorWindows("FpsFontColor");
					SetGraph2.MainWindow.ColorEditorWindows.ChangeLanguage();
					SetGraph2.MainWindow.ColorEditorWindows.InitialColor(System.Drawing.Color.FromArgb((int)((SolidColorBrush)brFontColor.Background).Color.A, (int)((SolidColorBrush)brFontColor.Background).Color.R, (int)((SolidColorBrush)brFontColor.Background).Color.G, (int)((SolidColorBrush)brFontColor.Background).Color.B));
					SetGraph2.MainWindow.ColorEditorWindows.Show();
					// Setting Topmost to true and then false brings the new window to the front
					// without keeping it above other windows.
					SetGraph2.MainWindow.ColorEditorWindows.Topmost = true;
					SetGraph2.MainWindow.ColorEditorWindows.Topmost = false;
				}
				else if (SetGraph2.MainWindow.ColorEditorWindows != null && SetGraph2.MainWindow.ColorEditorWindows.IsVisible)
				{
					// After Close the window is no longer visible, so the queued call takes the
					// first branch and opens a new editor.
					SetGraph2.MainWindow.ColorEditorWindows.Close();
					brFontColor_MouseLeftButtonDown(null, null);
				}
			}
			catch (Exception ex) { Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.error); }
		}
	}
}
