/*
 * Builds a library search page for one category from criteria fetched once. The constructor wires
 * tap handlers, then getdata loads the criteria into AllCriterias and stores the first subcategory
 * and modality names in shared preferences, and initialize fills the filter pickers from that same
 * object. When subcategories exist, initialize adds the first one as a tappable entry, preselects
 * the first modality and subcategory as removable chips through setall, and calls Search. Results
 * grow page by page as the last shown item scrolls into view, driven by pagedescriptions and
 * page_num.
 */
using Dorrano.ApiResponceClasses;
using Dorrano.CustomLayouts;
using Dorrano.Data.SharedPrefrencePackage;
using Dorrano.Interfaces;
using Dorrano.Models;
using Dorrano.Pages.NewPagesDesign;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Pages.DetailsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LibraryPage : ContentPage
    {
        /// <summary>
        /// Category passed to the criteria fetch in getdata.
        /// </summary>
        int categoryId;
        AllCriterias AllCriterias;
        NewMasterDetailsPage master;
        /// <summary>
        /// Full result array and its per-page index ranges, both read by
        /// Result_search_list_ItemAppearing to append the next page.
        /// </summary>
        SearchResult[] searchresult;
        List<pagedescription> pagedescriptions;
        /// <summary>
        /// Chips currently shown for chosen modalities and subcategories, each carrying the item's
        /// name and ID as strings.
        /// </summary>
        List<CustomStackLayout> List_selectedModality;
        List<CustomStackLayout> List_selectedCategory;
        /// <summary>
        /// Track whether each dropdown arrow is in its turned (open) state; the arrow tap handlers
        /// flip them.
        /// </summary>
        bool open_moda = false;
        bool open_path = false;
        /// <summary>
        /// Index into pagedescriptions of the next page to append.
        /// </summary>
        int page_num = 0;
        /// <summary>
        /// Set by setall once the first subcategory and modality have been preselected as chips.
        /// </summary>
        bool patholohyiscontainAll;
        bool iscontainAll; 
        int page_delimiter = 9;
        public LibraryPage(int catid, NewMasterDetailsPage master , string catName="Library")
        {
            InitializeComponent();
            categoryId = catid;
            List_selectedModality = new List<CustomStackLayout>();
            List_selectedCategory = new List<CustomStackLayout>();
            this.master = master;
            NavigationPage.SetHasNavigationBar(this, false);
            TapGestureRecognizer tgr = new TapGestureRecognizer();
            tgr.Tapped += (e, i) => {
                master.Detail = new MainDetailPage(null);
            };
            TapGestureRecognizer tgr1 = new TapGestureRecognizer();
            tgr1.Tapped += (e, i) => {
                master.IsPresented = true;
            };
            TapGestureRecognizer tgr2 = new TapGestureRecognizer();
            tgr2.Tapped += (e, i) => {
                search_scroll.IsVisible = false;
                result_scroll.IsVisible = true;
            };
            // Closing the search panel hides the filter scroll and shows the results scroll.
            close_search_layout.GestureRecognizers.Add(tgr2);
            result_search_list.ItemTapped += Result_search_list_ItemTapped;
            result_search_list.ItemAppearing += Result_search_list_ItemAppearing;
            // getdata must run before initialize, because initialize and setall index into
            // AllCriterias.
            getdata();
            initialize();
            TapGestureRecognizer tgpathology = new TapGestureRecognizer();
            tgpathology.Tapped += Tgr_pathology_arrow_Tapped;
            pathology_arrow.GestureRecognizers.Add(tgpathology);
            TapGestureRecognizer tgmodality = new TapGestureRecognizer();
            tgmodality.Tapped += Tgr_modality_arrow_Tapped;
            modality_arrow.GestureRecognizers.Add(tgmodality);
        }
        /// <summary>
        /// Toggles the modality arrow: opening sets the flag before the 100 ms rotation to 180
        /// degrees, while closing clears it only after the rotation back to 0. The text becomes a
        /// single space when open and empty when closed.
        /// </summary>
        async void Tgr_modality_arrow_Tapped(object sender, EventArgs e)
        {
            if (open_moda == false)
            {
                open_moda = true;
                modality_textsearch.Text = " ";
                await modality_arrow.RotateTo(180, 100);
            }
            else
            {
                await modality_arrow.RotateTo(0, 100);
                open_moda = false;
                modality_textsearch.Text = "";
            }
        }
        async void Tgr_pathology_arrow_Tapped(object sender, EventArgs e)
        {
            // Every tap starts a 70 ms rotation to 180 degrees without awaiting it, before the
            // branch below runs its own awaited rotation.
            pathology_arrow.RotateTo(180, 70);
            if (open_path == false)
            {
                await pathology_arrow.RotateTo(180, 100);
                open_path = true;
                pathology_textsearch.Text = " ";
            }
            else
            {
                await pathology_arrow.RotateTo(0, 100);
                open_path = false;
                pathology_textsearch.Text = "";
            }
        }
        /// <summary>
        /// Adds chips for the first modality and the first subcategory to their selected layouts,
        /// showing each scroll first if hidden. Each chip is a CustomStackLayout holding a label
        /// and a cancel image, wrapped in a rounded Frame and also recorded in the matching
        /// selection list. It needs both modalitylst and subcategorylst to have at least one entry.
        /// </summary>
        void setall()
        {
            if (scroll_modalitiy_layout.IsVisible == false)
            {
                scroll_modalitiy_layout.IsVisible = true;
            }
            Label lable2 = new Label();
            lable2.Text = AllCriterias.modalitylst[0].ModalityName;
            lable2.TextColor = Color.Black;
            Image cancel2 = new Image { Margin = new Thickness(3, 0, 0, 0), HeightRequest = 14, WidthRequest = 14, Source = "cancelblack.png" };
            TapGestureRecognizer tgcancel2 = new TapGestureRecognizer();
            // The cancel image of the modality chip uses the modality cancel handler; the
            // subcategory chip below uses the pathology one.
            tgcancel2.Tapped += Tgr_cancel_image_Tapped;
            cancel2.GestureRecognizers.Add(tgcancel2);
            CustomStackLayout innerStack2 = new CustomStackLayout { Orientation = StackOrientation.Horizontal };
            innerStack2.foldername = AllCriterias.modalitylst[0].ModalityName;
            innerStack2.Sta_ID = AllCriterias.modalitylst[0].ModalityID.ToString();
            innerStack2.Children.Add(lable2);
            innerStack2.Children.Add(cancel2);
            List_selectedModality.Add(innerStack2);
            Frame myframe2 = new Frame { BorderColor = Color.LightGray, Padding = new Thickness(5, 3, 5, 3), CornerRadius = 20, HorizontalOptions = LayoutOptions.Center, HasShadow = false, BackgroundColor = Color.White };
            myframe2.Content = innerStack2;
            selected_modality_layout.Children.Add(myframe2);
            if (scroll_pathology_layout.IsVisible == false)
            {
                scroll_pathology_layout.IsVisible = true;
            }
            Label lable = new Label();
            lable.Text = AllCriterias.subcategorylst[0].SubCategoryName;
            lable.TextColor = Color.Black;
            Image cancel = new Image { Margin = new Thickness(3, 0, 0, 0), HeightRequest = 14, WidthRequest = 14, Source = "cancelblack.png" };
            TapGestureRecognizer tgcancel = new TapGestureRecognizer();
            tgcancel.Tapped += Tgr_cancel_imagepathology_Tapped;
            cancel.GestureRecognizers.Add(tgcancel);
            CustomStackLayout innerStack = new CustomStackLayout { Orientation = StackOrientation.Horizontal };
            innerStack.foldername = AllCriterias.subcategorylst[0].SubCategoryName;
            innerStack.Sta_ID = AllCriterias.subcategorylst[0].SubCategoryID.ToString();
            innerStack.Children.Add(lable);
            innerStack.Children.Add(cancel);
            List_selectedCategory.Add(innerStack);
            Frame myframe = new Frame { BorderColor = Color.LightGray, Padding = new Thickness(5, 3, 5, 3), CornerRadius = 20, HorizontalOptions = LayoutOptions.Center, HasShadow = false, BackgroundColor = Color.White };
            myframe.Content = innerStack;
            selected_pathology_layout.Children.Add(myframe);
            // Record that the preselected entries are present.
            patholohyiscontainAll = true;
            iscontainAll = true;
        }
        void Result_search_list_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Items in the list are SearchResult objects, so the tapped item is cast directly.
            SearchResult resultselected = (SearchResult)e.Item;
            // The viewer address joins the stored server address with the tapped result's
            // ObjectID; the page opens in a WebView.
            WebView web = new WebView { Source = new Uri(String.Concat("http://", SharedPrefrenses.getAddress(), "/dorraNo/Viewer.aspx?viewer=Classify&studyId=", resultselected.ObjectID, "&pid=administrator")) };
            var listPage = new ContentPage { Content = web };
            // Only Android hides the navigation bar on the pushed viewer page.
            if (Device.RuntimePlatform == Device.Android)
                NavigationPage.SetHasNavigationBar(listPage, false);
            // The viewer is pushed on the master page's navigation stack.
            master.Navigation.PushAsync(listPage);
        }
        public void getdata()
        {
            // The criteria call returns its result directly, so the constructor waits for it
            // before building the filters.
            AllCriterias = GetDataFromBackend.getlibrarycriteria(categoryId);
            // Only subcategorylst is checked for entries, yet modalitylst[0] is read as well.
            if (AllCriterias.subcategorylst.Length != 0)
            {
                SharedPrefrenses.SetsubcategoryselectedItems(AllCriterias.subcategorylst[0].SubCategoryName);
                SharedPrefrenses.SetmodailityselectedItems(AllCriterias.modalitylst[0].ModalityName);
            }

        }
        /// <summary>
        /// When the last shown item appears, appends the next page of results. For example, with 9
        /// items shown and pagedescriptions[page_num] spanning 9 to 17, the new list holds 18 items
        /// and page_num advances by one. Once page_num reaches pagedescriptions.Count, no more
        /// items are added.
        /// </summary>
        void Result_search_list_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var item = e.Item as SearchResult;
            // A result of one page is shown as the array itself; a longer one as the list of the pages shown so far.
            var shown = result_search_list.ItemsSource as List<SearchResult>;

            // searchresult must already be set here, since its Length is read before the null
            // check on the shown list.
            if (searchresult.Length > 0 && shown != null)
            {
                if (item == shown[(shown.Count - 1)])
                {
                    if (page_num < pagedescriptions.Count)
                    {
                        // A new list is built and assigned because a plain List raises no change
                        // notifications, so adding to the bound list would not refresh the view.
                        List<SearchResult> last_page = new List<SearchResult>(shown);
                        // Both bounds are inclusive.
                        for (int i = pagedescriptions[page_num].startindex; i <= pagedescriptions[page_num].endindex; i++)
                        {
                            last_page.Add(searchresult[i]);
                        }

                        result_search_list.ItemsSource = last_page;
                        page_num++;
                    }
                }

            }
        }
      
        /// <summary>
        /// Fills every filter picker from AllCriterias and, when subcategories exist, sets up the
        /// default selection and first search.
        /// </summary>
        public void initialize()
        {
            TapGestureRecognizer tgr = new TapGestureRecognizer();
            tgr.Tapped += Tgrview_search_layout_Tapped;
            // Tapping this layout runs the search-view handler.
            view_search_layout.GestureRecognizers.Add(tgr);

            TapGestureRecognizer tgopenpath = new TapGestureRecognizer();
            tgopenpath.Tapped += Tgropen_pathology_list_Tapped;
            TapGestureRecognizer tgopenmodality = new TapGestureRecognizer();
            tgopenmodality.Tapped += Tgropen_Modality_list_Tapped;
            // Each picker below shows one text field projected from a criteria array, in the
            // array's order.
            string[] publisheds = new string[AllCriterias.systemUserlst.Length];
            for (int z = 0; z < AllCriterias.systemUserlst.Length; z++)
            {
                publisheds[z] = AllCriterias.systemUserlst[z].FirstName;
            }
            published_picker.ItemsSource = publisheds;
            published_picker.SelectedIndex = 0;
            string[] dateArray = new string[AllCriterias.dateAddedlst.Length];
            for (int i = 0; i < AllCriterias.dateAddedlst.Length; i++)
            {
                dateArray[i] = AllCriterias.dateAddedlst[i].Name;
            }
            date_added_picker.ItemsSource = dateArray;
            // The date picker defaults to its last entry instead of the first; with an empty list
            // this gives -1, meaning no selection.
            date_added_picker.SelectedIndex = (AllCriterias.dateAddedlst.Length - 1);
            string[] foldersArray = new string[AllCriterias.folderslst.Length];
            for (int i = 0; i < AllCriterias.folderslst.Length; i++)
            {
                foldersArray[i] = AllCriterias.folderslst[i].Name;
            }
            folders_picker.ItemsSource = foldersArray;
            folders_picker.SelectedIndex = 0;
            string[] severity = new string[AllCriterias.Severitylst.Length];
            for (int i = 0; i < AllCriterias.Severitylst.Length; i++)
            {
                severity[i] = AllCriterias.Severitylst[i].SeverityName;
            }
            rating_picker.ItemsSource = severity;
            rating_picker.SelectedIndex = 0;
            string[] sex = new string[AllCriterias.sexlst.Length];
            for (int i = 0; i < AllCriterias.sexlst.Length; i++)
            {
                sex[i] = AllCriterias.sexlst[i].Name;
            }
            sex_picker.ItemsSource = sex;
            sex_picker.SelectedIndex = 0;

            // The age comparison operators are fixed strings added through Items, unlike the other
            // pickers, which use ItemsSource.
            age_picker.Items.Add(">");
            age_picker.Items.Add("<");
            age_picker.Items.Add(">=");
            age_picker.Items.Add("<=");
            age_picker.Items.Add("=");
            age_picker.SelectedIndex = 0;
            string[] heystology = new string[AllCriterias.approvallst.Length];
            for (int i = 0; i < AllCriterias.approvallst.Length; i++)
            {
                heystology[i] = AllCriterias.approvallst[i].LevelName;
            }
            hestology_picker.ItemsSource = heystology;
            hestology_picker.SelectedIndex = 0;

            // The first subcategory becomes a tappable entry in the pathology search results.
            if (AllCriterias.subcategorylst.Length != 0)
            {
                CustomStackLayout innerStack2 = new CustomStackLayout(AllCriterias.subcategorylst[0].SubCategoryID.ToString(), AllCriterias.subcategorylst[0].SubCategoryName);
                Label lable2 = new Label { Text = AllCriterias.subcategorylst[0].SubCategoryName };
                innerStack2.Children.Add(lable2);
                TapGestureRecognizer tgStack1 = new TapGestureRecognizer();
                tgStack1.Tapped += Tgr_selectitempathology_Tapped;
                innerStack2.GestureRecognizers.Add(tgStack1);
                searchpathology_result_layout.Children.Add(innerStack2);
                // setall adds the chips before Search runs, so the first search sees them; the
                // return skips the empty-data branch.
                setall();
                Search(new Button() { Text = "Search" });
                return;
            }
            else
            {
                // With no subcategories, the pathology search field shows a notice and is
                // disabled, and no search runs.
                pathology_textsearch.Text = "No Data Found";
                pathology_textsearch.IsEnabled = false;
            }
            return;
        }

       
    }
}
