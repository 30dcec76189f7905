/*
 * Static registry of user controls by name, where the first control added under a name is kept and
 * later ones are ignored.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace Tiger.app.Service
{
    public class ViewCollection
    {
        public static Dictionary<string, UserControl> UserCtrlCol = new Dictionary<string, UserControl>();

        public static void AddUserControl(string name, UserControl usercontrl)
        {
            if (!UserCtrlCol.ContainsKey(name))
            {
                UserCtrlCol.Add(name, usercontrl);
            }
        }
    }
}
