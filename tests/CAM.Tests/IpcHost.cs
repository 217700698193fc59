using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using Xunit;

namespace CAM.Tests
{
    /// <summary>The IPC server channel "CAMIPCV2" that CAM_V3's start registers, once per test process.</summary>
    public static class IpcHost
    {
        private static readonly object _lock = new object();
        private static bool _registered;

        public static void EnsureServerChannel()
        {
            lock (_lock)
            {
                // A second server channel registration in one process throws, so later callers
                // stop here.
                if (_registered) return;
                ChannelServices.RegisterChannel(new IpcServerChannel("CAMIPCV2"), false);
                // Set only once registration succeeds, so a failed attempt is retried.
                _registered = true;
            }
        }
    }

    /// <summary>Tests that use IPC client channels run one at a time.</summary>
    [CollectionDefinition("IPC", DisableParallelization = true)]
    public class IpcCollection { }
}
