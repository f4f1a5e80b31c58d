/*
 * Drives one logged-in phone session through the bookmark screen from start to end, reading each
 * step's effect from the rendered screen text, the phone's toasts or the viewer address it waits
 * for. Steps build on earlier ones: folders and copies made early are renamed, moved into or
 * deleted later.
 */
using Xunit;

namespace Dorrano.Tests
{
    public class BookmarkTests : BackendFixture
    {
        [Fact]
        public void Folders_open_are_added_renamed_copied_moved_deleted_and_studies_open()
        {
            var app = new PhoneSession().WithServer().LogIn("doctor", "doctor123");
            app.Do("tap Bookmarks");
            Assert.Contains("Label \"Glioma\"", app.WaitFor("Exam"));
            app.Do("tap Teaching");
            app.WaitFor("Label \"Chest\"");
            // A second tap on the same folder collapses it, so its child folder leaves the screen.
            app.Do("tap Teaching");
            Assert.DoesNotContain("Label \"Chest\"", app.Screen);

            app.Do("long Teaching", "tap addfolderbookmark", "type newname_entry Chest", "tap Add");
            Assert.Contains("There is a folder with the same name", app.Phone.Toasts);
            // The rejected name is replaced by typing into the same dialog without reopening it.
            app.Do("type newname_entry Cases", "tap Add", "long Exam", "tap editefolder", "type newname_entry Exams", "tap Update Name");
            app.WaitFor("Label \"Exams\"");
            // Tapping the study being copied cancels the copy and keeps the study listed.
            app.Do("long Glioma", "tap copy", "tap Glioma");
            Assert.Contains("Label \"Glioma\"", app.Screen);
            app.Do("long Glioma", "tap copy", "long Exams", "answer Ok", "tap Exams");
            // Splitting on the label gives one more piece than there are matches, so 2 means the
            // original and the pasted copy both show.
            Assert.Equal(2, app.Screen.Split("Label \"Glioma\"").Length - 1);

            app.Do("tap Teaching", "tap Chest", "long Pneumonia", "tap cut", "long main_booklayout", "answer Ok");
            Assert.Contains("moved successfully", app.Phone.Toasts);
            // The move is done: the next long press on the root adds a folder.
            app.Do("long main_booklayout");
            Assert.Contains("AddFolderDialog", app.Screen);
            app.Do("type newname_entry Drafts", "tap Add");
            app.Do("tap Teaching", "long Cases", "tap deletefolder", "answer Yes");
            Assert.Contains("Delete Successfully", app.Phone.Toasts);
            // Reopening Teaching must still list Chest but no longer Cases.
            app.Do("tap Teaching");
            Assert.DoesNotContain("Label \"Cases\"", app.WaitFor("Label \"Chest\""));

            app.Do("tap Pneumonia");
            // Pneumonia, now moved to the root, opens in the viewer with its own study id.
            app.WaitFor("Viewer.aspx?viewer=Classify&studyId=101&pid=administrator");

            // The pasted copy of a study opens its case, not its bookmark's id.
            app.Do("back", "long Glioma", "tap deletefolder", "answer Yes", "tap Exams", "tap Glioma");
            app.WaitFor("Viewer.aspx?viewer=Classify&studyId=102&pid=administrator");
        }
    }
}
