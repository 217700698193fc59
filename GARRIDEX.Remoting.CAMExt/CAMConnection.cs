/*
 * Lazily creates a client proxy to a remote object over a .NET Remoting IPC channel and caches it,
 * so later calls reuse it.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using CAMV2.Data.Remoting;

namespace GARRIDEX.Remoting
{
    public static class CAMConnection
    {
        private static ICAMRemoteObject _remotingObject = null;

        public static ICAMRemoteObject GetInstance()
        {
            if (_remotingObject == null)
            {
                IpcChannel channel = new IpcChannel();

                // Any exception from channel registration is ignored, so a failed registration
                // never stops the proxy from being created.
                try
                {
                    ChannelServices.RegisterChannel(channel, false);
                }
                catch (Exception)
                {
                }

                // GetObject only builds a proxy without contacting the server, so connection
                // failures appear on the first remote call.
                _remotingObject = (ICAMRemoteObject)Activator.GetObject(typeof(ICAMRemoteObject), @"ipc://CAMIPCV2/Server");
                return _remotingObject;
            }
            else return _remotingObject;
        }
    }
}
