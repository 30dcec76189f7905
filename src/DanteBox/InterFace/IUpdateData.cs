using DanteBox.Data;
using System;
using Tiger.app.View.SimpleView;
using GalaSoft.MvvmLight.Messaging;
using Tiger.comm.Convert;
using DanteBox.ViewModel;

namespace DanteBox.InterFace
{
    public interface IUpdateData
    {

        void UpdateData(IViewData viewdata);
        EViewType GetViewType();
        Type GetTheType();
    }
}
