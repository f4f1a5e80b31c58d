/*
 * Takes references through listing, adding with a picked provider, advanced search, opening the
 * attached file, editing and deleting. Opening a reference writes its file under the home
 * Documents folder, named by its title.
 */
using System.IO;
using Xunit;

namespace Dorrano.Tests
{
    public class ReferenceTests : BackendFixture
    {
        [Fact]
        public void References_page_search_add_edit_delete_and_open()
        {
            var paper = PhoneSession.MakeFile("paper.pdf", "a paper");
            var app = new PhoneSession().WithServer().LogIn("doctor", "doctor123");
            app.Do("tap open_master", "tap References");
            // Page 1 holds 10 rows; the rest come as the last row appears.
            Assert.Contains("Brain MRI atlas", app.WaitFor("Case review 10"));

            // Two users have the first name Dana: the provider is the one picked, not a name lookup.
            app.Do("tap add_floatingbuton", "type title_entry Lung atlas", "pick category_picker Books", "pick specialty_picker Chest imaging",
                "pick provider_picker Dana", "tap attach_file_label", $"answer {paper}", "tap Add");
            Assert.Contains("Added Successfully", app.Phone.Toasts);

            // The search combines title text, category, specialty and provider. The search form's
            // category picker id is categroy_picker, unlike the add form's.
            app.Do("tap Advanced Search", "type ref_title_entry atlas", "pick categroy_picker Books", "pick specialty_picker Chest imaging", "pick provider_picker Dana", "tap Search");
            var found = app.WaitFor("Lung atlas");
            Assert.DoesNotContain("Brain MRI atlas", found);

            app.Do("tap Lung atlas", "tap Open");
            // "paper.pdf" on "Lung atlas" is saved as "Lung atlas.pdf".
            var saved = Path.Combine(app.Home, "Documents", "Downloaded_dorrano_file", "Lung atlas.pdf");
            app.WaitFor("#result_search_list");
            Assert.Equal("a paper", File.ReadAllText(saved));

            // reference_button saves the edit, and a fresh search then finds the renamed entry.
            app.Do("tap Lung atlas", "tap Edit", "type title_entry Lung atlas 2", "tap reference_button");
            app.Do("tap Advanced Search", "type ref_title_entry Lung", "tap Search");
            app.WaitFor("Lung atlas 2");
            app.Do("tap Lung atlas 2", "tap Delete");
            app.WaitFor("ALERT: Delete");
            app.Do("answer Ok");
            Assert.Contains("Deleted successfully", app.Phone.Toasts);
        }
    }
}
