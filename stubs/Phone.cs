// Stand-in for the Android device and its OS: the state a test may set, the launch of an app as
// Android does it, the activity stack, the system services, and the record of what a screen shows.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;

namespace StandIn
{
	public static class Phone
	{
		public static HashSet<string> Granted { get; } = new HashSet<string>();
		public static int WidthPixels { get; set; } = 1080;
		public static int HeightPixels { get; set; } = 1920;
		public static float Density { get; set; } = 2.625f;
		public static string ExternalStorage { get; set; } = Path.Combine(Path.GetTempPath(), "standin-sdcard");
		public static string Ssid { get; set; } = "<unknown ssid>";
		public static string NetworkOperator { get; set; } = "";

		/// <summary>What a user would have seen, in order.</summary>
		public static List<string> Shown { get; } = new List<string>();
		public static List<Dialog> Dialogs { get; } = new List<Dialog>();
		public static List<Activity> Activities { get; } = new List<Activity>();
		public static Activity Foreground => Activities.LastOrDefault(a => !a.IsFinishing);

		internal static Type ResourceClass;
		internal static string AppFolder;
		internal static PackageManager Packages;
		internal static Resources Resources = new Resources();
		static readonly Dictionary<string, object> services = new Dictionary<string, object>();

		internal static void Show(string what)
		{
			lock (Shown) Shown.Add(what);
		}

		internal static object Service(string name)
		{
			if (!services.TryGetValue(name, out var service))
				services[name] = service = name switch
				{
					Context.NotificationService => new NotificationManager(),
					Context.WifiService => new Android.Net.Wifi.WifiManager(),
					Context.TelephonyService => new Android.Telephony.TelephonyManager(),
					_ => null
				};
			return service;
		}

		/// <summary>
		/// Launches the app as Android does: creates its [Application] class and calls OnCreate, then starts
		/// its [Activity(MainLauncher = true)] with a launcher Intent carrying the extras, and runs the main
		/// thread until the app is idle.
		/// </summary>
		public static Application Launch(Assembly app, IDictionary<string, string> extras = null)
		{
			ResourceClass = app.GetTypes().First(t => t.Name == "Resource" && !t.IsNested);
			AppFolder = Path.GetDirectoryName(app.Location);
			Packages = new PackageManager(Path.Combine(AppFolder, "Properties", "AndroidManifest.xml"));
			// Android makes the app's personal folder when it installs the app.
			Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
			Application application = null;
			MainLooper.Run(() =>
			{
				Type type = app.GetTypes().Single(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
				application = (Application)Activator.CreateInstance(type, IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
				Application.Context = application;
				application.OnCreate();
				var intent = new Intent(application, app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)) { Action = Intent.ActionMain };
				foreach (var extra in extras ?? new Dictionary<string, string>()) intent.PutExtra(extra.Key, extra.Value);
				application.StartActivity(intent);
			});
			return application;
		}

		/// <summary>Starts an activity as its [Activity] attribute asks: a running SingleTask activity gets the
		/// Intent through OnNewIntent, any other is created and runs OnCreate then OnResume; a NoHistory
		/// activity that starts another is finished.</summary>
		internal static void Start(Context from, Intent intent)
		{
			var attribute = intent.Component.GetCustomAttribute<ActivityAttribute>() ?? throw new InvalidOperationException(intent.Component + " is not an activity in the manifest");
			var running = Activities.LastOrDefault(a => a.GetType() == intent.Component && !a.IsFinishing);
			if (attribute.LaunchMode == LaunchMode.SingleTask && running != null)
			{
				Show($"{running.GetType().Name} gets a new intent: {intent}");
				running.NewIntent(intent);
			}
			else
			{
				var activity = (Activity)Activator.CreateInstance(intent.Component, true);
				Activities.Add(activity);
				Show($"{activity.GetType().Name} started: {intent}");
				activity.Open(intent);
			}
			if (from is Activity starter && starter.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true) starter.Finish();
		}
	}

	/// <summary>Android's main thread: runs work and the continuations it posts until none is pending.</summary>
	public sealed class MainLooper : SynchronizationContext
	{
		readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
		int pending;

		public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));
		public override void OperationStarted() => Interlocked.Increment(ref pending);
		public override void OperationCompleted()
		{
			Interlocked.Decrement(ref pending);
			queue.Add(() => { });
		}

		public static void Run(Action work)
		{
			var previous = Current;
			var looper = new MainLooper();
			SetSynchronizationContext(looper);
			try
			{
				looper.queue.Add(work);
				while (looper.queue.TryTake(out var next, looper.pending > 0 ? 30000 : 0)) next();
			}
			finally
			{
				SetSynchronizationContext(previous);
			}
		}
	}
}
