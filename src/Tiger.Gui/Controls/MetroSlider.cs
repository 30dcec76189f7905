using System;
using System.ComponentModel;
using System.Windows.Controls;
using Tiger.bas.NetData;

namespace Tiger.Gui.Controls
{
    /// <summary>
    /// A slider that shows a parameter value (NtyValue) within its min and max and writes every
    /// move back to it.
    /// </summary>
    public class MetroSlider : Slider
    {
        private INotifyValue _ntyValue;
        private bool _updating;

        public INotifyValue NtyValue
        {
            get { return _ntyValue; }
            set
            {
                _ntyValue = ValueBinding.Rebind(_ntyValue, value, NtyValue_PropertyChanged);
                ShowValue();
            }
        }

        private void NtyValue_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ValueBinding.OnUiThread(this, ShowValue);
        }

        private void ShowValue()
        {
            if (_ntyValue == null)
            {
                return;
            }
            _updating = true;
            double min, max;
            if (ValueRange.TryGet(_ntyValue, out min, out max))
            {
                Minimum = min;
                Maximum = max;
            }
            Value = Convert.ToDouble(_ntyValue.Value);
            _updating = false;
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            if (!_updating && _ntyValue != null)
            {
                _ntyValue.Value = newValue;
            }
        }
    }
}
