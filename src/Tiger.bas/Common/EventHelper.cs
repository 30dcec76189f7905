/*
 * Calls a NetEvent handler with the given sender and arguments, and does nothing when no handler
 * is attached.
 */
using System;
using Tiger.bas.Manager;

namespace Tiger.bas.Common
{
    public static class EventHelper
    {
        public static void RaiseNetEvent(EventHandler<NetEventArgs> handler, object sender, NetEventArgs e)
        {
            handler?.Invoke(sender, e);
        }
    }
}
