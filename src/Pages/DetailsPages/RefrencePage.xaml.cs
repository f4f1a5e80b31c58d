/*
 * Shows a paged, filterable list of references from GetDataFromBackend, with a title toolbar and a
 * search toolbar that slide in and out in place of each other. The constructor wires the gestures,
 * then getItemsData loads categories, specialties and system users, and inizialize turns them into
 * picker lists that each start with "All". search turns the picker positions into the fields
 * catId, speid, provid and title and loads page 1. When the last row appears, the ItemAppearing
 * handler sends those same fields again to fetch the next page. Tapping a row stores it in
 * selected_item and opens a chooser dialog holding this page, and open, edit and delete act on
 * that stored row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dorrano.ApiResponceClasses;
using Dorrano.Dialogs;
using Dorrano.Interfaces;
using Dorrano.Pages.NewPagesDesign;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Pages.DetailsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RefrencePage : ContentPage
    {
        /// <summary>
        /// Host master-detail page, used to show the drawer and, on back, to return to the main
        /// page.
        /// </summary>
        private NewMasterDetailsPage master;
        /// <summary>
        /// Title filter sent to the backend; empty until search reads the entry.
        /// </summary>
        private string title = "";
        /// <summary>
        /// Rows per request; page_num is the last page loaded and search resets it to 1.
        /// </summary>
        private int page_size = 10;
        private int page_num = 1;

        /// <summary>
        /// The defaults match the "All" values that search assigns.
        /// </summary>
        private string catId = "-1";
        private string speid = "0";
        private string provid = "0";

        /// <summary>
        /// These arrays keep the order of the picker lists minus the leading "All", so picker index
        /// i maps to array index i - 1; they stay null if the load fails.
        /// </summary>
        private RefrenceCtcategory[] Category;
        private RefrenceSpeciality[] Speciality;
        private RefrenceLssystemuser[] SystemUsers;
        private referenceSearch[] referenceSearches;
        /// <summary>
        /// Every row loaded so far, across all pages; each search replaces it with a new
        /// collection.
        /// </summary>
        private ObservableCollection<referenceSearch> resultsearch;

        /// <summary>
        /// Set when a row is tapped; open, edit and delete read it.
        /// </summary>
        private referenceSearch selected_item;
        IDownloader downloader = DependencyService.Get<IDownloader>();

        /// <summary>
        /// Picker item lists built by inizialize, each with "All" at index 0.
        /// </summary>
        List<string> slist_catg;
        List<string> slist_spec;
        List<string> slist_prov;

        public RefrencePage(string catName, NewMasterDetailsPage master)
        {
            InitializeComponent();
            // The toolbar is taller on non-Android platforms.
            if (Device.RuntimePlatform == Device.Android)
            {
                main_toolbar.HeightRequest = 50;
            }
            else {
                main_toolbar.HeightRequest = 80;
            }
            this.master = master;

            // The page draws its own toolbars in place of the navigation bar.
            NavigationPage.SetHasNavigationBar(this, false);

            var tgr_open_master = new TapGestureRecognizer();

            tgr_open_master.Tapped += (object e, EventArgs i) => {
                master.Detail = new MainDetailPage(null);
            };

            var tgr_open_drawer = new TapGestureRecognizer();

            tgr_open_drawer.Tapped += (object e, EventArgs i) => {
                master.IsPresented = true;
            };

            // Of the gestures built here, only the drawer one goes on open_master.
            open_master.GestureRecognizers.Add(tgr_open_drawer);

            var tgr_close_search_layout = new TapGestureRecognizer();

            // Closing the search panel shows the current results again without running a new
            // query.
            tgr_close_search_layout.Tapped += (object e, EventArgs i) => {
                search_layout.IsVisible = false;
                result_layout.IsVisible = true;
                close_search_layout.IsVisible = false;
                search_filter_img.IsVisible = true;

            };

            close_search_layout.GestureRecognizers.Add(tgr_close_search_layout);

         
            var tgr_add_floatingbuton = new TapGestureRecognizer();

            tgr_add_floatingbuton.Tapped += (object e, EventArgs i) => {
                // Mode 0 with no item; the edit paths pass mode 1 and an existing row.
                PopupNavigation.Instance.PushAsync(new AddNewRefDialog(this, 0, null));
            };

            add_floatingbuton.GestureRecognizers.Add(tgr_add_floatingbuton);

            title_label.Text = catName;
            result_search_list.ItemTapped += Result_search_list_ItemTapped;

            var tgr_search_filter_img = new TapGestureRecognizer();

            tgr_search_filter_img.Tapped += Tgr_search_filter_img_Tapped;

            search_filter_img.GestureRecognizers.Add(tgr_search_filter_img);

            var tgr_close_search_layout_filter = new TapGestureRecognizer();

            tgr_close_search_layout_filter.Tapped += Tgr_close_search_layout_filter_Tapped;

            close_search_layout_filter.GestureRecognizers.Add(tgr_close_search_layout_filter);

            var tgrcategory = new TapGestureRecognizer();

            tgrcategory.Tapped += (object e, EventArgs i) => {
                if (Device.RuntimePlatform == Device.Android)
                {
                    PopupNavigation.Instance.PushAsync(new DialogPickerSelect("Category", slist_catg, this, null));
                }
            };

            var tgrspecialty = new TapGestureRecognizer();

            tgrspecialty.Tapped += (object e, EventArgs i) => {
                if (Device.RuntimePlatform == Device.Android)
                {
                    PopupNavigation.Instance.PushAsync(new DialogPickerSelect("Specialty", slist_spec, this, null));
                }
            };

            var tgrprovider = new TapGestureRecognizer();

            tgrprovider.Tapped += (object e, EventArgs i) => {
                if (Device.RuntimePlatform == Device.Android)
                {
                    PopupNavigation.Instance.PushAsync(new DialogPickerSelect("Provider", slist_prov, this, null));
                }
            };

            // getItemsData must run before search, which indexes the loaded arrays by picker
            // position.
            getItemsData();
            search();
            // Subscribed after the first search, so resultsearch already exists when rows start
            // appearing.
            result_search_list.ItemAppearing += Result_search_list_ItemAppearing;
        }

        private void Result_search_list_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // The handler checks the row against the last row held in resultsearch.
            var item = e.Item as referenceSearch;

            if (resultsearch.Count != 0)
            {
                // Is this the last element?
                if (item == resultsearch[resultsearch.Count - 1])
                {
                    page_num++;
                    // For example, with 10 per page, page_num 3 asks
                    // for rows 21 to 30 of the same filtered result.
                    var next_page = GetDataFromBackend.getreferenceSearch(catId, speid, provid, title, page_num.ToString(), page_size.ToString());

                    // An empty page adds nothing, and the list stays as it is.
                    if (next_page.Count() > 0)
                    {
                        for (int i = 0; i < next_page.Length; i++)
                        {
                            resultsearch.Add(next_page[i]);
                        }

                        result_search_list.ItemsSource = resultsearch;
                    }

                }
            }
        }
        /// <summary>
        /// The chooser dialogs pass the id as selected_num. search rebuilds catId, speid and provid
        /// from the pickers, so a value set here is used only by paging until the next search.
        /// </summary>
        public void setCategoryData(string selected_name, string selected_num) {
            catId = selected_num;
        }

        public void setspecialtyData(string selected_name, string selected_num)
        {
            speid = selected_num;
        }

        public void setproviderData(string selected_name, string selected_num) {
            provid = selected_num;
        }
        /// <summary>
        /// Each await runs in turn: the search bar moves up 100 units over 250 ms and is hidden,
        /// then the main bar moves up, is shown, and slides back to 0 over 100 ms.
        /// </summary>
        private async void Tgr_close_search_layout_filter_Tapped(object sender, EventArgs e)
        {

            await search_toolbar.TranslateTo(0, -100, 250, null);
            search_toolbar.IsVisible = false;

            await main_toolbar.TranslateTo(0, -100, 250, null);
            main_toolbar.IsVisible = true;
            await main_toolbar.TranslateTo(0, 0, 100);
        }

        /// <summary>
        /// Same sequence as the close handler with the two toolbars swapped.
        /// </summary>
        private async void Tgr_search_filter_img_Tapped(object sender, EventArgs e)
        {

            await main_toolbar.TranslateTo(0, -100, 250, null);
            main_toolbar.IsVisible = false;

            await search_toolbar.TranslateTo(0, -100, 250, null);
            search_toolbar.IsVisible = true;
            await search_toolbar.TranslateTo(0, 0, 100);
        }

        /// <summary>
        /// Needs Category, Speciality and SystemUsers to be non-null, so it is called only after a
        /// successful load. For example, categories A and B give ["All", "A", "B"], and choosing
        /// "B" (index 2) later selects Category[1].
        /// </summary>
        public void inizialize()
        {
            var tgrview_search_layout = new TapGestureRecognizer();

            tgrview_search_layout.Tapped += Tgrview_search_layout_Tapped;

            // This gesture is attached only when the load succeeds.
            view_search_layout.GestureRecognizers.Add(tgrview_search_layout);

            //getting the lists
            //Category
            slist_catg = new List<string>();

            slist_catg.Add("All");

            for (int i = 0; i < Category.Length; i++)
            {
                slist_catg.Add(Category[i].CategoryName);
            }

            //specialty
            slist_spec = new List<string>();

            slist_spec.Add("All");

            for (int i = 0; i < Speciality.Length; i++)
            {
                slist_spec.Add(Speciality[i].SpecialityName);
            }

            //Provider
            slist_prov = new List<string>();

            slist_prov.Add("All");

            for (int i = 0; i < SystemUsers.Length; i++)
            {
                // The provider list shows only the first name, so two users with the same first
                // name look alike.
                slist_prov.Add(SystemUsers[i].SystemUserFirstName);
            }

            // Starting at index 0 makes the first search unfiltered.
            categroy_picker.ItemsSource = slist_catg;
            categroy_picker.SelectedIndex = 0;
            specialty_picker.ItemsSource = slist_spec;
            specialty_picker.SelectedIndex = 0;
            provider_picker.ItemsSource = slist_prov;
            provider_picker.SelectedIndex = 0;
        }

        public void getItemsData()
        {
            // Status "1" means success; any other status leaves the arrays null and the pickers
            // without items.
            GetRefrenceLoad refLoad = GetDataFromBackend.referenceLoad();

            if (refLoad.status.Equals("1"))
            {
                Category = refLoad.data.lsObjectCategory;
                Speciality = refLoad.data.lsContactSpeciality;
                SystemUsers = refLoad.data.lsSystemUsers;
                inizialize();
            }
        }

        /// <summary>
        /// Opens the search panel and hides the results and the filter icon.
        /// </summary>
        private void Tgrview_search_layout_Tapped(object sender, EventArgs e)
        {
            search_filter_img.IsVisible = false;
            search_layout.IsVisible = true;
            result_layout.IsVisible = false;
            close_search_layout.IsVisible = true;
        }

        private void edit_button_clicked(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            // This relies on the cell layout: the button's parent must be a StackLayout whose
            // fourth child is a Label holding the reference id, looked up among every loaded row,
            // the pages added by scrolling too.
            StackLayout mysl = (StackLayout)button.Parent;
            Label buttonContainid = (Label)mysl.Children[3];

            // Single throws if no loaded row, or more than one, has this id.
            var item = resultsearch.Single(s => s.RefID.Equals(buttonContainid.Text.ToString()));

            PopupNavigation.Instance.PushAsync(new AddNewRefDialog(this, 1, item));

        }

        /// <summary>
        /// Runs the query with the current pickers and entry, then restores the filter icon.
        /// </summary>
        private void search_button_cliced(object sender, EventArgs e)
        {
            search_filter_img.IsVisible = true;
            search();
            close_search_layout.IsVisible = false;
        }

        public void open()
        {

            // The download handler is subscribed once, before the download starts, so it runs once
            // per download and also hears a download that fails at once.
            if (Device.RuntimePlatform == Device.Android)
            {
                downloader.OnFileDownloaded -= Downloader_OnFileDownloaded;
                downloader.OnFileDownloaded += Downloader_OnFileDownloaded;
                // On Android the file is saved under a fixed folder name, with the row's title as
                // the file name.
                downloader.DownloadFile(selected_item.referenceFileName, "Downloaded_dorrano_file", selected_item.title);
            }
            else
            {
                // Other platforms open the file's address in a WebView on a new pushed page.
                var webView = new WebView
                {
                    Source = selected_item.referenceFileName,
                };


                var webPage = new ContentPage();
                webPage.Content = webView;

                Navigation.PushAsync(webPage);
            }
        }

        public void search()
        {
            search_layout.IsVisible = false;
            result_layout.IsVisible = true;
            // A new search always starts from the first page.
            page_num = 1;

            // Unfiltered values differ: category uses "-1", while specialty and provider use "0".
            // These are the values sent to the backend for "All", also when the lists did not
            // load and the pickers have no selection.
            if (categroy_picker.SelectedIndex <= 0)
            {
                catId = "-1";
            }
            else
            {
                // For example, picker index 3 sends Category[2].CategoryID.
                catId = Category[categroy_picker.SelectedIndex - 1].CategoryID.ToString();
            }

            if (specialty_picker.SelectedIndex <= 0)
            {
                speid = "0";
            }
            else {
                speid = Speciality[specialty_picker.SelectedIndex - 1].SpecialityID.ToString();
            }

            if (provider_picker.SelectedIndex <= 0)
            {
                provid = "0";
            }
            else
            {
                provid = SystemUsers[provider_picker.SelectedIndex - 1].SystemUserID.ToString();
            }

            // If the entry's Text is null, ToString throws and the catch keeps the previous title.
            try {
                title = ref_title_entry.Text.ToString();
            } catch(Exception) {

            }

            // Page "1" is asked for explicitly, in the same size that paging uses.
            referenceSearches = GetDataFromBackend.getreferenceSearch(catId, speid, provid, title, "1", page_size.ToString());
            resultsearch = new ObservableCollection<referenceSearch>();

            // The empty-result label replaces the list; the old collection is dropped either way.
            if (referenceSearches.Length == 0)
            {
                no_result_found.IsVisible = true;
                result_search_list.IsVisible = false;
            }
            else
            {
                no_result_found.IsVisible = false;
                result_search_list.IsVisible = true;

                for (int i = 0; i < referenceSearches.Length; i++)
                {
                    resultsearch.Add(referenceSearches[i]);
                }
                result_search_list.ItemsSource = resultsearch;
            }
        }

        public void addtoevent() {
            
        }

        public async void delete() {
            // DisplayAlert returns true only for "Ok".
            bool answer = await DisplayAlert("Delete reference", "Are you sure ?", "Ok", "Cancel");
            if (answer) {

                // After the delete, the list is reloaded from page 1 with the current filters, so
                // the removed row goes away.
                GetDataFromBackend.DeleteReference(selected_item.RefID);
                page_num = 1;
                search();
            }
            
        }

        public void edit() {
            // Opens the same dialog as the edit button, in mode 1, for the tapped row.
            PopupNavigation.Instance.PushAsync(new AddNewRefDialog(this, 1, selected_item));
        }
        private void Result_search_list_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The chooser dialog gets this page and the row, so its actions can call open, edit or
            // delete.
            selected_item = (referenceSearch)e.Item;
            PopupNavigation.Instance.PushAsync(new chooseoptionDialog(null, null, this, selected_item));
        }

        private void Downloader_OnFileDownloaded(object sender, DownloadEventArgs e)
        {
            // All popups close whether or not the file was saved; an alert is shown only on
            // failure.
            PopupNavigation.Instance.PopAllAsync(true);
            if (!e.FileSaved)
            {
                DisplayAlert("internal Storge/Downloaded_dorrano_file", "Error while saving the file", "Close");
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Back first closes any open popups, and otherwise returns to the main page. Returning
            // true stops the default back navigation in both cases.
            var popupStack = PopupNavigation.Instance.PopupStack;

            if (popupStack.Count > 0)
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
