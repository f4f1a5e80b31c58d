/*
 * A StackLayout tagged with a string id, a folder name and two integer counters.
 */
using Xamarin.Forms;

namespace Dorrano.CustomLayouts
{
    class CustomStackLayout:StackLayout
    {

        public string Sta_ID { get; set; }
        public int stac_num { get; set; }
        public int child_num { get; set; }
        public string foldername { get; set; }

        public CustomStackLayout()
        {
            
        }
            /// <summary>
            /// Sets only Sta_ID and foldername, so stac_num and child_num keep their default of
            /// zero.
            /// </summary>
            public CustomStackLayout(string sta_ID, string foldername )
        {
            Sta_ID = sta_ID;
            this.foldername = foldername;

        }
    }
}
