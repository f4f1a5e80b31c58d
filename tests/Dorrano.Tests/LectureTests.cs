/*
 * Runs a user's own lectures through add, open, edit and delete, then searches public lectures by
 * author and by category. Files are attached by answering the file prompt with a path made by
 * MakeFile. Opening a lecture writes its file under the home Documents folder, and the test reads
 * that file back to check its content.
 */
using System.IO;
using Xunit;

namespace Dorrano.Tests
{
    public class LectureTests : BackendFixture
    {
        [Fact]
        public void My_lectures_are_added_opened_edited_and_deleted_and_public_ones_searched()
        {
            // MakeFile writes a file with this name and content, and its path becomes the answer
            // to the attach prompt.
            var slides = PhoneSession.MakeFile("slides.ppt", "lecture slides");
            var app = new PhoneSession().WithServer().LogIn("doctor", "doctor123");
            app.Do("tap Lectures");
            app.WaitFor("Chest X-ray basics");

            app.Do("tap add_lecture", "type title_entry Lung nodules", "pick public_picker Yes", "pick category_picker Articles",
                "pick specialty_picker Chest imaging", "type notes_entry For residents", "tap attach_file_label", $"answer {slides}", "tap Add");
            Assert.Contains("Added successfully", app.Phone.Toasts);
            app.WaitFor("Lung nodules");
            app.Do("tap Lung nodules", "tap Open");
            // The saved copy takes the lecture title plus the attachment's extension: "slides.ppt"
            // on "Lung nodules" gives "Lung nodules.ppt".
            var saved = Path.Combine(app.Home, "Documents", "Downloaded_dorrano_file", "Lung nodules.ppt");
            // The file is read only after the list is back on screen, so the open step has
            // finished by then.
            app.WaitFor("#lecture_list");
            Assert.Equal("lecture slides", File.ReadAllText(saved));

            app.Do("tap Lung nodules", "tap Edit");
            var dialog = app.WaitFor("Update Lecture");
            // The edit dialog is expected to be filled with the stored notes and category, not
            // only the title.
            Assert.Contains("#notes_entry \"For residents\"", dialog);
            Assert.Contains("#category_picker \"Articles\"", dialog);
            app.Do("type title_entry Lung nodules 2", "tap EDIT");
            app.WaitFor("Lung nodules 2");
            app.Do("tap Lung nodules 2", "tap Delete");
            app.WaitFor("ALERT: Delete Lecture");
            app.Do("answer Ok");
            Assert.DoesNotContain("Lung nodules 2", app.WaitFor("Chest X-ray basics"));

            app.Do("tap Public Lectures");
            app.WaitFor("Brain tumours");
            // The author filter must return the public match only, keeping out the other user's
            // lecture and the private one.
            app.Do("tap Advanced Search", "type Author_entry nour", "tap Search");
            var found = app.WaitFor("Brain tumours");
            Assert.DoesNotContain("Chest X-ray basics", found);
            Assert.DoesNotContain("Private notes", found);
            // Typing an empty author clears that filter, so the Books category alone decides the
            // results.
            app.Do("tap Advanced Search", "type Author_entry ", "pick picker_lsobjectcategories Books", "tap Search");
            Assert.DoesNotContain("Brain tumours", app.WaitFor("Chest X-ray basics"));

            // A lecture added after the list was empty is listed at once.
            app.Do("tap mylec_text", "tap Chest X-ray basics", "tap Delete", "answer Ok");
            app.WaitFor("No result found");
            // The public picker is left untouched here, so adding must succeed with its default.
            app.Do("tap add_lecture", "type title_entry Elbow ultrasound", "pick category_picker Articles",
                "pick specialty_picker Chest imaging", "tap attach_file_label", $"answer {slides}", "tap Add");
            Assert.DoesNotContain("No result found", app.WaitFor("Label \"Elbow ultrasound\""));
        }
    }
}
