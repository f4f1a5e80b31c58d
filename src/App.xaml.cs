using Dorrano.Data.SharedPrefrencePackage;
using Dorrano.Pages.NewPagesDesign;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>
        /// Opens the main page when remember-me was saved at the last login, else the login page.
        /// </summary>
        public App()
        {
            InitializeComponent();
            if (SharedPrefrenses.getmainPAge().Equals(SharedPrefrenses.mainpage))
            {
                MainPage = new NavigationPage(new NewMasterDetailsPage());
            }
            else
            {
                MainPage = new NavigationPage(new LoginPage());
            }
        }
    }
}
