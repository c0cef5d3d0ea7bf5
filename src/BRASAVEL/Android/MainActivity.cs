/*
 * Single launcher activity that hosts the Xamarin.Forms app. OnCreate sets the tab bar and toolbar
 * layouts and initialises NativeMedia, Xamarin.Essentials and Forms. It then points the
 * fingerprint plugin at the current activity and loads the shared App. Activity results go first
 * to NativeMedia and permission results to Xamarin.Essentials, each before the base handler runs.
 * Screen size and orientation changes don't restart the activity, and the window resizes for the
 * soft keyboard.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

using DocScanner;
using Plugin.Fingerprint;
using BRASAVEL.Android;
using NativeMedia;
using Android.Runtime;

namespace BRASAVEL.Android
{
    [Activity(Label = "BRASAVEL", Icon = "@mipmap/icon", Theme = "@style/MainTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, WindowSoftInputMode = global::Android.Views.SoftInput.AdjustResize)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Layout resources for the Forms tab bar and toolbar, assigned before the base call
            // and before the app loads.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);
            NativeMedia.Platform.Init(this, savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            // The resolver is called on each use, so fingerprint prompts attach to whichever
            // activity Essentials tracks as current.
            CrossFingerprint.SetCurrentActivityResolver(() => Xamarin.Essentials.Platform.CurrentActivity);

            LoadApplication(new App());
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, global::Android.Content.Intent data)
        {
            // Only results that NativeMedia recognises are passed to it; every result still
            // reaches the base handler.
            if (NativeMedia.Platform.CheckCanProcessResult(requestCode, resultCode, data))
            {
                NativeMedia.Platform.OnActivityResult(requestCode, resultCode, data);
            }

            base.OnActivityResult(requestCode, resultCode, data);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
