/*
 * View categories that number from zero, except None, which is pinned to 0xff.
 */
namespace Tiger.app.View.SimpleView
{
    public enum EViewType
    {
        In,
        Out,
        NotInAndOut,
        CustType1,
        Mixer,
        MatrixMixer,
        AfcAesAns,
        AmAncDucker,
        None = 0xff
    }
}
