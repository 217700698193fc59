namespace CAMV2.V2_Class
{
    /// <summary>Tracked actions of the user.</summary>
    public class CAMTracker
    {
    }
}
