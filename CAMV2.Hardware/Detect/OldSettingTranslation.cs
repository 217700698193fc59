/*
 * Moves legacy fan settings from two XML files into one JSON tuning record, but only when that
 * JSON file does not exist yet. StartTranslateOldSetting creates or reuses the passed structure
 * and takes a single UTC time. It then runs the grid loader and after it the kraken loader. Each
 * loader reads its XML list into an overview class and turns every entry into cooling pages,
 * copying the custom curves through TranslateCustomProfile. Each XML file is deleted only after a
 * non-empty load. The JSON file is written even when neither XML file was present, so later calls
 * skip the whole migration.
 */
using CAMV2.Core.XMLRecord;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;

namespace CAMV2.Hardware.Detect
{
	public class OldSettingTranslation
	{
		/// <summary>
		/// The parameter is passed by ref because a null argument is replaced with a new structure,
		/// which the caller then receives.
		/// </summary>
		public static void StartTranslateOldSetting(ref TuningSettingStructure tuningSetting)
		{
			if (!File.Exists("TuningSettings.json"))
			{
				if (tuningSetting == null)
				{
					tuningSetting = new TuningSettingStructure();
				}
				// One timestamp is shared by the root record and every device entry, so all of
				// them carry the same UpdateDate.
				DateTime now = DateTime.UtcNow;
				tuningSetting.UpdateDate = now;
				LoadOldGridSetting(ref tuningSetting, now);
				LoadKrakenSetting(ref tuningSetting, now);
				XMLProcessHelper.SaveJsonRecord(tuningSetting, "TuningSettings.json");
			}
		}
		/// <summary>
		/// Every grid record becomes six channels. A record whose NameAndPort does not contain
		/// "GridRev2" applies one AutoModeTab and one ManualRPMValue to all six channels. A record
		/// that contains it takes ChannelModeIndex and V2ManualRPMValue per channel. A null
		/// NameAndPort throws at the Contains call. A ChannelName array, or a Rev2 per-channel
		/// array, with fewer than six entries throws an index-out-of-range exception.
		/// </summary>
		public static void LoadOldGridSetting(ref TuningSettingStructure tuningSetting, DateTime now)
		{
			if (File.Exists("GridSettingsV2.xml"))
			{
				List<GridXMLOverview> recordList = new List<GridXMLOverview>();
				XMLProcessHelper.LoadXMLRecord(ref recordList, "GridSettingsV2.xml", "GridSettingsV2_damaged.xml");           
				// recordList is passed by ref, so the helper may replace it. A null or empty
				// result leaves GridSettingsList as it was and keeps the XML file.
				if (recordList != null && recordList.Count > 0)
				{
					// Any existing grid list is replaced rather than appended to.
					tuningSetting.GridSettingsList = new List<GridSettingStructure>();
					for (int a = 0; a < recordList.Count; a++)
					{
						GridSettingStructure commonInfoGrid = new GridSettingStructure();
						commonInfoGrid.DeviceNumber = recordList[a].NameAndPort;
						commonInfoGrid.UpdateDate = now;

						List<CoolingStucture> oldSetting;
						if (!recordList[a].NameAndPort.Contains("GridRev2"))
						{
							oldSetting = new List<CoolingStucture>();
							// The channel count is fixed at six. For example, indexes 0 to 5 read
							// ChannelName[0] through ChannelName[5].
							for (int index = 0; index < 6; index++)
							{
								oldSetting.Add(new CoolingStucture()
								{
									Name = recordList[a].ChannelName[index],
									Mode = recordList[a].AutoModeTab,
									SpeedChangeWith = 0,
									ManualSpeed = recordList[a].ManualRPMValue,
									CustomProfile = TranslateCustomProfile(recordList[a].V2CustomMode)
								});
							}
							commonInfoGrid.CoolingPage = oldSetting;
						}
						else
						{
							oldSetting = new List<CoolingStucture>();
							for (int index = 0; index < 6; index++)
							{
								oldSetting.Add(new CoolingStucture()
								{
									Name = recordList[a].ChannelName[index],
									Mode = recordList[a].ChannelModeIndex[index],
									SpeedChangeWith = 0,
									ManualSpeed = recordList[a].V2ManualRPMValue[index],
									CustomProfile = TranslateCustomProfile(recordList[a].V2CustomMode)
								});
							}
							commonInfoGrid.CoolingPage = oldSetting;
						}
						tuningSetting.GridSettingsList.Add(commonInfoGrid);
					}
					// Runs only after a non-empty load, so an unreadable or empty file stays on
					// disk.
					File.Delete("GridSettingsV2.xml");
				}
			}
		}

		/// <summary>
		/// Every kraken record becomes one entry with a single channel named "Fan", using
		/// SpeedChangeWith 2. DeviceNumber is 0 for every entry, so two records produce two entries
		/// with the same number. The old lighting fields and SpeedChangeWith strings are not read.
		/// </summary>
		public static void LoadKrakenSetting(ref TuningSettingStructure tuningSetting, DateTime now)
		{
			if (File.Exists("KrakenSettingsV2.xml"))
			{
				List<KrakenXMLOverview> recordList = new List<KrakenXMLOverview>();
				XMLProcessHelper.LoadXMLRecord(ref recordList, "KrakenSettingsV2.xml", "KrakenSettingsV2_damaged.xml");
				if (recordList != null && recordList.Count > 0)
				{
					tuningSetting.KrakenSettingsList = new List<KrakenSettingStructure>();
					for (int a = 0; a < recordList.Count; a++)
					{
						KrakenSettingStructure commonInfoGrid = new KrakenSettingStructure();
						// This call comes before the DeviceNumber and UpdateDate assignments.
						// Whatever the initializer sets for those two fields is therefore
						// overwritten by the explicit values below.
						commonInfoGrid.InitialKrakenLightingSettings(now, 0);
						commonInfoGrid.DeviceNumber = 0;
						commonInfoGrid.UpdateDate = now;
						List<CoolingStucture> oldSetting = new List<CoolingStucture>();
						oldSetting.Add(new CoolingStucture()
						{
							Name = "Fan",
							Mode = recordList[a].AutoModeTab,
							SpeedChangeWith = 2,
							ManualSpeed = recordList[a].ManualRPMValue,
							CustomProfile = TranslateCustomProfile(recordList[a].V2CustomMode)
						});
						commonInfoGrid.CoolingPage = oldSetting;
						tuningSetting.KrakenSettingsList.Add(commonInfoGrid);
					}
					File.Delete("KrakenSettingsV2.xml");
				}
			}
		}
		/// <summary>
		/// Builds one new profile per old entry, keeping its order, name and curve. ToArray gives
		/// each new profile its own array, so it shares no storage with the old list. An empty list
		/// yields an empty result. A null list or a null SpeedTempCurve throws.
		/// </summary>
		private static List<CustomProfileList> TranslateCustomProfile(List<V2CustomFan> oldProfile)
		{
			List<CustomProfileList> newProfile = new List<CustomProfileList>();
			for (int a = 0; a < oldProfile.Count; a++)
			{
				CustomProfileList newSubProfile = new CustomProfileList();
				newSubProfile.Name = oldProfile[a].Name;
				newSubProfile.SpeedTempCurve = oldProfile[a].SpeedTempCurve.ToArray();
				newProfile.Add(newSubProfile);
			}
			return newProfile;
		}
	}

	/// <summary>
	/// Shape of one record in the old grid file, with "File" as its element name. The translation
	/// reads only NameAndPort, AutoModeTab, ChannelModeIndex, ManualRPMValue, ChannelName,
	/// V2CustomMode and V2ManualRPMValue. The other properties are deserialized and left alone.
	/// </summary>
	[XmlRoot("File")]
	[XmlType("File")]
	public class GridXMLOverview
	{
		string mNameAndPort;
		public string NameAndPort
		{
			get { return mNameAndPort; }
			set { mNameAndPort = value; }
		}

		int mHeatTab;
		public int HeatTab
		{
			get { return mHeatTab; }
			set { mHeatTab = value; }
		}

		int mAutoModeTab;
		public int AutoModeTab
		{
			get { return mAutoModeTab; }
			set { mAutoModeTab = value; }
		}

		/// <summary>
		/// Read by position 0 to 5 only for records whose NameAndPort contains "GridRev2".
		/// </summary>
		int[] mChannelModeIndex;
		public int[] ChannelModeIndex
		{
			get { return mChannelModeIndex; }
			set { mChannelModeIndex = value; }
		}

		string mModeLabel;
		public string ModeLabel
		{
			get { return mModeLabel; }
			set { mModeLabel = value; }
		}

		string mSpeedChangeWith;
		public string SpeedChangeWith
		{
			get { return mSpeedChangeWith; }
			set { mSpeedChangeWith = value; }
		}

		string[] mChannelSpeedChangeWith;
		public string[] ChannelSpeedChangeWith
		{
			get { return mChannelSpeedChangeWith; }
			set { mChannelSpeedChangeWith = value; }
		}


		int mManualRPMValue;
		public int ManualRPMValue
		{
			get { return mManualRPMValue; }
			set { mManualRPMValue = value; }
		}

		int[] mCustomerMode;
		public int[] CustomerMode
		{
			get { return mCustomerMode; }
			set { mCustomerMode = value; }
		}

		string[] mChannelName;
		public string[] ChannelName
		{
			get { return mChannelName; }
			set { mChannelName = value; }
		}

		List<V2CustomFan> mV2CustomMode;
		public List<V2CustomFan> V2CustomMode
		{
			get { return mV2CustomMode; }
			set { mV2CustomMode = value; }
		}

		/// <summary>
		/// Per-channel manual speeds for Rev2 records. The single ManualRPMValue above is used for
		/// all other records.
		/// </summary>
		int[] mV2ManualRPMValue;
		public int[] V2ManualRPMValue
		{
			get { return mV2ManualRPMValue; }
			set { mV2ManualRPMValue = value; }
		}

		string mUpdateDate;
		public string UpdateDate
		{
			get { return mUpdateDate; }
			set { mUpdateDate = value; }
		}
	}

	/// <summary>
	/// Shape of one record in the old kraken file, also named "File". The translation reads
	/// AutoModeTab, ManualRPMValue and V2CustomMode; the color, speed and lighting properties are
	/// deserialized but not mapped.
	/// </summary>
	[XmlRoot("File")]
	[XmlType("File")]
	public class KrakenXMLOverview
	{
		int mAutoModeTab;
		public int AutoModeTab
		{
			get { return mAutoModeTab; }
			set { mAutoModeTab = value; }
		}

		ColorRGB mStandard;
		public ColorRGB Standard
		{
			get { return mStandard; }
			set { mStandard = value; }
		}

		ColorRGB mBreathing;
		public ColorRGB Breathing
		{
			get { return mBreathing; }
			set { mBreathing = value; }
		}

		ColorRGB mBlink;
		public ColorRGB Blink
		{
			get { return mBlink; }
			set { mBlink = value; }
		}

		ColorRGB mHighTemperature;
		public ColorRGB HighTemperature
		{
			get { return mHighTemperature; }
			set { mHighTemperature = value; }
		}

		bool mStandardIsChecked;
		public bool StandardIsChecked
		{
			get { return mStandardIsChecked; }
			set { mStandardIsChecked = value; }
		}

		bool mBreathingIsChecked;
		public bool BreathingIsChecked
		{
			get { return mBreathingIsChecked; }
			set { mBreathingIsChecked = value; }
		}

		bool mBlinkIsChecked;
		public bool BlinkIsChecked
		{
			get { return mBlinkIsChecked; }
			set { mBlinkIsChecked = value; }
		}

		bool mRainbowIsChecked;
		public bool RainbowIsChecked
		{
			get { return mRainbowIsChecked; }
			set { mRainbowIsChecked = value; }
		}

		string mOffIsChecked;
		public string OffIsChecked
		{
			get { return mOffIsChecked; }
			set { mOffIsChecked = value; }
		}

		int mHighTemperatureValue;
		public int HighTemperatureValue
		{
			get { return mHighTemperatureValue; }
			set { mHighTemperatureValue = value; }
		}

		int mStandardSpeedValue;
		public int StandardSpeedValue
		{
			get { return mStandardSpeedValue; }
			set { mStandardSpeedValue = value; }
		}

		int mBreathingSpeedValue;
		public int BreathingSpeedValue
		{
			get { return mBreathingSpeedValue; }
			set { mBreathingSpeedValue = value; }
		}

		int mBlinkSpeedValue;
		public int BlinkSpeedValue
		{
			get { return mBlinkSpeedValue; }
			set { mBlinkSpeedValue = value; }
		}

		int mHighTemperatureSpeedValue;
		public int HighTemperatureSpeedValue
		{
			get { return mHighTemperatureSpeedValue; }
			set { mHighTemperatureSpeedValue = value; }
		}

		int mManualRPMValue;
		public int ManualRPMValue
		{
			get { return mManualRPMValue; }
			set { mManualRPMValue = value; }
		}

		int[] mCustomerMode;
		public int[] CustomerMode
		{
			get { return mCustomerMode; }
			set { mCustomerMode = value; }
		}

		List<V2CustomFan> mV2CustomMode;
		public List<V2CustomFan> V2CustomMode
		{
			get { return mV2CustomMode; }
			set { mV2CustomMode = value; }
		}

		string mSpeedChangeWith;
		public string SpeedChangeWith
		{
			get { return mSpeedChangeWith; }
			set { mSpeedChangeWith = value; }
		}

		string mUpdateDate;
		public string UpdateDate
		{
			get { return mUpdateDate; }
			set { mUpdateDate = value; }
		}

		KrakenLightingStructure mMyKrakenLightingPage;
		public KrakenLightingStructure LightingPage
		{
			get { return mMyKrakenLightingPage; }
			set { mMyKrakenLightingPage = value; }
		}
	}
	/// <summary>
	/// Nested lighting state that an old kraken record deserializes through its LightingPage
	/// property. It holds an on/off flag, the currently selected preset and the set of presets.
	/// </summary>
	public class KrakenLightingStructure
	{
		bool mIsLedOnOff;
		public bool IsLedOnOff
		{
			get { return mIsLedOnOff; }
			set { mIsLedOnOff = value; }
		}

		PresetChannelInfo mCurrentSelectMode;
		public PresetChannelInfo CurrentSelectMode
		{
			get { return mCurrentSelectMode; }
			set { mCurrentSelectMode = value; }
		}

		KrakenLightingAllMode mAllLightingMode;
		public KrakenLightingAllMode AllLightingMode
		{
			get { return mAllLightingMode; }
			set { mAllLightingMode = value; }
		}
	}
	/// <summary>
	/// Groups the three preset slots that the lighting structure offers for selection.
	/// </summary>
	public class KrakenLightingAllMode
	{
		PresetChannelInfo mFixed;
		public PresetChannelInfo Fixed
		{
			get { return mFixed; }
			set { mFixed = value; }
		}

		PresetChannelInfo mBlinking;
		public PresetChannelInfo Blinking
		{
			get { return mBlinking; }
			set { mBlinking = value; }
		}

		PresetChannelInfo mAlternating;
		public PresetChannelInfo Alternating
		{
			get { return mAlternating; }
			set { mAlternating = value; }
		}
	}
}
