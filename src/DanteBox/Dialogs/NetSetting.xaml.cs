using System.Net;
using System.Windows;
using Tiger.bas.Manager;

namespace DanteBox.Dialogs
{
    /// <summary>
    /// Shows a device's network settings and sends the edited ip, mask and gateway to the device
    /// that has the ip it was opened with.
    /// </summary>
    public partial class NetSetting
    {
        private readonly string _ip;

        public NetSetting(string ip, string mask, string gateway, string mac)
        {
            InitializeComponent();
            _ip = ip;
            tBox_ip.Text = ip;
            tBox_mask.Text = mask;
            tBox_gateway.Text = gateway;
            tBlock_mac.Text = mac;
        }

        /// <summary>
        /// Each of the three must be four dotted numbers, or the dialog stays open.
        /// </summary>
        protected override bool OnAffirmative()
        {
            IPAddress ip, mask, gateway;
            var device = DevManager.AvableDevices.Find(d => d.Ip.ToString() == _ip);
            if (device == null || !TryParse(tBox_ip.Text, out ip) || !TryParse(tBox_mask.Text, out mask)
                || !TryParse(tBox_gateway.Text, out gateway))
            {
                MessageBox.Show("请输入正确的IP地址、子网掩码和网关", "网络设置");
                return false;
            }
            DevManager.SetNetConfig(device, ip, mask, gateway);
            return true;
        }

        private static bool TryParse(string text, out IPAddress address)
        {
            address = null;
            return text.Trim().Split('.').Length == 4 && IPAddress.TryParse(text.Trim(), out address);
        }
    }
}
