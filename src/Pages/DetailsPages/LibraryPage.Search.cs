/*
 * Drives the library page's search form. Typing in the pathology or modality entry rebuilds a list
 * of tappable rows from the AllCriterias lists, leaving out names that are already picked. Tapping
 * a row turns it into a removable tag: its inner stack goes into List_selectedCategory or
 * List_selectedModality and its frame into the matching selected layout. Search then reads the
 * entries, the pickers, the checkboxes and those two lists, calls
 * GetDataFromBackend.Getsearch_library, and switches from search_scroll to result_scroll. The back
 * button and the view-search tap switch back again, so the two scroll views are never visible
 * together.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using Dorrano.Data.SharedPrefrencePackage;
using Dorrano.Interfaces;
using Dorrano.Pages.NewPagesDesign;
using Dorrano.Pages.SearchPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Dorrano.ApiResponceClasses;
using Dorrano.CustomLayouts;
using Dorrano.Models;

namespace Dorrano.Pages.DetailsPages
{
    public partial class LibraryPage : ContentPage
    {
        /// <summary>
        /// Both search entries share this handler and are told apart by CustomEntry.fromwhere. The
        /// result layout is cleared and rebuilt from the full criteria list on each keystroke, so
        /// rows never build up across calls.
        /// </summary>
        private  void searchlayoutModality_changed(object sender, TextChangedEventArgs e)
        {
            var newtext = e.NewTextValue;
            CustomEntry entry = (CustomEntry)sender;
            // If the sender was the pathology search
            if (entry.fromwhere.Equals("pathology"))
            {
                searchpathology_result_layout.Children.Clear();
                // The list is also shown with empty text when open_path is set. For example,
                // open_path with text "" makes every name match Contains(""), so every unselected
                // pathology is listed.
                if (!newtext.Equals("") || open_path)
                {
                    scroll_pathology_layout.IsVisible = true;
                    searchpathology_result_layout.IsVisible = true;

                    for (int i = 0; i < AllCriterias.subcategorylst.Length; i++)
                    {
                        if (AllCriterias.subcategorylst[i].SubCategoryName.ToLower().Contains(newtext.ToLower()))
                        {

                            // A throwaway CustomStackLayout is built only so iscontainitem can
                            // compare its foldername against the picked tags. A name that is
                            // already picked is never offered again.
                            if (!iscontainitem(List_selectedCategory, new CustomStackLayout(AllCriterias.subcategorylst[i].SubCategoryID.ToString(), AllCriterias.subcategorylst[i].SubCategoryName)))
                            {
                                var pathology = new CustomStackLayout(AllCriterias.subcategorylst[i].SubCategoryID.ToString(), AllCriterias.subcategorylst[i].SubCategoryName);
                                var pathologytext = new Label { Text = AllCriterias.subcategorylst[i].SubCategoryName };
                                pathology.Children.Add(pathologytext);
                                TapGestureRecognizer tgr_selectitem = new TapGestureRecognizer();
                                tgr_selectitem.Tapped += Tgr_selectitempathology_Tapped;
                                pathology.GestureRecognizers.Add(tgr_selectitem);
                                searchpathology_result_layout.Children.Add(pathology);
                                // continue skips the fallback check below, so a matching row is
                                // never added twice.
                                continue;
                            }
                        }
                        // Reached for names that do not match and for names that are already
                        // selected. While open_path is set and no text is typed, the names that
                        // are not selected are still added, so the list shows every pathology.
                        if (open_path && newtext.Trim().Equals("") && !iscontainitem(List_selectedCategory, null, AllCriterias.subcategorylst[i].SubCategoryName))
                        {
                            var pathology = new CustomStackLayout(AllCriterias.subcategorylst[i].SubCategoryID.ToString(), AllCriterias.subcategorylst[i].SubCategoryName);
                            var pathologytext = new Label { Text = AllCriterias.subcategorylst[i].SubCategoryName };
                            pathology.Children.Add(pathologytext);
                            TapGestureRecognizer tgr_selectitem = new TapGestureRecognizer();
                            tgr_selectitem.Tapped += Tgr_selectitempathology_Tapped;
                            pathology.GestureRecognizers.Add(tgr_selectitem);
                            searchpathology_result_layout.Children.Add(pathology);
                        }
                    }
                }
                else
                {
                    // scroll_pathology_layout also holds the picked tags, so it stays visible
                    // while any tag remains and only the result list is hidden.
                    if (List_selectedCategory.Count <= 0)
                    {
                        scroll_pathology_layout.IsVisible = false;
                    }
                    searchpathology_result_layout.IsVisible = false;
                }

                return;
            }

            // If sernder was the modilaty search

            searchmodality_result_layout.Children.Clear();
            // Same flow as the pathology branch, but against modalitylst, List_selectedModality
            // and open_moda. Rows here are wired to Tgr_selectitem_Tapped instead.
            if (!newtext.Equals("")|| open_moda)
            {
                scroll_modalitiy_layout.IsVisible = true;
                searchmodality_result_layout.IsVisible = true;

                for (int i=0;i<AllCriterias.modalitylst.Length;i++)
                {
                    if (AllCriterias.modalitylst[i].ModalityName.ToLower().Contains(newtext.ToLower()))
                    {

                        if (!iscontainitem(List_selectedModality,new CustomStackLayout(AllCriterias.modalitylst[i].ModalityID.ToString(), AllCriterias.modalitylst[i].ModalityName)))
                        {
                            var modality = new CustomStackLayout(AllCriterias.modalitylst[i].ModalityID.ToString(), AllCriterias.modalitylst[i].ModalityName);
                            var modalitytext = new Label { Text = AllCriterias.modalitylst[i].ModalityName };
                            modality.Children.Add(modalitytext);

                            TapGestureRecognizer tgr_selectitem = new TapGestureRecognizer();
                            tgr_selectitem.Tapped += Tgr_selectitem_Tapped;
                            modality.GestureRecognizers.Add(tgr_selectitem);
                            searchmodality_result_layout.Children.Add(modality);
                            continue;
                        }
                    }
                    // Same rule as the pathology branch: while open_moda is set and no text is
                    // typed, every modality that is not selected is listed.
                    if (open_moda && newtext.Trim().Equals("") && !iscontainitem(List_selectedModality, null, AllCriterias.modalitylst[i].ModalityName))
                    {
                        var modality = new CustomStackLayout(AllCriterias.modalitylst[i].ModalityID.ToString(), AllCriterias.modalitylst[i].ModalityName);
                        var modalitytext = new Label { Text = AllCriterias.modalitylst[i].ModalityName };
                        modality.Children.Add(modalitytext);

                        TapGestureRecognizer tgr_selectitem = new TapGestureRecognizer();
                        tgr_selectitem.Tapped += Tgr_selectitem_Tapped;
                        modality.GestureRecognizers.Add(tgr_selectitem);
                        searchmodality_result_layout.Children.Add(modality);
                    }

                }

            }
            else
            {
                if (List_selectedModality.Count<=0)
                {
                    scroll_modalitiy_layout.IsVisible = false;
                }
                searchmodality_result_layout.IsVisible = false;
            }
        }
        //  Called when user selects a pathology item from the list
        private void Tgr_selectitempathology_Tapped(object sender, EventArgs e)
        {
            // The sender is the row built in searchlayoutModality_changed, so its foldername and
            // Sta_ID are copied into the new tag.
            var selected = (CustomStackLayout)sender;
            // Picking "All", in any letter case, drops every earlier tag and sets
            // patholohyiscontainAll. For example, tags A and B followed by All leave only the All
            // tag.
            if (selected.foldername.ToLower().Equals("all"))
            {
                selected_pathology_layout.Children.Clear();
                List_selectedCategory.Clear();
                patholohyiscontainAll = true;
            }
            else
            {
                // If the All tag is present, the next specific pick first clears it. For example,
                // All followed by C leaves only C.
                if (patholohyiscontainAll)
                {
                selected_pathology_layout.Children.Clear();
                List_selectedCategory.Clear();
                patholohyiscontainAll = false;
            }
        }
            // The scroll may have been hidden when the last tag was removed or the text was
            // emptied, so it is shown again before the new tag is added.
            if (!scroll_pathology_layout.IsVisible)
            {
                scroll_pathology_layout.IsVisible = true;
            }
            var text = new Label { Text = (selected.foldername), TextColor = Color.Black };

            var image2 = new Image
            {
                Margin = new Thickness { Left = 3 },
                HeightRequest = 14,
                WidthRequest = 14,
                Source = "cancelblack.png"
            };
            TapGestureRecognizer tgr_selectitem = new TapGestureRecognizer();
            tgr_selectitem.Tapped += Tgr_cancel_imagepathology_Tapped;

            image2.GestureRecognizers.Add(tgr_selectitem);
            // The list keeps this inner stack, not the Frame. Search reads Sta_ID from it, and the
            // cancel handler removes it by reference.
            CustomStackLayout modalitystack = new CustomStackLayout { Orientation = StackOrientation.Horizontal };
            modalitystack.foldername = selected.foldername;
            modalitystack.Sta_ID = selected.Sta_ID;
            modalitystack.Children.Add(text);
            modalitystack.Children.Add(image2);
            List_selectedCategory.Add(modalitystack);
            Frame modalityframe = new Frame
            {
                Content = modalitystack,
                BorderColor = Color.LightGray,
                Padding = new Thickness { Left = 5, Top = 3, Right=5,Bottom=3},
                CornerRadius = 20,
                HorizontalOptions = LayoutOptions.Center,
                HasShadow = false,
                BackgroundColor = Color.White
            };

            selected_pathology_layout.Children.Add(modalityframe);
            // The picked row leaves the result list at once. Later rebuilds also skip it, because
            // iscontainitem now finds it.
            searchpathology_result_layout.Children.Remove(selected);
        }
        //  Called when user deselects an item from the pathology section
        private void Tgr_cancel_imagepathology_Tapped(object sender, EventArgs e)
        {
            var image = (Image)sender;
            // The tag layout is fixed: Image inside CustomStackLayout inside Frame. These casts
            // rely on that nesting, which both the pick handler and setmodalitytostack build.
            var modalitystack = (CustomStackLayout)((Image)sender).Parent;
            var modalityframe = (Frame)((CustomStackLayout)((Image)sender).Parent).Parent;

            selected_pathology_layout.Children.Remove(modalityframe);
            List_selectedCategory.Remove(modalitystack);
            // Once no tags are left, the whole pathology scroll is hidden.
            if (List_selectedCategory.Count <= 0)
            {
                scroll_pathology_layout.IsVisible = false;
            }
        }

        /// <summary>
        /// Returns true when any entry's foldername equals item.foldername, or equals name when
        /// name is not empty. A null item with an empty name never matches, and an empty list
        /// always returns false.
        /// </summary>
        private bool iscontainitem(List<CustomStackLayout> List_, CustomStackLayout item, String name = "")
        {

            for (int i=0;i<List_.Count;i++)
            {
                if (item!=null && List_[i].foldername.Equals(item.foldername))
                {
                    return true;
                }else if (!name.Equals("") && List_[i].foldername.Equals(name))
                {
                    return true;

                }
            }
            return false;
        }
        /// <summary>
        /// Modality version of the pathology pick handler. It uses iscontainAll,
        /// selected_modality_layout, List_selectedModality and Tgr_cancel_image_Tapped with the
        /// same All rules.
        /// </summary>
        private void Tgr_selectitem_Tapped(object sender, EventArgs e)
        {
            var selected = (CustomStackLayout)sender;

            if (selected.foldername.ToLower().Equals("all"))
            {
                selected_modality_layout.Children.Clear();
                List_selectedModality.Clear();
                iscontainAll = true;
            }
            else
            {
                if (iscontainAll)
                {
                    selected_modality_layout.Children.Clear();
                    List_selectedModality.Clear();
                    iscontainAll = false;
                }
            }
            if (!scroll_modalitiy_layout.IsVisible)
            {
                scroll_modalitiy_layout.IsVisible = true;
            }
            var text = new Label { Text = (selected.foldername), TextColor = Color.Black };

            var image2 = new Image
            {
                Margin = new Thickness { Left = 3 },
                HeightRequest = 14,
                WidthRequest = 14,
                Source = "cancelblack.png"
            };
            TapGestureRecognizer tgr_selectitem = new TapGestureRecognizer();
            tgr_selectitem.Tapped += Tgr_cancel_image_Tapped;
            
            image2.GestureRecognizers.Add(tgr_selectitem);
            CustomStackLayout modalitystack = new CustomStackLayout { Orientation = StackOrientation.Horizontal };
            modalitystack.foldername = selected.foldername;
            modalitystack.Sta_ID = selected.Sta_ID;
            modalitystack.Children.Add(text);
            modalitystack.Children.Add(image2);
            List_selectedModality.Add(modalitystack);
            Frame modalityframe = new Frame
            {
                Content = modalitystack,
                BorderColor = Color.LightGray,
                Padding = new Thickness { Left = 5, Top = 3, Right = 5, Bottom = 3 },
                CornerRadius = 20,
                HorizontalOptions = LayoutOptions.Center,
                HasShadow = false,
                BackgroundColor = Color.White
            };

            selected_modality_layout.Children.Add(modalityframe);
            searchmodality_result_layout.Children.Remove(selected);

        }

        /// <summary>
        /// Removes both the Frame from the view and the stack from List_selectedModality, so the
        /// next Search no longer sends its Sta_ID.
        /// </summary>
        private void Tgr_cancel_image_Tapped(object sender, EventArgs e)
        {
            var image = (Image)sender;
            var modalitystack = (CustomStackLayout)((Image)sender).Parent;
            var modalityframe = (Frame)((CustomStackLayout)((Image)sender).Parent).Parent;

            selected_modality_layout.Children.Remove(modalityframe);
            List_selectedModality.Remove(modalitystack);
            if (List_selectedModality.Count <= 0)
            {
                scroll_modalitiy_layout.IsVisible = false;
            }
        }

        /// <summary>
        /// Replaces the picked modalities with the ones encoded in the string. Nothing is merged:
        /// list and layout are cleared first.
        /// </summary>
        private void setmodalitytostack(String selected_modality)
        {
            
           List_selectedModality.Clear();
            selected_modality_layout.Children.Clear();

        // The input is comma-separated pairs joined by '+', passed as the two CustomStackLayout
        // constructor arguments. For example, "a+b,c+d" makes two tags. Any part without a '+',
        // including the single part of an empty string, makes modalityinfo[1] throw
        // IndexOutOfRangeException.
        string[] sperator = selected_modality.Split(',');
            for (int i =0;i<sperator.Length;i++)
            {
                string[] modalityinfo = sperator[i].Split('+');

                // Each tag holds its label and a cancel image that removes it, as a picked tag does.
                var modalitystack = new CustomStackLayout(modalityinfo[0],modalityinfo[1]) { Orientation = StackOrientation.Horizontal };
                var text = new Label { Text = (modalitystack.foldername), TextColor = Color.Black };

                var image2 = new Image
                {
                    Margin = new Thickness { Left = 3 },
                    HeightRequest = 14,
                    WidthRequest = 14,
                    Source = "cancelblack.png"
                };
                TapGestureRecognizer tgr_cancel = new TapGestureRecognizer();
                tgr_cancel.Tapped += Tgr_cancel_image_Tapped;
                image2.GestureRecognizers.Add(tgr_cancel);
                modalitystack.Children.Add(text);
                modalitystack.Children.Add(image2);
                List_selectedModality.Add(modalitystack);
                // Unlike tags picked by tapping, these frames use a uniform padding of 2, and
                // scroll_modalitiy_layout is not made visible here.
                Frame modalityframe = new Frame
                {
                    Content = modalitystack,
                    BorderColor = Color.LightGray,
                    Padding = 2,
                    CornerRadius = 20,
                    HorizontalOptions = LayoutOptions.Center,
                    HasShadow = false,
                    BackgroundColor = Color.White
                };

                selected_modality_layout.Children.Add(modalityframe);
            }
        }

        private void Tgrview_search_layout_Tapped(object sender, EventArgs e)
        {
            // page_delimiter is the delimiter that Search pages by. Returning to the search form
            // resets it to 9.
            page_delimiter = 9;
            result_scroll.IsVisible = false;
            search_scroll.IsVisible = true;

        }

        private void Tgropen_Modality_list_Tapped(object sender, EventArgs e)
        {
            // Opens the full-list picker with only the modality array. The other list arguments
            // are null.
            master.Navigation.PushAsync(new LibrarySearchPage("Modality",null, AllCriterias.modalitylst, null, null));
        }

        private void Tgropen_pathology_list_Tapped(object sender, EventArgs e)
        {
            // Opens the full-list picker with only the pathology array in the first list slot.
            master.Navigation.PushAsync(new LibrarySearchPage("Pathology", AllCriterias.subcategorylst, null, null, null));
        }

        private void PediatricCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            var check_box = (Checkbox)sender;
            // A pediatric search hides the age input. Search still reads age_entry and age_picker
            // either way.
            if (check_box.Checked == true)
            {
                age_stacklayout.IsVisible = false;
            }
            else {
                age_stacklayout.IsVisible = true;
            }
        }

        private void featcured_button_cliced(object sender, EventArgs e)
        {

        }

        private void allbody_button_cliced(object sender, EventArgs e)
        {

        }

        private void search_button_cliced(object sender, EventArgs e)
        {
            // The button is passed on because Search picks the "All Body" and "Featured" behaviour
            // from its Text.
            Button button = (Button)sender;
            Search(button);
            
        }

        /// <summary>
        /// button must be non-null, because its Text is read for the category and search-type
        /// choices. The result view is shown before the backend call, so an empty search still
        /// lands on result_scroll with no_result_found.
        /// </summary>
        public void Search(Button button =null)
        {
            search_scroll.IsVisible = false;
            result_scroll.IsVisible = true;
            string accr="", keyword="", age="";
            // An entry whose Text is null throws on ToString. The exception is swallowed and the
            // value stays "", so each empty field is sent as an empty string.
            try
            {
                accr = acrcode_entry.Text.ToString();
            } catch (Exception e) { }
            try
            {
                keyword = keyword_entry.Text.ToString();
            }
            catch (Exception e) { }
            try
            {
                age = age_entry.Text.ToString();
            }
            catch (Exception e) { }


            // Each picker index goes straight into its AllCriterias array. A picker with no
            // selection (SelectedIndex -1) throws here, so every picker needs a selected item
            // before Search runs.
            string folder_id = AllCriterias.folderslst[folders_picker.SelectedIndex].folderID.ToString();
            string diagnoses = "";
            string report = "";
            string ddx = "";
            string sex = AllCriterias.sexlst[sex_picker.SelectedIndex].ID;
            string histologic = AllCriterias.approvallst[hestology_picker.SelectedIndex].LevelID.ToString();
            string severity =  AllCriterias.Severitylst[rating_picker.SelectedIndex].StudySeverityID.ToString();
            string published_by = AllCriterias.systemUserlst[published_picker.SelectedIndex].SystemUserID.ToString();
            string date_added = AllCriterias.dateAddedlst[date_added_picker.SelectedIndex].ID.ToString();
            string age_unit = age_picker.SelectedItem.ToString();
            // The ID "-1" stands for no filter and is sent as "". Only histologic, severity and
            // published_by get this mapping; sex and date_added are sent as they are.
            if (histologic.Equals("-1"))
            {
                histologic = "";
            }
            if (severity.Equals("-1"))
            {
                severity = "";
            }
            if (published_by.Equals("-1"))
            {
                published_by = "";
            }
     
            // Each checkbox becomes the flag "1" or "0".
            if (diagnoses_checkbox.Checked == true)
            {
                diagnoses = "1";

            }
            else
            {
                diagnoses = "0";

            }
            if (Report_checkbox.Checked == true)
            {
                report = "1";

            }
            else
            {
                report = "0";

            }

            if (DDx_checkbox.Checked == true)
            {
                ddx = "1";

            }
            else
            {
                ddx = "0";

            }

            string pediatric;
            if (Pediatric_checkbox.Checked == true)
            {
                pediatric = "1";

            }
            else
            {
                pediatric = "0";

            }

            var categoryid = this.categoryId.ToString();

            // The "All Body" button sends an empty category ID instead of the page's categoryId.
            if (button.Text.ToString().Equals("All Body")) {
                categoryid = "";
            }

            var categoryids = "";

            // Each ID is followed by a comma. For example, picked IDs 4 and 7 give "4,7,", and no
            // picks give "".
            for (int i =0;i< List_selectedCategory.Count;i++)
            {
                categoryids += List_selectedCategory[i].Sta_ID+",";
            }

            var modalityids = "";

            for (int i = 0; i < List_selectedModality.Count; i++)
            {
                modalityids += List_selectedModality[i].Sta_ID + ",";
            }
          

            // The text boxes are cleared only after both ID strings are built. Clearing fires the
            // text-changed handler, which hides the result lists while tags remain visible.
            pathology_textsearch.Text = "";
            modality_textsearch.Text = "";

            // The only difference between the two calls is the last argument: "featured" for the
            // Featured button and "" for any other.
            if (button.Text.ToString().Equals("Featured"))
            {
                searchresult = GetDataFromBackend.Getsearch_library(categoryid, accr, folder_id, keyword, diagnoses,
                    report, ddx, sex, histologic, severity, published_by, date_added, age_unit, age, pediatric, categoryids, modalityids, "featured");
            }
            else
            {
                searchresult = GetDataFromBackend.Getsearch_library(categoryid, accr, folder_id, keyword, diagnoses,
                 report, ddx, sex, histologic, severity, published_by, date_added, age_unit, age, pediatric, categoryids, modalityids, "");
            }
            // A null and an empty result are both shown as no_result_found, with the list hidden.
            if (searchresult == null||searchresult.Length == 0)
            {
                no_result_found.IsVisible = true;
                result_search_list.IsVisible = false;
                return;
            }
            no_result_found.IsVisible = false;
            result_search_list.IsVisible = true;
            // With more results than page_delimiter, only the first page returned by PagingClass.paging
            // is shown, from startindex to endindex inclusive. The remaining pages are kept in
            // pagedescriptions and added as the last shown row appears.
            if (searchresult.Length > page_delimiter)
            {
                pagedescriptions = PagingClass.paging(searchresult.Length,page_delimiter);

                List<SearchResult> items = new List<SearchResult>(); ;
                // Both bounds come from the first page description, and endindex is included by
                // the <= test.
                for (int i = pagedescriptions[0].startindex; i <= pagedescriptions[0].endindex; i++)
                {
                    items.Add(searchresult[i]);
                }


                result_search_list.ItemsSource = items;
                // page_num records that page 1 is on screen.
                page_num = 1;
            }
            else
            {
                // The result array itself is bound here, not a copy.
                result_search_list.ItemsSource = searchresult;
            }
        }
      

        protected override bool OnBackButtonPressed()
        {
            // From the results view, back returns to the search form. From the form it replaces
            // master.Detail with a new MainDetailPage.
            if (result_scroll.IsVisible)
            {
                search_scroll.IsVisible = true;
                result_scroll.IsVisible = false;

            }
            else
            {
                master.Detail = new MainDetailPage(null);

            }
            // Returning true consumes the back press in both cases, so the platform never pops
            // this page itself.
            return true;
        }

        private void next_10_index_button(object sender, EventArgs e)
        {
         
        }

        private void previus_10_index_button(object sender, EventArgs e)
        {
           
        }
    }
}
