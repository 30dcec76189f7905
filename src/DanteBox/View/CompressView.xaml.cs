/*
 * Shows one compressor's settings and meters and copies new view data into its controls. The
 * constructor sets the two meter scales and fetches the CompressViewData for index 0 of
 * EViewType.In; through the CompViewData setter, that assignment fills every control. It then
 * registers itself in ViewCollection under "CompressView". Later refreshes arrive through the
 * IUpdateData members: UpdateData assigns ViewData, which casts the value and goes through the
 * same setter. The reset button asks the current view data to reset itself for EViewType.In.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DanteBox.InterFace;
using Tiger.app.Service;
using Tiger.app.View.SimpleView;
using Tiger.bas.Configuration;
using Tiger.bas.Manager;

namespace DanteBox.View
{
    /// <summary>
    /// CompressView.xaml 的交互逻辑
    /// </summary>
    public partial class CompressView : UserControl, IUpdateData
    {
        private CompressViewData _compViewData;
        public CompressView()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            // The gain-reduction scale has six marks 600 apart, ending at 0. The output scale
            // below has eight marks 1200 apart, from -6000 to 2400.
            levelDisplay_GR.DividedPoints = new float[6] { -3000, -2400, -1800, -1200, -600, 0 };
            levelDisplay_Output.DividedPoints = new float[8] { -6000, -4800, -3600, -2400, -1200, 0, 1200, 2400 };
            CompViewData = (CompressViewData)ViewDataService.GetViewData(typeof(CompressViewData), 0, EViewType.In, 0);
            ViewCollection.AddUserControl("CompressView", this);
        }
        public IViewData ViewData
        {
            get => CompViewData;
            // The cast throws InvalidCastException for any other IViewData type; null passes and
            // leaves the controls unchanged.
            set => CompViewData = (CompressViewData)value;
        }

        public CompressViewData CompViewData
        {
            get => _compViewData;
            set
            {
                // The setter always refreshes, so assigning the same object again re-reads every
                // value into the controls.
                _compViewData = value;
                UpdateParam();
            }
        }

        /// <summary>
        /// External refresh entry point: assigning through ViewData both casts the data and
        /// triggers UpdateParam.
        /// </summary>
        public void UpdateData(IViewData viewdata)
        {
            ViewData = viewdata;
        }

        public System.Type GetTheType()
        {
            return typeof(CompressViewData);
        }

        public EViewType GetViewType()
        {
            return EViewType.In;
        }
        private void RegisterEvent()
        {
            DevManager.TopoAnalysised += DevManager_TopoDownLoaded;
        }

        private void DevManager_TopoDownLoaded(object sender, NetEventArgs e)
        {
            
        }
        private void UpdateParam()
        {
            // Returning on null leaves the controls showing whatever values they held before.
            if (_compViewData == null) return;
                compressView.CompParam = _compViewData.ComParam;
                // Gain feeds both the slider and its text box. Each knob below is likewise paired
                // with a text box holding the same ComParam value.
                metroSlider_gain.NtyValue = _compViewData.ComParam.CGain;
                myTextBox_Gain1.Value = _compViewData.ComParam.CGain;

                levelDisplay_GR.Value = _compViewData.ComParam.GR;
                levelDisplay_Output.Value = _compViewData.ComParam.OutputMeter;

                turnKnob_ThresHold.Value = _compViewData.ComParam.CThresHold;
                turnKnob_Ratio.Value = _compViewData.ComParam.CRatio;
                turnKnob_Attack.Value = _compViewData.ComParam.CAttack;
                turnKnob_Decay.Value = _compViewData.ComParam.CDecay;

                myTextBox_ThresHold.Value = _compViewData.ComParam.CThresHold;
                myTextBox_Ratio.Value = _compViewData.ComParam.CRatio;
                myTextBox_Attack.Value = _compViewData.ComParam.CAttack;
                myTextBox_Decay.Value = _compViewData.ComParam.CDecay;

                bypass.Value = _compViewData.ComParam.Bypass;
        }
        private void Reset_OnClick(object sender, RoutedEventArgs e)
        {
            // With no view data assigned, the click does nothing.
            ViewData?.Reset(GetViewType());
        }
    }
}
