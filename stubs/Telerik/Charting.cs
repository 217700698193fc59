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
        private object _label;

        // Without a label of its own, a point is labelled with its value.
        public object Label
        {
            get { return _label ?? DefaultLabel(); }
            set { _label = value; }
        }

        public object DataItem { get; set; }

        protected virtual object DefaultLabel()
        {
            return string.Empty;
        }
    }

    public class CategoricalDataPoint : DataPoint
    {
        public double? Value { get; set; }
        public object Category { get; set; }

        protected override object DefaultLabel()
        {
            return Value?.ToString() ?? string.Empty;
        }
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
