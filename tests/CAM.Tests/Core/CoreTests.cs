/*
 * Exercises the running core through its web API via the fixture's HttpClient, through
 * ComputerDataHub calls in process, through the IPC remote object, through streams plugged into
 * the device control classes and through the UDP announcement. Every test works on the single core
 * the fixture started, so state changed here stays for later tests. Switches that other tests
 * depend on are set back in finally blocks, and the minute list is put back after it has been
 * emptied. Many checks wait with CoreFixture.WaitFor because the core updates on its own thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using CAMV2.Core;
using CAMV2.Core.XMLRecord;
using CAMV2.Data.HardwareStructure;
using CAMV2.Data.Remoting;
using CAMV2.Hardware.Detect;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CAM.Tests.Core
{
    [Collection("Core")]
    public class CoreTests
    {
        private readonly CoreFixture _core;

        public CoreTests(CoreFixture core)
        {
            _core = core;
        }

        /// <summary>
        /// Setting the next-minute time two minutes into the past makes the core's loop record a
        /// minute now. The method then waits up to 15 seconds for the list to grow, or for it to
        /// stand at 60, where it may not grow.
        /// </summary>
        private static void RecordMinuteNow()
        {
            int before = EntryPoint.MinDataList.Count;
            EntryPoint.RecordMinuteTime = DateTime.Now.AddMinutes(-2);
            CoreFixture.WaitFor(() => EntryPoint.MinDataList.Count > before || EntryPoint.MinDataList.Count == 60, 15);
        }

        [Fact]
        public void TheCoresStartStepsCountForTheLoginsLoadingBar()
        {
            // App.OnStartup posts 1-5, the window 6 and one of 7/8/9; the core's steps are these 13 (14 is posted without a suppress interval)
            var steps = new[] { 10, 11, 12, 13, 15, 16, 17, 18, 19, 20, 21, 22, 23 };
            // ToArray takes a snapshot because the core thread keeps adding to the list; the dot
            // after the number keeps step 10 from matching a message that starts with
            // "------100.".
            CoreFixture.WaitFor(() => steps.All(n => GlobalMessageQueue.LoadingProcessList.ToArray().Any(m => m.StartsWith("------" + n + "."))), 15);
        }

        [Fact]
        public void WebApiAnswersWithTheInputReadings()
        {
            // The lifetime route answers first; then a minute is recorded and the period history
            // is saved, so every list below has an entry.
            Assert.Equal("alive", _core.Get("lifetime"));
            RecordMinuteNow();
            // The per-period history is saved now from the core's current node and computer, so
            // the hour, week, month and year lists hold the 50 °C reading.
            EntryPoint._graphProcess.SaveXMLPerPeriod(EntryPoint._aNode, EntryPoint._computer);

            // The minute list is an array of computers, while the period lists wrap each reading
            // in NowTime, hence the two different paths.
            Assert.Equal(50, (double)JArray.Parse(_core.Get("GetMinuteList"))[0]["CPUs"][0]["Temperature"]);
            // p0 is the current month number minus one, for example 4 in May, and p1 is passed as
            // false.
            foreach (string path in new[] { "GetHourList", "GetWeekList", "GetMonthList", "GetYearList?p0=" + (DateTime.Now.Month - 1) + "&p1=false" })
                Assert.Equal(50, (double)JArray.Parse(_core.Get(path))[0]["NowTime"]["Cpus"][0]["Temperature"]);
            foreach (string path in new[] { "GetKrakenList", "GetGridList", "GetHueList" })
                Assert.False(JToken.Parse(_core.Get(path)).HasValues); // no such device in the input
        }

        [Fact]
        public void HistoryListsAtTheStartComeInTheShapeTheChartsIndex()
        {
            var hub = new ComputerDataHub();
            // The hub's lists are read only after the first report has filled in the CPU name,
            // since the test compares that name.
            CoreFixture.WaitFor(() => EntryPoint._computer._aComputer.CPUs[0].Name != null, 15); // the window opens ADVANCED on the first report
            List<MyComputer> minutes;
            // The hub is asked while the list is empty, as just after a start; the swap runs under
            // the list's lock, and the recorded minutes go back in so later tests still see them.
            lock (EntryPoint.MinDataList)
            {
                // the first minute after a fresh start: nothing recorded yet
                var recorded = EntryPoint.MinDataList.ToList();
                EntryPoint.MinDataList.Clear();
                minutes = hub.Get60MinuteList();
                EntryPoint.MinDataList.AddRange(recorded);
            }
            List<GraphXMLStructure> hours = hub.GetHourList(), days = hub.GetMonthList();
            Func<TimeNow, DateTime> time = t => new DateTime(t.Year, t.Month, t.Day, t.Hour, 0, 0);

            // Even with nothing recorded, the hub returns 60 entries, each carrying the current
            // CPU.
            Assert.Equal(60, minutes.Count); // AdvancedPanelDashboard.MinuteUnitUpdate reads [0]
            Assert.All(minutes, m => Assert.Equal("Test CPU", m.CPUs.Single().Name));
            // The hour list must be 24 whole hours counting back one at a time from its first
            // entry, for example 14:00, 13:00 and on to 15:00 of the day before; the day list must
            // be 31 dates counting back from its first date.
            Assert.Equal(Enumerable.Range(0, 24).Select(i => time(hours[0].NowTime).AddHours(-i)), hours.Select(h => time(h.NowTime)));
            Assert.Equal(Enumerable.Range(0, 31).Select(i => time(days[0].NowTime).Date.AddDays(-i)), days.Select(d => time(d.NowTime).Date));
            Assert.All(hours.Concat(days), h => Assert.Single(h.NowTime.Cpus));
            Assert.Contains(hours, h => h.NowTime.Cpus[0].Temperature == 77); // saved before the start, loaded by Initialize
        }

        [Fact]
        public void HddSwitchFromTheHubReachesTheDetector()
        {
            Assert.Null(EntryPoint._computer._aComputer.HDDs); // the detector starts with HDD detection off
            // Any new hub reaches the same core, so a second hub in finally is enough to switch
            // detection off again.
            new ComputerDataHub().SetHDDDetectionOption(true);
            // Turning detection off in finally keeps later tests from reading drives even when
            // this wait times out.
            try
            {
                // the HDDs are built (here without names: Mono has no WMI) and read each update from then on
                CoreFixture.WaitFor(() => EntryPoint._computer._aComputer.HDDs != null, 15);
            }
            finally { new ComputerDataHub().SetHDDDetectionOption(false); }
        }

        [Fact]
        public void DriveBenchmarkGivesResultsOrTheFailureValueThePageWaitsFor()
        {
            var hub = new ComputerDataHub();
            // Each poll reads all four speeds from a fresh result.
            Func<double[]> results = () => { var r = hub.GetDriveBenchmarkResult(); return new[] { r.SequentialRead, r.SequentialWrite, r.RandomRead, r.RandomWrite }; };

            // The benchmark runs on the temporary directory that the fixture made current, and it
            // gets up to 60 seconds to turn all four speeds positive.
            hub.StartHddBenchmarkSequential(Directory.GetCurrentDirectory(), "Test disk");
            CoreFixture.WaitFor(() => results().All(v => v > 0), 60);
            // A path that does not exist must turn all four speeds to -1; the first run left them
            // positive, so this wait can pass only on the new result.
            hub.StartHddBenchmarkSequential(Path.Combine(Directory.GetCurrentDirectory(), "no-such-drive"), "Gone");
            CoreFixture.WaitFor(() => results().All(v => v == -1), 15); // shown as N/A
        }

        [Fact]
        public void MalformedQueryAnswersEmptyAndTheServerGoesOn()
        {
            // A non-numeric month gives an empty body rather than an error status, because Get
            // would throw on an error status.
            Assert.Equal("", _core.Get("GetYearList?p0=x&p1=y"));
            // "2020" is not in the 14-digit form the history route reads, yet the answer is still
            // a JSON array.
            Assert.Equal(JTokenType.Array, JToken.Parse(_core.Get("GetGameHistory?date=2020")).Type); // bad date: every game
            // The lifetime route still answering shows that the bad queries did not stop the
            // server.
            Assert.Equal("alive", _core.Get("lifetime"));
        }

        [Fact]
        public void CsGoGameStatePostReachesTheDetector()
        {
            // The game-state document has matching provider and player ids, a live round and the
            // player's state; the test checks only that it comes back unchanged.
            string state = "{\"provider\":{\"steamid\":\"7\"},\"map\":{\"round\":3},\"round\":{\"phase\":\"live\"},\"player\":{\"steamid\":\"7\",\"name\":\"tester\",\"team\":\"CT\",\"activity\":\"playing\"," +
                "\"state\":{\"health\":75,\"armor\":10,\"helmet\":true,\"flashed\":0,\"smoked\":0,\"burning\":0,\"money\":800,\"round_kills\":1,\"round_killhs\":0}}}";
            var response = _core.Http.PostAsync("GetCsGoInfo", new StringContent(state, Encoding.UTF8, "application/json")).Result;

            Assert.Equal(state, response.Content.ReadAsStringAsync().Result); // answered only when the detector took the state
        }

        [Fact]
        public void IpcServerObjectReachesTheRunningCore()
        {
            // This is the client connection an overlay process would use, so the calls below cross
            // the IPC channel into the fixture's CAMRemoteObject.
            ICAMRemoteObject remote = GARRIDEX.Remoting.CAMConnection.GetInstance();
            string rendered = null;
            EventHandler<MessageSubscribeArgs> onMessage = (s, e) => { if (e.MessageType == MessageType.RenderMessage) rendered = e.Message; };
            // The handler keeps only a RenderMessage, and it is removed before the asserts so that
            // the core does not keep it after this test.
            GlobalMessageQueue.MessageReceive += onMessage;

            // The rendered text must already be set when this call returns, so the message is
            // passed on before the remote call completes.
            remote.ReceiveMessage("overlay ready");

            GlobalMessageQueue.MessageReceive -= onMessage;
            Assert.Equal(50, remote.GetData().CPUs[0].Temperature);
            Assert.Equal("guest", remote.GetAccount());
            Assert.NotNull(remote.GetOverlaySetting());
            Assert.Equal("overlay ready", rendered);
        }

        [Fact]
        public void FpsSamplesOverIpcGiveTheGameHistory()
        {
            ICAMRemoteObject remote = GARRIDEX.Remoting.CAMConnection.GetInstance();
            CAMRemoteObject.OverlaySettings.Enabled = true;
            LoginAccountAPI.IfAnyAccountLogin = true; // samples are kept only with the overlay on and an account
            try
            {
                DateTime start = DateTime.Now;
                // Five samples for one instance go out one second apart, with FPS values 60 to 64.
                for (int i = 0; i < 5; i++)
                    remote.ReceiveFPSData(new FPSDataEntity { InstanceID = "game-1", GameName = "Test Game", RecordTime = start.AddSeconds(i), RawFPS = 60 + i, Resolution = "1920x1080" });
                // The wait ends once a per-second record list starts with this instance, which
                // shows the samples were taken in.
                CoreFixture.WaitFor(() => FPSRecordProcessor.FPSRecordListsSec.ToArray().Any(a => a.Count > 0 && a[0].InstanceID == "game-1"), 15);
            }
            finally { LoginAccountAPI.IfAnyAccountLogin = false; }

            // The date is one day back in 14-digit year-to-second form, so games recorded during
            // this test fall after it.
            var history = JArray.Parse(_core.Get("GetGameHistory?date=" + DateTime.Now.AddDays(-1).ToString("yyyyMMddHHmmss")));
            // The game list comes back as an array of lists, and the first entry of the first list
            // must be this instance.
            var lists = JArray.Parse(_core.Get("GetGameList?id=game-1"));
            Assert.Contains(history, a => (string)a["InstanceID"] == "game-1");
            Assert.Equal("game-1", (string)lists[0][0]["InstanceID"]);
        }

        [Fact]
        public void HubAnswersTheLocalUi()
        {
            var hub = new ComputerDataHub();
            // Reports start before a minute is recorded, so the minute list below has an entry at
            // 50 °C.
            hub.StartReport();
            RecordMinuteNow();

            Assert.Equal(50, hub.GetMinuteList(0, true).CPUs[0].Temperature);
            // Once minutes are recorded, the 60-minute list is as long as the recorded list,
            // unlike the 60 entries returned after an empty start.
            Assert.Equal(EntryPoint.MinDataList.Count, hub.Get60MinuteList().Count);

            // The setting goes through a hub download, a change, a hub upload, a reload from disk
            // and a fresh download; "Deutsch" surviving the reload shows the upload was written
            // where LoadCAMSetting reads, and the language stays changed for later tests.
            CamPageRootTabItem setting = hub.DownloadCAMSetting();
            setting.CAMSetting.Language = "Deutsch";
            hub.UploadCAMSetting(setting);
            EntryPoint.LoadCAMSetting();
            Assert.Equal("Deutsch", new ComputerDataHub().DownloadCAMSetting().CAMSetting.Language);
        }

        [Fact]
        public void KrakenXSettingsFromTheHubLeaveForTheDevice()
        {
            var device = new RecordingStream();
            // The recording stream is opened as the only device, with serial KX-1, so every report
            // the controller writes lands in its lists.
            EntryPoint._controlKrakenX.HidHelper.OpenDevices(5902, new List<Stream> { device }, new List<string> { "KX-1" });
            var setting = new KrakenXSettingStructure();
            setting.InitialKrakenXSettings(DateTime.Now, 0);
            // The first cooling page is set to mode 0 with a manual speed of 77, and 77 is then
            // looked for both in a report and in the saved file.
            setting.CoolingPage[0].Mode = 0;
            setting.CoolingPage[0].ManualSpeed = 77;
            var hub = new ComputerDataHub();

            hub.UpdateServerKrakenXLightingSetting(new List<KrakenXSettingStructure> { setting }, false);
            // This is the number of bytes written by the lighting update; it is used below to skip
            // the lighting reports.
            int lightingBytes = device.Written.Count;
            hub.UpdateServerKrakenXFanSetting(new List<KrakenXSettingStructure> { setting });

            Assert.True(lightingBytes > 0);
            // Dividing by 65 counts each earlier write as 65 bytes, so 130 lighting bytes skip the
            // first 2 reports; only the fan update's reports are searched, and one of them must
            // carry 77 at byte 4.
            Assert.Contains(device.Reports.Skip(lightingBytes / 65), r => r[0] == 0x02 && r[1] == 0x4D && r[2] == 0 && r[4] == 77);
            // The fan setting is also saved to TuningSettings.json in the fixture's directory.
            Assert.Equal(77, JObject.Parse(File.ReadAllText("TuningSettings.json"))["KrakenXSettingsList"][0]["CoolingPage"][0]["ManualSpeed"]);
        }

        [Fact]
        public void NotificationSettingsDecideWhenAReadingGivesARecord()
        {
            Func<bool> hasCpuTempRecord = () => JArray.Parse(_core.Get("GetNotifyList")).Any(r => (int)r["Type"] == (int)DataXMLRecord.AlertType.cpuTemp);
            System.Threading.Thread.Sleep(4000); // a few notification rounds at 50 °C under the default limit
            Assert.False(hasCpuTempRecord());

            // A copy is changed, so the core's own Notification object changes only through
            // SetNotificationSettings. The new limit of 45 is below the 50 °C reading, so a record
            // must appear within 15 seconds, and the lowered limit stays for later tests.
            var setting = DeepCloneHelper.DeepClone(EntryPoint.Notification);
            setting.BasicSetting.CpuTemperatureUpperLimit = 45;
            new ComputerDataHub().SetNotificationSettings(setting);

            CoreFixture.WaitFor(hasCpuTempRecord, 15);
        }

        [Fact]
        public void HuePlusLightingFromTheHubLeavesAtTheSerialPort()
        {
            // The device answers by the first byte of each command: two fixed replies for two
            // command bytes, and a single 0x01 byte for any other command.
            var device = new CAM.Tests.Devices.DeviceStream
            {
                Reply = command => command[0] == 0x8d ? new byte[] { 0, 0x12, 0x34, 0, 2 }
                                 : command[0] == 0x8c ? new byte[] { 0xC4, 0, 3, 0, (byte)'V' }
                                 : new byte[] { 0x01 }
            };
            // Only the port named HUECORE opens onto the test device; opening any other port
            // throws.
            MyProtocol.MySerialPortProcess.OpenPortStream = port => port.PortName == "HUECORE" ? device : throw new InvalidOperationException();
            MyProtocol.MySerialPortProcess.DevicePortList.Add(new MyProtocol.DevicePort { Device = "HuePlus", PortName = "HUECORE", BaudRate = 256000 });
            // Detection runs through the registered port and fills in the settings list that is
            // read below.
            EntryPoint._controlHuePlus.DetectDevice(ref EntryPoint.TuningSettings); // as the core's port loop does
            // A copy is changed, so the new lighting reaches the core only through the hub.
            var settings = DeepCloneHelper.DeepClone(EntryPoint.TuningSettings.HuePlusSettingsList);
            var page = settings[0].LightingPage;
            page.WhichTabSelect = "PRESET";
            // Both channels' LEDs are switched off, and the preset tab gets one FIXED profile with
            // the colour R 9, G 8, B 7 at speed 2.
            page.Channels.LogoLed.IsLedOnOff = page.Channels.RingLed.IsLedOnOff = 0;
            page.PresetTab.CurrentSelectMode = new PresetChannelInfo
            {
                Name = "FIXED", ProfileIndex = 0,
                ProfileInfoList = new List<PresetSettings> { new PresetSettings { ColorThList = new List<ColorRGB> { new ColorRGB { R = 9, G = 8, B = 7 } }, Speed = 2 } }
            };

            new ComputerDataHub().UpdateServerHuePlusLightingSetting(settings);

            // Writes can arrive from another thread, so the list is read under its lock; the
            // expected write is 125 bytes long, with bytes 5 to 7 holding 8, 9 and 7, which is the
            // colour in G, R, B order.
            lock (device.Writes)
                Assert.Contains(device.Writes, w => w.Length == 125 && w[0] == 0x4B && w[2] == 0x00 && w[5] == 8 && w[6] == 9 && w[7] == 7);
        }

        [Fact]
        public void LanBroadcastAnnouncesThisHost()
        {
            // The client binds loopback port 2333, where the fixture's broadcast address sends the
            // announcement; Receive throws if nothing arrives within five seconds.
            using (var udp = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 2333)))
            {
                udp.Client.ReceiveTimeout = 5000;
                var from = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0);
                var data = JsonConvert.DeserializeObject<BoardcastingData>(Encoding.ASCII.GetString(udp.Receive(ref from)));

                Assert.Equal(System.Net.Dns.GetHostName(), data.HostName);
                Assert.False(string.IsNullOrEmpty(data.IP));
            }
        }

        [Fact]
        public void HubLoginSendsTheEmailAndPasswordAsTyped()
        {
            var sent = new List<Uri>();
            // Requests whose address starts with the registered prefix go to the recorder, which
            // keeps the address and throws, so nothing leaves the machine and the login call
            // returns through its own error path.
            System.Net.WebRequest.RegisterPrefix("https://api.vendor.example/", new RecordingRequestCreator(sent));

            new ComputerDataHub().AuthenticateAccount("ann+cam@example.com", "p&ss+1");

            // The query is split at & and = and each value is decoded; had the email and password
            // been sent unencoded, the & in the password would split it and each + would decode to
            // a space.
            var query = sent.Single().Query.TrimStart('?').Split('&').Select(p => p.Split('='))
                .ToDictionary(p => p[0], p => System.Net.WebUtility.UrlDecode(p[1]));
            Assert.Equal("ann+cam@example.com", query["email"]);
            Assert.Equal("p&ss+1", query["password"]);
        }

        private class RecordingRequestCreator : System.Net.IWebRequestCreate
        {
            private readonly List<Uri> _sent;

            public RecordingRequestCreator(List<Uri> sent) { _sent = sent; }

            public System.Net.WebRequest Create(Uri uri)
            {
                _sent.Add(uri);
                // Every request fails after its address has been recorded.
                throw new System.Net.WebException("no account server here");
            }
        }

        private class RecordingStream : MemoryStream
        {
            public readonly List<byte[]> Reports = new List<byte[]>();
            public List<byte> Written = new List<byte>();

            /// <summary>
            /// Sleeping before returning no bytes keeps a reading loop from spinning on a device
            /// that never sends anything.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count) { System.Threading.Thread.Sleep(50); return 0; }

            public override void Write(byte[] buffer, int offset, int count)
            {
                // Each write is kept both as one report and in the flat byte list, and the lock
                // covers both lists because the writer may run on another thread.
                lock (Reports) { Reports.Add(buffer.Skip(offset).Take(count).ToArray()); Written.AddRange(buffer.Skip(offset).Take(count)); }
            }
        }
    }
}
