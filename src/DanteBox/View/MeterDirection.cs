/*
 * Two-valued direction setting for a meter, with members H and V.
 */
namespace DanteBox.View
{
    using System.Windows;
    using System.Windows.Controls;

    public enum MeterDirection
    {
        H,
        V
    }
}
