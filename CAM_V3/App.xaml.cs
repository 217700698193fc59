using System;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading.Tasks;
using System.Windows;
using CAMV2.Core;
using CAMV2.Hardware.Detect;

namespace CAMV2
{
    /// <summary>
    /// The start of CAM: the core (hardware, settings, web API, hub) and the IPC server run in this process,
    /// then the main window is shown.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Copied into CAMDataContext.CAMVersion at startup.
        /// </summary>
        public static string _currentVesrion = "2.5.05";

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // files are opened by relative path beside the exe
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            CAMV2.Data.CAMDataContext.CAMVersion = _currentVesrion;
            GlobalMessageQueue.PostMessage("------1.Set crash handler", MessageType.Developer, 0);
            // Set before the core starts, so failures reported through CrashHandler are posted as
            // errors.
            CriticalCrashContext.CrashHandler = message => GlobalMessageQueue.PostMessage(message, MessageType.Error);

            GlobalMessageQueue.PostMessage("------2.Initialize core", MessageType.Developer, 0);
            // Core initialization and settings loading run before the IPC channel is registered
            // and before the core thread starts.
            EntryPoint.Initialize();
            GlobalMessageQueue.PostMessage("------3.Load CAM setting", MessageType.Developer, 0);
            EntryPoint.LoadCAMSetting();

            GlobalMessageQueue.PostMessage("------4.Start IPC server", MessageType.Developer, 0);
            // The server channel is registered under the name "CAMIPCV2", after which the IPC
            // server is initialized.
            ChannelServices.RegisterChannel(new IpcServerChannel("CAMIPCV2"), false);
            CAMIPCServer.Intialize();

            GlobalMessageQueue.PostMessage("------5.Start core thread", MessageType.Developer, 0);
            // The core loop runs off the UI thread. The main window's connection polls
            // EntryPoint.ServerIsRun before starting.
            Task.Run(() => EntryPoint.InternalRun());

            CAMV2.MainWindow window = new CAMV2.MainWindow();
            // With -autostart, LoadCAMSetting hides the login window when login is remembered or
            // offline.
            window.IsAutoStartHide = e.Args.Contains("-autostart");
            MainWindow = window;
            window.Show();
        }
    }
}
