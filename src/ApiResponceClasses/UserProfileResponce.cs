namespace Dorrano.ApiResponceClasses
{
    class UserProfileResponce
    {
        public string message { get; set; }
        public string status { get; set; }
       public userData  data { get; set; }
    }

    /// <summary>
    /// Differs from UserData in the login reply only by case. Both are valid C# type names in this
    /// namespace.
    /// </summary>
    public class userData
    {
        public int userid { get; set; }
        public string username { get; set; }
        public string fristname { get; set; }
        public string lastname { get; set; }
        public string imagepath { get; set; }
        public string email { get; set; }
    }
}
