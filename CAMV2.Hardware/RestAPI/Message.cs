namespace CAMV2.Hardware.RestAPI
{
    /// <summary>
    /// Result of an account API call: "True" or the error text, and the session token.
    /// </summary>
    public class Message
    {
        /// <summary>
        /// Compared as text, not as a bool: "True" or an error message.
        /// </summary>
        public string Status { get; set; }
        public string Token { get; set; }
    }
}
