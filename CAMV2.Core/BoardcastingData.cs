namespace CAMV2.Core
{
    /// <summary>
    /// What BoardcastHelper sends (as JSON) to each subnet's broadcast address on UDP 2333.
    /// </summary>
    public class BoardcastingData
    {
        /// <summary>
        /// Taken from Dns.GetHostName at send time.
        /// </summary>
        public string HostName { get; set; }
        /// <summary>
        /// The local address the datagram was sent for, not its target.
        /// </summary>
        public string IP { get; set; }
    }
}
