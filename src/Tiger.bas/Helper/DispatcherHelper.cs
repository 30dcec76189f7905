using System.Windows.Threading;

namespace Tiger.bas.Helper
{
    public static class DispatcherHelper
    {
        /// <summary>
        /// Lets the current thread's dispatcher process all pending work down to background priority.
        /// </summary>
        public static void DoEvents()
        {
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new DispatcherOperationCallback(f =>
                {
                    ((DispatcherFrame)f).Continue = false;
                    return null;
                }), frame);
            Dispatcher.PushFrame(frame);
        }
    }
}
