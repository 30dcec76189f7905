namespace DanteBox.ViewModels
{
    public class InputViewModel
    {
    }
}
