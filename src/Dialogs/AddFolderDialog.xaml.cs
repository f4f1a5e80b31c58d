/*
 * Shows a popup that takes a folder name and asks the backend to create that folder under a given
 * parent, then reloads the bookmarks page that opened it. The constructor stores the parent id and
 * the page, and on an iPad it widens the side margins of the frame. Clicking add sends a non-empty
 * name through GetDataFromBackend.addFolder. A status of "1" reports success, closes the popups
 * and reloads the page's items, while any other status reports a duplicate name and clears the
 * entry. Messages appear as a toast on Android and as an alert on other platforms.
 */
using System;
using Dorrano.ApiResponceClasses;
using Dorrano.Interfaces;
using Dorrano.Pages.NewPagesDesign;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddFolderDialog : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Parent under which the new folder is created, kept for the click handler.
        /// </summary>
        string parentid;
        NewBookmarksPAge BookMarksPage;
        public AddFolderDialog(string parentid, NewBookmarksPAge BookMarksPage)
        {
            InitializeComponent();
            // The display-details service is queried only on iOS, so other platforms keep the
            // default frame margin.
            if (Device.RuntimePlatform == "iOS")
            {
                var displayDetails = DependencyService.Get<IosDisplayDetails>().displayDetails();
                if (displayDetails.Equals("ipad"))
                {
                    main_frame.Margin = new Thickness { Left = 150, Top = 20, Right = 150, Bottom = 20 };
                }
            }
            this.parentid = parentid;
            this.BookMarksPage = BookMarksPage;


        }
        void addfolder_clicked(object sender, EventArgs e)
        {
            try
            {
                // An empty name skips the backend call and does nothing, while a null Text makes
                // ToString throw and ends in the catch.
                string foldername = newname_entry.Text.ToString();
                if (foldername.Length > 0)
                {
                    AddBookMarkNodeResponce addResponce = GetDataFromBackend.addFolder(parentid, foldername);
                    // A failed call has already said so.
                    if (addResponce == null)
                        return;
                    // Any status other than "1" is treated as a name that already exists.
                    if (addResponce.status.Equals("1"))
                    {

                        if (Device.RuntimePlatform == "Android")
                        {
                            DependencyService.Get<InterfaceToast>().ShowMessage("New Folder Added");
                        }
                        else
                        {
                            DisplayAlert("New Folder Added", "", "Ok");
                        }
                        // Every open popup, this one included, is closed, and then the bookmarks
                        // page is asked to reload its items.
                        PopupNavigation.Instance.PopAllAsync();
                        BookMarksPage.getItemsData();

                    }
                    else
                    {
                        if (Device.RuntimePlatform == "Android")
                        {
                            DependencyService.Get<InterfaceToast>().ShowMessage("There is a folder with the same name");
                        }
                        else
                        {
                            DisplayAlert("There is a folder with the same name", "", "Ok");
                        }
                        // Clearing the entry lets the user type another name in the same popup.
                        newname_entry.Text = "";

                    }

                }

            }
            catch (Exception)
            {


                // Every exception is reported as an empty folder name; a failed backend call has
                // returned above.
                if (Device.RuntimePlatform == "Android")
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("Folder name can’t be empty");
                }
                else
                {
                    DisplayAlert("Folder name can’t be empty", "", "Ok");
                }
            }

        }
    }
}
