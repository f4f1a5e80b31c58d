/*
 * Runs a tab-style detail page that shows one content view at a time in main_stackLayout, chosen
 * by taps on five items: home, messages, bookmarks, lectures and library. The currentpage field
 * holds the index of the shown view, and each tap handler rebuilds its view only when that index
 * changes. updateSelected moves the highlight from old_selected_item to the tapped item by scaling
 * the containers and swapping image names between their selected and unselected forms. The library
 * view's handler is kept in lib_handler, so the close button and the back button can put its list
 * back after set_layout has replaced it with another view. The back button restores that list,
 * closes popups or returns to home before letting the platform handle it.
 */
using System;
using System.Threading.Tasks;
using Dorrano.Data;
using Dorrano.Pages.NewPagesDesign;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Pages.DetailsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainDetailPage : ContentPage
    {
        /// <summary>
        /// old_selected_item is the item currently drawn as highlighted; current_selected_item only
        /// holds the item being switched to before it is passed to updateSelected.
        /// </summary>
        NewMasterDetailsItemsClass current_selected_item, old_selected_item;
        /// <summary>
        /// The index values are 0 home, 1 messages, 2 bookmarks, 3 lectures and 4 library. The
        /// default of 0 matches the home content the constructor shows first.
        /// </summary>
        int currentpage;

        /// <summary>
        /// masterPage is passed on to the message, bookmark, lecture and library views, and the
        /// open_master tap sets IsPresented on it, so that tap needs a master page to be given.
        /// </summary>
        public MainDetailPage(NewMasterDetailsPage masterPage = null)
        {
            InitializeComponent();

            // The toolbar is 50 units high on Android and 80 on every other platform.
            if (Device.RuntimePlatform == "Android")
            {
                this.main_toolbar.HeightRequest = 50;
            }
            else
            {
                this.main_toolbar.HeightRequest = 80;
            }
            NavigationPage.SetHasNavigationBar(this, true);
            var open_master_tap = new TapGestureRecognizer();
            open_master_tap.Tapped += (e, i) =>
            {
                masterPage.IsPresented = true;
            };
            this.open_master.GestureRecognizers.Add(open_master_tap);

            View content = new HomePageHandler(this).Content;
            content.HorizontalOptions = LayoutOptions.FillAndExpand;
            content.VerticalOptions = LayoutOptions.FillAndExpand;
            this.main_stackLayout.Children.Add(content);

            // The close tap goes back from a library details view to the library list. It reuses
            // lib_handler.Content instead of building a new handler, so it depends on a library
            // tap having set lib_handler first.
            var close_search_tap = new TapGestureRecognizer();
            close_search_tap.Tapped += (e, i) =>
            {
                this.main_stackLayout.Children.Clear();
                this.main_stackLayout.Children.Add(lib_handler.Content);
                lib_handler.is_detailsOpen = false;
                showCloseButton(false);
                setlayout_title("Library");
            };
            this.close_search_layout.GestureRecognizers.Add(close_search_tap);

            // Home starts as the highlighted item and is scaled up here, so the first
            // updateSelected call has an item to shrink and reset.
            old_selected_item = new NewMasterDetailsItemsClass(home_layout, home_image, home_text);
            // scalesize is declared further down, but field initializers run before the
            // constructor body, so it is already 1.2 here.
            this.home_layout.ScaleTo(scalesize, 250);
            var home_tap = new TapGestureRecognizer();
            home_tap.Tapped += async (e, i) =>
            {
                if (currentpage != 0)
                {
                    currentpage = 0;
                    current_selected_item = new NewMasterDetailsItemsClass(home_layout, home_image, home_text);
                    this.title_label.Text = "Home";
                    // Awaiting the highlight animation means the old item shrinks and the new one
                    // grows before the content is swapped.
                    await updateSelected(current_selected_item, "newhomeselected");
                    View homecontent = new HomePageHandler(this).Content;
                    homecontent.HorizontalOptions = LayoutOptions.FillAndExpand;
                    homecontent.VerticalOptions = LayoutOptions.FillAndExpand;
                    this.main_stackLayout.Children.Clear();
                    this.main_stackLayout.Children.Add(homecontent);
                }

            };
            this.home_layout.GestureRecognizers.Add(home_tap);

            var message_tap = new TapGestureRecognizer();
            message_tap.Tapped += async (e, i) =>
            {
                if (currentpage != 1)
                {
                    currentpage = 1;
                    current_selected_item = new NewMasterDetailsItemsClass(message_layout, message_image, message_text);
                    this.title_label.Text = "Messages";
                    await updateSelected(current_selected_item, "messagesselected");

                    View messageContent = new MessagePageHandler(masterPage).Content;
                    messageContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                    messageContent.VerticalOptions = LayoutOptions.FillAndExpand;
                    this.main_stackLayout.Children.Clear();
                    this.main_stackLayout.Children.Add(messageContent);

                }
            };
            this.message_layout.GestureRecognizers.Add(message_tap);

            var bookmark_tap = new TapGestureRecognizer();
            bookmark_tap.Tapped += async (e, i) =>
            {

                // Here the item is built before the index check, unlike home and messages, but it
                // is only used when the page actually changes.
                current_selected_item = new NewMasterDetailsItemsClass(bookmark_layout, bookmark_image, bookmark_text);
                if (currentpage != 2)
                {
                    currentpage = 2;
                    this.title_label.Text = "Bookmarks";
                    await updateSelected(current_selected_item, "Bookmarksselected");
                    View bookmarkContent = new NewBookmarksPAge(masterPage).Content;
                    bookmarkContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                    bookmarkContent.VerticalOptions = LayoutOptions.FillAndExpand;
                    this.main_stackLayout.Children.Clear();
                    this.main_stackLayout.Children.Add(bookmarkContent);
                }
            };
            this.bookmark_layout.GestureRecognizers.Add(bookmark_tap);

            var lecture_tap = new TapGestureRecognizer();
            lecture_tap.Tapped += async (e, i) =>
            {
                current_selected_item = new NewMasterDetailsItemsClass(lecture_layout, lecture_image, lecture_text);
                if (currentpage != 3)
                {
                    this.title_label.Text = "Lectures";
                    currentpage = 3;
                    await updateSelected(current_selected_item, "Lecturesselected");
                    View lectureContent = new LecturePageHandler(masterPage).Content;
                    lectureContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                    lectureContent.VerticalOptions = LayoutOptions.FillAndExpand;
                    this.main_stackLayout.Children.Clear();
                    this.main_stackLayout.Children.Add(lectureContent);
                }
            };
            this.lecture_layout.GestureRecognizers.Add(lecture_tap);

            var library_tap = new TapGestureRecognizer();
            library_tap.Tapped += async (e, i) =>
            {
                current_selected_item = new NewMasterDetailsItemsClass(library_layout, library_image, library_text);
                if (currentpage != 4)
                {
                    this.title_label.Text = "Library";
                    currentpage = 4;
                    await updateSelected(current_selected_item, "librariesselected");
                    
                    // Each visit to the library creates a new LibraryHandler. It is stored in the
                    // field so the close tap and the back button can return to its list later.
                    lib_handler = new LibraryHandler(masterPage, this);
                    lib_handler.Content.HorizontalOptions = LayoutOptions.FillAndExpand;
                    lib_handler.Content.VerticalOptions = LayoutOptions.FillAndExpand;
                    this.main_stackLayout.Children.Clear();
                    this.main_stackLayout.Children.Add(lib_handler.Content);
                }
            };
            this.library_layout.GestureRecognizers.Add(library_tap);
        }
        /// <summary>
        /// Public, so views that hold a reference to this page can change the header text.
        /// </summary>
        public void setlayout_title(String title)
        {
            this.title_label.Text = title;
        }
        /// <summary>
        /// Only the Content of the given page is shown inside this page; no navigation to that page
        /// takes place.
        /// </summary>
        public void set_layout(ContentPage setchild)
        {
            this.main_stackLayout.Children.Clear();
            this.main_stackLayout.Children.Add(setchild.Content);
        }

        /// <summary>
        /// Hex colour used for the label of the selected item.
        /// </summary>
        String selected_color = "#1F3954";
        public async Task<bool> updateSelected(NewMasterDetailsItemsClass new_item, String imageName)
        {
            showCloseButton(false);
            await this.old_selected_item.container.ScaleTo(1, 70);
            // The image source's string form holds the image name, so a Contains check finds which
            // selected image the old item shows. For example, an old item showing
            // "Lecturesselected" is switched to "Lecturesunselected". If no name matches, the
            // image is left unchanged.
            string imagetheme = old_selected_item.item_image.Source.ToString();
            if (imagetheme.Contains("newhomeselected"))
            {
                this.old_selected_item.item_image.Source = "newhomeunselected";
            }
            else if (imagetheme.Contains("messagesselected"))
            {
                this.old_selected_item.item_image.Source = "messagesunselectd";
            }
            else if (imagetheme.Contains("librariesselected"))
            {
                this.old_selected_item.item_image.Source = "libraries";
            }
            else if (imagetheme.Contains("Lecturesselected"))
            {
                this.old_selected_item.item_image.Source = "Lecturesunselected";
            }
            else if (imagetheme.Contains("Bookmarksselected"))
            {
                this.old_selected_item.item_image.Source = "Bookmarksunselected";
            }
            this.old_selected_item.string_text.TextColor = Color.DarkGray;
            // The two scale animations run one after the other: the old item goes back to 1 over
            // 70 ms, then the new item grows to scalesize over 70 ms.
            await new_item.container.ScaleTo(scalesize, 70);

            new_item.item_image.Source = imageName;
            new_item.string_text.TextColor = Color.FromHex(selected_color);
            // The new item becomes the old item for the next call. The method always returns true.
            old_selected_item = new_item;

            return true;
        }
        double scalesize = 1.2;
        LibraryHandler lib_handler;
        /// <summary>
        /// Order of checks: on the library page, an open details view is replaced by the list. On
        /// any other page, open popups are handled first and then the view returns to home.
        /// Returning true consumes the press.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            var popupNavi = PopupNavigation.Instance;
            if (currentpage == 4)
            {
                if (lib_handler.is_detailsOpen)
                {
                    this.main_stackLayout.Children.Clear();
                    this.main_stackLayout.Children.Add(lib_handler.Content);
                    lib_handler.is_detailsOpen = false;
                    setlayout_title("Library");
                    showCloseButton(false);
                    return true;
                }

            }
            else
            {

                // While popups are open and checkagreemnet returns "0", the press is consumed and
                // the popups stay open.
                if (popupNavi.PopupStack.Count > 0 && Interfaces.GetDataFromBackend.checkagreemnet().Equals("0"))
                {
                    return true;
                }
                if (popupNavi.PopupStack.Count > 0)
                {
                    // PopAllAsync is not awaited, so true is returned at once while the popups
                    // close.
                    PopupNavigation.Instance.PopAllAsync(true);
                    return true;
                }
                if (currentpage != 0)
                {
                    currentpage = 0;
                    current_selected_item = new NewMasterDetailsItemsClass(home_layout, home_image, home_text);
                    this.title_label.Text = "Home";
                    // updateSelected is not awaited because this override is synchronous, so the
                    // home content is swapped in while the highlight animation is still running.
                    updateSelected(current_selected_item, "newhomeselected");
                    View homecontent = new HomePageHandler(this).Content;
                    homecontent.HorizontalOptions = LayoutOptions.FillAndExpand;
                    homecontent.VerticalOptions = LayoutOptions.FillAndExpand;
                    this.main_stackLayout.Children.Clear();
                    this.main_stackLayout.Children.Add(homecontent);
                    return true;
                }

            }
            // Returning false lets the platform do its default back action. This happens on the
            // library page with no details open, or on the home page with no popups open.
            return false;
        }
        public void showCloseButton(bool open)
        {
            // updateSelected hides this button on every tab switch, so it stays visible only until
            // the next switch.
            this.close_search_layout.IsVisible = open;
        }
    }
}
