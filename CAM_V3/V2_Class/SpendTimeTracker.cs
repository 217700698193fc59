namespace CAMV2.V2_Class
{
    /// <summary>Time spent and clicks on one tracked action.</summary>
    public class SpendTimeTracker
    {
        public string ActionName { get; set; }
        public double SpendTimeByMinutes { get; set; }
        public int ClickCounts { get; set; }
    }
}
