using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Tiger.bas.Configuration;

namespace DanteBox.Dialogs
{
    /// <summary>
    /// Shows every setting of the config file, one editable row each, and saves them.
    /// </summary>
    public partial class Setting
    {
        private readonly Dictionary<string, TextBox> _boxes = new Dictionary<string, TextBox>();

        public Setting()
        {
            InitializeComponent();
            foreach (var setting in BasicConfig.Settings)
            {
                var box = new TextBox { Text = setting.Value, Width = 200 };
                _boxes.Add(setting.Key, box);
                settingPanel.Children.Add(new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Margin = new Thickness(0, 2, 0, 2),
                    Children = { new TextBlock { Text = setting.Key, Width = 120 }, box }
                });
            }
        }

        /// <summary>
        /// A value that the program cannot read is reported and the dialog stays open.
        /// </summary>
        protected override bool OnAffirmative()
        {
            try
            {
                BasicConfig.Save(_boxes.ToDictionary(box => box.Key, box => box.Value.Text.Trim()));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "设置");
                return false;
            }
            return true;
        }
    }
}
