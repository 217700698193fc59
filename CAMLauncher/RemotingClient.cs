using System;
using CAMV2.Data.Remoting;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;

namespace CAMLauncher
{
    public class ClientConnection
    {
        private ICAMTestObject _remotingObject = null;
        public ICAMTestObject RemoteObject
        {
            get
            {
                if (_remotingObject == null) Initialize();
                return _remotingObject;
            }
        }

        /// <summary>
        /// Gets the remote object.
        /// </summary>
        private void Initialize()
        {
            IpcChannel serverChannel = new IpcChannel();
            ChannelServices.RegisterChannel(serverChannel, false);
            // GetObject only builds a proxy, so an unreachable server shows up as an exception on
            // the first method call.
            _remotingObject = (ICAMTestObject)Activator.GetObject(typeof(ICAMTestObject), "ipc://CAMIPCV2/Test");
        }
    }
}
