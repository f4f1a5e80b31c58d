/*
 * Shows one mail folder as a list. The folder number picks both the header text and the backend
 * call that fills the list, and the count is passed to the inbox and sent calls. Tapping a mail
 * sends its id to the backend's state update and then pushes a viewer for it. The new-mail label
 * opens a compose page.
 */
using System;
using Dorrano.ApiResponceClasses;
using Dorrano.Interfaces;
using Dorrano.Pages.NewPagesDesign;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Pages.DetailsPages
{
    /// <summary>
    /// One mail folder (0 Inbox, 1 Sent, 3 Deleted). MessagePageHandler shows only its Content,
    /// so it navigates through the master page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InboxMailPage : ContentPage
    {
        int folder;
        NewMasterDetailsPage master;

        public InboxMailPage(int folder, string count, NewMasterDetailsPage master)
        {
            InitializeComponent();
            this.folder = folder;
            this.master = master;
            // Any folder other than 0 or 1 is titled Deleted; for example, folder 3 with count
            // "12" gives "Deleted (12)".
            count_label.Text = (folder == 0 ? "Inbox" : folder == 1 ? "Sent" : "Deleted") + " (" + count + ")";

            // Inbox and sent take count and "1", while every other folder loads deleted mail with
            // no arguments.
            if (folder == 0)
                mail_list.ItemsSource = GetDataFromBackend.getinboxmails(count, "1");
            else if (folder == 1)
                mail_list.ItemsSource = GetDataFromBackend.getSentmails(count, "1");
            else
                mail_list.ItemsSource = GetDataFromBackend.getDeletedmails();
            mail_list.ItemTapped += Mail_list_ItemTapped;

            var newmail_tap = new TapGestureRecognizer();
            newmail_tap.Tapped += (sender, e) => master.Navigation.PushAsync(new ForwordMailPage(null, 2));
            newmail_label.GestureRecognizers.Add(newmail_tap);
        }

        void Mail_list_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var mail = (InboxMails)e.Item;
            // The state update runs before the viewer is pushed, and nothing here waits on its
            // result.
            GetDataFromBackend.UpdatemessageState(mail.messageID.ToString());
            master.Navigation.PushAsync(new MailViewerPage(folder.ToString(), mail.messageID, folder, this));
        }
    }
}
