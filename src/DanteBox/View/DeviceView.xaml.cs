/*
 * Provides the code-behind for a device tile that reflects one device's connection state and
 * reacts to user gestures on it. Login and logoff events raised by the static DevManager recompute
 * the tile's status from its DeviceViewModel's LogicDeviceInfo.IsConnect, then refresh the status
 * image and text colours. Double-clicks and context-menu items open login or network-setting
 * dialogs on the main window, or ask DevManager to log the device off. Behaviour branches on
 * GlobalConfig.IsHaveDsp: with it set, the live IsConnect flag decides; without it, the tile
 * either opens the login dialog or checks the cached DevConnectStatus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DanteBox.Converter;
using DanteBox.Dialogs;
using DanteBox.Model;
using DanteBox.ViewModels;
using Tiger.bas.Configuration;
using Tiger.bas.Manager;
using Tiger.Gui.Controls;
using Tiger.Gui.Controls.Dialogs;
using Binding = System.Windows.Data.Binding;

namespace DanteBox.View
{
    /// <summary>
    ///     Interaction logic for DeviceView.xaml
    /// </summary>
    public partial class DeviceView : UserControl
    {
        /// <summary>
        /// Captured once, when the tile is constructed; it is null if the main window is not yet
        /// assigned or is not a MetroWindow, and every dialog is hosted on it.
        /// </summary>
        private readonly MetroWindow _mainWindow = Application.Current.MainWindow as MetroWindow;

        public DeviceView()
        {
            InitializeComponent();
            // The DevManager events are static, so each tile receives every login and logoff, not
            // just those of its own device, and each handler re-reads that tile's own DataContext.
            RegisterEvent();
        }

        private void RegisterEvent()
        {
            DevManager.OneDeviceLogoff += DeviceLogoff_Handle;
            DevManager.DeviceLogoff += DeviceLogoff_Handle;
            DevManager.DeviceLogined += DeviceLogined_Handle;
        }

        /// <summary>
        /// Runs on any device's login. It recomputes this tile's status from its own device, so
        /// tiles of other devices simply re-apply their current state. Connected tiles show the Connect
        /// image and aqua text; disconnected ones show the DisConnect image and white text.
        /// </summary>
        private void DeviceLogined_Handle(object sender, NetEventArgs e)
        {
            if (DataContext != null)
            {
                var deviceViewModel = DataContext as DeviceViewModel;
                if (deviceViewModel != null)
                {
                    deviceViewModel.CurrentDevice.DevConnectStatus = deviceViewModel.CurrentDevice.LogicDeviceInfo.IsConnect
                        ? ConnectStatus.Connect
                        : ConnectStatus.DisConnect;
                    // The converter is called directly, as the tile's binding of imageBrush to
                    // DevConnectStatus calls it when the tile is made; this replaces that binding.
                    var converter = new ToMyImageConverter();
                    imageBrush.Source =
                        (BitmapImage)converter.Convert(deviceViewModel.CurrentDevice.DevConnectStatus, typeof (BitmapImage), null, null);
                    deviceViewModel.CurrentDevice.TextBrush = deviceViewModel.CurrentDevice.LogicDeviceInfo.IsConnect
                        ? Brushes.Aqua
                        : Brushes.White;

                    ipText.Foreground = deviceViewModel.CurrentDevice.LogicDeviceInfo.IsConnect ? Brushes.Aqua : Brushes.White;
                    devnameText.Foreground = deviceViewModel.CurrentDevice.LogicDeviceInfo.IsConnect ? Brushes.Aqua : Brushes.White;
                }
            }
        }

        /// <summary>
        /// Reacts only when the sender is a LogicDevice; events raised with any other sender leave
        /// the tile untouched. Status and TextBrush are recomputed just as on login.
        /// </summary>
        private void DeviceLogoff_Handle(object sender, NetEventArgs e)
        {
            if (DataContext != null)
            {
                var deviceViewModel = DataContext as DeviceViewModel;
                if (deviceViewModel != null && sender is LogicDevice)
                {
                    deviceViewModel.CurrentDevice.DevConnectStatus = deviceViewModel.CurrentDevice.LogicDeviceInfo.IsConnect
                        ? ConnectStatus.Connect
                        : ConnectStatus.DisConnect;
                    var converter = new ToMyImageConverter();
                    imageBrush.Source =
                        (BitmapImage)converter.Convert(deviceViewModel.CurrentDevice.DevConnectStatus, typeof (BitmapImage), null, null);
                    deviceViewModel.CurrentDevice.TextBrush = deviceViewModel.CurrentDevice.LogicDeviceInfo.IsConnect
                        ? Brushes.Aqua
                        : Brushes.White;

                    ipText.Foreground = deviceViewModel.CurrentDevice.LogicDeviceInfo.IsConnect ? Brushes.Aqua : Brushes.White;
                    devnameText.Foreground = deviceViewModel.CurrentDevice.LogicDeviceInfo.IsConnect ? Brushes.Aqua : Brushes.White;
                }
            }
        }

        /// <summary>
        /// The dialog is pre-filled with the device's IpString. The method returns to its caller at
        /// the first await, so callers never wait for the dialog to close.
        /// </summary>
        private async void ShowLogin(DeviceViewModel dmodel)
        {
            var mySettings = new MetroDialogSettings
            {
                AffirmativeButtonText = "确定",
                FirstAuxiliaryButtonText = "取消",
                ColorScheme = MetroDialogColorScheme.Accented
            };
            var dlgLogin = new DlgLogin();
            dlgLogin.tBox_ip.Text = dmodel.CurrentDevice.IpString;
            await DialogManager.ShowMetroDialogAsync(_mainWindow, dlgLogin, mySettings);
        }

        /// <summary>
        /// Same dialog and settings as the view-model overload, but the address comes straight from
        /// the string passed in.
        /// </summary>
        private async void ShowLogin(string ip)
        {
            var mySettings = new MetroDialogSettings
            {
                AffirmativeButtonText = "确定",
                FirstAuxiliaryButtonText = "取消",
                ColorScheme = MetroDialogColorScheme.Accented
            };
            var dlgLogin = new DlgLogin();
            dlgLogin.tBox_ip.Text = ip;
            await DialogManager.ShowMetroDialogAsync(_mainWindow, dlgLogin, mySettings);
        }

        private async void ShowNetSetting(DeviceViewModel dmodel)
        {
            var mySettings = new MetroDialogSettings
            {
                AffirmativeButtonText = "确定",
                FirstAuxiliaryButtonText = "取消",
                ColorScheme = MetroDialogColorScheme.Accented
            };
            // Gathers the current network values to pre-fill the dialog. IP and mask come from
            // their ToString forms. The gateway is decoded as text from the bytes that
            // StringHelper.GetValBytes returns, using the system default code page. The MAC is
            // passed as stored.
            var currentIp = dmodel.CurrentDevice.LogicDeviceInfo.Ip.ToString();
            var currentMask = dmodel.CurrentDevice.LogicDeviceInfo.Mask.ToString();
            var currentGateway = System.Text.Encoding.Default.GetString(
                Tiger.bas.Helper.StringHelper.GetValBytes(dmodel.CurrentDevice.LogicDeviceInfo.DevInfo.MainCtrlInfo.netcfginfo.ncGateWay));
            var currentMac = dmodel.CurrentDevice.LogicDeviceInfo.DevInfo.MainCtrlInfo.netcfginfo.ncMac;
            var dlgNetSet = new NetSetting(currentIp, currentMask, currentGateway, currentMac);
            await DialogManager.ShowMetroDialogAsync(_mainWindow, dlgNetSet, mySettings);
        }

        /// <summary>
        /// With a DSP configured, a double-click on a disconnected device opens the login dialog.
        /// On a connected device it logs off, but only when that device equals
        /// DevManager.CurrentDevice; otherwise nothing happens. Without a DSP, a double-click
        /// always opens the login dialog with the device's IP string.
        /// </summary>
        private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var deviceView = sender as DeviceView;
            if (GlobalConfig.IsHaveDsp)
            {
                var vm = deviceView?.DataContext as DeviceViewModel;
                if (vm != null)
                {
                    if (!vm.CurrentDevice.LogicDeviceInfo.IsConnect)
                    {
                        ShowLogin(vm);
                    }
                    else
                    {
                        // Equals compares against the manager's current device, so a connected
                        // tile that is not the current device ignores the double-click.
                        if (vm.CurrentDevice.LogicDeviceInfo.Equals(DevManager.CurrentDevice))
                        {
                            DevManager.LoginOff(vm.CurrentDevice.LogicDeviceInfo);
                        }
                    }
                }
            }
            else
            {
                var vm = deviceView?.DataContext as DeviceViewModel;
                if (vm != null)
                {
                    ShowLogin(vm.CurrentDevice.IpString);
                }
            }
        }

        private void ModifyIp_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext != null)
            {
                var deviceViewModel = DataContext as DeviceViewModel;
                ShowNetSetting(deviceViewModel);
            }
        }

        private void DisConnect_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext != null)
            {
                var deviceViewModel = DataContext as DeviceViewModel;
                DevManager.LoginOff(deviceViewModel.CurrentDevice.LogicDeviceInfo);
            }
        }

        /// <summary>
        /// Picks menu items each time the menu's visibility changes, so they match the state at
        /// that moment. With a DSP, a connected device shows only Disconnect and a disconnected
        /// device shows only Modify IP.
        /// </summary>
        private void ContextMenu_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (GlobalConfig.IsHaveDsp)
            {
                if (DataContext != null)
                {
                    var deviceViewModel = DataContext as DeviceViewModel;
                    if (deviceViewModel != null)
                    {
                        if (deviceViewModel.CurrentDevice.LogicDeviceInfo.IsConnect)
                        {
                            modifyIpM.Visibility = Visibility.Collapsed;
                            disConnectM.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            modifyIpM.Visibility = Visibility.Visible;
                            disConnectM.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }
            else
            {
                // Without a DSP, Modify IP is never offered, and Disconnect is hidden first and
                // then restored only for a Connect status.
                modifyIpM.Visibility = Visibility.Collapsed;
                disConnectM.Visibility = Visibility.Collapsed;
                if (DataContext != null)
                {
                    var vm = DataContext as DeviceViewModel;
                    // This branch reads the cached DevConnectStatus that the event handlers set,
                    // not IsConnect, so it reflects the last login or logoff event this tile
                    // handled.
                    if (vm.CurrentDevice.DevConnectStatus == ConnectStatus.Connect)
                    {
                        disConnectM.Visibility = Visibility.Visible;
                    }
                }
            }
        }
    }
}
