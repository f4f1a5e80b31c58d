/*
 * Models the login reply: message and status text, plus the signed-in user's account record and a
 * set of server configuration URLs and paths.
 */
namespace Dorrano.ApiResponceClasses
{
    class LoginResponce
    {
        public string message { get; set; }
        public string status { get; set; }
        public UserData data { get; set; }

    }

    public class UserData
    {
        public User user { get; set; }
        public Configuration configuration { get; set; }
    }

    /// <summary>
    /// Holds the account as returned, including a password field and AgreementFlage as an int.
    /// userid and refSpeciality are ints, while status and showstudies stay strings.
    /// </summary>
    public class User
    {
        public int userid { get; set; }
        public string username { get; set; }
        public string fristname { get; set; }
        public string lastname { get; set; }
        public string password { get; set; }
        public string imagepath { get; set; }
        public string status { get; set; }
        public string email { get; set; }
        public string showstudies { get; set; }
        public int refSpeciality { get; set; }
        public int AgreementFlage { get; set; }
    }

    /// <summary>
    /// Every member is a plain string, and nothing here checks these values or joins them together.
    /// </summary>
    public class Configuration
    {
        public string WEB_URL { get; set; }
        public string OUTPUT_PATH { get; set; }
        public string UPLOADED_IMAGES_URL { get; set; }
        public string PROFILE_PHOTOS_URL { get; set; }
        public string REPORT_FILES_URL { get; set; }
        public string AboutURL { get; set; }
        public string TermsConditionsURL { get; set; }
    }

}
