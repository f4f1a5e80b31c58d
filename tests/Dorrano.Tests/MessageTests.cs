/*
 * Walks mail folders: opening a mail, saving its attachment, replying, forwarding, deleting and
 * the folder counts. It then composes a mail to searched users and a group, with an HTML body and
 * attachments. Saved attachments land under the home Documents folder. Tab labels carry the folder
 * count in parentheses, which the tests wait on.
 */
using System.IO;
using Xunit;

namespace Dorrano.Tests
{
    public class MessageTests : BackendFixture
    {
        [Fact]
        public void Folders_list_their_mails_which_open_download_reply_forward_and_delete()
        {
            var app = new PhoneSession().WithServer().LogIn("doctor", "doctor123");
            app.Do("tap Messages");
            app.WaitFor("Inbox (1)");
            app.Do("tap Chest case");
            var viewer = app.WaitFor("#from_label \"Nour Newbie\"");
            Assert.Contains("#message_view \"Please look at case 101.\"", viewer);
            app.Do("tap report.txt");
            // The saved file takes the mail subject plus the attachment's extension: "report.txt"
            // on "Chest case" gives "Chest case.txt".
            var saved = Path.Combine(app.Home, "Documents", "Downloaded_dorrano_file", "Chest case.txt");
            app.WaitFor("#message_view");
            Assert.Equal("Report of case 101", File.ReadAllText(saved));

            app.Do("tap Reply");
            // The reply subject is the original subject prefixed with "[Re]" and two spaces.
            Assert.Contains("#txtsubject \"[Re]  Chest case\"", app.WaitFor("Reply"));
            app.Do("back", "tap Forward");
            Assert.Contains("#txtbody \"Please look at case 101.\"", app.WaitFor("Forward"));
            // Deleting from the viewer moves the mail to Deleted, which is why that folder then
            // counts 2 and Inbox 0.
            app.Do("back", "tap Delete", "answer Ok");
            Assert.Contains("Deleted successfully", app.Phone.Toasts);

            // Within one visit, each tab shows its folder's current count and all of its mails.
            app.Do("back", "tap Deleted");
            Assert.Contains("Label \"Old news\"", app.WaitFor("Deleted (2)"));
            app.Do("tap Inbox");
            Assert.DoesNotContain("Label \"Chest case\"", app.WaitFor("Inbox (0)"));
            // Old news has an attachment whose name holds a comma: it is shown by its file's name.
            app.Do("tap Deleted", "tap Old news");
            app.WaitFor("CustomLabel \"old-notes.txt\"");
            // Deleting from Deleted drops its count to 1. The count is checked after switching
            // tabs away and back.
            app.Do("tap Delete", "answer Ok", "back", "tap Inbox", "tap Deleted");
            app.WaitFor("Deleted (1)");
        }

        [Fact]
        public void A_new_mail_goes_to_the_users_and_groups_typed_with_its_body_and_file()
        {
            var file = PhoneSession.MakeFile("notes.txt", "my notes");
            var sameName = PhoneSession.MakeFile("notes.txt", "other notes");
            var app = new PhoneSession().WithServer().LogIn("doctor", "doctor123");
            // Kareem's id 12 ends in Nour's 2: Nour is still offered, and a tap on a chosen name adds nothing.
            app.Do("tap Messages", "tap New mail", "type search_entry kareem", "tap Dana Kareem", "type search_entry nour", "tap Nour Newbie", "tap Nour Newbie",
                "type search_entry Radio", "tap Radiologists (Group)", "type txtsubject Hello team",
                "tap messag_layout", "answer <p>Hello <b>all</b></p>", "tap attach_file_layout", $"answer {file}", "tap attach_file_layout", $"answer {sameName}", "tap SEND");
            Assert.Contains("The file is already added", app.Phone.Toasts);
            Assert.Contains("Sent successfully", app.Phone.Toasts);

            app.Do("back", "tap Sent");
            Assert.Contains("Label \"Meeting\"", app.WaitFor("Sent (2)"));
            app.Do("tap Inbox");
            app.WaitFor("Inbox (2)");
            app.Do("tap Hello team");
            var viewer = app.WaitFor("#message_view \"Hello all\"");
            // Two users were tapped, so the third name on the recipients line comes from the
            // group.
            Assert.Contains("#to_label \"Dana Kareem, Nour Newbie, Dana Doctor\"", viewer);
            Assert.Contains("CustomLabel \"notes.txt\"", viewer);
            app.Do("back", "tap Sent");
            app.WaitFor("Hello team");

            // A mail with no subject is sent too.
            app.Do("tap New mail", "type search_entry nour", "tap Nour Newbie", "tap SEND");
            // FindAll counts exact toast texts, and the two sends in this session give two.
            Assert.Equal(2, app.Phone.Toasts.FindAll(toast => toast == "Sent successfully").Count);
        }
    }
}
