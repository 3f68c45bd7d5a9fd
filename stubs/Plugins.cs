// Stand-ins for the Android parts of the outside libraries that the app head sets up: each records
// its set-up in StandIn.Phone.Shown. The push and popup stand-ins also keep what they were handed.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Plugin.FirebasePushNotification.Abstractions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using StandIn;

namespace Xamarin.Essentials
{
	public static class Platform
	{
		public static void Init(Activity activity, Bundle bundle) => Phone.Show("Xamarin.Essentials initialised");
	}
}

namespace Plugin.FirebasePushNotification.Abstractions
{
	public class FirebasePushNotificationDataEventArgs : EventArgs
	{
		public FirebasePushNotificationDataEventArgs(IDictionary<string, object> data) { Data = data; }
		public IDictionary<string, object> Data { get; }
	}

	public delegate void FirebasePushNotificationDataEventHandler(object source, FirebasePushNotificationDataEventArgs e);

	public interface IFirebasePushNotification
	{
		event FirebasePushNotificationDataEventHandler OnNotificationReceived;
	}
}

namespace Plugin.FirebasePushNotification
{
	public static class CrossFirebasePushNotification
	{
		public static IFirebasePushNotification Current { get; } = new PushNotification();

		sealed class PushNotification : IFirebasePushNotification
		{
			/// <summary>
			/// Handlers are dropped, so this stub never raises the event; the plugin raises it when
			/// a notification arrives.
			/// </summary>
			public event FirebasePushNotificationDataEventHandler OnNotificationReceived { add { } remove { } }
		}
	}

	public static class FirebasePushNotificationManager
	{
		public static int IconResource { get; set; }

		/// <summary>
		/// The token, channel and registration flags are ignored here; the plugin uses them to
		/// reset the token and create the default notification channel.
		/// </summary>
		public static void Initialize(Context context, bool resetToken, bool createDefaultNotificationChannel = true, bool autoRegistration = true) =>
			Phone.Show("push initialised, icon " + context.Resources.GetResourceEntryName(IconResource));

		/// <summary>
		/// Only records the call; the plugin reads push data from the intent's extras and raises
		/// its events.
		/// </summary>
		public static void ProcessIntent(Activity activity, Intent intent, bool enableDelayedResponse = true) =>
			Phone.Show($"push handed {activity.GetType().Name}'s intent: {intent}");
	}
}

namespace Rg.Plugins.Popup
{
	public static class Popup
	{
		public static void Init(Context context, Bundle bundle) => Phone.Show("Rg.Plugins.Popup initialised");

		/// <summary>True when a popup is open, which it then closes; otherwise runs the default Back handler.</summary>
		public static bool SendBackPressed(Action backPressedHandler = null)
		{
			if (PopupNavigation.Instance.PopupStack.Count > 0)
			{
				PopupNavigation.Instance.PopAsync();
				return true;
			}
			backPressedHandler?.Invoke();
			return false;
		}
	}
}

namespace Rg.Plugins.Popup.Pages
{
	public class PopupPage : Xamarin.Forms.ContentPage { }
}

namespace Rg.Plugins.Popup.Services
{
	public interface IPopupNavigation
	{
		IReadOnlyList<PopupPage> PopupStack { get; }
		Task PushAsync(PopupPage page, bool animate = true);
		Task PopAsync(bool animate = true);
	}

	public static class PopupNavigation
	{
		public static IPopupNavigation Instance { get; } = new Navigation();

		sealed class Navigation : IPopupNavigation
		{
			readonly List<PopupPage> stack = new List<PopupPage>();
			public IReadOnlyList<PopupPage> PopupStack => stack.AsReadOnly();

			public Task PushAsync(PopupPage page, bool animate = true)
			{
				stack.Add(page);
				Phone.Show($"popup shown: \"{page.Title}\"");
				return Task.CompletedTask;
			}

			public Task PopAsync(bool animate = true)
			{
				if (stack.Count == 0) throw new IndexOutOfRangeException("No Page in PopupStack");
				Phone.Show($"popup closed: \"{stack[^1].Title}\"");
				stack.RemoveAt(stack.Count - 1);
				return Task.CompletedTask;
			}
		}
	}
}

namespace FFImageLoading.Forms.Platform
{
	public static class CachedImageRenderer
	{
		public static void Init(bool? enableFastRenderer) => Phone.Show("FFImageLoading initialised");
	}
}

namespace Lottie.Forms.Droid
{
	public static class AnimationViewRenderer
	{
		public static void Init() => Phone.Show("Lottie initialised");
	}
}

namespace Xamarin.Forms.PancakeView.Droid
{
	public static class PancakeViewRenderer
	{
		public static void Init() => Phone.Show("PancakeView initialised");
	}
}

namespace ContextMenu.Droid
{
	public static class ContextMenuViewRenderer
	{
		public static void Preserve() => Phone.Show("ContextMenu preserved");
	}
}

namespace DLToolkit.Forms.Controls
{
	public static class FlowListView
	{
		public static void Init() => Phone.Show("FlowListView initialised");
	}
}
