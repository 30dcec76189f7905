/*
 * Code-behind for an output-channel panel. Assigning OutViewData copies the model's Mute into
 * IvMute and ChanGain into both the gain slider and the gain textbox. A popup opens while the
 * slider is pressed and closes on release or when the pointer leaves.
 */
using Tiger.Gui.IControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Tiger.app.View.SimpleView;
using Tiger.Gui.Controls;
using Tiger.bas.NetData;

namespace DanteBox.View {
    /// <summary>
    /// OutputViewI.xaml 的交互逻辑
    /// </summary>
    public partial class OutputViewI:UserControl{
        /// <summary>
        /// Null until OutViewData is assigned; UpdateParam skips all work while it is null.
        /// </summary>
        private OutputViewData _outViewData = null;

        public OutputViewI() {
            InitializeComponent();
        }

        /// <summary>
        /// 外部访问的属性
        /// </summary>
        public OutputViewData OutViewData {
            get {
                return _outViewData;
            }
            set {
                this._outViewData = value;

                UpdateParam();
            }
        }

        /// <summary>
        /// 更新界面
        /// </summary>
        private void UpdateParam() {
            if (_outViewData != null) {
                this.IvMute.Value = _outViewData.Mute;
                // The gain goes to both the slider and the textbox so the two start out showing
                // the same value.
                this.metroSlider_gain.NtyValue = _outViewData.ChanGain;
                this.gain_textbox.Value = _outViewData.ChanGain;
            }
        }

        /// <summary>
        /// Closing on leave as well as on release hides the popup even when the button is let go
        /// outside the slider.
        /// </summary>
        private void metroSlider_gain_MouseLeave(object sender, MouseEventArgs e) {
            this.gain_popup.IsOpen = false;
        }

        private void metroSlider_gain_MouseDown(object sender, MouseButtonEventArgs e) {
            this.gain_popup.IsOpen = true;
        }

        private void metroSlider_gain_MouseUp(object sender, MouseButtonEventArgs e) {
            this.gain_popup.IsOpen = false;
        }
    }

}
