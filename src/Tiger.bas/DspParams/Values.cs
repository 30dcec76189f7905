/*
 * Builds arrays and lists of separate NotifyValue objects, one per slot, all with the same start
 * value.
 */
using System.Collections.Generic;
using System.Linq;
using Tiger.bas.NetData;

namespace Tiger.bas.DspParams
{
    internal static class Values
    {
        public static NotifyValue<T>[] Array<T>(int count, T value)
        {
            // A new object is made for each index, so slots never share state. A count of 0 gives
            // an empty array.
            return Enumerable.Range(0, count).Select(i => new NotifyValue<T>(value)).ToArray();
        }

        public static List<NotifyValue<int>> List(int count, int min, int max, int value)
        {
            return Enumerable.Range(0, count).Select(i => new NotifyValue<int>(min, max, value)).ToList();
        }
    }
}
