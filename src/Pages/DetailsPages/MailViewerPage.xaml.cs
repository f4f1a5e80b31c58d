/*
 * Shows one mail, fetched by id in the constructor, with its subject, to and from lines, its
 * attachments as tappable chips, and its body. The body is rendered as HTML on iOS and converted
 * to plain text on other platforms. Forward, reply and delete are tap gestures on layouts wired up
 * in the constructor, and all of them act on the fetched mail and its id. Tapping an attachment
 * downloads it on Android, where only a failed save is reported, and opens its URL in a new web
 * page elsewhere. Delete asks for confirmation, then calls one of two backend deletes chosen by
 * the isdelete flag.
 */
using Dorrano.ApiResponceClasses;
using Dorrano.CustomLayouts;
using Dorrano.Data.SharedPrefrencePackage;
using Dorrano.Interfaces;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Pages.DetailsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MailViewerPage : ContentPage
    {
        InboxMails emaildetails;
        /// <summary>
        /// Resolved once when the page is created and shared by every attachment tap.
        /// </summary>
        IDownloader downloader = DependencyService.Get<IDownloader>();
        InboxMails inboxmail;
        /// <summary>
        /// message_id stays -1 until the constructor sets it. isdelete is copied only when the
        /// argument is 3, so any other value leaves it 0.
        /// </summary>
        int message_id = -1, isdelete = 0;
        InboxMailPage mailPage;
        string locationflag;
        public MailViewerPage(string locationflag,int id,int isdelete = 0,InboxMailPage mailPage = null)
        {
            InitializeComponent();
           this.mailPage = mailPage;
            this.locationflag = locationflag;
            // A value of 3 hides forward and reply here, and later makes delete_click call
            // DeleteDeletedMail.
            if (isdelete ==3) { forword_layout.IsVisible = false;
                reply_layout.IsVisible = false;
                this.isdelete = 3;
            }
            message_id = id;
            var tgrs_forword = new TapGestureRecognizer();
            tgrs_forword.Tapped += forword_click;
            forword_layout.GestureRecognizers.Add(tgrs_forword);

            var tgrs_reply = new TapGestureRecognizer();
            tgrs_reply.Tapped += reply_click;
            reply_layout.GestureRecognizers.Add(tgrs_reply);

            var tgrs_delete = new TapGestureRecognizer();
            tgrs_delete.Tapped += delete_click;
            delete_layout.GestureRecognizers.Add(tgrs_delete);
          

              // Fetched synchronously, and every label, attachment and body below is built from
              // this one result.
              emaildetails = GetDataFromBackend.getMailContent(id);
            
          

            // Same reference, handed to the forward and reply pages.
            inboxmail = emaildetails;
            
                subject_label.Text = emaildetails.subject;
                to_label.Text = emaildetails.to;
                from_label.Text = emaildetails.from;
            // Both fields are comma-separated lists, so "a.pdf,b.png" gives two names.
            string[] attached = emaildetails.btnAttach.Split(',');
            string[] links = emaildetails.filePaths.Split(',');
            // Splitting an empty string yields a single empty element, which is how "no
            // attachments" is detected before both attachment layouts are hidden.
            if (attached.Length == 1 && attached[0].Equals(""))
            {
                delemeter_layout.IsVisible = false;
                attach_layout.IsVisible = false;
            }
            else
            {
               
                // One attachment a link; a name with a comma splits into more names than links, and
                // then each shows its link's file name.
                for (int i = 0; i < links.Length; i++)
                {
                    var im = new Image {
                        Source = "attached"
                    };
                    // When the counts differ, the shown name is the unescaped text after the
                    // link's last '/'. For example, ".../my%20file.pdf" shows as "my file.pdf".
                    var lab = new CustomLabel
                    {
                        Text = attached.Length == links.Length ? attached[i] : Uri.UnescapeDataString(links[i].Substring(links[i].LastIndexOf('/') + 1)),
                        TextColor = Color.FromHex("#1F3954"),
                        FontAttributes = FontAttributes.Italic,
                        FontSize = 15
                    };
                    // Kept on the label so the tap handler can read the URL back from its sender.
                    lab.Attach_url = links[i];
                    var tgrs_attach = new TapGestureRecognizer();
                    tgrs_attach.Tapped += Tgrattachment_label_Tapped;
                    lab.GestureRecognizers.Add(tgrs_attach);
                    var stack = new StackLayout {Orientation = StackOrientation.Horizontal};
                    stack.Children.Add(im);
                    stack.Children.Add(lab);
                    var fram = new Frame
                    {
                        CornerRadius = 15,
                        Padding = 6,
                        BorderColor = Color.LightGray,
                        BackgroundColor = Color.White,
                        HasShadow = false,
                        Content = stack
                    };
                    attachment_label.Children.Add(fram);
                }
                    
                     
            }
            
            // Only iOS gets the raw HTML; other platforms get text from the platform toast
            // service.
            if (Device.RuntimePlatform == "iOS")
            {
                message_view.Html = emaildetails.Body;
            }
            else message_view.Text = (DependencyService.Get<InterfaceToast>().gettextfromhtml(emaildetails.Body));



        }

        private void Tgrattachment_label_Tapped(object sender, EventArgs e)
        { var label = (CustomLabel)sender;
            if (Device.RuntimePlatform == "Android") {
                // Removing before adding keeps exactly one subscription, so repeated taps don't
                // raise the alert several times.
                downloader.OnFileDownloaded -= Downloader_OnFileDownloaded;
                downloader.OnFileDownloaded += Downloader_OnFileDownloaded;
                // The arguments are the attachment URL, the folder name and the mail subject.
                downloader.DownloadFile(label.Attach_url, "Downloaded_dorrano_file", emaildetails.subject);

                   
               
                   

            }
            else

            {
               

                // Off Android, the attachment URL is shown in a web view on a freshly pushed page.
                var image = new WebView
                {
                    Source = label.Attach_url
                   
                };
               
                var imagePage = new ContentPage();

                imagePage.Content = image;
                Navigation.PushAsync(imagePage);
            }
        }

        private void Downloader_OnFileDownloaded(object sender, DownloadEventArgs e)
        {
            // A successful save shows nothing; only a failed one raises an alert.
            if (!e.FileSaved)
            {
                DisplayAlert("internal Storge/Downloaded_dorrano_file", "Error while saving the file", "Close");
            }
            
        }

        void forword_click(object sender, EventArgs args) { 
            

                // The second argument is 0 here and 1 in reply_click, and it is the only
                // difference between the two actions.
                Navigation.PushAsync(new ForwordMailPage(inboxmail, 0));
            
        
        }

        void reply_click(object sender, EventArgs args) {


                Navigation.PushAsync(new ForwordMailPage(inboxmail, 1));
            
            
        }

        async void delete_click(object sender, EventArgs args) {
            // DisplayAlert yields true only when "Ok" is chosen.
            var output = await DisplayAlert("Delete this message", " Are you sure ?", "Ok", "Cancel");
            if (output)
            {
                // The flag set in the constructor picks which backend delete runs.
                if (isdelete == 3)
                {
                    GetDataFromBackend.DeleteDeletedMail(message_id.ToString());
                }
                else
                {
                    // Sends the location flag given to the constructor and the user id kept in
                    // shared preferences. The page stays open after the call.
                    GetDataFromBackend.DeleteMail(locationflag, message_id.ToString(), SharedPrefrenses.GetUserId());
                }
            }
        

        
        }
    }
   

    
}
