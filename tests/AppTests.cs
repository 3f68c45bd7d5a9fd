/*
 * Checks the app's Android startup and platform services against the app that the shared "app"
 * collection fixture launched once with the extra notification=door_open. Most assertions read
 * Phone.Shown, an ordered log of lines. Comparing two IndexOf results checks the order of two
 * lines, and Skip over a count taken just before an action picks out only what that action logged.
 * The fixture is shared and tests run one at a time. A test that changes global state, such as the
 * SDK level, granted permissions or the foreground activity, puts it back in a finally block or by
 * starting MainActivity again.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Text;
using DrasaTia;
using DrasaTia.Droid;
using DrasaTia.Droid.App;
using DrasaTia.Droid.Dependency;
using DrasaTia.Interfaces;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using SQLite;
using StandIn;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Application = Xamarin.Forms.Application;

namespace Tests
{
	[Collection("app")]
	public class AppTests
	{
		/// <summary>
		/// Resolves against HOME, which the fixture points at its own temporary folder, so database
		/// and file paths land there.
		/// </summary>
		static string Personal => System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
		/// <summary>
		/// Found by name in MainActivity's assembly; Assembly.GetType yields null if the name does
		/// not match, and the tests that use it then fail.
		/// </summary>
		static Type SplashScreen => typeof(MainActivity).Assembly.GetType("DrasaTia.Droid.App.SplashScreen");

		/// <summary>
		/// Returns the position of the first exact match, or fails naming the missing text instead
		/// of returning -1, so an order check such as 3 &lt; 5 cannot pass with a line absent.
		/// </summary>
		static int IndexOf(string shown) => Phone.Shown.IndexOf(shown) is int i && i >= 0 ? i : throw new Xunit.Sdk.XunitException("not shown: " + shown);

		[Fact]
		public void Launch_MakesTheThreeChannelsAndSetsUpPush()
		{
			var manager = (NotificationManager)Android.App.Application.Context.GetSystemService(Context.NotificationService);
			// Assert.Equal compares sequences, so the manager must list the channels in exactly
			// this order with these importances.
			Assert.Equal(new[] { ("devices_channel", NotificationImportance.Max), ("news_channel", NotificationImportance.Low), ("updates_channel", NotificationImportance.High) },
				manager.NotificationChannels.Select(c => (c.Id, c.Importance)));
			Assert.All(manager.NotificationChannels, c => Assert.True(c.ShouldVibrate() && c.Description.EndsWith("appear in this channel")));
			// The fixture's launch already ran the application's OnCreate, so its push line is in
			// the log.
			Assert.Contains("push initialised, icon top_icon", Phone.Shown);
		}

		[Fact]
		public void BelowApi26_NoChannelIsMadeAndPushIsStillSetUp()
		{
			// M is API 23, below the level where notification channels exist; a fresh
			// MainApplication's OnCreate must then log only the push setup.
			Build.VERSION.SdkInt = BuildVersionCodes.M;
			try
			{
				int before = Phone.Shown.Count;
				new MainApplication(IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer).OnCreate();
				Assert.Equal(new[] { "push initialised, icon top_icon" }, Phone.Shown.Skip(before));
			}
			finally
			{
				// Restores API 30, which Device_TellsApiLevelDisplayAndType expects.
				Build.VERSION.SdkInt = BuildVersionCodes.R;
			}
		}

		[Fact]
		public void Splash_ShowsItsLayoutThenStartsMainActivityWithTheLaunchExtras()
		{
			Assert.True(IndexOf("SplashScreen shows layout splash_layout") < IndexOf("MainActivity started: notification=door_open"));
			Assert.Equal("door_open", Phone.Activities.OfType<MainActivity>().First().Intent.Extras.GetString("notification"));
			// After handing off, the splash activity finishes itself.
			Assert.True(Phone.Activities.First(a => a.GetType() == SplashScreen).IsFinishing);
		}

		[Fact]
		public void SplashWithoutExtras_ReachesTheRunningMainActivityWithAPlainStart()
		{
			var main = LaunchedApp.Main;
			int before = Phone.Shown.Count;
			LaunchedApp.Start(SplashScreen);
			// With MainActivity already running, the splash hands it a new intent instead of
			// creating another instance, and the exact sequence below fixes that order.
			Assert.Same(main, LaunchedApp.Main);
			Assert.Equal(new[] { "SplashScreen started: no extras", "SplashScreen shows layout splash_layout", "MainActivity gets a new intent: no extras",
				"push handed MainActivity's intent: no extras", "SplashScreen finished" }, Phone.Shown.Skip(before));
		}

		[Fact]
		public void MainActivity_SetsUpFormsAndPluginsAsksPermissionsAndLoadsTheApp()
		{
			// The toolbar and tabs are inflated before Forms is initialised.
			Assert.True(IndexOf("MainActivity inflates toolbar, tabs") < IndexOf("Xamarin.Forms initialised, flags: CollectionView_Experimental"));
			foreach (string plugin in new[] { "Xamarin.Essentials", "Xamarin.Forms Material", "Rg.Plugins.Popup", "FFImageLoading", "Lottie", "FlowListView", "PancakeView" })
				Assert.Contains(plugin + " initialised", Phone.Shown);
			Assert.Contains("permissions asked (0): android.permission.READ_EXTERNAL_STORAGE, android.permission.WRITE_EXTERNAL_STORAGE", Phone.Shown);
			Assert.Equal(Personal, Database.Root);
			Assert.IsType<App>(Application.Current);
			// The Forms app must be loaded before push is handed the launch intent carrying the
			// extra.
			Assert.True(IndexOf("Forms app DrasaTia.App loaded, page: ContentPage \"Calvonex Pro\"") < IndexOf("push handed MainActivity's intent: notification=door_open"));
		}

		[Fact]
		public void PermissionsAlreadyGranted_AreNotAsked()
		{
			// Finishing the running MainActivity makes the next Start create a new one, which runs
			// the permission step of its start-up.
			LaunchedApp.Main.Finish();
			// Only the read permission is granted, and that alone is enough for no request to be
			// logged.
			Phone.Granted.Add(Android.Manifest.Permission.ReadExternalStorage);
			try
			{
				int before = Phone.Shown.Count;
				LaunchedApp.Start(typeof(MainActivity));
				Assert.Contains("MainActivity started: no extras", Phone.Shown.Skip(before));
				Assert.DoesNotContain(Phone.Shown.Skip(before), s => s.StartsWith("permissions asked"));
			}
			finally
			{
				// Other tests expect no permission to be granted.
				Phone.Granted.Clear();
			}
		}

		[Fact]
		public void Back_ClosesTheOpenPopupElseFinishesTheActivity()
		{
			var main = LaunchedApp.Main;
			PopupNavigation.Instance.PushAsync(new PopupPage { Title = "menu" });
			PopupNavigation.Instance.PushAsync(new PopupPage { Title = "confirm" });
			main.OnBackPressed();
			// Back pops the topmost popup first, leaving the earlier one.
			Assert.Equal("menu", Assert.Single(PopupNavigation.Instance.PopupStack).Title);
			main.OnBackPressed();
			Assert.Empty(PopupNavigation.Instance.PopupStack);
			// While popups were open, back did not finish the activity.
			Assert.False(main.IsFinishing);

			main.OnBackPressed();
			Assert.True(main.IsFinishing);
			// Starting MainActivity again gives later tests a foreground MainActivity for
			// LaunchedApp.Main.
			LaunchedApp.Start(typeof(MainActivity));
		}

		[Fact]
		public void Audio_PlaysTheBeep()
		{
			var audio = DependencyService.Get<IAudio>();
			Assert.True(audio.PlayMp3File("alarm.mp3"));
			Assert.True(audio.PlayMp3File("alarm.mp3"));
			// Whatever mp3 name is passed, the sound played is beep.wav.
			Assert.Equal("playing beep.wav", Phone.Shown.Last());
			// After two plays only one MediaPlayer is left unreleased.
			Assert.Equal(1, MediaPlayer.Unreleased);
			Assert.True(audio.PlayWavFile("alarm.wav"));
		}

		[Fact]
		public void DownloadFile_IsTheDownloadFolderOfExternalStorage()
		{
			Assert.Equal(Phone.ExternalStorage + "/Download/", DependencyService.Get<IDownloadFile>().DownloadFileLocatoin());
		}

		[Fact]
		public void SQLite_OpensCalvonexDbInThePersonalFolder()
		{
			using (SQLiteConnection writer = DependencyService.Get<ISQLite>().GetConnection())
			{
				Assert.Equal(Path.Combine(Personal, "calvonex.db3"), writer.DatabasePath);
				writer.Execute("CREATE TABLE IF NOT EXISTS Note (Text TEXT)");
				writer.Execute("INSERT INTO Note (Text) VALUES (?)", "door open");
			}
			using (SQLiteConnection reader = DependencyService.Get<ISQLite>().GetConnection())
				Assert.Contains("door open", reader.QueryScalars<string>("SELECT Text FROM Note"));
		}

		[Fact]
		public void Entry_IsDrawnWithoutUnderline()
		{
			var renderer = Platform.CreateRendererWithContext(new Entry(), LaunchedApp.Main);
			var control = Assert.IsType<UnderLineRemoveEntryRenderer>(renderer).Control;
			// Colour 0 is fully transparent, so the background draws no underline.
			Assert.Equal(0, Assert.IsType<GradientDrawable>(control.Background).Color);
			Assert.Equal(InputTypes.TextFlagNoSuggestions, control.InputType);
			Assert.Equal((int)Android.Graphics.Color.Black, control.HintTextColors.DefaultColor);
		}
	}
}
