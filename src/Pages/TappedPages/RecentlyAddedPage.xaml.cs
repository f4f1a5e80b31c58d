/*
 * Lists cases fetched from the backend and opens a tapped case in a web viewer. The constructor
 * queues an agreement check on the main thread, then starts a background thread that fetches the
 * cases and hands the result back to the UI thread, which either fills the list or shows the
 * no-result label. Tapping a case pushes a WebView page onto the detail page's navigation stack.
 */
using Dorrano.ApiResponceClasses;
using Dorrano.Data.SharedPrefrencePackage;
using Dorrano.Dialogs;
using Dorrano.Interfaces;
using Dorrano.Pages.DetailsPages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Pages.TappedPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecentlyAddedPage : ContentPage
    {
        Thread Getresnt;
        MainDetailPage mainDetailPage;
        public RecentlyAddedPage(MainDetailPage mainDetailPage)
        {
            InitializeComponent();
            // This lambda runs later on the main thread, so the constructor goes on either way,
            // and its return only leaves the lambda.
            Device.BeginInvokeOnMainThread(() =>
            {
                var agmentstate = GetDataFromBackend.checkagreemnet();
                if (agmentstate.Equals("0"))
                {
                    PopupNavigation.Instance.PushAsync(new LisenceDialog(), true);
                    return;
                }
            });

            this.mainDetailPage = mainDetailPage;
            if (Device.RuntimePlatform == Device.iOS)
            {
                List_resentlyAdded.Margin = new Thickness { Top = 20 };
            }
            // Because the fetch runs off the UI thread, getresent must make every UI change
            // through BeginInvokeOnMainThread.
            Getresnt = new Thread(getresent);
            Getresnt.Start();
            List_resentlyAdded.ItemTapped += List_resentlyAdded_ItemTapped;

        }
        public void getresent()
        {
            var allcases = GetDataFromBackend.GetAllcases();
            // A null result leaves the page unchanged, while an empty array hides the list and
            // shows the label.
            if (allcases != null)
            {
                if (allcases.Length == 0)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        noresult_label.IsVisible = true;
                        List_resentlyAdded.IsVisible = false;
                    });
                    return;
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    List_resentlyAdded.ItemsSource = allcases;
                });
            }
        }
        private void List_resentlyAdded_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            Allcases selectedcase = (Allcases)e.Item;
            // The viewer address joins the stored server address with the tapped case's objectID.
            WebView webView = new WebView
            {
                Source = new Uri("http://" + SharedPrefrenses.getAddress() + "/dorraNo/Viewer.aspx?viewer=Classify&studyId=" + selectedcase.objectID + "&pid=administrator")
            };
            var tabPage = new ContentPage();
            tabPage.Content = webView;
            if (Device.RuntimePlatform == "Android")
                NavigationPage.SetHasNavigationBar(tabPage, false);
            mainDetailPage.Navigation.PushAsync(tabPage);
        }
    }
}
