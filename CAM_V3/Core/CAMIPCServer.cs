/*
 * Registers CAMRemoteObject and CAMTestObject as singleton remoting services under the URIs
 * "Server" and "Test", so one shared instance of each serves every remote call; a registration
 * failure is posted as an error instead of thrown.
 */
using CAMV2.Testing;
using CAMV2.Hardware.Detect;
using System;
using System.Runtime.Remoting;

namespace CAMV2.Core
{
    public static class CAMIPCServer
    {
        public static void Intialize()
        {
            try
            {
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(CAMRemoteObject), "Server", WellKnownObjectMode.Singleton);
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(CAMTestObject), "Test", WellKnownObjectMode.Singleton);
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }

        }
    }
    
}
