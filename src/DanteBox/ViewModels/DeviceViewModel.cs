namespace DanteBox.ViewModels
{
    using DanteBox.Model;

    /// <summary>
    /// The data context of one device tile.
    /// </summary>
    public class DeviceViewModel
    {
        public DeviceInfos CurrentDevice { get; } = new DeviceInfos();
    }
}
