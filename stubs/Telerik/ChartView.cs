// Stand-in for Telerik UI for WPF (commercial, not served): the chart view types the CAM UI names
// (Telerik.Windows.Controls and Telerik.Windows.Controls.ChartView). A renderer stand-in: series, points and
// axes hold their data; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Charting;
using Telerik.Windows.Controls.ChartView;

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.ChartView")]

namespace Telerik.Windows.Controls
{
    public class RadCartesianChart : Control
    {
        public ObservableCollection<CartesianSeries> Series { get; } = new ObservableCollection<CartesianSeries>();
        public CartesianAxis HorizontalAxis { get; set; }
        public CartesianAxis VerticalAxis { get; set; }
        public ObservableCollection<ChartBehavior> Behaviors { get; } = new ObservableCollection<ChartBehavior>();
        public Style TrackBallLineStyle { get; set; }
        public Style TrackBallInfoStyle { get; set; }

        // Maps a point in the chart to (category, value) by the chart's size and the axes' ranges.
        public DataTuple ConvertPointToData(Point point)
        {
            double width = ActualWidth > 0 ? ActualWidth : 1, height = ActualHeight > 0 ? ActualHeight : 1;
            object first = point.X / width;
            if (HorizontalAxis is LinearAxis h)
                first = h.Minimum + (h.Maximum - h.Minimum) * point.X / width;
            object second = 1 - point.Y / height;
            if (VerticalAxis is LinearAxis v)
                second = v.Maximum - (v.Maximum - v.Minimum) * point.Y / height;
            return new DataTuple(first, second);
        }
    }
}

namespace Telerik.Windows.Controls.ChartView
{
    public abstract class CartesianAxis : Control
    {
        public bool ShowLabels { get; set; } = true;
        public Brush LineStroke { get; set; }
        public double LineThickness { get; set; }
        public double TickThickness { get; set; }
        public int LabelInterval { get; set; } = 1;
    }

    public class LinearAxis : CartesianAxis
    {
        public double Minimum { get; set; }
        public double Maximum { get; set; } = 100;
    }

    public class CategoricalAxis : CartesianAxis
    {
    }

    public abstract class DataPointBinding
    {
        public abstract object GetValue(object instance);
    }

    public class PropertyNameDataPointBinding : DataPointBinding
    {
        public string PropertyName { get; set; }

        public override object GetValue(object instance)
        {
            return instance?.GetType().GetProperty(PropertyName)?.GetValue(instance);
        }
    }

    public abstract class CartesianSeries : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(CartesianSeries));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataPointBinding ValueBinding { get; set; }
        public DataPointBinding CategoryBinding { get; set; }
        public DataTemplate PointTemplate { get; set; }
        public DataTemplate TrackBallTemplate { get; set; }
        public DataTemplate TrackBallInfoTemplate { get; set; }
    }

    public abstract class CategoricalSeries : CartesianSeries
    {
        public ObservableCollection<CategoricalDataPoint> DataPoints { get; } = new ObservableCollection<CategoricalDataPoint>();
    }

    public abstract class CategoricalStrokedSeries : CategoricalSeries
    {
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; } = 1;
    }

    public class LineSeries : CategoricalStrokedSeries
    {
    }

    public class BarSeries : CategoricalSeries
    {
        public Style DefaultVisualStyle { get; set; }
    }

    public abstract class ChartBehavior
    {
    }

    public class ChartTrackBallBehavior : ChartBehavior
    {
        public bool ShowIntersectionPoints { get; set; }
        public bool ShowTrackInfo { get; set; }
        public event EventHandler<TrackBallInfoEventArgs> TrackInfoUpdated;

        // Raised when the trackball moves over data points.
        public void OnTrackInfoUpdated(object sender, TrackBallInfoEventArgs args)
        {
            TrackInfoUpdated?.Invoke(sender, args);
        }
    }

    public class DataPointInfo
    {
        public DataPoint DataPoint { get; set; }
        public CartesianSeries Series { get; set; }
        public object DisplayHeader { get; set; }
    }

    public class ChartDataContext
    {
        public List<DataPointInfo> DataPointInfos { get; } = new List<DataPointInfo>();
    }

    public class TrackBallInfoEventArgs : EventArgs
    {
        public TrackBallInfoEventArgs(ChartDataContext context)
        {
            Context = context;
        }

        public ChartDataContext Context { get; }
    }

    public class TrackBallInfoControl : Control
    {
    }
}
