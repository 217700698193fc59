namespace CAMV2.V2_Class
{
    /// <summary>Builds the charts of an advanced section and keeps their sizes and series.</summary>
    public class GraphChartHelper
    {
    }
}
