namespace CAMV2.V2_Class
{
    /// <summary>A data item of a chart point.</summary>
    public class ChartNode
    {
    }
}
