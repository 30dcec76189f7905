using System.ComponentModel;

namespace Tiger.bas.NetData
{
    /// <summary>
    /// A parameter value that the controls can show and change without knowing its type.
    /// </summary>
    public interface INotifyValue : INotifyPropertyChanged
    {
        object Value { get; set; }

        /// <summary>
        /// Set while a control changes the value step by step (dragging).
        /// </summary>
        bool IsSetp { get; set; }
    }
}
