/*
 * Wraps one value and raises PropertyChanged only when a set changes it. With the range
 * constructor, a value is clamped to min..max before it is stored. The untyped INotifyValue.Value
 * converts incoming objects to T before the clamp. Clone copies the value and range but not the
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Tiger.bas.NetData
{
    /// <summary>
    /// One parameter value: raises PropertyChanged when it changes, and keeps within min and max
    /// when it was made with a range.
    /// </summary>
    public class NotifyValue<T> : INotifyValue, ICloneable
    {
        private T _value;
        /// <summary>
        /// Set only by the range constructor. Without it, Limit passes values through unchanged.
        /// </summary>
        private bool _hasRange;

        /// <summary>
        /// These fields are public, but changing them later does not re-clamp the current value.
        /// </summary>
        public T min;
        public T max;

        public NotifyValue()
        {
        }

        public NotifyValue(T value)
        {
            _value = value;
        }

        public NotifyValue(T min, T max, T value)
        {
            this.min = min;
            this.max = max;
            _hasRange = true;
            // The start value is clamped too: (-6, 42, 60) starts at 42.
            _value = Limit(value);
        }

        public T Max
        {
            get { return max; }
            set { max = value; }
        }

        public bool IsSetp { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public T Value
        {
            get { return _value; }
            set
            {
                // The clamp comes before the equality check. Setting 2000 on a -7200..1200 value
                // that already holds 1200 raises nothing.
                value = Limit(value);
                if (EqualityComparer<T>.Default.Equals(_value, value))
                {
                    return;
                }
                _value = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
            }
        }

        object INotifyValue.Value
        {
            get { return _value; }
            set
            {
                var type = typeof(T);
                // A value of type T is used as is. Enums go through Enum.ToObject, and anything
                // else goes through Convert.ChangeType. For a short, "300" becomes 300. Text that
                // does not convert throws.
                Value = value is T same ? same : type.IsEnum ? (T)Enum.ToObject(type, value) : (T)Convert.ChangeType(value, type);
            }
        }

        private T Limit(T value)
        {
            if (!_hasRange)
            {
                return value;
            }
            // Comparer<T>.Default orders the value against min first, then max.
            var comparer = Comparer<T>.Default;
            if (comparer.Compare(value, min) < 0)
            {
                return min;
            }
            return comparer.Compare(value, max) > 0 ? max : value;
        }

        /// <summary>
        /// A copy with the same value and range, and no subscribers.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone is shallow, so a reference-type value is shared with the copy.
            var copy = (NotifyValue<T>)MemberwiseClone();
            // Clearing the handler list keeps the copy's changes from reaching the original's
            // subscribers.
            copy.PropertyChanged = null;
            return copy;
        }
    }
}
