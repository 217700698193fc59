namespace CAMV2
{
    /// <summary>State of the in-game FPS overlay.</summary>
    public static class FPSRunner
    {
    }
}
