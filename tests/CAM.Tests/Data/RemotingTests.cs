/*
 * Tests the IPC remoting path without starting the core. CamStandIn is registered as the singleton
 * "Test" service on the server channel, and tests reach it through the launcher's client
 * connection or through a proxy from Activator.GetObject. Its members store into static fields, so
 * a test sets or reads those fields directly and compares them with what crossed the channel. A
 * further test writes OverlaySetting to XML and reads it back.
 */
using System;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Xml.Serialization;
using CAMV2.Data;
using CAMV2.Data.HardwareStructure;
using CAMV2.Data.Remoting;
using Xunit;

namespace CAM.Tests.Data
{
    /// <summary>Stands in for CAM_V3's CAMTestObject (WPF, can't run here) on ipc://CAMIPCV2/Test.</summary>
    public class CamStandIn : MarshalByRefObject, ICAMTestObject, ICAMRemoteObject
    {
        /// <summary>
        /// These static fields are shared by the singleton and by the tests, which read them
        /// directly without going through the channel.
        /// </summary>
        public static int OpenCamCalls;
        public static MyComputer Data;
        public static OverlaySetting Overlay;

        public MyComputer GetData() => Data;
        public void SetData(MyComputer data) => Data = data;
        /// <summary>
        /// Counting calls lets a test see that exactly one call arrived.
        /// </summary>
        public void OpenCam() => OpenCamCalls++;
        public OverlaySetting GetOverlaySetting() => Overlay;
        public void SupsendHardwareDataUpdate() { }
        public void ResumeHardwareDataUpdate() { }
        public void SuspendGridDataUpdate() { }
        public void ResumeGridDataUpdate() { }
        public void SuspendKrakenDataUpdate() { }
        public void ResumeKrakenDataUpdate() { }
        public bool IsReadyForTest() => true;
        public void SetNotificationTriggerTime(int perXRound) { }
        public bool LoginStatus() => false;
        public void SetLoginData() { }
        public void SetLogoutData() { }
        public void SetOffLineData() { }
        public string CurrentVersion() => "0";
        public double GetStopWatch(string type) => 0;
        public bool IsLoadingFinish() => true;
        public string GetAccount() => "guest";
        public void ReceiveFPSData(FPSDataEntity inputData) { }
        public void ReceiveMessage(string message) { }
        /// <summary>
        /// A null lease means remoting never expires the singleton between tests.
        /// </summary>
        public override object InitializeLifetimeService() => null;
    }

    [Collection("IPC")]
    public class RemotingTests
    {
        /// <summary>
        /// xUnit builds a new test-class instance for each test, so this lock and flag make the
        /// service registration below happen only once per process.
        /// </summary>
        private static readonly object _lock = new object();
        private static bool _registered;

        public RemotingTests()
        {
            IpcHost.EnsureServerChannel();
            lock (_lock)
            {
                if (_registered) return;
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(CamStandIn), "Test", WellKnownObjectMode.Singleton);
                _registered = true;
            }
        }

        [Fact]
        public void LauncherOpenCamReachesTheTestObject()
        {
            // The launcher runs in its own process, where no client channel exists yet.
            IChannel existing = ChannelServices.GetChannel("ipc");
            // Removing any "ipc" channel forces the launcher's connection to register its own
            // client channel.
            if (existing != null) ChannelServices.UnregisterChannel(existing);
            int before = CamStandIn.OpenCamCalls;

            // The call must reach the registered singleton and raise the static count by exactly
            // one.
            new CAMLauncher.ClientConnection().RemoteObject.OpenCam();

            Assert.Equal(before + 1, CamStandIn.OpenCamCalls);
        }

        [Fact]
        public void ComputerAndOverlaySettingCrossTheChannelUnchanged()
        {
            // This sets up the client channel before the proxy is made.
            GARRIDEX.Remoting.CAMConnection.GetInstance(); // registers the client channel as the extension does
            // The proxy points to the Test service on the CAMIPCV2 channel, so calls made through
            // it are marshalled.
            var remote = (ICAMTestObject)Activator.GetObject(typeof(ICAMTestObject), "ipc://CAMIPCV2/Test");
            var computer = new MyComputer
            {
                HuePlusLed = new[] { new HuePlus { Name = "Hue+(COM3)", AllChannelStatus = new ChannelType { Channel1 = new LedType { Type = "Aer", Counts = 3 } }, StripeCountsInChannel = new byte[] { 0, 3, 0 } } },
                KrakenX_Cooler = new[] { new KrakenX { Name = "Kraken X62", LiquidTemperature = 31.5, FanRPM = 900, PumpSpeed = 60 } },
            };
            CamStandIn.Overlay = new OverlaySetting { Enabled = true, FontColor = System.Drawing.Color.FromArgb(255, 10, 20, 30), DisplayPosition = OverlayPosition.RightBottom };
            CamStandIn.Overlay.HotKeys.Overlay = System.Windows.Forms.Keys.F10;

            // The computer is serialized to the service and back again, so the object read back is
            // a copy, and its nested values are what the asserts compare.
            remote.SetData(computer);
            MyComputer back = remote.GetData();
            OverlaySetting overlay = ((ICAMRemoteObject)remote).GetOverlaySetting();

            Assert.Equal("Aer", back.HuePlusLed[0].AllChannelStatus.Channel1.Type);
            Assert.Equal(3, back.HuePlusLed[0].StripeCountsInChannel[1]);
            Assert.Equal(31.5, back.KrakenX_Cooler[0].LiquidTemperature);
            Assert.Equal(900, back.KrakenX_Cooler[0].FanRPM);
            // Colours are compared by their ARGB value because Color equality also compares how
            // the colour was made, not only its value.
            Assert.Equal(CamStandIn.Overlay.FontColor.ToArgb(), overlay.FontColor.ToArgb());
            Assert.Equal(OverlayPosition.RightBottom, overlay.DisplayPosition);
            Assert.Equal(System.Windows.Forms.Keys.F10, overlay.HotKeys.Overlay);
        }

        [Fact]
        public void OverlaySettingRoundTripsThroughXml()
        {
            var setting = new OverlaySetting { FontFamily = "Arial", FontSize = 16, FontColor = System.Drawing.Color.FromArgb(200, 1, 2, 3) };
            setting.OverlayLocation.X = 40;
            setting.DisplayItems.Timer = true;
            var serializer = new XmlSerializer(typeof(OverlaySetting));
            var writer = new StringWriter();

            serializer.Serialize(writer, setting);
            // Reading the written text back checks that the colour, the nested location, the
            // display items and the font size all survive the XML form.
            var back = (OverlaySetting)serializer.Deserialize(new StringReader(writer.ToString()));

            Assert.Equal(setting.FontColor.ToArgb(), back.FontColor.ToArgb());
            Assert.Equal(40, back.OverlayLocation.X);
            Assert.True(back.DisplayItems.Timer);
            Assert.Equal(16, back.FontSize);
        }
    }
}
