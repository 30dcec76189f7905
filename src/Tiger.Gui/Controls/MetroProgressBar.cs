using System.Windows.Controls;

namespace Tiger.Gui.Controls
{
    public class MetroProgressBar : ProgressBar
    {
        public MetroProgressBar()
        {
            MinHeight = 6;
        }
    }
}
