/*
 * Shows a popup for adding a new server address or editing an existing one, then writes the result
 * through AddressDataBaseController. The constructor loads every stored address once. In edit mode
 * it fills both entries from the record whose id matches. On submit, update_address checks the
 * name and IP in a fixed order and stops at the first failure with an alert. For new entries only,
 * it also checks uniqueness against the list loaded at construction. It then saves, updates the
 * stored default if that was the record edited, asks the login page to refresh and closes every
 * popup.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Dorrano.Data;
using Dorrano.Data.SharedPrefrencePackage;
using Dorrano.Interfaces;
using Dorrano.Models;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateAddress : PopupPage
    {
        AddressDataBaseController addressDataBaseController;
        ObservableCollection<AdressesConnection> adressesConnections;
        private int address_id;
        private LoginPage loginPage;
        /// <summary>
        /// The constructor always overwrites this true initializer with its argument, whose default
        /// is false, so callers must pass true explicitly to get add mode.
        /// </summary>
        bool isnew = true;
        public UpdateAddress( LoginPage loginPage, int address_id = -1,bool isnew = false)
        {
            InitializeComponent();
            // for ipad   
            if (Device.RuntimePlatform == "iOS")
            {
                var displayDetails = DependencyService.Get<IosDisplayDetails>().displayDetails();
                if (displayDetails.Equals("ipad"))
                {
                    // Narrows the popup on iPad by adding 150 units of horizontal margin on each
                    // side.
                    this.main_frame.Margin = new Thickness(150, 20, 150, 20);

                }
            }

            this.isnew = isnew;
            addressDataBaseController = new AddressDataBaseController();
            adressesConnections = new ObservableCollection<AdressesConnection>();
            this.address_id = address_id;
            this.loginPage = loginPage;
            // Replaces the empty collection created above. This snapshot is what the uniqueness
            // checks compare against, so addresses saved after the popup opens are not seen.
            adressesConnections = addressDataBaseController.getAlladdress();

            if (!isnew)
            {
                // Single throws if no stored address has this id, or if more than one does. Edit
                // mode therefore needs an existing id, and the default of -1 only works with isnew
                // set.
                AdressesConnection adress = adressesConnections.Where(t => t.id == address_id).Single();
                server_name_entry.Text = adress.addressName;
                server_ip_entry.Text = adress.address;
            }
            else
            {
                button_name.Text = "ADD";
            }
            //close popup with click 
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                // Pops every popup on the stack, not just this one, and the returned task is not
                // awaited.
                PopupNavigation.Instance.PopAllAsync(true);
            };
            closepop_imag.GestureRecognizers.Add(tap);

        }
        void clear_data_button(System.Object sender, System.EventArgs e)
        {
            server_ip_entry.Text = "";
            server_name_entry.Text = "";
        }
        void update_address(System.Object sender, System.EventArgs e)
        {
            string response_ip = "";
            string response_name = "";
            if (string.IsNullOrWhiteSpace(server_name_entry.Text) || string.IsNullOrEmpty(server_name_entry.Text))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DisplayAlert("Please enter  server name", "", "Ok");
                });

                return;
            }
            if (string.IsNullOrWhiteSpace(server_ip_entry.Text) || string.IsNullOrEmpty(server_ip_entry.Text))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DisplayAlert("Please enter IP", "", "Ok");
                });
                return;
            }
            if (!isIP(server_ip_entry.Text.ToString()))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DisplayAlert("Please enter valid IP", "", "Ok");
                });
                return;
            }
            // Uniqueness is enforced only when adding, so an edit can give a record a name or IP
            // that another record already uses.
            if (!isuniqe_servername(server_name_entry.Text.ToString()) && isnew)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DisplayAlert("Server name used before", "", "Ok");
                });
                return;
            }
            if (!isuniqe_serveIP(server_ip_entry.Text.ToString()) && isnew)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DisplayAlert("Server IP used before", "", "Ok");
                });
                return;
            }
            response_ip = server_ip_entry.Text.ToString();
            response_name = server_name_entry.Text.ToString();
            //edit
            if (!isnew)
            {
                // Edits pass 1 and additions pass 0 as the second argument, and only edits carry
                // the existing id.
                addressDataBaseController.SaveAddress(new AdressesConnection(address_id, response_ip, response_name), 1);
                AdressesConnection defaultAddress = SharedPrefrenses.getdefultaddress();
                // If the edited record is the saved default, the default is rewritten with the new
                // values so it does not keep the old IP or name.
                if (defaultAddress != null && defaultAddress.id == address_id)
                {
                    SharedPrefrenses.setDefultaddress(new AdressesConnection(address_id, response_ip, response_name));
                }

            }
            //new
            else
            {
                AdressesConnection adressesConnection = new AdressesConnection(response_ip, response_name);

                addressDataBaseController.SaveAddress(adressesConnection, 0);
              
            }

            loginPage.updatestate();
            PopupNavigation.Instance.PopAllAsync(true);
        }

        private bool isuniqe_servername(string name)
        {
            try
            {
                for (int i = 0; i < adressesConnections.Count; i++)
                {
                    // The comparison is exact and case-sensitive, so "Server" and "server" count
                    // as different names. Any exception ends the scan and the name counts as
                    // unique.
                    if (name.Equals(adressesConnections[i].addressName))
                    {
                        return false;
                    }
                    

                }
            }
            catch (Exception e)
            {

            }

            return true;
        }
        private bool isuniqe_serveIP(string ip)
        {
            try
            {
                for (int i = 0; i < adressesConnections.Count; i++)
                {
                    if (ip.Equals(adressesConnections[i].address))
                    {
                        return false;
                    }

                }
            }
            catch (Exception e)
            {

            }

            return true;
        }
        public bool isIP(String strIP)
        {
            char splitChar = '.';
            string[] arrOctets;
            //Split the octets into an array
            arrOctets = strIP.Split(splitChar);
            if (arrOctets.Length != 4)
                return false;

            short MAXVALUE = 255;
            int temp;
            foreach (string strOctet in arrOctets)
            {

                // Check the length of the octet
                if (strOctet.Length > 3)
                    return false;
                try
                {
                    temp = int.Parse(strOctet);
                    if (temp > MAXVALUE || temp < 0)
                        return false;
                }
                catch (Exception e)
                {
                    // An empty or non-numeric octet, as in "1..2.3", makes int.Parse throw, and
                    // the address is reported as invalid here.
                    return false;
                }

            }

            return true;
        }
    }
}
