namespace DanteBox.View.DspView
{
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

  using Tiger.bas.Helper;
  using Tiger.Gui.Controls.Base;

  using Forms = System.Windows.Forms;
  using Point = System.Windows.Point;

  /// <summary>
  /// The geq diagram.
  /// </summary>
  public class GeqDiagram : EqBase
  {
    #region Static Fields

    /// <summary>
    /// The bypass all property.
    /// </summary>
    public static readonly DependencyProperty BypassAllProperty =
      DependencyProperty.Register(
        "BypassAll",
        typeof(bool),
        typeof(GeqDiagram),
        new FrameworkPropertyMetadata(
          false,
          FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
          BypassAllChanged));

    /// <summary>
    /// The can change freq property.
    /// </summary>
    public static readonly DependencyProperty CanChangeFreqProperty =
      DependencyProperty.Register(
        "CanChangeFreq",
        typeof(bool),
        typeof(GeqDiagram),
        new FrameworkPropertyMetadata(
          false,
          FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
          CanChangeFreqValueChanged));

    /// <summary>
    /// The can change gain property.
    /// </summary>
    public static readonly DependencyProperty CanChangeGainProperty =
      DependencyProperty.Register(
        "CanChangeGain",
        typeof(bool),
        typeof(GeqDiagram),
        new FrameworkPropertyMetadata(
          false,
          FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
          CanChangeGainValueChanged));

    /// <summary>
    /// The can change q property.
    /// </summary>
    public static readonly DependencyProperty CanChangeQProperty =
      DependencyProperty.Register(
        "CanChangeQ",
        typeof(bool),
        typeof(GeqDiagram),
        new FrameworkPropertyMetadata(
          false,
          FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
          CanChangeQValueChanged));

    /// <summary>
    /// The filter num property.
    /// </summary>
    public static readonly DependencyProperty FilterNumProperty =
      DependencyProperty.Register(
        "FilterNum",
        typeof(int),
        typeof(GeqDiagram),
        new FrameworkPropertyMetadata(
          2,
          FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
          FilterNumChanged));

    /// <summary>
    /// The is db width property.
    /// </summary>
    public static readonly DependencyProperty IsDbWidthProperty = DependencyProperty.Register(
      "IsDbWidth",
      typeof(bool),
      typeof(GeqDiagram), 
      new PropertyMetadata(false));

    /// <summary>
    /// The is param change event.
    /// </summary>
    public static readonly RoutedEvent IsParamChangeEvent = EventManager.RegisterRoutedEvent(
      "IsParamChanged",
      RoutingStrategy.Bubble,
      typeof(RoutedEventHandler),
      typeof(GeqDiagram));

    #endregion

    #region Fields

    /// <summary>
    /// The _back color.
    /// </summary>
    private Color _backColor = Color.FromArgb(255, 60, 170, 203);

    /// <summary>
    /// 当前EQ的索引
    /// </summary>
    private int _currentEqIndex;

    /// <summary>
    /// The _current q param.
    /// </summary>
    private BiquadParam.QvParam _currentQParam;

    /// <summary>
    /// The _eq freq.
    /// </summary>
    private readonly ushort[] _eqFreq = { 20, 25, 32, 40, 50, 63, 80, 100, 125, 160, 200, 250, 315, 400, 500, 630, 800, 1000, 1250, 1600, 2000, 2500, 3150, 4000, 5000, 6300, 8000, 10000, 12500, 16000, 20000 };

    /// <summary>
    /// The _geq param.
    /// </summary>
    private Tiger.bas.DspParams.Equalizer_G _geqParam;

    /// <summary>
    /// The _is mouse down.
    /// </summary>
    private bool _isMouseDown;

    /// <summary>
    /// The _line opacity.
    /// </summary>
    private byte _lineOpacity;

    /// <summary>
    /// 点列表
    /// </summary>
    private BiquadParam[] _mBpFilter;

    /// <summary>
    /// The _m pt curve.
    /// </summary>
    private Point[] _mPtCurve = new Point[2];

    /// <summary>
    /// The _mouse down point.
    /// </summary>
    private Point _mouseDownPoint;

    /// <summary>
    /// The _opacity.
    /// </summary>
    private byte _opacity;

    /// <summary>
    /// The _tick count.
    /// </summary>
    private long _tickCount;

    #endregion

    /// <summary>
    /// 构造函数
    /// </summary>
    public GeqDiagram()
    {
      this.InitializeComponent();
      this._mBpFilter = new BiquadParam[2];
    }

    #region Delegates

    /// <summary>
    /// The is param changed.
    /// </summary>
    public event RoutedEventHandler IsParamChanged
    {
      add
      {
        this.AddHandler(IsParamChangeEvent, value);
      }

      remove
      {
        this.RemoveHandler(IsParamChangeEvent, value);
      }
    }

    #endregion

    #region Public Events

    /// <summary>
    /// The current eq index changed.
    /// </summary>
    public event EventHandler CurrentEqIndexChanged;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the ged param.
    /// </summary>
    public Tiger.bas.DspParams.Equalizer_G GeqParam
    {
      get
      {
        return this._geqParam;
      }

      set
      {
        if (this._geqParam != value)
        {
          this.UnBindToParam();

          this._geqParam = value;

          this.BindToParam();

          this.UpdateParam();

          this.InvalidateVisual();
        }
      }
    }

    /// <summary>
    /// Gets or sets the current eq index.
    /// </summary>
    public int CurrentEqIndex
    {
      get
      {
        return this._currentEqIndex;
      }

      set
      {
        this._currentEqIndex = value;
        if (this.CurrentEqIndexChanged != null)
        {
          this.CurrentEqIndexChanged(this, EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether bypass all.
    /// </summary>
    public bool BypassAll
    {
      get
      {
        return (bool)this.GetValue(BypassAllProperty);
      }

      set
      {
        this.SetValue(BypassAllProperty, value);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether can change freq.
    /// </summary>
    public bool CanChangeFreq
    {
      get
      {
        return (bool)this.GetValue(CanChangeFreqProperty);
      }

      set
      {
        this.SetValue(CanChangeFreqProperty, value);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether can change gain.
    /// </summary>
    public bool CanChangeGain
    {
      get
      {
        return (bool)this.GetValue(CanChangeGainProperty);
      }

      set
      {
        this.SetValue(CanChangeGainProperty, value);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether can change q.
    /// </summary>
    public bool CanChangeQ
    {
      get
      {
        return (bool)this.GetValue(CanChangeQProperty);
      }

      set
      {
        this.SetValue(CanChangeQProperty, value);
      }
    }

    /// <summary>
    /// The current move param.
    /// </summary>
    public BiquadParam CurrentMoveParam;

    /// <summary>
    /// The is filter changing.
    /// </summary>
    public bool IsFilterChanging;

    /// <summary>
    /// Gets or sets the filter num.
    /// </summary>
    public int FilterNum
    {
      get
      {
        return (int)this.GetValue(FilterNumProperty);
      }

      set
      {
        this.SetValue(FilterNumProperty, value);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether is db width.
    /// </summary>
    public bool IsDbWidth
    {
      get
      {
        return (bool)this.GetValue(IsDbWidthProperty);
      }

      set
      {
        this.SetValue(IsDbWidthProperty, value);
      }
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// 初始化坐标刻度与编辑权限
    /// </summary>
    public void InitializeComponent()
    {
      this.YArrayStr = "-18,-12,-6,0,6,12,18";

      this.CanChangeFreq = true;
      this.CanChangeGain = true;
      this.CanChangeQ = true;

      this.CanChangeValue = true;
    }

    #endregion

    #region Methods

    /// <summary>
    /// 取消事件绑定
    /// </summary>
    private void UnBindToParam()
    {
      if (this._geqParam != null)
      {
        for (int i = 0; i < this._geqParam.GEQGain.Count; i++)
        {
          this._geqParam.GEQGain[i].PropertyChanged -= this.GEQ_PropertyChanged;
        }

        this._geqParam.ByPassAll.PropertyChanged -= this.GEQ_PropertyChanged;
        this._geqParam.ByPassAll.PropertyChanged -= this.ByPassAll_PropertyChanged;
        this._geqParam.Bandwidth.PropertyChanged -= this.GEQ_PropertyChanged;

        this._geqParam.FlattenAll.PropertyChanged -= this.FlattenAll_PropertyChanged;
      }
    }

    /// <summary>
    /// Filters the all_ property changed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
    private void FlattenAll_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// By the pass all_ property changed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
    private void ByPassAll_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// The ged_ property changed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
    private void GEQ_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.UpdateParam();
    }

    /// <summary>
    /// Binds to param.
    /// </summary>
    private void BindToParam()
    {
      if (this._geqParam != null)
      {
        foreach (var t in this._geqParam.GEQGain)
        {
          t.PropertyChanged += this.GEQ_PropertyChanged;
        }

        this._geqParam.ByPassAll.PropertyChanged += this.GEQ_PropertyChanged;
        this._geqParam.ByPassAll.PropertyChanged += this.ByPassAll_PropertyChanged;
        this._geqParam.Bandwidth.PropertyChanged += this.GEQ_PropertyChanged;

        this._geqParam.FlattenAll.PropertyChanged += this.FlattenAll_PropertyChanged;
      }
    }

    /// <summary>
    /// The peq_ property changed.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    private void PEQ_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.UpdateParam();
    }

    /// <summary>
    /// The bypass all changed.
    /// </summary>
    /// <param name="dependencyObject">
    /// The dependency object.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    private static void BypassAllChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
      var eqBase = (GeqDiagram)dependencyObject;
      if (eqBase != null)
      {
        Action invalidate = delegate
        {
          eqBase.InvalidateVisual();
        };
        eqBase.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, invalidate);
      }
    }

    /// <summary>
    /// The can change freq value changed.
    /// </summary>
    /// <param name="dependencyObject">The dependency object.</param>
    /// <param name="e">The e.</param>
    private static void CanChangeFreqValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
      var geqDiagram = (GeqDiagram)dependencyObject;
      if (geqDiagram != null)
      {
        geqDiagram.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(delegate { geqDiagram.InvalidateVisual(); }));        
      }
    }

    /// <summary>
    /// The can change gain value changed.
    /// </summary>
    /// <param name="dependencyObject">
    /// The dependency object.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    private static void CanChangeGainValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
      var eqBase = (GeqDiagram)dependencyObject;
      if (eqBase != null)
      {
        Action invalidate = delegate
        {
          eqBase.InvalidateVisual();
        };
        eqBase.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, invalidate);
      }
    }

    /// <summary>
    /// The can change q value changed.
    /// </summary>
    /// <param name="dependencyObject">
    /// The dependency object.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    private static void CanChangeQValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
      var eqBase = (GeqDiagram)dependencyObject;
      if (eqBase != null)
      {
        Action invalidate = delegate
        {
          eqBase.InvalidateVisual();
        };
        eqBase.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, invalidate);
      }
    }

    /// <summary>
    /// 绘制曲线
    /// </summary>
    /// <param name="g">Graphics g</param>
    private void DrawCurve(DrawingContext g)
    {
      Rect coordRt = this.CoordinateRect;

      this.UpdateCurve();

      var streamGeometry = new StreamGeometry();
      using (StreamGeometryContext streamGeometryContext = streamGeometry.Open())
      {
        streamGeometryContext.BeginFigure(this._mPtCurve.First(), true, true);

        streamGeometryContext.PolyLineTo(this._mPtCurve.ToList(), true, true);
        streamGeometryContext.LineTo(new Point(coordRt.Right, coordRt.Bottom), false, true);
        streamGeometryContext.LineTo(new Point(coordRt.Left, coordRt.Bottom), false, true);
        streamGeometryContext.LineTo(this._mPtCurve.First(), false, true);

        var brush = new SolidColorBrush(Color.FromArgb(this._opacity, this._backColor.R, this._backColor.G, this._backColor.B));
        var penBrush = new SolidColorBrush(Color.FromArgb(this._lineOpacity, this._backColor.R, this._backColor.G, this._backColor.B));

        if (this._geqParam.ByPassAll.Value)
        {
          brush = new SolidColorBrush(Color.FromArgb(0, 91, 91, 91));
        }

        g.DrawGeometry(brush, new Pen(penBrush, 1.5), streamGeometry);
      }
    }

    /// <summary>
    /// The draw gain point.
    /// </summary>
    /// <param name="g">
    /// The g.
    /// </param>
    private void DrawGainPoint(DrawingContext g)
    {
      foreach (var biquadParam in this._mBpFilter)
      {
        if (biquadParam != null)
        {
          if (biquadParam.Gain != 0 || this.CanChangeGain)
          {
            biquadParam.CanChangeGain = true;
          }

          if (biquadParam.CanChangeGain)
          {
            var refPt = new Point(this.GetX(biquadParam.Freq), this.GetY(biquadParam.Gain));
            var geometry1 = new EllipseGeometry(refPt, 8, 8);
            var geometry2 = new EllipseGeometry(refPt, 6, 6);

            var geometryGroup = new GeometryGroup { FillRule = FillRule.EvenOdd, Children = { geometry1, geometry2 } };

            Color brushColor = Color.FromArgb(255, this._backColor.R, this._backColor.G, this._backColor.B);
            if (biquadParam.Equals(this.CurrentMoveParam))
            {
              brushColor = Color.FromArgb(255, 255, 0, 0);
            }

            g.DrawGeometry(
              new SolidColorBrush(brushColor), 
              new Pen(new SolidColorBrush(Color.FromArgb(0, this._backColor.R, this._backColor.G, this._backColor.B)), 1), 
              geometryGroup);

            g.DrawText(
              new FormattedText(
                (biquadParam.Index + 1).ToString(), 
                CultureInfo.CurrentCulture, 
                FlowDirection.LeftToRight, 
                new Typeface("Tahoma"), 
                10, 
                Brushes.WhiteSmoke), 
              new Point(refPt.X - 3, refPt.Y - 6));

            biquadParam.RectPoint = new Rect(refPt.X - 8, refPt.Y - 8, 16, 16);

            if (this.CanChangeQ && biquadParam.QParam[0].IsShow)
            {
              biquadParam.QParam[0].RectPt = new Rect(refPt.X - this.GetQxDistance(biquadParam.Q), refPt.Y, 4, 4);
              biquadParam.QParam[1].RectPt = new Rect(refPt.X + this.GetQxDistance(biquadParam.Q), refPt.Y, 4, 4);
            }
          }
        }
      }
    }

    /// <summary>
    /// The eq base_ size changed.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    private void EQBase_SizeChanged(object sender, SizeChangedEventArgs e)
    {
    }

    /// <summary>
    /// The filter num changed.
    /// </summary>
    /// <param name="dependencyObject">
    /// The dependency object.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    private static void FilterNumChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// The get q x dis.
    /// </summary>
    /// <param name="q">The q.</param>
    /// <returns>The get q x dis.</returns>
    private double GetQxDistance(double q)
    {
      const int DiagramQ = 150;
      const int MinQ = 15;

      return DiagramQ - (DiagramQ - MinQ) * (q - 0.02d) / (50d - 0.02d);
    }

    /// <summary>
    /// The on mouse down.
    /// </summary>
    /// <param name="e">
    /// The e.
    /// </param>
    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
      this._isMouseDown = true;
      this._mouseDownPoint.X = e.GetPosition(this).X;
      this._mouseDownPoint.Y = e.GetPosition(this).Y;

      this.CurrentMoveParam = this._mBpFilter.FirstOrDefault(c => c != null && c.RectPoint.Contains(this._mouseDownPoint));

      if (this.CurrentMoveParam == null)
      {
        BiquadParam qBiqParam = this._mBpFilter.FirstOrDefault(c => c != null && c.QParam != null && c.QParam[0].RectPt.Contains(this._mouseDownPoint));
        if (qBiqParam != null)
        {
          this._currentQParam = qBiqParam.QParam[0];
          e.Handled = true;
          this.CaptureMouse();
          return;
        }

        qBiqParam = this._mBpFilter.FirstOrDefault(c => c != null && c.QParam != null && c.QParam[1].RectPt.Contains(this._mouseDownPoint));
        if (qBiqParam != null)
        {
          this._currentQParam = qBiqParam.QParam[1];
          e.Handled = true;
          this.CaptureMouse();
          return;
        }
      }
      else
      {
        foreach (var bImItem in this._mBpFilter)
        {
          bImItem.QParam[0].IsShow = bImItem.Equals(this.CurrentMoveParam);
        }

        this.CurrentEqIndex = this.CurrentMoveParam.Index;
        e.Handled = true;
        this.CaptureMouse();
      }
    }

    /// <summary>
    /// The eq base_ mouse move.
    /// </summary>
    /// <param name="e">
    /// The e.
    /// </param>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      this.Dispatcher.BeginInvoke(new Forms.MethodInvoker(delegate
        {
          DispatcherHelper.DoEvents();

          Point mouseOnPoint = e.GetPosition(this);

          BiquadParam bImItem = this._mBpFilter.FirstOrDefault(c => c != null && c.RectPoint.Contains(mouseOnPoint));
          BiquadParam.QvParam qBiqParam = null;
          if (bImItem == null)
          {
            BiquadParam qb = this._mBpFilter.FirstOrDefault(c => c != null && c.QParam != null && c.QParam[0].RectPt.Contains(mouseOnPoint));
            if (qb != null)
            {
              qBiqParam = qb.QParam[0];
            }
            else
            {
              qb = this._mBpFilter.FirstOrDefault(c => c != null && c.QParam != null && c.QParam[1].RectPt.Contains(mouseOnPoint));
              if (qb != null)
              {
                qBiqParam = qb.QParam[1];
              }
            }
          }

          if (this._isMouseDown)
          {
            this._tickCount = new Stopwatch().ElapsedMilliseconds & long.MaxValue;

            var pointMoved = e.GetPosition(this);

            double rMax = this.GetX(20000d);
            double rMin = this.GetX(0);

            if (pointMoved.X > rMax)
            {
              pointMoved.X = rMax;
            }
            else if (pointMoved.X < rMin)
            {
              pointMoved.X = rMin;
            }

            if (this.CoordinateRect.Contains(pointMoved))
            {
              this.Dispatcher.BeginInvoke(
                new Forms.MethodInvoker(
                  delegate
                    {
                      if (this.CurrentMoveParam != null)
                      {
                        if (this.CanChangeFreq && this.CanChangeGain)
                        {
                          this.Cursor = Cursors.SizeAll;
                        }
                        else
                        {
                          if (!this.CanChangeFreq && this.CurrentMoveParam.CanChangeGain)
                          {
                            this.Cursor = Cursors.SizeNS;
                          }
                        }

                        this.CurrentMoveParam.Gain = this.GetD(pointMoved.Y);
                        this.CurrentEqIndex = this.CurrentMoveParam.Index;
                        this._geqParam.GEQGain[this.CurrentMoveParam.Index].Value = (int)(this.CurrentMoveParam.Gain * 100);
                        this.CurrentMoveParam = this._mBpFilter[this.CurrentMoveParam.Index];
                        this.CurrentMoveParam.Bypass = false;

                        this.RaiseEvent(new RoutedEventArgs(IsParamChangeEvent));
                      }
                      else
                      {
                        if (this._currentQParam != null)
                        {
                          this.Cursor = Cursors.SizeWE;
                        }
                      }
                    }));
              return;
            }
          }
          else
          {
            if (bImItem != null)
            {
              if (this.CanChangeGain && !this.CanChangeFreq)
              {
                this.Cursor = Cursors.SizeNS;
                return;
              }

              if (this.CanChangeGain && this.CanChangeFreq)
              {
                this.Cursor = Cursors.SizeAll;
                return;
              }
            }
            else
            {
              if (qBiqParam != null)
              {
                if (this.CanChangeQ)
                {
                  this.Cursor = Cursors.SizeWE;
                  return;
                }
              }
              else
              {
                this.Cursor = Cursors.Arrow;
              }
            }
          }
        }));
    }

    /// <summary>
    /// The eq base_ mouse up.
    /// The on mouse up.
    /// </summary>
    /// <param name="e">
    /// The e.
    /// </param>
    protected override void OnMouseUp(MouseButtonEventArgs e)
    {
      this._isMouseDown = false;
      this.Cursor = Cursors.Arrow;
      this.InvalidateVisual();
      this.ReleaseMouseCapture();
    }

    /// <summary>
    /// The on render.
    /// </summary>
    /// <param name="drawingContext">
    /// The drawing context.
    /// </param>
    protected override void OnRender(DrawingContext drawingContext)
    {
      this.IsFlat = false;
      base.OnRender(drawingContext);

      if (DesignerProperties.GetIsInDesignMode(this))
      {
        return;
      }

      this._opacity = this.IsFlat ? (byte)20 : (byte)50;
      if (this._geqParam.ByPassAll.Value)
      {
        this._lineOpacity = this.IsFlat ? (byte)90 : (byte)255;
      }
      else
      {
        this._lineOpacity = this.IsFlat ? (byte)60 : (byte)180;
      }

      drawingContext.DrawRectangle(
        new SolidColorBrush(Color.FromArgb(0, this._backColor.R, this._backColor.G, this._backColor.B)), 
        new Pen(new SolidColorBrush(Color.FromArgb(0, this._backColor.R, this._backColor.G, this._backColor.B)), 1), 
        this.CoordinateRect);

      this.DrawCurve(drawingContext);

      if (this.CanChangeValue && this.CanChangeGain)
      {
        this.DrawGainPoint(drawingContext);
      }
    }

    #endregion

    /// <summary>
    /// The update biquad.
    /// </summary>
    /// <param name="fc">
    /// The fc.
    /// </param>
    /// <param name="gain">
    /// The gain.
    /// </param>
    /// <param name="q">
    /// The q.
    /// </param>
    /// <param name="x">
    /// The x.
    /// </param>
    /// <param name="y">
    /// The y.
    /// </param>
    private void UpdateBiquad(double fc, double gain, double q, double[] x, ref double[] y)
    {
      var tempFp = 2.0 * Math.PI * fc;
      var t = tempFp * tempFp;
      var pt = tempFp * t;

      double tempUx = Math.Pow(10.0, gain / 40.0);
      var tempK1 = tempUx * tempUx;
      var tempQp = q * q;

      double tempK2 = t / tempQp;
      double temp = (tempK1 - 1.0) / (tempUx * q);

      for (long i = 0; i < x.Length; i++)
      {
        var tempF = x[i];
        var tempFp1 = 2.0 * Math.PI * tempF;
        double tempClz = tempFp1 * tempFp1;
        var tempClcl = tempFp1 * tempClz;
        var tempTF = (t - tempClz) * (t - tempClz);
        var tempTFP = tempK2 * tempClz;
        var tempTFP1 = tempTF + tempTFP;
        var tempTFPZ = temp * (pt * tempFp1 - tempFp * tempClcl);
        var tempTFPT = tempTF + tempTFP / tempK1;
        y[i] += 20.0 * Math.Log10(Math.Sqrt(tempTFP1 * tempTFP1 + tempTFPZ * tempTFPZ) / tempTFPT);
      }
    }

    /// <summary>
    /// The update curve.
    /// </summary>
    private void UpdateCurve()
    {
      long pixelPerPoint = 1; // 每绘制1个个点进行一次计算
      var values = (int)Math.Ceiling((this.CoordinateRect.Right - this.CoordinateRect.Left) / pixelPerPoint);

      values += this._mBpFilter.Length;

      var x = new double[values];
      long i;
      for (i = 0; i < this._mBpFilter.Length; i++)
      {
        if (this._mBpFilter[i] != null)
        {
          x[i] = this._mBpFilter[i].Freq;
        }
      }

      long j;
      var pointX = (long)this.CoordinateRect.Left;
      for (j = this._mBpFilter.Length; j < values; j++)
      {
        if (pointX > this.CoordinateRect.Right)
        {
          pointX = (long)this.CoordinateRect.Right;
        }

        x[j] = this.GetF(pointX);
        pointX += pixelPerPoint;
      }

      Array.Sort(x);

      var y = new double[values];
      for (i = 0; i < y.Length; i++)
      {
        y[i] = 0.0;
      }

      for (i = 0; i < this._mBpFilter.Length; i++)
      {
        if (this._mBpFilter[i] != null)
        {
          var gain = this._mBpFilter[i].Bypass ? 0.0 : this._mBpFilter[i].Gain;
          this.UpdateBiquad(this._mBpFilter[i].Freq, gain, this._mBpFilter[i].Q, x, ref y);
        }
      }

      this._mPtCurve = new Point[values];
      for (i = 0; i < y.Length; i++)
      {
        this._mPtCurve[i].X = this.GetX(x[i]);
        this._mPtCurve[i].Y = this.GetY(y[i]);

        if (this._mPtCurve[i].Y < this.CoordinateRect.Top)
        {
          this._mPtCurve[i].Y = this.CoordinateRect.Top;
        }

        if (this._mPtCurve[i].Y > this.CoordinateRect.Bottom)
        {
          this._mPtCurve[i].Y = this.CoordinateRect.Bottom;
        }
      }
    }

    /// <summary>
    /// The get q value.
    /// </summary>
    /// <param name="bdvalue">
    /// The bdvalue.
    /// </param>
    /// <returns>
    /// The System.Single.
    /// </returns>
    private float GetQValue(int bdvalue)
    {
      switch (bdvalue)
      {
        case 0: return 0.2f;
        case 1: return 0.4f;
        case 2: return 0.6f;
        default: return 0.2f;
      }
    }

    /// <summary>
    /// The update param.
    /// </summary>
    private void UpdateParam()
    {
      if (this._geqParam != null)
      {
        var strBuilder = new StringBuilder();
        for (int i = 0; i < this._eqFreq.Length; i++)
        {
          strBuilder.Append(this._eqFreq[i]);
          strBuilder.Append(",");
          double gian = this._geqParam.GEQGain[i].Value / 100d;
          strBuilder.Append(gian.ToString(CultureInfo.InvariantCulture));
          strBuilder.Append(",");
          double q = 1 / this.GetQValue(this._geqParam.Bandwidth.Value);
          strBuilder.Append(q.ToString(CultureInfo.InvariantCulture));
          strBuilder.Append(",");
          strBuilder.Append("0");
          strBuilder.Append(";");
        }

        if (strBuilder.Length > 0)
        {
          strBuilder.Remove(strBuilder.Length - 1, 1);
        }

        this.UpdatePoints(strBuilder.ToString());
      }
    }

    /// <summary>
    /// The update points.
    /// </summary>
    /// <param name="filterStr">
    /// The filter str.
    /// </param>
    private void UpdatePoints(string filterStr)
    {
      this.IsFilterChanging = true;
      string[] biq = filterStr.Split(';');
      this._mBpFilter = new BiquadParam[biq.Length];
      for (int i = 0; i < biq.Length && i < this._mBpFilter.Length; i++)
      {
        string[] strTemp = biq[i].Split(',');
        this._mBpFilter[i] = new BiquadParam();

        if (strTemp.Length == 4)
        {
          this._mBpFilter[i].Freq = Convert.ToDouble(strTemp[0], CultureInfo.InvariantCulture);
          this._mBpFilter[i].Gain = Convert.ToDouble(strTemp[1], CultureInfo.InvariantCulture);
          this._mBpFilter[i].Index = i;

          this._mBpFilter[i].QParam[0].Index = i;
          this._mBpFilter[i].QParam[1].Index = i;
          this._mBpFilter[i].Bypass = int.Parse(strTemp[3]) != 0;
          double dQ = Convert.ToDouble(strTemp[2], CultureInfo.InvariantCulture);
          if (this.IsDbWidth)
          {
            this._mBpFilter[i].Q = Math.Sqrt(Math.Pow(2, dQ / 100d)) / (Math.Pow(2, dQ / 100d) - 1d);
          }
          else
          {
            this._mBpFilter[i].Q = dQ;
          }
        }
      }

      this.IsFilterChanging = false;
      this.InvalidateVisual();
    }
  }
}
