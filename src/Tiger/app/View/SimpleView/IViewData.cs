/*
 * Cloneable view data that can check and accept pasted data and reset itself by EViewType.
 */
namespace Tiger.app.View.SimpleView
{
    using System;

    public interface IViewData : ICloneable
    {
        bool CanPaste(IViewData viewData);
        void Paste(IViewData viewData);

        void Reset(EViewType inOrOut);
    }
}
