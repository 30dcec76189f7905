/*
 * Binds the limiter's LimiterViewData to the threshold, release and bypass controls and to two
 * level meters. It exposes that data through IUpdateData so outside code can swap it in. Setting
 * LimViewData directly, or through ViewData or UpdateData, always runs UpdateParam to push the
 * parameter objects into the controls. Init sets the meter scales, loads the default data and
 * registers the view by name.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DanteBox.InterFace;
using Tiger.app.Service;
using Tiger.app.View.SimpleView;
using Tiger.bas.NetData;

namespace DanteBox.View
{
    /// <summary>
    /// Interaction logic for LimiterView.xaml
    /// </summary>
    public partial class LimiterView : IUpdateData
    {
        private LimiterViewData _limViewData;

        public LimiterView()
        {
            InitializeComponent();
            Init();
        }

        public LimiterViewData LimViewData
        {
            get { return _limViewData; }
            set { _limViewData = value; UpdateParam();}
        }

        public IViewData ViewData
        {
            get { return this.LimViewData; }
            // Throws InvalidCastException for any other IViewData type.
            set { LimViewData = (LimiterViewData)value; }
        }

        public void UpdateData(IViewData viewdata)
        {
            this.ViewData = viewdata;
        }

        public Type GetTheType()
        {
            return typeof(LimiterViewData);
        }
        public EViewType GetViewType()
        {
            return EViewType.Out;
        }
    	
        private void Init()
        {
            // Skipped in the designer, so no data service is called there.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            // Marks are written as whole steps times 100, e.g. -30*100 = -3000. The reduction
            // meter runs from -3000 to 0 and the output meter from -6000 to 2400.
            this.levelDisplay_EffectsDis.DividedPoints = new float[] { -30 * 100, -24 * 100, -18 * 100, -12 * 100,  -6 * 100, 0    };
            this.levelDisplay_Output.DividedPoints     = new float[] { -60 * 100, -48 * 100, -36 * 100, -24 * 100, -12 * 100, 0, 12 * 100, 24 * 100 };
            // Runs after the scales are set, so the first UpdateParam already finds them in place.
            LimViewData = (LimiterViewData)ViewDataService.GetViewData(typeof(LimiterViewData), 0, EViewType.Out, 0);
            ViewCollection.AddUserControl("LimiterView",this);
        }
    		
        private void UpdateParam()
        {
            if (_limViewData != null)
            {
                bypass.Value = _limViewData.LimParam.Bypass;
                thresholds.Value = _limViewData.LimParam.LThresHold;
                releases.Value = _limViewData.LimParam.LDecay;
                ltrView.LimitParam = _limViewData.LimParam;
                this.levelDisplay_EffectsDis.Value = LimViewData.LimParam.EffectsDis;
                this.levelDisplay_Output.Value = LimViewData.LimParam.OutputMeter;
                // Release and threshold each feed a second control, which gets the same objects as
                // releases and thresholds.
                turn_rele.Value = LimViewData.LimParam.LDecay;
                turn_thres.Value = LimViewData.LimParam.LThresHold;
              
            }
        }
        private void Reset_OnClick(object sender, RoutedEventArgs e)
        {
            // Does nothing when no data is set.
            this.ViewData?.Reset(this.GetViewType());
        }
    }
}
