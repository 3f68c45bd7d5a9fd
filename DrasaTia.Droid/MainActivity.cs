/*
 * Hosts the Xamarin.Forms app as its Android activity. OnCreate sets the toolbar and tab layouts,
 * initializes Essentials, Forms and the third-party renderers, requests storage permission, sets
 * the database folder and loads the shared App. Push-notification intents go to the Firebase
 * plugin both at launch and when the single-task activity is reused. Back presses go to the popup
 * plugin first.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Content;

using Plugin.FirebasePushNotification;
using FFImageLoading.Forms.Platform;
using Xamarin.Forms.PancakeView.Droid;
using System;

namespace DrasaTia.Droid
{
    /// <summary>
    /// SingleTask makes a relaunch deliver its intent to OnNewIntent on the existing instance, and
    /// the listed configuration changes do not recreate the activity.
    /// </summary>
    [Activity(Label = "Calvonex Pro", Theme = "@style/CalvonexTheme",
    LaunchMode = LaunchMode.SingleTask,
    ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation,
         ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        const int RequestStorageId = 0;
        readonly string[] PermissionsGroupStorage =
                            {
                              Android.Manifest.Permission.ReadExternalStorage,
                               Android.Manifest.Permission.WriteExternalStorage
                            };
        protected override void OnCreate(Bundle bundle)
        {
            // These layouts must be set before base.OnCreate, which uses them to build the toolbar
            // and tabs.
            ToolbarResource = Resource.Layout.toolbar;
            TabLayoutResource = Resource.Layout.tabs;
            base.OnCreate(bundle);

            Xamarin.Essentials.Platform.Init(this, bundle);
            Xamarin.Forms.Forms.SetFlags("CollectionView_Experimental");
            Xamarin.Forms.Forms.Init(this, bundle);
             
            Xamarin.Forms.FormsMaterial.Init(this, bundle);
            GetPermissions();
            ContextMenu.Droid.ContextMenuViewRenderer.Preserve();
            DLToolkit.Forms.Controls.FlowListView.Init();
            Rg.Plugins.Popup.Popup.Init(this, bundle);
            CachedImageRenderer.Init(true);
            Lottie.Forms.Droid.AnimationViewRenderer.Init();

            NLibraryForms.Android.Plugins.NProgressView.Init(this);
            NLibraryForms.Android.NPlugins.Init();
            // This is set before LoadApplication so the database folder is in place before the
            // shared App is constructed.
            Database.Root = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            LoadApplication(new DrasaTia.App(null));
            PancakeViewRenderer.Init();
            FirebasePushNotificationManager.ProcessIntent(this, Intent, true);
        }
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            FirebasePushNotificationManager.ProcessIntent(this, intent, true);
        }
        public override void OnBackPressed()
        {
            // SendBackPressed closes the open popup, or runs the default Back handling when no
            // popup is open.
            Rg.Plugins.Popup.Popup.SendBackPressed(base.OnBackPressed);
        }
        #region Get Permissions


        private void GetPermissions()
        {
            // Runtime permission requests exist only from API 23 (M) onward. Below that, manifest
            // permissions are granted at install. Only the read permission is checked, but both
            // storage permissions are requested together.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                if (CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) != Permission.Granted)
                {
                    RequestPermissions(PermissionsGroupStorage, RequestStorageId);
                }
               
            }

        }
        #endregion
    }
}
