// Stand-in for Telerik UI for WPF (commercial, not served): the chart view types the CAM UI names
// (Telerik.Windows.Controls and Telerik.Windows.Controls.ChartView). A renderer stand-in: series, points and
// axes hold their data; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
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
        /// <summary>
        /// Both trackball styles are only stored here. Telerik applies them to the trackball line
        /// and its info box.
        /// </summary>
        public Style TrackBallLineStyle { get; set; }
        public Style TrackBallInfoStyle { get; set; }

        // Maps a point in the chart to (category, value) by the chart's size and the axes' ranges.
        public DataTuple ConvertPointToData(Point point)
        {
            double width = ActualWidth > 0 ? ActualWidth : 1, height = ActualHeight > 0 ? ActualHeight : 1;
            object first = point.X / width;
            if (HorizontalAxis is LinearAxis h)
                first = h.Minimum + (h.Maximum - h.Minimum) * point.X / width;
            else
                foreach (var series in Series)
                    if (series is CategoricalSeries c && c.DataPoints.Count > 0)
                    {
                        int index = CategoryIndexAt(point.X, c.DataPoints.Count);
                        first = c.DataPoints[index].Category ?? index;
                        if (c.DataPoints[index].Category != null)
                            break;
                    }
            object second = 1 - point.Y / height;
            if (VerticalAxis is LinearAxis v)
                second = v.Maximum - (v.Maximum - v.Minimum) * point.Y / height;
            return new DataTuple(first, second);
        }

        private int CategoryIndexAt(double x, int count)
        {
            double width = ActualWidth > 0 ? ActualWidth : 1;
            return Math.Max(0, Math.Min(count - 1, (int)(x / width * count)));
        }

        // Hit-testable, though nothing is drawn.
        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
        }

        // The trackball: the points of every series under the mouse are reported to the trackball behaviours.
        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var context = new ChartDataContext();
            foreach (var series in Series)
            {
                if (series is CategoricalSeries c && c.DataPoints.Count > 0)
                {
                    var point = c.DataPoints[CategoryIndexAt(e.GetPosition(this).X, c.DataPoints.Count)];
                    context.DataPointInfos.Add(new DataPointInfo { DataPoint = point, Series = series });
                }
            }
            if (context.DataPointInfos.Count == 0)
                return;
            // ShowIntersectionPoints and ShowTrackInfo are not checked, and no trackball line or
            // info box appears, where Telerik draws them. Only TrackInfoUpdated is raised.
            foreach (var behavior in Behaviors)
                (behavior as ChartTrackBallBehavior)?.OnTrackInfoUpdated(this, new TrackBallInfoEventArgs(context));
        }
    }
}

namespace Telerik.Windows.Controls.ChartView
{
    public abstract class CartesianAxis : Control
    {
        /// <summary>
        /// Label, line, tick and interval settings are only stored here, while Telerik uses them to
        /// draw the axis.
        /// </summary>
        public bool ShowLabels { get; set; } = true;
        public Brush LineStroke { get; set; }
        public double LineThickness { get; set; }
        public double TickThickness { get; set; }
        public int LabelInterval { get; set; } = 1;
    }

    public class LinearAxis : CartesianAxis
    {
        public double Minimum { get; set; }
        /// <summary>
        /// Telerik's linear axis works out its range from the data when Minimum and Maximum are
        /// unset. Here the range is always the stored pair, 0 to 100 unless set.
        /// </summary>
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
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(CartesianSeries),
                new PropertyMetadata(null, (d, e) => ((CartesianSeries)d).OnItemsSourceChanged((IEnumerable)e.OldValue, (IEnumerable)e.NewValue)));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataPointBinding ValueBinding { get; set; }
        public DataPointBinding CategoryBinding { get; set; }
        /// <summary>
        /// None of these templates is ever applied here, while Telerik builds point and trackball
        /// visuals from them.
        /// </summary>
        public DataTemplate PointTemplate { get; set; }
        public DataTemplate TrackBallTemplate { get; set; }
        public DataTemplate TrackBallInfoTemplate { get; set; }

        protected virtual void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
        }
    }

    public abstract class CategoricalSeries : CartesianSeries
    {
        public DataPointCollection DataPoints { get; } = new DataPointCollection();

        // The points follow the items: the value (and category) from the bindings, or the item itself as the value.
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= Items_CollectionChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += Items_CollectionChanged;
            LoadPoints();
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            LoadPoints();
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            foreach (var point in DataPoints)
                if (point.DataItem == sender)
                    point.Value = ToValue(ValueBinding.GetValue(sender));
        }

        private void LoadPoints()
        {
            foreach (var point in DataPoints)
                if (point.DataItem is INotifyPropertyChanged item)
                    item.PropertyChanged -= Item_PropertyChanged;
            DataPoints.Clear();
            if (ItemsSource == null)
                return;
            foreach (var item in ItemsSource)
            {
                var point = new CategoricalDataPoint { DataItem = item };
                point.Value = ToValue(ValueBinding == null ? item : ValueBinding.GetValue(item));
                point.Category = CategoryBinding?.GetValue(item);
                if (ValueBinding != null && item is INotifyPropertyChanged notify)
                    notify.PropertyChanged += Item_PropertyChanged;
                DataPoints.Add(point);
            }
        }

        private static double? ToValue(object value)
        {
            return value == null ? (double?)null : Convert.ToDouble(value);
        }
    }

    // The points of a series; each knows its place (Index).
    public class DataPointCollection : ObservableCollection<CategoricalDataPoint>
    {
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            for (int i = 0; i < Count; i++)
                this[i].Index = i;
            base.OnCollectionChanged(e);
        }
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
