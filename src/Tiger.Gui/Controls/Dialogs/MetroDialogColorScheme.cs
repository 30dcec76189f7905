namespace Tiger.Gui.Controls.Dialogs
{
    public enum MetroDialogColorScheme
    {
        /// <summary>
        /// A light band with dark text.
        /// </summary>
        Theme,

        /// <summary>
        /// A band in the accent colour with light text.
        /// </summary>
        Accented
    }
}
