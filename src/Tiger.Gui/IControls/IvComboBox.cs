/*
 * Maps a numeric parameter value to the combo box's selection through DataDic. Showing looks up
 * the key's text and selects the item equal to it, and a user's selection is searched by text in
 * DataDic so that its key is written back. The _updating flag keeps the selection made by
 * ShowValue from being written back. Items are not filled from DataDic here, so the lookup works
 * only when the items are the dictionary's texts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using Tiger.bas.NetData;

namespace Tiger.Gui.IControls
{
    /// <summary>
    /// A combo box whose Value holds a key of DataDic: the value selects the item showing that
    /// key's text, and a selection writes the item's key back.
    /// </summary>
    public class IvComboBox : ComboBox
    {
        private INotifyValue _value;
        private bool _updating;

        public Dictionary<int, string> DataDic { get; } = new Dictionary<int, string>();

        public INotifyValue Value
        {
            get { return _value; }
            set
            {
                _value = ValueBinding.Rebind(_value, value, Value_Changed);
                ShowValue();
            }
        }

        public void Value_Changed(object sender, PropertyChangedEventArgs e)
        {
            ValueBinding.OnUiThread(this, ShowValue);
        }

        private void ShowValue()
        {
            if (_value == null)
            {
                return;
            }
            string text;
            _updating = true;
            // A key that DataDic lacks clears the selection rather than leaving an older item
            // selected.
            if (DataDic.TryGetValue(Convert.ToInt32(_value.Value), out text))
            {
                SelectedItem = text;
            }
            else
            {
                SelectedIndex = -1;
            }
            _updating = false;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            if (!_updating && _value != null && SelectedItem != null)
            {
                var selected = SelectedItem.ToString();
                // A lookup by text: if two keys share one text, the first pair found decides the
                // key that is written.
                foreach (var pair in DataDic)
                {
                    if (pair.Value == selected)
                    {
                        _value.Value = pair.Key;
                        break;
                    }
                }
            }
            // The base call runs after the write-back, so SelectionChanged handlers see the value
            // already updated.
            base.OnSelectionChanged(e);
        }
    }
}
