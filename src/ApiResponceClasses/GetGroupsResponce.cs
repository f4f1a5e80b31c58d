/*
 * Carries a message, a status and an array of groups, each pairing a string ID with a user string.
 */
namespace Dorrano.ApiResponceClasses
{
    class GetGroupsResponce
    {
        public string message { get; set; }
        public string status { get; set; }
        public Groups[] data { get; set; }
    }
    public class Groups
    {
        public string ID { get; set; }
        public string User { get; set; }
    }
}
