using System.Windows;
using System.Windows.Controls;
using Tiger.Gui.Controls.Dialogs;

namespace Tiger.Gui.Controls.MessageBox
{
    /// <summary>
    /// A metro dialog that shows a line of text.
    /// </summary>
    public class MessageDialog : BaseMetroDialog
    {
        public MessageDialog(string message)
        {
            Content = new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap };
        }
    }
}
