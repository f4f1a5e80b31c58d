/*
 * Shows the signed-in user's profile and lets the user edit their name and email, optionally
 * change their password, and choose a new photo from the camera or gallery. The constructor wires
 * three tap handlers: one shows the stored image full screen, one opens the master menu, and one
 * starts the photo choice. A chosen photo is kept in the file field until Update_UserInformation
 * uploads it. That handler checks the entries in a fixed order, posts a form with flagpassword 0
 * or 1 depending on the password switch, and logs in again on success to refresh the stored user
 * data. The back button closes any open popups first; otherwise it returns to the master page's
 * main page.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using System;
using System.Collections.Specialized;
using System.Net.Mail;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Dorrano.CustomLayouts;
using Dorrano.Interfaces;
using Dorrano.Data.SharedPrefrencePackage;
using Dorrano.ApiResponceClasses;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Plugin.Media.Abstractions;
using Plugin.Media;
using System.IO;
using Dorrano.Pages.NewPagesDesign;

namespace Dorrano.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfilePage : ContentPage
    {
        /// <summary>
        /// Only the password-changing branch assigns this field; the plain update keeps its result
        /// in a local variable.
        /// </summary>
        LoginResponce responceupdate;
        /// <summary>
        /// The owning master-detail page, used to slide out the menu and to go back to the main
        /// page on back press.
        /// </summary>
        NewMasterDetailsPage master;
        /// <summary>
        /// Set in OnAppearing; the image tap handler checks it for null before building the
        /// full-screen view.
        /// </summary>
        UserProfileData userData;
        /// <summary>
        /// Null until the camera or gallery returns a photo; Update_UserInformation uploads its
        /// path whenever it is set.
        /// </summary>
        private MediaFile file;
        public UserProfilePage(NewMasterDetailsPage master)
        {
            // The named elements used below only exist after InitializeComponent has run.
            InitializeComponent();
            // The toolbar is 50 high on Android and 80 on every other platform.
            if (Device.RuntimePlatform == Device.Android)
                main_toolbar.HeightRequest = 50;
            else
                main_toolbar.HeightRequest = 80;

            TapGestureRecognizer tgr_image = new TapGestureRecognizer();
            this.master = master;
            // Each tap builds a new page whose only content is the stored image URL, and pushes it
            // without awaiting.
            tgr_image.Tapped += (e, i) =>
            {
                ContentPage popup = new ContentPage();
                // The navigation bar is hidden only on Android; other platforms keep it on the
                // pushed image page.
                if (Device.RuntimePlatform == Device.Android)
                    NavigationPage.SetHasNavigationBar(popup, false);
                if (userData != null)
                {
                    Image showImage = new Image
                    {
                        Source = new Uri(userData.imagepath),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand
                    };
                    popup.Content = showImage;
                    Navigation.PushAsync(popup);
                }
            };
            user_image.GestureRecognizers.Add(tgr_image);

            TapGestureRecognizer tgr_open_master = new TapGestureRecognizer();
            tgr_open_master.Tapped += (e, i) =>
            {
                // Setting IsPresented to true slides the master pane into view.
                master.IsPresented = true;
            };
            open_master.GestureRecognizers.Add(tgr_open_master);

            TapGestureRecognizer tgr_upload_img = new TapGestureRecognizer();
            tgr_upload_img.Tapped += Tgr_upload_img_Tapped;
            upload_img.GestureRecognizers.Add(tgr_upload_img);
        }

        private async void Tgr_upload_img_Tapped(object sender, EventArgs e)
        {
            // The result is the tapped button's text. Cancel or dismissing gives a value that
            // matches neither case, so nothing happens.
            var action = await DisplayActionSheet("Select Image From !", "Cancel", "", "Gallery", "Camera");
            switch (action)
            {
                case "Camera":
                    // Neither helper is awaited; each sets file later, when a photo comes back.
                    Open_Camera_to_change();
                    break;
                case "Gallery":
                    choosefromgallery_to_change();
                    break;
            }
        }

        private void ontextchanged(object sender, TextChangedEventArgs e)
        {
            // The update button shows if any of the four profile entries is non-empty and hides
            // only when all four are empty strings. For example, first "" and last "A" reach the
            // second branch and show it. If any entry is null, the whole block is skipped and the
            // button keeps its state.
            if (Entry_firstname.Text != null && Entry_lastname.Text != null && Entry_email.Text != null && Entry_username.Text != null)
            {
                if (!Entry_firstname.Text.ToString().Equals(""))
                {
                    button_updateUnformation.IsVisible = true;
                }
                else if (!Entry_lastname.Text.ToString().Equals(""))
                {
                    button_updateUnformation.IsVisible = true;
                }
                else if (!Entry_email.Text.ToString().Equals(""))
                {
                    button_updateUnformation.IsVisible = true;
                }
                else if (!Entry_username.Text.ToString().Equals(""))
                {
                    button_updateUnformation.IsVisible = true;
                }
                else
                    button_updateUnformation.IsVisible = false;

            }
            // This check can only show the button, never hide it. Current must equal the stored
            // password, new must differ from it and be non-empty, and new must equal confirm. With
            // a stored "abc", current "abc" and new and confirm both "xyz", the button shows.
            if (Entry_newpassword.Text != null && Entry_confirmpassword.Text != null && Entry_currentpassword.Text != null)
            {
                if (Entry_currentpassword.Text.ToString().Equals(SharedPrefrenses.GetPassword()) && !Entry_newpassword.Text.ToString().Equals(SharedPrefrenses.GetPassword()) && !Entry_newpassword.Text.ToString().Equals("") && Entry_newpassword.Text.ToString().Equals(Entry_confirmpassword.Text.ToString()))
                {
                    button_updateUnformation.IsVisible = true;
                }
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The data is fetched again each time the page appears, and the result is used
            // directly rather than awaited.
            userData = GetDataFromBackend.getuserdata(SharedPrefrenses.GetUserId());
            user_image.Source = userData.imagepath;
            // Not awaited, so the 1.8× enlargement runs over 250 ms while the entries fill in.
            user_image.ScaleTo(1.8, 250);
            Entry_firstname.Text = userData.fristname;
            Entry_lastname.Text = userData.lastname;
            Entry_email.Text = userData.email;
            Entry_username.Text = userData.username;
        }


        private async void Update_UserInformation(object sender, EventArgs e)
        {
            // The checks run in order and stop at the first failure: first name, then last name,
            // then email. Only when all three pass does one of the two sending branches run.
            bool isvalid = true;

            // IsNullOrWhiteSpace already covers the null and empty cases, so blank or space-only
            // names are refused.
            if (string.IsNullOrEmpty(Entry_firstname.Text) || string.IsNullOrWhiteSpace(Entry_firstname.Text))
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Please Enter First Name");
                isvalid = false;
            }
            else if (string.IsNullOrEmpty(Entry_lastname.Text) || string.IsNullOrWhiteSpace(Entry_lastname.Text))
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Please Enter Last Name");
                isvalid = false;
            }
            else if (!IsValidEmail(Entry_email.Text.ToString()))
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Please Enter Valid Email");
                // A failed email check also clears the entry, so the user has to type it again.
                Entry_email.Text = "";
                isvalid = false;
            }
            else if (!switch_password.IsToggled && isvalid)
            {
                NameValueCollection nvc = new NameValueCollection();
                nvc.Add("firstname", Entry_firstname.Text.ToString());
                nvc.Add("lastname", Entry_lastname.Text.ToString());
                nvc.Add("userid", SharedPrefrenses.GetUserId());
                nvc.Add("email", Entry_email.Text.ToString());
                // This branch sends "0" and no password fields; the password branch sends "1"
                // together with all three password fields.
                nvc.Add("flagpassword", "0");
                LoginResponce updateResponce = GetDataFromBackend.UpdateUserInformation(nvc);
                // A refused update comes back as null.
                if (updateResponce == null)
                    DependencyService.Get<InterfaceToast>().ShowMessage("Some error happen");
                else if (updateResponce.status.Equals("1"))
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("Your Update is Done ");
                    // After a successful update the app logs in again with the stored username and
                    // password, then saves the new user data along with that same stored password.
                    LoginResponce responce = GetDataFromBackend.Login(SharedPrefrenses.GetUsername(), SharedPrefrenses.GetPassword());
                    if (responce.status.Equals("1"))
                    {
                        SharedPrefrenses.setUserData(responce.data, SharedPrefrenses.GetPassword());
                    }
                }
            }
            else if (switch_password.IsToggled && isvalid)
            {
                // The password fields are checked in order, and the first empty one stops the
                // update with its own message.
                if (string.IsNullOrEmpty(Entry_currentpassword.Text))
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("Please enter current password");
                }
                else if (string.IsNullOrEmpty(Entry_newpassword.Text))
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("Please enter new password");
                }
                else if (string.IsNullOrEmpty(Entry_confirmpassword.Text))
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("Please enter confirm password");
                }
                else if (!Entry_newpassword.Text.ToString().Equals(Entry_confirmpassword.Text.ToString()))
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("New and confirm passwords not equal");
                    // A mismatch clears both new-password entries, while the current password
                    // entry is left as it is.
                    Entry_newpassword.Text = "";
                    Entry_confirmpassword.Text = "";
                }
                else
                {
                    NameValueCollection nvc = new NameValueCollection();
                    nvc.Add("firstname", Entry_firstname.Text.ToString());
                    nvc.Add("lastname", Entry_lastname.Text.ToString());
                    nvc.Add("userid", SharedPrefrenses.GetUserId());
                    nvc.Add("email", Entry_email.Text.ToString());
                    nvc.Add("flagpassword", "1");
                    nvc.Add("currentpassword", Entry_currentpassword.Text.ToString());
                    nvc.Add("newpassword", Entry_newpassword.Text.ToString());
                    nvc.Add("confirmpassword", Entry_confirmpassword.Text.ToString());
                    responceupdate = GetDataFromBackend.UpdateUserInformation(nvc);
                    if (responceupdate == null)
                        DependencyService.Get<InterfaceToast>().ShowMessage("Some error happen");
                    else if (responceupdate.status.Equals("1"))
                    {
                        DependencyService.Get<InterfaceToast>().ShowMessage("Your update is done ");
                        // Both the login and the stored password use the new password, so
                        // ontextchanged later compares current-password input against the new
                        // value.
                        LoginResponce responce = GetDataFromBackend.Login(SharedPrefrenses.GetUsername(), Entry_newpassword.Text.ToString());
                        if (responce.status.Equals("1"))
                        {
                            SharedPrefrenses.setUserData(responce.data, Entry_newpassword.Text.ToString());
                        }
                    }
                }
            }
            // The upload runs after any of the branches above, including when a check failed, as
            // long as a photo has been chosen.
            if (file != null)
            {
                var responce = await GetDataFromBackend.uploaduserImage(file.Path);
                // On success the returned data is stored as the user's image; otherwise the
                // server's message is shown.
                if (responce.status.Equals("1"))
                {
                    SharedPrefrenses.setuserImage(responce.data);
                }
                else
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage(responce.message);
                }
            }
        }
        private bool IsValidEmail(string email)
        {
            try
            {
                var addr = new MailAddress(email);
                bool b = (addr.Address == email);
                if (!email.Contains("."))
                {
                    return false;
                }
                return b;
            }
            catch
            {
                return false;
            }
        }
        private async void On_switch_changed(object sender, EventArgs e)
        {
            // The toggle follows the section's own visibility, not the switch value. On Android,
            // opening scrolls to 500 below the section's top, and closing scrolls up to the image
            // before hiding the section.
            if (!layout_password.IsVisible)
            {
                layout_password.IsVisible = !layout_password.IsVisible;
                if (Device.RuntimePlatform == Device.Android)
                    await scrollview_layout.ScrollToAsync(layout_password.X, layout_password.Y + 500, true);
            }
            else
            {
                if (Device.RuntimePlatform == Device.Android)
                    await scrollview_layout.ScrollToAsync(user_image.X, user_image.Y, true);
                layout_password.IsVisible = !layout_password.IsVisible;

            }

        }


        private async void Open_Camera_to_change()
        {
            // A capture needs both a camera and photo-taking support; otherwise an alert is shown
            // and nothing changes.
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await DisplayAlert("No Camera", ":( No camera avaialble.", "OK");
                return;
            }
            // A fixed name is passed with each capture. The new file replaces any earlier pick
            // held in file; a cancel keeps it.
            var taken = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                PhotoSize = PhotoSize.Medium,
                Directory = "Sample",
                Name = "test.jpg",
            });

            if (taken == null)
                return;
            file = taken;
            // The stream lambda reads the file field each time the image source loads, so it
            // always reads the latest pick.
            user_image.Source = ImageSource.FromStream(() => file.GetStream());
        }
        private async void choosefromgallery_to_change()
        {
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                return;
            }
            // Medium size is requested, as with the camera, before the photo is shown and later
            // uploaded.
            var picked = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                PhotoSize = PhotoSize.Medium
            });

            // Cancelling the picker keeps any earlier pick.
            if (picked == null)
                return;
            file = picked;
            user_image.Source = ImageSource.FromStream(() => file.GetStream());
        }

        /// <summary>
        /// Copies the stream into a byte array 16 KB at a time until Read returns 0. It reads from
        /// the stream's current position and does not dispose the input.
        /// </summary>
        private byte[] GetImageStreamAsBytes(Stream input)
        {
            var buffer = new byte[16 * 1024];
            using (var ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // If any popup is open, all of them are closed without awaiting and the page stays.
            // Otherwise the master page shows its main page. Returning true means the platform
            // never handles the back press itself.
            IPopupNavigation popupNavigation = PopupNavigation.Instance;
            if (popupNavigation.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAllAsync(true);

            }
            else
            {
                master.setmainpage();
            }
            return true;
        }
    }

}
