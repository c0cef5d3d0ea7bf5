/*
 * Android side of the Xamarin.Forms effect registered as "DocScanner.AutofillEffect". On attach,
 * for an EditText on Android 8.0 or later, it marks the field as important for autofill and sets a
 * username or password hint from the shared effect's Type. On detach it restores automatic
 * importance and clears the hints.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ResolutionGroupName("DocScanner")]
[assembly: Xamarin.Forms.ExportEffect(typeof(BRASAVEL.Android.AndroidAutofillEffectImp), "AutofillEffect")]

namespace BRASAVEL.Android
{
	public class AndroidAutofillEffectImp : PlatformEffect
	{
		protected override void OnAttached()
		{
			// Takes the first shared AutofillEffect on the element; if there is none, nothing
			// changes.
			var autofillEffect = (DocScanner.Utils.AutofillEffect)Element.Effects.FirstOrDefault(e => e is DocScanner.Utils.AutofillEffect);
			// The autofill APIs exist only from API 26 (O), so older devices skip this step.
			if (autofillEffect != null && Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
				if (this.Control is EditText androidEditText)
                {
					androidEditText.ImportantForAutofill = ImportantForAutofill.Yes;
					switch(autofillEffect.Type)
                    {
						case DocScanner.Utils.AutofillContentType.Username:
							androidEditText.SetAutofillHints("username");
							break;
						case DocScanner.Utils.AutofillContentType.Password:
							androidEditText.SetAutofillHints("password");
							break;
						default:
							// Any other content type clears the hints, so the field has no
							// explicit hint.
							androidEditText.SetAutofillHints((string[])null);
							break;
                    }
                }
            }
		}

		protected override void OnDetached()
		{
			if(Build.VERSION.SdkInt >= BuildVersionCodes.O &&Control is EditText androidEditText)
            {
				androidEditText.ImportantForAutofill = ImportantForAutofill.Auto;
				androidEditText.SetAutofillHints((string[])null);
            }
		}
	}
}
