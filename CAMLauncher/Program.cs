/*
 * Launches the CAM application. If a process whose name contains "CAM_V" is running, it first
 * calls OpenCam on that process's remoting object through ClientConnection. It then writes an
 * empty marker file in the user profile when started with -autostart. Finally it runs the
 * scheduled task named CAM. Any exception that escapes these steps is appended to a log under the
 * common documents folder.
 */
using System;
using System.Linq;
using System.IO;

using System.Diagnostics;
using System.Windows.Forms;

using CAMV2.Data;
using CAMV2.Data.Remoting;

namespace CAMLauncher
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // The name is matched by substring, so any running process containing "CAM_V"
                // counts, and only the first match is used.
                var cooperativeProcess = Process.GetProcesses()
                    .Where(a => a.ProcessName.Contains("CAM_V"))
                    .FirstOrDefault();

                if (cooperativeProcess != null)
                {
                    try
                    {
                        var c = new ClientConnection();
                        ICAMTestObject ti = c.RemoteObject;
                        // Even when this call succeeds, the launcher goes on to run the scheduled
                        // task below.
                        ti.OpenCam();
                    }

                    catch
                    {
                        // If the CAM manager is down, that means that there has been some crash. We should just
                        // continue launching as normal.
                    }
                }

                string[] args = Environment.GetCommandLineArgs();

                // args[0] is the executable path, so args[1] is the first real argument, and only
                // an exact "-autostart" match creates the marker file.
                if (args.Length > 1 && args[1] == "-autostart")
                {
                    File.WriteAllText(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\CAM_autostart-detection.xml", "");
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // The launcher starts the scheduled task instead of an executable and does not
                // wait for it to finish.
                Process.Start(new ProcessStartInfo() { FileName = "schtasks.exe", Arguments = " /run /TN CAM", WindowStyle = ProcessWindowStyle.Hidden });
            }

            catch (Exception ex)
            {
                // Write the error in a log
                string logsFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);

                if (!Directory.Exists(logsFolder + @"\CAM"))
                    Directory.CreateDirectory(logsFolder + @"\CAM");

                string fileName = logsFolder + @"\CAM\CAMLauncherFailed.log";

                // The writer opens in append mode, so earlier crash entries are kept.
                using (StreamWriter w = new StreamWriter(fileName, true))
                {
                    w.WriteLine("===Crash on CAMLauncher" + ex.ToString());
                    w.Flush();
                }
            }
        }
    }
}
