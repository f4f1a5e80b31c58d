/*
 * Drives the sign-in screen, which has two panels that the tab taps swap between: a credentials
 * form and a list of saved server addresses. The login button checks the entries on the UI thread,
 * shows a progress popup, then runs login on a new background thread; every UI change from that
 * thread goes back through Device.BeginInvokeOnMainThread. The server list comes from
 * AddressDataBaseController and is bound to Addresses_list. Picking a row stores its id and
 * address in temp_address_id and temp_address, then rebinds the list so ontextchanget redraws each
 * row's highlight. SharedPrefrenses holds the default server, which OnAppearing checks every time
 * the page shows.
 */
using Dorrano.ApiResponceClasses;
using Dorrano.CustomLayouts;
using Dorrano.Data;
using Dorrano.Data.SharedPrefrencePackage;
using Dorrano.Dialogs;
using Dorrano.Interfaces;
using Dorrano.Models;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// A new thread is created and started on each valid click, so the blocking backend call in
        /// login does not run on the UI thread.
        /// </summary>
        Thread LoginTHread;
        /// <summary>
        /// Copied from the entries when the button is clicked and read by login on the background
        /// thread; the username is lowercased first.
        /// </summary>
        string username = "", password = "" ;
        /// <summary>
        /// Flipped by the image tap; login reads it only to decide whether to also store the main
        /// page.
        /// </summary>
        bool rememberme = false;
        AddressDataBaseController addressDataBaseController;
        /// <summary>
        /// The collection bound to Addresses_list; deleteAddress removes items from it and
        /// updatestate replaces it with a fresh database read.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<AdressesConnection> adressesConnections;
        /// <summary>
        /// The server picked in this session, empty until a row is chosen; ontextchanget compares
        /// row ids with temp_address_id, and login checks temp_address to pick its error text.
        /// </summary>
        string temp_address_id = "", temp_address = "";
        string wrong_server_ip= "Wrong server  IP ", no_server_added= "No server added or selected";
        public LoginPage()
        {
            InitializeComponent();
            
            // Hidden so the page's own tab row replaces the navigation bar.
            NavigationPage.SetHasNavigationBar(this, false);

            LoginButton.Clicked += LoginButton_Clicked;

            var gesture = new TapGestureRecognizer();
            gesture.Tapped += (s, e) =>
            {
                Device.OpenUri(new Uri("http://contoso-medical.example/"));
            };
            open_companysite.GestureRecognizers.Add(gesture);


            var rememberme_gesture = new TapGestureRecognizer();
            // Each tap swaps the image source and the flag together, so the picture always matches
            // rememberme.
            rememberme_gesture.Tapped += (s, e) =>
            {
                if (!rememberme)
                {
                    rememberme_image.Source = "remembermeyes";
                    rememberme = true;
                }
                else
                {
                    rememberme_image.Source = "remembermeno";
                    rememberme = false;
                }
            };
            rememberme_image.GestureRecognizers.Add(rememberme_gesture);


            //  set on click show signin layout
            var signin_clicked = new TapGestureRecognizer();
            signin_clicked.Tapped += (s, e) =>
            {
                Login_Contentpage.IsVisible = true;
                addresses_contentpage.IsVisible = false;
                // The active tab gets the dark hex color and the inactive one light gray; the
                // server tap, add_address_tologin, openaddressAsync and the failed-login branch
                // repeat this four-control pattern.
                signin_text.TextColor = Color.FromHex("#1F3954");
                signin_image.BackgroundColor = Color.FromHex("#1F3954");
                servers_text.TextColor = Color.LightGray;
                servers_image.BackgroundColor = Color.LightGray;

            };
            signin_display.GestureRecognizers.Add(signin_clicked);

            //  set on click show server layout
            var server_clicked = new TapGestureRecognizer();
            server_clicked.Tapped += (s, e) =>
            {
                Login_Contentpage.IsVisible = false;
                addresses_contentpage.IsVisible = true;
                signin_text.TextColor = Color.LightGray;
                signin_image.BackgroundColor = Color.LightGray;
                servers_text.TextColor = Color.FromHex("#1F3954");
                servers_image.BackgroundColor = Color.FromHex("#1F3954");


            };
            servers_display.GestureRecognizers.Add(server_clicked);

            // This empty collection is replaced at once by the database result on the next lines.
            adressesConnections = new System.Collections.ObjectModel.ObservableCollection<AdressesConnection>();
            addressDataBaseController = new AddressDataBaseController();
            adressesConnections = addressDataBaseController.getAlladdress();
            // Only a null result shows the "no address" label; an empty collection still shows the
            // (empty) list.
            if (adressesConnections != null)
            {
                Addresses_list.IsVisible = true;
            }
            else
            {
                no_address_label.IsVisible = true;
            }
            Addresses_list.ItemsSource = adressesConnections;
            Addresses_list.ItemSelected += Addresses_list_ItemSelected;
            var editserverclick = new TapGestureRecognizer();
            // Opens the address popup with this page, the id -11 and true; EditIpButton opens the
            // same popup with a real row id and false.
            editserverclick.Tapped += (s, e) =>
            {
                PopupNavigation.Instance.PushAsync(new UpdateAddress(this, -11,true));
            };
            add_newAddress_stack.GestureRecognizers.Add(editserverclick);

        }

        /// <summary>
        /// The sender's first three children are read as the name, address and id labels, in that
        /// order. A "click" event selects the server for this session and also stores its address
        /// with set_tempaddress. Any other event type offers to make the row the default, and asks
        /// only when its id differs from the stored default id.
        /// </summary>
        private async void addressitem_LongPressActivated(object sender, ClickedEventArg e)
        {
            CustomStackBookMark stack = (CustomStackBookMark)sender;
            Label AdressName = (Label)stack.Children[0];
            Label Adress = (Label)stack.Children[1];
            Label Adress_id = (Label)stack.Children[2];
            if (e.type.Equals("click"))
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Work on " + AdressName.Text);
                temp_address_id = Adress_id.Text.ToString();
                temp_address = Adress.Text.ToString();
                SharedPrefrenses.set_tempaddress(Adress.Text.ToString());
                // Setting the source to null and back forces the rows to be rebuilt, so
                // ontextchanget runs again and moves the highlight to the new selection.
                Addresses_list.ItemsSource = null;
                Addresses_list.ItemsSource = adressesConnections;
            }
            else
            {
                if (!SharedPrefrenses.getAddressid().Equals(Adress_id.Text.ToString()))
                {
                    var answre = await DisplayAlert("Default server", "Do you want to set this server as the default server ?", "Yes", "No");
                    if (answre)
                    {
                        // The stored default is rebuilt from the label texts, with the id parsed
                        // by Convert.ToInt32.
                        SharedPrefrenses.
                        setDefultaddress(new AdressesConnection(Convert.ToInt32(Adress_id.Text.ToString()),
                        Adress.Text.ToString(), AdressName.Text.ToString()));
                        

                        DependencyService.Get<InterfaceToast>().ShowMessage("Work on " + AdressName.Text);
                        temp_address_id = Adress_id.Text.ToString();
                        temp_address = Adress.Text.ToString();
                        Addresses_list.ItemsSource = null;
                        Addresses_list.ItemsSource = adressesConnections;
                    }
                }


            }


        }
        //ListView selected
        private  async void Addresses_list_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            AdressesConnection value = (AdressesConnection)(e.SelectedItem);
            // Resetting ItemsSource below clears the selection, which raises this again with no item.
            if (value == null)
                return;
            DependencyService.Get<InterfaceToast>().ShowMessage("Work on " + value.addressName);
            // Same selection bookkeeping as a "click" in addressitem_LongPressActivated, but
            // without saving the address to SharedPrefrenses.
            temp_address_id = value.id.ToString();
            temp_address = value.address;
            Addresses_list.ItemsSource = null;
            Addresses_list.ItemsSource = adressesConnections;
        }

       
        #region signin previous
        /// <summary>
        /// The username is checked before the password, and only the first missing field is
        /// reported. For example, if both are empty, only "Please enter user name" appears. Login
        /// starts only when both are filled.
        /// </summary>
        private void LoginButton_Clicked(object sender, EventArgs e)
        {
            bool checkuser = false, checkpass = false;


            if (usernameEntry.Text !=null && !usernameEntry.Text.Equals(""))
            {
                this.username = usernameEntry.Text.ToLower();
            }
            else
            {
                checkuser = true;

            }

            if (PasswordEntry.Text != null && !PasswordEntry.Text.Equals(""))
            {
                password = PasswordEntry.Text;
            }
            else
            {
                checkpass = true;

            }


            if (checkuser)
            {
                // Android shows a toast through the InterfaceToast dependency service; other
                // platforms show an alert.
                if (Device.RuntimePlatform == "Android")
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("Please enter user name");

                }
                else
                {
                    Device.BeginInvokeOnMainThread(() => { DisplayAlert("Please enter user name", "", "Ok"); });

                }
            }
            else if (checkpass)
            {
                if (Device.RuntimePlatform == "Android")
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("Please enter password");

                }
                else
                {


                    Device.BeginInvokeOnMainThread(() => { DisplayAlert("Please enter password", "", "Ok"); });

                }
            }
            else if (!checkuser && ! checkpass)
            {

                // The progress popup is pushed before the thread starts; login pops all popups
                // once the backend returns, whatever the result.
                PopupNavigation.Instance.PushAsync(new ProgressBarDialog());
                LoginTHread = new Thread(login);
                LoginTHread.Start();


            }


        }

        #endregion


        //There was a change in server list
        public void updatestate()
        {
            // Called when the server list has changed: it reloads the list from the database and
            // always shows the list and hides the "no address" label, even if the reload returns
            // nothing.
            adressesConnections = addressDataBaseController.getAlladdress();
            Addresses_list.ItemsSource = null;
            Addresses_list.IsVisible = true;
            no_address_label.IsVisible = false;
            Addresses_list.ItemsSource = adressesConnections;
        }

        /// <summary>
        /// Runs on LoginTHread, so any UI access must go through BeginInvokeOnMainThread, as each
        /// branch here does.
        /// </summary>
        public void login()
        {
           LoginResponce result= GetDataFromBackend.Login(username, password);
            
            Device.BeginInvokeOnMainThread(() => { PopupNavigation.Instance.PopAllAsync(); });

            // A null response is handled as a server problem. A response with status "1" is a
            // success, and any other status shows result.message.
            if (result != null)
            {
                if (result.status.Equals("1"))
                {

                    // The user data and password are saved before navigation, so the next page can
                    // read them.
                    SharedPrefrenses.setUserData(result.data,password);
                    // Both branches push the same page; rememberme only adds the call that records
                    // the main page.
                    if (rememberme)
                    {
                        SharedPrefrenses.setMainPAge(SharedPrefrenses.mainpage);

                        Device.BeginInvokeOnMainThread(() => Navigation.PushAsync(new Pages.NewPagesDesign.NewMasterDetailsPage()));
                    }


                    else
                    {
                       
                        Device.BeginInvokeOnMainThread(() => Navigation.PushAsync(new Pages.NewPagesDesign.NewMasterDetailsPage()));
                    }
                }
                else
                {

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (Device.RuntimePlatform == "Android")
                        {
                            DependencyService.Get<InterfaceToast>().ShowMessage(result.message);

                        }
                        else
                        {
                            DisplayAlert(result.message, "", "Ok");
                        }
                    });
                }

            }
            else
            {

                Device.BeginInvokeOnMainThread(async () =>
                {
                    string message = "";
                    // If no server was picked this session, or the stored address is empty, the
                    // message is no_server_added; otherwise it is wrong_server_ip. For example,
                    // with a row picked and a stored address set, the user sees the wrong-IP text.
                    if (temp_address.Equals("") || SharedPrefrenses.getAddress().Equals(""))
                    {
                        message = no_server_added;
                    }
                    else
                    {
                        message = wrong_server_ip;
                    }
                     
                    var answer = await DisplayAlert("Can not login", message , "Ok", "Cancel");
                    // Choosing Ok jumps to the server panel so the user can fix the address.
                    if (answer)
                    {
                        Login_Contentpage.IsVisible = false;
                        addresses_contentpage.IsVisible = true;
                        signin_text.TextColor = Color.LightGray;
                        signin_image.BackgroundColor = Color.LightGray;
                        servers_text.TextColor = Color.FromHex("#1F3954");
                        servers_image.BackgroundColor = Color.FromHex("#1F3954");
                    }

                });
            }
        }

        private bool IsValidEmail(string email)
        {
            try
            {
                var addr = new System.Net.Mail.MailAddress(email);
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Switches to the server panel with the same tab styling used by the server tab tap.
        /// </summary>
        private void add_address_tologin(object sender, EventArgs e)
        {
            Login_Contentpage.IsVisible = false;
            addresses_contentpage.IsVisible = true;
            signin_text.TextColor = Color.LightGray;
            signin_image.BackgroundColor = Color.LightGray;
            servers_text.TextColor = Color.FromHex("#1F3954");
            servers_image.BackgroundColor = Color.FromHex("#1F3954");

        }

        /// <summary>
        /// This runs on every appearance, including a return from another page, so the
        /// default-server prompt can show more than once.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            checkserver();

        }

        public void checkserver()
        {
            // The stored server name is always shown. The prompt appears only when that name
            // equals the literal "Select Defult server", and the popup's action opens the server
            // panel.
            ip_text.Text = SharedPrefrenses.getAddressName();
            if (SharedPrefrenses.getAddressName().Equals("Select Defult server"))
            {
                PopupNavigation.Instance.PushAsync(new ShowAlertDialog("No default server, Please select one",
                    new System.Action(()=> { openaddressAsync(); }), null)); 
            }
           
        }
        public void openaddressAsync()
        {
            Login_Contentpage.IsVisible = false;
            addresses_contentpage.IsVisible = true;
            signin_text.TextColor = Color.LightGray;
            signin_image.BackgroundColor = Color.LightGray;
            servers_text.TextColor = Color.FromHex("#1F3954");
            servers_image.BackgroundColor = Color.FromHex("#1F3954");
        }

        /// <summary>
        /// Each row carries an Entry whose text is the address id, so this handler runs as rows are
        /// bound and styles that row. The code expects RelativeLayout children [0] entry, [1] Frame
        /// and [2] checkmark image, with the Frame holding a StackLayout of name and address
        /// labels. A default id of -1 means there is no default.
        /// </summary>
        private void ontextchanget(object sender, EventArgs e)
        {
            if (sender != null)
            {
                Entry entry = (Entry)sender;
                if (entry.Text != null)
                {
                    RelativeLayout rowLayout = (RelativeLayout)entry.Parent;
                    Frame mainframe = (Frame)rowLayout.Children[1];
                    Image imageSelected_server = (Image)rowLayout.Children[2];
                    StackLayout LayoutUnderframe = (StackLayout)mainframe.Content;
                    AdressesConnection defaultadrees = SharedPrefrenses.getdefultaddress();
                    int adresid =int.Parse( entry.Text);
                    int defaultadreesid = -1;
                    if (defaultadrees!=null)
                    {
                        defaultadreesid = defaultadrees.id;
                    }
                    // The default row always shows the checkmark and colored labels, but it gets
                    // the border only when nothing is picked this session. For example, with
                    // default id 3 and temp_address_id "5", row 3 shows the checkmark without a
                    // border and row 5 gets the border.
                    if (defaultadreesid!= -1 && adresid == defaultadreesid)
                    {
                        
                        imageSelected_server.IsVisible = true;
                        if (temp_address_id.Equals(""))
                        {
                            mainframe.BorderColor = Color.FromHex("#1F3954");
                        }

                        ((Label)LayoutUnderframe.Children[0]).TextColor = Color.FromHex("#1F3954");
                        ((Label)LayoutUnderframe.Children[1]).TextColor = Color.FromHex("#1F3954");
                    }
                    if (!temp_address_id.Equals(""))
                    {
                        if (temp_address_id.Equals(adresid.ToString()))
                        {
                            
                            mainframe.BorderColor = Color.FromHex("#1F3954");


                        }
                    }

                }

            }
        }

        //edit button on item pressed for list
        private void EditIpButton(object sender, EventArgs e)
        {
            // This walks up from the button through two StackLayouts and the Frame to the row's
            // RelativeLayout, whose first child is the id Entry; the id is parsed with
            // Convert.ToInt16.
            Button button = (Button)sender;
            StackLayout layout = (StackLayout)button.Parent;
            StackLayout addresslayoyt = (StackLayout)layout.Parent;
            Frame frame = (Frame)addresslayoyt.Parent;
            RelativeLayout realtiveaddress = (RelativeLayout)frame.Parent;
            Entry labelId = (Entry)realtiveaddress.Children[0];
          

            PopupNavigation.Instance.PushAsync(new UpdateAddress(this,Convert.ToInt16(labelId.Text.ToString()),false));
        }

        //delete button on item pressed for list
        private async void deleteAddress(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            StackLayout layout = (StackLayout)button.Parent;
            StackLayout addresslayoyt = (StackLayout)layout.Parent;
            Frame frame = (Frame)addresslayoyt.Parent;
            RelativeLayout realtiveaddress = (RelativeLayout)frame.Parent;
            Entry labelId = (Entry)realtiveaddress.Children[0];
            // Nothing is deleted unless the user confirms.
            var answer=await DisplayAlert("Delete this server", "Are you sure ? ", "Yes", "No");
            if (answer)
            {
                int deletedId = int.Parse(labelId.Text.ToString());
                // This scans for the row whose id matches and deletes it from both the database
                // and the bound collection, so the list updates without a rebind.
                for (int i = 0; i < adressesConnections.Count; i++)
                {

                    
                    if (adressesConnections[i].id == deletedId)
                    {
                        AdressesConnection defaultadrees = SharedPrefrenses.getdefultaddress();
                        if (defaultadrees != null)
                        {
                            // Deleting the default server needs a second confirmation. Ok clears
                            // the stored default with removeaddress before deleting, and Cancel
                            // leaves everything in place.
                            if(defaultadrees.id == adressesConnections[i].id)
                            {
                                var confirmed = await DisplayAlert("This is the default server", "You will need to set a new default", "Ok", "Cancel");
                                if (confirmed)
                                {
                                    SharedPrefrenses.removeaddress();
                                    addressDataBaseController.deleteadress(deletedId);
                                    adressesConnections.Remove(adressesConnections[i]);
                                }
                            }
                            else
                            {
                                // A server that is not the default is deleted without touching the
                                // stored default.
                                addressDataBaseController.deleteadress(deletedId);
                                adressesConnections.Remove(adressesConnections[i]);
                            }


                        }
                        else
                        {
                            addressDataBaseController.deleteadress(deletedId);
                            adressesConnections.Remove(adressesConnections[i]);
                        }

                    }
                }

            }


        }
    }
}
