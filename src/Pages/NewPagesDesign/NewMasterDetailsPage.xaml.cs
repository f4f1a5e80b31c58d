/*
 * Runs a side menu whose entries swap the detail page. Tapping home, references, profile or about
 * us highlights that entry and replaces Detail. Tapping log out asks for confirmation before going
 * to the login page. current_page_num records which page is shown, so tapping the current entry
 * again keeps the existing detail page instead of building a new one. updateSelected keeps at most
 * one entry highlighted by swapping its icon name and text colour, and remembers it in
 * last_selected_item so it can be reverted on the next selection.
 */
using Dorrano.CustomLayouts;
using Dorrano.Data;
using Dorrano.Data.SharedPrefrencePackage;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Pages.NewPagesDesign
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewMasterDetailsPage : MasterDetailPage
    {
        /// <summary>
        /// Wrapper built fresh on each tap that groups an entry's shadow image, icon and label.
        /// </summary>
        NewMasterDetailsItemsClass selected_item;
        /// <summary>
        /// The entry highlighted most recently; it is never reset to null, even after returning
        /// home.
        /// </summary>
        NewMasterDetailsItemsClass last_selected_item;
        /// <summary>
        /// Label colour of the highlighted entry; all other labels are set to white.
        /// </summary>
        string selected_color = "#098A7F";
        ContentPage content_pageDetail;
        /// <summary>
        /// Page codes used by the tap handlers: 0 home, 1 references, 2 profile, 3 about us.
        /// </summary>
        int current_page_num = 0;
        public NewMasterDetailsPage ()
		{
			InitializeComponent();
            content_pageDetail = new ContentPage();
            NavigationPage.SetHasNavigationBar(this, false);
            if (Device.RuntimePlatform == "Android")
            {
                DependencyService.Get<INavigationBarColor>().SetStatusBarColor("#D3D3D3");
            }
            // Starts on the home page, matching the initial current_page_num of 0.
            Detail = new Pages.DetailsPages.MainDetailPage(this);
            var homeTapGR = new TapGestureRecognizer();
            homeTapGR.Tapped += async (e, i) =>
            {
                if (current_page_num != 0)
                {
                    current_page_num = 0;
                    // Passing null makes updateSelected only revert the previous highlight, since
                    // home has no item to highlight.
                    await updateSelected(null, "");
                    Detail = new Pages.DetailsPages.MainDetailPage(this);
                }
                IsPresented = false;
            };
            home_lyout.GestureRecognizers.Add(homeTapGR);
            var referencesTapGR = new TapGestureRecognizer();
            referencesTapGR.Tapped += async (e, i) =>
            {
                selected_item = new NewMasterDetailsItemsClass(shadow_refrenc_img, refrence_image, refrence_text);
                // The highlight is refreshed on every tap, but Detail is rebuilt only when
                // switching pages; tapping references twice keeps the same RefrencePage.
                await updateSelected(selected_item, "Referencesselect");
                if (current_page_num != 1)
                {
                    current_page_num = 1;
                    Detail = new Pages.DetailsPages.RefrencePage("References", this);
                }
                IsPresented = false;

            };
            refrence_layout.GestureRecognizers.Add(referencesTapGR);


            var profileTapGR = new TapGestureRecognizer();
            profileTapGR.Tapped += async (e, i) =>
            {
                selected_item = new NewMasterDetailsItemsClass(shadow_profil_img, profile_image, profile_text);
                await updateSelected(selected_item, "profileselected");
                if (current_page_num != 2)
                {
                    current_page_num = 2;
                    Detail = new UserProfilePage(this);
                }

                IsPresented = false;

            };
            profile_layout.GestureRecognizers.Add(profileTapGR);


            var AboutUsTapGR = new TapGestureRecognizer();
            AboutUsTapGR.Tapped += async (e, i) =>
            {

                selected_item = new NewMasterDetailsItemsClass(shadow_aboutus_img, aboutus_image, aboutus_text);
                await updateSelected(selected_item, "aboutusselect");
                if (current_page_num != 3)
                {
                    current_page_num = 3;
                    Detail = new Pages.DetailsPages.AboutUSPage(this);
                }

                IsPresented = false;



            };
            aboutus_layout.GestureRecognizers.Add(AboutUsTapGR);

            var logoutGR = new TapGestureRecognizer();
            logoutGR.Tapped += async (e, i) =>
            {

                IsPresented = false;
                // DisplayAlert returns true only when "Yes" is chosen.
                var r = await DisplayAlert("Log out  ", "Are you sure ? ", "Yes","No");
                if (r)
                {
                    SharedPrefrenses.setMainPAge(SharedPrefrenses.loginpage);
                    // The login page is pushed before this page is removed, so the navigation
                    // stack never runs empty in between.
                    await Navigation.PushAsync(new LoginPage());
                    Navigation.RemovePage(this);
                }
            };
            logout_layout.GestureRecognizers.Add(logoutGR);
        }
        public async Task<bool> updateSelected(NewMasterDetailsItemsClass new_item, string imageName)
        {
            // Home branch: revert the old entry and highlight nothing.
            if (last_selected_item != null && new_item == null)
            {
                // The image source's text includes its file name, so Contains can spot a selected
                // icon such as "profileselected" and map it back to its plain icon.
                string lastSelectedImage = last_selected_item.item_image.Source.ToString();
                if (lastSelectedImage.Contains("homeselected"))
                {
                    last_selected_item.item_image.Source = "homeunselected";
                }
                else if (lastSelectedImage.Contains("Referencesselect"))
                {

                    last_selected_item.item_image.Source = "References";
                }
                else if (lastSelectedImage.Contains("profileselected"))
                {
                    last_selected_item.item_image.Source = "profile";

                }
                else if (lastSelectedImage.Contains("aboutusselect"))
                {
                    last_selected_item.item_image.Source = "aboutus";

                }
                last_selected_item.string_text.TextColor = Color.White;
            }

            else if (last_selected_item != null)
            {
                string lastSelectedImage = last_selected_item.item_image.Source.ToString();
               
                if (lastSelectedImage.Contains("homeselected"))
                {
                    last_selected_item.item_image.Source = "homeunselected";
                }
                else if (lastSelectedImage.Contains("Referencesselect"))
                {

                    last_selected_item.item_image.Source = "References";
                }
                else if (lastSelectedImage.Contains("profileselected"))
                {
                    last_selected_item.item_image.Source = "profile";

                }
                else if (lastSelectedImage.Contains("aboutusselect"))
                {
                    last_selected_item.item_image.Source = "aboutus";

                }
                // Once the previous entry is reverted, the new one takes the highlight and becomes
                // the entry to revert next time.
                last_selected_item.string_text.TextColor = Color.White;
                // imageName is a selected icon name such as "aboutusselect", which a later call
                // will recognise and revert.
                new_item.item_image.Source = imageName;
                new_item.string_text.TextColor = Color.FromHex(selected_color);
                last_selected_item = new_item;
            }
            else if (last_selected_item == null)
            {
                // First selection since the page was created, so there is nothing to revert.
                new_item.item_image.Source = imageName;
                new_item.string_text.TextColor = Color.FromHex(selected_color);
                last_selected_item = new_item;
            }
           
            
            // The method contains no await, so the returned task is already complete and always
            // holds true.
            return true;

        }

        /// <summary>
        /// Does the same as a home tap, except that it leaves the menu's IsPresented state as it
        /// is.
        /// </summary>
        public async void setmainpage()
        {
            if (current_page_num != 0)
            {
                current_page_num = 0;
                await updateSelected(null, "");
                Detail = new Pages.DetailsPages.MainDetailPage(this);
            }
        }
	}
}
