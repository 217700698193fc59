/*
 * Tests the hardware core through its public entry points. Sensor readings come from a JSON file
 * named by CAM_OHM_SENSORS, and record files are written under relative names. Tests that touch
 * files run inside InTempFolder, so the files land in a new empty folder that they can read back.
 * The class belongs to the "Hardware" collection, which runs alone because the working directory,
 * the environment and static lists such as NotificationControl.Records, GpuOverclock.NvGPU and
 * FPSRecordProcessor.GameFPSRecordList are shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CAMV2.Core.XMLRecord;
using CAMV2.Data.Remoting;
using CAMV2.Hardware.Detect;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;
using DataXMLRecord;
using Newtonsoft.Json;
using Xunit;

namespace CAM.Tests.Hardware
{
    [Collection("Hardware")]
    public class HardwareTests
    {
        [Fact]
        public void DetectorFillsMyComputerFromSensors()
        {
            // The previous value is saved and restored in finally, so later tests see the
            // environment as it was.
            string previous = Environment.GetEnvironmentVariable("CAM_OHM_SENSORS");
            // DataFile resolves to the Data folder next to this source file, not to the working
            // directory that InTempFolder changes.
            Environment.SetEnvironmentVariable("CAM_OHM_SENSORS", InTempFolder.DataFile("sensors.json"));
            try
            {
                var computer = new HardwareDetector.Computer();
                // The components are built and given the SDK before Update fills _aComputer from
                // the sensors file.
                computer.BuildAllComponents();
                computer.SetSDK(new CPUIDSDK());
                computer.Update();
                var data = computer._aComputer;

                // The expected values are the readings in Data/sensors.json, two CPUs and one GPU.
                Assert.Equal(new[] { 45.5, 52 }, data.CPUs.Select(a => a.Temperature));
                Assert.Equal(new[] { 20.0, 70 }, data.CPUs.Select(a => a.Load));
                Assert.Equal("Test CPU", data.CPUs[0].Name);
                Assert.Equal(61, data.GPUs[0].Temperature);
                Assert.Equal(33, data.GPUs[0].CoreLoad);
                Assert.Equal(1200, data.GPUs[0].GpuFan[0].Speed);
                Assert.Equal(42, data.RAM.Load);
                Assert.NotNull(data.Disks);
            }
            finally
            {
                Environment.SetEnvironmentVariable("CAM_OHM_SENSORS", previous);
            }
        }

        [Fact]
        public void GpuFanSpeedFromTheOverclockPageReachesTheGpu()
        {
            string previous = Environment.GetEnvironmentVariable("CAM_OHM_SENSORS");
            Environment.SetEnvironmentVariable("CAM_OHM_SENSORS", InTempFolder.DataFile("sensors.json"));
            try
            {
                // NvGPU is static, so GPUs collected by an earlier test would otherwise still be
                // in the list.
                GpuOverclock.NvGPU.Clear(); // the detector collects the GPUs of this computer at its update
                var computer = new HardwareDetector.Computer();
                computer.BuildAllComponents();
                computer.SetSDK(new CPUIDSDK());
                computer.Update();
                // Mode index 1 together with ManualRPMValue 55 asks for a fixed speed of 55 on the
                // first GPU.
                var settings = new TuningSettingStructure { OverclockSetting = new OverclockStructure { GpuSetting = new GpuOverclockStructure
                {
                    IsFanEnable = true, FanModeIndex = new List<int> { 1 }, ManualRPMValue = new List<int> { 55 }
                } } };

                new GpuOverclock().SetFan(computer._aComputer, ref settings, null); // as the core's loop does each second
                // A second Update reads the value that SetFan applied back into _aComputer.
                computer.Update();

                Assert.Equal(55, computer._aComputer.GPUs[0].FanControl);
            }
            finally
            {
                Environment.SetEnvironmentVariable("CAM_OHM_SENSORS", previous);
            }
        }

        [Fact]
        public void KrakenXFanBelowItsLimitGivesARecord()
        {
            InTempFolder.Run(dir =>
            {
                // Records is static and may still be null if no earlier test set it. A list is
                // created so the notifications have somewhere to go.
                if (NotificationXMLRecord.NotificationControl.Records == null)
                    NotificationXMLRecord.NotificationControl.Records = new List<NotificationRecordStructure>();
                var computer = new HardwareDetector.Computer();
                // FanRPM 300 is below the FanRpmLowerLimit of 400 set just below.
                computer._aComputer.KrakenX_Cooler = new[] { new CAMV2.Data.KrakenX { Name = "Test Kraken X", FanRPM = 300, PumpRPM = 2000, LiquidTemperature = 30 } };
                var control = new KrakenX_Backend.KrakenX_Control(computer)
                {
                    KrakenNotifySettingList = new List<KrakenXNotificationStructure> { new KrakenXNotificationStructure { NameAndPort = "KrakenX", FanNotify = true, FanRpmLowerLimit = 400 } }
                };

                control.AddKrakenNotification(); // as DetectDevice does for the first Kraken X
                for (int i = 0; i < 6; i++)
                    new NotificationXMLRecord().TriggerEvent(); // as the core's loop does

                // A Fan record carrying the cooler's display name shows that the low reading was
                // turned into a notification.
                Assert.Contains(NotificationXMLRecord.NotificationControl.Records, a => a.Type == AlertType.Fan && a.Name == "Test Kraken X");
            });
        }

        [Fact]
        public void NotificationOnlyWhenReadingCrossesLimitAndIsSaved()
        {
            InTempFolder.Run(dir =>
            {
                var records = new NotificationXMLRecord();
                if (NotificationXMLRecord.NotificationControl.Records == null)
                    NotificationXMLRecord.NotificationControl.Records = new List<NotificationRecordStructure>();
                // The upper limit is 80, and IfPreviStatusInLimit marks the previous reading as
                // within the limit.
                var limit = new AlertLimit { UpperAlertValue = 80, IfPreviStatusInLimit = true };

                // 79 stays under the limit of 80, so it gives no record. 91.234 crosses the limit
                // and does.
                records.Notifications(null, new AlertChangeArgs { Type = AlertType.GpuTemp, Name = "Below GPU", Value = 79, Limit = limit });
                records.Notifications(null, new AlertChangeArgs { Type = AlertType.GpuTemp, Name = "Hot GPU", Value = 91.234, Limit = limit });

                Assert.DoesNotContain(NotificationXMLRecord.NotificationControl.Records, a => a.Name == "Below GPU");
                var saved = new NotificationStructure();
                // The record is read back from Notification.xml in the temporary folder, which
                // shows it was saved to disk and not only kept in memory.
                XMLProcessHelper.LoadJsonRecord(ref saved, "Notification.xml", "Notification_damaged.xml");
                var record = saved.Records.Single(a => a.Name == "Hot GPU");
                Assert.Equal(AlertType.GpuTemp, record.Type);
                // 91.234 is stored rounded to 91.23.
                Assert.Equal(91.23, record.Value);
                Assert.Equal("NO", record.isRead);
            });
        }

        [Fact]
        public void FpsSamplesGiveGameHistory()
        {
            InTempFolder.Run(dir =>
            {
                // The static history is reset, so entries from earlier tests do not count.
                FPSRecordProcessor.GameFPSRecordList = new List<FPSHistory>();
                var start = new DateTime(2020, 1, 1, 12, 0, 0);
                double[] fps = { 60, 90, 45, 75 };
                for (int i = 0; i < fps.Length; i++)
                {
                    // The samples come one second apart, and AverageFPS is the running mean of the
                    // raw values so far: 60, 75, 65, 67.5.
                    var sample = new FPSDataEntity { InstanceID = "game-1", GameName = "Game", RecordTime = start.AddSeconds(i), RawFPS = fps[i], AverageFPS = fps.Take(i + 1).Average(), Resolution = "1920x1080" };
                    FPSRecordProcessor.CheckIfNewGameStarted(sample);
                    FPSRecordProcessor.UpdateGameFpsRecord(sample);
                }
                // another game starts: the finished one is kept and the history saved
                FPSRecordProcessor.CheckIfNewGameStarted(new FPSDataEntity { InstanceID = "game-2", GameName = "Other", RecordTime = start.AddMinutes(1), RawFPS = 30, Resolution = "1280x720" });

                List<FPSHistory> saved = null;
                XMLProcessHelper.LoadJsonRecord(ref saved, "GameFpsHistory.json", "GameFpsHistory_damaged.json");
                // The new game comes first and the finished game second.
                Assert.Equal(new[] { "Other", "Game" }, saved.Select(a => a.GameName));
                // Max 90 and min 45 come from the raw values. The average is (60+90+45+75)/4 =
                // 67.5, and the end time is the last sample, start+3 s.
                Assert.Equal(90, saved[1].MaxFPS);
                Assert.Equal(45, saved[1].MinFPS);
                Assert.Equal(67.5, saved[1].AverageFPS);
                Assert.Equal(start.AddSeconds(3), saved[1].RecordEndTime);
            });
        }

        [Fact]
        public void DamagedRecordMovesToDamagedPath()
        {
            InTempFolder.Run(dir =>
            {
                // The record file holds text that is not valid JSON.
                File.WriteAllText("GameFpsHistory.json", "{ not json");
                List<FPSHistory> list = null;
                XMLProcessHelper.LoadJsonRecord(ref list, "GameFpsHistory.json", "GameFpsHistory_damaged.json");

                // The list stays null, the broken file is gone, and its exact text now sits under
                // the damaged name.
                Assert.Null(list);
                Assert.False(File.Exists("GameFpsHistory.json"));
                Assert.Equal("{ not json", File.ReadAllText("GameFpsHistory_damaged.json"));
            });
        }

        [Fact]
        public void DefaultSettingsGiveWhatControlsRead()
        {
            var krakenX = new KrakenXSettingStructure();
            // The date and index are passed as MinValue and 1.
            krakenX.InitialKrakenXSettings(DateTime.MinValue, 1);
            var huePlus = new HuePlusSettingStructure();
            huePlus.InitialHuePlusSettings(DateTime.MinValue, "42", "1.0");

            // The default Kraken X settings have a cooling page named Fan and one named Pump, in
            // that order.
            Assert.Equal(new[] { "Fan", "Pump" }, krakenX.CoolingPage.Select(a => a.Name));
            Assert.Equal("PRESET", krakenX.LightingPage.Channels.RingLed.SelectTab);
            Assert.Equal("FIXED", krakenX.LightingPage.Channels.LogoLed.Name);
            Assert.Equal("PRESET", huePlus.LightingPage.WhichTabSelect);
            Assert.IsType<HuePlusPresetAllMode>(huePlus.LightingPage.PresetTab.AllPrestMode);
            // saved and cloned settings keep the device's preset modes
            var tuning = JsonConvert.DeserializeObject<TuningSettingStructure>(JsonConvert.SerializeObject(new TuningSettingStructure { KrakenXSettingsList = new List<KrakenXSettingStructure> { krakenX } }));
            // AllPrestMode keeps its concrete KrakenXPresetAllMode type both after a JSON round
            // trip and after DeepClone.
            Assert.IsType<KrakenXPresetAllMode>(tuning.KrakenXSettingsList[0].LightingPage.PresetTab.AllPrestMode);
            Assert.IsType<KrakenXPresetAllMode>(((LightingStucture)DeepCloneHelper.DeepClone<object>(krakenX.LightingPage)).PresetTab.AllPrestMode);
        }

        [Fact]
        public void OldSettingsAreTranslated()
        {
            InTempFolder.Run(dir =>
            {
                var curve = new V2CustomFan { Name = "Quiet", SpeedTempCurve = new byte[] { 10, 20, 30 } };
                // Writes an old-format grid file with six channels into the temporary folder, for
                // the translation to pick up.
                XMLProcessHelper.SaveXMLRecord(new List<GridXMLOverview> { new GridXMLOverview
                {
                    // The modes per channel are 0, 1, 2, 3, 1, 1. The manual speeds are 40 to 90
                    // in steps of 10. Only channel D has mode 3.
                    NameAndPort = "GridRev2(COM3)", ChannelName = new[] { "A", "B", "C", "D", "E", "F" },
                    ChannelModeIndex = new[] { 0, 1, 2, 3, 1, 1 }, V2ManualRPMValue = new[] { 40, 50, 60, 70, 80, 90 },
                    V2CustomMode = new List<V2CustomFan> { curve }
                } }, "GridSettingsV2.xml");
                XMLProcessHelper.SaveXMLRecord(new List<KrakenXMLOverview> { new KrakenXMLOverview { AutoModeTab = 2, ManualRPMValue = 55, V2CustomMode = new List<V2CustomFan>() } }, "KrakenSettingsV2.xml");

                TuningSettingStructure tuning = null;
                // tuning starts as null, and the translation fills it from the old files found in
                // the working folder.
                OldSettingTranslation.StartTranslateOldSetting(ref tuning);

                var grid = tuning.GridSettingsList.Single();
                Assert.Equal("GridRev2(COM3)", grid.DeviceNumber);
                Assert.Equal(new[] { 0, 1, 2, 3, 1, 1 }, grid.CoolingPage.Select(a => a.Mode));
                // Channel C takes the third manual value, 60.
                Assert.Equal(60, grid.CoolingPage[2].ManualSpeed);
                // Channel D, in mode 3, takes the old custom curve 10, 20, 30.
                Assert.Equal(new byte[] { 10, 20, 30 }, grid.CoolingPage[3].CustomProfile[0].SpeedTempCurve);
                var kraken = tuning.KrakenSettingsList.Single().CoolingPage.Single();
                // AutoModeTab 2 becomes Mode 2, and ManualRPMValue 55 becomes ManualSpeed 55.
                Assert.Equal(2, kraken.Mode);
                Assert.Equal(55, kraken.ManualSpeed);
                // The old grid file is removed, and the result is saved as TuningSettings.json.
                Assert.False(File.Exists("GridSettingsV2.xml"));
                Assert.True(File.Exists("TuningSettings.json"));

                // In the old Hue+ layout the modes per slot are PULSE, FIXED, FIXED, and the one
                // Pulse profile is red (R 255) at speed 3.
                var old = new HuePlusXmlStructure
                {
                    WhichPage = "PRESET", IfChannelsSettingWork = new[] { true, false }, SelectedModeName = new[] { "PULSE", "FIXED", "FIXED" },
                    ChannelModeProfileIndex = new[] { 0, 0, 0 },
                    Pulse = new List<PresetSettings> { new PresetSettings { ProfileName = "Red", ColorThList = new List<ColorRGB> { new ColorRGB { R = 255 } }, Speed = 3 } }
                };
                var page = new TransformOldToNewSettingsControl().TransformLightingPage(old, 0);
                // The logo takes PULSE. The ring takes the red Pulse profile colour and the PRESET
                // tab.
                Assert.Equal("PULSE", page.Channels.LogoLed.Name);
                Assert.Equal(255, page.Channels.RingLed.ProfileInfoList[0].ColorThList[0].R);
                Assert.Equal("PRESET", page.Channels.RingLed.SelectTab);
            });
        }

        [Fact]
        public void CsGoGameStateGivesPlayerAndBomb()
        {
            var detector = new CsGoDetector { IsCsgoRunning = true };
            // The provider steamid is 7, the same as the player's steamid.
            string state = "{ \"provider\": { \"steamid\": \"7\" }, \"map\": { \"round\": 3 }, \"round\": { \"phase\": \"live\" }, " +
                "\"player\": { \"steamid\": \"7\", \"name\": \"p\", \"team\": \"CT\", \"activity\": \"playing\", \"state\": { \"health\": 70, " +
                "\"armor\": 100, \"helmet\": true, \"flashed\": 200, \"smoked\": 0, \"burning\": 0, \"money\": 800, \"round_kills\": 1, \"round_killhs\": 0 } } }";
            detector.SetGameInfo(state);

            Assert.Equal(70, detector.CsGoInfo.PlayerData.Health);
            Assert.Equal(200, detector.CsGoInfo.PlayerData.Flashed);
            // With flashed 200 the player counts as grenade-affected. With phase live and no bomb
            // field, no bomb is set.
            Assert.True(detector.CsGoInfo.PlayerData.IsGrenadeOn);
            Assert.False(detector.CsGoInfo.IsC4BombSetup);

            // Replacing the round phase with bomb "planted" turns IsC4BombSetup on.
            detector.SetGameInfo(state.Replace("\"phase\": \"live\"", "\"bomb\": \"planted\""));
            Assert.True(detector.CsGoInfo.IsC4BombSetup);
        }

        [Fact]
        public void HysteresisSmoothsAndGradientColours()
        {
            var hysteresis = new Hysteresis(3);
            foreach (double temperature in new double[] { 50, 60, 70, 80 })
                hysteresis.Add(temperature);
            // With a window of 3, Value is the mean of the last three samples, (60+70+80)/3 = 70.
            // LastValue is the newest sample, 80.
            Assert.Equal(70, hysteresis.Value);
            Assert.Equal(80, hysteresis.LastValue);

            int colorTh = 0, gradientTh = 0;
            HuePlusSmartGradientProcessor.CheckLevelThByValue(ref colorTh, ref gradientTh, 65);
            // Nine colours are blue (B 100), except entry 5, which is red (R 200).
            var colors = Enumerable.Range(0, 9).Select(i => new ColorRGB { B = 100 }).ToList();
            colors[5] = new ColorRGB { R = 200 };
            var profiles = new List<PresetSettings> { new PresetSettings { ColorThList = colors } };
            int[] r = new int[1], g = new int[1], b = new int[1];
            HuePlusSmartGradientProcessor.SetGradientColor(profiles, 0, colorTh, gradientTh, 0, r, g, b);

            Assert.Equal(new[] { 4, 5 }, new[] { colorTh, gradientTh });
            // A reading of 65 selects colours 4 and 5. The result is the midpoint of (0, 0, 100)
            // and (200, 0, 0), which is (100, 0, 50).
            Assert.Equal(new[] { 100, 0, 50 }, new[] { r[0], g[0], b[0] });
        }
    }
}
