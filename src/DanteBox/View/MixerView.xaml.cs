/*
 * Draws an 8 by 8 routing matrix straight into OnRender, with input titles across the top, output
 * titles down the left and one cell per crossing, and keeps it in step with the shared
 * AllMixerViewData. The constructor fetches the data, builds every rectangle in InitData, then
 * hooks mouse and data events. A click on a cell flips the matching MixerValues flag, and the
 * change handlers copy flags and gains back into the cells and request a redraw. Flags 16 to 18 of
 * each row, together with ExtMixer, lock cells and save and restore their state. Clicking an
 * output title selects it, rebinds the gain boxes and sliders to that row, and places a popup
 * beside it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Tiger.app.View.SimpleView;
using Tiger.Gui.Controls;

namespace DanteBox.View
{
    /// <summary>
    ///     MixerView.xaml 的交互逻辑
    /// </summary>
    public partial class MixerView : UserControl
    {
        #region Method

        /// <summary>
        /// Alpha is zero, so unchecked titles and cells get no visible fill; only the red checked
        /// fill and the black locked fill show.
        /// </summary>
        private readonly Brush _brushMixerButtonChecked =
            new SolidColorBrush(Color.FromArgb(0, 53, 53, 36));

        /// <summary>
        /// One title per column along the top; GetMixButton uses only their X ranges to find the
        /// column under the mouse.
        /// </summary>
        private readonly List<MixerButton> _listInTitle = new List<MixerButton>();
        /// <summary>
        /// One title per row down the left; their Y ranges pick the row of a clicked cell, and a
        /// click on one selects it for gain editing.
        /// </summary>
        private readonly List<MixerButton> _listOutTitle = new List<MixerButton>();

        private readonly MetroWindow _mainWindow = Application.Current.MainWindow as MetroWindow;
        private readonly int _maxInNum = 8;
        private readonly int _maxOutNum = 8;
        /// <summary>
        /// Cell size. With the 80,80 origin, input title i spans x 140+60i to 200+60i at y 80 to
        /// 115, output title j spans x 80 to 140 at y 115+35j to 150+35j, and the cells fill x 140
        /// to 620, y 115 to 395.
        /// </summary>
        private readonly int _mixHeight = 35;
        private readonly int _mixWidth = 60;

        /// <summary>
        /// This pen is also fully transparent; the visible grey grid lines come from the separate
        /// alpha 133 pen in DrawMixerButton.
        /// </summary>
        private readonly Pen _penMixerButton =
            new Pen(new SolidColorBrush(Color.FromArgb(0, 33, 33, 33)), 1);

        private readonly int _startX = 80;
        private readonly int _startY = 80;
        private AllMixerViewData _allMixerData;
        /// <summary>
        /// Index of the last output title clicked, handed to UpdateGain so the gain controls follow
        /// that row.
        /// </summary>
        private int _curOutIndex;
        /// <summary>
        /// Position of the last MouseDown, read by both hit-test methods instead of being passed
        /// in.
        /// </summary>
        private Point _curPoint;

        private List<MetroSlider> _listMetroSliders = new List<MetroSlider>();
        /// <summary>
        /// Outer index is the column under an input title, inner index the row beside an output
        /// title; the button at [c][r] stands for MixerValues[r][c] and Gain[r][c], since InitData
        /// sets InIndex = r and OutIndex = c.
        /// </summary>
        private readonly List<List<MixerButton>> _listMixerButtons = new List<List<MixerButton>>();
        private List<Tiger.Gui.IControls.IvTextBox> _listTextBoxs = new List<Tiger.Gui.IControls.IvTextBox>();

        /// <summary>
        /// Indexed [row, column]: the flag a cell held when it became locked, so UpdateUiStatus can
        /// put it back when the lock clears.
        /// </summary>
        private bool[,] status = new bool[8, 8];

        public MixerView()
        {
            InitializeComponent();

            // In the designer the control returns here, before the data service is touched, and
            // shows only its XAML.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // Assigning through the property runs UpdateParam; InitData reads the same data, so
            // this must come first or every list stays empty.
            AllMixerData = (AllMixerViewData)Tiger.app.Service.ViewDataService.GetViewData(typeof(AllMixerViewData));
            InitData();
            RegistEvent();
        }

        public AllMixerViewData AllMixerData
        {
            get { return _allMixerData; }
            set
            {
                _allMixerData = value;
                UpdateParam();
            }
        }

        /// <summary>
        /// Each handler is removed before it is added, so calling this again for the same data
        /// keeps a single subscription per item. Gain items, flags 16, 17 and 18 of each row, and
        /// every ExtMixer item are covered.
        /// </summary>
        private void UpdateParam()
        {
            if (_allMixerData != null)
            {
                for (var i = 0; i < 8; i++)
                {
                    for (var j = 0; j < 8; j++)
                    {
                        _allMixerData.Gain[i][j].PropertyChanged    -= LevelTrackBarValue_PropertyChanged;
                        _allMixerData.Gain[i][j].PropertyChanged    += LevelTrackBarValue_PropertyChanged;
                    }
                }
                for (var j = 0; j < 8; j++)
                {
                    _allMixerData.MixerValues[j][16].PropertyChanged -= AfcMixChanged;
                    _allMixerData.MixerValues[j][17].PropertyChanged -= AnsMixChanged;
                    _allMixerData.MixerValues[j][18].PropertyChanged -= AecMixChanged;

                    _allMixerData.MixerValues[j][16].PropertyChanged += AfcMixChanged;
                    _allMixerData.MixerValues[j][17].PropertyChanged += AnsMixChanged;
                    _allMixerData.MixerValues[j][18].PropertyChanged += AecMixChanged;

                }

                // ExtMixer must hold at least three arrays with an entry per column, because
                // UpdateUiStatus reads ExtMixer[0..2][column].
                foreach (var valuese in _allMixerData.ExtMixer)
                {
                    foreach (var value in valuese)
                    {
                        value.PropertyChanged -= ExtMixer_Changed;
                    }
                }
                foreach (var valuese in _allMixerData.ExtMixer)
                {
                    foreach (var value in valuese)
                    {
                        value.PropertyChanged += ExtMixer_Changed;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the row whose MixerValues array holds the sender and re-evaluates the locks of
        /// that row only; the ANS and AFC handlers below work the same way.
        /// </summary>
        private void AecMixChanged(object sender, PropertyChangedEventArgs e)
        {
            for (var i = 0; i < 8; i++)
            {
                if (Array.IndexOf(_allMixerData.MixerValues[i], sender) >= 0)
                {
                    UpdateUiStatus(i);
                }
            }
        }

        private void AnsMixChanged(object sender, PropertyChangedEventArgs e)
        {
            for (var i = 0; i < 8; i++)
            {
                if (Array.IndexOf(_allMixerData.MixerValues[i], sender) >= 0)
                {
                    UpdateUiStatus(i);
                }
            }
        }

        private void AfcMixChanged(object sender, PropertyChangedEventArgs e)
        {
            for (var i = 0; i < 8; i++)
            {
                if (Array.IndexOf(_allMixerData.MixerValues[i], sender) >= 0)
                {
                    UpdateUiStatus(i);
                }
            }
        }

        /// <summary>
        /// ExtMixer entries are per column, so one change can lock or unlock cells in any row; all
        /// eight rows are re-evaluated for each array that holds the sender.
        /// </summary>
        private void ExtMixer_Changed(object sender, PropertyChangedEventArgs e)
        {
            for (var i = 0; i < _allMixerData.ExtMixer.Count(); i++)
            {
                if (Array.IndexOf(_allMixerData.ExtMixer[i], sender) >= 0)
                {
                    for (var j = 0; j < 8; j++)
                    {
                        UpdateUiStatus(j);
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes which cells of one row are locked and moves each cell's flag between the data
        /// and status whenever its lock state flips.
        /// </summary>
        private void UpdateUiStatus(int row)
        {
            for (var j = 0; j < 8; j++)
            {
                var lastEnabled = _listMixerButtons[j][row].IsEnabled;
                // A cell is locked when, for any of the three flags, both the row's flag (16, 17
                // or 18) and the column's ExtMixer entry (0, 1 or 2) are true. Example: row 2 with
                // flag 16 set and ExtMixer[0][5] set locks column 5 of row 2.
                _listMixerButtons[j][row].IsEnabled = (!_allMixerData.MixerValues[row][16].Value || !_allMixerData.ExtMixer[0][j].Value) && (!_allMixerData.MixerValues[row][17].Value || !_allMixerData.ExtMixer[1][j].Value) &&
                                                      (!_allMixerData.MixerValues[row][18].Value ||
                                                       !_allMixerData.ExtMixer[2][j].Value);
                // On the change from unlocked to locked, the current flag is saved and cleared, so
                // a locked cell never stays routed.
                if (lastEnabled && !_listMixerButtons[j][row].IsEnabled)
                {
                    status[row, j] = _allMixerData.MixerValues[row][j].Value;
                    if (_allMixerData.MixerValues[row][j].Value)
                    {
                        _allMixerData.MixerValues[row][j].Value = false;
                    }
                }
                // On unlock the saved flag is written back; a cell never locked in this session
                // gets the array default, false.
                if (!lastEnabled && _listMixerButtons[j][row].IsEnabled)
                {
                    _allMixerData.MixerValues[row][j].Value = status[row, j];
                }
            }
            this.InvalidateVisual();
        }

        private void LevelTrackBarValue_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            for (var i = 0; i < 8; i++)
            {
                if (Array.IndexOf(_allMixerData.Gain[i], sender) >= 0)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Must run once: the data handlers further down are added with += only and would fire
        /// twice after a second call.
        /// </summary>
        private void RegistEvent()
        {
            sPopup.IsVisibleChanged += sPopup_VisibleChanged;
            if (_mainWindow != null)
            {
                // A popup does not follow its window when the window moves; changing the offset
                // and setting it back makes it recompute its placement.
                _mainWindow.LocationChanged += (a, c) =>
                {
                    // 百分百刷新Popup
                    var temp = sPopup.HorizontalOffset;
                    sPopup.HorizontalOffset += 1.0;
                    sPopup.HorizontalOffset = temp;
                };
            }
            MouseDown += MixerView_MouseDown;
            if (_allMixerData != null)
                for (var i = 0; i < _maxInNum; i++)
                {
                    for (var j = 0; j < _maxOutNum; j++)
                    {
                        // Only the first 8 entries of each row are hooked here; flags 16 to 18 go
                        // to the lock handlers in UpdateParam.
                        _allMixerData.MixerValues[i][j].PropertyChanged += MixerValues_Changed;
                        _allMixerData.Gain[i][j].PropertyChanged        += GainValue_Changed;
                    }
                }
        }

        private void sPopup_VisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Finds the row holding the sender, then shows its value divided by 100 with one decimal
        /// in the cell at [column][row]; 250 becomes "2.5", with the decimal separator of the
        /// current culture.
        /// </summary>
        private void GainValue_Changed(object sender, PropertyChangedEventArgs e)
        {
            if (_allMixerData != null)
            {
                for (var j = 0; j < _maxInNum; j++)
                {
                    var index = Array.IndexOf(_allMixerData.Gain[j], sender);
                    if (index >= 0)
                    {
                        _listMixerButtons[index][j].Content = (_allMixerData.Gain[j][index].Value / 100.0f).ToString("F1");
                        InvalidateVisual();
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup as GainValue_Changed, copying the flag into the cell's IsChecked before
        /// redrawing.
        /// </summary>
        private void MixerValues_Changed(object sender, PropertyChangedEventArgs e)
        {
            if (_allMixerData != null)
            {
                for (var j = 0; j < _maxInNum; j++)
                {
                    var index = Array.IndexOf(_allMixerData.MixerValues[j], sender);
                    if (index >= 0)
                    {
                        _listMixerButtons[index][j].IsChecked = _allMixerData.MixerValues[j][index].Value;

                        InvalidateVisual();
                    }
                }
            }
        }

        /// <summary>
        /// Cell clicks are checked first; only a click outside the matrix is tested against the
        /// output titles.
        /// </summary>
        private void MixerView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _curPoint = e.GetPosition(this);
            var curButton = GetMixButton();
            if (curButton != null)
            {
                // Locked cells ignore clicks, so the value saved in status stays in force.
                if (!curButton.IsEnabled)
                {
                    return;
                }
                // Only the data flag flips here; the cell follows through MixerValues_Changed when
                // the item raises PropertyChanged.
                if (_allMixerData != null) _allMixerData.MixerValues[curButton.InIndex][curButton.OutIndex].Value = !_allMixerData.MixerValues[curButton.InIndex][curButton.OutIndex].Value;
            }
            else
            {
                var outButton = GetMixOutButton();
                if (outButton != null)
                {
                    // Works like a radio group: the clicked title toggles and every other title is
                    // unchecked, so at most one stays checked. UpdateGain still runs when a click
                    // unchecks it.
                    for (var j = 0; j < _listOutTitle.Count; j++)
                    {
                        if (_listOutTitle[j].Equals(outButton))
                        {
                            _listOutTitle[j].IsChecked = !outButton.IsChecked;
                            _curOutIndex = j;
                            UpdateGain(_curOutIndex);
                        }
                        else
                        {
                            _listOutTitle[j].IsChecked = false;
                        }
                    }
                }
                // The redraw opens or closes the popup according to which title is checked.
                InvalidateVisual();
            }
        }

        /// <summary>
        /// Tests the full rectangle against both coordinates and returns the first title that
        /// contains the point, or null.
        /// </summary>
        private MixerButton GetMixOutButton()
        {
            var index = -1;
            for (var j = 0; j < _listOutTitle.Count; j++)
            {
                if (_listOutTitle[j].MixRect.Contains(_curPoint.X, _curPoint.Y))
                {
                    index = j;
                    break;
                }
            }
            if (index > -1)
            {
                return _listOutTitle[index];
            }
            return null;
        }

        private MixerButton GetMixButton()
        {
            var inIndex = -1;
            var outIndex = -1;
            for (var j = 0; j < _listInTitle.Count; j++)
            {
                // Passing the title's own Y makes the test depend on X only. Rect.Contains
                // includes edges, so x = 200 matches column 0 (140 to 200) before column 1.
                if (_listInTitle[j].MixRect.Contains(_curPoint.X, _listInTitle[j].MixRect.Y))
                {
                    inIndex = j;
                    break;
                }
            }
            for (var j = 0; j < _listOutTitle.Count; j++)
            {
                // Likewise only Y counts here. Example: a click at (330, 200) gives column 3 (320
                // to 380) and row 2 (185 to 220), so MixerValues[2][3] is toggled.
                if (_listOutTitle[j].MixRect.Contains(_listOutTitle[j].MixRect.X, _curPoint.Y))
                {
                    outIndex = j;
                    break;
                }
            }
            // Both indexes are needed, so clicks on the titles or outside the grid return null.
            if (inIndex > -1 && outIndex > -1)
            {
                return _listMixerButtons[inIndex][outIndex];
            }
            return null;
        }

        /// <summary>
        /// Rebuilds every rectangle from the fixed geometry; with null data only the text box and
        /// slider lists get filled.
        /// </summary>
        private void InitData()
        {
            _listMixerButtons.Clear();
            _listInTitle.Clear();
            _listOutTitle.Clear();

            _listTextBoxs.Clear();
            _listMetroSliders.Clear();
            if (_allMixerData != null)
            {
                for (var i = 0; i < _maxInNum; i++)
                {
                    var mixerButton = new MixerButton
                    {
                        MixRect = new Rect(_startX + (i + 1) * _mixWidth, _startY, _mixWidth, _mixHeight)
                    };
                    _listInTitle.Add(mixerButton);
                }

                for (var j = 0; j < _maxOutNum; j++)
                {
                    var mixerButton = new MixerButton
                    {
                        MixRect = new Rect(_startX, _startY + (j + 1) * _mixHeight, _mixWidth, _mixHeight)
                    };
                    _listOutTitle.Add(mixerButton);
                }

                for (var i = 0; i < _maxInNum; i++)
                {
                    var rowMixerButtons = new List<MixerButton>();
                    for (var j = 0; j < _maxOutNum; j++)
                    {
                        // The column index i is the second data index and the row index j the
                        // first, which is why the cell takes Gain[j][i] and MixerValues[j][i].
                        var mixerButton = new MixerButton
                        {
                            Content = (_allMixerData.Gain[j][i].Value / 100.0f).ToString("F1"),
                            IsChecked = _allMixerData.MixerValues[j][i].Value,
                            MixRect = new Rect(_startX + (i + 1) * _mixWidth, _startY + (j + 1) * _mixHeight, _mixWidth, _mixHeight),
                            InIndex = j,
                            OutIndex = i,
                        };
                        rowMixerButtons.Add(mixerButton);
                    }
                    _listMixerButtons.Add(rowMixerButtons);
                }
            }

            // List order ties box and slider k to Gain[row][k] in UpdateGain.
            _listTextBoxs = new List<Tiger.Gui.IControls.IvTextBox> { myTextBox_Gain1, myTextBox_Gain2, myTextBox_Gain3, myTextBox_Gain4, myTextBox_Gain5, myTextBox_Gain6, myTextBox_Gain7, myTextBox_Gain8 };
            _listMetroSliders = new List<MetroSlider> { levelTrackBar_Gain1, levelTrackBar_Gain2, levelTrackBar_Gain3, levelTrackBar_Gain4, levelTrackBar_Gain5, levelTrackBar_Gain6, levelTrackBar_Gain7, levelTrackBar_Gain8 };
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // The matrix is drawn before the base rendering, into the same drawing context.
            DrawMixerButton(drawingContext);
            base.OnRender(drawingContext);
        }

        /// <summary>
        ///     更新Gain
        /// </summary>
        private void UpdateGain(int outIndex)
        {
            // Hands box and slider i the Gain[outIndex][i] item, showing the eight gains of the
            // selected row; it expects eight controls and eight entries per row.
            if (_allMixerData != null)
                for (var i = 0; i < _listTextBoxs.Count; i++)
                {
                    _listTextBoxs[i].Value        = _allMixerData.Gain[outIndex][i];
                    _listMetroSliders[i].NtyValue = _allMixerData.Gain[outIndex][i];
                }
        }

        /// <summary>
        /// Channels 0 to 3 get the fixed prefix and numbers 1 to 4, channels 4 to 7 become Dante1
        /// to Dante4; chn 5 gives "Dante2".
        /// </summary>
        private string GetInText(int chn)
        {
            if (chn < 4)
            {
                return "输入" + (chn + 1);
            }
            return "Dante" + (chn - 3);
        }

        /// <summary>
        /// Same numbering scheme for the output titles.
        /// </summary>
        private string GetOutText(int chn)
        {
            if (chn < 4)
            {
                return "输出" + (chn + 1);
            }
            return "Dante" + (chn - 3);
        }

        /// <summary>
        /// Paints titles and cells and then opens or closes the popup; it runs on every render, so
        /// the popup tracks the checked title.
        /// </summary>
        private void DrawMixerButton(DrawingContext drawingContext)
        {
            Rect rect = default(Rect);
            bool show = false;
            var drawingVisual = new DrawingVisual();
            var dc = drawingVisual.RenderOpen();
            if (_allMixerData != null)
            {
                UpdateButton();
                for (var i = 0; i < _listInTitle.Count; i++)
                {
                    drawingContext.DrawRectangle(null, new Pen(new SolidColorBrush(Color.FromArgb(133, 133, 133, 133)), 1), _listInTitle[i].MixRect);

                    var text = new FormattedText(GetInText(i),
                        CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight,
                        new Typeface("Arial"), 12, Brushes.White);
                    // Text offsets use integer division: 60 / 8 = 7 and 35 / 3 = 11.
                    drawingContext.DrawText(text, new Point(_listInTitle[i].MixRect.X + _mixWidth / 8, _listInTitle[i].MixRect.Y + _mixHeight / 3));
                }
                for (var i = 0; i < _listOutTitle.Count; i++)
                {
                    drawingContext.DrawRectangle(null, new Pen(new SolidColorBrush(Color.FromArgb(133, 133, 133, 133)), 1), _listOutTitle[i].MixRect);

                    // A checked title is filled red, and its rectangle is kept for placing the
                    // popup.
                    if (!_listOutTitle[i].IsChecked)
                        drawingContext.DrawRoundedRectangle(
                            _brushMixerButtonChecked, _penMixerButton, _listOutTitle[i].MixRect, 5, 5);
                    else
                    {
                        drawingContext.DrawRoundedRectangle(
                            Brushes.Red, _penMixerButton, _listOutTitle[i].MixRect, 5, 5);
                        show = true;
                        rect = _listOutTitle[i].MixRect;
                    }
                    var text = new FormattedText(GetOutText(i),
                        CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight,
                        new Typeface("Arial"), 12, Brushes.White);
                    drawingContext.DrawText(text, new Point(_listOutTitle[i].MixRect.X + _mixWidth / 8, _listOutTitle[i].MixRect.Y + _mixHeight / 3));
                }
                for (var i = 0; i < _listMixerButtons.Count; i++)
                {
                    for (var j = 0; j < _listMixerButtons[i].Count; j++)
                    {
                        drawingContext.DrawRectangle(null, new Pen(new SolidColorBrush(Color.FromArgb(133, 133, 133, 133)), 1), _listMixerButtons[i][j].MixRect);
                        // Locked cells are black whatever their flag; unlocked cells are red when
                        // checked and unfilled otherwise.
                        if (_listMixerButtons[i][j].IsEnabled)
                        {
                            if (!_listMixerButtons[i][j].IsChecked)
                                drawingContext.DrawRoundedRectangle(
                                    _brushMixerButtonChecked, _penMixerButton, _listMixerButtons[i][j].MixRect, 5,
                                    5);
                            else
                            {
                                drawingContext.DrawRoundedRectangle(
                                    Brushes.Red, _penMixerButton, _listMixerButtons[i][j].MixRect, 5,
                                    5);
                            }
                        }
                        else
                        {
                            drawingContext.DrawRoundedRectangle(
                                Brushes.Black, _penMixerButton, _listMixerButtons[i][j].MixRect, 5,
                                5);
                        }
                        if (_listMixerButtons[i][j].Content != null)
                        {
                            var text = new FormattedText(_listMixerButtons[i][j].Content,
                                CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight,
                                new Typeface("Verdana"), 12, Brushes.White);
                            // Gain text sits 20 units in (60 / 3) and 11 down.
                            drawingContext.DrawText(text, new Point(_listMixerButtons[i][j].MixRect.X + _mixWidth / 3, _listMixerButtons[i][j].MixRect.Y + _mixHeight / 3));
                        }
                    }
                }
            }
            dc.Close();

            if (show)
            {
                // The popup sits one cell to the right of the title and one cell higher. For
                // output title 0 at (80, 115) this gives (140, 80, 60, 35).
                sPopup.PlacementRectangle = new Rect(rect.X + _mixWidth, rect.Y - _mixHeight, rect.Width, rect.Height);
                sPopup.FlowDirection = FlowDirection.LeftToRight;
                sPopup.IsOpen = true;
            }
            else
            {
                sPopup.IsOpen = false;
            }
        }

        private void UpdateButton()
        {
        }

        #endregion

        #region Nested type: MixerButton

        /// <summary>
        /// A plain holder, not a WPF element: hit-testing and drawing use MixRect, while InIndex
        /// and OutIndex index the data arrays. Setting IsChecked raises no event.
        /// </summary>
        public class MixerButton
        {
            private bool _isChecked;
            public string Content;
            public bool IsChecked
            {
                get { return _isChecked; }
                set
                {
                    if (_isChecked != value)
                    {
                        _isChecked = value;
                    }
                }
            }
            /// <summary>
            /// Cells start unlocked until UpdateUiStatus first evaluates their row.
            /// </summary>
            public bool IsEnabled = true;
            public int InIndex;
            public Rect MixRect;
            public int OutIndex;
            public bool Visible = true;
        }

        #endregion
    }
}
