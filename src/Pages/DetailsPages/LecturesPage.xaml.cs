/*
 * Shows a list of lectures loaded from the backend and lets the user add, open, edit or delete
 * them through popup dialogs. The constructor wires the tap handlers and calls get_data, which
 * fills the shared lectureResults array. The XAML button handlers find the matching entry in that
 * array by sessionid. Opening downloads the file on Android and shows it in a WebView pushed onto
 * the master's navigation elsewhere. Deleting reloads the list afterwards, so lectureResults stays
 * in step with the backend.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Dorrano.Interfaces;
using Dorrano.Dialogs;
using Dorrano.ApiResponceClasses;

namespace Dorrano.Pages.DetailsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LecturesPage : ContentPage
    {
        /// <summary>
        /// Host page: used for confirmation alerts, for pushing the WebView page, and for replacing
        /// Detail when back is pressed.
        /// </summary>
        MasterDetailPage master;
        /// <summary>
        /// Last array loaded by get_data. The button handlers search it by sessionid, so it must be
        /// reloaded after any change to the backend data.
        /// </summary>
        LectureResults[] lectureResults;
        /// <summary>
        /// Resolved once per page instance, so the subscribe and unsubscribe in openclicked always
        /// act on the same object.
        /// </summary>
        IDownloader downloader = DependencyService.Get<IDownloader>();

        public LecturesPage(string catName , MasterDetailPage master)
        {
            InitializeComponent();
            this.master = master;

            NavigationPage.SetHasNavigationBar(this, false);
          
           // The add dialog gets mode 0 and no item; editclicked opens the same dialog with mode 1
           // and the selected lecture.
           TapGestureRecognizer new_files = new TapGestureRecognizer();
            new_files.Tapped += delegate
            {
                PopupNavigation.Instance.PushAsync(new AddNewLectureDialog(this, 0 , null));
            };
            add_lecture.GestureRecognizers.Add(new_files);


            lecture_list.ItemTapped += Lecture_list_ItemTapped;

            // Loads the list during construction, so lectureResults is set before any tap handler
            // can read it.
            get_data();


        }

        /// <summary>
        /// Closes every open popup first; an alert appears only when the file was not saved, and a
        /// successful save does nothing more.
        /// </summary>
        void Downloader_OnFileDownloaded(object sender, DownloadEventArgs e)
        {
            PopupNavigation.Instance.PopAllAsync();
           
            if (!e.FileSaved)
            {
                DisplayAlert("internal Storge/Downloaded_dorrano_file",
                    "Error while saving the file", "Close");
                return;
            }


        }

        /// <summary>
        /// An empty result hides the list and shows noresult_label; otherwise the new array becomes
        /// the list's ItemsSource.
        /// </summary>
        public void get_data()
        {

            lectureResults = GetDataFromBackend.getsearch_lecture();
            if( lectureResults.Length==0)
            {
                noresult_label.IsVisible = true;
                lecture_list.IsVisible = false;

            }
            else
            {
                noresult_label.IsVisible = false;
                lecture_list.IsVisible = true;
                lecture_list.ItemsSource = lectureResults;

            }
        

        }

        void Lecture_list_ItemTapped(object sender, ItemTappedEventArgs e)
        {

            // The list is bound to LectureResults items, so the tapped item casts directly.
            LectureResults selectedItem = (LectureResults)e.Item;
            PopupNavigation.Instance.PushAsync(new chooseoptionDialog(this, selectedItem, null,null));
        }
        
        public void openclicked(LectureResults selected_item) {


            if (Device.RuntimePlatform == "Android")
            {
                // Subscribe for a notification when download is completed
                downloader.OnFileDownloaded -= Downloader_OnFileDownloaded;
                // Removing before adding keeps exactly one subscription, so opening several
                // lectures does not run the handler once per earlier open. The handler is attached
                // before the download starts, so a failure raised inside DownloadFile is heard.
                downloader.OnFileDownloaded += Downloader_OnFileDownloaded;
                downloader.DownloadFile(selected_item.lecturePath, "Downloaded_dorrano_file", selected_item.title);

            }
            else
            {
               
               

                WebView webView = new WebView
                {
                    Source = selected_item.lecturePath
                };

                var content = new ContentPage();
                content.Content = webView;

                this.master.Navigation.PushAsync(content);
                
             
            }
        }

        public void editclicked(LectureResults selected_item)
        {
           
            // Marshals the push onto the UI thread, whichever thread calls editclicked.
            Device.BeginInvokeOnMainThread(() =>
            {
                PopupNavigation.Instance.PushAsync(new AddNewLectureDialog(this, 1, selected_item));

            });

        }

        /// <summary>
        /// Cancel leaves everything unchanged. Ok deletes by sessionid and then calls get_data, so
        /// both the list and lectureResults drop the removed lecture.
        /// </summary>
        public async void deleteclicked(LectureResults selected_item) {



            bool delete_option = await master.DisplayAlert("Delete Lecture", "Are You Sure ?", "Ok", "Cancel"); //displaying massage

            if (delete_option)
            {

                GetDataFromBackend.deletelecture(selected_item.sessionid);
                get_data();


            }
        }

        void deleteButton(object sender, EventArgs e)
        {
            // The sessionid is read from the first child Label of the image's parent StackLayout.
            // The loop acts on the first match only; if nothing matches, no action is taken.
            Image image = (Image)sender;
            StackLayout parents = (StackLayout)image.Parent;
            Label ids = (Label)parents.Children[0];

            for (int i = 0; i < lectureResults.Length; i++)
            {

                if (lectureResults[i].sessionid.Equals(ids.Text.ToString()))
                {
                    deleteclicked(lectureResults[i]);
                    return;
                }
            }

        }

        void openbutton(object sender, EventArgs e)
        {
            // Here the sender is the cell's StackLayout, so the id Label is the first child of its
            // second child, one level deeper than for the image buttons.
            StackLayout cell = sender as StackLayout;
            StackLayout parents = cell.Children[1] as StackLayout;
            Label ids = parents.Children[0] as Label;

            for (int i = 0; i < lectureResults.Length; i++)
            {

                if (lectureResults[i].sessionid.Equals(ids.Text.ToString()))
                {
                    openclicked(lectureResults[i]);
                    return;
                }
            }
          

        }

        void editbutton(object sender, EventArgs e)
        {
            Image image = (Image)sender;
            StackLayout parents = (StackLayout)image.Parent;
            Label ids = (Label)parents.Children[0];
            for (int i = 0; i < lectureResults.Length; i++)
            {

                if (lectureResults[i].sessionid.Equals(ids.Text.ToString()))
                {
                    editclicked(lectureResults[i]);
                    return;
                }
            }


            
        }

        void next_10_index_button(object sender, EventArgs e)
        {
          

        }

        void previus_10_index_button(object sender, EventArgs e)
        {
         

        }

        /// <summary>
        /// Always returns true, so the system never handles back itself. With popups open it only
        /// closes them; otherwise it replaces master.Detail with a new MainDetailPage.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {

            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAllAsync();
              
            }
            else
            {
                master.Detail = new MainDetailPage(null);
            }
            return true;
        }
    }

}
