/*
 * Starts the app through the launcher and checks how the Android side turns AutofillEffect tags
 * into autofill settings on each native EditText, and how the Log in button commits autofill, at
 * API 26 and at API 23. Each test sets Build.VERSION.SdkInt before Start so the activity and
 * renderers see the chosen level.
 */
using Android.OS;
using Android.Views;
using Android.Views.Autofill;
using Android.Widget;
using DocScanner.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static BRASAVEL.Tests.StartTests;

namespace BRASAVEL.Tests
{
    public class AutofillTests
    {
        /// <summary>
        /// Goes from the Entry at that position in the login StackLayout to the EntryRenderer
        /// stored on it by the renderer pass, and returns the native EditText the effect edits.
        /// </summary>
        static EditText Field(int index) => ((EntryRenderer)Platform.GetRenderer((Entry)LoginForm().Children[index])).Control;

        [Fact]
        public void LoginFieldsGetHintsFromApi26()
        {
            Build.VERSION.SdkInt = BuildVersionCodes.O;
            Start();
            var username = Field(0);
            Assert.Equal(ImportantForAutofill.Yes, username.ImportantForAutofill);
            Assert.Equal(new[] { "username" }, username.AutofillHints);
            Assert.Equal(new[] { "password" }, Field(1).AutofillHints);

            var entry = (Entry)LoginForm().Children[0];
            // Removing the effect must undo it: the field goes back to Auto importance and loses
            // its hints.
            entry.Effects.RemoveAt(0);
            Assert.Equal(ImportantForAutofill.Auto, username.ImportantForAutofill);
            Assert.Null(username.AutofillHints);

            // A stale hint is planted first, so the next asserts show that a None effect clears
            // hints instead of leaving them.
            username.SetAutofillHints("stale");
            entry.Effects.Add(new AutofillEffect { Type = AutofillContentType.None });
            Assert.Equal(ImportantForAutofill.Yes, username.ImportantForAutofill);
            Assert.Null(username.AutofillHints);

            // At API 23 a fresh start must leave the fields untouched, since the Android autofill
            // framework arrives with API 26.
            Build.VERSION.SdkInt = BuildVersionCodes.M;
            Start();
            Assert.Equal(ImportantForAutofill.Auto, Field(0).ImportantForAutofill);
            Assert.Null(Field(0).AutofillHints);
        }

        [Theory]
        [InlineData(BuildVersionCodes.O, 1)]
        [InlineData(BuildVersionCodes.M, 0)]
        public void LogInCommitsAutofillFromApi26(BuildVersionCodes sdkInt, int commits)
        {
            Build.VERSION.SdkInt = sdkInt;
            Start();
            // GetSystemService on the shared Application.Context keeps one AutofillManager, so the
            // count is read from the same object the click must reach; counting from its current
            // value keeps the check valid after earlier commits.
            var manager = (AutofillManager)global::Android.App.Application.Context.GetSystemService(Java.Lang.Class.FromType(typeof(AutofillManager)));
            int before = manager.Commits;
            ((IButtonController)LoginForm().Children[2]).SendClicked();
            Assert.Equal(before + commits, manager.Commits);
        }
    }
}
