/*
 * Lists network audio devices in a bound collection and keeps a separate list of the devices found
 * on the network. Without DSP, a Windows Forms timer calls UpdateNetwork every 2000 ms on the
 * thread that created it. UpdateNetwork compares Network.Devices by name against uiDevices_, and
 * on its first run it asks DevManager about each device by IP. When DevManager then reports a
 * searched IP that matches a device in uiDevices_, that device is listed once and added to
 * SubDevice's Dante list. A DevManager search event instead rebuilds the list from
 * DevManager.AvableDevices, with connected devices drawn in aqua.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DanteBox.Dialogs;
using DanteBox.Model;
using DanteBox.ViewModels;
using DanteDll;
using Tiger.bas.Core;
using Tiger.bas.Helper;
using Tiger.bas.Manager;
using Tiger.Gui.Controls;
using Tiger.Gui.Controls.Dialogs;
using Timer = System.Windows.Forms.Timer;

namespace DanteBox.View
{
    /// <summary>
    /// DevicesCollect.xaml 的交互逻辑
    /// </summary>
    public partial class DevicesCollectView : UserControl
    {
        /// <summary>
        /// Comparison used by FindIndex, so it can match list items of one type against a key of
        /// another.
        /// </summary>
        public delegate bool Equals<T1, T2>(T1 t1, T2 t2);

        private Timer timer_update;
        private readonly ObservableCollection<DeviceViewModel> _devInfo = new ObservableCollection<DeviceViewModel>();
        private readonly MetroWindow _mainWindow = Application.Current.MainWindow as MetroWindow;
        private Network network_ = new Network(20, 20);

        /// <summary>
        /// Devices seen at the latest network poll. DeviceSearched_Handle matches reported IPs
        /// against this list.
        /// </summary>
        private List<Device> uiDevices_ = new List<Device>();

        public DevicesCollectView()
        {
            InitializeComponent();
            InitUi();
            // Binding to an ObservableCollection lets each Add, Remove or Clear on _devInfo update
            // the list on screen.
            ListItems.ItemsSource = _devInfo;

            RegisterEvent();

            // The polling timer exists only without DSP, so with DSP uiDevices_ stays empty unless
            // AddDevice fills it.
            if (!Tiger.bas.Configuration.GlobalConfig.IsHaveDsp)
            {
                timer_update = new Timer();
                timer_update.Enabled = true;
                timer_update.Interval = 2000;
                timer_update.Tick += new EventHandler(UpdateNetwork);
                timer_update.Start();
            }
        }

        private void InitUi()
        {
            Height = 440;
        }

        private void RegisterEvent()
        {
            DevManager.SearchEvent += SearchEvent_Handle;
            DevManager.DeviceSearched += DeviceSearched_Handle;
        }

        private void DeviceSearched_Handle(object sender, NetEventArgs e)
        {
            // A report without an IP is ignored.
            if (e.Ip == null) return;
            // Each device's integer IP is turned into a string with NetHelper.IntToIp and compared
            // with e.Ip's text; when nothing matches, the report is dropped.
            var device = uiDevices_.Find(d => 
                e.Ip.ToString().Equals(NetHelper.IntToIp(d.GetIp(), true)));
            if (device != null)
            {
                // validDevice holds devices already accepted, matched by reference, so a repeated
                // report for the same device adds no second entry.
                if (validDevice.Contains(device)) return;
                // Incremented once per newly accepted device.
                DevManager.msgReqCount++;
                validDevice.Add(device);
                var dvmodel = new DeviceViewModel
                {
                    CurrentDevice =
                    {
                        DeviceName = device.GetName(),
                        IpString = NetHelper.IntToIp(device.GetIp(), true),
                        LogicDeviceInfo = new LogicDevice(),
                        DevConnectStatus = ConnectStatus.DisConnect,
                        TextBrush = Brushes.White
                    }
                };
                _devInfo.Add(dvmodel);
                SubDevice.AddDanteNetDevToList(NetHelper.IntToIp(device.GetIp(), true), device.GetName());
            }
        }

        private void SearchEvent_Handle(object sender, EventArgs e)
        {
            UpdateDevices();
        }

        private bool DelDevice(Device device)
        {
            // Only the first entry with that name is removed. The break also stops enumeration
            // right after the collection changes, which the next iteration could not survive.
            foreach (var deviceViewModel in _devInfo.Select(d => d).Where(d => string.Equals(d.CurrentDevice.DeviceName, device.GetName())))
            {
                _devInfo.Remove(deviceViewModel);
                break;
            }
            SubDevice.DelDanteNetDevList(device.GetName());
            uiDevices_.Remove(device);
            return true;
        }

        private bool AddDevice(Device device)
        {
            var dvmodel = new DeviceViewModel
            {
                CurrentDevice =
                {
                    DeviceName = device.GetName(),
                    IpString = NetHelper.IntToIp(device.GetIp(), true),
                    LogicDeviceInfo = new LogicDevice(),
                    DevConnectStatus = ConnectStatus.DisConnect,
                    TextBrush = Brushes.White
                }
            };
            _devInfo.Add(dvmodel);
            uiDevices_.Add(device);
            SubDevice.AddDanteNetDevToList(NetHelper.IntToIp(device.GetIp(), true), device.GetName());
            return true;
        }

        public void SearchDevices()
        {
            DevManager.IsIgnLogin = true;
            // Queries every device from the latest poll; each integer IP becomes a dotted string
            // and is parsed back into an IPAddress.
            for (var i = 0; i < uiDevices_.Count; i++)
            {
                DevManager.GetSpecialDevInfo(System.Net.IPAddress.Parse(NetHelper.IntToIp(uiDevices_[i].GetIp(), true)));
            }
        }

        private void SetConnects()
        {
        }

        /// <summary>
        /// Returns the position of the first element that equals accepts, or -1 if there is none;
        /// for example, matching B in [A, B, C] returns 1.
        /// </summary>
        public static int FindIndex<T1, T2>(List<T1> list, T2 t2, Equals<T1, T2> equals)
        {
            var ind = 0;
            foreach (var t1 in list)
            {
                if (equals(t1, t2))
                {
                    return ind;
                }
                ind++;
            }
            return -1;
        }

        public void UpdateNetwork(object sender, EventArgs e)
        {
            // Refreshes network_.Devices so the comparison below works on the current poll.
            network_.RetrieveDevices();

            var newDevices = new List<Device>();

            // Matched devices are removed from this copy, so only devices no longer on the network
            // remain. Example: ui [A, B] and network [B, C] leave A here and make C new, so
            // uiDevices_ becomes [B, C]. B keeps its old Device object, because matching is by
            // name.
            var uiRemoveDevice = new List<Device>(uiDevices_);

            foreach (var device in network_.Devices)
            {
                var ind = FindIndex(uiRemoveDevice, device,
                    (Device a, Device d) => { return a.GetName() == d.GetName(); });
                if (ind != -1)
                {
                    uiRemoveDevice.RemoveAt(ind);
                }
                else
                {
                    newDevices.Add(device);
                }
            }

            // Removal only affects uiDevices_; entries already in _devInfo and validDevice stay.
            foreach (var device in uiRemoveDevice)
            {
                uiDevices_.Remove(device);
            }

            foreach (var device in newDevices)
            {
                uiDevices_.Add(device);
            }

            if (network_.RetrieveConnects())
            {
                SetConnects();
            }
            // SearchDevices runs after the first poll only, so devices that appear later are not
            // queried from here.
            if (isfirst)
            {
                SearchDevices();
                isfirst = false;
            }
        }

        private bool isfirst = true;
        List<Device> validDevice = new List<Device>();
        private void UpdateDevices()
        {
            // The list is rebuilt from scratch on every search event. An entry is skipped when its
            // IP string is already listed, so the first device with a given IP wins.
            _devInfo.Clear();
            foreach (var device in DevManager.AvableDevices)
            {
                var dvmodel = new DeviceViewModel
                {
                    CurrentDevice =
                    {
                        DeviceName = device.DeviceName.Replace("\n", string.Empty),
                        IpString = device.Ip.ToString(),
                        LogicDeviceInfo = device,
                        DevConnectStatus = device.IsConnect?ConnectStatus.Connect:ConnectStatus.DisConnect,
                        TextBrush = (device.IsConnect) ? Brushes.Aqua : Brushes.White,
                    }
                };
                if (!_devInfo.Any(a => a.CurrentDevice.IpString.Equals(dvmodel.CurrentDevice.IpString)))
                {
                    _devInfo.Add(dvmodel);
                }
            }
        }

        private void ListItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private async void ShowLogin(DeviceViewModel dmodel)
        {
            var mySettings = new MetroDialogSettings
            {
                AffirmativeButtonText = "确定",
                FirstAuxiliaryButtonText ="取消",
                ColorScheme = MetroDialogColorScheme.Accented
            };
            // The dialog's tBox_ip field is filled with the device name, and the call waits while
            // the dialog is shown on the main window.
            var dialog = new DlgLogin
            {
                tBox_ip = { Text = dmodel.CurrentDevice.DeviceName }
            };

            await DialogManager.ShowMetroDialogAsync(_mainWindow, dialog, mySettings);
        }

        private void ListItems_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
    }
}
