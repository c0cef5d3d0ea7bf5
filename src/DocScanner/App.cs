/*
 * Builds a login page of username and password Entry fields tagged with AutofillEffect types, plus
 * a button whose click asks the platform's ICrossAutofillManager to commit the autofill session.
 */
using DocScanner.Utils;
using Xamarin.Forms;

namespace DocScanner
{
    public class App : Application
    {
        public App()
        {
            var username = new Entry { Placeholder = "Username" };
            username.Effects.Add(new AutofillEffect { Type = AutofillContentType.Username });
            var password = new Entry { Placeholder = "Password", IsPassword = true };
            password.Effects.Add(new AutofillEffect { Type = AutofillContentType.Password });
            var logIn = new Button { Text = "Log in" };
            // The manager is resolved on every click rather than at construction, so only its
            // registration by the time of a click matters.
            logIn.Clicked += (sender, e) => DependencyService.Get<ICrossAutofillManager>().Commit();

            MainPage = new ContentPage { Content = new StackLayout { Children = { username, password, logIn } } };
        }
    }
}
