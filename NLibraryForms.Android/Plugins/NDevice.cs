/*
 * Reports the screen size in pixels, the Android API level, and a phone or tablet class worked out
 * from the display metrics.
 */
using System;
using Android.Content.Res;
using Android.OS;
using Xamarin.Forms;
using Application = Android.App.Application;

[assembly: Dependency(typeof(NLibraryForms.Android.Plugins.NDevice))]
namespace NLibraryForms.Android.Plugins
{
	public class NDevice : IDevice
	{
		const int TabletSmallestWidthDp = 600;

		/// <summary>
		/// Read afresh each time. A 1080x2340 screen at density 2.625 has a shorter side of about
		/// 411 dp, so DeviceType says Phone.
		/// </summary>
		static DisplayMetrics Metrics => Application.Context.Resources.DisplayMetrics;

		/// <summary>A tablet where the display's shorter side is at least 600 dp, as Android's sw600dp.</summary>
		public EDeviceType DeviceType => Math.Min(Metrics.WidthPixels, Metrics.HeightPixels) / Metrics.Density >= TabletSmallestWidthDp ? EDeviceType.Tablet : EDeviceType.Phone;

		public int Version => (int)Build.VERSION.SdkInt;

		public int DeviceWidth => Metrics.WidthPixels;

		public int DeviceHeight => Metrics.HeightPixels;
	}
}
