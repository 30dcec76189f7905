/*
 * Shows a bound value as text in the current culture and commits the typed text on Enter or on
 * focus loss. Commit hands the trimmed string to the value as it is. If the assignment throws one
 * of the listed exceptions, the exception is dropped. ShowValue then shows the value again, so
 * input the value rejects goes back to the last value it held. Change notifications reach the box
 * through ValueBinding.OnUiThread.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Tiger.bas.NetData;

namespace Tiger.Gui.IControls
{
    /// <summary>
    /// A text box that shows a parameter value and writes the typed text back on Enter or when it
    /// loses the focus; text that does not parse leaves the value as it was.
    /// </summary>
    public class IvTextBox : TextBox
    {
        private INotifyValue _value;

        public INotifyValue Value
        {
            get { return _value; }
            set
            {
                _value = ValueBinding.Rebind(_value, value, Value_PropertyChanged);
                ShowValue();
            }
        }

        private void Value_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ValueBinding.OnUiThread(this, ShowValue);
        }

        private void ShowValue()
        {
            if (_value != null)
            {
                Text = Convert.ToString(_value.Value, CultureInfo.CurrentCulture);
            }
        }

        private void Commit()
        {
            if (_value == null)
            {
                return;
            }
            try
            {
                // Trimmed first, so "  12 " is given as "12".
                _value.Value = Text.Trim();
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException ||
                                       ex is InvalidCastException || ex is ArgumentException)
            {
            }
            // Runs after success and after failure alike, so the box always ends up showing the
            // value as the value object holds it.
            ShowValue();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Enter)
            {
                Commit();
                // Marked handled so elements further up do not also act on this Enter.
                e.Handled = true;
            }
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            // Leaving the box commits, so typed text is kept without Enter; this also runs when
            // the text did not change.
            Commit();
        }
    }
}
