using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
    // net48 lacks it; the compiler only needs the name.
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace CAM.Tests
{
    internal static class TestWorkingFolder
    {
        /// <summary>The program keeps its records in the working folder: tests start in a new empty one, not in the repository.</summary>
        [ModuleInitializer]
        internal static void Enter()
        {
            // A fresh GUID per run keeps earlier runs' records out.
            string dir = Path.Combine(Path.GetTempPath(), "cam-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Process-wide; set at module load, before any test, so relative paths resolve here.
            Directory.SetCurrentDirectory(dir);
        }
    }
}
