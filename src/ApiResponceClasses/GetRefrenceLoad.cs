/*
 * Models the reference load reply: three arrays of id and name pairs for categories, specialities
 * and system users.
 */
namespace Dorrano.ApiResponceClasses
{
    class GetRefrenceLoad
    {
        public string message { get; set; }
        public string status { get; set; }
        public RefrenceDataLoad data { get; set; }
    }

    /// <summary>
    /// The member names lsObjectCategory and lsContactSpeciality also appear in
    /// PublicSearchcriteria, but here they use this file's own classes. Entries from the two
    /// replies are therefore different types.
    /// </summary>
    public class RefrenceDataLoad
    {
        public RefrenceCtcategory[] lsObjectCategory { get; set; }
        public RefrenceSpeciality[] lsContactSpeciality { get; set; }
        public RefrenceLssystemuser[] lsSystemUsers { get; set; }
    }

    public class RefrenceCtcategory
    {
        public int CategoryID { get; set; }
        public string CategoryName { get; set; }
    }

    public class RefrenceSpeciality
    {
        public int SpecialityID { get; set; }
        public string SpecialityName { get; set; }
    }

    /// <summary>
    /// Holds only the user's first name, under SystemUserFirstName rather than the FirstName used
    /// by Systemuserlst.
    /// </summary>
    public class RefrenceLssystemuser
    {
        public int SystemUserID { get; set; }
        public string SystemUserFirstName { get; set; }
    }
}
