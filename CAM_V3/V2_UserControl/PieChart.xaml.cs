/*
 * Draws the used-space slice of a round pie as a path geometry sized from the control's Width, and
 * fills it with the current accent brush.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CAMV2.V2_Class;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// Pie of a disk's used space.
    /// </summary>
    public partial class PieChart : UserControl
    {
        public PieChart()
        {
            InitializeComponent();
        }

        /// <summary>Draws the slice from 12 o'clock clockwise; percent is cut to 0..100.</summary>
        public void SetUsagePercentage(double percent)
        {
            // The value is clamped first, so -5 draws nothing and 130 draws the full circle.
            percent = Math.Max(0, Math.Min(100, percent));
            // The radius comes from Width alone, so a set Width is assumed and Height is not used.
            double r = Width / 2;
            if (percent >= 100)
            {
                // The full pie is drawn as an ellipse because an arc whose start and end points
                // are the same renders nothing.
                UsedSlice.Data = new EllipseGeometry(new Point(r, r), r, r);
                return;
            }

            // Each percent is 3.6 degrees; for example, 25% gives π/2, so the arc ends at (2r, r),
            // the 3 o'clock point.
            double angle = percent * 3.6 * Math.PI / 180;
            var figure = new PathFigure { StartPoint = new Point(r, r), IsClosed = true };
            figure.Segments.Add(new LineSegment(new Point(r, 0), true));
            // The large-arc flag is set past 50%, so the arc takes the longer way round the
            // circle.
            figure.Segments.Add(new ArcSegment(new Point(r + r * Math.Sin(angle), r - r * Math.Cos(angle)), new Size(r, r), 0,
                percent > 50, SweepDirection.Clockwise, true));
            UsedSlice.Data = new PathGeometry(new[] { figure });
        }

        public void ChangePieColor()
        {
            UsedSlice.Fill = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
            // The same assignment is also pushed to AccentColorActionBucket, keyed by this
            // control, so it can be run again later.
            AccentColorActionBucket.PushAction(this, () => UsedSlice.Fill = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"]);
        }
    }
}
