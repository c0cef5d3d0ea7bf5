/*
 * Commits the current autofill context through Android's AutofillManager system service, which
 * lets the system offer to save what was entered; before Android 8.0 it does nothing.
 */
using Android.App;
using Android.OS;
using Android.Views.Autofill;

[assembly: Xamarin.Forms.Dependency(typeof(BRASAVEL.Android.AndroidAutofillManagerImp))]

namespace BRASAVEL.Android
{
    public class AndroidAutofillManagerImp : DocScanner.Utils.ICrossAutofillManager
    {
        public void Commit()
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O) {
                var autofillManager = (AutofillManager)Application.Context.GetSystemService(Java.Lang.Class.FromType(typeof(AutofillManager)));
                autofillManager.Commit();
            }
        }
    }
}
