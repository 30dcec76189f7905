/*
 * Keeps a check box and a bound INotifyValue in step both ways. Setting Value moves the change
 * handler through ValueBinding and shows the current value, and a change notification from any
 * thread is run on the UI thread before IsChecked is set. Checking or unchecking writes the new
 * bool back, while the _updating flag stops that write while the control is only showing the
 * value. Every look property and each enabling change call UpdateLook, which switches to an
 * image-only template once any of the three images is set.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Tiger.bas.NetData;

namespace Tiger.Gui.IControls
{
    /// <summary>
    /// A check box whose IsChecked follows a bool parameter value and writes back to it. Once an
    /// image is given it drops the check mark and shows the image of its state with Text (or
    /// CheckedText when checked) over it.
    /// </summary>
    public class IvCheckBox : CheckBox
    {
        /// <summary>
        /// Built and sealed once, then shared by every IvCheckBox that switches to images.
        /// </summary>
        private static readonly ControlTemplate ImageTemplate = CreateImageTemplate();

        private INotifyValue _value;
        /// <summary>
        /// True only while ShowValue sets IsChecked, so the OnChecked or OnUnchecked that this
        /// raises does not write the same value back.
        /// </summary>
        private bool _updating;

        private string _text;
        private string _checkedText;
        private TextAlignment _textAlignment = TextAlignment.Center;
        private Thickness _textBlockMargin;
        private ImageSource _checkedImage;
        private ImageSource _unCheckedImage;
        private ImageSource _unEnabledImage;

        private Image _image;
        private TextBlock _textBlock;

        public IvCheckBox()
        {
            // Enabling or disabling can switch between the disabled image and the state image.
            IsEnabledChanged += (s, e) => UpdateLook();
        }

        public INotifyValue Value
        {
            get { return _value; }
            set
            {
                // The handler leaves the previous value, so the control stops following it.
                _value = ValueBinding.Rebind(_value, value, Value_PropertyChanged);
                ShowValue();
            }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; UpdateLook(); }
        }

        public string CheckedText
        {
            get { return _checkedText; }
            set { _checkedText = value; UpdateLook(); }
        }

        public TextAlignment TextAlignment
        {
            get { return _textAlignment; }
            set { _textAlignment = value; UpdateLook(); }
        }

        public Thickness TextBlockMargin
        {
            get { return _textBlockMargin; }
            set { _textBlockMargin = value; UpdateLook(); }
        }

        public ImageSource CheckedImage
        {
            get { return _checkedImage; }
            set { _checkedImage = value; UpdateLook(); }
        }

        public ImageSource UnCheckedImage
        {
            get { return _unCheckedImage; }
            set { _unCheckedImage = value; UpdateLook(); }
        }

        public ImageSource UnEnabledImage
        {
            get { return _unEnabledImage; }
            set { _unEnabledImage = value; UpdateLook(); }
        }

        private void Value_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ValueBinding.OnUiThread(this, ShowValue);
        }

        private void ShowValue()
        {
            if (_value == null)
            {
                return;
            }
            _updating = true;
            // A non-zero number shows as checked and 0 as unchecked.
            IsChecked = Convert.ToBoolean(_value.Value);
            _updating = false;
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            WriteBack();
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            WriteBack();
        }

        private void WriteBack()
        {
            if (!_updating && _value != null)
            {
                // Both false and the indeterminate null state are written as false.
                _value.Value = IsChecked == true;
            }
            // Runs even while _updating, so a value shown from outside also changes the image and
            // text.
            UpdateLook();
        }

        private void UpdateLook()
        {
            // The image parts are built only once an image is set; until then Text and the other
            // look properties are only stored.
            if (_image == null)
            {
                if (_checkedImage == null && _unCheckedImage == null && _unEnabledImage == null)
                {
                    return;
                }
                _image = new Image { Stretch = Stretch.Fill };
                _textBlock = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
                // A bare ContentPresenter template, so the check mark is no longer drawn.
                Template = ImageTemplate;
                // The transparent background takes clicks over the whole area, and the text block
                // is added after the image so it is drawn on top of it.
                Content = new Grid { Background = Brushes.Transparent, Children = { _image, _textBlock } };
            }
            var isChecked = IsChecked == true;
            // Without a disabled image, a disabled control keeps its checked or unchecked image.
            if (!IsEnabled && _unEnabledImage != null)
            {
                _image.Source = _unEnabledImage;
            }
            else
            {
                _image.Source = isChecked ? _checkedImage : _unCheckedImage;
            }
            // With CheckedText null, Text shows in both states; with Text "Off" and CheckedText
            // "On", a checked box shows "On".
            _textBlock.Text = isChecked && _checkedText != null ? _checkedText : _text;
            _textBlock.TextAlignment = _textAlignment;
            _textBlock.Margin = _textBlockMargin;
        }

        private static ControlTemplate CreateImageTemplate()
        {
            var template = new ControlTemplate(typeof(IvCheckBox))
            {
                VisualTree = new FrameworkElementFactory(typeof(ContentPresenter))
            };
            template.Seal();
            return template;
        }
    }
}
