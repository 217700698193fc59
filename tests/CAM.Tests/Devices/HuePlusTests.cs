/*
 * Runs HuePlusControl through the serial layer without hardware. OpenPortStream is replaced so
 * that port HUETEST yields a DeviceStream. Detection then runs against the fake's answers to the
 * 0x8d and 0x8c queries, and every other command is acknowledged with 0x01. After that a FIXED
 * preset is sent, and the test looks for the expected 125-byte command among the writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CAMV2.Hardware.Detect;
using CAMV2.Hardware.Detect.GarvanorComponents;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;
using MyProtocol;
using Xunit;

namespace CAM.Tests.Devices
{
    public class HuePlusTests
    {
        [Fact]
        public void HuePlus_PresetSetting_GivesTheSerialCommandAtThePort()
        {
            // a Hue+ with id 0x1234, firmware V4.3.0 and two Hue+ strips on each channel
            var device = new DeviceStream
            {
                Reply = command => command[0] == 0x8d ? new byte[] { 0, 0x12, 0x34, 0, 2 }
                                 : command[0] == 0x8c ? new byte[] { 0xC4, 0, 3, 0, (byte)'V' }
                                 : new byte[] { 0x01 }
            };
            // Any other port name throws, so the control can only reach the fake.
            MySerialPortProcess.OpenPortStream = port => port.PortName == "HUETEST" ? device : throw new InvalidOperationException();
            MySerialPortProcess.DevicePortList.Add(new DevicePort { Device = "HuePlus", PortName = "HUETEST", BaudRate = 256000 });
            var setting = new HuePlusSettingStructure();
            // "4660" is 0x1234 in decimal, the same id as the 0x12, 0x34 bytes of the 0x8d reply.
            setting.InitialHuePlusSettings(new DateTime(), "4660", "V4.3.0");
            var tuning = new TuningSettingStructure { HuePlusSettingsList = new List<HuePlusSettingStructure> { setting } };
            var control = new HuePlusControl(new HardwareDetector.Computer());
            control.DetectDevice(ref tuning);
            // The detection traffic is cleared, so only commands from the lighting call remain.
            device.Writes.Clear();

            setting.LightingPage.WhichTabSelect = "PRESET";
            // Both channels get IsLedOnOff 0 before the preset is sent.
            setting.LightingPage.Channels.LogoLed.IsLedOnOff = setting.LightingPage.Channels.RingLed.IsLedOnOff = 0;
            setting.LightingPage.PresetTab.CurrentSelectMode = new PresetChannelInfo
            {
                Name = "FIXED", ProfileIndex = 0,
                ProfileInfoList = new List<PresetSettings> { new PresetSettings { ColorThList = new List<ColorRGB> { new ColorRGB { R = 255, G = 128, B = 1 } }, Speed = 2 } }
            };
            control.SendLightingSettingToDriver(tuning.HuePlusSettingsList, 0);

            // 0x4B, all channels, fixed, 2 strips - 1, speed 2, then 20 LEDs as G R B
            var expected = new byte[125];
            new byte[] { 0x4B, 0x00, 0x00, 0x01, 0x02 }.CopyTo(expected, 0);
            for (int led = 0; led < 20; led++) new byte[] { 128, 255, 1 }.CopyTo(expected, 5 + 3 * led);
            // The assertion uses Contains rather than Equal, because the lighting call may write
            // other commands besides this one. The 20 LED triples fill bytes 5–64, and the rest
            // stay zero.
            Assert.Contains(expected, device.Writes);
        }
    }
}
