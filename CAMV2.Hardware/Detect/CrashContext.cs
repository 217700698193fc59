/*
 * Process-wide crash callback that takes a string message; it stays null until some code assigns
 * it.
 */
using System;

namespace CAMV2.Hardware.Detect
{
    public static class CriticalCrashContext
    {
        public static Action<string> CrashHandler = null;
    }
}
