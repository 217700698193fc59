namespace CAMV2
{
    /// <summary>Time the user spends on pages.</summary>
    public class UserTimeTracker
    {
    }
}
