using System.Collections.Generic;
using CAMV2.Core.XMLRecord;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;

namespace CAMV2
{
    /// <summary>Told when a server connection (local hub or another PC) is up and can be invoked.</summary>
    public interface IConnectionReadyNotifyHandler
    {
        /// <summary>
        /// Given the connection, so the handler can invoke server methods on it.
        /// </summary>
        void Ready(ServerConnection connection);
    }

    /// <summary>Receives every "Report" of the hardware data.</summary>
    public interface IComputerDataHandler : IConnectionReadyNotifyHandler
    {
        /// <summary>
        /// Called with each hardware report from the local hub or the cloud connection, once per
        /// registration.
        /// </summary>
        void NotifyUpdate(MyComputer data);
    }

    /// <summary>Receives "BoardcastNotification".</summary>
    public interface INotificationHandelr : IConnectionReadyNotifyHandler
    {
        /// <summary>
        /// Called with each notification broadcast, on every handler in NotificationHandlers.
        /// </summary>
        void NotifyUpdate(NotificationStructure data);
    }

    /// <summary>Receives "BoardcastTuningSettings".</summary>
    public interface ITuningDataHandelr : IConnectionReadyNotifyHandler
    {
        void NotifyUpdate(TuningSettingStructure data);
    }

    /// <summary>Receives "BoardcastPrismSettings" (Hue+ settings).</summary>
    public interface IHuePlusDataHandelr : IConnectionReadyNotifyHandler
    {
        void NotifyUpdate(List<HuePlusXmlStructure> data);
    }
}
