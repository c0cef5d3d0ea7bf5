#:project ../src/BRASAVEL/Android/BRASAVEL.Android.csproj
// The Android launcher's part: create the main activity and start it.
var activity = new BRASAVEL.Android.MainActivity();
activity.PerformCreate(new Android.OS.Bundle());
var app = Xamarin.Forms.Application.Current;
System.Console.WriteLine($"{app} shows {app.MainPage}");
