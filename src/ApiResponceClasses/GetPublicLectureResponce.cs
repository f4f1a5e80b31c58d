/*
 * Models the public lecture criteria reply: arrays of category and speciality options, plus a
 * separate all value carried as text.
 */
namespace Dorrano.ApiResponceClasses
{
    class GetPublicLectureResponce
    {
        public string message { get; set; }
        public string status { get; set; }
        public PublicSearchcriteria data { get; set; }
    }

    /// <summary>
    /// Both arrays pair an int id with a display name, while all is a single string rather than an
    /// entry in either list.
    /// </summary>
    public class PublicSearchcriteria
    {
        public Lsobjectcategory[] lsObjectCategory { get; set; }
        public Lscontactspeciality[] lsContactSpeciality { get; set; }
        public string all { get; set; }
    }

    public class Lsobjectcategory
    {
        public int CategoryID { get; set; }
        public string CategoryName { get; set; }
    }

    public class Lscontactspeciality
    {
        public int SpecialityID { get; set; }
        public string SpecialityName { get; set; }
    }
}
