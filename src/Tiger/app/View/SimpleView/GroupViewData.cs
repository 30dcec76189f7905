/*
 * Channel view state for a group block, wrapping one Grouper whose gain and mute are the only
 * values that paste carries across.
 */
using Tiger.bas.DspParams;
using Tiger.bas.NetData;


namespace Tiger.app.View.SimpleView
{
    public class GroupViewData :ChanViewData<GroupViewData>
    {
        public Grouper GrouperParam = new Grouper();

        public override bool CanPaste(IViewData viewData)
        {
            var gViewData = viewData as GroupViewData;
            return gViewData != null && gViewData.GrouperParam != null;
        }

        public override object Clone()
        {
            // Clone deep-copies the Grouper through its own Clone and pastes gain and mute again.
            // It then copies ChanNumber, which Paste never touches.
            var chanViewdata = new GroupViewData { GrouperParam = (Grouper)GrouperParam.Clone() };
            chanViewdata.Paste(this);
            chanViewdata.ChanNumber = ChanNumber;
            return chanViewdata;
        }

        public override void Paste(IViewData viewData)
        {
            var gViewData = viewData as GroupViewData;

            // An argument that is not a GroupViewData is ignored rather than throwing.
            if (gViewData != null)
            {
                GrouperParam.Gain.Value = gViewData.GrouperParam.Gain.Value;
                GrouperParam.Mute.Value = gViewData.GrouperParam.Mute.Value;
            }
        }
    }
}
