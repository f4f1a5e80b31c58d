/*
 * Holds a reply's message and status, with an untyped data payload.
 */
namespace Dorrano.ApiResponceClasses
{
    class AddBookMarkNodeResponce
    {
        public string message { get; set; }
        public string status { get; set; }
        public object data { get; set; }
    }
}
