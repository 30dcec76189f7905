/*
 * Tracks which bound ICurrentView item is current in each named group and keeps at most one
 * current per group. Binding adds items to a group, marks them able to be current and subscribes
 * to their CurrentChanged events. When a bound item reports that it became current, the item is
 * recorded in CurrentView under its group, every other item in that group is set not current, and
 * the static CurrentChanged event is raised. The input and output channel numbers are separate
 * shared state, and each assignment raises InOrOutChannelChange.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tiger.app.Service
{
    public class CurrentIoView
    {
        //大网关切换
        public static event EventHandler InOrOutChannelChange;
        /// <summary>
        /// Raised with a null sender after a group's newly current item has been stored in
        /// CurrentView, and before the group's other items are cleared.
        /// </summary>
        public static event EventHandler CurrentChanged;


        private static int _currentInNumber;
        public static int CurrentInNumber
        {
            get { return _currentInNumber; }
            set { _currentInNumber = value;
                if (InOrOutChannelChange != null)
                {
                    InOrOutChannelChange.Invoke(null, null);
                }
            }
        }

        private static int _currentOutNumber;
        public static int CurrentOutNumber
        {
            get { return _currentOutNumber; }
            set { _currentOutNumber = value;
                if (InOrOutChannelChange != null)
                {
                    InOrOutChannelChange.Invoke(null, null);
                }
            }
        }

        /// <summary>
        /// Maps each group name to its bound items. Handlers find an item's group by searching
        /// these lists, not by a lookup on the item.
        /// </summary>
        private static readonly Dictionary<string, List<ICurrentView>> SelectedGroupDic =
            new Dictionary<string, List<ICurrentView>>();

        /// <summary>
        /// Maps each group name to the last item in that group that became current. UnBinding does
        /// not remove entries, so an unbound item can stay here.
        /// </summary>
        public static Dictionary<string, ICurrentView> CurrentView { get; } = new Dictionary<string, ICurrentView>();

        /// <summary>
        ///     绑定选中状态
        /// </summary>
        /// <param name="groupName">组名</param>
        /// <param name="selecteds">选中项</param>
        public static void Binding(string groupName, params ICurrentView[] selecteds)
        {
            if (!SelectedGroupDic.ContainsKey(groupName))
            {
                SelectedGroupDic.Add(groupName, new List<ICurrentView>());
            }
            // Duplicates are not checked. Binding the same item twice lists it twice and
            // subscribes the handler twice, so each of its changes is handled twice.
            SelectedGroupDic[groupName].AddRange(selecteds);
            foreach (var selected in selecteds)
            {
                selected.CanCurrent = true;
                selected.CurrentChanged += s_CurrentChanged;
            }
        }

        /// <summary>
        ///     释放选中状态
        /// </summary>
        /// <param name="groupName">组名</param>
        public static void UnBinding(string groupName, params ICurrentView[] selecteds)
        {
            // An unknown group name is ignored. A group emptied by removals stays in the
            // dictionary with an empty list.
            if (SelectedGroupDic.ContainsKey(groupName))
            {
                foreach (var selected in selecteds)
                {
                    selected.CurrentChanged -= s_CurrentChanged;
                    SelectedGroupDic[groupName].Remove(selected);
                }
            }
        }

        private static void s_CurrentChanged(object sender, EventArgs e)
        {
            // If the sender is not an ICurrentView, item is null and no group will contain it, so
            // nothing happens.
            SelectedItemCurrentChangedd(sender as ICurrentView);
        }

        private static void SelectedItemCurrentChangedd(ICurrentView item)
        {
            // This takes the first group whose list contains the item. If the item is bound in
            // several groups, only that first group is updated. If no group contains it, Value is
            // null.
            var sgd = SelectedGroupDic.FirstOrDefault(kvp => kvp.Value.Contains(item));
            if (sgd.Value != null)
            {
                // Only a change to current is acted on. This also ends the re-entry that happens
                // when clearing siblings below fires their own CurrentChanged with IsCurrent
                // false.
                if (!item.IsCurrent) return;
                // The new current item is recorded, and listeners are notified, before the
                // siblings are cleared.
                UpdateSelectedItem(sgd.Key, item);
                foreach (var si in sgd.Value)
                {
                    if (si != item)
                        si.IsCurrent = false;
                }
            }
        }

        private static void UpdateSelectedItem(string groupName, ICurrentView item)
        {
            if (CurrentView.ContainsKey(groupName))
            {
                // The item being replaced has IsShowCurrent set to true before the entry is
                // overwritten. If the same item becomes current again, it is both the replaced
                // item and the new one.
                CurrentView[groupName].IsShowCurrent = true;
                CurrentView[groupName] = item;
            }
            else
            {
                CurrentView.Add(groupName, item);
            }
            if (CurrentChanged!=null)
            {
                CurrentChanged.Invoke(null, EventArgs.Empty);
            }
        }
    }
}
