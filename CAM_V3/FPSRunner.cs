namespace CAMV2
{
    /// <summary>State of the in-game FPS overlay as the overlay settings page last set it.</summary>
    public static class FPSRunner
    {
        /// <summary>
        /// Only stores the flag; nothing here starts or stops the overlay.
        /// </summary>
        public static bool OverlayEnable { get; set; }
    }
}
