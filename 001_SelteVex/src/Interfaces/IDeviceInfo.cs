/*
 * Contract for reading the device's phone number as a string.
 */
namespace SelteVex.Interfaces
{
    public interface IDeviceInfo
    {
        string GetPhoneNumber();
    }
}
