using System;
using System.Collections.Generic;
using System.Linq;
using Dorrano.Data.SharedPrefrencePackage;
using Dorrano.Interfaces;
using Dorrano.Pages.SearchPages;
using TEditor;
using TEditor.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.FilePicker.Abstractions;
using Dorrano.ApiResponceClasses;
using Plugin.FilePicker;

namespace Dorrano.Pages.DetailsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForwordMailPage : ContentPage
    {
        /// <summary>
        /// Starts as an empty array so the loops below run zero times when getItemsData gets a
        /// status other than "1".
        /// </summary>
        private Users[] users = new Users[0];
        private Groups[] groups = new Groups[0];
        /// <summary>
        /// Maps each attached file's display name (the last path segment) to its full path.
        /// Remove_file_tgr_Tapped uses it to find the path behind a chip, and
        /// Attachfile_button_Clicked uses it to reject a second file with the same name.
        /// </summary>
        private Dictionary<string, string> allfiles;
        /// <summary>
        /// Comma-terminated list of attached file paths, such as "a/x.pdf,b/y.png,". It is passed
        /// as it stands to sendMail.
        /// </summary>
        private String pathes = "";
        /// <summary>
        /// Comma-terminated list of recipient entries, each an id plus "/u" for a user or "/g" for
        /// a group, such as "12/u,7/g,". Search leaves out entries already here, sendemail_click
        /// splits the list into users and groups, and Remov_item_Tapped cuts entries out of it.
        /// </summary>
        private String sendtousers = "";
        /// <summary>
        /// isreply selects the mode: 1 is reply, 0 is forward and 2 is new mail. Any other value
        /// gets only the setup shared by all modes.
        /// </summary>
        public ForwordMailPage(InboxMails mail, int isreply = 0)
        {
            InitializeComponent();
            // Called without await, and it runs before the mode setup because the reply branch
            // looks the sender up in users.
            getItemsData();
            if (Device.RuntimePlatform == "Android")
            {
                this.main_toolbar.HeightRequest = 50;
            }
            else
            {
                this.main_toolbar.HeightRequest = 80;
            }
            // The page's own toolbar replaces the navigation bar, and tapping close_message_layout
            // pops the page.
            NavigationPage.SetHasNavigationBar(this, false);
            allfiles = new Dictionary<string, string>();
            TapGestureRecognizer tap_gesture = new TapGestureRecognizer();

            tap_gesture.Tapped += (e, i) =>
            {

                this.Navigation.PopAsync();

            };
            this.close_message_layout.GestureRecognizers.Add(tap_gesture);
            if (isreply == 1)
            {
                //It is for Reply
                SharedPrefrenses.SetusersselectedItems(mail.from);
                this.title_label.Text = "Reply";
                this.subject_label.Text = "Subject :";
                this.txtsubject.Text = "[Re]  "+mail.subject;

                String useridofmail = "";
                // Every user is checked, so the last one whose ContactName equals mail.from gives
                // the id. If no user matches, the id stays empty.
                for (int u = 0; u < users.Length; u++)
                {
                    if (users[u].ContactName.Equals(mail.from))
                    {
                        useridofmail = users[u].UserId;
                    }
                }
                // The entry has the same "id/u," form as one added by Tgr_user_Tapped, so sending
                // and removal treat it the same way.
                sendtousers = sendtousers + useridofmail + "/u,";
                Image close_icon = new Image
                {
                    Margin = new Thickness { Left = 3 },
                    HeightRequest = 14,
                    WidthRequest = 14,
                    Source = "cancelblack.png"
                };

                TapGestureRecognizer click_remov_item = new TapGestureRecognizer();
                click_remov_item.Tapped += Remov_item_Tapped;
                close_icon.GestureRecognizers.Add(click_remov_item);
                // The chip has the same layout as one built in Tgr_user_Tapped, with the hidden id
                // label as Children[0], which is what Remov_item_Tapped reads.
                var label_frame = new Frame
                {
                    BorderColor = Color.LightGray,
                    Padding = 2,
                    CornerRadius = 20,
                    HorizontalOptions = LayoutOptions.Center,
                    HasShadow = false,
                    BackgroundColor = Color.White
                };
                var contuser_label = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness { Left = 5, Right = 5, Top = 5, Bottom = 5 }
                };
                Label username_label = new Label { Text = mail.from };
                Label userid_label = new Label { Text = useridofmail + "/u", IsVisible = false };
                contuser_label.Children.Add(userid_label);
                contuser_label.Children.Add(username_label);
                contuser_label.Children.Add(close_icon);
                label_frame.Content = contuser_label;
                this.selected_search_users.Children.Add(label_frame);
            }
            else if (isreply == 0)
            {
                //It is for Forword
                this.title_label.Text = "Forward ";
                // Forward fills only the subject and body. sendtousers stays empty, so a recipient
                // must be picked before sending.
                this.txtsubject.Text = DependencyService.Get<InterfaceToast>().gettextfromhtml(mail.subject);
                // iOS sets only Html. Other platforms also fill Text from the body, the same
                // pairing the editor tap handler keeps.
                if (Device.RuntimePlatform == "iOS")
                {
                    this.txtbody.Html = mail.Body;
                }
                else
                {
                    this.txtbody.Text = DependencyService.Get<InterfaceToast>().gettextfromhtml(mail.Body);
                    this.txtbody.Html = mail.Body;
                }
            }
            else if (isreply == 2)
            {
                this.title_label.Text = "New Mail";
            }

            // Tapping the message area opens TEditor with the current Html. The result is written
            // back only when it is not empty.
            TapGestureRecognizer message_tgr = new TapGestureRecognizer();
            message_tgr.Tapped += async (e, i) =>
            {

                if (Device.RuntimePlatform == "iOS")
                {
                    // The editor receives "" instead of null.
                    if (this.txtbody.Html == null)
                    {
                        this.txtbody.Html = "";
                    }
                    // The navigation bar is shown only while the editor is open, then hidden
                    // again.
                    NavigationPage.SetHasNavigationBar(this, true);
                    TEditorResponse message = await CrossTEditor.Current.ShowTEditor(this.txtbody.Html, null);
                    NavigationPage.SetHasNavigationBar(this, false);
                    if (!message.HTML.Equals(""))
                    {
                        this.txtbody.Html = message.HTML;
                    }
                }
                else {
                    TEditorResponse message = await CrossTEditor.Current.ShowTEditor(this.txtbody.Html, null);
                    // On non-iOS platforms an empty result keeps the Html but rebuilds Text from
                    // it. Any exception here is swallowed, so the body keeps its previous state.
                    try
                    {
                        if (!message.HTML.Equals(""))
                        {
                            this.txtbody.Text = DependencyService.Get<InterfaceToast>().gettextfromhtml(message.HTML);
                            this.txtbody.Html = message.HTML;
                        }
                        else
                        {
                            this.txtbody.Text = DependencyService.Get<InterfaceToast>().gettextfromhtml(this.txtbody.Html);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            };
            this.messag_layout.GestureRecognizers.Add(message_tgr);
            TapGestureRecognizer click_tgr = new TapGestureRecognizer();
            click_tgr.Tapped += (e, i) =>
            {
                this.Navigation.PushAsync(new LibrarySearchPage("Users", null, null, users, null));
            };
            TapGestureRecognizer click_tgr_group = new TapGestureRecognizer();
            click_tgr_group.Tapped += (e, i) =>
            {
                this.Navigation.PushAsync(new LibrarySearchPage("Groups", null, null, null, groups));
            };
            TapGestureRecognizer attach_tgr = new TapGestureRecognizer();
            attach_tgr.Tapped += Attachfile_button_Clicked;
            this.attach_file_layout.GestureRecognizers.Add(attach_tgr);

        }
        /// <summary>
        /// Lets the user pick a file. A cancelled pick returns null and nothing happens. A new file
        /// is recorded in both pathes and allfiles, then shown as a chip. Exceptions are written to
        /// the console only.
        /// </summary>
        private async void Attachfile_button_Clicked(object sender, EventArgs e)
        {
            try
            {
                FileData filedata = await CrossFilePicker.Current.PickFile(null);
                if (filedata == null)
                    return;
                // The name is split on both '/' and '\\', so "docs\\a.pdf" and "docs/a.pdf" both
                // give "a.pdf".
                string[] path_parts = filedata.FileName.Split(new char[] { '/', '\\' });
                // A path already in the comma-terminated list, or a file of an attached file's
                // name, is not added again.
                if (("," + pathes).Contains("," + filedata.FilePath + ",") || allfiles.ContainsKey(path_parts[path_parts.Length - 1]))
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("The file is already added");
                    return;
                }
                // The trailing comma matches the ",path," test above and the "path," removal in
                // Remove_file_tgr_Tapped.
                pathes = pathes + filedata.FilePath + ",";
                Label file_name = new Label()
                {
                    TextColor = Color.Gray,
                    Text = path_parts[path_parts.Length - 1]
                };
                // Dictionary.Add throws on a duplicate key, and the name check above returns
                // before this point for a name that is already attached.
                allfiles.Add(path_parts[path_parts.Length - 1], filedata.FilePath);
                Image close_icon = new Image
                {
                    Margin = new Thickness { Left = 3 },
                    HeightRequest = 14,
                    WidthRequest = 14,
                    Source = "cancelblack.png"
                };

                TapGestureRecognizer remove_file_tgr = new TapGestureRecognizer();
                remove_file_tgr.Tapped += Remove_file_tgr_Tapped;
                close_icon.GestureRecognizers.Add(remove_file_tgr);
                var contusericon = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness { Left = 5, Right = 5, Top = 5, Bottom = 5 }
                };
                // The name label must be Children[0], because Remove_file_tgr_Tapped reads it as
                // the dictionary key.
                contusericon.Children.Add(file_name);
                contusericon.Children.Add(close_icon);
                var label_frame = new Frame
                {
                    BorderColor = Color.LightGray,
                    Padding = 2,
                    CornerRadius = 20,
                    HorizontalOptions = LayoutOptions.Center,
                    HasShadow = false,
                    BackgroundColor = Color.White
                };
                label_frame.Content = contusericon;
                this.attachedfiles_layout.Children.Add(label_frame);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception choosing file: " + ex.ToString());
            }
        }

        /// <summary>
        /// Works back from the tapped icon to its StackLayout and Frame. The label text is used as
        /// the key to look up the path, then the path with its comma is cut from pathes, the key is
        /// dropped from allfiles and the chip is removed.
        /// </summary>
        private void Remove_file_tgr_Tapped(object sender, EventArgs e)
        {
            Image clicked_icon = (Image)sender;
            var in_layout = clicked_icon.Parent as StackLayout;
            Label filename_label = (Label)in_layout.Children[0];
            // Single throws unless exactly one key matches. Dictionary keys are unique, so this
            // fails only if the label text is missing from allfiles.
            string path = allfiles.Single(s => s.Key.Equals(filename_label.Text.ToString())).Value;
            pathes = pathes.Replace(path + ",", "");
            allfiles.Remove(filename_label.Text);
            Frame file_frame = (Frame)in_layout.Parent;
            this.attachedfiles_layout.Children.Remove(file_frame);
        }
        /// <summary>
        /// Each array is replaced only when its response status is "1". Otherwise it keeps its
        /// previous value, which on first load is empty.
        /// </summary>
        public void getItemsData()
        {
            // users
            GetUsersResponce responce_users = GetDataFromBackend.GetUsers();
            if (responce_users.status.Equals("1"))
            {
                users = responce_users.data;
            }
            //groups
            GetGroupsResponce responce_groups = GetDataFromBackend.GetUserGroups();
            if (responce_groups.status.Equals("1"))
            {
                groups = responce_groups.data;
            }

        }
        /// <summary>
        /// Runs every time the page appears, not just once.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == "iOS")
            {
                this.txtsubject.TextColor = Color.Black;
                this.txtbody.TextColor = Color.Black;
            }
            
        }
        /// <summary>
        /// Sends only when sendtousers has an entry. The body is the editor's Html, or "" when
        /// reading it throws, for example when Html is null.
        /// </summary>
        private async void sendemail_click(object sender, EventArgs e)
        {
            String body;
            try
            {
                body = this.txtbody.Html.ToString();
            }
            catch
            {
                body = "";
            }
            if (sendtousers != null && !sendtousers.Equals(""))
            {
                String users = "";
                String groups = "";
                // For "12/u,7/g," the split gives "12/u", "7/g" and a trailing "". The empty piece
                // is skipped, "12/u" adds "12," to users and "7/g" adds "7," to groups.
                string[] recipients = sendtousers.Split(',');
                for (int i = 0; i < recipients.Length; i++)
                {
                    if (!recipients[i].Equals(""))
                    {
                        string[] recipient = recipients[i].Split('/');
                        // Any entry whose suffix is not "u" is counted as a group.
                        if (recipient[1].Equals("u"))
                        {
                            users = users + "" + recipient[0] + ",";
                        }
                        else
                        {
                            groups = groups + "" + recipient[0] + ",";
                        }
                    }
                }
                // An empty subject is sent as an empty string.
                await GetDataFromBackend.sendMail(users, groups, this.txtsubject.Text ?? "", body, pathes);
            }
            else
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Please Select Send To Users");
            }
        }
        /// <summary>
        /// Rebuilds the result list on each text change, and clears it when the text becomes empty.
        /// Matching users come first, then matching groups.
        /// </summary>
        private void searchlayout_changed(object sender, TextChangedEventArgs e)
        {
            if (!e.NewTextValue.Equals(""))
            {
                List<string> usersnames_list = new List<string>();
                List<string> ids_list=new List<string>();
                this.result_search_layout.Children.Clear();
                String searchtext = e.NewTextValue;
                for (int i = 0; i < users.Length; i++)
                {
                    // User names match case-insensitively. The ",id/u," test hides users that are
                    // already recipients.
                    if (users[i].ContactName.ToLower().Contains((searchtext.ToLower()))&& !("," + sendtousers).Contains("," + users[i].UserId+"/u,"))
                    {
                        usersnames_list.Add(users[i].ContactName);
                        ids_list.Add(users[i].UserId+"/u");
                    }
                }
                for (int j = 0; j < groups.Length; j++)
                {
                    // Group names match case-sensitively against User, and selected groups are
                    // hidden by their ",id/g," entry.
                    if (groups[j].User.Contains(searchtext)&&!("," + sendtousers).Contains("," + groups[j].ID+"/g,"))
                    {
                        usersnames_list.Add(groups[j].User + " (Group)");
                        ids_list.Add(groups[j].ID+"/g");
                    }
                }

                // Each row keeps the visible name at Children[0] and the hidden id at Children[1],
                // which is where Tgr_user_Tapped reads the id.
                for (int i = 0; i < usersnames_list.Count; i++)
                {
                    var label = new Label
                    {
                        Text = usersnames_list[i]
                    };
                    Label id_label = new Label{Text=ids_list[i],IsVisible=false};
                    TapGestureRecognizer gesture = new TapGestureRecognizer();
                    gesture.Tapped += Tgr_user_Tapped;
                    label.GestureRecognizers.Add(gesture);
                    StackLayout s = new StackLayout();
                    s.Children.Add(label);
                    s.Children.Add(id_label);
                    this.result_search_layout.Children.Add(s);

                }
            }
            else
            {
                this.result_search_layout.Children.Clear();
            }
        }
        /// <summary>
        /// Appends the tapped row's id to sendtousers and builds a recipient chip that reuses the
        /// row's name and id labels.
        /// </summary>
        private void Tgr_user_Tapped(object sender, EventArgs e)
        {
            Label clicted_item = (Label)sender;
            StackLayout parent = (StackLayout)clicted_item.Parent;
            Label id_label=(Label)parent.Children[1];
            // For id "12/u" this appends "12/u,", which keeps the list comma-terminated.
            sendtousers=sendtousers+id_label.Text.ToString()+",";
            Image close_icon = new Image
            {
                Margin = new Thickness { Left = 3 },
                HeightRequest = 14,
                WidthRequest = 14,
                Source = "cancelblack.png"
            };

            TapGestureRecognizer click_remov_item = new TapGestureRecognizer();
            click_remov_item.Tapped += Remov_item_Tapped;
            close_icon.GestureRecognizers.Add(click_remov_item);
            var label_frame = new Frame
            {
                BorderColor = Color.LightGray,
                Padding = 2,
                CornerRadius = 20,
                HorizontalOptions = LayoutOptions.Center,
                HasShadow = false,
                BackgroundColor = Color.White
            };
            var contuser_label = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness { Left = 5, Right = 5, Top = 5, Bottom = 5 }
            };
            // The id label goes first, because Remov_item_Tapped reads Children[0]. The name
            // label no longer adds a recipient once it is in the chip.
            clicted_item.GestureRecognizers.Clear();
            contuser_label.Children.Add(id_label);
            contuser_label.Children.Add(clicted_item);
            contuser_label.Children.Add(close_icon);
            label_frame.Content = contuser_label;
            this.selected_search_users.Children.Add(label_frame);

        }
        /// <summary>
        /// Reads the chip's first child as the recipient entry, removes that entry from sendtousers
        /// and removes the chip.
        /// </summary>
        private void Remov_item_Tapped(object sender, EventArgs e)
        {
            Image clicked_icon = (Image)sender;
            StackLayout parent = (StackLayout)clicked_icon.Parent;
            Label user_label = (Label)parent.Children[0];
            // Only whole entries are removed, so "2/u," leaves "12/u," whole.
            sendtousers=("," + sendtousers).Replace("," + user_label.Text.ToString()+",",",").Substring(1);
            Frame f = (Frame)parent.Parent;
            this.selected_search_users.Children.Remove(f);
        }

    }
}
