/*
 * Holds inbox mails in an ObservableCollection, which raises notifications when items are added or
 * removed.
 */
using System.Collections.ObjectModel;

namespace Dorrano.ApiResponceClasses
{
     class GetInboxMailsResponce
    {
        public string message { get; set; }
        public string status { get; set; }
         public ObservableCollection<InboxMails> data { get; set; }

    }
}
