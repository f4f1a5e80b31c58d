/*
 * Shows a WebView that loads index.html from a base URL supplied by the platform's IBaseUrl
 * service.
 */
using Dorrano.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Viewer : ContentPage
    {
       
        

        public Viewer()
        {
            InitializeComponent();

            // The base URL is joined by plain concatenation, so it must end with a separator.
            wView.Source = DependencyService.Get<IBaseUrl>().Get() + "index.html";

            wView.Navigated += (s, o) =>
            {
            };
        }
    }
}
