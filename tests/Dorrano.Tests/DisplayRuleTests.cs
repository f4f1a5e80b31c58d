/*
 * Checks the fields that the reply classes derive for the lists: a mail's sent-or-received mark,
 * its attachment mark and its slashed date, and whether a reference file counts as an image.
 */
using Dorrano.ApiResponceClasses;
using Xunit;

namespace Dorrano.Tests
{
    /// <summary>The rules by which the lists show a reply's rows.</summary>
    public class DisplayRuleTests
    {
        [Fact]
        public void A_mail_shows_to_for_a_sent_copy_its_attachment_mark_and_a_slashed_date()
        {
            var sent = new InboxMails { from = null, AttachFileName = "", senddate = "2026-11-02 09:30" };
            var received = new InboxMails { from = "Nour Newbie", AttachFileName = "a.txt" };

            // A null sender gives T and an empty attachment name gives N, and the dashes in the
            // send date become slashes.
            Assert.Equal(("T", "N", "2026/11/02 09:30"), (sent.isfromorto, sent.isattach, sent.senddatehash));
            Assert.Equal(("F", "Y"), (received.isfromorto, received.isattach));
        }

        [Fact]
        public void A_reference_is_an_image_only_for_png_or_jpg_files()
        {
            Assert.Equal("Y", new referenceSearch { referenceFileName = "http://h/files/x.png" }.is_image);
            Assert.Equal("Y", new referenceSearch { referenceFileName = "http://h/files/x.jpg" }.is_image);
            Assert.Equal("N", new referenceSearch { referenceFileName = "http://h/files/x.pdf" }.is_image);
        }
    }
}
