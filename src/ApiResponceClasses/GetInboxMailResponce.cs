/*
 * Describes an inbox listing reply: a message, a status and mail summaries with a numeric id,
 * sender, subject and a string isNew marker.
 */
using System.Linq;

namespace Dorrano.ApiResponceClasses
{
    class GetInboxMailResponce
    {
        public string message { get; set; }
        public string status { get; set; }
        public AllMails[] data { get; set; }
    }
    public class AllMails
    {
        public int messageID { get; set; }
        public string from { get; set; }
        public string subject { get; set; }
        public string isNew { get; set; }
    }
}
