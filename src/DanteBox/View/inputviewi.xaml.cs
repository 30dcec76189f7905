/*
 * Code-behind for an input-channel panel that shows and edits an InputViewData model. Assigning
 * InpViewData copies the model's Mute and Phant values into the IvMute and IvPhant controls. It
 * also hooks the model's Sensitivity change event, so later model changes repaint an eight-button
 * sensitivity selector. Buttons btn0 through btn7 stand for the values -6 to 36 in steps of 6.
 * Clicking one highlights it in gray, turns the other seven black, updates labelSensitivity and
 * writes the value back to Sensitivity. Turning phantom power on through the checkbox first asks
 * the user to confirm.
 */
using System.ComponentModel;
using Tiger.Gui.IControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Tiger.app.View.SimpleView;
using Tiger.Gui.Controls;
using Tiger.bas.NetData;

namespace DanteBox.View {
    /// <summary>
    /// InputViewI.xaml 的交互逻辑
    /// </summary>

    public partial class InputViewI : UserControl{
        /// <summary>
        /// Model shown by the panel; null until InpViewData is assigned. The sensitivity click
        /// handlers use it directly, so it has to be set before those buttons are clicked.
        /// </summary>
        private InputViewData _inpViewData = null;

        /// <summary>
        /// InitializeComponent creates the XAML children (IvMute, IvPhant, btn0..btn7,
        /// labelSensitivity) that every other method touches, so it must run before InpViewData is
        /// assigned.
        /// </summary>
        public InputViewI() {
            InitializeComponent();
        }

        /// <summary>
        /// 外部访问的属性
        /// </summary>
        public InputViewData InpViewData {
            get {
                return _inpViewData;
            }
            set {
                // The field is stored before UpdateParam runs because UpdateParam reads the field,
                // not the incoming value. Assigning null stores null, and the controls keep
                // showing whatever the previous model put there.
                this._inpViewData = value;

                UpdateParam();
            }
        }

        /// <summary>
        /// 更新页面
        /// </summary>
        private void UpdateParam() {
            // With no model there is nothing to copy or subscribe to, so the controls are left
            // untouched.
            if (_inpViewData != null) {
                // Mute and Phant are handed to the IvMute and IvPhant controls as they are; this
                // method does no value conversion.
                this.IvMute.Value = _inpViewData.Mute;
                this.IvPhant.Value = _inpViewData.Phant;

                // Removing before adding keeps exactly one subscription when the same model is
                // assigned again, instead of stacking duplicate handlers that would each repaint.
                // Removing a handler that is not attached does nothing.
                _inpViewData.Sensitivity.PropertyChanged -= Sensitivity_Changed;
                _inpViewData.Sensitivity.PropertyChanged += Sensitivity_Changed;
                // Paints the current sensitivity right away, since no change event fires for a
                // value that is already set. Passing null arguments works because the handler
                // ignores sender and e.
                this.Sensitivity_Changed(null, null);
            }
        }

        /// <summary>
        /// 确认提示
        /// </summary>
        private void CheckBox_MouseDown(object sender, MouseButtonEventArgs e) {
            // IsChecked is a nullable bool, so this matches only the explicitly unchecked state; a
            // checked or null state skips the prompt. Only the off-to-on direction asks for
            // confirmation.
            if (this.IvPhant.IsChecked == false) {
                // The message asks the user to confirm turning on phantom power.
                if (MessageBox.Show("确定打开幻象供电？","",MessageBoxButton.YesNo,MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                {
                    // Checked only on Yes; answering No leaves the box as it was.
                    this.IvPhant.IsChecked = true;
                }
            }

        }

        
        /// <summary>
        /// Maps Sensitivity.Value to one highlighted button: the index is (value + 6) / 6. For
        /// example, 18 gives (18 + 6) / 6 = 4, so btn4 turns gray and the label shows 18. A value
        /// outside the eight cases, such as 3 or 42, matches nothing, and the buttons and label
        /// keep their previous state.
        /// </summary>
        private void Sensitivity_Changed(object sender, PropertyChangedEventArgs e) {
            // Needed because this runs both from the change event and directly from UpdateParam.
            if(_inpViewData!= null){
                switch(_inpViewData.Sensitivity.Value){
                    // Every case paints all eight buttons, so whatever was highlighted before is
                    // cleared no matter which button it was.
                    case -6:
                        btn7.Background = new SolidColorBrush(Colors.Black);
                        btn6.Background = new SolidColorBrush(Colors.Black);
                        btn5.Background = new SolidColorBrush(Colors.Black);
                        btn4.Background = new SolidColorBrush(Colors.Black);
                        btn3.Background = new SolidColorBrush(Colors.Black);
                        btn2.Background = new SolidColorBrush(Colors.Black);
                        btn1.Background = new SolidColorBrush(Colors.Black);
                        btn0.Background = new SolidColorBrush(Colors.Gray);
                        // The label receives a boxed int here, while the click handlers assign
                        // strings; both display the same text.
                        labelSensitivity.Content = -6;
                        break;
                    case 0:
                        btn7.Background = new SolidColorBrush(Colors.Black);
                        btn6.Background = new SolidColorBrush(Colors.Black);
                        btn5.Background = new SolidColorBrush(Colors.Black);
                        btn4.Background = new SolidColorBrush(Colors.Black);
                        btn3.Background = new SolidColorBrush(Colors.Black);
                        btn2.Background = new SolidColorBrush(Colors.Black);
                        btn1.Background = new SolidColorBrush(Colors.Gray);
                        btn0.Background = new SolidColorBrush(Colors.Black);
                        labelSensitivity.Content = 0;
                        break;
                    case 6:
                        btn7.Background = new SolidColorBrush(Colors.Black);
                        btn6.Background = new SolidColorBrush(Colors.Black);
                        btn5.Background = new SolidColorBrush(Colors.Black);
                        btn4.Background = new SolidColorBrush(Colors.Black);
                        btn3.Background = new SolidColorBrush(Colors.Black);
                        btn2.Background = new SolidColorBrush(Colors.Gray);
                        btn1.Background = new SolidColorBrush(Colors.Black);
                        btn0.Background = new SolidColorBrush(Colors.Black);
                        labelSensitivity.Content = 6;
                        break;
                    case 12:
                        btn7.Background = new SolidColorBrush(Colors.Black);
                        btn6.Background = new SolidColorBrush(Colors.Black);
                        btn5.Background = new SolidColorBrush(Colors.Black);
                        btn4.Background = new SolidColorBrush(Colors.Black);
                        btn3.Background = new SolidColorBrush(Colors.Gray);
                        btn2.Background = new SolidColorBrush(Colors.Black);
                        btn1.Background = new SolidColorBrush(Colors.Black);
                        btn0.Background = new SolidColorBrush(Colors.Black);
                        labelSensitivity.Content = 12;
                        break;
                    case 18:
                        btn7.Background = new SolidColorBrush(Colors.Black);
                        btn6.Background = new SolidColorBrush(Colors.Black);
                        btn5.Background = new SolidColorBrush(Colors.Black);
                        btn4.Background = new SolidColorBrush(Colors.Gray);
                        btn3.Background = new SolidColorBrush(Colors.Black);
                        btn2.Background = new SolidColorBrush(Colors.Black);
                        btn1.Background = new SolidColorBrush(Colors.Black);
                        btn0.Background = new SolidColorBrush(Colors.Black);
                        labelSensitivity.Content = 18;
                        break;
                    case 24:
                        btn7.Background = new SolidColorBrush(Colors.Black);
                        btn6.Background = new SolidColorBrush(Colors.Black);
                        btn5.Background = new SolidColorBrush(Colors.Gray);
                        btn4.Background = new SolidColorBrush(Colors.Black);
                        btn3.Background = new SolidColorBrush(Colors.Black);
                        btn2.Background = new SolidColorBrush(Colors.Black);
                        btn1.Background = new SolidColorBrush(Colors.Black);
                        btn0.Background = new SolidColorBrush(Colors.Black);
                        labelSensitivity.Content = 24;
                        break;
                    case 30:
                        btn7.Background = new SolidColorBrush(Colors.Black);
                        btn6.Background = new SolidColorBrush(Colors.Gray);
                        btn5.Background = new SolidColorBrush(Colors.Black);
                        btn4.Background = new SolidColorBrush(Colors.Black);
                        btn3.Background = new SolidColorBrush(Colors.Black);
                        btn2.Background = new SolidColorBrush(Colors.Black);
                        btn1.Background = new SolidColorBrush(Colors.Black);
                        btn0.Background = new SolidColorBrush(Colors.Black);
                        labelSensitivity.Content = 30;
                        break;
                    case 36:
                        btn7.Background = new SolidColorBrush(Colors.Gray);
                        btn6.Background = new SolidColorBrush(Colors.Black);
                        btn5.Background = new SolidColorBrush(Colors.Black);
                        btn4.Background = new SolidColorBrush(Colors.Black);
                        btn3.Background = new SolidColorBrush(Colors.Black);
                        btn2.Background = new SolidColorBrush(Colors.Black);
                        btn1.Background = new SolidColorBrush(Colors.Black);
                        btn0.Background = new SolidColorBrush(Colors.Black);
                        labelSensitivity.Content = 36;
                        break;
                }
            }
        }

        /// <summary>
        /// btn7 selects 36, the top of the range. The click handlers paint the view first and then
        /// write the model.
        /// </summary>
        private void btn7_Click(object sender, RoutedEventArgs e) {
            this.labelSensitivity.Content = "36";
            this.btn7.Background = new SolidColorBrush(Colors.Gray);
            this.btn6.Background = new SolidColorBrush(Colors.Black);
            this.btn5.Background = new SolidColorBrush(Colors.Black);
            this.btn4.Background = new SolidColorBrush(Colors.Black);
            this.btn3.Background = new SolidColorBrush(Colors.Black);
            this.btn2.Background = new SolidColorBrush(Colors.Black);
            this.btn1.Background = new SolidColorBrush(Colors.Black);
            this.btn0.Background = new SolidColorBrush(Colors.Black);
            // If Sensitivity raises PropertyChanged for this assignment, Sensitivity_Changed runs
            // case 36 and repaints the same state, so nothing visibly changes.
            _inpViewData.Sensitivity.Value = 36;
        }

        /// <summary>
        /// btn6 selects 30; the result matches case 30 in Sensitivity_Changed.
        /// </summary>
        private void btn6_Click(object sender, RoutedEventArgs e) {
            this.labelSensitivity.Content = "30";
            this.btn7.Background = new SolidColorBrush(Colors.Black);
            this.btn6.Background = new SolidColorBrush(Colors.Gray);
            this.btn5.Background = new SolidColorBrush(Colors.Black);
            this.btn4.Background = new SolidColorBrush(Colors.Black);
            this.btn3.Background = new SolidColorBrush(Colors.Black);
            this.btn2.Background = new SolidColorBrush(Colors.Black);
            this.btn1.Background = new SolidColorBrush(Colors.Black);
            this.btn0.Background = new SolidColorBrush(Colors.Black);
            _inpViewData.Sensitivity.Value = 30;
        }

        /// <summary>
        /// btn5 selects 24; the result matches case 24 in Sensitivity_Changed.
        /// </summary>
        private void btn5_Click(object sender, RoutedEventArgs e) {
            this.labelSensitivity.Content = "24";
            this.btn7.Background = new SolidColorBrush(Colors.Black);
            this.btn6.Background = new SolidColorBrush(Colors.Black);
            this.btn5.Background = new SolidColorBrush(Colors.Gray);
            this.btn4.Background = new SolidColorBrush(Colors.Black);
            this.btn3.Background = new SolidColorBrush(Colors.Black);
            this.btn2.Background = new SolidColorBrush(Colors.Black);
            this.btn1.Background = new SolidColorBrush(Colors.Black);
            this.btn0.Background = new SolidColorBrush(Colors.Black);
            _inpViewData.Sensitivity.Value = 24;
        }

        /// <summary>
        /// btn4 selects 18; the result matches case 18 in Sensitivity_Changed.
        /// </summary>
        private void btn4_Click(object sender, RoutedEventArgs e) {
            this.labelSensitivity.Content = "18";
            this.btn7.Background = new SolidColorBrush(Colors.Black);
            this.btn6.Background = new SolidColorBrush(Colors.Black);
            this.btn5.Background = new SolidColorBrush(Colors.Black);
            this.btn4.Background = new SolidColorBrush(Colors.Gray);
            this.btn3.Background = new SolidColorBrush(Colors.Black);
            this.btn2.Background = new SolidColorBrush(Colors.Black);
            this.btn1.Background = new SolidColorBrush(Colors.Black);
            this.btn0.Background = new SolidColorBrush(Colors.Black);
            _inpViewData.Sensitivity.Value = 18;
        }

        /// <summary>
        /// btn3 selects 12; the result matches case 12 in Sensitivity_Changed.
        /// </summary>
        private void btn3_Click(object sender, RoutedEventArgs e) {
            this.labelSensitivity.Content = "12";
            this.btn7.Background = new SolidColorBrush(Colors.Black);
            this.btn6.Background = new SolidColorBrush(Colors.Black);
            this.btn5.Background = new SolidColorBrush(Colors.Black);
            this.btn4.Background = new SolidColorBrush(Colors.Black);
            this.btn3.Background = new SolidColorBrush(Colors.Gray);
            this.btn2.Background = new SolidColorBrush(Colors.Black);
            this.btn1.Background = new SolidColorBrush(Colors.Black);
            this.btn0.Background = new SolidColorBrush(Colors.Black);
            _inpViewData.Sensitivity.Value = 12;
        }

        /// <summary>
        /// btn1 selects 0; the result matches case 0 in Sensitivity_Changed.
        /// </summary>
        private void btn1_Click(object sender, RoutedEventArgs e) {
            this.labelSensitivity.Content = "0";
            this.btn7.Background = new SolidColorBrush(Colors.Black);
            this.btn6.Background = new SolidColorBrush(Colors.Black);
            this.btn5.Background = new SolidColorBrush(Colors.Black);
            this.btn4.Background = new SolidColorBrush(Colors.Black);
            this.btn3.Background = new SolidColorBrush(Colors.Black);
            this.btn2.Background = new SolidColorBrush(Colors.Black);
            this.btn1.Background = new SolidColorBrush(Colors.Gray);
            this.btn0.Background = new SolidColorBrush(Colors.Black);
            _inpViewData.Sensitivity.Value = 0;
        }

        /// <summary>
        /// btn0 selects -6, the bottom of the range; the result matches case -6 in
        /// Sensitivity_Changed.
        /// </summary>
        private void btn0_Click(object sender, RoutedEventArgs e) {
            this.labelSensitivity.Content = "-6";
            this.btn7.Background = new SolidColorBrush(Colors.Black);
            this.btn6.Background = new SolidColorBrush(Colors.Black);
            this.btn5.Background = new SolidColorBrush(Colors.Black);
            this.btn4.Background = new SolidColorBrush(Colors.Black);
            this.btn3.Background = new SolidColorBrush(Colors.Black);
            this.btn2.Background = new SolidColorBrush(Colors.Black);
            this.btn1.Background = new SolidColorBrush(Colors.Black);
            this.btn0.Background = new SolidColorBrush(Colors.Gray);
            _inpViewData.Sensitivity.Value = -6;

        }

        /// <summary>
        /// btn2 selects 6. It paints btn2 first, but all eight buttons are still set, so the
        /// outcome equals case 6.
        /// </summary>
        private void btn2_Click(object sender, RoutedEventArgs e) {
            this.labelSensitivity.Content = "6";
            this.btn2.Background = new SolidColorBrush(Colors.Gray);
            this.btn7.Background = new SolidColorBrush(Colors.Black);
            this.btn6.Background = new SolidColorBrush(Colors.Black);
            this.btn5.Background = new SolidColorBrush(Colors.Black);
            this.btn4.Background = new SolidColorBrush(Colors.Black);
            this.btn3.Background = new SolidColorBrush(Colors.Black);
            this.btn1.Background = new SolidColorBrush(Colors.Black);
            this.btn0.Background = new SolidColorBrush(Colors.Black);
            _inpViewData.Sensitivity.Value = 6;
        }

    }
}
