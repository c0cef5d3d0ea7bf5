// Stand-in for the Android parts of Xamarin.Essentials, NativeMedia, Plugin.Fingerprint and Xamarin.CommunityToolkit.
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity { get; private set; }
        public static Permission[] GrantResults { get; private set; }

        public static void Init(Activity activity, Bundle bundle) => CurrentActivity = activity;

        /// <summary>
        /// Only records the grant results; Xamarin.Essentials itself uses them to complete its
        /// pending permission requests.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) => GrantResults = grantResults;
    }
}

namespace NativeMedia
{
    public static class Platform
    {
        public const int RequestCode = 1201;

        public static (int RequestCode, Result ResultCode, Intent Data)? LastResult { get; private set; }

        public static void Init(Activity activity, Bundle bundle) { }

        public static bool CheckCanProcessResult(int requestCode, Result resultCode, Intent data) => requestCode == RequestCode;

        public static void OnActivityResult(int requestCode, Result resultCode, Intent data) => LastResult = (requestCode, resultCode, data);
    }
}

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        public static Func<Activity> CurrentActivityResolver { get; private set; }

        public static void SetCurrentActivityResolver(Func<Activity> resolver) => CurrentActivityResolver = resolver;
    }
}

namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init() { }
    }
}
