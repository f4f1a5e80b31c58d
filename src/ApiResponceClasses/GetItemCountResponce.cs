/*
 * Models a reply holding message and status text, plus a data object whose count arrives as text.
 */
namespace Dorrano.ApiResponceClasses
{
    class GetItemCountResponce
    {
        public string message { get; set; }
        public string status { get; set; }
        public DataItem data { get; set; }
    }
    public class DataItem
    {
        public string count { get; set; }
    }
    
}
