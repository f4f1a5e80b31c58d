using Android.App;
using Dorrano.Droid;
using Dorrano.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(NativeHelper))]

namespace Dorrano.Droid
{
    /// <summary>
    /// Android side of INativeHelper: finishes the activity and the tasks under it.
    /// </summary>
    class NativeHelper : INativeHelper
    {
        public void closeapp()
        {
            ((Activity)Forms.Context).FinishAffinity();
        }
    }
}
