using System.Net;
using System.Windows;
using Tiger.bas.Manager;

namespace DanteBox.Dialogs
{
    /// <summary>
    /// Logs in to the device whose address is typed into tBox_ip.
    /// </summary>
    public partial class DlgLogin
    {
        public DlgLogin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An empty or malformed address (anything but four dotted numbers) is refused and the
        /// dialog stays open.
        /// </summary>
        protected override bool OnAffirmative()
        {
            IPAddress ip;
            var text = tBox_ip.Text.Trim();
            if (text.Split('.').Length != 4 || !IPAddress.TryParse(text, out ip))
            {
                MessageBox.Show("请输入正确的IP地址", "登录");
                return false;
            }
            DevManager.Login(ip);
            return true;
        }
    }
}
