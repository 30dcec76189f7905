/*
 * Draws an interactive parametric-EQ response curve in WPF. Each filter's frequency, gain, Q and
 * bypass state come from an Equalizer_P, every filter's magnitude response is summed in dB at
 * every pixel column, and the area under the curve is filled. Setting PeqParam subscribes
 * PEQ_PropertyChanged to the filters' values, so each change re-runs UpdateParam; that method
 * serialises the filters to a "freq,gain,q,bypass;" string, which UpdatePoints parses back into
 * the BiquadParam array shared by rendering and the mouse handlers. OnRender records each handle's
 * hit box, and dragging a handle writes gain, and frequency when allowed, back into the
 * Equalizer_P at most once per 60 ms, raising IsParamChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Tiger.bas.DspParams;
using Tiger.bas.Helper;
using Tiger.Gui.Controls.Base;
using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;

// ReSharper disable CheckNamespace
namespace DanteBox.View.DspView
{
    public partial class InPeqDiagram : EqBase
    {

        #region Public Properties

        /// <summary>
        /// Two-way by default with a false default. Its change callback only queues a redraw; the
        /// drawing itself reads _peqParam.ByPassAll, not this property.
        /// </summary>
        public static readonly DependencyProperty BypassAllProperty = DependencyProperty.Register
            (
                "BypassAll",
                typeof (bool),
                typeof (InPeqDiagram),
                new FrameworkPropertyMetadata(
                    /*default value=*/false,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    BypassAllChanged)
            );

        public bool BypassAll
        {
            get { return (bool) GetValue(BypassAllProperty); }
            set { SetValue(BypassAllProperty, value); }

        }
        /// <summary>
        /// Reuses the base class's property but gives this control its own metadata: default false,
        /// two-way binding and a change callback that queues a redraw. CanChangeGain and CanChangeQ
        /// below follow the same pattern.
        /// </summary>
        public static readonly DependencyProperty CanChangeFreqProperty = EqBase.CanChangeFreqProperty.AddOwner
            (
                typeof (InPeqDiagram),
                new FrameworkPropertyMetadata(
                    /*default value=*/false,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    CanChangeFreqValueChanged)
            );

        public bool CanChangeFreq
        {
            get { return (bool) GetValue(CanChangeFreqProperty); }
            set { SetValue(CanChangeFreqProperty, value); }
        }

        public static readonly DependencyProperty CanChangeGainProperty = EqBase.CanChangeGainProperty.AddOwner
            (
                typeof (InPeqDiagram),
                new FrameworkPropertyMetadata(
                    /*default value=*/false,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, CanChangeGainValueChanged)
            );

        public bool CanChangeGain
        {
            get { return (bool) GetValue(CanChangeGainProperty); }
            set { SetValue(CanChangeGainProperty, value); }
        }

        public static readonly DependencyProperty CanChangeQProperty = EqBase.CanChangeQProperty.AddOwner
            (
                typeof (InPeqDiagram),
                new FrameworkPropertyMetadata(
                    /*default value=*/false,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, CanChangeQValueChanged)
            );

        public bool CanChangeQ
        {
            get { return (bool) GetValue(CanChangeQProperty); }
            set { SetValue(CanChangeQProperty, value); }
        }

        /// <summary>
        /// The BiquadParam being dragged, set by OnMouseDown from the handle hit boxes.
        /// DrawGainPoint paints the handle that equals it in red.
        /// </summary>
        public BiquadParam CurrentMoveParam;

        /// <summary>
        /// Two-way by default with a default of 2.
        /// </summary>
        public static readonly DependencyProperty FilterNumProperty = DependencyProperty.Register
            (
                "FilterNum",
                typeof (int),
                typeof (InPeqDiagram),
                new FrameworkPropertyMetadata(
                    /*default value*/2,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    FilterNumChanged)
            );

        public int FilterNum
        {
            get { return (int) GetValue(FilterNumProperty); }
            set { SetValue(FilterNumProperty, value); }
        }

        /// <summary>
        /// True only while UpdatePoints rebuilds _mBpFilter, and reset to false before it asks for
        /// a redraw.
        /// </summary>
        public bool IsFilterChanging;

        /// <summary>
        /// When true, UpdatePoints treats each filter's third value as a width and converts it to
        /// Q. It is read only there, so a change takes effect on the next UpdateParam.
        /// </summary>
        public static readonly DependencyProperty IsDbWidthProperty = DependencyProperty.Register
            (
                "IsDbWidth",
                typeof (bool),
                typeof (InPeqDiagram),
                new PropertyMetadata(false)
            );

        public bool IsDbWidth
        {
            get { return (bool) GetValue(IsDbWidthProperty); }
            set { SetValue(IsDbWidthProperty, value); }
        }

        public Equalizer_P PeqParam
        {
            get { return _peqParam; }
            set
            {
                // Assigning the same instance does nothing. Otherwise handlers move from the old
                // model to the new one before the points are rebuilt, so stale objects can no
                // longer trigger UpdateParam.
                if (_peqParam != value)
                {
                    UnBindToParam();
                    _peqParam = value;
                    BindToParam();
                    UpdateParam();
                    InvalidateVisual();
                }
            }
        }

        #endregion Public Properties

        /// <summary>
        /// Bubbling event raised after each throttled drag step has written new values into the
        /// Equalizer_P.
        /// </summary>
        public static readonly RoutedEvent IsParamChangeEvent = EventManager.RegisterRoutedEvent(
            "IsParamChanged", RoutingStrategy.Bubble, typeof (RoutedEventHandler),
            typeof (InPeqDiagram));

        public event RoutedEventHandler IsParamChanged
        {
            add { AddHandler(IsParamChangeEvent, value); }
            remove { RemoveHandler(IsParamChangeEvent, value); }
        }
        /// <summary>
        /// Started in the constructor and never reset. It supplies the millisecond clock for the 60
        /// ms drag throttle.
        /// </summary>
        private readonly Stopwatch _stopwatchTimer;
        private System.Windows.Media.Color _backColor = Color.FromArgb(255, 60, 170, 203);

        /// <summary>
        /// The Q marker (QParam[0] or QParam[1]) grabbed in OnMouseDown when no gain handle was
        /// hit.
        /// </summary>
        private BiquadParam.QvParam _currentQParam;
        /// <summary>
        /// Set on mouse down and cleared on mouse up. While true, OnMouseMove applies drag updates
        /// instead of only changing the cursor.
        /// </summary>
        private bool _isMouseDown;
        private byte _lineOpacity;
        /// <summary>
        /// Filters parsed by UpdatePoints, in EQFilter order, with Index equal to the array
        /// position. Before PeqParam is set it holds two nulls, which is why every reader skips
        /// null entries.
        /// </summary>
        private BiquadParam[] _mBpFilter;
        private Point _mouseDownPoint;
        /// <summary>
        /// Screen points of the response curve produced by UpdateCurve, sorted by frequency.
        /// </summary>
        private Point[] _mPtCurve = new Point[2];
        private byte _opacity;
        private Equalizer_P _peqParam;
        /// <summary>
        /// Stopwatch time of the last applied drag step, compared with the current time in
        /// OnMouseMove.
        /// </summary>
        private long _tickCount;

        public InPeqDiagram()
        {
            InitializeComponent();
            _stopwatchTimer = new Stopwatch();
            _stopwatchTimer.Start();
            // Two empty slots, so that hit tests and drawing find nothing until PeqParam supplies
            // real filters.
            _mBpFilter = new BiquadParam[2];
        }

        #region Private Methods
        private void UnBindToParam()
        {
            if (_peqParam != null)
            {
                // Must remove exactly what BindToParam added. ByPassAll is detached once per
                // filter and ByPass twice per filter, matching the attach counts.
                foreach (var i in _peqParam.EQFilter)
                {
                    _peqParam.ByPassAll.PropertyChanged -= PEQ_PropertyChanged;
                    i.ByPass.PropertyChanged -= PEQ_PropertyChanged;
                    i.Freq.PropertyChanged -= PEQ_PropertyChanged;
                    i.Gain.PropertyChanged -= PEQ_PropertyChanged;
                    i.QValue.PropertyChanged -= PEQ_PropertyChanged;
                    i.ByPass.PropertyChanged -= PEQ_PropertyChanged;
                }
            }
        }
        private void BindToParam()
        {
            if (_peqParam != null)
            {
                for (var i = 0; i < _peqParam.EQFilter.Count; i++)
                {
                    // ByPassAll is attached inside the loop, so once per filter, and ByPass twice
                    // per filter. Any change here needs the same change in UnBindToParam.
                    _peqParam.ByPassAll.PropertyChanged += PEQ_PropertyChanged;
                    _peqParam.EQFilter[i].ByPass.PropertyChanged += PEQ_PropertyChanged;
                    _peqParam.EQFilter[i].Freq.PropertyChanged += PEQ_PropertyChanged;
                    _peqParam.EQFilter[i].Gain.PropertyChanged += PEQ_PropertyChanged;
                    _peqParam.EQFilter[i].QValue.PropertyChanged += PEQ_PropertyChanged;
                    _peqParam.EQFilter[i].ByPass.PropertyChanged += PEQ_PropertyChanged;
                }
            }
        }
        /// <summary>
        /// Any change to any bound value rebuilds the whole filter array rather than updating a
        /// single filter.
        /// </summary>
        private void PEQ_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateParam();
        }
        private static void BypassAllChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var ctl = (InPeqDiagram) dependencyObject;
            if (ctl != null)
            {

                    Action invalidate = () => { ctl.InvalidateVisual(); };
                    // Background priority lets the redraw wait until higher-priority dispatcher
                    // work, such as pending bindings, has run.
                    ctl.Dispatcher.BeginInvoke(DispatcherPriority.Background, invalidate);
            }
        }
        private static void CanChangeFreqValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var ctl = (InPeqDiagram)dependencyObject;
            if (ctl != null)
            {

                Action invalidate = () => { ctl.InvalidateVisual(); };
                ctl.Dispatcher.BeginInvoke(DispatcherPriority.Background, invalidate);
            }
        }
        private static void CanChangeGainValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var ctl = (InPeqDiagram)dependencyObject;
            if (ctl != null)
            {
                ctl.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    ctl.InvalidateVisual();
                }));

            }
        }
        private static void CanChangeQValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var ctl = (InPeqDiagram)dependencyObject;
            if (ctl != null)
            {

                Action invalidate = () => { ctl.InvalidateVisual(); };
                ctl.Dispatcher.BeginInvoke(DispatcherPriority.Background, invalidate);
            }
        }

#endregion

        /// <summary>
        ///     画变化曲线
        /// </summary>
        /// <param name="g"> g </param>
        public void DrawCurve(DrawingContext g)
        {
            // CoordinateRect supplies the bottom corners that close the filled shape under the
            // curve.
            var newClip = CoordinateRect;
            UpdateCurve();
            var stream1Geometry = new StreamGeometry();
            using (var stream1GeometryContext = stream1Geometry.Open())
            {
                // The figure is filled and closed. The three LineTo segments below are not
                // stroked, so the pen outlines only the curve while the fill reaches down to the
                // bottom edge.
                stream1GeometryContext.BeginFigure(_mPtCurve.First(), true, true);
                stream1GeometryContext.PolyLineTo(_mPtCurve.ToList(), true, true);
                stream1GeometryContext.LineTo(new Point(newClip.Right, newClip.Bottom), false, true);
                stream1GeometryContext.LineTo(new Point(newClip.Left, newClip.Bottom), false, true);
                stream1GeometryContext.LineTo(_mPtCurve.First(), false, true);
                var backbrush1 = new SolidColorBrush(Color.FromArgb(_opacity, _backColor.R, _backColor.G, _backColor.B));
                var backbrush2 = new SolidColorBrush(Color.FromArgb(_lineOpacity, _backColor.R, _backColor.G,_backColor.B));
                // With all filters bypassed, the fill becomes fully transparent, and only the line
                // remains, using the line alpha chosen in OnRender.
                if (_peqParam.ByPassAll.Value)
                {
                    backbrush1 = new SolidColorBrush(Color.FromArgb(0, 91, 91, 91));
                }
                g.DrawGeometry(backbrush1, new Pen(backbrush2, 1.5), stream1Geometry);
            }
        }

        /// <summary>
        ///     画增益点
        /// </summary>
        /// <param name="g">DrawingContext</param>
        private void DrawGainPoint(DrawingContext g)
        {
            foreach (var bp in _mBpFilter)
            {
                if (bp != null)
                {
                    // A handle is made draggable when its filter has a nonzero gain or when the
                    // control allows gain changes.
                    if (bp.Gain != 0d || CanChangeGain)
                    {
                        bp.CanChangeGain = true;
                    }
                    if (bp.CanChangeGain)
                    {
                        var centerPoint = new Point(GetX(bp.Freq), GetY(bp.Gain));
                        // Two circles with radii 8 and 6, combined with EvenOdd, leave a 2-pixel
                        // ring whose centre stays empty for the number label.
                        var ellipsGeometry1 = new EllipseGeometry(centerPoint, 8, 8);
                        var ellipsGeometry2 = new EllipseGeometry(centerPoint, 6, 6);
                        var combinedGeometry = new GeometryGroup
                        {
                            FillRule = FillRule.EvenOdd,
                            Children = {ellipsGeometry1, ellipsGeometry2}
                        };

                        // Handles use the opaque base colour, and the one matching
                        // CurrentMoveParam is drawn in red.
                        Color backColor = Color.FromArgb(255, _backColor.R, _backColor.G, _backColor.B);
                        if (bp.Equals(CurrentMoveParam) )
                        {
                            backColor = Color.FromArgb(255, 255, 0, 0);
                        }
                        g.DrawGeometry(new SolidColorBrush(backColor),
                            new Pen(new SolidColorBrush(Color.FromArgb(0,_backColor.R, _backColor.G, _backColor.B)),
                                1), combinedGeometry);
                        // The label shows the 1-based filter number, so Index 0 is shown as "1",
                        // offset up and left to sit roughly inside the ring.
                        g.DrawText(new FormattedText((bp.Index + 1).ToString(), CultureInfo.CurrentCulture,
                            FlowDirection.LeftToRight, new Typeface("Tahoma"),
                            10,
                            Brushes.WhiteSmoke), new Point(centerPoint.X - 3, centerPoint.Y - 6));
                        // This 16×16 box around the centre is the hit area used by OnMouseDown and
                        // OnMouseMove. It only exists after a render has drawn the handle.
                        bp.RectPoint = new Rect(centerPoint.X - 8, centerPoint.Y - 8, 16, 16);
                    }
                }
            }
        }
        private void EQBase_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }
        private static void FilterNumChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
        }
        private double GetQxDistance(double q)
        {
            var widestPixels = 150; //最宽的时候像素
            var narrowestPixels = 15; //最窄的时候像素
            var pixelRange = widestPixels - narrowestPixels;
            // Maps Q linearly from the range 0.02–50 onto 150–15 pixels. For example, q 0.02 gives
            // 150, q 50 gives 15 and q 25.01 gives 82.5; values outside that range extrapolate
            // past either end.
            return widestPixels - pixelRange*(q - 0.02)/(50.00 - 0.02);
        }
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            _isMouseDown = true;
            _mouseDownPoint.X = e.GetPosition(this).X;
            _mouseDownPoint.Y = e.GetPosition(this).Y;
            // Gain handles take priority. Q markers are only tested when no handle's box contains
            // the press point.
            CurrentMoveParam = 
                _mBpFilter.FirstOrDefault(c => c != null && c.RectPoint.Contains(_mouseDownPoint));
            if (CurrentMoveParam == null)
            {
                // QParam[0] of every filter is checked before any QParam[1], and the first filter
                // in array order wins when boxes overlap.
                var qParam = _mBpFilter.FirstOrDefault(c => c != null && c.QParam != null && c.QParam[0].RectPt.Contains(_mouseDownPoint));
                if (qParam != null)
                {
                    _currentQParam = qParam.QParam[0];
                    e.Handled = true;
                    CaptureMouse();
                    return;
                }
                qParam = _mBpFilter.FirstOrDefault(c => c != null && c.QParam != null && c.QParam[1].RectPt.Contains(_mouseDownPoint));
                if (qParam != null)
                {
                    _currentQParam = qParam.QParam[1]; 
                    e.Handled = true;
                    CaptureMouse();
                    return;
                }
            }
            else
            {
                // Only the grabbed filter's first Q marker is flagged to show, and every other
                // filter's is hidden.
                foreach (var i in _mBpFilter)
                {
                    if (i.Equals(CurrentMoveParam))
                    {
                        i.QParam[0].IsShow = true;
                    }
                    else
                    {
                        i.QParam[0].IsShow = false;
                    }
                }
                e.Handled = true;
                // Mouse capture keeps move and up events arriving even if the drag leaves the
                // control.
                CaptureMouse();
            }
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The whole handler is queued on the dispatcher, and DoEvents runs pending work first.
            // The position is read from e inside the queued call.
            Dispatcher.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
            {
                DispatcherHelper.DoEvents();
                var mouseOnPoint = e.GetPosition(this);
                var currentParam = _mBpFilter.FirstOrDefault(c => c != null && c.RectPoint.Contains(mouseOnPoint));
                BiquadParam.QvParam currentQParam = null;
                if (currentParam == null)
                {
                    var qParam = _mBpFilter.FirstOrDefault(c => c != null && c.QParam != null && c.QParam[0].RectPt.Contains(mouseOnPoint));
                    if (qParam != null)
                    {
                        currentQParam = qParam.QParam[0];
                    }
                    else
                    {
                        qParam = _mBpFilter.FirstOrDefault(c => c != null && c.QParam != null && c.QParam[1].RectPt.Contains(mouseOnPoint));
                        if (qParam != null)
                        {
                            currentQParam = qParam.QParam[1];
                        }
                    }
                }
                if (_isMouseDown)
                {
                    // Drag steps are throttled to one per 60 ms. For example, with the last step
                    // at 0 ms, moves at 10 ms and 40 ms are ignored and a move at 75 ms is
                    // applied.
                    if ((_stopwatchTimer.ElapsedMilliseconds - _tickCount) >= 60)
                    {
                        _tickCount = _stopwatchTimer.ElapsedMilliseconds;
                        var pointMoved = e.GetPosition(this);
                        // The X position is clamped to the pixel range of 0 Hz through 20000 Hz. A
                        // point that is still outside CoordinateRect, for example above or below
                        // it, ends the step.
                        var maxX = GetX(20000);
                        var minX = GetX(0);
                        if (pointMoved.X >= maxX) pointMoved.X = maxX;
                        else if (pointMoved.X <= minX) pointMoved.X = minX;
                        if (!CoordinateRect.Contains(pointMoved)) return;
                        Dispatcher.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                        {
                            if (CurrentMoveParam != null)
                            {
                                if (CanChangeFreq && CanChangeGain) {Cursor = Cursors.SizeAll;}
                                else if (!CanChangeFreq && CurrentMoveParam.CanChangeGain) {Cursor = Cursors.SizeNS;}
                                    
                                // The model stores gain as an integer in hundredths of a dB, so
                                // 3.456 dB becomes 345.
                                CurrentMoveParam.Gain = GetD(pointMoved.Y);
                                _peqParam.EQFilter[CurrentMoveParam.Index].Gain.Value =
                                    (int) (CurrentMoveParam.Gain*100);
                                if (CanChangeFreq)
                                {
                                    CurrentMoveParam.Freq = GetF(pointMoved.X);
                                    // The frequency is truncated to a whole-number ushort, so
                                    // 1234.9 Hz becomes 1234.
                                    _peqParam.EQFilter[CurrentMoveParam.Index].Freq.Value =
                                        (ushort) CurrentMoveParam.Freq;
                                }
                                // Dragging a handle always re-enables that filter.
                                _peqParam.EQFilter[CurrentMoveParam.Index].ByPass.Value = false;
                                // Re-reads the entry at the same index, because UpdatePoints
                                // replaces _mBpFilter with new objects whenever UpdateParam runs.
                                CurrentMoveParam = _mBpFilter[CurrentMoveParam.Index];
                                RaiseEvent(new RoutedEventArgs(IsParamChangeEvent));
                                return;
                            }
                            if (_currentQParam != null)
                            {
                                Cursor = Cursors.SizeWE;
                            }
                        }));
                    }
                }
                else if (currentParam != null)
                {
                    // When no button is held, the cursor only signals what a drag would change:
                    // vertical when only gain can change, and any direction when both gain and
                    // frequency can change.
                    if (CanChangeGain && !CanChangeFreq)
                    {
                        Cursor = Cursors.SizeNS;
                    }
                    else if (CanChangeGain && CanChangeFreq)
                    {
                        Cursor = Cursors.SizeAll;
                    }
                }
                else if (currentQParam != null)
                {
                    if (CanChangeQ)
                    {
                        Cursor = Cursors.SizeWE;
                    }
                }
                else
                {
                    // Reached only when the pointer is over neither a handle nor a Q marker.
                    Cursor = Cursors.Arrow;
                }
            }),null);
        }
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            _isMouseDown = false;
            Cursor = Cursors.Arrow;
            // A redraw after release repaints the handles.
            InvalidateVisual();
            ReleaseMouseCapture();
        }
        /// <summary>
        ///     imageConsole刷新
        /// </summary>
        /// <param name="drawingContext"> e </param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // IsFlat is cleared before the base render, so the flat alpha values below apply only
            // if base.OnRender sets it again.
            IsFlat = false;
            base.OnRender(drawingContext);
            if (DesignerProperties.GetIsInDesignMode(this))
            { return; }
            // The fill alpha is 50, or 20 when flat. The line alpha is 180 (60 when flat), raised
            // to 255 (90 when flat) when all filters are bypassed.
            _opacity = IsFlat ? (byte) 20 : (byte) 50;
            if (_peqParam.ByPassAll.Value)
            {
                _lineOpacity = IsFlat ? (byte) 90 : (byte) 255;
            }
            else
            {
                _lineOpacity = IsFlat ? (byte) 60 : (byte) 180;
            }
            // A fully transparent but non-null brush still takes part in WPF hit testing, so mouse
            // events reach the control across the whole plot area.
            drawingContext.DrawRectangle(
                new SolidColorBrush(Color.FromArgb(0, _backColor.R, _backColor.G, _backColor.B)),
                new Pen(new SolidColorBrush(Color.FromArgb(0, _backColor.R, _backColor.G, _backColor.B)), 1),
                CoordinateRect);
            DrawCurve(drawingContext);
            // Handles, and therefore their hit boxes, exist only when the control allows both
            // value and gain changes.
            if (CanChangeValue && CanChangeGain)
            {
                DrawGainPoint(drawingContext);
            }
        }

        /// <summary>
        ///     计算Biquad传递函数
        /// </summary>
        /// <param name="fc">实测频率</param>
        /// <param name="gain">增益\衰减(db)</param>
        /// <param name="q">Q值</param>
        /// <param name="x">参考数值</param>
        /// <param name="y">计算出来的数组</param>
        private void UpdateBiquad(double fc, double gain, double q, double[] x, ref double[] y)
        {
            // Precomputes the centre-frequency terms once per filter, with wp as the angular
            // centre frequency and w as its square.
            double wp = 2*Math.PI*fc;
            double w = Math.Pow(wp, 2);
            double numerator = wp*w;
            // h is 10^(gain/40), so hh = 10^(gain/20) is the linear peak amplitude. For example, 6
            // dB gives hh ≈ 2.
            double h = Math.Pow(10, gain/40);
            double hh = h*h;
            double wqq = w/Math.Pow(q, 2);
            double alphah = (hh - 1)/(h*q);
            for (long i = 0; i < x.Length; i++)
            {
                double p = x[i];
                double wd = 2*Math.PI*p;
                double wwd = Math.Pow(wd, 2);
                double denominator = wwd*wd;
                double wwdw = Math.Pow(w - wwd, 2);
                double wwqqd_phh = wqq*wwd;
                double a = wwdw + wwqqd_phh;
                double b = alphah*(numerator*wd - wp*denominator);
                double c = wwdw + wwqqd_phh/hh;
                // The result is added to y, so calling this once per filter gives the cascade's
                // total response in dB. At p equal to fc, the (w−wwd)² and b terms vanish, leaving
                // a/c = hh, which gives exactly the gain. With gain 0, hh is 1 and alphah is 0, so
                // a equals c and the filter adds 0 dB everywhere.
                y[i] += 20*Math.Log10(Math.Sqrt(a*a + b*b)/c);
            }
        }
        /// <summary>
        ///     更新曲线XY
        /// </summary>
        private void UpdateCurve()
        {
            // One sample per pixel column. The extra slots hold each filter's exact centre
            // frequency, so every peak lands on a sample.
            var interval = 1;
            var xNumber = (int) Math.Ceiling((CoordinateRect.Right - CoordinateRect.Left)/interval);
            // For example, a plot 600 pixels wide with 2 filters gives 602 frequencies. Null
            // filter slots leave a 0 in their place.
            xNumber += _mBpFilter.Length;
            var currentX = new double[xNumber];
            long j = 0;
            for (; j < _mBpFilter.Length; j++)
            {
                if (_mBpFilter[j] != null)
                {
                    currentX[j] = _mBpFilter[j].Freq;
                }
            }
            long k = (long) CoordinateRect.Left;
            for (; j < xNumber; j++)
            {
                // When the pixel count was rounded up by Math.Ceiling, the last sample is clamped
                // to the right edge.
                if (k > CoordinateRect.Right)
                {
                    k = (long) CoordinateRect.Right;
                }
                currentX[j] = GetF(k);
                k += interval;
            }
            // Sorting merges the centre frequencies into the pixel samples in frequency order, so
            // the polyline runs through them in sequence.
            Array.Sort(currentX);
            var currentY = new double[xNumber];
            j = 0;
            for (; j < currentY.Length; j++)
            {
                currentY[j] = 0;
            }
            j = 0;
            for (; j < _mBpFilter.Length; j++)
            {
                if (_mBpFilter[j] != null)
                {
                    // A bypassed filter is evaluated with 0 dB gain, which contributes nothing to
                    // the sum.
                    var gain = _mBpFilter[j].Bypass ? 0 : _mBpFilter[j].Gain;
                    UpdateBiquad(_mBpFilter[j].Freq, gain, _mBpFilter[j].Q, currentX, ref currentY);
                }
            }
            _mPtCurve = new Point[xNumber];
            j = 0;
            for (; j < currentY.Length; j++)
            {
                _mPtCurve[j].X = GetX(currentX[j]);
                _mPtCurve[j].Y = GetY(currentY[j]);
                // Y is clamped to the plot rectangle, so large boosts or cuts flatten at the top
                // or bottom edge instead of leaving the drawing area.
                if (_mPtCurve[j].Y < CoordinateRect.Top)
                {
                    _mPtCurve[j].Y = CoordinateRect.Top;
                }
                else if (_mPtCurve[j].Y > CoordinateRect.Bottom)
                {
                    _mPtCurve[j].Y = CoordinateRect.Bottom;
                }
            }
        }
        private void UpdateParam()
        {
            if (_peqParam != null)
            {
                // Each filter becomes "freq,gain,q,bypass", and the filters are joined with ';' in
                // EQFilter order, the same order UpdatePoints uses for Index.
                var builder = new StringBuilder();
                foreach (var i in _peqParam.EQFilter)
                {
                    builder.Append(i.Freq.Value.ToString());
                    builder.Append(",");
                    // Gain is stored in hundredths of a dB, so 350 becomes 3.5.
                    var gain = i.Gain.Value/100.00;
                    builder.Append(gain.ToString(CultureInfo.InvariantCulture));
                    builder.Append(",");
                    // The stored value is read as hundredths and inverted. For example, QValue 141
                    // gives 1/1.41 ≈ 0.709.
                    var q = 1.00/(i.QValue.Value/100.00);
                    builder.Append(q.ToString(CultureInfo.InvariantCulture));
                    builder.Append(",");
                    builder.Append(i.ByPass.Value ? "1" : "0");
                    builder.Append(";");
                }
                // Removes the trailing ';', which would otherwise add an empty filter when split.
                if (builder.Length > 0)
                {
                    builder.Remove(builder.Length - 1, 1);
                }
                // Invariant culture is used for both formatting here and parsing in UpdatePoints,
                // so decimal points survive any UI culture.
                UpdatePoints(builder.ToString());
            }
        }
        private void UpdatePoints(string filterStr)
        {
            // The array is replaced rather than edited, so references held from before the call
            // point at objects that are no longer drawn.
            IsFilterChanging = true;
            var filters = filterStr.Split(';');
            // An empty string still splits into one entry. An EQFilter with no items therefore
            // yields one default BiquadParam that was never filled in.
            _mBpFilter = new BiquadParam[filters.Length];
            for (var i = 0; i < filters.Length && i < _mBpFilter.Length; i++)
            {
                var pairValue = filters[i].Split(',');
                _mBpFilter[i] = new BiquadParam();

                // Entries without exactly four fields keep default values, and their Index and
                // QParam indexes are not set.
                if (pairValue.Length == 4)
                {
                    _mBpFilter[i].Freq = Convert.ToDouble(pairValue[0], CultureInfo.InvariantCulture);
                    _mBpFilter[i].Gain = Convert.ToDouble(pairValue[1], CultureInfo.InvariantCulture);
                    _mBpFilter[i].Index = i;
                    _mBpFilter[i].QParam[0].Index = i;
                    _mBpFilter[i].QParam[1].Index = i;
                    // Any nonzero integer in the fourth field means bypassed.
                    _mBpFilter[i].Bypass = (int.Parse(pairValue[3]) != 0);
                    var qvalue = Convert.ToDouble(pairValue[2], CultureInfo.InvariantCulture);
                    if (IsDbWidth)
                    {
                        // Treats the value, divided by 100, as a bandwidth N and converts it to Q
                        // = √(2^N)/(2^N−1). For example, a value of 100 gives N = 1 and Q = √2 ≈
                        // 1.414.
                        _mBpFilter[i].Q = Math.Sqrt(Math.Pow(2, qvalue/100))/(Math.Pow(2, qvalue/100) - 1);
                    }
                    else
                    {
                        _mBpFilter[i].Q = qvalue;
                    }
                }
            }
            IsFilterChanging = false;
            // A redraw is requested only after all entries are rebuilt and the flag is cleared.
            InvalidateVisual();
        }
    }
}
