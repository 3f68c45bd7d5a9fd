// Stand-in for Mono.Android: the Android classes that the project calls, run on this machine.
// Device state lives in StandIn.Phone; what a screen would show is recorded in Phone.Shown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using StandIn;

namespace Android.Runtime
{
	public enum JniHandleOwnership { DoNotTransfer = 0 }

	public static class ResourceIdManager
	{
		public static void UpdateIdValues() { }
	}
}

namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
		}
	}
}

namespace Android.OS
{
	public enum BuildVersionCodes { M = 23, O = 26, R = 30 }

	public static class Build
	{
		public static class VERSION
		{
			/// <summary>
			/// Here SdkInt is settable and is 30 unless changed. On a device it is the read-only
			/// API level of its system.
			/// </summary>
			public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.R;
		}
	}

	public class Bundle
	{
		internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

		public bool IsEmpty => Values.Count == 0;
		public void PutString(string key, string value) => Values[key] = value;
		public string GetString(string key) => Values.TryGetValue(key, out var value) ? value : null;
	}

	public static class Environment
	{
		public const string DirectoryDownloads = "Download";
		public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Phone.ExternalStorage);
		public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(System.IO.Path.Combine(Phone.ExternalStorage, type));
	}
}

namespace Java.IO
{
	public class File
	{
		public File(string path) { Path = path; }
		public string Path { get; }
		public string AbsolutePath => Path;
	}
}

namespace Android.Content
{
	public class Context
	{
		public const string NotificationService = "notification";
		public const string WifiService = "wifi";
		public const string TelephonyService = "phone";

		public virtual object GetSystemService(string name) => Phone.Service(name);
		public PackageManager PackageManager => Phone.Packages;
		public string PackageName => Phone.Packages.Package;
		public ApplicationInfo ApplicationInfo => new ApplicationInfo { Label = Phone.Packages.Label };
		public Resources Resources => Phone.Resources;
		public void StartActivity(Type type) => StartActivity(new Intent(this, type));
		public virtual void StartActivity(Intent intent) => Phone.Start(this, intent);
		public Permission CheckSelfPermission(string permission) => Phone.Granted.Contains(permission) ? Permission.Granted : Permission.Denied;
	}

	public class Intent
	{
		public const string ActionMain = "android.intent.action.MAIN";

		public Intent(Context packageContext, Type type) { Component = type; }

		public Type Component { get; set; }
		public string Action { get; set; }
		Bundle extras;
		public Bundle Extras => extras == null ? null : Copy(extras);
		public Intent PutExtra(string name, string value) { (extras ??= new Bundle()).PutString(name, value); return this; }
		public Intent PutExtras(Bundle bundle) { foreach (var pair in bundle.Values) PutExtra(pair.Key, pair.Value); return this; }

		static Bundle Copy(Bundle bundle)
		{
			var copy = new Bundle();
			foreach (var pair in bundle.Values) copy.PutString(pair.Key, pair.Value);
			return copy;
		}

		public override string ToString() => extras == null || extras.IsEmpty ? "no extras" : string.Join(", ", extras.Values.Select(p => p.Key + "=" + p.Value));
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) { Which = which; }
		public int Which { get; }
	}

	public class DialogMultiChoiceClickEventArgs : DialogClickEventArgs
	{
		public DialogMultiChoiceClickEventArgs(int which, bool isChecked) : base(which) { IsChecked = isChecked; }
		public bool IsChecked { get; }
	}
}

namespace Android.Content.PM
{
	public enum Permission { Denied = -1, Granted = 0 }
	public enum LaunchMode { Multiple = 0, SingleTask = 2 }
	[Flags] public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }
	public enum ScreenOrientation { Portrait = 1 }

	public class ApplicationInfo
	{
		internal string Label;
		/// <summary>
		/// Returns the manifest's label attribute as written, or null. Android's LoadLabel resolves
		/// a resource reference and falls back to the package name.
		/// </summary>
		public string LoadLabel(PackageManager pm) => Label;
	}

	public class PackageInfo
	{
		public string VersionName { get; internal set; }
		public int VersionCode { get; internal set; }
	}

	/// <summary>Reads the app's shipped Properties/AndroidManifest.xml.</summary>
	public class PackageManager
	{
		readonly System.Xml.Linq.XElement manifest;
		static readonly System.Xml.Linq.XNamespace android = "http://schemas.android.com/apk/res/android";

		internal PackageManager(string path) { manifest = System.Xml.Linq.XElement.Load(path); }

		internal string Package => (string)manifest.Attribute("package");
		internal string Label => (string)manifest.Element("application")?.Attribute(android + "label");

		public PackageInfo GetPackageInfo(string packageName, int flags)
		{
			// Only the app's own package is known here, while Android also finds any other
			// installed package.
			if (packageName != Package) throw new NameNotFoundException(packageName);
			return new PackageInfo { VersionName = (string)manifest.Attribute(android + "versionName"), VersionCode = (int)manifest.Attribute(android + "versionCode") };
		}

		public class NameNotFoundException : Exception
		{
			public NameNotFoundException(string name) : base(name) { }
		}
	}
}

namespace Android.Content.Res
{
	public class ColorStateList
	{
		ColorStateList(int color) { DefaultColor = color; }
		public int DefaultColor { get; }
		public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList(color);
	}

	public class DisplayMetrics
	{
		public int WidthPixels => Phone.WidthPixels;
		public int HeightPixels => Phone.HeightPixels;
		public float Density => Phone.Density;
	}

	/// <summary>Resolves ids through the app's Resource class to the files shipped under Resources/.</summary>
	public class Resources
	{
		// The system's own dimensions, in dp, as Android defines them.
		static readonly string[] systemDimens = { "status_bar_height" };
		/// <summary>
		/// A fixed 24 dp here, while a real device's status bar height depends on its system and
		/// screen.
		/// </summary>
		static readonly float[] systemDimenValues = { 24 };
		const int SystemDimenBase = 0x01050000;

		public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

		/// <summary>Finds the system's own dimensions, the only resources looked up by name here.</summary>
		public int GetIdentifier(string name, string defType, string defPackage)
		{
			// Only names listed in systemDimens are found here and others give 0, while Android
			// looks up any resource by name and package.
			int index = defPackage == "android" && defType == "dimen" ? Array.IndexOf(systemDimens, name) : -1;
			return index < 0 ? 0 : SystemDimenBase + index;
		}

		public int GetDimensionPixelSize(int id)
		{
			int index = id - SystemDimenBase;
			if (index < 0 || index >= systemDimens.Length) throw new NotFoundException(id);
			return (int)(systemDimenValues[index] * DisplayMetrics.Density + 0.5f);
		}

		FieldInfo Find(int id) => Phone.ResourceClass?.GetNestedTypes().SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static))
			.FirstOrDefault(f => f.IsLiteral && f.FieldType == typeof(int) && (int)f.GetRawConstantValue() == id) ?? throw new NotFoundException(id);

		public string GetResourceEntryName(int id) => Find(id).Name;
		public string GetResourceTypeName(int id) => Find(id).DeclaringType.Name.ToLowerInvariant();

		/// <summary>The shipped file of a resource, or null where the id is known but nothing is shipped.</summary>
		internal string File(int id)
		{
			string folder = System.IO.Path.Combine(Phone.AppFolder, "Resources", GetResourceTypeName(id));
			return Directory.Exists(folder) ? Directory.GetFiles(folder, GetResourceEntryName(id) + ".*").FirstOrDefault() : null;
		}

		public class NotFoundException : Exception
		{
			public NotFoundException(int id) : base("Resource ID #0x" + id.ToString("x")) { }
		}
	}
}

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool NoHistory { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
	}

	public class Application : Context
	{
		public Application() { }
		public Application(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

		public static Context Context { get; internal set; }
		public virtual void OnCreate() { }
	}

	public class Activity : Context
	{
		public Intent Intent { get; set; }
		public bool IsFinishing { get; private set; }

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnResume() { }
		protected virtual void OnNewIntent(Intent intent) { }
		public virtual void OnBackPressed() => Finish();

		/// <summary>
		/// Always passes a null saved state and never calls OnStart, which Android runs between
		/// OnCreate and OnResume.
		/// </summary>
		internal void Open(Intent intent) { Intent = intent; OnCreate(null); OnResume(); }
		internal void NewIntent(Intent intent) => OnNewIntent(intent);

		public void SetContentView(int layoutResID)
		{
			if (Resources.File(layoutResID) == null) throw new Resources.NotFoundException(layoutResID);
			// Records the layout's name only. No views are inflated, unlike Android.
			Phone.Show($"{GetType().Name} shows layout {Resources.GetResourceEntryName(layoutResID)}");
		}

		public void Finish()
		{
			IsFinishing = true;
			Phone.Show($"{GetType().Name} finished");
		}

		/// <summary>
		/// Only records the request here. Nothing is granted and no OnRequestPermissionsResult call
		/// follows, as one would on Android.
		/// </summary>
		public void RequestPermissions(string[] permissions, int requestCode) => Phone.Show($"permissions asked ({requestCode}): {string.Join(", ", permissions)}");
	}

	public enum NotificationImportance { Low = 2, High = 4, Max = 5 }

	public class NotificationChannel
	{
		public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }

		public string Id { get; }
		public string Name { get; }
		public NotificationImportance Importance { get; }
		public string Description { get; set; }
		bool vibration;
		public void EnableVibration(bool vibration) => this.vibration = vibration;
		public bool ShouldVibrate() => vibration;
	}

	public class NotificationManager
	{
		readonly List<NotificationChannel> channels = new List<NotificationChannel>();

		public IList<NotificationChannel> NotificationChannels => channels.ToList();

		public void CreateNotificationChannel(NotificationChannel channel)
		{
			if (Build.VERSION.SdkInt < BuildVersionCodes.O) throw new MissingMethodException("NotificationManager.createNotificationChannel needs API 26");
			// A channel with a known id is ignored here, while Android updates that channel's name
			// and description.
			if (channels.Any(c => c.Id == channel.Id)) return;
			channels.Add(channel);
			Phone.Show($"notification channel {channel.Id}: {channel.Name}, {channel.Importance}, vibration {(channel.ShouldVibrate() ? "on" : "off")}, \"{channel.Description}\"");
		}
	}
}
