/*
 * A level-meter control that draws a bar cut from supplied bitmaps, plus an optional strip of
 * scale labels beside it. The value range and its piecewise scale come from one breakpoint array:
 * its first entry is the minimum, its last is the maximum, and interior entries split the vertical
 * bar into equal-height segments. CurrentValue clamps to that range and asks the dispatcher for a
 * redraw; OnRender then picks the normal or warning image, crops it to the level, and draws it. A
 * bound INotifyValue feeds CurrentValue through its PropertyChanged event, and SetValue writes
 * back to it.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Tiger.bas.NetData;
using Tiger.Gui.Actions;

namespace DanteBox.View
{
    public partial class Meter : UserControl
    {
        #region Fields

        private readonly EaseMoveAnimation _animation = new EaseMoveAnimation();
        private readonly DispatcherTimer _aTimer = new DispatcherTimer();
        private DispatcherTimer _mTimer = new DispatcherTimer();
        private Storyboard _myStoryboard = new Storyboard();

        /// <summary>
        /// Starts at the default minimum, so a new meter shows an empty bar until a value arrives.
        /// </summary>
        private float _mValue = -60;
        private float _warinigValue = 80;

        /// <summary>
        /// Element 0 backs MinValue and the last element backs MaxValue; any entries in between
        /// mark segment boundaries, each drawn with an equal share of the vertical height.
        /// </summary>
        private float[] _dividedPoints = new float[] { -60.0f, 24.0f };

        private bool _isExternalPaint;
        private bool _muteValue;
        private bool _isUpToDown;
        private BitmapSource _drawDownToUp;
        private BitmapSource _drawUpToDown;
        private BitmapSource _drawBackGround;
        private BitmapSource _muteBackGround;
        private BitmapSource _warningImage;
        private int _markWidth = 30;
        private MeterDirection _direction = MeterDirection.V;
        private MarkAlign _markAlign = MarkAlign.None;
        private string _myText;
        private INotifyValue _value;

        public bool IsSyncToValue = true;

        #endregion

        #region DependencyProperty

        /// <summary>
        /// The default label list is split on commas when the control is constructed and again each
        /// time the property changes; entries keep their surrounding spaces and are drawn in list
        /// order from the top down.
        /// </summary>
        public static readonly DependencyProperty YArrayStrProperty = DependencyProperty.Register(
            "YArrayStr",
            typeof(string),
            typeof(Meter),
            new FrameworkPropertyMetadata(
                "-36, -30, -24, -18, -12,-6,0,6",
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, YArrayChanged));

        #endregion

        #region Methods

        public string YArrayStr
        {
            get
            {
                return (string)GetValue(YArrayStrProperty);
            }
            set
            {
                SetValue(YArrayStrProperty, value);
            }
        }

        public bool IsExternalPaint
        {
            get => _isExternalPaint;
            set => _isExternalPaint = value;
        }

        private string[] _strArray;

        public Meter()
        {
            InitializeComponent();
            InitUi();
        }

        /// <summary>
        /// The change callback does not run for the default value, so the split here is what fills
        /// the label array before any YArrayStr is assigned.
        /// </summary>
        private void InitUi()
        {
            border_waveSpliter.Width = this.Width;

            _strArray = YArrayStr.Split(',');

        }

        /// <summary>
        /// Re-splits the label string so DrawMark uses the new entries on the next render, then
        /// requests that render.
        /// </summary>
        private static void YArrayChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            Meter meter = (Meter)dependencyObject;
            if (meter == null)
            {
                return;
            }
            meter._strArray = meter.YArrayStr.Split(',');

            meter.InvalidateVisual();
        }

        /// <summary>
        /// Each tick flips the random-value timer: stopping it also drops the level to -72, which
        /// the CurrentValue setter clamps to MinValue, and starting it resumes random updates.
        /// </summary>
        private void MTimer_Tick(object sender, EventArgs e)
        {
            if (_aTimer.IsEnabled)
            {
                _aTimer.Stop();
                _aTimer.IsEnabled = false;
                CurrentValue = -72;
            }
            else
            {
                _aTimer.IsEnabled = true;
                _aTimer.Start();
            }
        }

        private void ATimer_Tick(object sender, EventArgs e)
        {
            // Random.Next's upper bound is exclusive, so values run from -72 to 23 before
            // CurrentValue clamps them into the configured range.
            Random rand = new Random();
            CurrentValue = rand.Next(-72, 24);
        }

        /// <summary>
        /// SyncUi
        /// </summary>
        private void Invalidate()
        {
            // The delegate's asynchronous invocation calls PrcessStart away from the caller, and
            // PrcessStart queues InvalidateVisual on this control's dispatcher, so property
            // setters can request a redraw from any thread.
            var process = new ThreadDelegate(PrcessStart);
            process.BeginInvoke(null, null);
        }

        private delegate void ThreadDelegate();

        private void PrcessStart()
        {
            // Send is the highest dispatcher priority, so the redraw request is placed ahead of
            // other queued work on the UI thread.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ThreadDelegate(() =>
            {
                this.InvalidateVisual();
            }));

        }

        private void DrawMark(DrawingContext drawingContext, Rect rect)
        {
            if (_strArray == null)
            {
                return;
            }
            // Left-aligned labels start at x = 0; right-aligned ones start 2 pixels inside the
            // mark strip at the right edge.
            double nStartX = _markAlign == MarkAlign.Left ? 0 : (ActualWidth - _markWidth + 2);
            // Integer spacing between labels, less 2 pixels. Example: with 8 labels and
            // ActualHeight 200, 200 / 7 = 28, minus 2 gives 26, so labels sit at y = 0, 26, ...,
            // 182.
            int nStep = (int)ActualHeight / (_strArray.Length - 1) - 2;
            for (int i = 0; i < _strArray.Length; i++)
            {
                Point pt = new Point(nStartX, i * nStep);
                drawingContext.DrawText(new FormattedText(_strArray[i], CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface("Tahoma"), 10, Brushes.WhiteSmoke), pt);
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            DrawDis(drawingContext);
        }

        private void DrawDis(DrawingContext g)
        {
            // The display rectangle excludes the mark strip; when the control is narrower than
            // MarkWidth its width is negative and nothing is drawn.
            Rect rectForeGround = GetDisplayRect();
            if (rectForeGround.Width < 0)
            {
                return;
            }

            if (_markAlign != MarkAlign.None)
            {
                DrawMark(g, rectForeGround);
            }

            if (_drawBackGround != null)
            {
                g.DrawImage(_drawBackGround, rectForeGround);
            }

            // At or below the minimum, only the labels and background are drawn. The ease
            // animation is configured to move from the splitter border's current bottom to 0 over
            // 2 seconds with power 6.
            if (MinValue >= CurrentValue)
            {
                _animation.From = Canvas.GetBottom(border_waveSpliter);
                _animation.To = 0;
                _animation.Duration = TimeSpan.FromSeconds(2);
                _animation.Power = 6;
                return;
            }

            if (_drawDownToUp == null || UpToDownImage == null)
            {
                return;
            }

            BitmapSource downToUpImage;
            BitmapSource upToDownImage;
            // When the value reaches the warning level and a warning image is set, that image
            // replaces both the rising and the falling bitmaps.
            if (CurrentValue >= WaringValue && WarningImage != null)
            {
                downToUpImage = WarningImage;
                upToDownImage = WarningImage;
            }
            else
            {
                downToUpImage = _drawDownToUp;
                upToDownImage = UpToDownImage;
            }

            if (_direction == MeterDirection.V)
            {
                // nHight is the height of the unfilled part above the level, measured from the
                // top. Example: range -60..24, value -18, height 200 gives (24 + 18) * 200 / 84 =
                // 100.
                int nHight = (int)((MaxValue - CurrentValue) * ActualHeight / (MaxValue - MinValue));
                int nImageHight = (int)((MaxValue - CurrentValue) * downToUpImage.PixelHeight / (MaxValue - MinValue));
                if (DividedPoints != null && CurrentValue != MaxValue && CurrentValue != MinValue)
                {
                    int i;
                    // Finds segment i, whose upper breakpoint is the first at or above the value;
                    // the loop can end with i at the last segment.
                    for (i = 0; i < DividedPoints.Length - 1; i++)
                    {
                        if (CurrentValue <= DividedPoints[i + 1])
                        {
                            break;
                        }
                    }
                    // Each segment gets an equal share of the height, and the value is placed
                    // linearly inside its segment. Example: breakpoints {-60, 0, 24}, value 12,
                    // height H: i = 1, filled = H/2 + H*12/(2*24) = 3H/4, so nHight = H/4.
                    nHight = (int)rectForeGround.Height - (int)(i * rectForeGround.Height / (DividedPoints.Length - 1) + (rectForeGround.Height * (CurrentValue - DividedPoints[i]) / ((DividedPoints.Length - 1) * (DividedPoints[i + 1] - DividedPoints[i]))));
                    // Converts the unfilled screen height to source-pixel rows, so the crop
                    // matches the drawn fraction even when the bitmap is not the same height as
                    // the control.
                    nImageHight = (int)(nHight * downToUpImage.PixelHeight / (rectForeGround.Height));
                }

                if (IsUpToDown)
                {
                    if (nImageHight > 0)
                    {
                        // Falling mode takes the top nImageHight rows of the image and stretches
                        // them over the top nHight pixels of the display area.
                        BitmapSource croppedImage = new CroppedBitmap(upToDownImage, new Int32Rect(0, 0, upToDownImage.PixelWidth, nImageHight));
                        g.DrawImage(croppedImage, new Rect(rectForeGround.X, rectForeGround.Y, rectForeGround.Width, nHight));
                    }
                }
                else
                {
                    if (downToUpImage.PixelHeight > nImageHight)
                    {
                        // Rising mode keeps the rows below the unfilled part and draws them from y
                        // + nHight down to the bottom, so the bar grows upward from the base.
                        BitmapSource croppedImage = new CroppedBitmap(downToUpImage, new Int32Rect(0, nImageHight, downToUpImage.PixelWidth, downToUpImage.PixelHeight - nImageHight));
                        g.DrawImage(croppedImage, new Rect(rectForeGround.X, rectForeGround.Y + nHight, rectForeGround.Width, rectForeGround.Height - nHight));
                    }
                }
                // The mute overlay is drawn over the bar, and only in the vertical layout.
                if (_muteValue && MuteBackGroud != null)
                {
                    g.DrawImage(MuteBackGroud, rectForeGround);
                }
            }
            else
            {
                // Horizontal fill grows from the left edge in proportion to the value. Example:
                // range -60..24, value -18, width 168 gives 42 * 168 / 84 = 84.
                int nWidth = (int)((CurrentValue - MinValue) * ActualWidth / (MaxValue - MinValue));
                int nImageWidth = (int)((CurrentValue - MinValue) * downToUpImage.PixelWidth / (MaxValue - MinValue));
                if (DividedPoints != null && CurrentValue != MaxValue && CurrentValue != MinValue)
                {
                    int i;
                    for (i = 0; i < DividedPoints.Length - 1; i++)
                    {
                        if (CurrentValue <= DividedPoints[i + 1])
                        {
                            break;
                        }
                    }
                    // The width here is linear over the whole range, measured against the display
                    // rectangle rather than ActualWidth, so interior breakpoints do not change the
                    // horizontal scale.
                    nWidth = (int)((rectForeGround.Width) * Math.Abs(CurrentValue - MinValue) / Math.Abs(MaxValue - MinValue));
                    nImageWidth = (int)(nWidth * downToUpImage.PixelWidth / (rectForeGround.Width));
                }

                // Both horizontal modes crop from the left edge and draw the same span; they
                // differ only in which bitmap is used.
                if (IsUpToDown)
                {
                    if (nImageWidth > 0)
                    {
                        BitmapSource croppedImage = new CroppedBitmap(upToDownImage, new Int32Rect(0, 0, nImageWidth, upToDownImage.PixelHeight));

                        g.DrawImage(croppedImage, new Rect(rectForeGround.X, rectForeGround.Y, nWidth, rectForeGround.Height));
                    }
                }
                else
                {
                    if (nImageWidth > 0)
                    {
                        BitmapSource croppedImage = new CroppedBitmap(downToUpImage, new Int32Rect(0, 0, nImageWidth, downToUpImage.PixelHeight));
                        g.DrawImage(croppedImage, new Rect(rectForeGround.X, rectForeGround.Y, nWidth, rectForeGround.Height));
                    }
                }
            }
        }

        protected int GetMultiple(int decimalOffset)
        {
            if (decimalOffset > 0)
            {
                return 100;
            }
            return int.Parse("1".PadRight(decimalOffset + 1, '0'));
        }

        #region Properties

        public event EventHandler ValueChanged;

        /// <summary>
        /// The equality check uses the unclamped input, so re-setting an out-of-range value, for
        /// example 30 when the maximum is 24, still triggers a redraw and ValueChanged even though
        /// the stored value stays 24.
        /// </summary>
        public float CurrentValue
        {
            get => _mValue;
            set
            {
                if (_mValue != value)
                {
                    _mValue = Math.Min(MaxValue, Math.Max(MinValue, value));
                    Invalidate();
                    CurrentValue_Changed();
                    if (ValueChanged != null)
                    {
                        ValueChanged.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }

        public bool MuteValue
        {
            get => _muteValue;
            set
            {
                if (_muteValue != value)
                {
                    _muteValue = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Reads and writes the last breakpoint in place. The array may be one the caller passed to
        /// DividedPoints, so the caller sees the change. No redraw is requested and the order
        /// against MinValue is not checked.
        /// </summary>
        public float MaxValue
        {
            get
            {
                return _dividedPoints[_dividedPoints.Length - 1];
            }
            set
            {
                _dividedPoints[_dividedPoints.Length - 1] = value;
            }
        }

        public float WaringValue
        {
            get => _warinigValue;
            set
            {
                if (_warinigValue != value)
                {
                    _warinigValue = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Writes breakpoint 0 in place, with the same sharing and lack of redraw or order checks
        /// as MaxValue.
        /// </summary>
        public float MinValue
        {
            get
            {
                return _dividedPoints[0];
            }
            set
            {
                _dividedPoints[0] = value;
            }
        }

        public float[] DividedPoints
        {
            get => _dividedPoints;
            // Rejects null, fewer than two points, or a first point not below the last, and keeps
            // the current array without any notice. Interior points are not checked for order, and
            // the array is stored by reference.
            set
            {
                if (value == null ||
                    (value.Length < 2) ||
                    (value[0] >= value[value.Length - 1]))
                {
                    return;
                }
                _dividedPoints = value;
                InvalidateVisual();
            }
        }

        public int ValueDecimalOffset { get; set; }

        public bool IsUpToDown
        {
            get => _isUpToDown;
            set
            {
                _isUpToDown = value;
                InvalidateVisual();
            }
        }

        public BitmapSource DownToUpImage
        {
            get => _drawDownToUp;
            set
            {
                _drawDownToUp = value;
                InvalidateVisual();
            }
        }

        public BitmapSource UpToDownImage
        {
            get => _drawUpToDown;
            set
            {
                _drawUpToDown = value;
                InvalidateVisual();
            }
        }

        public BitmapSource MeterBackImage
        {
            get => _drawBackGround;
            set
            {
                _drawBackGround = value;
                InvalidateVisual();
            }
        }

        public BitmapSource MuteBackGroud
        {
            get => _muteBackGround;
            set
            {
                _muteBackGround = value;
                InvalidateVisual();
            }
        }

        /// <summary>
        /// Unlike most image setters here, this one uses the dispatcher-queued Invalidate rather
        /// than calling InvalidateVisual directly.
        /// </summary>
        public BitmapSource WarningImage
        {
            get => _warningImage;
            set
            {
                _warningImage = value;
                Invalidate();
            }
        }

        public int MarkWidth
        {
            get => _markWidth;
            set
            {
                if (value < 0)
                {
                    return;
                }
                _markWidth = value;
                InvalidateVisual();
            }
        }

        public MeterDirection Direction
        {
            get => _direction;
            set
            {
                if (_direction != value)
                {
                    _direction = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// 示数位置
        /// </summary>
        public MarkAlign MarkAlign
        {
            get => _markAlign;
            // Top and Bottom are ignored. Switching to None shrinks Width by MarkWidth when Width
            // is larger; switching from None to Left or Right widens it by MarkWidth; switching
            // between Left and Right leaves Width as it is. This keeps the bar area the same size.
            set
            {
                if (value == _markAlign)
                {
                    return;
                }
                if (value == MarkAlign.Top || value == MarkAlign.Bottom)
                {
                    return;
                }
                if (value == MarkAlign.None)
                {
                    if (Width > MarkWidth)
                    {
                        Width = Width - MarkWidth;
                    }
                }
                else
                {
                    if (MarkAlign == MarkAlign.None)
                    {
                        Width = Width + MarkWidth;
                    }
                }
                _markAlign = value;
                InvalidateVisual();
            }
        }

        /// <summary>
        ///   获取显示区域
        /// </summary>
        /// <returns></returns>
        private Rect GetDisplayRect()
        {
            // Left and Right alignments remove a MarkWidth strip from the matching side; any other
            // alignment returns an empty rectangle.
            Rect rect = new Rect();
            if (_markAlign == MarkAlign.Left)
            {
                rect = new Rect(_markWidth, 0, ActualWidth - _markWidth, ActualHeight);
                return rect;
            }
            if (_markAlign == MarkAlign.Right)
            {
                rect = new Rect(0, 0, ActualWidth - _markWidth, ActualHeight);
                return rect;
            }
            if (_markAlign == MarkAlign.None)
            {
                rect = new Rect(0, 0, ActualWidth, ActualHeight);
                return rect;
            }
            return rect;
        }

        /// <summary>
        /// 获取示数显示的区域
        /// </summary>
        /// <returns></returns>
        private Rect GetMarkRect()
        {
            // Uses the declared Width and Height rather than the rendered sizes, and returns an
            // empty rectangle when there are no marks.
            Rect rect = new Rect();
            if (_markAlign == MarkAlign.Left)
            {
                rect = new Rect(0, 0, _markWidth, Height);
                return rect;
            }
            if (_markAlign == MarkAlign.Right)
            {
                rect = new Rect(Width - _markWidth, 0, _markWidth, Height);
                return rect;
            }
            return rect;
        }

        #endregion

        #endregion

        private void CurrentValue_Changed()
        {
        }

        /// <summary>
        /// The bound value is converted to text and parsed as a float with the current culture;
        /// text that does not parse leaves CurrentValue unchanged.
        /// </summary>
        private void Value_Changed(object sender, PropertyChangedEventArgs e)
        {
            if (float.TryParse((sender as INotifyValue).Value.ToString(), out float value))
            {
                CurrentValue = value;
            }
        }

        public virtual string MyText
        {
            get
            {
                return _myText ?? string.Empty;
            }
            set
            {
                _myText = value;
                InvalidateVisual();
            }
        }

        public ushort ControlId { get; set; }

        public ushort LinkControlId { get; set; }
        public virtual void InitNewHost()
        {
        }

        public bool IsSetp { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual INotifyValue Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Assigning the same instance again does nothing, which avoids attaching the same
                // handler twice.
                if (_value == value)
                {
                    return;
                }

                // Detaching from the old source before storing the new one ensures that only the
                // current source's PropertyChanged events update the meter.
                UnBindToValue();
                _value = value;
                BindToValue();
            }
        }

        private void BindToValue()
        {
            if (_value != null)
            {
                _value.PropertyChanged += Value_Changed;
                // Pulls the source's present value at once, so the meter does not wait for the
                // next change event to show it.
                Value_Changed(Value, null);
            }
        }

        private void UnBindToValue()
        {
            if (_value != null)
            {
                _value.PropertyChanged  -= Value_Changed;
            }
        }

        /// <summary>
        /// This single-argument overload writes to the bound INotifyValue and is separate from the
        /// DependencyObject.SetValue(property, value) used by YArrayStr. It applies this control's
        /// IsSetp flag only for the duration of the write and then restores the source's earlier
        /// flag. Nothing is written when no source is bound.
        /// </summary>
        protected void SetValue(object value) 
        {
            if (Value != null) 
            {
                var pre = Value.IsSetp;
                Value.IsSetp = IsSetp;
                Value.Value = value;
                Value.IsSetp = pre;
            }
        }
    }
}
