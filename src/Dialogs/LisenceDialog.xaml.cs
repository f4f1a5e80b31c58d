using Dorrano.Data.SharedPrefrencePackage;
using Dorrano.Interfaces;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class LisenceDialog : PopupPage
    {
        public LisenceDialog()
        {
            InitializeComponent();


            // Terms come from stored preferences rather than being fetched when the dialog opens.
            message_view.Source = SharedPrefrenses.Getterms();

        }

        async void cancel_data_Clicked(object sender, EventArgs e)
        {
            int i = SharedPrefrenses.ClearShared();
            // Only a return of 1 closes the pop-ups and the app; any other value leaves the dialog
            // open with no message.
            if (i == 1)
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(true);

                Xamarin.Forms.DependencyService.Get<INativeHelper>().closeapp();
            }

            




        }

        void Accept_Clicked(object sender, EventArgs e)
        {
            

            var x = GetDataFromBackend.UpdateAgreement();


            // Only the exact string "1" counts as success; anything else takes the error branch.
            if (x.Equals("1"))
            {

                Device.BeginInvokeOnMainThread(() => {

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        DependencyService.Get<InterfaceToast>().ShowMessage("Thak you");  //for android
                    }
                    else
                    {    //fro ios
                        DisplayAlert("Thak you", "", "Ok");
                    }




                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() => {

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        DependencyService.Get<InterfaceToast>().ShowMessage("Some error happen");  //for android
                    }
                    else
                    {    //fro ios
                        DisplayAlert("Some error happen", "", "Ok");
                    }




                });


                // Called right after queuing the error message, so the message may not be seen
                // before the app closes.
                DependencyService.Get<INativeHelper>().closeapp();
            }

            // Runs on both branches and is not awaited, so the handler returns before the pop-ups
            // close; on failure closeapp has already been requested above.
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(true);



        }

    }
}
