/*
 * Provides a machine-wide named mutex so that separate processes take turns at a shared resource,
 * by default one named "Access_USB_Sensors". The constructor opens or creates the mutex and widens
 * its access rules. Callers then bracket their work with Acquire and Release on the same thread
 * and dispose the object afterwards.
 */
using System;
using System.Threading;
using System.Security.AccessControl;
using System.Security.Principal;
using CAMV2.Hardware.Detect;

namespace CAMV2.Core
{
    class SingleGlobalInstance : IDisposable
    {
        private Mutex mutex;

        void InitMutex(string name)
        {
            // Doubled braces emit literal ones, so "Access_USB_Sensors" becomes
            // Global\{Access_USB_Sensors}. The Global prefix places the name in the kernel
            // namespace shared by all sessions.
            string mutexId = string.Format("Global\\{{{0}}}", name);
            bool createdNew = false;

            try
            {
                // Opening first lets this process attach to a mutex another process already made.
                // Any failure to open, not only absence, leads to creating it, initially unowned.
                mutex = Mutex.OpenExisting(mutexId);
            }
            catch (Exception e) {
                createdNew = true;
            }
            if (createdNew)
            mutex = new Mutex(false, mutexId);
            try
            {
                // Granting the world SID full control lets processes under other accounts open and
                // wait on the same mutex. If setting these rules fails, the error is posted and
                // the mutex is still used.
                MutexAccessRule allowEveryoneRule = new MutexAccessRule(
                new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                 MutexRights.FullControl, AccessControlType.Allow);
                MutexSecurity securitySettings = new MutexSecurity();
                securitySettings.AddAccessRule(allowEveryoneRule);
                mutex.SetAccessControl(securitySettings);
            }
            catch (Exception e)
            {
                CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(e.StackTrace,
                MessageType.ERROR, -1);
            }

        }

        public bool hasHandle = false;
        public SingleGlobalInstance(string name)
        {
            InitMutex(name);
        }

        public SingleGlobalInstance()
            : this("Access_USB_Sensors")
        {
        }

        public void Acquire()
        {
            // Waits up to three minutes, then throws TimeoutException instead of returning false.
            // Call Release only after this returns normally.
            if (!mutex.WaitOne(TimeSpan.FromMinutes(3)))
                throw new TimeoutException("can't acquire port lock");
        }

        public void Release()
        {
            // ReleaseMutex throws unless the calling thread currently owns the mutex, so this must
            // run on the thread that called Acquire.
            mutex.ReleaseMutex();
        }

        public void Dispose()
        {
            if (mutex != null)
            {
                mutex.Close();
                mutex.Dispose();
            }
        }
    }
}
