/*
 * Shows a public lecture search screen. On construction it loads category and speciality lists
 * from the backend, fills two pickers with an "All" entry followed by the loaded names, and runs a
 * first search. search() turns the picker positions back into backend IDs, adds the author text,
 * and binds the returned lectures to the list. Tapping a lecture downloads it through the platform
 * downloader on Android, or otherwise opens it in a web view pushed on the master page's
 * navigation. The back button goes from results to the form, and from the form replaces the
 * master's detail with the main page.
 */
using System;
using System.Collections.Generic;
using Dorrano.ApiResponceClasses;
using Dorrano.Interfaces;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Dorrano.Interfaces.GetDataFromBackend;

namespace Dorrano.Pages.DetailsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PublicLecturePage : ContentPage
    {
        /// <summary>
        /// Resolved once per page, so the same downloader instance carries the file-downloaded
        /// handler across every tap.
        /// </summary>
        IDownloader downloader = DependencyService.Get<IDownloader>();
        /// <summary>
        /// Kept alongside the picker lists so that picker position i maps to element i-1 of these
        /// arrays, because position 0 is "All".
        /// </summary>
        Lsobjectcategory[] lsobjectcategories;
        Lscontactspeciality[] lscontactspecialities;
        MasterDetailPage master;
        /// <summary>
        /// Names shown in the pickers and handed to the popup dialogs; they stay null if the
        /// criteria load does not return status "1".
        /// </summary>
        List<String> S_ctcategories;
        List<String> S_specialities;


        public PublicLecturePage(String catName,MasterDetailPage master ) {
            InitializeComponent();
            this.master = master;
            //Disable the Nav bar and prevent the auto set of title
            NavigationPage.SetHasNavigationBar(this, false);

            TapGestureRecognizer tappedForSearch = new TapGestureRecognizer();
            // Tapping the search strip shows the form and hides the results.
            tappedForSearch.Tapped += (e, i) => {
                search_layout.IsVisible = true;
                result_layout.IsVisible = false;
            };
            view_search_layout.GestureRecognizers.Add(tappedForSearch);

            TapGestureRecognizer tappedForCloseSearch = new TapGestureRecognizer();
            tappedForCloseSearch.Tapped += (e, i) => {
                search_layout.IsVisible = false;
                result_layout.IsVisible = true;
            };
            close_search_layout.GestureRecognizers.Add(tappedForCloseSearch);

            // Runs synchronously in the constructor, after the toggle recognizers exist, and ends
            // with a search when the load succeeds.
            getItemsData();


            TapGestureRecognizer selectedCateg = new TapGestureRecognizer();
            // On Android only, opens a popup picker with the category names and this page; other
            // platforms do nothing on tap.
            selectedCateg.Tapped += (e, i) => {
                if (Device.RuntimePlatform == Device.Android)
                {
                    PopupNavigation.Instance.PushAsync(new Dialogs.DialogPickerSelect("Category", S_ctcategories,null, this), true);
                }
            };


            TapGestureRecognizer selectedSpec = new TapGestureRecognizer();
            selectedSpec.Tapped += (e, i) => {
                if (Device.RuntimePlatform == Device.Android)
                {
                    PopupNavigation.Instance.PushAsync(new Dialogs.DialogPickerSelect("specialty", S_specialities, null, this), true);
                }
            };
        }

        public void setcateg(String categ_selected,String selected_num)
        {
        }
        public void setspeic(String spe_selected,String selected_num)
        {
        }


        public void getItemsData()
        {
            // Status "1" marks success; any other status leaves the arrays, pickers and results
            // untouched and runs no search.
            GetPublicLectureResponce res = GetDataFromBackend.publicLectureLoadCreiteria();

            if (res.status.Equals("1"))
            {
                lsobjectcategories = res.data.lsObjectCategory;
                lscontactspecialities = res.data.lsContactSpeciality;
                // Must run before search(), which reads the arrays through the picker positions.
                inizialize();
                    search(); 
            }
          
        }


        //chargement initial des category au chargement du page
        public void inizialize()
        {
            S_ctcategories = new List<string>();
            // "All" shifts each loaded name by one: with categories A and B the list is All, A, B,
            // and position 2 maps to lsobjectcategories[1].
            S_ctcategories.Add("All");
            for (int i = 0; i < lsobjectcategories.Length; i++)
            {
                S_ctcategories.Add(lsobjectcategories[i].CategoryName);
            }

            picker_lsobjectcategories.ItemsSource = S_ctcategories;
            // Starting on "All" makes the first search unfiltered.
            picker_lsobjectcategories.SelectedIndex = 0;


            //for specialities

            S_specialities = new List<string>();
            S_specialities.Add("All");
            for (int i = 0; i < lscontactspecialities.Length; i++)
            {
                S_specialities.Add(lscontactspecialities[i].SpecialityName);
            }

            picker_lscontactspecialities.ItemsSource = S_specialities;
            picker_lscontactspecialities.SelectedIndex = 0;

        }


        void search_button_cliced(object sender,EventArgs e)
        {
            search();
        }


        //Evennement Event tap occuring in the lecture list
        void Lecture_list_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            LectureSearch selectedItem = (LectureSearch)e.Item;

            if (Device.RuntimePlatform == Device.Android)
            {
                // Detach before attaching so repeated taps on lectures do not register the same
                // handler several times, which would show one alert per duplicate; both come
                // before the download starts, so one that fails at once is heard.
                downloader.OnFileDownloaded -= Downloader_OnFileDownloaded;
                // Subscribing before DownloadFile is called means a result raised during the call
                // still reaches the handler.
                downloader.OnFileDownloaded += Downloader_OnFileDownloaded;
                downloader.DownloadFile(selectedItem.lecturePath, "Downloaded_dorrano_file", selectedItem.title);
            }
            else
            {
                // Off Android the lecture path is loaded directly as the web view's source.
                WebView webView = new WebView { Source = selectedItem.lecturePath };
                ContentPage page = new ContentPage();
                page.Content = webView;
                master.Navigation.PushAsync(page);
            }
        }


        //Action en cas de telechargement du fichier
        private void Downloader_OnFileDownloaded(object sender, DownloadEventArgs e)
        {
            // Only a failed save is reported; a successful download shows nothing.
            if (!e.FileSaved)
            {
                DisplayAlert("internal Storge/Downloaded_dorrano_file", "Error while saving the file", "Close");

            }
        }




        protected override bool OnBackButtonPressed()
        {

            // Returning true below stops the default back navigation in both branches.
            if (result_layout.IsVisible == true)
            {
                search_layout.IsVisible = true;
                result_layout.IsVisible = false;
            }
            else {
                // From the search form, back swaps the master's detail to a new main page instead
                // of popping this page.
                this.master.Detail = new MainDetailPage(null);
            

            }

            return true;

        }




        public void search ()
        {
            // The results view is shown even when nothing is found, so the no-result label becomes
            // visible.
            search_layout.IsVisible = false;
            result_layout.IsVisible = true;
            int selectedCateg;
            int selectedspeciality;

            if (picker_lsobjectcategories.SelectedIndex <= 0)
            {
                // -1 is sent to the backend when "All" is chosen, or when the lists did not load,
                // meaning no category filter.
                selectedCateg = -1;
            }else {
               // Example: picker position 3 selects lsobjectcategories[2] and sends its
               // CategoryID.
               selectedCateg = lsobjectcategories[picker_lsobjectcategories.SelectedIndex-1].CategoryID;
            }

            if (picker_lscontactspecialities.SelectedIndex <= 0)
            {
                selectedspeciality = -1;
            }
            else

            {
                selectedspeciality = lscontactspecialities[picker_lscontactspecialities.SelectedIndex-1].SpecialityID;
            }
            string author;
            // A null Text makes ToString throw, which is caught and becomes an empty author.
            try
               {
                   author = Author_entry.Text.ToString(); 
            }
            catch (Exception) {
                author = "";
            }

            // The IDs go as strings, with "-1" for an unfiltered field.
            LectureSearch[] responses = GetDataFromBackend.getPublic_search(selectedCateg.ToString(),selectedspeciality.ToString(), author);
            if (responses.Length == 0)
            {
                no_result_found.IsVisible = true;
                lecture_list.IsVisible = false;

            }
            else
            {
                no_result_found.IsVisible = false;
                lecture_list.IsVisible = true;
                lecture_list.ItemsSource = responses;
                // Detaching first keeps repeated searches from stacking the tap handler, which
                // would start one download per copy.
                lecture_list.ItemTapped -= Lecture_list_ItemTapped;
                lecture_list.ItemTapped += Lecture_list_ItemTapped;
            }


        }










    }
}
