/*
 * Models a user list reply: message and status text, plus Users entries that hold id, contact name
 * and email, all as strings.
 */
namespace Dorrano.ApiResponceClasses
{
    class GetUsersResponce
    {
        public string message { get; set; }
        public string status { get; set; }
        public Users[] data { get; set; }
    }
    public class Users
    {
        public string UserId { get; set; }
        public string ContactName { get; set; }
        public string Email { get; set; }
    }
}
