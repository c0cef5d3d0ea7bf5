/*
 * Declares the shared autofill contract: a routed effect that names a field's content type for the
 * platform, and a commit call.
 */
using Xamarin.Forms;

namespace DocScanner.Utils
{
    public enum AutofillContentType { None, Username, Password }

    public class AutofillEffect : RoutingEffect
    {
        public AutofillEffect() : base("DocScanner.AutofillEffect") { }

        public AutofillContentType Type { get; set; }
    }

    public interface ICrossAutofillManager
    {
        void Commit();
    }
}
