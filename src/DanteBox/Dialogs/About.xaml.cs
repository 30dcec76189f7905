using Tiger.bas.Configuration;

namespace DanteBox.Dialogs
{
    /// <summary>
    /// Shows the program's version.
    /// </summary>
    public partial class About
    {
        public About()
        {
            InitializeComponent();
            versionText.Text = BasicConfig.ModuleConfig.SoftVersion;
        }
    }
}
