using System.Runtime.InteropServices;

namespace Tiger.bas.Core.Protocal
{
    /// <summary>
    /// The message that the native Dante library hands to its callback.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PoeDevMsg
    {
    }
}
