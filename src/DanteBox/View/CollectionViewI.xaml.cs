/*
 * Builds a row of channel strips inside gridChan and rebuilds that row whenever the device
 * topology is analysed or reloaded. The constructor sizes the control and fills the grid once. It
 * then subscribes both DevManager.TopoAnalysised and ParamResetService.LoadTopoed to one handler,
 * so each later topology event clears and refills the children from ViewDataService. With
 * GlobalConfig.IsHaveDsp set, the row has eight InputViewI strips bound to input view data 0–7.
 * Otherwise it has four InputViewI strips for inputs 0–3, followed by four OutputViewI strips for
 * output view data 4–7.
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
    /// CollectionViewI.xaml 的交互逻辑
    /// </summary>
    public partial class CollectionViewI : UserControl
    {
        private List<InputViewModel> _chanelInfo = new List<InputViewModel>();
        /// <summary>
        /// Sets the strip count for the first loop of each branch only; the second loops hard-code
        /// 4.
        /// </summary>
        private readonly int _inNum = 4;
        /// <summary>
        /// Holds the input strips made by the latest LoadChan; output strips are never added here.
        /// </summary>
        private readonly List<InputViewI> _inputViews = new List<InputViewI>();
        public CollectionViewI()
        {
            InitializeComponent();
            // In the designer the method returns before sizing, loading view data or subscribing
            // to the static events.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            // The first fill happens here, so the grid is populated even before any topology event
            // arrives.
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
        /// <summary>
        /// Both subscribed events share this handler; it ignores the event arguments and always
        /// rebuilds the whole row.
        /// </summary>
        private void DevManager_TopoDownLoaded(object sender, NetEventArgs e)
        {
            LoadChan();
        }

        private void LoadChan()
        {
            // Puts the grid back at the left edge of its Canvas on every rebuild.
            gridChan.SetValue(Canvas.LeftProperty, 0.0);
            // Clearing the grid and the list together keeps them in step; without this, each
            // topology event would append another full set of strips.
            gridChan.Children.Clear();
            _inputViews.Clear();
            if (GlobalConfig.IsHaveDsp)
            {
                for (var i = 0; i < _inNum; i++)
                {
                    var inputView = new InputViewI
                    {
                        Width = 77,
                        Height =503,
                        InpViewData=(InputViewData)ViewDataService.GetViewData(typeof(InputViewData), i),
                    };
                    _inputViews.Add(inputView);
                    inputView.Margin = new Thickness(5, 0, 1, 0);
                    gridChan.Children.Add(inputView);
                }

                    // Offsetting by four binds these strips to input view data 4–7; for example, i
                    // = 2 reads index 6.
                    for (var i = 0; i < 4; i++)
                {
                    var inputView = new InputViewI
                    {
                        Width = 77,
                        Height = 503,
                        InpViewData = (InputViewData)ViewDataService.GetViewData(typeof(InputViewData), i+4),
                    };
                    _inputViews.Add(inputView);
                    inputView.Margin = new Thickness(5, 0, 1, 0);
                    gridChan.Children.Add(inputView);
                }
                // Returning here skips the non-DSP layout, so output strips appear only when there
                // is no DSP.
                return;
            }
            for (var i = 0; i < _inNum; i++)
            {
                var inputView = new InputViewI
                {
                    Width = 77,
                    Height = 503,
                    InpViewData = (InputViewData)ViewDataService.GetViewData(typeof(InputViewData), i),
                };
                _inputViews.Add(inputView);
                inputView.Margin = new Thickness(6, 0, 1, 0);
                gridChan.Children.Add(inputView);
            }
            for (var i = 0; i < 4; i++)
            {
                // Output strips take output view data 4–7 through i + 4, and each sits in the grid
                // with the same 6-unit left margin as the inputs.
                var outputView = new OutputViewI
                {
                    OutViewData = (OutputViewData)ViewDataService.GetViewData(typeof(OutputViewData), i+4),
                    Width = 77,
                    Height = 503,
                };
                outputView.Margin = new Thickness(6, 0, 1, 0);
                gridChan.Children.Add(outputView);
            }
        }
    }
}
