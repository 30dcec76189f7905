/*
 * UserControl base exposing an overridable, settable view-data property for derived views.
 */
using System.Windows;
using System.Windows.Controls;
using Tiger.app.View.SimpleView;

namespace DanteBox.View
{
    public class BaseControl:UserControl
    {
        public virtual IViewData ViewData
        {
            get;
            set;
        }
    }
}
