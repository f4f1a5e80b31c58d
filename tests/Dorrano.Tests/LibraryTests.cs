/*
 * Opens library categories, which search cases, then narrows the Chest results with the advanced
 * search options and a pathology suggestion, and finally opens a case in its viewer.
 */
using Xunit;

namespace Dorrano.Tests
{
    public class LibraryTests : BackendFixture
    {
        [Fact]
        public void A_category_searches_the_cases_by_the_criteria_sent()
        {
            var app = new PhoneSession().WithServer().LogIn("doctor", "doctor123");
            app.Do("tap Library");
            Assert.Contains("Label \"Abdomen\"", app.WaitFor("Brain"));
            // Brain has 11 cases: the 11th comes as the last row of the first page appears.
            app.Do("tap Brain");
            app.WaitFor("Label \"Glioblastoma\"");
            app.Do("back", "tap Library");
            app.Do("tap Chest");
            var results = app.WaitFor("Hamartoma");
            Assert.Contains("Pneumonia", results);

            // Featured narrows the Chest results: Pneumonia stays and Hamartoma drops.
            app.Do("tap Advanced Search", "tap Featured");
            results = app.WaitFor("#result_search_list");
            Assert.Contains("Pneumonia", results);
            Assert.DoesNotContain("Hamartoma", results);

            // Choosing Pediatric hides the age section. The All Body search that follows must then
            // include Hamartoma and Appendicitis but not Pneumonia.
            app.Do("tap Advanced Search", "tap Pediatric");
            Assert.DoesNotContain("#age_stacklayout", app.Screen);
            app.Do("tap All Body");
            results = app.WaitFor("Appendicitis");
            Assert.Contains("Hamartoma", results);
            Assert.DoesNotContain("Pneumonia", results);

            // Typing "Nod" offers the Nodule suggestion, which has to be tapped before Search. The
            // results keep Hamartoma and drop Appendicitis.
            app.Do("tap Advanced Search", "type pathology_textsearch Nod", "tap Nodule", "tap Search");
            results = app.WaitFor("Hamartoma");
            Assert.DoesNotContain("Appendicitis", results);
            app.Do("tap Hamartoma");
            app.WaitFor("Viewer.aspx?viewer=Classify&studyId=104&pid=administrator");
        }
    }
}
