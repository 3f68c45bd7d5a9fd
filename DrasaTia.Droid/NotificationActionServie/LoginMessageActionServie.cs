/*
 * Declares an empty class, with no members, carrying the Android Service attribute.
 */
using Android.App;
using Android.Content;

namespace DrasaTia.Droid.NotificationActionServie
{
    [Service]
    public class LoginMessageActionServie
    {
    }
}
