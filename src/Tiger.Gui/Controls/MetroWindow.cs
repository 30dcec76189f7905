using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Tiger.Gui.Controls
{
    /// <summary>
    /// A window with its own flat title bar (Themes/Generic.xaml) and a layer over its content
    /// where the metro dialogs are shown.
    /// </summary>
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty ShowIconOnTitleBarProperty = DependencyProperty.Register(
            nameof(ShowIconOnTitleBar), typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));

        private Grid _overlayBox;

        static MetroWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MetroWindow), new FrameworkPropertyMetadata(typeof(MetroWindow)));
        }

        public MetroWindow()
        {
            CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand,
                (s, e) => SystemCommands.MinimizeWindow(this)));
            CommandBindings.Add(new CommandBinding(SystemCommands.MaximizeWindowCommand,
                (s, e) => WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized));
            CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand,
                (s, e) => SystemCommands.CloseWindow(this)));
        }

        public bool ShowIconOnTitleBar
        {
            get { return (bool)GetValue(ShowIconOnTitleBarProperty); }
            set { SetValue(ShowIconOnTitleBarProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _overlayBox = GetTemplateChild("PART_OverlayBox") as Grid;
        }

        internal void AddOverlay(UIElement overlay)
        {
            ApplyTemplate();
            _overlayBox.Children.Add(overlay);
        }

        internal void RemoveOverlay(UIElement overlay)
        {
            _overlayBox.Children.Remove(overlay);
        }
    }
}
