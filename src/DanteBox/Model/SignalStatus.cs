/*
 * Signal states that the converters render as black, green or red.
 */
namespace DanteBox.Model
{
    public enum SignalStatus
    {
        NoSignal,
        Strong,
        Warning
    }
}
