/*
 * Covers login: the checks on empty fields, a wrong password, remember-me across a restart, an
 * address where no server listens, the about URL taken from the login reply, and logout clearing
 * the remembered login.
 */
using Xunit;

namespace Dorrano.Tests
{
    public class LoginTests : BackendFixture
    {
        [Fact]
        public void Login_checks_its_fields_and_remember_me_skips_it_at_the_next_start()
        {
            var app = new PhoneSession().WithServer();
            // With both fields empty, the user name is checked first. The password is checked only
            // after a name is typed, and each check gives its own toast.
            app.Do("tap LoginButton");
            Assert.Contains("Please enter user name", app.Phone.Toasts);
            app.Do("type usernameEntry Doctor", "tap LoginButton");
            Assert.Contains("Please enter password", app.Phone.Toasts);
            app.Do("type PasswordEntry wrong", "tap LoginButton");
            // The wrong-password toast is awaited on screen, not read from Toasts, so the test
            // waits for the server's reply.
            app.WaitFor("TOAST: Wrong user name or password");

            // The capitalised "Doctor" must log in, so the test expects the user name to match
            // without regard to case.
            app.LogIn("Doctor", "doctor123", rememberMe: true);
            app = app.Restart();
            Assert.Contains("Recently Added Cases", app.Screen);
        }

        [Fact]
        public void No_server_listening_alerts_and_opens_the_servers_tab()
        {
            var app = new PhoneSession().WithServer("127.0.0.3");
            app.Do("type usernameEntry doctor", "type PasswordEntry doctor123", "tap LoginButton");
            app.WaitFor("ALERT: Can not login");
            app.Do("answer Ok");
            Assert.Contains("ADD NEW SERVER", app.Screen);
        }

        [Fact]
        public void About_us_shows_the_about_url_of_the_login_reply()
        {
            var app = new PhoneSession().WithServer().LogIn("doctor", "doctor123");
            app.Do("tap open_master", "tap About Us");
            Assert.Contains("WebView #aboutus_webview \"http://127.0.0.2/about.html\"", app.Screen);
        }

        [Fact]
        public void Logout_asks_and_the_next_start_opens_the_login_page()
        {
            var app = new PhoneSession().WithServer().LogIn("doctor", "doctor123", rememberMe: true);
            app.Do("tap open_master", "tap Logout");
            app.WaitFor("ALERT: Log out");
            app.Do("answer Yes");
            Assert.Contains("#LoginButton", app.Screen);

            // Remember-me was set, yet after logout the restart still shows the login page.
            app = app.Restart();
            Assert.Contains("#LoginButton", app.Screen);
        }
    }
}
