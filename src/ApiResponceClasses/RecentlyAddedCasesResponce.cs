/*
 * Models a recently added cases reply: an array of cases, each an object id with diagnosis, system
 * and pathology text.
 */
namespace Dorrano.ApiResponceClasses
{
    class RecentlyAddedCasesResponce
    {
        public string message { get; set; }
        public string status { get; set; }
        public Allcases[] data { get; set; }

    }

    public class Allcases
    {
        public int objectID { get; set; }
        public string Diagnosis { get; set; }
        public string System { get; set; }
        public string Pathology { get; set; }
    }

}
