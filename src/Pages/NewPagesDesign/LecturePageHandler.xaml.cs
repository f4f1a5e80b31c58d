/*
 * Hosts two tab headers above main_layout, which shows the content of either a LecturesPage or a
 * PublicLecturePage. The constructor highlights the first tab and loads its content. Each tap
 * handler checks currentpage and, on a change, calls handleupdateview to move the highlight before
 * swapping the content. The handlers and handleupdateview share selected_item and
 * last_selected_item.
 */
using Dorrano.Data;
using Dorrano.Pages.DetailsPages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Pages.NewPagesDesign
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LecturePageHandler : ContentPage
    {
        NewMasterDetailsPage mainDetailPage;
        NewMasterDetailsItemsClass selected_item;
        NewMasterDetailsItemsClass last_selected_item;

        /// <summary>
        /// Index of the tab whose content is shown. The default 0 matches the first tab loaded by
        /// the constructor, so tapping that tab first does nothing.
        /// </summary>
        int currentpage;
        /// <summary>
        /// Scale for the highlighted tab text; handleupdateview scales it back to 1 when the tab is
        /// deselected.
        /// </summary>
        double scalesize = 1.2;
        public LecturePageHandler(NewMasterDetailsPage mainDetailPage)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, true);
            this.mainDetailPage = mainDetailPage;


            // The first tab starts highlighted, so the first switch has a previous item to reset.
            last_selected_item = new NewMasterDetailsItemsClass(mylec_layout, mylec_text, mylecline_layout);

            last_selected_item.string_text.ScaleTo(scalesize, 70);

            last_selected_item.string_text.TextColor = Color.FromHex("#0A9C8F");
            last_selected_item.line.BackgroundColor = Color.FromHex("#0A9C8F");

            // Only the Content view of a new page is embedded; the page itself is not navigated
            // to.
            main_layout.Children.Add((new LecturesPage("", mainDetailPage)).Content);


            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += async (e, i) =>
            {
                // Skips re-highlighting and rebuilding when the active tab is tapped again.
                if (currentpage != 0)
                {
                    currentpage = 0;

                    selected_item = new NewMasterDetailsItemsClass(mylec_layout, mylec_text, mylecline_layout);

                    await handleupdateview(selected_item);

                    // Clearing before Add keeps exactly one tab's content in main_layout.
                    main_layout.Children.Clear();

                    main_layout.Children.Add((new LecturesPage("", mainDetailPage)).Content);
                }

            };

            mylec_layout.GestureRecognizers.Add(tap);




            TapGestureRecognizer publicLectures_tap = new TapGestureRecognizer();
            publicLectures_tap.Tapped += async (e, i) =>
            {
                if (currentpage != 1)
                {
                    currentpage = 1;

                    selected_item = new NewMasterDetailsItemsClass(publec_layout, publec_text, publecline_layout);
                    await handleupdateview(selected_item);

                    main_layout.Children.Clear();
                    main_layout.Children.Add((new PublicLecturePage("", mainDetailPage)).Content);
                }

            };

            publec_layout.GestureRecognizers.Add(publicLectures_tap);
        }





        /// <summary>
        /// Shrinks and greys the previous tab, then enlarges and colors the new one. Each 70 ms
        /// animation is awaited, so they run one after the other. Always returns true.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> handleupdateview(NewMasterDetailsItemsClass itemselected)
        {
            await last_selected_item.string_text.ScaleTo(1, 70);

            last_selected_item.string_text.TextColor = Color.Gray;
            last_selected_item.line.BackgroundColor = Color.LightGray;


            await itemselected.string_text.ScaleTo(scalesize, 70);


            itemselected.string_text.TextColor = Color.FromHex("#0A9C8F");
            itemselected.line.BackgroundColor = Color.FromHex("#0A9C8F");

            // Callers set selected_item to the same object they pass in, so the next switch resets
            // this tab.
            last_selected_item = selected_item;

            return true;
        }




    }
}
