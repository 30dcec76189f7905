namespace DanteBox.Dialogs
{
    public partial class SearchDlg
    {
        public SearchDlg()
        {
            InitializeComponent();
        }
    }
}
