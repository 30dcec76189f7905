namespace DanteBox.Dialogs
{
    public partial class UpdateDlg
    {
        public UpdateDlg()
        {
            InitializeComponent();
        }
    }
}
