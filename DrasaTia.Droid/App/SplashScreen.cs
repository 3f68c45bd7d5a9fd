using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace DrasaTia.Droid.App
{
    /// <summary>
    /// Because NoHistory is set, the splash screen leaves the back stack once MainActivity starts,
    /// so Back doesn't return to it.
    /// </summary>
    [Activity(Label = "Calvonex Pro", MainLauncher = true, Icon = "@mipmap/icon", Theme = "@style/Theme.Splash", NoHistory = true, ConfigurationChanges = ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    class SplashScreen : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.splash_layout);
        }

        /// <summary>
        /// This runs on every resume, so each time the activity comes to the foreground it waits
        /// again and starts MainActivity again.
        /// </summary>
        protected override async void OnResume()
        {
            base.OnResume();
            
            await Task.Delay(1500);

            // Extras are copied only when they exist and aren't empty, so data the launching
            // intent carried reaches MainActivity.
            if(Intent.Extras == null || Intent.Extras.IsEmpty)
            {
                StartActivity(typeof(MainActivity));
            }
            else
            {
                var intent = new Intent(this, typeof(MainActivity));
                intent.PutExtras(Intent.Extras);
                StartActivity(intent);
            }
        }
    }
}
