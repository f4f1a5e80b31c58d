/*
 * Builds a library screen as a three-column grid of folder icons from menu items fetched from the
 * backend, wrapped in a scroll view. The constructor fetches the items, lays out one
 * image-and-label cell per item, and tags each cell with the item's ID and name. Tapping a cell
 * runs Tap_Tapped, which reads those tags from the tapped cell to open a LibraryPage inside the
 * shared MainDetailPage and set its close button and title.
 */
using Dorrano.ApiClasses;
using Dorrano.CustomLayouts;
using Dorrano.Interfaces;
using Dorrano.Pages.DetailsPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Pages.NewPagesDesign
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LibraryHandler : ContentPage
    {

        /// <summary>
        /// Filled once in the constructor from the backend; Childs is its data array, read by
        /// position while cells are built.
        /// </summary>
        MenuItemsClass MenuItemsResults;
        LiblaryChild[] Childs;

        NewMasterDetailsPage masterPage;
        MainDetailPage mainDetailPage;

        /// <summary>
        /// Set to true when a folder is opened; nothing in this class sets it back to false.
        /// </summary>
        public bool is_detailsOpen;

        /// <summary>
        /// The backend call and the whole layout build run synchronously here, so the page content
        /// exists as soon as the constructor returns.
        /// </summary>
        public LibraryHandler(NewMasterDetailsPage masterPage, MainDetailPage mainDetailPage)
        {
            InitializeComponent();
            this.masterPage = masterPage;
            this.mainDetailPage = mainDetailPage;

            //BuildLayout
            Grid layout_grid = new Grid
            {
                Margin = 10,
                ColumnSpacing = 10,
                BackgroundColor = Color.White,
                RowSpacing = 10,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            //Create Rows
            layout_grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Auto) });
            layout_grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Auto) });
            layout_grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Auto) });
            layout_grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Auto) });

            //Create Columns
            layout_grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            layout_grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            layout_grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            //Get Layout View Data
            MenuItemsResults = GetDataFromBackend.getmenuitem();

            // An empty array gives zero rows, so only the fixed rows are present and no cells are
            // added.
            Childs = MenuItemsResults.data;

            // Ceiling division by three columns: for 7 items, 7 / 3 = 2 and the remainder 1 adds a
            // row, giving 3 rows with one cell in the last.
            int rowsCount = Childs.Length / 3;
            int folderIndex = 0;
            if ((Childs.Length % 3) != 0)
            {
                rowsCount++;
            }

            for (int i = 0; i < rowsCount; i++)
            {
                layout_grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }); ;
                for (int j = 0; j < 3; j++)
                {
                    // The item's ImagePath is parsed as a URI and the image is loaded from it.
                    Image imageIcon = new Image
                    {
                        Source = ImageSource.FromUri(new System.Uri(Childs[folderIndex].ImagePath)),
                        WidthRequest = 60,
                        HeightRequest = 60,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                    };

                    Label IconName = new Label
                    {
                        HorizontalTextAlignment = TextAlignment.Center,
                        LineBreakMode = LineBreakMode.WordWrap,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.Center,
                        Text = Childs[folderIndex].Name,
                        TextColor = Color.Gray
                    };

                    // Each cell gets its own recognizer, but all share Tap_Tapped, which tells
                    // cells apart by the sender.
                    TapGestureRecognizer iconclick = new TapGestureRecognizer();
                    iconclick.Tapped += Tap_Tapped;

                    CustomStackLayout cell = new CustomStackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand
                    };

                    cell.GestureRecognizers.Add(iconclick);
                    // The ID and name are kept on the cell so the tap handler needs no lookup into
                    // Childs.
                    cell.child_num = Childs[folderIndex].ID;
                    cell.foldername = Childs[folderIndex].Name;
                    cell.Children.Add(imageIcon);
                    cell.Children.Add(IconName);
                    // Arguments are column then row, so j picks the column and i the row.
                    layout_grid.Children.Add(cell, j, i);




                    folderIndex++;
                    // Stops filling a partial last row; only the inner loop exits, and the outer
                    // loop ends because rowsCount already counts that row.
                    if (folderIndex >= Childs.Length)
                    {
                        break;
                    }
                }
                }
                // The grid goes inside a scroll view so rows taller than the screen can still be
                // reached.
                ScrollView scrollView = new ScrollView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                scrollView.Content = layout_grid;

                Content = scrollView;

            }

            private void Tap_Tapped(object sender, System.EventArgs e)
            {
            // The sender is the tapped cell, since the recognizer was added to it.
            CustomStackLayout layout = ((CustomStackLayout)sender);
            LibraryPage page = new LibraryPage(layout.child_num, masterPage, "Library");
            // The new page is shown before the close button and title are set on the detail page.
            mainDetailPage.set_layout(page);
            is_detailsOpen = true;
            mainDetailPage.showCloseButton(true);
            mainDetailPage.setlayout_title(layout.foldername);
        }
        }
}
