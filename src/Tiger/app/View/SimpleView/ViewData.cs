/*
 * Two generic base classes for view state, where T is the concrete subclass so the default Clone
 * can create a T and paste this object into it. Reset asks ViewDataService for a stored backup of
 * T, per channel for ChanViewData, and pastes it in, so each subclass decides through Paste what a
 * reset restores. The InitCloneData helpers only allocate same-shaped arrays of new NotifyValue
 * objects; callers paste values in afterwards.
 */
using System;
using Tiger.app.Service;
using Tiger.bas.NetData;

namespace Tiger.app.View.SimpleView
{
    public  class ViewData<T>:IViewData, ICloneable where T:class,IViewData,new() 
    {
        public virtual  object Clone()
        {
            T d = new T();
            d.Paste(this);
            return d;
        }

        protected NotifyValue<T1>[] InitCloneData<T1>(NotifyValue<T1>[] valueS)
        {
            var count = valueS.Length;
            var cloneDatas = new NotifyValue<T1>[count];
            for (var i = 0; i < count; i++)
            {
                cloneDatas[i] = new NotifyValue<T1>();
            }
            return cloneDatas;
        }

        public virtual bool CanPaste(IViewData viewData)
        {
            return false;
        }

        public virtual void Paste(IViewData viewData)
        {
        }

        public void Reset(EViewType inOrOut)
        {
            // The inOrOut argument is not used here; only the type selects the backup.
            Paste(ViewDataService.GetBackUpViewData<T>());
        }
    }

    public class ChanViewData<T> : IViewData, ICloneable where T:class,IViewData,new() 
    {
        public NotifyValue<string> ChannelName = new NotifyValue<string>();
        /// <summary>
        /// Stays -1 until a caller assigns a channel; Reset passes it to look up the backup.
        /// </summary>
        public int ChanNumber { get;  set; } = -1;

        public virtual bool CanPaste(IViewData viewData)
        {
            return false;
        }

        public virtual void Paste(IViewData viewData)
        {
        }

        public void Reset(EViewType inOrOrt)
        {
            Paste(ViewDataService.GetBackUpViewData<T>(ChanNumber, inOrOrt));
        }


        public virtual object Clone()
        {
            T d = new T();
            d.Paste(this);
            return d;
        }


        /// <summary>
        /// Values are not copied, and an empty input array gives an empty result.
        /// </summary>
        protected NotifyValue<T1>[] InitCloneData<T1>(NotifyValue<T1>[] valueS)
        {
            var count = valueS.Length;
            var cloneDatas = new NotifyValue<T1>[count];
            for (var i = 0; i < count; i++)
            {
                cloneDatas[i] = new NotifyValue<T1>();
            }
            return cloneDatas;
        }

        /// <summary>
        /// Two-dimensional form: the new array keeps both dimensions, so a 3 by 4 input gives 12
        /// fresh NotifyValue objects.
        /// </summary>
        protected NotifyValue<T1>[,] InitCloneData<T1>(NotifyValue<T1>[,] valueS)
        {
            var countX = valueS.GetLength(0);
            var countY = valueS.GetLength(1);
            var cloneDatas = new NotifyValue<T1>[countX, countY];
            for (var i = 0; i < countX; i++)
            {
                for (var j = 0; j < countY; j++)
                {
                    cloneDatas[i, j] = new NotifyValue<T1>();
                }
            }
            return cloneDatas;
        }
    }
}
