/*
 * Shows the saved server addresses, lets the user add a new one after an IP check, delete one, and
 * choose one as the default kept in SharedPrefrenses. The constructor loads every address from
 * AddressDataBaseController into an observable collection that is bound to the list. The select,
 * save and delete handlers then change both the database and that collection, so the list stays in
 * step without a full reload. Several handlers find sibling controls by walking Parent and
 * Children indexes, so they depend on the order of controls in the row template.
 */
using Dorrano.Data;
using Dorrano.Data.SharedPrefrencePackage;
using Dorrano.Interfaces;
using Dorrano.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.Entry;

namespace Dorrano.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddAddressPage : ContentPage
    {


        /// <summary>
        /// One controller instance is created in the constructor and is used by every handler for
        /// reads, saves and deletes.
        /// </summary>
        AddressDataBaseController addressDataBaseController;
        /// <summary>
        /// Bound as the list's ItemsSource, so Add and Remove on it update the visible rows
        /// directly.
        /// </summary>
        ObservableCollection<AdressesConnection> adressesConnections;
        /// <summary>
        /// The value "1" makes the page pop itself after a default is chosen; any other value keeps
        /// the page open.
        /// </summary>
        string fromdefult = "0";
        public AddAddressPage(string fromdefult, string s)
        {
            InitializeComponent();
            this.fromdefult = fromdefult;
            adressesConnections = new ObservableCollection<AdressesConnection>();
            addressDataBaseController = new AddressDataBaseController();
            // Replaces the empty collection created just above. Whether the list or the no-address
            // label becomes visible depends only on whether this result is null.
            adressesConnections = addressDataBaseController.getAlladdress();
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
        }
        // For Updating States .
        public  void  updatestate()
        {
            // Reloads from the database and rebinds, so other code can call this to refresh the
            // page after changes made elsewhere.
            adressesConnections = addressDataBaseController.getAlladdress();
            Addresses_list.ItemsSource = adressesConnections;
        }



       async void  Addresses_list_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            AdressesConnection selected = (AdressesConnection)e.SelectedItem;

           bool answer =await DisplayAlert("Defult Server", "do you want to Set This Server As Defult ?", "Yes", "No");
            if (answer)
            {
                // The chosen row is stored as the default before the list is rebuilt below.
                SharedPrefrenses.setDefultaddress(selected);
                DependencyService.Get<InterfaceToast>().ShowMessage("Now This is Defult");
                // Clearing ItemsSource and then setting the same collection again makes the list
                // build its rows anew.
                Addresses_list.ItemsSource = null;
                Addresses_list.ItemsSource = adressesConnections;
                // Only when the page was opened with "1" does it return to the previous page after
                // a default is set.
                if (fromdefult.Equals("1"))
                {
                    await Navigation.PopAsync();
                }
               
            }

            
        }

        /// <summary>
        /// Each row's first child stack holds three entries in a fixed order: the IP at index 0,
        /// the name at index 1 and the id at index 2.
        /// </summary>
        void EditIpButton(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            StackLayout st = (StackLayout)b.Parent;
            StackLayout sT = (StackLayout)st.Parent;
            StackLayout w = (StackLayout)sT.Children[0];
            Entry EnIP = (Entry)w.Children[0];
            Entry EnName = (Entry)w.Children[1];
            Entry lbId = (Entry)w.Children[2];
            
        }
        // Clicked New Button
        void add_new_addressbutton(object sender , EventArgs e)
        {
        }
        void save_new_address(object sender , EventArgs e)
        {
            // Empty strings pass this null check and are handled below. An empty address is
            // rejected by isIP because splitting "" gives one empty part.
            if (new_address_entery.Text != null && address_name.Text != null)
            {
                string address = new_address_entery.Text.ToString();
                string name = address_name.Text.ToString();
                if (!isIP(address))
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("Please Enter Valid IP");
                    return;
                }
                if (name.Length == 0)
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("Please Enter  Server Name");
                    return;
                }

                AdressesConnection adressesConnection = new AdressesConnection(address, name);
                addressDataBaseController.SaveAddress(adressesConnection,0);
                try
                {

                // If adding to the bound collection throws, the handler falls back to reloading
                // everything from the database and rebinding it.
                adressesConnections.Add(adressesConnection);
                }
                catch(Exception)
                {
                    adressesConnections = addressDataBaseController.getAlladdress();
                    Addresses_list.ItemsSource = adressesConnections;

                }
                // Clears the form, hides the add panel and shows the list in place of the
                // no-address label.
                new_address_entery.Text = "";
                address_name.Text = "";
                stack_add_address.IsVisible = false;
                no_address_label.IsVisible = false;
                Addresses_list.IsVisible = true;
                IcoN_Add_NewAddress.Text = "Add Server";
            }
            else
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Please Add Valid IP And Server Name");
            }



            

        }
        // On Text Is Changed
        void ontextchanget(object sender ,EventArgs e)
        {
            // Runs for each row's id entry. The text is parsed as an integer, so the entry is
            // expected to hold a numeric id.
            if (sender!= null)
            {
                Entry b =(Entry)sender ;
                if (b.Text!=null)
                {
                    // Walks from the id entry up two levels and then to the third child of the
                    // second stack, which is the row's default marker image.
                    StackLayout s = (StackLayout)b.Parent;
                    StackLayout ss = (StackLayout)s.Parent;
                    StackLayout sss = (StackLayout)ss.Children[1];
                    Image im = (Image)sss.Children[2];


                    AdressesConnection adressesConnection = SharedPrefrenses.getdefultaddress();
                    if (adressesConnection!= null)
                    {
                        int f1 = Int32.Parse(b.Text.ToString());
                        
                        int f2 = adressesConnection.id;
                        // The marker is only ever made visible here, and only for the row whose id
                        // equals the stored default's id.
                        if (f1 == f2)
                        {
                            im.IsVisible = true;
                        }
                    }


                }
            }
        }

        /// <summary>
        /// Uses the same row layout as EditIpButton to read the id from the third entry.
        /// </summary>
        async void deleteAddress(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            StackLayout s = (StackLayout)b.Parent;
            StackLayout ss = (StackLayout)s.Parent;
            StackLayout w = (StackLayout)ss.Children[0];
            Entry EnIP = (Entry)w.Children[0];
            Entry EnName = (Entry)w.Children[1];
            Entry labelId = (Entry)w.Children[2];
            bool answer = await DisplayAlert("Are You Sure ?", "do you want to Delete This Server", "Yes", "No");
            if (answer)
            {
                int index = Int32.Parse(labelId.Text.ToString());

                // Scans the bound collection for the item whose id matches the row's id.
                for (int i = 0; i < adressesConnections.Count; i++)
                {
                    if (adressesConnections[i].id == index)
                    {
                        // Deleting the current default needs a second confirmation. On "Ok" the
                        // stored default is cleared as well; on "Cancel" nothing is changed.
                        AdressesConnection address = SharedPrefrenses.getdefultaddress();
                        if (address != null)
                        {
                            if (address.id == adressesConnections[i].id)
                            {
                                bool answer2 = await DisplayAlert("This is the Defult Server", "You Will Need To Set New Defult", "Ok", "Cancel");
                                if (answer2)
                                {
                                    addressDataBaseController.deleteadress(index);
                                    adressesConnections.Remove(adressesConnections[i]);
                                    SharedPrefrenses.removeaddress();
                                }
                            }
                            else
                            {
                                addressDataBaseController.deleteadress(index);
                                adressesConnections.Remove(adressesConnections[i]);
                            }
                            
                        }
                        else
                        {
                            addressDataBaseController.deleteadress(index);
                            adressesConnections.Remove(adressesConnections[i]);
                           

                        }
                        
                        
                    }
                }
            }
            
        }


        private bool isIP(string ip)
        {
            // Check If Ip From Character Or Only Number
            for (int i = 0; i < ip.Length; i++)
            {
                char ch = ip[i];

                // Any character other than a digit or a dot ends the check at once.
                if (!char.IsDigit(ch) && !ch.Equals('.'))
                {
                    return false;
                }
            }
            
            

            // The dot count is taken before the parts are checked, but it is only used once every
            // part has passed.
            int dotCount = ip.Count(x => x == '.');
            // Each part holds one to three digits and is at most 255.
            if (ip.Split('.').Any(part => part.Length == 0 || part.Length > 3 || int.Parse(part) > 255))
                return false;
            if (dotCount == 3)
            {
                return true;
            }

            return false;


        }




    }
}
