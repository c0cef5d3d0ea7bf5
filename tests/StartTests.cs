/*
 * Drives the launcher path the other test classes share: Start builds MainActivity and runs its
 * OnCreate, and LoginForm digs the login StackLayout out of the resulting Forms application. The
 * tests check what OnCreate wires up: the Forms layout resources, the loaded app with a renderer
 * on its page, activity results forwarded to NativeMedia only for its request code, permission
 * results forwarded to Xamarin.Essentials, and the fingerprint plugin's activity resolver.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using BRASAVEL.Android;
using DocScanner;
using Plugin.Fingerprint;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Application = Xamarin.Forms.Application;

// The tests share the static device (SdkInt, Fingerprint, environment), so none run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRASAVEL.Tests
{
    public class StartTests
    {
        // What the Android launcher does.
        internal static MainActivity Start()
        {
            var activity = new MainActivity();
            activity.PerformCreate(new Bundle());
            return activity;
        }

        /// <summary>
        /// The casts assume the page App builds, a ContentPage whose content is a StackLayout; any
        /// other page throws InvalidCastException.
        /// </summary>
        internal static StackLayout LoginForm() => (StackLayout)((ContentPage)Application.Current.MainPage).Content;

        [Fact]
        public void StartSetsTheLayoutsAndLoadsTheApp()
        {
            Start();
            Assert.Equal(Resource.Layout.Tabbar, FormsAppCompatActivity.TabLayoutResource);
            Assert.Equal(Resource.Layout.Toolbar, FormsAppCompatActivity.ToolbarResource);
            var app = Assert.IsType<App>(Application.Current);
            Assert.NotNull(Platform.GetRenderer(app.MainPage));
        }

        [Fact]
        public void OnlyNativeMediaResultsReachNativeMedia()
        {
            var activity = Start();
            // One result carries NativeMedia's request code and the next one a different code;
            // only the first may be recorded, so LastResult must still hold the Canceled result.
            activity.DispatchActivityResult(NativeMedia.Platform.RequestCode, Result.Canceled, null);
            activity.DispatchActivityResult(NativeMedia.Platform.RequestCode + 1, Result.Ok, null);
            Assert.Equal((NativeMedia.Platform.RequestCode, Result.Canceled, null), NativeMedia.Platform.LastResult);
        }

        [Fact]
        public void PermissionResultsReachEssentials()
        {
            var grantResults = new[] { Permission.Granted, Permission.Denied };
            Start().OnRequestPermissionsResult(7, new[] { "CAMERA", "USE_BIOMETRIC" }, grantResults);
            Assert.Same(grantResults, Xamarin.Essentials.Platform.GrantResults);
        }

        [Fact]
        public void FingerprintResolvesTheActivityThatEssentialsTracks()
        {
            // The resolver is taken after the first start and called after a second, so it must
            // return the newer activity, read at call time rather than captured when it was
            // registered.
            Start();
            var resolver = CrossFingerprint.CurrentActivityResolver;
            var current = Start();
            Assert.Same(current, resolver());
        }
    }
}
