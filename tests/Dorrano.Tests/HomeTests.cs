/*
 * Checks the logged-in home screen against the test backend: the Android status bar colour, the
 * width of the side menu from the custom master-detail renderer, each page the side menu opens,
 * and both answers to the licence dialog across app restarts. Each test builds its own
 * PhoneSession, sends scripted "tap" and "type" steps through Do, and waits with WaitFor for text
 * on the screen dump before asserting.
 */
using System.Reflection;
using Android.Views;
using Dorrano.Droid;
using Dorrano.Pages.NewPagesDesign;
using Xamarin.Forms;
using Xunit;

namespace Dorrano.Tests
{
    public class HomeTests : BackendFixture
    {
        [Fact]
        public void The_side_menu_opens_each_detail_page_and_the_android_parts_run()
        {
            var app = new PhoneSession().WithServer().LogIn("doctor", "doctor123");
            // Both colours are compared by their ToString form, so only the colour value counts.
            Assert.Equal(Android.Graphics.Color.ParseColor("#D3D3D3").ToString(), app.Phone.Activity.Window.StatusBarColor.ToString());
            var master = (NewMasterDetailsPage)((NavigationPage)app.Phone.App.MainPage).CurrentPage;
            var renderer = Assert.IsType<MyMasterDetailPageRenderer>(app.Phone.RendererOf(master));
            // The menu layout is read through reflection on the private _masterLayout field of the
            // library base class. If that field is renamed, GetField returns null and GetValue
            // throws.
            var menu = (ViewGroup)typeof(Xamarin.Forms.Platform.Android.AppCompat.MasterDetailPageRenderer)
                .GetField("_masterLayout", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(renderer);
            Assert.Equal(500, menu.LayoutParameters.Width);

            // Each page is reached by first tapping open_master so the drawer is open. The last
            // tap on home_lyout returns home, which the recent-cases heading confirms.
            app.Do("tap open_master", "tap References");
            app.WaitFor("Brain MRI atlas");
            app.Do("tap open_master", "tap My Profile");
            app.WaitFor("#Entry_email \"dana@example.org\"");
            app.Do("tap open_master", "tap About Us");
            app.WaitFor("#aboutus_webview");
            app.Do("tap open_master", "tap home_lyout");
            app.WaitFor("Recently Added Cases");
        }

        [Fact]
        public void The_licence_is_asked_once_and_a_recent_case_opens_its_viewer()
        {
            var app = new PhoneSession().WithServer();
            // This user has not yet accepted the licence, and remember-me is ticked so the restart
            // below skips the login page.
            app.Do("type usernameEntry newbie", "type PasswordEntry newbie123", "tap rememberme_image", "tap LoginButton");
            app.WaitFor("LisenceDialog");
            app.Do("tap ACCEPT");
            Assert.Contains("Thak you", app.Phone.Toasts);
            app.Do("tap Glioma");
            app.WaitFor("Viewer.aspx?viewer=Classify&studyId=102&pid=administrator");

            // Restart gives a new session. The remembered login lands on the home page, and the
            // absence of the dialog shows that the acceptance was stored.
            app = app.Restart();
            Assert.Contains("Recently Added Cases", app.WaitFor("Glioma"));
            Assert.DoesNotContain("LisenceDialog", app.Screen);
        }

        [Fact]
        public void Cancelling_the_licence_clears_the_login_and_closes_the_app()
        {
            var app = new PhoneSession().WithServer();
            app.Do("type usernameEntry newbie", "type PasswordEntry newbie123", "tap rememberme_image", "tap LoginButton");
            app.WaitFor("LisenceDialog");
            app.Do("tap CANCEL");
            Assert.True(app.Phone.Closed);

            // A new session on the same Home directory reopens the app with its stored state. The
            // login button shows that cancelling removed the remembered login.
            app = new PhoneSession(app.Home);
            Assert.Contains("#LoginButton", app.Screen);
        }
    }
}
