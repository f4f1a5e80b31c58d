/*
 * Models a reply holding a message, a status and an array of child entries, each linked to a
 * parent through ParentID and sorted by Ordering.
 */
namespace Dorrano.ApiClasses
{
    class MenuItemsClass
    {
        public string message { get; set; }
        public string status { get; set; }
        public LiblaryChild[] data { get; set; }
    }

    public class LiblaryChild
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public object Path { get; set; }
        public int ParentID { get; set; }
        public int Ordering { get; set; }
        public string ImagePath { get; set; }
        public object HasChild { get; set; }
    }
}
