namespace CAMV2.V2_Class
{
    /// <summary>Time spent and clicks on one tracked action.</summary>
    public class SpendTimeTracker
    {
    }
}
