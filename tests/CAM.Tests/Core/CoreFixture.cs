/*
 * Starts one in-process core for every test in the "Core" collection and gives those tests helpers
 * to drive it. The constructor moves the process into a fresh temporary directory and writes the
 * sensor input and an hour-old history file there. It then starts the core and blocks until the
 * core reports that it is running, so every file the core writes with a relative path lands in
 * that directory. While the core runs, WriteCpu rewrites the sensor input, Get calls the web API
 * and WaitFor polls a condition until a deadline.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.Remoting;
using System.Threading;
using CAMV2.Core;
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect;
using Newtonsoft.Json;
using Xunit;

namespace CAM.Tests.Core
{
    /// <summary>
    /// One core for all core tests, started as CAM_V3's start does: crash handler, Initialize, LoadCAMSetting,
    /// the IPC server channel "CAMIPCV2" with "Server" = CAMRemoteObject, InternalRun off the calling thread,
    /// then wait for ServerIsRun. Its hardware is the OpenHardwareMonitor stand-in's JSON (CAM_OHM_SENSORS).
    /// </summary>
    public class CoreFixture
    {
        /// <summary>
        /// The crash handler fills this list from the core's threads, so every add is made under
        /// its lock; being static, the list outlives the fixture instance.
        /// </summary>
        public static readonly List<string> Crashes = new List<string>();
        public readonly string SensorsFile;
        public readonly HttpClient Http = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:9143/"), Timeout = TimeSpan.FromSeconds(20) };

        public CoreFixture()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cam-core-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Relative file names used here and inside the core now resolve to this new directory,
            // so each run starts with no earlier settings or history.
            Directory.SetCurrentDirectory(dir);
            SensorsFile = Path.Combine(dir, "sensors.json");
            // The sensor file exists before the variable points the core at it, so the very first
            // reading is already 50 °C.
            WriteCpu(50);
            Environment.SetEnvironmentVariable("CAM_OHM_SENSORS", SensorsFile);
            Environment.SetEnvironmentVariable("CAM_BROADCAST_ADDRESS", "127.0.0.1");
            // an hour of history saved by an earlier run, at 77 °C
            DateTime earlier = DateTime.Now.AddHours(-1);
            File.WriteAllText("DataHistory-Hour.json", JsonConvert.SerializeObject(new[] { new GraphXMLStructure { NowTime = new TimeNow
            {
                Year = earlier.Year, Month = earlier.Month, Day = earlier.Day, Hour = earlier.Hour, Cpus = new[] { new GraphDeviceNode { Name = "Test CPU", Temperature = 77 } }
            } } }));

            CriticalCrashContext.CrashHandler = message => { lock (Crashes) Crashes.Add(message); };
            EntryPoint.Initialize();
            EntryPoint.LoadCAMSetting();
            IpcHost.EnsureServerChannel();
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(CAMRemoteObject), "Server", WellKnownObjectMode.Singleton);
            EntryPoint.TriggerNotifyingAt = 1;
            // The thread is a background thread, so the test process can exit while the run loop
            // still spins.
            new Thread(EntryPoint.InternalRun) { IsBackground = true }.Start();
            // The core gets up to 60 seconds to come up; a timeout throws from the constructor,
            // and that fails the fixture for the whole collection.
            WaitFor(() => EntryPoint.ServerIsRun, 60);
        }

        public void WriteCpu(double temperature)
        {
            // The JSON is built by concatenation and the temperature prints in its ToString form,
            // so 50 gives "Value": 50; CPU load stays at 30 and memory load at 42.
            File.WriteAllText(SensorsFile, "{ \"Hardware\": [ { \"Name\": \"Test CPU\", \"HardwareType\": \"CPU\", \"Sensors\": [" +
                " { \"Name\": \"CPU Core #1\", \"SensorType\": \"Temperature\", \"Value\": " + temperature + " }," +
                " { \"Name\": \"CPU Core #1\", \"SensorType\": \"Load\", \"Value\": 30 } ] }," +
                " { \"Name\": \"Memory\", \"HardwareType\": \"RAM\", \"Sensors\": [ { \"Name\": \"Memory\", \"SensorType\": \"Load\", \"Value\": 42 } ] } ] }");
        }

        public string Get(string path)
        {
            // This blocks on the task, so a non-success status or the 20-second client timeout
            // comes out as an exception from Result.
            return Http.GetStringAsync(path).Result;
        }

        public static void WaitFor(Func<bool> condition, int seconds)
        {
            // The condition is checked before each sleep, so one that is already true returns at
            // once; otherwise it is polled every 200 ms, about 75 times over 15 seconds, and the
            // wait fails with "timed out" once the deadline passes.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(200);
            }
        }
    }

    /// <summary>
    /// One CoreFixture is shared by every class marked [Collection("Core")], and those classes run
    /// one after another because they share the core's static state.
    /// </summary>
    [CollectionDefinition("Core", DisableParallelization = true)]
    public class CoreCollection : ICollectionFixture<CoreFixture> { }
}
