/*
 * Flags for whether a view can be current, is current or shows as current, plus a change event.
 */
namespace Tiger.app.Service
{
    using System;

    public interface ICurrentView
    {
        event EventHandler CurrentChanged;

        bool CanCurrent { get; set; }

        bool IsCurrent { get; set; }

        bool IsShowCurrent { get; set; }
    }
}
