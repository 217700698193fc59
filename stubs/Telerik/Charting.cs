// Stand-in for Telerik UI for WPF (commercial, not served): the chart data types the CAM UI names (Telerik.Charting).
// A renderer stand-in: it holds the data it is given and draws nothing.
namespace Telerik.Charting
{
    public class ChartNode
    {
        public int Index { get; set; }
    }

    public class DataPoint : ChartNode
    {
        public object Label { get; set; }
        public object DataItem { get; set; }
    }

    public class CategoricalDataPoint : DataPoint
    {
        public double? Value { get; set; }
        public object Category { get; set; }
    }

    public class DataTuple
    {
        public DataTuple(object first, object second)
        {
            FirstValue = first;
            SecondValue = second;
        }

        public object FirstValue { get; set; }
        public object SecondValue { get; set; }
    }
}
