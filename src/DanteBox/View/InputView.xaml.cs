/*
 * Binds one input channel's InputViewData to the panel's controls and keeps the signal icon in
 * step with it. Assigning InpViewData pushes the gain, sensitivity, mute and phantom values into
 * the controls and subscribes to the data's change events. Meter_Changed then maps each meter
 * reading to one of three icons. UiInit runs in the constructor, so the sensitivity list is filled
 * before any data arrives. Mouse handlers ask before enabling phantom power and show the gain
 * popup only while the slider is pressed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using DanteBox.Converter;
using DanteBox.Model;
using Tiger.app.View.SimpleView;

namespace DanteBox.View
{
    /// <summary>
    /// Interaction logic for  InputView.xaml
    /// </summary>
    public partial class InputView
    {
        private InputViewData _inpViewData;

        public InputView()
        {
            InitializeComponent();
            UiInit();
        }


        public InputViewData InpViewData
        {
            get { return _inpViewData; }
            // Every assignment re-pushes the values and re-subscribes the handlers, so setting the
            // same object again refreshes the controls.
            set { _inpViewData = value; UpdateParam();}
        }


        private void UiInit()
        {
            // Fills eight entries where key i*6 maps to the label i*6-6: key 0 shows -6, key 18
            // (i=3) shows 12, and key 42 shows 36.
            for (var i = 0; i < 8; i++)
            {
                var str = (i*6 - 6).ToString();
                sensitivity.Items.Add(str);
                sensitivity.DataDic.Add(i*6,str);
            }
        }

        public void SetDante(Visibility isVisibility)
        {
            dantelogo.Visibility = isVisibility;
            // Only the visible case changes sensitivity; passing any other visibility leaves it as
            // it was.
            if (isVisibility == Visibility.Visible)
            {
                sensitivity.Visibility = Visibility.Hidden;
            }    
        }

        public void SetLableContent(string name)
        {
            lname.Content = name;
        }

        private void UpdateParam()
        {
            if (_inpViewData != null)
            {
                gain_textbox.Value = _inpViewData.ChanGain;
                // Removing the handler before adding it keeps a single subscription when the same
                // data is assigned again; the cast throws if the value does not implement
                // INotifyPropertyChanged.
                sensitivity.Value = _inpViewData.Sensitivity;
                ((INotifyPropertyChanged)sensitivity.Value).PropertyChanged -= Sensitivity_Chagned;
                ((INotifyPropertyChanged)sensitivity.Value).PropertyChanged += Sensitivity_Chagned;
                

                IvMute.Value = _inpViewData.Mute;
                IvPhant.Value = _inpViewData.Phant;
                metroSlider_gain.NtyValue = _inpViewData.ChanGain;  
             
                //meter
                _inpViewData.MeterValue.PropertyChanged -= Meter_Changed;
                _inpViewData.MeterValue.PropertyChanged += Meter_Changed;
                _inpViewData.ChanGain.PropertyChanged -= ChanGain_Changed;
                _inpViewData.ChanGain.PropertyChanged += ChanGain_Changed;
                _inpViewData.Sensitivity.PropertyChanged -= Sen_Changed;
               _inpViewData.Sensitivity.PropertyChanged +=Sen_Changed;
                // Sets the icon at once instead of waiting for the next meter change.
                Meter_Changed(null,null);
            }
        }

        private void Sensitivity_Chagned(object sender, PropertyChangedEventArgs e)
        {
           // Re-runs the control's own change handler with null arguments so it reacts to values
           // changed outside the control.
           sensitivity.Value_Changed(null,null);
        }

        void Sen_Changed(object sender, PropertyChangedEventArgs e)
        {
            Console.WriteLine("Sensitity========="+_inpViewData.Sensitivity.Value);
        }

        void ChanGain_Changed(object sender, PropertyChangedEventArgs e)
        {
        }


        public void SetPhantVisiable(Visibility isVisiable)
        {
            IvPhant.Visibility = isVisiable;
        }


        private void Meter_Changed(object sender, PropertyChangedEventArgs e)
        {
            if (_inpViewData != null)
            {
                var convert = new ToImageConverter();
                var value = _inpViewData.MeterValue.Value;
                // Readings below -35 show NoSignal, -35 up to just under 24 show Strong, and 24 or
                // more show Warning; for example -40 gives NoSignal, 0 gives Strong and 24 gives
                // Warning. NaN matches no case and keeps the previous icon.
                switch (value)
                {
                    case float i when value < -35.0f:
                        meterImg.Source = (BitmapImage) convert.Convert(SignalStatus.NoSignal, typeof(BitmapImage), null, null);
                        break;
                    case float i when value >= -35.0f && value < 24.0f:
                        meterImg.Source = (BitmapImage)convert.Convert(SignalStatus.Strong, typeof(BitmapImage), null, null);
                        break;
                    case float i when value >= 24.0f:
                        meterImg.Source = (BitmapImage)convert.Convert(SignalStatus.Warning, typeof(BitmapImage), null, null);
                        break;
                }
            }
        }

        private void sensitivity_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
        }

        private void CheckBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only switching on asks for confirmation; answering No leaves the box unchecked, and
            // switching off is not intercepted here.
            if (IvPhant.IsChecked == false)
            {
                if (MessageBox.Show("确定打开幻象供电？", "", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                {
                    IvPhant.IsChecked = true;
                }
            }
        }

        private void metroSlider_gain_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The popup stays open only while the button is held over the slider; releasing it or
            // leaving the slider closes it.
            gain_popup.IsOpen = true;
        }

        private void metroSlider_gain_MouseUp(object sender, MouseButtonEventArgs e)
        {
            gain_popup.IsOpen = false;
         
        }

        private void metroSlider_gain_MouseLeave(object sender, MouseEventArgs e)
        {
            gain_popup.IsOpen = false;
        }
    }
}
