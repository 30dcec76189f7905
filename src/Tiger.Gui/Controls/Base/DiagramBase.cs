using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Tiger.Gui.Controls.Base
{
    /// <summary>
    /// A diagram with a grid: the X axis runs linearly over the values of XArrayStr, the Y axis
    /// over those of YArrayStr (both comma separated; the smallest value sits left or at the
    /// bottom). Subclasses draw their curves over the grid in CoordinateRect.
    /// </summary>
    public class DiagramBase : FrameworkElement
    {
        public static readonly DependencyProperty XArrayStrProperty = DependencyProperty.Register(
            nameof(XArrayStr), typeof(string), typeof(DiagramBase),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender, AxisChanged));

        public static readonly DependencyProperty YArrayStrProperty = DependencyProperty.Register(
            nameof(YArrayStr), typeof(string), typeof(DiagramBase),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender, AxisChanged));

        public static readonly DependencyProperty IsFlatProperty = DependencyProperty.Register(
            nameof(IsFlat), typeof(bool), typeof(DiagramBase),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty CanChangeValueProperty = DependencyProperty.Register(
            nameof(CanChangeValue), typeof(bool), typeof(DiagramBase),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly RoutedEvent ChanIndexChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(ChanIndexChanged), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DiagramBase));

        private static readonly Brush BackBrush = Freeze(new SolidColorBrush(Color.FromRgb(0x1E, 0x1E, 0x1E)));
        private static readonly Brush LabelBrush = Freeze(new SolidColorBrush(Color.FromRgb(0xA0, 0xA0, 0xA0)));
        private static readonly Pen GridPen = Freeze(new Pen(new SolidColorBrush(Color.FromRgb(0x48, 0x48, 0x48)), 1));
        private static readonly Typeface LabelFace = new Typeface("Tahoma");

        private const double MarginLeft = 36;
        private const double MarginTop = 8;
        private const double MarginRight = 14;
        private const double MarginBottom = 18;

        private double[] _xValues;
        private double[] _yValues;

        public string XArrayStr
        {
            get { return (string)GetValue(XArrayStrProperty); }
            set { SetValue(XArrayStrProperty, value); }
        }

        public string YArrayStr
        {
            get { return (string)GetValue(YArrayStrProperty); }
            set { SetValue(YArrayStrProperty, value); }
        }

        /// <summary>
        /// Subclasses draw fainter while it is set.
        /// </summary>
        public bool IsFlat
        {
            get { return (bool)GetValue(IsFlatProperty); }
            set { SetValue(IsFlatProperty, value); }
        }

        /// <summary>
        /// Whether the curve's points are shown for the user to drag.
        /// </summary>
        public bool CanChangeValue
        {
            get { return (bool)GetValue(CanChangeValueProperty); }
            set { SetValue(CanChangeValueProperty, value); }
        }

        public event RoutedEventHandler ChanIndexChanged
        {
            add { AddHandler(ChanIndexChangedEvent, value); }
            remove { RemoveHandler(ChanIndexChangedEvent, value); }
        }

        /// <summary>
        /// The area inside the axis labels where the grid and the curves are drawn.
        /// </summary>
        protected Rect CoordinateRect
        {
            get
            {
                return new Rect(MarginLeft, MarginTop,
                    Math.Max(0, ActualWidth - MarginLeft - MarginRight),
                    Math.Max(0, ActualHeight - MarginTop - MarginBottom));
            }
        }

        private protected double[] XValues
        {
            get { return _xValues ?? (_xValues = Parse(XArrayStr)); }
        }

        private double[] YValues
        {
            get { return _yValues ?? (_yValues = Parse(YArrayStr)); }
        }

        /// <summary>
        /// The pixel X of an X axis value.
        /// </summary>
        protected virtual double GetX(double value)
        {
            var rect = CoordinateRect;
            return rect.Left + (value - XValues.Min()) / (XValues.Max() - XValues.Min()) * rect.Width;
        }

        /// <summary>
        /// The pixel Y of a Y axis value.
        /// </summary>
        protected double GetY(double value)
        {
            var rect = CoordinateRect;
            return rect.Bottom - (value - YValues.Min()) / (YValues.Max() - YValues.Min()) * rect.Height;
        }

        /// <summary>
        /// The Y axis value (dB) at a pixel Y.
        /// </summary>
        protected double GetdB(double y)
        {
            var rect = CoordinateRect;
            return YValues.Min() + (rect.Bottom - y) / rect.Height * (YValues.Max() - YValues.Min());
        }

        /// <summary>
        /// The top of the X axis.
        /// </summary>
        protected double GetMaxFreq()
        {
            return XValues.Max();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            drawingContext.DrawRectangle(BackBrush, null, new Rect(RenderSize));
            var rect = CoordinateRect;
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }
            var pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;
            foreach (var value in XValues)
            {
                var x = GetX(value);
                drawingContext.DrawLine(GridPen, new Point(x, rect.Top), new Point(x, rect.Bottom));
                var text = Label(value, pixelsPerDip);
                drawingContext.DrawText(text, new Point(x - text.Width / 2, rect.Bottom + 3));
            }
            foreach (var value in YValues)
            {
                var y = GetY(value);
                drawingContext.DrawLine(GridPen, new Point(rect.Left, y), new Point(rect.Right, y));
                var text = Label(value, pixelsPerDip);
                drawingContext.DrawText(text, new Point(rect.Left - text.Width - 4, y - text.Height / 2));
            }
            drawingContext.DrawRectangle(null, GridPen, rect);
        }

        private static FormattedText Label(double value, double pixelsPerDip)
        {
            var text = Math.Abs(value) >= 1000
                ? (value / 1000).ToString(CultureInfo.InvariantCulture) + "k"
                : value.ToString(CultureInfo.InvariantCulture);
            return new FormattedText(text, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, LabelFace, 10,
                LabelBrush, pixelsPerDip);
        }

        /// <summary>
        /// The values of an axis string; an axis with fewer than two runs from 0 to 1.
        /// </summary>
        private static double[] Parse(string axis)
        {
            var values = (axis ?? string.Empty)
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => double.Parse(s, CultureInfo.InvariantCulture))
                .ToArray();
            return values.Length < 2 || values.Max() <= values.Min() ? new double[] { 0, 1 } : values;
        }

        private static void AxisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var diagram = (DiagramBase)d;
            diagram._xValues = null;
            diagram._yValues = null;
        }

        private static T Freeze<T>(T freezable) where T : Freezable
        {
            freezable.Freeze();
            return freezable;
        }
    }
}
