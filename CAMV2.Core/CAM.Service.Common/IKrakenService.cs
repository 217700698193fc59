namespace CAM.Service.Common
{
    /// <summary>
    /// Remoting contract of the acCAMService Windows service ("ipc://CAM:8234/Kraken.rem"), as EntryPoint.PauseKrakenService calls it.
    /// </summary>
    public interface IKrakenService
    {
        /// <summary>
        /// The only operation the core can call through this contract.
        /// </summary>
        void Pause();
    }
}
