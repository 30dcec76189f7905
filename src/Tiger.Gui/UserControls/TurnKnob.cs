/*
 * Draws a round knob and maps a bound numeric value to a 270 degree sweep, reading min and max
 * through ValueRange. Without a usable range only the knob body is drawn and dragging does
 * nothing. Mouse down records the start Y and value and captures the mouse. Each move computes a
 * new value from the vertical distance, clamps it and writes it to Value, whose change
 * notification redraws the knob through InvalidateVisual. Mouse up releases the capture and ends
 * the drag.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Tiger.bas.NetData;

namespace Tiger.Gui.UserControls
{
    /// <summary>
    /// A round knob whose pointer shows a parameter value within its min and max (from -135 to
    /// +135 degrees). Dragging up or down turns it: 200 pixels cover the whole range.
    /// </summary>
    public class TurnKnob : UserControl
    {
        /// <summary>
        /// With a range from -4800 to 0, each pixel of vertical drag changes the value by 24.
        /// </summary>
        private const double DragRange = 200;

        /// <summary>
        /// Frozen once and shared by every knob.
        /// </summary>
        private static readonly Brush KnobBrush = Freeze(new SolidColorBrush(Color.FromRgb(0x3A, 0x3A, 0x3A)));
        private static readonly Pen RimPen = Freeze(new Pen(new SolidColorBrush(Color.FromRgb(0x80, 0x80, 0x80)), 1));
        private static readonly Pen PointerPen = Freeze(new Pen(new SolidColorBrush(Color.FromRgb(0x41, 0xB1, 0xE1)), 3));

        private INotifyValue _value;
        private double _dragStartY;
        private double _dragStartValue;

        public TurnKnob()
        {
            MinWidth = 40;
            MinHeight = 40;
            // A transparent background makes the whole box take clicks, not only the drawn circle.
            Background = Brushes.Transparent;
        }

        public INotifyValue Value
        {
            get { return _value; }
            set
            {
                _value = ValueBinding.Rebind(_value, value, Value_PropertyChanged);
                InvalidateVisual();
            }
        }

        private void Value_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ValueBinding.OnUiThread(this, InvalidateVisual);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // Leaves 2 pixels for the rim; a 40 by 60 control gets radius 18.
            var radius = Math.Min(ActualWidth, ActualHeight) / 2 - 2;
            if (radius <= 0)
            {
                return;
            }
            var center = new Point(ActualWidth / 2, ActualHeight / 2);
            drawingContext.DrawEllipse(KnobBrush, RimPen, center, radius, radius);

            double min, max;
            if (!ValueRange.TryGet(_value, out min, out max))
            {
                return;
            }
            var fraction = (Convert.ToDouble(_value.Value) - min) / (max - min);
            // The fraction is clamped to 0..1. With min -4800, max 0 and value -2000, the fraction
            // is 0.583, and -135 + 157.5 gives 22.5 degrees.
            var angle = (-135 + 270 * Math.Max(0, Math.Min(1, fraction))) * Math.PI / 180;
            // Angle 0 points straight up; y is negated because screen y grows downward, so -135
            // degrees points down to the left.
            var direction = new Vector(Math.Sin(angle), -Math.Cos(angle));
            // The pointer runs from 30% to 85% of the radius.
            drawingContext.DrawLine(PointerPen, center + direction * radius * 0.3, center + direction * radius * 0.85);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            double min, max;
            if (!ValueRange.TryGet(_value, out min, out max))
            {
                return;
            }
            // Each move is measured from this start, so rounding in the value does not add up over
            // a drag.
            _dragStartY = e.GetPosition(this).Y;
            _dragStartValue = Convert.ToDouble(_value.Value);
            CaptureMouse();
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            double min, max;
            if (!IsMouseCaptured || !ValueRange.TryGet(_value, out min, out max))
            {
                return;
            }
            // Moving up lowers Y and raises the value; 50 pixels up over a range of 4800 adds
            // 1200.
            var value = _dragStartValue + (_dragStartY - e.GetPosition(this).Y) * (max - min) / DragRange;
            _value.Value = Math.Max(min, Math.Min(max, value));
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // Releases the capture only when this control holds it.
            if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
            }
        }

        private static T Freeze<T>(T freezable) where T : Freezable
        {
            freezable.Freeze();
            return freezable;
        }
    }
}
