/*
 * Shows one output channel's state from an OutputViewData: assigning OutViewData copies invert,
 * mute and gain into the controls and subscribes to the meter value so the signal icon follows it.
 * Meter_Changed maps each reading to one of three icons, and the slider's mouse handlers show the
 * gain popup only while the slider is pressed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DanteBox.Converter;
using DanteBox.Model;
using Tiger.app.View.SimpleView;
using Tiger.Gui.IControls;
using Tiger.Gui.UserControls;

using ImageBrush = System.Windows.Media.ImageBrush;
using MouseButtonEventArgs = System.Windows.Input.MouseButtonEventArgs;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using UserControl = System.Windows.Controls.UserControl;

namespace DanteBox.View
{
    /// <summary>
    /// Interaction logic for OutputView.xaml
    /// </summary>
    public partial class OutputView : UserControl
    {
        public OutputView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null until first assigned; every method here checks it before use.
        /// </summary>
        private OutputViewData _outViewData;
        public OutputViewData OutViewData { 
            get {return _outViewData; }
            // Every assignment, even of the same object, refreshes all controls and rebinds the
            // meter handler.
            set {
                _outViewData = value;
                UpdateParam();
            }
        }

        /// <summary>
        /// With a null value nothing is touched, so the controls keep their previous values.
        /// </summary>
        private void UpdateParam()
        {
            if (_outViewData != null) {
                IvInvert.Value = _outViewData.InvertDisable;
                IvMute.Value = _outViewData.Mute;
                metroSlider_gain.NtyValue = _outViewData.ChanGain;
                gain_textbox.Value = _outViewData.ChanGain;

                _outViewData.MeterValue.PropertyChanged -= Meter_Changed;  //上一次有可能已经添加，清掉
                _outViewData.MeterValue.PropertyChanged += Meter_Changed;

                // Draws the icon for the current reading at once instead of waiting for the next
                // change; the handler ignores both arguments.
                Meter_Changed(null, null);
            }
        }

        public void SetDante(Visibility isVisibility)
        {
            dantelogo.Visibility = isVisibility;
        }

        public void SetLableContent(string name)
        {
            lname.Content = name;
        }

        private void Meter_Changed(object sender, PropertyChangedEventArgs e)
        {
            if (_outViewData!=null)
            {
                ToImageConverter converter = new ToImageConverter();

                float meterValue = _outViewData.MeterValue.Value;

                // For example, -40 gives NoSignal, 0 gives Strong and 24 gives Warning. A NaN
                // reading fails every test and leaves the icon unchanged.
                if (meterValue < -35.0f)
                {
                    meterImg.Source = (BitmapImage)converter.Convert(SignalStatus.NoSignal, typeof(BitmapImage), null, null);
                }
                else if (meterValue >= -35.0f && meterValue < 24.0f)
                {
                    meterImg.Source = (BitmapImage)converter.Convert(SignalStatus.Strong, typeof(BitmapImage), null, null);
                }
                else if (meterValue >= 24.0f)
                {
                    meterImg.Source = (BitmapImage)converter.Convert(SignalStatus.Warning, typeof(BitmapImage), null, null);
                }
            }

        }

        private void metroSlider_gain_MouseLeave(object sender, MouseEventArgs e)
        {
            gain_popup.IsOpen = false;
        }

        /// <summary>
        /// This handler is wired to PreviewMouseLeftButtonDown, so the popup opens before the
        /// slider handles the press. Mouse-up or leaving the slider closes it again.
        /// </summary>
        private void metroSlider_gain_MouseDown(object sender, MouseButtonEventArgs e)
        {
            gain_popup.IsOpen = true;
        }

        private void metroSlider_gain_MouseUp(object sender, MouseButtonEventArgs e)
        {
            gain_popup.IsOpen = false;
        }
    }
}
