/*
 * Connection states that ToMyImageConverter turns into one of three images.
 */
namespace DanteBox.Model
{
    public enum ConnectStatus
    {
        Connect,
        DisConnect,
        CanntConnect
    }
}
