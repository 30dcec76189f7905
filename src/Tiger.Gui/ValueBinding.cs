using System;
using System.ComponentModel;
using System.Windows.Threading;
using Tiger.bas.NetData;

namespace Tiger.Gui
{
    /// <summary>
    /// How the value controls follow the parameter value they are given.
    /// </summary>
    internal static class ValueBinding
    {
        /// <summary>
        /// Moves the change handler from the old value to the new one, and returns the new one.
        /// </summary>
        public static INotifyValue Rebind(INotifyValue old, INotifyValue value, PropertyChangedEventHandler handler)
        {
            if (old != null)
            {
                old.PropertyChanged -= handler;
            }
            if (value != null)
            {
                value.PropertyChanged += handler;
            }
            return value;
        }

        /// <summary>
        /// Runs show on the control's thread: a value may change on the device link's thread.
        /// </summary>
        public static void OnUiThread(DispatcherObject control, Action show)
        {
            if (control.Dispatcher.CheckAccess())
            {
                show();
                return;
            }
            control.Dispatcher.BeginInvoke(show);
        }
    }
}
