/*
 * Builds the home screen by taking the content view of a new RecentlyAddedPage, stretching it to
 * fill, and hosting it inside this page's home_main_layout.
 */
using Dorrano.Pages.DetailsPages;
using Dorrano.Pages.TappedPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Pages.NewPagesDesign
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePageHandler : ContentPage
	{
        public HomePageHandler(MainDetailPage mainDetailPage)

        {
            InitializeComponent();
            var recentlyAddedPage = new RecentlyAddedPage(mainDetailPage).Content;
            recentlyAddedPage.HorizontalOptions = LayoutOptions.FillAndExpand;
            recentlyAddedPage.VerticalOptions = LayoutOptions.FillAndExpand;
            // Clearing first leaves the recently added view as the layout's only child, replacing
            // any children declared in XAML.
            home_main_layout.Children.Clear();
            home_main_layout.Children.Add(recentlyAddedPage);
            return;


        }

    }

}
