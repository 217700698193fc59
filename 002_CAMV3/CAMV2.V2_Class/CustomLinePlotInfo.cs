namespace CAMV2.V2_Class
{
    /// <summary>A point of a custom fan curve (temperature, percentage).</summary>
    public class CustomLinePlotInfo
    {
    }
}
