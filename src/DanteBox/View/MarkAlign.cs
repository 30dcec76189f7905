/*
 * Placement options for a mark: none, or one of four sides.
 */
namespace DanteBox.View
{
    using System.Windows;
    using System.Windows.Controls;

    public enum MarkAlign
    {
        None,
        Left,
        Top,
        Right,
        Bottom
    }
}
