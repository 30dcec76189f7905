/*
 * Copy-and-paste contract over lists of IViewData: it exposes copies, checks a clipboard list,
 * then pastes it.
 */
namespace Tiger.app.View.SimpleView
{
    using System.Collections.Generic;

    public interface IPasteable
    {
        List<IViewData> CopyViewDataList { get; }

        bool CanPaste(List<IViewData> clipboardDataList);
        void Paste(List<IViewData> clipboardDataList);
    }
}
