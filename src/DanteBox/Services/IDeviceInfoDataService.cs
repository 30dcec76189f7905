/*
 * Supplies a DeviceInfos object to callers through a single method.
 */
namespace DanteBox.Services
{
    using DanteBox.Model;

    public interface IDeviceInfoDataService
    {
        DeviceInfos GetDeviceInfo();
    }
}
