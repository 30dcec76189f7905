/*
 * Runs the main window of the audio processor panel: it starts the device manager, builds the tab
 * pages for either the DSP or the non-DSP layout, and reacts to device and preset events.
 * Searching clears the ARP cache, starts a search and shows a shared search dialog; a one-shot
 * five-second timer then refreshes the device list and hides that dialog. Login and logoff events
 * turn the reset button on and off and reload the default topology, and download events drive the
 * progress bar. Choosing a channel sets the shared input and output channel numbers and reloads
 * every registered view for that channel.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DanteBox.Dialogs;
using DanteBox.InterFace;
using DanteBox.LocalService;
using Tiger.app.Service;
using Tiger.bas.Configuration;
using Tiger.bas.Core;
using Tiger.bas.Core.Protocal;
using Tiger.bas.Manager;
using Tiger.Gui.Controls;
using Tiger.Gui.Controls.Dialogs;
using DanteBox.View;

namespace DanteBox
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// One-shot search timer: the button handlers start it, and TimeCycle stops it on its first
        /// tick, so it fires once per search.
        /// </summary>
        private readonly DispatcherTimer _dtime = new DispatcherTimer();
        /// <summary>
        /// A single search dialog instance is kept because TimeCycle has to hide the same object
        /// that ShowDlg showed.
        /// </summary>
        private readonly SearchDlg _serchdlg = new SearchDlg();
        private readonly UpdateDlg _updatedlg = new UpdateDlg();

        /// <summary>
        /// Run needs no named controls, so it can come before InitializeComponent. ViewInit and the
        /// event handlers touch controls, so they must come after it.
        /// </summary>
        public MainWindow()
        {
            Run();
            InitializeComponent();
            ViewInit();
            RegisterEvent();
        }


        void Run()
        {
            // In the designer, the device manager is not started and the timer is not set up.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            DevManager.Instance.Start(Dispatcher);
            ParamResetService.Init();
            DevManager.CurrentVertex.LoadDefaultTopo();
            // The timer is only configured here; it is started only by the search button.
            _dtime.Interval = new TimeSpan(0, 0, 0, 5);
            _dtime.Tick += TimeCycle;
        }

        void ViewInit()
        {
            // DSP builds get the CollectionView page and a visible login button. Other builds hide
            // every processing tab and the channel selector, but still put CollectionViewI into
            // the input tab.
            if (GlobalConfig.IsHaveDsp)
            {
                CollectionView view = new CollectionView();
                tabItemIn.Content = view;
                button_con.Visibility=Visibility.Visible;
            }
            else
            {
                tabItemIn.Visibility = Visibility.Hidden;
                tabItemComp.Visibility = Visibility.Collapsed;
                tabItemGeq.Visibility = Visibility.Collapsed;
                tabItemLimiter.Visibility = Visibility.Collapsed;
                tabItemMix.Visibility = Visibility.Collapsed;
                tabItemOut.Visibility = Visibility.Collapsed;
                tabItemPeq.Visibility = Visibility.Collapsed;
                tabItemAfc.Visibility = Visibility.Collapsed;
                SelectStackPanel.Visibility = Visibility.Collapsed;

                CollectionViewI pview = new CollectionViewI();
                tabItemIn.Content = pview;

            }
            // The icon path is relative to the application base directory. If the file is missing,
            // the window keeps its default icon.
            string iconPath = AppDomain.CurrentDomain.BaseDirectory + @"Config\logo.ico";

            // This stays disabled until DevManager_DeviceLogined enables it and is disabled again
            // on logoff.
            buttonConfig.IsEnabled = false;
            if (File.Exists(iconPath))
            {
                Icon = new BitmapImage(new Uri(iconPath));
                ShowIconOnTitleBar = false;
            }
            // The title label shows SoftVersion only when IsShowName is set; otherwise it keeps
            // its markup content.
            if (BasicConfig.ModuleConfig.IsShowName)
            {
                labelTitle.Content = BasicConfig.ModuleConfig.SoftVersion;
            }
            UpdateUi();
        }

        /// <summary>
        /// This fires five seconds after a search starts. DSP builds ask DevManager to refresh for
        /// the module's TopoKey. The dialog hide is not awaited.
        /// </summary>
        void TimeCycle(object sender, EventArgs e)
        {
            if (GlobalConfig.IsHaveDsp)
            {
                DevManager.Refresh(BasicConfig.ModuleInfo.TopoKey);
            }
            _dtime.Stop();
            DialogManager.HideMetroDialogAsync(this, _serchdlg);
        }

        void RegisterEvent()
        {
            DevManager.DeviceLogoff += DevManager_DeviceLogoff;
            DevManager.DeviceLogined += DevManager_DeviceLogined;
            DevManager.TopoUpLoading += DevManager_TopoUpLoading;
            DevManager.TopoUpLoaded += DevManager_TopoUpLoaded;
            DevManager.TopoDownLoading += DevManager_TopoDownLoading;
            DevManager.TopoDownLoaded += DevManager_TopoDownLoaded;
            DevManager.TopoRecoveredAll += DevManager_TopoRecoveredAll;
            Closed += Windows_Closed;
        }

        /// <summary>
        /// The feedback tab header is chosen in steps. First, "反馈" if there is no AEC, otherwise
        /// the three-part header. Then AEC without ANS overrides it to "反馈/回声". Example: AEC=true,
        /// ANS=false ends on "反馈/回声". The tab is collapsed when AFC, AEC and ANS are all
        /// false, and stays collapsed without a DSP.
        /// </summary>
        void UpdateUi()
        {
            if (!BasicConfig.ModuleConfig.ModuleInfo.IsHaveAEC)
            {
                tabItemAfc.Header = "反馈";
            }
            else
            {
                tabItemAfc.Header = "反馈/回\n声/噪声";
            }
            if (!BasicConfig.ModuleConfig.ModuleInfo.IsHaveANS && BasicConfig.ModuleConfig.ModuleInfo.IsHaveAEC)
            {
                tabItemAfc.Header = "反馈/回声";
            }
            if (!BasicConfig.ModuleConfig.ModuleInfo.IsHaveAFC && !BasicConfig.ModuleConfig.ModuleInfo.IsHaveAEC &&
                !BasicConfig.ModuleConfig.ModuleInfo.IsHaveANS)
            {
                tabItemAfc.Visibility=Visibility.Collapsed;
            }
            else if (GlobalConfig.IsHaveDsp)
            {
                tabItemAfc.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Once the device reports that all topologies were recovered, the local topology is
        /// reloaded with defaults so the views match.
        /// </summary>
        void DevManager_TopoRecoveredAll(object sender, NetEventArgs e)
        {
            DevManager.CurrentVertex.LoadDefaultTopo();
        }

        void UpdateStart_Handle(object sender, NetEventArgs e)
        {
            ShowUpdateDlg();
        }

        /// <summary>
        /// UpdateUi runs again here so the feedback tab follows the ModuleInfo flags as they stand
        /// at login.
        /// </summary>
        void DevManager_DeviceLogined(object sender, NetEventArgs e)
        {
            buttonConfig.IsEnabled = true;
            UpdateUi();
        }

        /// <summary>
        /// Environment.Exit ends the whole process with code 0, not just this window.
        /// </summary>
        void Windows_Closed(object sender, EventArgs e)
        {
            Environment.Exit(0);
        }

        void DevManager_TopoDownLoaded(object sender, NetEventArgs e)
        {
            CloseProgressStatus();
        }

        /// <summary>
        /// e.Obj is expected to be a TagNetMsg with a nonzero MsgTotalnum. Multiplying before the
        /// integer division keeps the percentage exact to the whole number: message 3 of 8 gives
        /// 300/8 = 37.
        /// </summary>
        void DevManager_TopoDownLoading(object sender, NetEventArgs e)
        {
            processbar.Visibility = Visibility.Visible;
            var msg = e.Obj as TagNetMsg;
                processbar.Value = msg.MsgNum * 100 / msg.MsgTotalnum;
        }

        /// <summary>
        /// The bar is set to 100 before it is hidden. The next download makes it visible again and
        /// overwrites the value with its first percentage.
        /// </summary>
        void CloseProgressStatus()
        {
            processbar.Value =100;
            processbar.Visibility=Visibility.Hidden;
        }

        void DevManager_TopoUpLoaded(object sender, NetEventArgs e)
        {
        }

        void DevManager_TopoUpLoading(object sender, NetEventArgs e)
        {
        }

        /// <summary>
        /// On logoff, defaults are reloaded and the progress bar is hidden, so a download cut off
        /// midway leaves no bar on screen.
        /// </summary>
        void DevManager_DeviceLogoff(object sender, NetEventArgs e)
        {
            buttonConfig.IsEnabled = false;
            DevManager.CurrentVertex.LoadDefaultTopo();
            CloseProgressStatus();
        }

        /// <summary>
        /// Awaits only the showing of the shared search dialog. Closing it is left to TimeCycle.
        /// </summary>
        private async void ShowDlg()
        {
            var mySettings = new MetroDialogSettings()
            {
                AffirmativeButtonText = "确定",
                FirstAuxiliaryButtonText = "取消",
                ColorScheme = MetroDialogColorScheme.Accented
            };
            await DialogManager.ShowMetroDialogAsync(this, _serchdlg, mySettings);
        }

        /// <summary>
        /// Both branches clear the ARP cache before searching. DSP builds search through
        /// DevManager, and others through the device list view. The timer starts right after the
        /// search, so the five seconds count from the search itself.
        /// </summary>
        void Button_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalConfig.IsHaveDsp)
            {
                IPAddressHelper.ClearArp();
                DevManager.SearchDevice();
                _dtime.Start();
                ShowDlg();
            }else
            {
                IPAddressHelper.ClearArp();
                devicesCollectView.SearchDevices();
                _dtime.Start();
                ShowDlg();
            }
        }


        /// <summary>
        /// With no current device, only the local data is reset. Otherwise RecoverAllTopo is sent
        /// to DevManager.Ip, and the TopoRecoveredAll handler reloads local defaults when that
        /// event arrives.
        /// </summary>
        void Button_Reset(object sender, RoutedEventArgs e)
        {
            if (DevManager.CurrentDevice==null)
            {
                //这个完成了UUT的数据重置
                DevManager.CurrentVertex.LoadDefaultTopo();
                return;
            }
            //这个完成了DEVICE数据重置
            DevManager.RecoverAllTopo(DevManager.Ip);
        }


        /// <summary>
        /// 修改配置界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Button_Config(object sender, RoutedEventArgs e)
        {
            // A new Setting dialog is created on each click, and showing it is not awaited.
            MetroDialogSettings settings = new MetroDialogSettings
            {
                AffirmativeButtonText = "确定",
                FirstAuxiliaryButtonText = "取消",
                ColorScheme = MetroDialogColorScheme.Theme
            };
            Setting dlg = new Setting();
            DialogManager.ShowMetroDialogAsync(this, dlg, settings);
        }

        void Button_Test(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Reuses the single update dialog created with the window.
        /// </summary>
        void ShowUpdateDlg()
        {
            var mySettings = new MetroDialogSettings()
            {
                AffirmativeButtonText = "确定",
                FirstAuxiliaryButtonText = "取消",
                ColorScheme = MetroDialogColorScheme.Accented
            };
            DialogManager.ShowMetroDialogAsync(this, _updatedlg, mySettings);
        }

        /// <summary>
        /// A new login dialog is shown on each click, without awaiting it.
        /// </summary>
        void Button_con(object sender, RoutedEventArgs e)
        {
           MetroDialogSettings mySettings = new MetroDialogSettings()
            {
                AffirmativeButtonText = "确定",
                FirstAuxiliaryButtonText = "取消",
                ColorScheme = MetroDialogColorScheme.Theme
            };
            DlgLogin dlgLogin = new DlgLogin();
            DialogManager.ShowMetroDialogAsync(this, dlgLogin, mySettings);
        }
        async void Button_Click_1(object sender, RoutedEventArgs e)
        {
            var setting = new MetroDialogSettings()
            {
                AffirmativeButtonText = "确定",
                FirstAuxiliaryButtonText = "取消",
                ColorScheme = MetroDialogColorScheme.Theme
            };
            var dlg = new DlgLogin();

            await DialogManager.ShowMetroDialogAsync(this, dlg, setting);
        }

        /// <summary>
        /// Tags are zero-based strings, so the button labelled "3" carries Tag "2". Input and
        /// output are set to the same channel.
        /// </summary>
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
                     
            // Tag "2" sets CurrentInNumber to 2; the next line sets CurrentOutNumber to 2 as well.
            CurrentIoView.CurrentInNumber = Convert.ToInt32(radioButton.Tag);
            CurrentIoView.CurrentOutNumber= Convert.ToInt32(radioButton.Tag);
            int outNumber = CurrentIoView.CurrentOutNumber;
            //当前输出通道修改后，需要刷新输出相关视图和保存输入相关数据。
            foreach (IUpdateData view in ViewCollection.UserCtrlCol.Values)
            {
                // Input views are loaded with CurrentInNumber and all other views with the output
                // number. Every view in ViewCollection.UserCtrlCol is refreshed for the chosen
                // channel.
                if (view.GetViewType() == Tiger.app.View.SimpleView.EViewType.In)
                {
                    //保存数据
                    view.UpdateData(ViewDataService.GetViewData(view.GetTheType(),
                                        CurrentIoView.CurrentInNumber, view.GetViewType(), 0));
                }
                else
                {
                    view.UpdateData(ViewDataService.GetViewData(view.GetTheType(),
                                      outNumber, view.GetViewType(), 0));
                }
            }
        }

        /// <summary>
        /// Public so that code outside this window can open the About dialog. Showing it is not
        /// awaited.
        /// </summary>
        public void ShowAboutDlg()
        {
            var mySettings = new MetroDialogSettings()
            {
                AffirmativeButtonText = "确定",
                FirstAuxiliaryButtonText = "取消",
                ColorScheme = MetroDialogColorScheme.Accented
            };
            var aboutDlg = new About();
            DialogManager.ShowMetroDialogAsync(this, aboutDlg, mySettings);
        }
    }
}
