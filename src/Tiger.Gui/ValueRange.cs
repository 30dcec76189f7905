using System;
using Tiger.bas.NetData;

namespace Tiger.Gui
{
    /// <summary>
    /// Reads the range of a value made with one (the public min and max fields of NotifyValue).
    /// </summary>
    internal static class ValueRange
    {
        public static bool TryGet(INotifyValue value, out double min, out double max)
        {
            min = 0;
            max = 0;
            if (value == null)
            {
                return false;
            }
            var type = value.GetType();
            var minField = type.GetField("min");
            var maxField = type.GetField("max");
            if (minField == null || maxField == null)
            {
                return false;
            }
            min = Convert.ToDouble(minField.GetValue(value));
            max = Convert.ToDouble(maxField.GetValue(value));
            return min < max;
        }
    }
}
