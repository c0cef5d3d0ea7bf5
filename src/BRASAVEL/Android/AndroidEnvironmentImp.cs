/*
 * Reports a real device unless the build fingerprint is missing or contains "vbox" or "generic",
 * or the XAMARIN_TEST_CLOUD environment variable is set.
 */
using System;
using Android.OS;

[assembly: Xamarin.Forms.Dependency(typeof(BRASAVEL.Android.AndroidEnvironmentImp))]

namespace BRASAVEL.Android
{
    public class AndroidEnvironmentImp : DocScanner.Utils.IEnvironment
    {
        public bool IsRunningInRealWorld()
        {
            return Build.Fingerprint != null &&
                    !Build.Fingerprint.Contains("vbox")
                    && !Build.Fingerprint.Contains("generic")
                    && System.Environment.GetEnvironmentVariable("XAMARIN_TEST_CLOUD") == null;
                    
        }
    }
}
