/*
 * Wraps a single InboxMails record together with the reply's message and status.
 */
namespace Dorrano.ApiResponceClasses
{
    class GetInboxMailsDetailsResponce
    {
        public string message { get; set; }
        public string status { get; set; }
        public InboxMails data { get; set; }
    }
}
