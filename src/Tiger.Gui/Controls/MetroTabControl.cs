using System.Windows.Controls;

namespace Tiger.Gui.Controls
{
    public class MetroTabControl : TabControl
    {
    }
}
