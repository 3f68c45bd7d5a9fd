using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using DrasaTia.Droid;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>The app, launched once as Android launches it, with a notification's extras.</summary>
	public sealed class LaunchedApp
	{
		public static readonly Dictionary<string, string> Extras = new Dictionary<string, string> { ["notification"] = "door_open" };
		public static readonly string Folder = Directory.CreateTempSubdirectory("drasatia-").FullName;

		public LaunchedApp()
		{
			// The personal folder is the home folder; point it and the SD card at a folder of the test's own.
			Environment.SetEnvironmentVariable("HOME", Directory.CreateDirectory(Path.Combine(Folder, "home")).FullName);
			Phone.ExternalStorage = Path.Combine(Folder, "sdcard");
			Phone.Launch(typeof(MainActivity).Assembly, Extras);
		}

		public static MainActivity Main => (MainActivity)Phone.Foreground;

		public static void Start(Type activity) => MainLooper.Run(() => Android.App.Application.Context.StartActivity(new Intent(Android.App.Application.Context, activity)));
	}

	[CollectionDefinition("app")]
	public class AppCollection : ICollectionFixture<LaunchedApp> { }
}
