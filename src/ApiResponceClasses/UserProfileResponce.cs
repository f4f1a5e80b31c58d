namespace Dorrano.ApiResponceClasses
{
    class UserProfileResponce
    {
        public string message { get; set; }
        public string status { get; set; }
       public UserProfileData  data { get; set; }
    }

    /// <summary>
    /// The profile reply's user, a lighter form of the login reply's User.
    /// </summary>
    public class UserProfileData
    {
        public int userid { get; set; }
        public string username { get; set; }
        public string fristname { get; set; }
        public string lastname { get; set; }
        public string imagepath { get; set; }
        public string email { get; set; }
    }
}
