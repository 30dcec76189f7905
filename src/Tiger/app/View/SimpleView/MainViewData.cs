/*
 * Plain containers that describe a view. MainViewData holds the input and output counts, a
 * namespace string and an ordered list of FlowViewData entries, each naming a block by keys, type,
 * colour and name.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Tiger.app.View.SimpleView
{
    public class MainViewData
    {
        public List<FlowViewData> FlowViewDatas = new List<FlowViewData>();
        public int InNumber { get; set; }
        public int OutNumber { get; set; }
        public string ViewNameSpace { get; set; }
    }

    public class FlowViewData
    {
        public string Key { get; set; }
        public string ViewDataKey { get; set; }
        public EViewType ViewType { get; set; }
        public Color ViewColor { get; set; }
        public string ViewTextKey { get; set; }

        public string ViewName { get; set; }
    }
}
