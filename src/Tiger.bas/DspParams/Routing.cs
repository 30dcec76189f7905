using System.Collections.Generic;
using System.Linq;
using Tiger.bas.NetData;

namespace Tiger.bas.DspParams
{
    /// <summary>
    /// The automatic mixer: on/off and, for each channel, whether it takes part.
    /// </summary>
    public class AutoMixer : BaseParam
    {
        public NotifyValue<bool> ByPass = new NotifyValue<bool>(false);
        public List<Channel> ChanList = Enumerable.Range(0, 32).Select(i => new Channel()).ToList();

        public class Channel
        {
            public NotifyValue<bool> AutoMix = new NotifyValue<bool>(false);
        }
    }

    /// <summary>
    /// A router: the source that each of its outputs takes.
    /// </summary>
    public class Router : BaseParam
    {
        public NotifyValue<int>[] RouterOuterArray;

        public Router(int outputs)
        {
            RouterOuterArray = Values.Array(outputs, 0);
        }
    }
}
