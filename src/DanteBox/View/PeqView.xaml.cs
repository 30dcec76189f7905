/*
 * Edits a five-band equalizer by copying an EqViewData onto five columns of knobs and text boxes
 * for frequency, gain and Q, plus a bypass button per band, a bypass-all button and a response
 * diagram. The constructor groups the named controls into per-parameter lists indexed by band,
 * then loads an initial EqViewData from ViewDataService. Every later assignment through
 * PeqViewData, ViewData or UpdateData repaints all controls through UpdateParm, and Reset passes
 * the In view type to the current data's own Reset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DanteBox.InterFace;
using Tiger.app.Service;
using Tiger.app.View.SimpleView;
using Tiger.bas.NetData;
using Tiger.Gui.IControls;
using Tiger.Gui.UserControls;
using DanteBox.View.DspView;

namespace DanteBox.View
{
    /// <summary>
    /// Interaction logic for PeqView.xaml
    /// </summary>
    public partial class PeqView : UserControl, IUpdateData
    {
        /// <summary>
        /// In every one of these lists, index i holds the control for band i.
        /// </summary>
        private List<IvCheckBox> _checkedButtonBypass;
        private EqViewData _eqViewData;
        private List<IvTextBox> _textBoxFreq;
        private List<IvTextBox> _textBoxGain;
        private List<IvTextBox> _textBoxQValue;
        private List<TurnKnob> _turnKnobFreq;
        private List<TurnKnob> _turnKnobGain;
        private List<TurnKnob> _turnKnobQValue;

        public PeqView()
        {
            InitializeComponent();

            Init();
        }

        public EqViewData PeqViewData {
            get => _eqViewData;
            // A null value is stored but leaves the controls as they were.
            set {
                _eqViewData = value;

                UpdateParm();
            }
        }

        public IViewData ViewData {
            get => PeqViewData;
            // The cast throws InvalidCastException for any IViewData that is not an EqViewData;
            // null passes through.
            set => PeqViewData = (EqViewData)value;
        }

        public void UpdateData(IViewData viewdata)
        {
            ViewData = viewdata;
        }

        public Type GetTheType()
        {
            return typeof(EqViewData);
        }

        public EViewType GetViewType()
        {
            return EViewType.In;
        }

        private void Init()
        {
            // This must run after InitializeComponent, because the named controls are null before
            // it.
            _turnKnobFreq = new List<TurnKnob> { turnKnob_Freq0, turnKnob_Freq1, turnKnob_Freq2, turnKnob_Freq3, turnKnob_Freq4 };
            _turnKnobGain = new List<TurnKnob> { turnKnob_Gain0, turnKnob_Gain1, turnKnob_Gain2, turnKnob_Gain3, turnKnob_Gain4 };
            _turnKnobQValue = new List<TurnKnob> { turnKnob_QValue0, turnKnob_QValue1, turnKnob_QValue2, turnKnob_QValue3, turnKnob_QValue4 };
            _textBoxFreq = new List<IvTextBox> { myTextBox_Freq0, myTextBox_Freq1, myTextBox_Freq2, myTextBox_Freq3, myTextBox_Freq4 };
            _textBoxGain = new List<IvTextBox> { myTextBox_Gain0, myTextBox_Gain1, myTextBox_Gain2, myTextBox_Gain3, myTextBox_Gain4 };
            _textBoxQValue = new List<IvTextBox> { myTextBox_QValue0, myTextBox_QValue1, myTextBox_QValue2, myTextBox_QValue3, myTextBox_QValue4 };
            _checkedButtonBypass = new List<IvCheckBox> { checkedButton_ByPass0, checkedButton_ByPass1, checkedButton_ByPass2, checkedButton_ByPass3, checkedButton_ByPass4 };

            // Assigning through the property rather than the field makes the first load repaint
            // the controls too.
            PeqViewData = (EqViewData)ViewDataService.GetViewData(typeof(EqViewData), 0, EViewType.In, 0);
            ViewCollection.AddUserControl(nameof(PeqView), this);
        }

        private void UpdateParm()
        {
            if (_eqViewData != null) {
                peqdiagram.PeqParam = _eqViewData.EqParam;

                checkedButton_ByPassAll.Value = _eqViewData.EqParam.ByPassAll;

                // The loop is bounded by the filter count, not the lists. More than five filters
                // throws ArgumentOutOfRangeException at index 5, and fewer leave the remaining
                // bands' controls unchanged.
                for (var i = 0; i < _eqViewData.EqParam.EQFilter.Count; i++) {

                    _turnKnobFreq[i].Value = _eqViewData.EqParam.EQFilter[i].Freq;
                    _turnKnobGain[i].Value = _eqViewData.EqParam.EQFilter[i].Gain;
                    _turnKnobQValue[i].Value = _eqViewData.EqParam.EQFilter[i].QValue;

                    _textBoxFreq[i].Value = _eqViewData.EqParam.EQFilter[i].Freq;
                    _textBoxGain[i].Value = _eqViewData.EqParam.EQFilter[i].Gain;
                    _textBoxQValue[i].Value = _eqViewData.EqParam.EQFilter[i].QValue;

                    _checkedButtonBypass[i].Value = _eqViewData.EqParam.EQFilter[i].ByPass;
                }
            }
        }


        private void CheckedButton_Reset_OnClick(object sender, RoutedEventArgs e)
        {
            // Does nothing while no data is assigned.
            ViewData?.Reset(GetViewType());
        }
    }
}
