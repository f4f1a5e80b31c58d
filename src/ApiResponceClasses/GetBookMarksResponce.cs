/*
 * Shapes a bookmarks reply whose data splits into folders and studies. Both kinds carry a children
 * flag and a string data field. Folders have a numeric id, a text and a type. Studies use a string
 * id plus a numeric ObjectID and descriptive strings such as system, pathology, diagnosis,
 * modality and severity.
 */
namespace Dorrano.ApiResponceClasses
{
    class GetBookMarksResponce
    {
        public string message { get; set; }
        public string status { get; set; }
        public AllBookMarks data { get; set; }
    }

    public class AllBookMarks
    {
        public Folder[] Folders { get; set; }
        public Study[] Studys { get; set; }
    }

    public class Folder
    {
        public int id { get; set; }
        public string text { get; set; }
        public bool children { get; set; }
        public string type { get; set; }
        public string data { get; set; }
    }

    public class Study
    {
        public string id { get; set; }
        public bool children { get; set; }
        public int ObjectID { get; set; }
        public string System { get; set; }
        public string Pathology { get; set; }
        public string Diagnosis { get; set; }
        public string Modality { get; set; }
        public string ApprovalLevel { get; set; }
        public string SeverityName { get; set; }
        public string data { get; set; }
    }

}
