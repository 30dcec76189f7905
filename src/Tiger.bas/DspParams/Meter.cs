using Tiger.bas.NetData;

namespace Tiger.bas.DspParams
{
    /// <summary>
    /// The level meters of 32 channels.
    /// </summary>
    public class Meter : BaseParam
    {
        public NotifyValue<float>[] LevelValue = Values.Array(32, -100f);
        public NotifyValue<bool> ShowValue = new NotifyValue<bool>(true);
    }
}
