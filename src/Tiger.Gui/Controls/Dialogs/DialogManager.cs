using System.Threading.Tasks;

namespace Tiger.Gui.Controls.Dialogs
{
    public static class DialogManager
    {
        /// <summary>
        /// Shows the dialog over the window's content; the task ends once it is shown.
        /// </summary>
        public static Task ShowMetroDialogAsync(MetroWindow window, BaseMetroDialog dialog, MetroDialogSettings settings)
        {
            dialog.Show(window, settings ?? new MetroDialogSettings());
            return Task.CompletedTask;
        }

        /// <summary>
        /// Takes the dialog away from the window, if it is shown there.
        /// </summary>
        public static Task HideMetroDialogAsync(MetroWindow window, BaseMetroDialog dialog)
        {
            dialog.Close();
            return Task.CompletedTask;
        }
    }
}
