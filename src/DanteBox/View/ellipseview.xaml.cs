/*
 * Code-behind for a user control whose only logic is loading its XAML layout in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using Tiger.app.View.SimpleView;
using Tiger.bas.NetData;

namespace DanteBox.View {
    /// <summary>
    /// EllipseView.xaml 的交互逻辑
    /// </summary>
    public partial class EllipseView : UserControl {
        public EllipseView() {
            InitializeComponent();
        }
    }
}
