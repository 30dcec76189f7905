/*
 * Builds the input channel strips shown in gridChan and rebuilds them on every
 * DevManager.TopoAnalysised or ParamResetService.LoadTopoed event. The constructor sets fixed
 * heights, fills the grid once, then subscribes both static events to one handler that calls
 * LoadChan. With DSP the row holds eight InputView strips: inputs 0–3 labelled A1–A4, then inputs
 * 4–7 labelled D1–D4 with phantom hidden and the Dante marker shown. Without DSP it holds only
 * four strips for inputs 0–3, labelled D1–D4 and spaced wider.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DanteBox.ViewModels;
using Tiger.app.Service;
using Tiger.bas.Configuration;
using Tiger.bas.Manager;
using Tiger.app.View.SimpleView;

namespace DanteBox.View
{
    /// <summary>
    /// CollectionView.xaml 的交互逻辑
    /// </summary>
    public partial class CollectionView : UserControl
    {
        private List<InputViewModel> _chanelInfo = new List<InputViewModel>();
        private readonly int _inNum = 4;
        /// <summary>
        /// Rebuilt in parallel with gridChan.Children, so it always lists exactly the strips
        /// currently shown.
        /// </summary>
        private readonly List<InputView> _inputViews = new List<InputView>();
        public CollectionView()
        {
            InitializeComponent();
            // The designer never reaches the view-data lookups or the event subscriptions below.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            InitUi();
            LoadChan();
            RegisterEvent();
        }

        private void InitUi()
        {
            this.Height = 553;
            gridChan.Height = 533;
        }

        private void RegisterEvent()
        {
            DevManager.TopoAnalysised += DevManager_TopoDownLoaded;
            ParamResetService.LoadTopoed += DevManager_TopoDownLoaded;
        }
        private void DevManager_TopoDownLoaded(object sender, NetEventArgs e)
        {
            LoadChan();
        }

        private void LoadChan()
        {
            // Resets the grid's Canvas.Left to 0 before each rebuild.
            gridChan.SetValue(Canvas.LeftProperty, 0.0);
            // Both collections are emptied first, so repeated topology events replace the strips
            // rather than stacking new ones.
            gridChan.Children.Clear();
            _inputViews.Clear();
            if (GlobalConfig.IsHaveDsp)
            {
                for (var i = 0; i < _inNum; i++)
                {
                    var inputView = new InputView
                    {
                        Width = 77,
                        Height =503,
                        InpViewData=(InputViewData)ViewDataService.GetViewData(typeof(InputViewData), i),
                    };
                    _inputViews.Add(inputView);
                    inputView.Margin = new Thickness(5, 0, 1, 0);
                    // Labels are 1-based: i = 0 gives "A1", i = 3 gives "A4".
                    inputView.SetLableContent("A" + (i + 1));
                    gridChan.Children.Add(inputView);
                }

                    for (var i = 0; i < 4; i++)
                {
                    var inputView = new InputView
                    {
                        Width = 77,
                        Height = 503,
                        InpViewData = (InputViewData)ViewDataService.GetViewData(typeof(InputViewData), i+4),
                    };
                    // This second group reads input view data 4–7 but is labelled D1–D4. It also
                    // hides the phantom control and shows the Dante indicator, which the first
                    // group leaves as they are.
                    inputView.SetPhantVisiable(Visibility.Hidden);
                    inputView.SetDante(Visibility.Visible);
                    _inputViews.Add(inputView);
                    inputView.Margin = new Thickness(5, 0, 1, 0);
                    inputView.SetLableContent("D" + (i + 1));
                    gridChan.Children.Add(inputView);
                }
                return;
            }
            // Without DSP the same view-data indices 0–3 are labelled with the D prefix, and no
            // output strips are added.
            for (var i = 0; i < _inNum; i++)
            {
                var inputView = new InputView
                {
                    Width = 77,
                    Height = 503,
                    InpViewData = (InputViewData)ViewDataService.GetViewData(typeof(InputViewData), i),
                };
                _inputViews.Add(inputView);
                // The 70-unit left margin spaces four strips across the grid, where the DSP layout
                // uses 5.
                inputView.Margin = new Thickness(70, 0, 1, 0);
                inputView.SetLableContent("D" + (i + 1));
                gridChan.Children.Add(inputView);
            }
        }
    }
}
