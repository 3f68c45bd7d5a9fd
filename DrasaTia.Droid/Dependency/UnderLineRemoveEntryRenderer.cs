/*
 * Replaces the default Xamarin.Forms Entry renderer on Android for the whole app. It removes the
 * native underline, turns off suggestions and makes hint text black.
 */
using Android.Content.Res;
using Android.Graphics.Drawables;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DrasaTia.Droid.Dependency;

[assembly: ExportRenderer(typeof(Entry), typeof(UnderLineRemoveEntryRenderer))]
namespace DrasaTia.Droid.Dependency
{
    public class UnderLineRemoveEntryRenderer : EntryRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Control is the native EditText and can be null, so the styling is applied only when
            // it exists.
            if (Control != null)
            {
                // A transparent background replaces the default one, which is the one that draws
                // the underline.
                GradientDrawable gd = new GradientDrawable();
                gd.SetColor(Android.Graphics.Color.Transparent);
                Control.SetBackgroundDrawable(gd);
                Control.SetRawInputType(Android.Text.InputTypes.TextFlagNoSuggestions);
                Control.SetHintTextColor(ColorStateList.ValueOf(Android.Graphics.Color.Black));
            }
        }
    }
}
