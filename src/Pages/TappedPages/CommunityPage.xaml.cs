/*
 * Community tab page: after the XAML loads, send_post's click awaits a Yes/No alert, and
 * Clicekd_addvideoorphoto shows a platform toast through DependencyService, then a Yes/No alert.
 */
using Dorrano.CustomLayouts;
using Dorrano.Interfaces;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Pages.TappedPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommunityPage : ContentPage
    {

        

        public CommunityPage()
        {
            // This must run first, because send_post exists only once the XAML has been loaded.
            InitializeComponent();

            send_post.Clicked += async (e, i) =>
            {
                var answer = await DisplayAlert("Defult Address", "do you want to Set This Address As Defult ?", "Yes", "No");

            };
        }

        void Clicekd_addvideoorphoto(object sender, EventArgs e)
        {
            DependencyService.Get<InterfaceToast>().ShowMessage("tesst");
            DisplayAlert("Attach File", "whitch Kind Do You Want To Attach", "Yes", "No");
        }

        void Send_post(object sender, EventArgs e)
        {

        }
    }
}
