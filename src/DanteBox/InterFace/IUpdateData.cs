/*
 * Lets an object take new view data and report its view type and a runtime type.
 */
using DanteBox.Data;
using System;
using Tiger.app.View.SimpleView;

namespace DanteBox.InterFace
{
    public interface IUpdateData
    {

        void UpdateData(IViewData viewdata);
        EViewType GetViewType();
        Type GetTheType();
    }
}
