/*
 * Fills a panel with eight output strips, each bound to an OutputViewData from the view data
 * service. The strip for data 4 to 7 is labelled A1 to A4, and the strip for data 0 to 3, with its
 * Dante part shown, is labelled D1 to D4. The whole set is rebuilt whenever a topology is analysed
 * or loaded.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Tiger.app.Service;
using Tiger.app.View.SimpleView;
using Tiger.bas.Manager;

namespace DanteBox.View
{
    /// <summary>
    /// OutputCollectionView.xaml 的交互逻辑
    /// </summary>
    public partial class OutputCollectionView
    {
        #region Method

        private readonly List<OutputView> _outputViews = new List<OutputView>();

        public OutputCollectionView()
        {
            InitializeComponent();
            InitUi();
            LoadChan();
            RegisterEvent();
        }

        private void InitUi()
        {
            // Fixed sizes: each strip is 503 high, inside a 533 high grid.
            Height = 553;
            gridChan.Height = 533;
        }

        private void RegisterEvent()
        {
            // Both events lead to the same rebuild.
            DevManager.TopoAnalysised += DevManager_TopoDownLoaded;
            ParamResetService.LoadTopoed += DevManager_TopoDownLoaded;
        }

        private void DevManager_TopoDownLoaded(object sender, NetEventArgs e)
        {
            LoadChan();
        }

        private void LoadChan()
        {
            // Resets the grid's horizontal position and empties the grid and list first, so a
            // reload does not add strips on top of the old ones.
            gridChan.SetValue(Canvas.LeftProperty, 0.0);
            gridChan.Children.Clear();
            _outputViews.Clear();

            for (var i = 0; i < 4; i++)
            {
                var outputView = new OutputView
                {
                    OutViewData = (OutputViewData)ViewDataService.GetViewData(typeof(OutputViewData), i + 4),
                    Width = 77,
                    Height = 503
                };
                _outputViews.Add(outputView);
                // Each strip takes 77 plus 6 units of margin, 664 across all eight.
                outputView.Margin = new Thickness(5, 0, 1, 0);
                outputView.SetLableContent("A" + (i + 1));
                gridChan.Children.Add(outputView);
            }

            for (var i = 0; i < 4; i++)
            {
                var outputView = new OutputView
                {
                    OutViewData = (OutputViewData)ViewDataService.GetViewData(typeof(OutputViewData), i),
                    Width = 77,
                    Height = 503
                };
                outputView.SetDante(Visibility.Visible);
                _outputViews.Add(outputView);
                outputView.Margin = new Thickness(5, 0, 1, 0);
                outputView.SetLableContent("D" + (i + 1));
                gridChan.Children.Add(outputView);
            }
        }

        #endregion
    }
}
