/*
 * Device type, OS version number and screen width and height, each read from the registered
 * IDevice implementation on every access; the class holds no state of its own.
 */
using System;
using Xamarin.Forms;

namespace NLibraryForms
{
	public class NDevice
	{
		public static EDeviceType DeviceType
		{
			get { return DependencyService.Get<IDevice>().DeviceType; }
		}

		public static int Version
		{
			get { return DependencyService.Get<IDevice>().Version; }
		}

		public static int DeviceWidth
		{
			get { return DependencyService.Get<IDevice>().DeviceWidth; }
		}

		public static int DeviceHeight
		{
			get { return DependencyService.Get<IDevice>().DeviceHeight; }
		}
	}
}
