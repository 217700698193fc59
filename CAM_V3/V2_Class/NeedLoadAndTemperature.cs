namespace CAMV2.V2_Class
{
    /// <summary>Highest and lowest load and temperature of one part.</summary>
    public class NeedLoadAndTemperature
    {
        /// <summary>
        /// Both fields start null, so callers must create them before reading.
        /// </summary>
        public MaxMinDouble Load;
        public MaxMinDouble Temperature;
    }
}
