/*
 * Edits the profile: checks the email rule, saves new names and email, then changes the password
 * and picture together. It reloads the page to see the stored values and logs in again to show the
 * old password is refused and the new one works.
 */
using System.IO;
using Xunit;

namespace Dorrano.Tests
{
    public class ProfileTests : BackendFixture
    {
        [Fact]
        public void Profile_changes_names_email_password_and_picture()
        {
            var picture = PhoneSession.MakeFile("me.png", "picture bytes");
            var app = new PhoneSession().WithServer().LogIn("doctor", "doctor123");
            app.Do("tap open_master", "tap My Profile");
            app.WaitFor("#Entry_firstname \"Dana\"");

            // An email with no domain suffix is refused with a toast.
            app.Do("type Entry_email dana@example", "tap SAVE CHANGES");
            Assert.Contains("Please Enter Valid Email", app.Phone.Toasts);
            app.Do("type Entry_firstname Danah", "type Entry_email danah@example.org", "tap SAVE CHANGES");
            // The two success toasts differ in the case of "Update" and both end with a space.
            // List Contains matches whole strings, so these texts must match exactly.
            Assert.Contains("Your Update is Done ", app.Phone.Toasts);

            // The picture comes from the Gallery choice, then the file path answers the picker.
            app.Do("tap switch_password", "type Entry_currentpassword doctor123", "type Entry_newpassword secret456",
                "type Entry_confirmpassword secret456", "tap upload_img", "answer Gallery", $"answer {picture}", "tap SAVE CHANGES");
            Assert.Contains("Your update is done ", app.Phone.Toasts);

            app.Do("tap open_master", "tap home_lyout", "tap open_master", "tap My Profile");
            var profile = app.WaitFor("#Entry_firstname \"Danah\"");
            Assert.Contains("#Entry_email \"danah@example.org\"", profile);
            Assert.Contains("me.png\"", profile);

            app.Do("tap open_master", "tap Logout", "answer Yes", "type usernameEntry doctor", "type PasswordEntry doctor123", "tap LoginButton");
            app.WaitFor("TOAST: Wrong user name or password");
            app.LogIn("doctor", "secret456");
        }
    }
}
