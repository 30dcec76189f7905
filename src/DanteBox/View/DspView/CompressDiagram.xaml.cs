/*
 * Draws a compressor's transfer curve as a WPF chart and lets the user drag its knee and end
 * handles to edit the threshold and ratio of a bound Compress parameter. OnRender first derives
 * the start, knee and end points from the parameter values, then draws the line, the filled zone
 * and the two ring handles. Mouse handlers hit-test against the handle rectangles from the last
 * render and write new values back into the parameter. Those writes raise PropertyChanged, which
 * sets the highlighted handle and requests another render. Threshold and ratio are stored as
 * integers in hundredths, so a Value of -2000 means -20.0.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Tiger.bas.DspParams;
using Tiger.Gui.Controls.Base;

namespace DanteBox.View.DspView
{
    /// <summary>
    /// Interaction logic for CompressDiagram.xaml
    /// </summary>
    public partial class CompressDiagram
    {
        private Color _backColor = Color.FromArgb(255, 60, 170, 203);
        /// <summary>
        /// Bound parameter whose Bypass, CThresHold and CRatio drive both drawing and dragging;
        /// OnRender reads it without a null check, so it must be set before the control renders.
        /// </summary>
        private Compress _compParam;
        private readonly Color _currentPointColor = Color.FromArgb(255, 255, 0, 0);

        private readonly PointParam _ppEnd = new PointParam();
        private readonly PointParam _ppStart = new PointParam();
        private readonly PointParam _ppThreshold = new PointParam(); //拐点

        /// <summary>
        /// Handle being dragged or last changed; drawn in _currentPointColor and chosen in
        /// MouseMove to pick which value to write.
        /// </summary>
        private PointParam _currentPtParam;
        private bool _isMouseDown;
        private byte _lineOpacity;
        private byte _opacity;

        public CompressDiagram()
        {
            InitializeComponent();
            RegistEvent();
        }


        /// <summary>
        /// Setting a different instance moves the event subscriptions to it and redraws; assigning
        /// the same instance does nothing.
        /// </summary>
        public Compress CompParam
        {
            get { return _compParam; }
            set
            {
                if (!ReferenceEquals(_compParam, value))
                {
                    // Unsubscribing from the old parameter before replacing it keeps a discarded
                    // parameter from still triggering redraws here.
                    UnBindToParam();
                    _compParam = value;
                    BindToParam();
                    InvalidateVisual();
                }
            }
        }

        private void UnBindToParam()
        {
            if (_compParam != null)
            {
                _compParam.Bypass.PropertyChanged -= CThresHold_PropertyChanged;
                _compParam.CThresHold.PropertyChanged -= CThresHold_PropertyChanged;
                _compParam.CRatio.PropertyChanged -= CRatio_PropertyChanged;
            }
        }

        /// <summary>
        /// Also handles Bypass changes, but only a threshold change highlights the knee handle; a
        /// bypass toggle just redraws with the other opacities.
        /// </summary>
        private void CThresHold_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender == _compParam.CThresHold)
            {
                _currentPtParam = _ppThreshold;
            }
            InvalidateVisual();
        }

        private void CRatio_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _currentPtParam = _ppEnd;
            InvalidateVisual();
        }

        private void BindToParam()
        {
            if (_compParam != null)
            {
                _compParam.Bypass.PropertyChanged += CThresHold_PropertyChanged;
                _compParam.CThresHold.PropertyChanged += CThresHold_PropertyChanged;
                _compParam.CRatio.PropertyChanged += CRatio_PropertyChanged;
            }
        }

        private void CompressDiagram_ChanIndexChanged(object sender, RoutedEventArgs e)
        {
        }

        private void DiagramBase_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A press away from both handles clears the selection, so the later MouseMove writes
            // nothing even though _isMouseDown is true.
            _currentPtParam = null;

            _isMouseDown = true;

            if (_ppThreshold.Rect.Contains(e.GetPosition(this)))
            {
                _currentPtParam = _ppThreshold;
                e.Handled = true;
                // Capturing the mouse keeps MouseMove and MouseUp arriving while the pointer
                // leaves the control during a drag.
                CaptureMouse();
            }
            else if (_ppEnd.Rect.Contains(e.GetPosition(this)))
            {
                _currentPtParam = _ppEnd;
                e.Handled = true;
                CaptureMouse();
            }
            InvalidateVisual();
        }

        private void DiagramBase_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsFlat)
            {
                return;
            }
            // The work is queued on the dispatcher rather than done inline, so the value update
            // and cursor change happen after the current input event returns.
            Dispatcher.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
            {
                Tiger.bas.Helper.DispatcherHelper.DoEvents();

                if (_isMouseDown)
                {
                    if (_currentPtParam != null)
                    {
                        if (_currentPtParam.Equals(_ppThreshold))
                        {
                            // Pointer level scaled to hundredths and truncated to int, e.g.
                            // -12.345 dB becomes -1234.
                            _compParam.CThresHold.Value = (int)(GetdB(e.GetPosition(this).Y) * 100);
                        }
                        else if (_currentPtParam.Equals(_ppEnd))
                        {
                            // Positions at or below the knee's Y are ignored, so the end handle
                            // cannot be dragged under the knee.
                            if (_ppThreshold.Point.Y > e.GetPosition(this).Y)
                                _compParam.CRatio.Value = (int)(
                                    100 *
                                    ((GetMaxFreq() - _compParam.CThresHold.Value / (double)100) / (GetdB(e.GetPosition(this).Y) - _compParam.CThresHold.Value / (double)100)));
                        }

                        Cursor = Cursors.SizeAll;
                    }
                }
                else
                {
                    if (_ppThreshold.Rect.Contains(e.GetPosition(this)) || _ppEnd.Rect.Contains(e.GetPosition(this)))
                    {
                        Cursor = Cursors.SizeAll;
                    }
                    else
                    {
                        Cursor = Cursors.Arrow;
                    }
                }
            }));
        }

        private void DiagramBase_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Releases capture taken in MouseDown; called even when no handle was hit, which is
            // harmless.
            _isMouseDown = false;
            ReleaseMouseCapture();
        }

        private void DiagramBase_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Designer 里面不支持override OnRender 
        /// </summary>
        private void DrawCurveZone(DrawingContext g)
        {
            // Closed figure from bottom-left through knee and end down to the chart's bottom
            // corners, so the area under the curve is filled.
            var pg = new StreamGeometry();
            using (var sgc = pg.Open())
            {
                sgc.BeginFigure(_ppStart.Point, true, true);
                sgc.LineTo(_ppThreshold.Point, false, true);
                sgc.LineTo(_ppEnd.Point, false, true);
                sgc.LineTo(new Point(CoordinateRect.Right, CoordinateRect.Bottom), false, true);
                sgc.LineTo(new Point(CoordinateRect.Left, CoordinateRect.Bottom), false, true);

                var b = new SolidColorBrush(Color.FromArgb(_opacity, _backColor.R, _backColor.G, _backColor.B));
                // When bypassed the fill alpha is 0, leaving only the line visible.
                if (_compParam.Bypass.Value)
                {
                    b = new SolidColorBrush(Color.FromArgb(0, 91, 91, 91));
                }
                g.DrawGeometry(b, new Pen(new SolidColorBrush(Color.FromArgb(
                    _lineOpacity, _backColor.R, _backColor.G, _backColor.B)), 0), pg);
            }
        }

        private void DrawEndPoint(DrawingContext g)
        {
            if (CanChangeValue)
            {
                // Even-odd fill of a radius-6 and radius-4 circle leaves a 2-pixel ring, matching
                // the 12x12 hit rectangle set in GetThresholdPoint.
                var el1 = new EllipseGeometry(_ppEnd.Point, 6, 6);
                var el2 = new EllipseGeometry(_ppEnd.Point, 4, 4);
                var gg = new GeometryGroup
                {
                    FillRule = FillRule.EvenOdd,
                    Children = {el1, el2}
                };
                var backColor = _backColor;
                // The selected handle is drawn in red instead of the base color.
                if (_currentPtParam != null && _currentPtParam.Equals(_ppEnd))
                {
                    backColor = _currentPointColor;
                }
                g.DrawGeometry(new SolidColorBrush(backColor), new Pen(new SolidColorBrush(Color.FromArgb(0, _backColor.R, _backColor.G,
                    _backColor.B)), 1), gg);
            }
        }

        private void DrawLine(DrawingContext g)
        {
            var b = new SolidColorBrush(Color.FromArgb(_lineOpacity, _backColor.R, _backColor.G, _backColor.B));
            g.DrawLine(new Pen(b, 1.5), _ppStart.Point, _ppThreshold.Point);
            g.DrawLine(new Pen(b, 1.5), _ppThreshold.Point, _ppEnd.Point);
        }

        private void DrawThresholdPoint(DrawingContext g)
        {
            if (CanChangeValue)
            {
                var el1 = new EllipseGeometry(_ppThreshold.Point, 6, 6);
                var el2 = new EllipseGeometry(_ppThreshold.Point, 4, 4);
                var gg = new GeometryGroup
                {
                    FillRule = FillRule.EvenOdd,
                    Children = {el1, el2}
                };
                var backcolor = _backColor;
                if (_currentPtParam != null && _currentPtParam.Equals(_ppThreshold))
                {
                    backcolor = _currentPointColor;
                }

                g.DrawGeometry(new SolidColorBrush(backcolor), new Pen(new SolidColorBrush(Color.FromArgb(0, _backColor.R, _backColor.G,
                    _backColor.B)), 1), gg);
            }
        }

        /// <summary>
        /// 计算拐点
        /// </summary>
        private void GetThresholdPoint()
        {
            //设计压缩率逻辑：先找到一个拐点，(绘制出来的是bar形),从曲线的最右侧的点到拐点，作一条直线较劲。
            _ppStart.Point = new Point(
                CoordinateRect.Left,
                CoordinateRect.Bottom);

            // Point is a public field of a class, so its X and Y can be set in place here.
            _ppEnd.Point.X = GetX(0);
            // End level is threshold plus the remaining headroom divided by the ratio: threshold
            // -20, ratio Value 400 and GetMaxFreq() of 0 give -20 + 20 / 4 = -15.
            _ppEnd.Point.Y = GetY(_compParam.CThresHold.Value / (double)100 +
                                  (GetMaxFreq() - _compParam.CThresHold.Value / (double)100) / (_compParam.CRatio.Value / (double)100));
            // Hit rectangle is 12x12 centred on the point, the same extent as the drawn ring of
            // radius 6.
            _ppEnd.Rect = new Rect(_ppEnd.Point.X - 6, _ppEnd.Point.Y - 6, 12, 12);

            var x = GetX(_compParam.CThresHold.Value / (double)100);
            var y = GetY(_compParam.CThresHold.Value / (double)100);
            _ppThreshold.Point = new Point(x, y);
            _ppThreshold.Rect = new Rect(x - 6, y - 6, 12, 12);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            // Flat mode uses fainter fill and line alphas than the interactive mode.
            if (IsFlat)
            {
                _opacity = 20;
            }
            else
            {
                _opacity = 50;
            }

            if (_compParam.Bypass.Value)
            {
                _lineOpacity = IsFlat ? (byte) 90 : (byte) 255;
            }
            else
            {
                _lineOpacity = IsFlat ? (byte) 60 : (byte) 180;
            }

            // A non-null, fully transparent brush makes the whole chart area hit-testable, so
            // mouse events arrive over its empty parts too.
            drawingContext.DrawRectangle(new SolidColorBrush(Color.FromArgb(0, _backColor.R, _backColor.G, _backColor.B)),
                new Pen(new SolidColorBrush(Color.FromArgb(0, _backColor.R, _backColor.G,
                    _backColor.B)), 1),
                CoordinateRect);

            // Must run before the draw calls, which read the points it computes; the handle
            // rectangles used by the mouse handlers are also refreshed only here.
            GetThresholdPoint();
            DrawLine(drawingContext);
            DrawCurveZone(drawingContext);
            DrawEndPoint(drawingContext);
            DrawThresholdPoint(drawingContext);
        }


        /// <summary>
        /// Wires the control's own input events to the handlers above; called once from the
        /// constructor after InitializeComponent.
        /// </summary>
        private void RegistEvent()
        {
            ChanIndexChanged += CompressDiagram_ChanIndexChanged;
            MouseDown += DiagramBase_MouseDown;
            MouseMove += DiagramBase_MouseMove;
            MouseUp += DiagramBase_MouseUp;
            SizeChanged += DiagramBase_SizeChanged;
        }

        /// <summary>
        /// Mutable holder pairing a chart position with the rectangle used for hit-testing it; the
        /// three instances are compared by reference through Equals.
        /// </summary>
        public class PointParam
        {
            public Point Point;

            public Rect Rect;
        }
    }
}
