/*
 * Lays out children in lines like a wrap panel, then widens each child in a line by an equal share
 * of that line's leftover length. U and V map a size to its along-line and across-line parts, so
 * one code path serves both orientations. Measure and arrange each rebuild the lines from the
 * children's desired sizes, so they break the same way whenever the line length they are given
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CAMV2.NewWrapPanel
{
    /// <summary>A wrap panel whose items share out the free length of each line, so each line is filled.</summary>
    public class WrapPanelFill : Panel
    {
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(WrapPanelFill),
            new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        private bool IsHorizontal
        {
            get { return Orientation == Orientation.Horizontal; }
        }

        private double U(Size size)
        {
            return IsHorizontal ? size.Width : size.Height;
        }

        private double V(Size size)
        {
            return IsHorizontal ? size.Height : size.Width;
        }

        /// <summary>
        /// Turns line coordinates back into x and y, swapping them when vertical, so the arrange
        /// code never deals with orientation itself.
        /// </summary>
        private Rect ToRect(double u, double v, double length, double thickness)
        {
            return IsHorizontal ? new Rect(u, v, length, thickness) : new Rect(v, u, thickness, length);
        }

        /// <summary>The children cut into lines no longer than lineLength.</summary>
        private List<List<UIElement>> Lines(double lineLength)
        {
            // Starts with one empty line, so a panel with no children yields one line of zero
            // length and zero thickness.
            var lines = new List<List<UIElement>>() { new List<UIElement>() };
            double used = 0;
            foreach (UIElement child in InternalChildren)
            {
                double length = U(child.DesiredSize);
                // An overflowing child starts a new line unless the current line is empty, so a
                // child longer than lineLength sits alone on its own line instead of leaving an
                // empty line behind.
                if (used + length > lineLength && lines[lines.Count - 1].Count > 0)
                {
                    lines.Add(new List<UIElement>());
                    used = 0;
                }
                lines[lines.Count - 1].Add(child);
                used += length;
            }
            return lines;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement child in InternalChildren)
                child.Measure(availableSize);
            double longest = 0, total = 0;
            foreach (List<UIElement> line in Lines(U(availableSize)))
            {
                double length = 0, thickness = 0;
                foreach (UIElement child in line)
                {
                    length += U(child.DesiredSize);
                    thickness = Math.Max(thickness, V(child.DesiredSize));
                }
                longest = Math.Max(longest, length);
                total += thickness;
            }
            // With an infinite line length nothing overflows and every child lands on one line, so
            // the panel asks for that line's length; otherwise it asks for the whole available
            // length.
            double u = double.IsInfinity(U(availableSize)) ? longest : U(availableSize);
            return IsHorizontal ? new Size(u, total) : new Size(total, u);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double v = 0;
            foreach (List<UIElement> line in Lines(U(finalSize)))
            {
                double length = 0, thickness = 0;
                foreach (UIElement child in line)
                {
                    length += U(child.DesiredSize);
                    thickness = Math.Max(thickness, V(child.DesiredSize));
                }
                // Example: line length 300 and children of 80 and 100 leave 120, so each gains 60
                // and they span 140 and 160; a line already longer than finalSize gets no extra
                // rather than a negative share.
                double extra = line.Count > 0 ? Math.Max(0, U(finalSize) - length) / line.Count : 0;
                double u = 0;
                foreach (UIElement child in line)
                {
                    double childLength = U(child.DesiredSize) + extra;
                    child.Arrange(ToRect(u, v, childLength, thickness));
                    u += childLength;
                }
                v += thickness;
            }
            return finalSize;
        }
    }
}
