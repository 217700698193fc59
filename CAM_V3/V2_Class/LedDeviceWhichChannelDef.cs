namespace CAMV2.V2_Class
{
    /// <summary>Which channels of a two-channel lighting device are selected (the pages' WhichChannelSelect).</summary>
    public enum LedDeviceWhichChannelDef
    {
        /// <summary>
        /// Values match the integer WhichChannelSelect switched on in LightingPageHelper.
        /// </summary>
        Both = 0,
        Logo = 1,
        Ring = 2
    }
}
