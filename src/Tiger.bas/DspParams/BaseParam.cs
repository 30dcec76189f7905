/*
 * Finds a parameter's values by reflection, going through public instance fields, arrays in
 * row-major order and lists by index down to each INotifyValue. GetValues yields those values with
 * their paths. SetParamValue pairs the walks of two parameters position by position, and Clone
 * rebuilds the object graph with each value object cloned. Walk and Copy both treat strings and
 * value types as leaves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Tiger.bas.NetData;

namespace Tiger.bas.DspParams
{
    /// <summary>
    /// A DSP module's parameters: public fields holding NotifyValue objects, arrays and lists of
    /// them, and nested objects that hold them in turn.
    /// </summary>
    public abstract class BaseParam : ICloneable
    {
        /// <summary>
        /// A deep copy: the same values and ranges in new value objects.
        /// </summary>
        public virtual object Clone()
        {
            return Copy(this);
        }

        /// <summary>
        /// Sets every value of this parameter to the value of a parameter of the same shape.
        /// </summary>
        public virtual void SetParamValue(BaseParam src)
        {
            using (var from = src.GetValues().GetEnumerator())
            {
                foreach (var to in GetValues())
                {
                    from.MoveNext();
                    // Values are paired by position only, with no check of names, so both
                    // parameters need the same field layout and list lengths.
                    to.Value.Value = from.Current.Value.Value;
                }
            }
        }

        /// <summary>
        /// Every value with its path: member names joined by '.', list and array indices in [].
        /// </summary>
        public IEnumerable<KeyValuePair<string, INotifyValue>> GetValues()
        {
            // For Equalizer_P the paths are "ByPassAll", then "EQFilter[0].Freq" and so on; a
            // two-dimensional array gives paths such as "[1,2]".
            return Walk(this, string.Empty);
        }

        private static IEnumerable<KeyValuePair<string, INotifyValue>> Walk(object value, string path)
        {
            switch (value)
            {
                case null:
                case string _:
                case ValueType _:
                    // Plain fields such as Filter.ChnnIndex are not values and do not appear in
                    // the walk.
                    return Enumerable.Empty<KeyValuePair<string, INotifyValue>>();
                case INotifyValue notifyValue:
                    return new[] { new KeyValuePair<string, INotifyValue>(path, notifyValue) };
                case Array array:
                    // Lazy: each enumeration of GetValues reads the arrays and lists as they are
                    // at that moment.
                    return Indices(array).SelectMany(i => Walk(array.GetValue(i), path + "[" + string.Join(",", i) + "]"));
                case IList list:
                    return Enumerable.Range(0, list.Count).SelectMany(i => Walk(list[i], path + "[" + i + "]"));
                default:
                    var prefix = path.Length == 0 ? string.Empty : path + ".";
                    return Fields(value).SelectMany(f => Walk(f.GetValue(value), prefix + f.Name));
            }
        }

        private static object Copy(object value)
        {
            switch (value)
            {
                case null:
                case string _:
                case ValueType _:
                    return value;
                case INotifyValue notifyValue:
                    // The cast needs every INotifyValue here to also implement ICloneable;
                    // otherwise it throws InvalidCastException.
                    return ((ICloneable)notifyValue).Clone();
                case Array array:
                    // The array clone keeps the shape, and each element is then replaced by its
                    // own copy.
                    var arrayCopy = (Array)array.Clone();
                    foreach (var i in Indices(array))
                    {
                        arrayCopy.SetValue(Copy(array.GetValue(i)), i);
                    }
                    return arrayCopy;
                case IList list:
                    // A copied list needs a type with a public parameterless constructor.
                    var listCopy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list)
                    {
                        listCopy.Add(Copy(item));
                    }
                    return listCopy;
                default:
                    // MemberwiseClone copies all fields without running a constructor, so
                    // Equalizer_P does not add five more filters; the public fields are then
                    // replaced by deep copies.
                    var copy = MemberwiseCloneMethod.Invoke(value, null);
                    foreach (var field in Fields(value))
                    {
                        field.SetValue(copy, Copy(field.GetValue(value)));
                    }
                    return copy;
            }
        }

        private static readonly MethodInfo MemberwiseCloneMethod =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private static IEnumerable<FieldInfo> Fields(object value)
        {
            // Ordering by metadata token gives the same order for every object of one type, which
            // lets two walks line up.
            return value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).OrderBy(f => f.MetadataToken);
        }

        private static IEnumerable<int[]> Indices(Array array)
        {
            for (var n = 0; n < array.Length; n++)
            {
                // Row-major order: in a 2 by 3 array, n = 4 gives index[1] = 1 and index[0] = 1,
                // so [1,1].
                var index = new int[array.Rank];
                var rest = n;
                for (var d = array.Rank - 1; d >= 0; d--)
                {
                    index[d] = rest % array.GetLength(d);
                    rest /= array.GetLength(d);
                }
                yield return index;
            }
        }
    }
}
