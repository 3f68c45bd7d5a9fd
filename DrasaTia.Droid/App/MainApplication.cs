/*
 * Sets up app-wide notification handling when the Android application process starts. On Android
 * 8.0 or later it registers three notification channels with different importance levels. It then
 * sets the icon for the Firebase push-notification plugin, initializes the plugin and subscribes
 * to its received-notification event. The channel ids are internal so other code in the app can
 * post to these channels.
 */
using Android.App;
using Android.Runtime;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;

namespace DrasaTia.Droid.App
{
    [Application]
    public class MainApplication : global::Android.App.Application
    {
        /// <summary>
        /// Android calls this constructor with the JNI handle when it creates the Java-side
        /// application object.
        /// </summary>
        public MainApplication(System.IntPtr handle, JniHandleOwnership transer) : base(handle, transer)
        {

        }

        /// <summary>
        /// Android stores a channel under its id, and a channel's importance can't be changed later
        /// by registering a channel with the same id again.
        /// </summary>
        internal static readonly string DEVICES_CHANNEL_ID = "devices_channel";
        internal static readonly string NEWS_CHANNEL_ID = "news_channel";
        internal static readonly string UPDATES_CHANNEL_ID = "updates_channel";

        public override void OnCreate()
        {
            base.OnCreate();

            // NotificationChannel exists only from API 26 (Oreo), so older devices skip channel
            // creation.
            if(global::Android.OS.Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.O)
            {
                var devicesChannel = new NotificationChannel(DEVICES_CHANNEL_ID, "Devices", NotificationImportance.Max)
                {
                    Description = "Device notifications appear in this channel"
                };

                var newsChannel = new NotificationChannel(NEWS_CHANNEL_ID, "News", NotificationImportance.Low)
                {
                    Description = "Calvonex news appear in this channel"
                };

                var updatesChannel = new NotificationChannel(UPDATES_CHANNEL_ID, "Updates", NotificationImportance.High)
                {
                    Description = "Software updates appear in this channel"
                };

                devicesChannel.EnableVibration(true);
                newsChannel.EnableVibration(true);
                updatesChannel.EnableVibration(true);

                // This runs on every launch, and registering a channel whose id already exists
                // does not create a duplicate.
                var manager = (NotificationManager) GetSystemService(NotificationService);
                manager.CreateNotificationChannel(devicesChannel);
                manager.CreateNotificationChannel(newsChannel);
                manager.CreateNotificationChannel(updatesChannel);
            }

            FirebasePushNotificationManager.IconResource = Resource.Drawable.top_icon;
            FirebasePushNotificationManager.Initialize(this, true, true, true);
            CrossFirebasePushNotification.Current.OnNotificationReceived += (_, data) => 
            { 
            };
        }
    }
}
