/*
 * Models an upload reply whose data payload is a single string.
 */
namespace Dorrano.ApiResponceClasses
{
    class UploadImageResponce
    {

        public string message { get; set; }
        public string status { get; set; }
        public string data { get; set; }
    }
}
