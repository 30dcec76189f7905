/*
 * Builds and drives a panel of channel check boxes for three processing groups, AFC, AEC and ANS.
 * Each group has eight input boxes and eight output boxes, and AEC has separate local and remote
 * inputs. The constructor first creates every box and combo entry, then pulls four view-data
 * objects from ViewDataService. Each property setter reruns UpdateParam, which binds the boxes to
 * the data and hooks change handlers. Those handlers keep output boxes enabled only while some
 * input is checked, and disable a channel's AEC local or remote box while its partner is checked.
 * A device login rereads the module flags to show or hide the groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Tiger.Gui.IControls;
using Tiger.app.View.SimpleView;
using Tiger.app.Service;
using Tiger.bas.Manager;
using Tiger.bas.NetData;
using Tiger.bas.Configuration;

namespace DanteBox.View
{
    /// <summary>
    /// Interaction logic for AfcAecAncView.xaml
    /// </summary>
    public partial class AfcAecAncView : UserControl
    {
        /// <summary>
        /// Per-group view data. Any of these may be null, and UpdateParam skips a null one.
        /// </summary>
        private InAfcMixerViewData _afcMixerData;
        private InAnsMixerViewData _ansMixerData;
        private AecViewData _aecMixerData;
        private AllMixerViewData _allMixerData;
        /// <summary>
        /// Each list holds eight boxes filled by UiInit in channel order, so index i is the box
        /// labelled i + 1. UpdateParam and the handlers index them 0 to 7.
        /// </summary>
        List<IvCheckBox> afcInCheckBox = new List<IvCheckBox>();
        List<IvCheckBox> afcOutCheckBox = new List<IvCheckBox>();

        /// <summary>
        /// AEC local inputs, remote inputs and outputs, laid out in columns 0, 1 and 2 of groupAec.
        /// </summary>
        List<IvCheckBox> aecLocInCheckBox = new List<IvCheckBox>();
        List<IvCheckBox> aecRemInCheckBox = new List<IvCheckBox>();
        List<IvCheckBox> aecOutCheckBox = new List<IvCheckBox>();
        List<IvCheckBox> ansInCheckBox = new List<IvCheckBox>();
        List<IvCheckBox> ansOutCheckBox = new List<IvCheckBox>();

        /// <summary>
        /// Level labels for ansComb. UiInit keys entry i as (i + 1) * 6, giving 6, 12, 18, 24 and
        /// 30.
        /// </summary>
        string[] anslevel = { "较弱(6dB)", "弱(12dB)", "强(18dB)", "较强(24dB)", "最强(30dB)" };
        /// <summary>
        /// Labels for aecansComb, keyed i * 6, so 0 through 30 in steps of 6.
        /// </summary>
        string[] aecAnsLevel = { "关闭(0dB)", "较弱(6dB)", "弱(12dB)", "强(18dB)", "较强(24dB)", "最强(30dB)" };
        /// <summary>
        /// Labels for aecComb. sendValue gives the key for the label at the same index, so the two
        /// arrays must stay the same length.
        /// </summary>
        string[] aeclevel = { "小房间(128ms)", "中房间(256ms)", "大房间(512ms)"};
        short[] sendValue = {160,300,500 };

        public AfcAecAncView()
        {
            // UiInit must run before the data properties are set. Each setter calls UpdateParam,
            // which indexes the check-box lists and would throw on still-empty lists.
            InitializeComponent();
            UiInit();
            // Each assignment goes through its setter, so UpdateParam runs four times here, once
            // after each source arrives. Sources not yet assigned are still null and are skipped.
            AfcMixerData = ViewDataService.GetViewData(typeof(InAfcMixerViewData)) as InAfcMixerViewData;
            AnsMixerData = ViewDataService.GetViewData(typeof(InAnsMixerViewData)) as InAnsMixerViewData;
            AecMixerData = ViewDataService.GetViewData(typeof(AecViewData)) as AecViewData;
            AllMixerData = ViewDataService.GetViewData(typeof(AllMixerViewData)) as AllMixerViewData;
            // Subscribed last, so a login can only reach UpdateUi after all boxes and data are in
            // place.
            RegistEvent();
        }

        void RegistEvent() {
            // A login refreshes group visibility from the module configuration.
            DevManager.DeviceLogined += DevManager_DeviceLogined;
        }

        void DevManager_DeviceLogined(object sender, NetEventArgs e)
        {
            UpdateUi();
        }

        /// <summary>
        /// Shows each group only when the module reports that feature. When AFC is the only
        /// feature, groupAfc moves to column 1 of its parent grid instead of 0. For example, AFC on
        /// with AEC and ANS off gives column 1, while AFC with ANS gives column 0.
        /// </summary>
        void UpdateUi() {
            groupAfc.Visibility = BasicConfig.ModuleConfig.ModuleInfo.IsHaveAFC ? Visibility.Visible : Visibility.Collapsed;
            groupAec.Visibility = BasicConfig.ModuleConfig.ModuleInfo.IsHaveAEC ? Visibility.Visible : Visibility.Collapsed;
            groupAns.Visibility = BasicConfig.ModuleConfig.ModuleInfo.IsHaveANS ? Visibility.Visible : Visibility.Collapsed;
            if (BasicConfig.ModuleConfig.ModuleInfo.IsHaveAFC && !BasicConfig.ModuleConfig.ModuleInfo.IsHaveAEC && !BasicConfig.ModuleConfig.ModuleInfo.IsHaveANS)
            {
                Grid.SetColumn(groupAfc, 1);
            }
            else
            {
                Grid.SetColumn(groupAfc, 0);
            }
        }
        /// <summary>
        /// Each of the four setters stores the value and then refreshes every group through
        /// UpdateParam, not only the one that changed.
        /// </summary>
        public InAfcMixerViewData AfcMixerData
        {
            get
            {
                return _afcMixerData;
            }
            set
            {
                _afcMixerData = value;
                UpdateParam();
            }
        }

        public InAnsMixerViewData AnsMixerData
        {
            get
            {
                return _ansMixerData;
            }
            set
            {
                _ansMixerData = value;
                UpdateParam();
            }
        }

        public AecViewData AecMixerData
        {
            get
            {
                return _aecMixerData;
            }
            set
            {
                _aecMixerData = value;
                UpdateParam();
            }
        }
        public AllMixerViewData AllMixerData
        {
            get
            {
                return _allMixerData;
            }
            set
            {
                _allMixerData = value;
                UpdateParam();
            }
        }
        /// <summary>
        /// Binds each box to its data entry and hooks change handlers for every non-null source. It
        /// then recomputes visibility and the output enable states.
        /// </summary>
        void UpdateParam() {
            if(_afcMixerData != null)
            {
                for (int i = 0; i < 8; i++)
                {
                    afcInCheckBox[i].Value = _afcMixerData.MixerValues[i];
                    // Removing before adding keeps exactly one subscription per handler, even
                    // though UpdateParam runs on every setter call.
                    _afcMixerData.MixerValues[i].PropertyChanged -= Afc_Value_Changed;
                    _afcMixerData.MixerValues[i].PropertyChanged += Afc_Value_Changed;
                }
            }
            if (_aecMixerData != null)
            {
                for (int i = 0; i < 8; i++)
                {
                    aecLocInCheckBox[i].Value = _aecMixerData.LocalMixerValues[i];
                    aecRemInCheckBox[i].Value = _aecMixerData.RemoteMixerValues[i];
                    // Local values feed both the local/remote handler and the output-enable
                    // handler. Remote values only feed the local/remote handler.
                    _aecMixerData.LocalMixerValues[i].PropertyChanged -= Local_Value_Changed;
                    _aecMixerData.LocalMixerValues[i].PropertyChanged += Local_Value_Changed;
                    _aecMixerData.RemoteMixerValues[i].PropertyChanged -= Remote_Value_Changed;
                    _aecMixerData.RemoteMixerValues[i].PropertyChanged += Remote_Value_Changed;
                    _aecMixerData.LocalMixerValues[i].PropertyChanged -= Aec_Value_Changed;
                    _aecMixerData.LocalMixerValues[i].PropertyChanged += Aec_Value_Changed;
                }
                // Combo values come from the same data object. UiInit keyed aecansComb 0 to 30 and
                // aecComb 160, 300 and 500.
                aecansComb.Value = _aecMixerData.AecNsLevel;
                aecComb.Value = _aecMixerData.AecLevel;
            }
            if (_ansMixerData != null)
            {
                for (int i = 0; i < 8; i++)
                {
                    ansInCheckBox[i].Value = _ansMixerData.MixerValues[i];
                    _ansMixerData.MixerValues[i].PropertyChanged -= Ans_Value_Changed;
                    _ansMixerData.MixerValues[i].PropertyChanged += Ans_Value_Changed;
                }
                ansComb.Value = _ansMixerData.AnsLevel;
            }
            if (_allMixerData != null)
            {
                for (int i = 0; i < 8; i++)
                {
                    // Output boxes bind to the shared all-mixer table. For row i, column 16 feeds
                    // the AFC output, 17 the ANS output and 18 the AEC output.
                    afcOutCheckBox[i].Value = _allMixerData.MixerValues[i][16];
                    ansOutCheckBox[i].Value = _allMixerData.MixerValues[i][17];
                    aecOutCheckBox[i].Value = _allMixerData.MixerValues[i][18];
                }
             }
            UpdateUi();
            // Called with null arguments to set the initial enable state. These three handlers
            // ignore sender and e, unlike the local/remote ones.
            Afc_Value_Changed(null, null);
            Ans_Value_Changed(null,null);
            Aec_Value_Changed(null,null);
        }

        /// <summary>
        /// Enables all eight ANS output boxes when any ANS input value is true, and disables them
        /// all when none is. For example, having only input 5 on keeps every output enabled.
        /// </summary>
        void Ans_Value_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(_ansMixerData != null)
            {
                for (int i = 0; i < 8; i++)
                {
                    ansOutCheckBox[i].IsEnabled = _ansMixerData.MixerValues.Any(d => d.Value);
                }
            }
        }
        /// <summary>
        /// Same rule for the AEC outputs, driven by local inputs only. Remote inputs do not affect
        /// it.
        /// </summary>
        void Aec_Value_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(_aecMixerData != null)
            {
                for (int i = 0; i < 8; i++)
                {
                    aecOutCheckBox[i].IsEnabled = _aecMixerData.LocalMixerValues.Any(d => d.Value);
                }
            }
        }
        /// <summary>
        /// Same rule for the AFC outputs, checked against the AFC inputs.
        /// </summary>
        void Afc_Value_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_afcMixerData != null)
            {
                for (int i = 0; i < 8; i++)
                {
                    afcOutCheckBox[i].IsEnabled = _afcMixerData.MixerValues.Any(d => d.Value);
                }
            }
        }
        /// <summary>
        /// Finds which channel changed from the sender's position in RemoteMixerValues. A sender
        /// not in the array gives -1, and nothing happens.
        /// </summary>
        void Remote_Value_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            int index = Array.IndexOf<object>(_aecMixerData.RemoteMixerValues, sender);
            if (index >= 0)
            {
                // Each box is enabled only while its partner on the same channel is unchecked. For
                // example, checking remote 3 disables local 3, and unchecking it enables local 3
                // again. It reads through the boxes' bound values, so it relies on UpdateParam
                // having bound them.
                aecLocInCheckBox[index].IsEnabled = !(bool)aecRemInCheckBox[index].Value.Value;
                aecRemInCheckBox[index].IsEnabled = !(bool)aecLocInCheckBox[index].Value.Value;
            }
        }

        /// <summary>
        /// Mirror of Remote_Value_Changed that looks the sender up in LocalMixerValues. The two
        /// updates are identical, so either side produces the same enable states.
        /// </summary>
        void Local_Value_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            int index = Array.IndexOf<object>(_aecMixerData.LocalMixerValues, sender);
            if (index >= 0)
            {
                aecLocInCheckBox[index].IsEnabled = !(bool)aecRemInCheckBox[index].Value.Value;
                aecRemInCheckBox[index].IsEnabled =!(bool) aecLocInCheckBox[index].Value.Value;
            }
        }

        /// <summary>
        /// Fills the three combos, adds grid rows and columns to each group, then creates the 56
        /// check boxes, eight per list.
        /// </summary>
        void UiInit() {
            for (short i = 0; i < anslevel.Length; i++)
            {
                ansComb.Items.Add(anslevel[i]);
                ansComb.DataDic.Add((i + 1) * 6, anslevel[i]);
            }
            for (short i = 0; i < aecAnsLevel.Length; i++)
            {
                aecansComb.Items.Add(aecAnsLevel[i]);
                aecansComb.DataDic.Add(i * 6, aecAnsLevel[i]);
            }

            for (short i = 0; i < aeclevel.Length; i++)
            {
                aecComb.Items.Add(aeclevel[i]);
                aecComb.DataDic.Add(sendValue[i], aeclevel[i]);
            }
            // groupAfc and groupAns get two columns (inputs, outputs), and groupAec gets three
            // (local, remote, outputs). Each group gets eleven rows.
            for (int col = 0; col < 2; col++)
            {
                ColumnDefinition cd = new ColumnDefinition();
                groupAfc.ColumnDefinitions.Add(cd);
            }
            for (int i = 0; i < 11; i++)
            {
                RowDefinition cd = new RowDefinition();
                groupAfc.RowDefinitions.Add(cd);
            }
            for (int col = 0; col < 3; col++)
            {
                ColumnDefinition cd = new ColumnDefinition();
                groupAec.ColumnDefinitions.Add(cd);
            }
            for (int i = 0; i < 11; i++)
            {
                RowDefinition cd = new RowDefinition();
                groupAec.RowDefinitions.Add(cd);
            }
            for (int col = 0; col < 2; col++)
            {
                ColumnDefinition cd = new ColumnDefinition();
                groupAns.ColumnDefinitions.Add(cd);
            }
            for (int i = 0; i < 11; i++)
            {
                RowDefinition cd = new RowDefinition();
                groupAns.RowDefinitions.Add(cd);
            }
            for (int i = 0; i < 8; i++)
            {
                // Every box loop below shares these settings and places channel i in row i + 3, so
                // rows 0 to 2 hold no boxes. Only the images, target group, list and column differ
                // between loops.
                IvCheckBox iv = new IvCheckBox();
                iv.BorderBrush = Brushes.Red;
                iv.Width = 78;
                iv.Height = 36;
                iv.Text = (i + 1).ToString();
                iv.CheckedText = (i + 1).ToString();
                iv.TextAlignment = TextAlignment.Left;
                iv.TextBlockMargin = new Thickness(10, 0, 0, 0);
                // Relative resource URIs pointing into the DanteBox assembly.
                iv.CheckedImage = new BitmapImage(new Uri("/DanteBox;component/Resource/afc_checked.png", UriKind.RelativeOrAbsolute));
                iv.UnCheckedImage = new BitmapImage(new Uri("/DanteBox;component/Resource/afc_unchecked.png", UriKind.RelativeOrAbsolute));
                iv.UnEnabledImage = new BitmapImage(new Uri("/DanteBox;component/Resource/unenable.png", UriKind.RelativeOrAbsolute));
                groupAfc.Children.Add(iv);
                // Adding to the list in loop order is what makes list index equal channel index.
                afcInCheckBox.Add(iv);
                Grid.SetColumn(iv, 0);
                Grid.SetRow(iv, i + 3);
            }
            for (int i = 0; i < 8; i++)
            {
                IvCheckBox iv = new IvCheckBox();
                iv.BorderBrush = Brushes.Red;
                iv.Width = 78;
                iv.Height = 36;
                iv.Text = (i + 1).ToString();
                iv.CheckedText = (i + 1).ToString();
                iv.TextAlignment = TextAlignment.Left;
                iv.TextBlockMargin = new Thickness(10, 0, 0, 0);
                // Output boxes use a different checked image from input boxes.
                iv.CheckedImage = new BitmapImage(new Uri("/DanteBox;component/Resource/afc_out.png", UriKind.RelativeOrAbsolute));
                iv.UnCheckedImage = new BitmapImage(new Uri("/DanteBox;component/Resource/afc_unchecked.png", UriKind.RelativeOrAbsolute));
                iv.UnEnabledImage = new BitmapImage(new Uri("/DanteBox;component/Resource/unenable.png", UriKind.RelativeOrAbsolute));
                groupAfc.Children.Add(iv);
                afcOutCheckBox.Add(iv);
                Grid.SetColumn(iv, 1);
                Grid.SetRow(iv, i + 3);
            }
            for (int i = 0; i < 8; i++)
            {
                IvCheckBox iv = new IvCheckBox();
                iv.BorderBrush = Brushes.Red;
                iv.Width = 78;
                iv.Height = 36;
                iv.Text = (i + 1).ToString();
                iv.CheckedText = (i + 1).ToString();
                iv.TextAlignment = TextAlignment.Left;
                iv.TextBlockMargin = new Thickness(10, 0, 0, 0);
                iv.CheckedImage = new BitmapImage(new Uri("/DanteBox;component/Resource/afc_checked.png", UriKind.RelativeOrAbsolute)); 
                iv.UnCheckedImage = new BitmapImage(new Uri("/DanteBox;component/Resource/afc_unchecked.png", UriKind.RelativeOrAbsolute));
                iv.UnEnabledImage = new BitmapImage(new Uri("/DanteBox;component/Resource/unenable.png", UriKind.RelativeOrAbsolute));
                groupAec.Children.Add(iv);
                aecLocInCheckBox.Add(iv);
                Grid.SetColumn(iv, 0);
                Grid.SetRow(iv, i + 3);
            }
            for (int i = 0; i < 8; i++)
            {
                IvCheckBox iv = new IvCheckBox();
                iv.BorderBrush = Brushes.Red;
                iv.Width = 78;
                iv.Height = 36;
                iv.Text = (i + 1).ToString();
                iv.CheckedText = (i + 1).ToString();
                iv.TextAlignment = TextAlignment.Left;
                iv.TextBlockMargin = new Thickness(10, 0, 0, 0);
                // The remote input column uses the same checked image as the AEC outputs.
                iv.CheckedImage = new BitmapImage(new Uri("/DanteBox;component/Resource/aec_out.png", UriKind.RelativeOrAbsolute));
                iv.UnCheckedImage = new BitmapImage(new Uri("/DanteBox;component/Resource/afc_unchecked.png", UriKind.RelativeOrAbsolute));
                iv.UnEnabledImage = new BitmapImage(new Uri("/DanteBox;component/Resource/unenable.png", UriKind.RelativeOrAbsolute));
                groupAec.Children.Add(iv);
                aecRemInCheckBox.Add(iv);
                Grid.SetColumn(iv, 1);
                Grid.SetRow(iv, i + 3);
            }
            for (int i = 0; i < 8; i++)
            {
                IvCheckBox iv = new IvCheckBox();
                iv.BorderBrush = Brushes.Red;
                iv.Width = 78;
                iv.Height = 36;
                iv.Text = (i + 1).ToString();
                iv.CheckedText = (i + 1).ToString();
                iv.TextAlignment = TextAlignment.Left;
                iv.TextBlockMargin = new Thickness(10, 0, 0, 0);
                iv.CheckedImage = new BitmapImage(new Uri("/DanteBox;component/Resource/aec_out.png", UriKind.RelativeOrAbsolute));
                iv.UnCheckedImage = new BitmapImage(new Uri("/DanteBox;component/Resource/afc_unchecked.png", UriKind.RelativeOrAbsolute));
                iv.UnEnabledImage = new BitmapImage(new Uri("/DanteBox;component/Resource/unenable.png", UriKind.RelativeOrAbsolute));
                groupAec.Children.Add(iv);
                aecOutCheckBox.Add(iv);
                Grid.SetColumn(iv, 2);
                Grid.SetRow(iv, i + 3);
            }
            for (int i = 0; i < 8; i++)
            {
                IvCheckBox iv = new IvCheckBox();
                iv.BorderBrush = Brushes.Red;
                iv.Width = 78;
                iv.Height = 36;
                iv.Text = (i + 1).ToString();
                iv.CheckedText = (i + 1).ToString();
                iv.TextAlignment = TextAlignment.Left;
                iv.TextBlockMargin = new Thickness(10, 0, 0, 0);
                iv.CheckedImage = new BitmapImage(new Uri("/DanteBox;component/Resource/afc_checked.png", UriKind.RelativeOrAbsolute));
                iv.UnCheckedImage = new BitmapImage(new Uri("/DanteBox;component/Resource/afc_unchecked.png", UriKind.RelativeOrAbsolute));
                iv.UnEnabledImage = new BitmapImage(new Uri("/DanteBox;component/Resource/unenable.png", UriKind.RelativeOrAbsolute));
                // ANS boxes follow the AFC layout, with inputs in column 0 and outputs in column
                // 1.
                groupAns.Children.Add(iv);
                ansInCheckBox.Add(iv);
                Grid.SetColumn(iv, 0);
                Grid.SetRow(iv, i + 3);
            }
            for (int i = 0; i < 8; i++)
            {
                IvCheckBox iv = new IvCheckBox();
                iv.BorderBrush = Brushes.Red;
                iv.Width = 78;
                iv.Height = 36;
                iv.Text = (i + 1).ToString();
                iv.CheckedText = (i + 1).ToString();
                iv.TextAlignment = TextAlignment.Left;
                iv.TextBlockMargin = new Thickness(10, 0, 0, 0);
                iv.CheckedImage = new BitmapImage(new Uri("/DanteBox;component/Resource/afc_out.png", UriKind.RelativeOrAbsolute));
                iv.UnCheckedImage = new BitmapImage(new Uri("/DanteBox;component/Resource/afc_unchecked.png", UriKind.RelativeOrAbsolute));
                iv.UnEnabledImage = new BitmapImage(new Uri("/DanteBox;component/Resource/unenable.png", UriKind.RelativeOrAbsolute));
                groupAns.Children.Add(iv);
                ansOutCheckBox.Add(iv);
                Grid.SetColumn(iv, 1);
                Grid.SetRow(iv, i + 3);
            }
        }
    }
}
