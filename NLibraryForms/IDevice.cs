/*
 * Declares the device's class, OS version and screen size.
 */
namespace NLibraryForms
{
	public interface IDevice
	{
		EDeviceType DeviceType { get; }
		int Version { get; }
		int DeviceWidth { get; }
		int DeviceHeight { get; }
	}
}
