using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Tiger.bas.DspParams;
using Tiger.Gui.Controls.Base;

namespace DanteBox.View.DspView
{
    /// <summary>
    /// Draws the limiter curve: output follows input up to the threshold (LThresHold, dB*100) and
    /// stays at the threshold above it. Same axes and colours as CompressDiagram.
    /// </summary>
    public class LimiterDiagram : DiagramBase
    {
        private Color _backColor = Color.FromArgb(255, 60, 170, 203);
        private Limiter _limitParam;

        public LimiterDiagram()
        {
            XArrayStr = "-48,-42,-36,-30,-24,-18,-12,-6,0";
            YArrayStr = "0,-6,-12,-18,-24,-30,-36,-42,-48";
            IsFlat = false;
        }

        public Limiter LimitParam
        {
            get { return _limitParam; }
            set
            {
                if (!ReferenceEquals(_limitParam, value))
                {
                    UnBindToParam();
                    _limitParam = value;
                    BindToParam();
                    InvalidateVisual();
                }
            }
        }

        private void UnBindToParam()
        {
            if (_limitParam != null)
            {
                _limitParam.Bypass.PropertyChanged -= Param_PropertyChanged;
                _limitParam.LThresHold.PropertyChanged -= Param_PropertyChanged;
            }
        }

        private void BindToParam()
        {
            if (_limitParam != null)
            {
                _limitParam.Bypass.PropertyChanged += Param_PropertyChanged;
                _limitParam.LThresHold.PropertyChanged += Param_PropertyChanged;
            }
        }

        private void Param_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            if (DesignerProperties.GetIsInDesignMode(this) || _limitParam == null)
            {
                return;
            }
            var opacity = IsFlat ? (byte) 20 : (byte) 50;
            byte lineOpacity;
            if (_limitParam.Bypass.Value)
            {
                lineOpacity = IsFlat ? (byte) 90 : (byte) 255;
            }
            else
            {
                lineOpacity = IsFlat ? (byte) 60 : (byte) 180;
            }

            var start = new Point(CoordinateRect.Left, CoordinateRect.Bottom);
            var threshold = _limitParam.LThresHold.Value / (double)100;
            var thresholdPoint = new Point(GetX(threshold), GetY(threshold));
            var end = new Point(GetX(GetMaxFreq()), GetY(threshold));

            var line = new SolidColorBrush(Color.FromArgb(lineOpacity, _backColor.R, _backColor.G, _backColor.B));
            drawingContext.DrawLine(new Pen(line, 1.5), start, thresholdPoint);
            drawingContext.DrawLine(new Pen(line, 1.5), thresholdPoint, end);

            var zone = new StreamGeometry();
            using (var sgc = zone.Open())
            {
                sgc.BeginFigure(start, true, true);
                sgc.LineTo(thresholdPoint, false, true);
                sgc.LineTo(end, false, true);
                sgc.LineTo(new Point(CoordinateRect.Right, CoordinateRect.Bottom), false, true);
            }
            var fill = new SolidColorBrush(Color.FromArgb(opacity, _backColor.R, _backColor.G, _backColor.B));
            if (_limitParam.Bypass.Value)
            {
                fill = new SolidColorBrush(Color.FromArgb(0, 91, 91, 91));
            }
            drawingContext.DrawGeometry(fill, null, zone);
        }
    }
}
