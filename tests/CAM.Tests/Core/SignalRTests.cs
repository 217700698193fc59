/*
 * Connects the SignalR client to the core's ComputerHub on the web API's address and asks it for
 * reports. The test checks that a report arrives within 15 seconds and that GetMinuteList answers.
 * It also checks that an unknown method fails without breaking the connection.
 */
using System;
using System.Threading.Tasks;
using CAMV2.Data.HardwareStructure;
using Microsoft.AspNet.SignalR.Client;
using Xunit;

namespace CAM.Tests.Core
{
    /// <summary>Another PC's CAM as TransparentHubConnection reaches it: the real SignalR client against the core's hub.</summary>
    [Collection("Core")]
    public class SignalRTests
    {
        private readonly CoreFixture _core;

        public SignalRTests(CoreFixture core)
        {
            _core = core;
        }

        [Fact]
        public async Task RemoteClientGetsReportsAndHubResults()
        {
            using (var connection = new HubConnection("http://127.0.0.1:9143/"))
            {
                IHubProxy hub = connection.CreateHubProxy("ComputerHub");
                var report = new TaskCompletionSource<MyComputer>();
                // TrySetResult keeps only the first report, and later reports are ignored.
                hub.On<MyComputer>("Report", data => report.TrySetResult(data));
                await connection.Start();

                await hub.Invoke("StartReport");
                // WhenAny returns whichever task finishes first, so Assert.Same below tells a
                // report apart from the 15-second timeout.
                Task done = await Task.WhenAny(report.Task, Task.Delay(15000));
                MyComputer minute = await hub.Invoke<MyComputer>("GetMinuteList", 0, true);
                await Assert.ThrowsAnyAsync<Exception>(() => hub.Invoke("NoSuchMethod"));
                // A second call after the failed one shows that the connection still works.
                MyComputer again = await hub.Invoke<MyComputer>("GetMinuteList", 0, true);

                Assert.Same(report.Task, done);
                Assert.Equal(50, report.Task.Result.CPUs[0].Temperature);
                Assert.NotNull(minute);
                Assert.NotNull(again);
            }
        }
    }
}
