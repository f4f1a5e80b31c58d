/*
 * Creates the library page's controls in code and keeps each one a handler may need in a field.
 * The pathology and modality entries carry different fromwhere values and feed one shared
 * text-changed handler. Their suggestion lists and chip scrollers start hidden.
 */
using Xamarin.Forms;
using Dorrano.CustomLayouts;

namespace Dorrano.Pages.DetailsPages
{
    public partial class LibraryPage : ContentPage
    {
        Image close_search_layout, pathology_arrow, modality_arrow;
        CustomEntry pathology_textsearch, modality_textsearch, keyword_entry, acrcode_entry, age_entry;
        StackLayout selected_pathology_layout, searchpathology_result_layout, selected_modality_layout, searchmodality_result_layout, text_back, result_scroll;
        /// <summary>
        /// Each of these fields stays null until InitializeComponent assigns it, so it must run
        /// before any other code touches them.
        /// </summary>
        ScrollView scroll_pathology_layout, scroll_modalitiy_layout, search_scroll;
        Picker published_picker, date_added_picker, folders_picker, rating_picker, sex_picker, age_picker, hestology_picker;
        Checkbox diagnoses_checkbox, Report_checkbox, DDx_checkbox, Pediatric_checkbox;
        Frame age_stacklayout, view_search_layout;
        Label no_result_found;
        ListView result_search_list;

        /// <summary>
        /// Builds the page in code: filter form scrolls above a results area, which starts hidden;
        /// all three search buttons share one handler.
        /// </summary>
        private void InitializeComponent()
        {
            var fieldTextColor = Color.FromHex("#1F3853");
            var buttonColor = Color.FromHex("#0A9C8F");

            var filterLayout = new StackLayout
            {
                IsVisible = true,
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(10, 10, 0, 0)
            };

            #region Header
            var headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            headerLayout.Children.Add(new Label
            {
                Text = "Please filter your search ",
                TextColor = Color.FromHex("#344B63"),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            });
            close_search_layout = new Image
            {
                Source = "closepopup.png",
                Margin = new Thickness(0, 0, 10, 0),
                HorizontalOptions = LayoutOptions.End
            };
            headerLayout.Children.Add(close_search_layout);
            filterLayout.Children.Add(headerLayout);
            #endregion

            #region Pathology
            var pathologyLayout = new StackLayout { Orientation = StackOrientation.Vertical };
            var pathologyRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            pathologyRow.Children.Add(new Label
            {
                Text = "Pathology:",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13,
                TextColor = Color.Gray
            });
            pathology_textsearch = new CustomEntry
            {
                fromwhere = "pathology",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            pathology_textsearch.TextChanged += searchlayoutModality_changed;
            pathologyRow.Children.Add(pathology_textsearch);
            pathology_arrow = new Image
            {
                Source = "arrow",
                HeightRequest = 15,
                WidthRequest = 15
            };
            pathologyRow.Children.Add(pathology_arrow);
            pathologyLayout.Children.Add(pathologyRow);

            selected_pathology_layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            scroll_pathology_layout = new ScrollView
            {
                IsVisible = false,
                Orientation = ScrollOrientation.Horizontal,
                Content = selected_pathology_layout
            };
            pathologyLayout.Children.Add(scroll_pathology_layout);

            searchpathology_result_layout = new StackLayout
            {
                IsVisible = false,
                BackgroundColor = Color.LightGray,
                Orientation = StackOrientation.Vertical
            };
            pathologyLayout.Children.Add(searchpathology_result_layout);

            filterLayout.Children.Add(new Frame
            {
                HasShadow = false,
                BackgroundColor = Color.White,
                Padding = new Thickness(10, 5, 5, 5),
                CornerRadius = 5,
                Margin = new Thickness(10),
                BorderColor = Color.LightGray,
                Content = pathologyLayout
            });
            #endregion

            #region Modality
            var modalityLayout = new StackLayout { Orientation = StackOrientation.Vertical };
            var modalityRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            modalityRow.Children.Add(new Label
            {
                Text = "Modality:",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13,
                TextColor = Color.Gray
            });
            modality_textsearch = new CustomEntry
            {
                fromwhere = "modality",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            modality_textsearch.TextChanged += searchlayoutModality_changed;
            modalityRow.Children.Add(modality_textsearch);
            modality_arrow = new Image
            {
                Source = "arrow",
                HeightRequest = 15,
                WidthRequest = 15
            };
            modalityRow.Children.Add(modality_arrow);
            modalityLayout.Children.Add(modalityRow);

            selected_modality_layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            scroll_modalitiy_layout = new ScrollView
            {
                IsVisible = false,
                Orientation = ScrollOrientation.Horizontal,
                Content = selected_modality_layout
            };
            modalityLayout.Children.Add(scroll_modalitiy_layout);

            searchmodality_result_layout = new StackLayout
            {
                IsVisible = false,
                BackgroundColor = Color.LightGray,
                Orientation = StackOrientation.Vertical
            };
            modalityLayout.Children.Add(searchmodality_result_layout);

            filterLayout.Children.Add(new Frame
            {
                HasShadow = false,
                BackgroundColor = Color.White,
                Padding = new Thickness(10, 5, 5, 5),
                CornerRadius = 5,
                Margin = new Thickness(10),
                BorderColor = Color.LightGray,
                Content = modalityLayout
            });
            #endregion

            #region Published by
            var publishedRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            publishedRow.Children.Add(new Label
            {
                Text = "Published by:",
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.Gray
            });
            published_picker = new Picker
            {
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = fieldTextColor
            };
            publishedRow.Children.Add(published_picker);
            publishedRow.Children.Add(new Image
            {
                Source = "arrow",
                HeightRequest = 12,
                WidthRequest = 12,
                Margin = new Thickness(0, 0, 5, 0)
            });
            filterLayout.Children.Add(new Frame
            {
                HasShadow = false,
                BackgroundColor = Color.White,
                Padding = new Thickness(10, 6, 6, 6),
                CornerRadius = 5,
                Margin = new Thickness(10),
                BorderColor = Color.LightGray,
                Content = publishedRow
            });
            #endregion

            #region Date added
            var dateAddedRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            dateAddedRow.Children.Add(new Label
            {
                Text = "Date added:",
                FontSize = 13,
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            date_added_picker = new Picker
            {
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = fieldTextColor
            };
            dateAddedRow.Children.Add(date_added_picker);
            dateAddedRow.Children.Add(new Image
            {
                Source = "arrow",
                HeightRequest = 12,
                WidthRequest = 12,
                Margin = new Thickness(0, 0, 5, 0)
            });
            filterLayout.Children.Add(new Frame
            {
                HasShadow = false,
                BackgroundColor = Color.White,
                Padding = new Thickness(10, 6, 6, 6),
                CornerRadius = 5,
                Margin = new Thickness(10),
                BorderColor = Color.LightGray,
                Content = dateAddedRow
            });
            #endregion

            #region Folders
            var foldersRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            foldersRow.Children.Add(new Label
            {
                Text = "Folders:",
                FontSize = 13,
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            folders_picker = new Picker
            {
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = fieldTextColor
            };
            foldersRow.Children.Add(folders_picker);
            foldersRow.Children.Add(new Image
            {
                Source = "arrow",
                HeightRequest = 12,
                WidthRequest = 12,
                Margin = new Thickness(0, 0, 5, 0)
            });
            filterLayout.Children.Add(new Frame
            {
                HasShadow = false,
                BackgroundColor = Color.White,
                Padding = new Thickness(10, 6, 6, 6),
                CornerRadius = 5,
                Margin = new Thickness(10),
                BorderColor = Color.LightGray,
                Content = foldersRow
            });
            #endregion

            #region Keyword
            var keywordRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            keywordRow.Children.Add(new Label
            {
                Text = "Keyword:",
                FontSize = 13,
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            keyword_entry = new CustomEntry
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = fieldTextColor
            };
            keywordRow.Children.Add(keyword_entry);
            filterLayout.Children.Add(new Frame
            {
                HasShadow = false,
                BackgroundColor = Color.White,
                Padding = new Thickness(10, 6, 6, 6),
                CornerRadius = 5,
                Margin = new Thickness(10),
                BorderColor = Color.LightGray,
                Content = keywordRow
            });
            #endregion

            #region Report options
            var optionsRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(10)
            };
            diagnoses_checkbox = new Checkbox { HorizontalOptions = LayoutOptions.Start };
            diagnoses_checkbox.SetValue(Checkbox.TextProperty, "Diagnosis");
            diagnoses_checkbox.SetValue(Checkbox.CheckedProperty, (bool?)true);
            optionsRow.Children.Add(diagnoses_checkbox);
            Report_checkbox = new Checkbox { HorizontalOptions = LayoutOptions.CenterAndExpand };
            Report_checkbox.SetValue(Checkbox.TextProperty, "Report");
            Report_checkbox.SetValue(Checkbox.CheckedProperty, (bool?)true);
            optionsRow.Children.Add(Report_checkbox);
            DDx_checkbox = new Checkbox { HorizontalOptions = LayoutOptions.End };
            DDx_checkbox.SetValue(Checkbox.TextProperty, "DDx");
            DDx_checkbox.SetValue(Checkbox.CheckedProperty, (bool?)true);
            optionsRow.Children.Add(DDx_checkbox);
            filterLayout.Children.Add(optionsRow);
            #endregion

            #region Rating
            var ratingRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            ratingRow.Children.Add(new Label
            {
                Text = "Rating:",
                FontSize = 13,
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            rating_picker = new Picker
            {
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = fieldTextColor
            };
            ratingRow.Children.Add(rating_picker);
            ratingRow.Children.Add(new Image
            {
                Source = "arrow",
                HeightRequest = 12,
                WidthRequest = 12,
                Margin = new Thickness(0, 0, 5, 0)
            });
            filterLayout.Children.Add(new Frame
            {
                HasShadow = false,
                BackgroundColor = Color.White,
                Padding = new Thickness(10, 6, 6, 6),
                CornerRadius = 5,
                Margin = new Thickness(10),
                BorderColor = Color.LightGray,
                Content = ratingRow
            });
            #endregion

            #region ACR code
            var acrRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            acrRow.Children.Add(new Label
            {
                Text = "ACR code:",
                FontSize = 13,
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            acrcode_entry = new CustomEntry
            {
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = fieldTextColor
            };
            acrRow.Children.Add(acrcode_entry);
            filterLayout.Children.Add(new Frame
            {
                HasShadow = false,
                BackgroundColor = Color.White,
                Padding = new Thickness(10, 6, 6, 6),
                CornerRadius = 5,
                Margin = new Thickness(10),
                BorderColor = Color.LightGray,
                Content = acrRow
            });
            #endregion

            #region Sex
            var sexRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            sexRow.Children.Add(new Label
            {
                Text = "Sex:",
                FontSize = 13,
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            sex_picker = new Picker
            {
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = fieldTextColor
            };
            sexRow.Children.Add(sex_picker);
            sexRow.Children.Add(new Image
            {
                Source = "arrow",
                HeightRequest = 12,
                WidthRequest = 12,
                Margin = new Thickness(0, 0, 5, 0)
            });
            filterLayout.Children.Add(new Frame
            {
                HasShadow = false,
                BackgroundColor = Color.White,
                Padding = new Thickness(10, 6, 6, 6),
                CornerRadius = 5,
                Margin = new Thickness(10),
                BorderColor = Color.LightGray,
                Content = sexRow
            });
            #endregion

            #region Pediatric
            Pediatric_checkbox = new Checkbox { Margin = new Thickness(15, 10, 10, 10) };
            Pediatric_checkbox.SetValue(Checkbox.TextProperty, "Pediatric");
            Pediatric_checkbox.SetValue(Checkbox.CheckedProperty, (bool?)false);
            Pediatric_checkbox.CheckedChanged += PediatricCheckbox_CheckedChanged;
            filterLayout.Children.Add(Pediatric_checkbox);
            #endregion

            #region Age
            var ageRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            ageRow.Children.Add(new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 15,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = "Age ",
                HorizontalOptions = LayoutOptions.Start
            });
            age_picker = new Picker
            {
                FontSize = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent
            };
            ageRow.Children.Add(new Frame
            {
                BorderColor = Color.Gray,
                Padding = new Thickness(1),
                BackgroundColor = Color.White,
                MinimumWidthRequest = 40,
                CornerRadius = 5,
                Content = age_picker
            });
            age_entry = new CustomEntry
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Keyboard = Keyboard.Telephone
            };
            ageRow.Children.Add(age_entry);
            age_stacklayout = new Frame
            {
                HasShadow = false,
                BackgroundColor = Color.White,
                Padding = new Thickness(10, 6, 6, 6),
                CornerRadius = 5,
                Margin = new Thickness(10),
                BorderColor = Color.LightGray,
                Content = ageRow
            };
            filterLayout.Children.Add(age_stacklayout);
            #endregion

            #region Histology
            var histologyRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            histologyRow.Children.Add(new Label
            {
                Text = "Histology:",
                FontSize = 13,
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            hestology_picker = new Picker
            {
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = fieldTextColor
            };
            histologyRow.Children.Add(hestology_picker);
            histologyRow.Children.Add(new Image
            {
                Source = "arrow",
                HeightRequest = 12,
                WidthRequest = 12,
                Margin = new Thickness(0, 0, 5, 0)
            });
            filterLayout.Children.Add(new Frame
            {
                HasShadow = false,
                BackgroundColor = Color.White,
                Padding = new Thickness(10, 6, 6, 6),
                CornerRadius = 5,
                Margin = new Thickness(10),
                BorderColor = Color.LightGray,
                Content = histologyRow
            });
            #endregion

            #region Search buttons
            var buttonsRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(5)
            };
            var searchButton = new Button
            {
                Margin = new Thickness(5, 0, 5, 0),
                Text = "Search",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 5,
                BackgroundColor = buttonColor,
                TextColor = Color.White
            };
            searchButton.Clicked += search_button_cliced;
            buttonsRow.Children.Add(searchButton);
            var featuredButton = new Button
            {
                Margin = new Thickness(5, 0, 5, 0),
                Text = "Featured",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 5,
                BackgroundColor = buttonColor,
                TextColor = Color.White
            };
            featuredButton.Clicked += search_button_cliced;
            buttonsRow.Children.Add(featuredButton);
            var allBodyButton = new Button
            {
                Margin = new Thickness(5, 0, 5, 0),
                Text = "All Body",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 5,
                BackgroundColor = buttonColor,
                TextColor = Color.White
            };
            allBodyButton.Clicked += search_button_cliced;
            buttonsRow.Children.Add(allBodyButton);
            filterLayout.Children.Add(buttonsRow);
            #endregion

            text_back = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            text_back.Children.Add(filterLayout);

            search_scroll = new ScrollView
            {
                IsVisible = true,
                Margin = new Thickness(0, 0, 0, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = ScrollOrientation.Vertical,
                Content = text_back
            };

            #region Results
            var advancedSearchLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.Transparent
            };
            advancedSearchLayout.Children.Add(new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = "Advanced Search",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = Color.White
            });
            advancedSearchLayout.Children.Add(new Image
            {
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20,
                Margin = new Thickness(5),
                HeightRequest = 20,
                Source = new FileImageSource { File = "search.png" }
            });
            view_search_layout = new Frame
            {
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10),
                BackgroundColor = buttonColor,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(10),
                CornerRadius = 25,
                Content = advancedSearchLayout
            };

            no_result_found = new Label
            {
                IsVisible = false,
                Text = "No Result Found",
                FontAttributes = FontAttributes.Bold,
                FontSize = 15,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var resultTemplate = new ResultTemplate { root = this };
            result_search_list = new ListView
            {
                Margin = new Thickness(6, 0, 5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                SeparatorColor = Color.White,
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(resultTemplate.LoadDataTemplate)
            };

            result_scroll = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            result_scroll.Children.Add(view_search_layout);
            result_scroll.Children.Add(no_result_found);
            result_scroll.Children.Add(result_search_list);
            #endregion

            var pageLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            pageLayout.Children.Add(search_scroll);
            pageLayout.Children.Add(result_scroll);
            Content = pageLayout;
        }
    }
}
