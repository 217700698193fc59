using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

namespace CAM.Tests.Hardware
{
    /// <summary>
    /// Runs an action with the working directory set to a new empty folder (the project's records use relative paths).
    /// </summary>
    internal static class InTempFolder
    {
        /// <summary>
        /// The working directory is process-wide, so every test that changes it must hold this
        /// lock.
        /// </summary>
        public static readonly object Lock = new object();

        public static void Run(Action<string> action)
        {
            lock (Lock)
            {
                string previous = Directory.GetCurrentDirectory();
                string dir = Path.Combine(Path.GetTempPath(), "cam-hw-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                Directory.SetCurrentDirectory(dir);
                // The old directory is restored even when the action throws, so later tests do not
                // run inside a stale temp folder.
                try { action(dir); }
                finally { Directory.SetCurrentDirectory(previous); }
            }
        }

        /// <summary>
        /// CallerFilePath is fixed at compile time, so this finds the Data folder next to the
        /// source file. That folder must exist where the tests run.
        /// </summary>
        public static string DataFile(string name, [CallerFilePath] string source = "")
        {
            return Path.Combine(Path.GetDirectoryName(source), "Data", name);
        }
    }

    // the records and settings use the working directory and static state that the core shares: run alone
    [CollectionDefinition("Hardware", DisableParallelization = true)]
    public class HardwareCollection { }
}
