/*
 * Drives the Kraken X, Kraken and Lumi H7 controls against DeviceStream fakes opened through each
 * control's HidHelper. Each test compares the recorded writes with hand-built 65-byte HID reports.
 * The static helpers build a colour, a one-colour FIXED preset, a report with its leading bytes
 * set, and a 21-point cooling curve, so each expected report only needs to fill in its LED bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect;
using CAMV2.Hardware.Detect.GarvanorComponents;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;
using KrakenX_Backend;
using Xunit;

namespace CAM.Tests.Devices
{
    public class HidDeviceTests
    {
        static ColorRGB Rgb(byte r, byte g, byte b) => new ColorRGB { R = r, G = g, B = b };

        static LightingChannelMode Preset(ColorRGB color) => new LightingChannelMode
        {
            Name = "FIXED", SelectTab = "PRESET", ProfileIndex = 0,
            ProfileInfoList = new List<PresetSettings> { new PresetSettings { ColorThList = new List<ColorRGB> { color }, Speed = 2, LedGroupSize = 1 } }
        };

        /// <summary>
        /// Byte 0 is 0x02, byte 1 is the command, and bytes 2–4 are parameters. The remaining 60
        /// bytes stay zero.
        /// </summary>
        static byte[] Report(byte command, byte b2, byte b3 = 0, byte b4 = 0)
        {
            var report = new byte[65];
            report[0] = 0x02; report[1] = command; report[2] = b2; report[3] = b3; report[4] = b4;
            return report;
        }

        /// <summary>
        /// The curve has 21 points: start, start+5, … start+100. For example, Curve(10) runs 10,
        /// 15, … 110.
        /// </summary>
        static CoolingStucture Curve(int start) => new CoolingStucture
        {
            Mode = 3, SpeedChangeWith = 2,
            CustomProfile = new List<CustomProfileList> { new CustomProfileList { SpeedTempCurve = Enumerable.Range(0, 21).Select(i => (byte)(start + i * 5)).ToArray() } }
        };

        [Fact]
        public void KrakenX_LightingAndCurves_GiveTheHidReports()
        {
            var control = new KrakenX_Control(new HardwareDetector.Computer());
            var device = new DeviceStream();
            // The fake is opened as the only device, under product number 5902 and serial "25523".
            control.HidHelper.OpenDevices(5902, new List<Stream> { device }, new List<string> { "25523" });
            var all = new LightingAllChannelMode { LogoLed = new LightingChannelMode(), RingLed = new LightingChannelMode() };
            var fixedRed = Preset(Rgb(200, 10, 1));
            var settings = new List<KrakenXSettingStructure>
            {
                new KrakenXSettingStructure
                {
                    WhichChannelSelect = 0,
                    LightingPage = new LightingStucture
                    {
                        WhichTabSelect = "PRESET", Channels = all,
                        PresetTab = new LightingPresetStructure { CurrentSelectMode = new PresetChannelInfo { Name = "FIXED", ProfileIndex = 0, ProfileInfoList = fixedRed.ProfileInfoList } }
                    },
                    CoolingPage = new List<CoolingStucture> { Curve(10), Curve(40) }
                }
            };
            // The fan curve lookup reads this liquid temperature from the detector's data.
            control.HidHelper._detector._aComputer.KrakenX_Cooler[0].LiquidTemperature = 40;

            control.SendLightingSettingToDriver(settings, 0);
            control.SendFanSettingToDriver(settings, 0);

            // Byte 4 is 1<<3|2, which is 10. Bytes 5–7 carry 10, 200, 1. The eight triples that
            // follow from byte 8 each carry 200, 10, 1.
            var lighting = Report(0x4C, 0x00, 0x00, 1 << 3 | 2);
            lighting[5] = 10; lighting[6] = 200; lighting[7] = 1;
            for (int led = 0; led < 8; led++) { lighting[8 + 3 * led] = 200; lighting[9 + 3 * led] = 10; lighting[10 + 3 * led] = 1; }
            // The writes come in this order: lighting, then fan (0x4D, 0x00), then pump (0x4D,
            // 0x40). The duties 50 and 80 are entry 8 of Curve(10) and of Curve(40) (10+8*5 and
            // 40+8*5) at 40 degrees.
            Assert.Equal(new[] { lighting, Report(0x4D, 0x00, 0, 50), Report(0x4D, 0x40, 0, 80) }, device.Writes);
        }

        [Fact]
        public void Kraken_LedSwitchedOff_SendsEnableZero()
        {
            var control = new KrakenControl(new HardwareDetector.Computer());
            var device = new DeviceStream();
            control.HidHelper.OpenDevices(0xB200, new List<Stream> { device }, new List<string> { "K-1" });
            // DetectDevice sizes this for the coolers it finds
            typeof(KrakenControl).GetField("_lastLighting", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(control, new string[1]);
            var setting = new KrakenSettingStructure();
            // InitialKrakenSettings fills in the default lighting and cooling pages that
            // SetLightingToDevice reads.
            setting.InitialKrakenSettings(DateTime.Now, 0);
            var tuning = new TuningSettingStructure { KrakenSettingsList = new List<KrakenSettingStructure> { setting } };

            control.SetLightingToDevice(tuning);
            setting.LightingPage.Channels.LogoLed.IsLedOnOff = setting.LightingPage.Channels.RingLed.IsLedOnOff = 1; // as the lighting page's switch sets it
            control.SetLightingToDevice(tuning);

            // Byte 16 of each write is the enable flag. The default settings give 1, and
            // IsLedOnOff = 1 gives 0.
            Assert.Equal(new byte[] { 1, 0 }, device.Writes.Select(w => w[16]));
        }

        [Fact]
        public void LumiH7_TwoChannels_GiveOneHidReportEach()
        {
            var control = new LumiH7Control(new HardwareDetector.Computer());
            var device = new DeviceStream();
            // The Lumi H7 is opened with product number 5906 and an empty serial.
            control.HidHelper.OpenDevices(5906, new List<Stream> { device }, new List<string> { "" });
            var settings = new List<LumiH7SettingStructure>
            {
                new LumiH7SettingStructure
                {
                    WhichChannelSelect = 1,
                    LightingPage = new LightingStucture
                    {
                        WhichTabSelect = "PRESET",
                        Channels = new LightingAllChannelMode { LogoLed = Preset(Rgb(255, 0, 0)), RingLed = Preset(Rgb(0, 0, 255)) }
                    }
                }
            };

            control.SendLightingSettingToDriver(settings, 0);

            // There is one report per channel: channel byte 1 for the logo colour and 2 for the
            // ring colour. Five LEDs are written at two blocks, from byte 5 and from byte 20, each
            // LED as G, R, B. That fills bytes 5–19 and 20–34.
            var expected = new[] { (channel: (byte)1, color: Rgb(255, 0, 0)), (channel: (byte)2, color: Rgb(0, 0, 255)) }.Select(x =>
            {
                var report = Report(0x4C, x.channel, 0x00, 1 << 3 | 2);
                for (int led = 0; led < 5; led++)
                    foreach (int start in new[] { 5, 20 })
                    {
                        report[start + 3 * led] = x.color.G; report[start + 1 + 3 * led] = x.color.R; report[start + 2 + 3 * led] = x.color.B;
                    }
                return report;
            });
            Assert.Equal(expected, device.Writes);
        }
    }
}
