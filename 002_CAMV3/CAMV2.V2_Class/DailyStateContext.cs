namespace CAMV2.V2_Class
{
    /// <summary>Per-day tracking state kept on disk.</summary>
    public static class DailyStateContext
    {
    }
}
