namespace CAMV2.V2_Class
{
    /// <summary>A record of tracked actions.</summary>
    public class CAMTrack
    {
    }
}
