/*
 * Drives a 31-band graphic equalizer view: gain sliders, a diagram that tracks the selected band,
 * a readout of that band's gain and frequency, bandwidth radio buttons, a bypass toggle and a
 * reset. Init builds the slider list and frequency labels and then loads the view data, whose
 * setter calls UpdateParam to bind each slider i to GEQGain[i]. Gain changes and slider clicks
 * move geqdiagram.CurrentEqIndex, and the diagram's index-changed event updates the readout.
 * Bandwidth flows both ways: radio clicks write the value, and the value's change notification
 * checks the matching radio.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Tiger.app.Service;
using Tiger.app.View.SimpleView;
using Tiger.bas.NetData;
using Tiger.Gui.Controls;
using DanteBox.InterFace;

namespace DanteBox.View
{
    /// <summary>
    /// Interaction logic for GEQView.xaml
    /// </summary>
    public partial class GeqView : UserControl, IUpdateData
    {
        /// <summary>
        /// Labels for the bands, in slider order; index i labels slider i and GEQGain[i], so the
        /// array, the slider list and the gain list must stay the same length and order.
        /// </summary>
        readonly string[] _eqFreqs = { "20", "25", "31.5", "40", "50", "63", "80", "100", "125", "160"
    , "200", "250", "315", "400", "500", "630", "800", "1K", "1.25K", "1.6K"
    , "2K", "2.5K", "3.15K", "4k", "5k", "6.3k", "8k", "10k", "12.5k", "16K", "20k" };
        private readonly List<Label> _lableList = new List<Label>();
        private GeqViewData _gEqData;
        /// <summary>
        /// Filled in Init from the XAML sliders in band order; IndexOf on this list turns a clicked
        /// slider back into its band index.
        /// </summary>
        private List<MetroSlider> _levelTrackBarList=new List<MetroSlider>(); 
        public GeqView()
        {
            InitializeComponent();
            Init();
        }

        public IViewData ViewData
        {
            get { return GeqData; }
            // The cast throws if the data passed in is not a GeqViewData; assigning goes through
            // GeqData, so it also rebinds the controls.
            set { GeqData = (GeqViewData)value; }
        }

        public GeqViewData GeqData
        {
            get { return _gEqData; }
            // Setting the data immediately rebinds every control through UpdateParam; a null value
            // stores null and leaves the controls as they were.
            set
            {
                _gEqData = value;
                UpdateParam();
            }
        }

        public void UpdateData(IViewData viewdata)
        {
            ViewData = viewdata;
        }

        public Type GetTheType()
        {
            return typeof(GeqViewData);
        }

        public EViewType GetViewType()
        {
            return EViewType.Out;
        }
        private void Init()
        {
            // Must be built before GeqData is assigned below; otherwise UpdateParam would loop
            // over an empty list and bind no sliders.
            _levelTrackBarList= new List<MetroSlider>() {levelTrackBar_Gain1,
                levelTrackBar_Gain2, levelTrackBar_Gain3, levelTrackBar_Gain4,
                levelTrackBar_Gain5, levelTrackBar_Gain6, levelTrackBar_Gain7,
                levelTrackBar_Gain8, levelTrackBar_Gain9, levelTrackBar_Gain10,
                levelTrackBar_Gain11, levelTrackBar_Gain12, levelTrackBar_Gain13,
                levelTrackBar_Gain14, levelTrackBar_Gain15, levelTrackBar_Gain16,
                levelTrackBar_Gain17, levelTrackBar_Gain18, levelTrackBar_Gain19,
                levelTrackBar_Gain20, levelTrackBar_Gain21, levelTrackBar_Gain22,
                levelTrackBar_Gain23, levelTrackBar_Gain24, levelTrackBar_Gain25,
                levelTrackBar_Gain26, levelTrackBar_Gain27, levelTrackBar_Gain28,
                levelTrackBar_Gain29, levelTrackBar_Gain30, levelTrackBar_Gain31 };

            _lableList.Clear();
            // Each label spans two columns starting at column i+1 and alternates between rows 2
            // and 3, so neighbouring labels overlap horizontally but sit on different rows. For
            // example, "20" takes row 2, columns 1–2, and "25" takes row 3, columns 2–3.
            for (int i = 0; i < _eqFreqs.Length; i++)
            {
                Label lable = new Label
                {
                    Content = _eqFreqs[i],
                    Height = 30,
                    Width = 38,
                    FontSize = 10,
                    HorizontalAlignment = HorizontalAlignment.Center
                };
                _lableList.Add(lable);
                grid.Children.Add(lable);
                Grid.SetColumnSpan(lable, 2);
                Grid.SetRow(lable, i % 2 == 0 ? 2 : 3);
                Grid.SetColumn(lable, i + 1);
            }
            // Loads the equalizer data with the fixed arguments 0, Out and 0, and then registers
            // this control in ViewCollection under "GeqView".
            GeqData = (GeqViewData)ViewDataService.GetViewData(typeof(GeqViewData), 0, EViewType.Out, 0);
            ViewCollection.AddUserControl("GeqView", this);
        }
        /// <summary>
        /// Binds the controls to the current data and does nothing when the data is null. GEQGain
        /// needs at least as many entries as there are sliders, because slider i indexes
        /// GEQGain[i].
        /// </summary>
        private void UpdateParam()
        {
            if (_gEqData != null)
            {
                geqdiagram.GeqParam = _gEqData.GEqParam;
                geqdiagram.CurrentEqIndexChanged -= Diagram_CurrentEQIndexChanged;
                geqdiagram.CurrentEqIndexChanged += Diagram_CurrentEQIndexChanged;
                for (int i = 0; i < _levelTrackBarList.Count; i++)
                {
                    _levelTrackBarList[i].NtyValue = _gEqData.GEqParam.GEQGain[i];
                    _levelTrackBarList[i].MouseDown -= TrackBar_MouseDown;
                    _levelTrackBarList[i].MouseDown += TrackBar_MouseDown;
                    _levelTrackBarList[i].PreviewMouseDown -= TrackBar_MouseDown;
                    _levelTrackBarList[i].PreviewMouseDown += TrackBar_MouseDown;
                    // Removing the handler before adding it keeps a single gain subscription per
                    // value when the same data is assigned again.
                    _gEqData.GEqParam.GEQGain[i].PropertyChanged -= Gain_PropertyChanged;
                    _gEqData.GEqParam.GEQGain[i].PropertyChanged += Gain_PropertyChanged;
                }
                _gEqData.GEqParam.Bandwidth.PropertyChanged -= Bandwidth_PropertyChanged;
                _gEqData.GEqParam.Bandwidth.PropertyChanged += Bandwidth_PropertyChanged;
                // Called directly so the radio buttons match the stored bandwidth before any
                // change notification arrives.
                Bandwidth_PropertyChanged(null, null);
                myTextBox_Gain0.Value = _gEqData.GEqParam.GEQGain[geqdiagram.CurrentEqIndex];

                myTextBox_Freq0.Text = _eqFreqs[geqdiagram.CurrentEqIndex];

                checkedButton_ByPassAll.Value = _gEqData.GEqParam.ByPassAll;
            }
        }
        /// <summary>
        /// Finds which band's gain changed by reference lookup in GEQGain. That band becomes the
        /// diagram's selection, so editing a gain also moves the readout to it. A sender not in the
        /// list gives -1 and is ignored.
        /// </summary>
        private void Gain_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var value = sender as NotifyValue<int>;
            if (_gEqData != null)
            {
                var index = _gEqData.GEqParam.GEQGain.IndexOf(value);
                if (index >= 0)
                {
                    geqdiagram.CurrentEqIndex = index;
                }

            }
        }
        private void Bandwidth_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Values 0, 1 and 2 check Narrow, Normal and Wide; any other value leaves the radio
            // buttons as they are.
            switch (_gEqData.GEqParam.Bandwidth.Value)
            {
                case 0:
                    radioCheckButton_Narrow.IsChecked = true;
                    break;
                case 1:
                    radioCheckButton_Normal.IsChecked = true;
                    break;
                case 2:
                    radioCheckButton_Wide.IsChecked = true;
                    break;
            }
        }

        private void TrackBar_MouseMove(object sender, MouseEventArgs e)
        {
            var metroSlider = sender as MetroSlider;
            var index = _levelTrackBarList.IndexOf(metroSlider);
            if (index >= 0)
            {
                geqdiagram.CurrentEqIndex = index;
            }
        }
        private void TrackBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var metroSlider = sender as MetroSlider;
            var index = _levelTrackBarList.IndexOf(metroSlider);
            if (index >= 0)
            {
                geqdiagram.CurrentEqIndex = index;
            }
        }
        private void Diagram_CurrentEQIndexChanged(object sender, EventArgs e)
        {
            if (_gEqData != null)
            {

                myTextBox_Gain0.Value = _gEqData.GEqParam.GEQGain[geqdiagram.CurrentEqIndex];
                myTextBox_Freq0.Text = _eqFreqs[geqdiagram.CurrentEqIndex];
            }
        }
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            if (_gEqData != null)
            {
                var rbtn = sender as RadioButton;
                // Each radio's Tag holds its bandwidth code, and it must match the 0–2 cases
                // handled in Bandwidth_PropertyChanged.
                _gEqData.GEqParam.Bandwidth.Value = Convert.ToInt32(rbtn.Tag);
            }
        }
        private void Reset_OnClick(object sender, RoutedEventArgs e)
        {
            if (_gEqData != null)
            {
                // Zeroes every band's gain. Any change notification this raises goes through
                // Gain_PropertyChanged, which can leave the selection on the last band that
                // notified.
                for (int i = 0; i < _gEqData.GEqParam.GEQGain.Count; i++)
                {
                    _gEqData.GEqParam.GEQGain[i].Value = 0;
                }
            }
        }


    }
}
