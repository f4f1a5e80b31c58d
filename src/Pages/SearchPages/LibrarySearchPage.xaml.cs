/*
 * Shows a checklist built from one list of items (subcategories, modalities, users or groups),
 * restores earlier picks from SharedPrefrenses and writes new picks back. setData makes one
 * Checkbox per item and fills the selected_items summary, which is either labels each followed by
 * " , " or the single "All" label. PathologyCheckbox_CheckedChanged edits that summary as boxes
 * change and calls savedata_shared after every change. savedata_shared turns the ticks into an ID
 * list and stores it, with the summary, in the settings that cat_name picks. search_textchanged
 * rebuilds the checklist from a filtered subset, while the summary and allboxes carry over so
 * hidden items keep their state.
 */
using Dorrano.ApiResponceClasses;
using Dorrano.CustomLayouts;
using Dorrano.Data.SharedPrefrencePackage;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Pages.SearchPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LibrarySearchPage : ContentPage
    {
        Checkbox[] checkbox;
        Checkbox[] allboxes;
        /// <summary>
        /// Decides which pair of settings savedata_shared writes, and is shown in search_in_list.
        /// It is matched against "Pathology", "Users" and "Groups", and any other name goes to the
        /// modality settings.
        /// </summary>
        string cat_name = "";
        /// <summary>
        /// setData and search_textchanged test these four arrays in this order and use only the
        /// first non-null one. Storage, by contrast, follows cat_name.
        /// </summary>
        Subcategorylst[] subcategorylst;
        Modalitylst[] modalitylst;
        Users[] users;
        Groups[] groups;
        /// <summary>
        /// InitializeComponent must run first because the named controls are used right after. The
        /// summary is cleared before setData appends the restored labels. allboxes is taken only
        /// after setData, so it holds the full unfiltered set.
        /// </summary>
        public LibrarySearchPage(string cat_name, Subcategorylst[] subcategorylst = null, Modalitylst[] modalitylst = null, Users[] users = null, Groups[] groups = null)
        {
            InitializeComponent();

            selected_items.Text = "";
            search_in_list.Text = cat_name;
            this.cat_name = cat_name;
            this.subcategorylst = subcategorylst;
            this.modalitylst = modalitylst;
            this.users = users;
            this.groups = groups;
            setData(subcategorylst, modalitylst, users, groups);
            allboxes = checkbox;
        }

        /// <summary>
        /// True when text is a whole entry of the summary, whose entries end with " , "; the "All"
        /// label stands alone.
        /// </summary>
        static bool islisted(string summary, string text)
        {
            // Example: summary "CT , MR , " becomes " , CT , MR ,  , ". That contains " , MR , ",
            // so "MR" is listed, but " , R , " is not found, so "R" is not. Summary "All" becomes
            // " , All , ", which matches "All".
            return (" , " + summary + " , ").Contains(" , " + text + " , ");
        }

        /// <summary>
        /// Only the first non-null argument is turned into boxes. The defaults let
        /// search_textchanged pass just the one filtered array. New boxes are only added to
        /// modability_layout, so callers clear it first.
        /// </summary>
        void setData(Subcategorylst[] subcategorylst=null, Modalitylst[] modalitylst = null, Users[] users = null, Groups[] groups = null)
        {
            if(subcategorylst!=null)
            {
                modabilitylst_container.IsVisible = true;
                // The checkbox array is replaced on every call, including calls from search with a
                // filtered subset; allboxes keeps the constructor's full set for the saves.
                checkbox = new Checkbox[subcategorylst.Length];
                for (int i = 0; i <= subcategorylst.Length - 1; i++)
                {
                    checkbox[i] = new Checkbox()
                    {
                        ID = subcategorylst[i].SubCategoryID.ToString(),
                        Text = subcategorylst[i].SubCategoryName,
                        Checked = false

                    };
                    // Restored state is matched by display text against the saved labels, not by
                    // ID; two items with the same text are restored together.
                    if (islisted(SharedPrefrenses.getsubcategoryselectedItems(), checkbox[i].Text.ToString()))
                    {
                        // The tick is set before the handler is attached below, so restoring it
                        // does not reach PathologyCheckbox_CheckedChanged or trigger a save.
                        checkbox[i].Checked = true;

                        if (checkbox[i].ID.Equals("-1"))
                        {
                            // A restored "All" box overwrites whatever earlier boxes in this loop
                            // put into the summary.
                            selected_items.Text = checkbox[i].Text.ToString();
                        }
                        else if (!islisted(selected_items.Text, checkbox[i].Text.ToString()))
                        {
                            // selected_items keeps its text across calls from search, so the
                            // islisted test above stops a label being appended twice when the list
                            // is rebuilt.
                            selected_items.Text += checkbox[i].Text.ToString() + " , ";
                        }
                    }

                    checkbox[i].CheckedChanged += PathologyCheckbox_CheckedChanged;
                    modability_layout.Children.Add(checkbox[i]);
                }
            }
            else if (modalitylst != null)
            {
                modabilitylst_container.IsVisible = true;
                // Same steps as the subcategory branch, with ticks restored from the modality
                // labels setting.
                checkbox = new Checkbox[modalitylst.Length];
                for (int i = 0; i <= modalitylst.Length - 1; i++)
                {
                    
                    checkbox[i] = new Checkbox()
                    {
                        ID = modalitylst[i].ModalityID.ToString(),
                        Text = modalitylst[i].ModalityName,
                        Checked = false

                    };
                    if (islisted(SharedPrefrenses.getmodailityselectedItems(), checkbox[i].Text.ToString()))
                    {
                        checkbox[i].Checked = true;
                        if (checkbox[i].ID.Equals("-1"))
                        {
                            selected_items.Text = checkbox[i].Text.ToString();
                        }
                        else if (!islisted(selected_items.Text, checkbox[i].Text.ToString()))
                        {
                            selected_items.Text += checkbox[i].Text.ToString() + " , ";
                        }
                    }

                    checkbox[i].CheckedChanged += PathologyCheckbox_CheckedChanged;
                    modability_layout.Children.Add(checkbox[i]);
                }
            }
            else if (users != null)
            {
                modabilitylst_container.IsVisible = true;
                // Same steps, with users labelled by ContactName and restored from the users
                // labels setting.
                checkbox = new Checkbox[users.Length];
                for (int i = 0; i <= users.Length - 1; i++)
                {
                   
                    checkbox[i] = new Checkbox()
                    {
                        ID = users[i].UserId.ToString(),
                        Text = users[i].ContactName,
                        Checked = false

                    };
                    if (islisted(SharedPrefrenses.getusersselectedItems(), checkbox[i].Text.ToString()))
                    {
                        checkbox[i].Checked = true;
                        if (checkbox[i].ID.Equals("-1"))
                        {
                            selected_items.Text = checkbox[i].Text.ToString();
                        }
                        else if (!islisted(selected_items.Text, checkbox[i].Text.ToString()))
                        {
                            selected_items.Text += checkbox[i].Text.ToString() + " , ";
                        }
                    }

                    checkbox[i].CheckedChanged += PathologyCheckbox_CheckedChanged;
                    modability_layout.Children.Add(checkbox[i]);
                }
            }
            else if (groups != null)
            {
                modabilitylst_container.IsVisible = true;
                // Same steps, with groups labelled by their User field and restored from the
                // groups labels setting.
                checkbox = new Checkbox[groups.Length];
                for (int i = 0; i <= groups.Length - 1; i++)
                {
                    checkbox[i] = new Checkbox()
                    {
                        ID = groups[i].ID.ToString(),
                        Text = groups[i].User,
                        Checked = false

                    };
                    if (islisted(SharedPrefrenses.getgroupsselectedItems(), checkbox[i].Text.ToString()))
                    {
                        checkbox[i].Checked = true;
                        if (checkbox[i].ID.Equals("-1"))
                        {
                            selected_items.Text = checkbox[i].Text.ToString();
                        }
                        else if (!islisted(selected_items.Text, checkbox[i].Text.ToString()))
                        {
                            selected_items.Text += checkbox[i].Text.ToString() + " , ";
                        }
                    }

                    checkbox[i].CheckedChanged += PathologyCheckbox_CheckedChanged;
                    modability_layout.Children.Add(checkbox[i]);
                }
            }
        }

        /// <summary>
        /// Keeps the summary in step with one box's change, then saves. It works on the current
        /// checkbox array, which may be a search-filtered subset.
        /// </summary>
        void PathologyCheckbox_CheckedChanged(object sender, System.EventArgs e)
        {
            Checkbox checkbox_item = (Checkbox)sender;
            if (checkbox_item.Checked == true)
            {
                if (checkbox_item.ID.Equals("-1"))
                {
                    // Unticks every other box in the current array, wherever the "All" box (ID
                    // "-1") stands in it after a search filter.
                    for (int i = 0; i <= checkbox.Length - 1; i++)
                    {
                        if (checkbox[i] == checkbox_item)
                            continue;
                        // The handler is detached while unticking so that these changes do not run
                        // the unchecked branch, which would strip entries and save once per box.
                        checkbox[i].CheckedChanged -= PathologyCheckbox_CheckedChanged;
                        checkbox[i].Checked = false;
                        checkbox[i].CheckedChanged += PathologyCheckbox_CheckedChanged;
                    }
                    selected_items.Text = "";
                    // Selecting "All" replaces the whole summary with its text, so the summary
                    // shows only the "All" label.
                    selected_items.Text = checkbox_item.Text.ToString();
                }
                else
                {
                    // A null summary is treated as empty, so appending starts from nothing.
                    var selectedText = selected_items.Text != null ? selected_items.Text.ToString() : "";
                    // The summary is matched on the literal text "All", not on an ID: a summary
                    // that is just the "All" label is reset to this item.
                    if (selectedText.Equals("All"))
                    {
                        selected_items.Text = checkbox_item.Text.ToString() + " , ";
                        // Clearing the "All" box, if the filter shows it, is done with the handler
                        // detached, so the summary set above is not altered by its uncheck.
                        var allbox = Array.Find(checkbox, c => c.ID.Equals("-1"));
                        if (allbox != null)
                        {
                            allbox.CheckedChanged -= PathologyCheckbox_CheckedChanged;
                            allbox.Checked = false;
                            allbox.CheckedChanged += PathologyCheckbox_CheckedChanged;
                        }
                    }
                    else
                    {
                        selected_items.Text = selectedText + checkbox_item.Text.ToString() + " , ";
                    }
                }
            }
            else
            {
                // For "All", Replace drops every occurrence of its label, so "All" becomes "". For
                // other items, summary "CT , MR , " with "CT" unticked becomes " , CT , MR , ",
                // then " , MR , ", and the leading three characters are cut to leave "MR , ".
                if (checkbox_item.ID.Equals("-1"))
                {
                    selected_items.Text = selected_items.Text.ToString().Replace(checkbox_item.Text.ToString(), "");
                }
                else
                {
                    // Only whole entries "Text , " are removed, so a label that ends another
                    // item's label leaves that label whole.
                    selected_items.Text = (" , " + selected_items.Text.ToString()).Replace(" , " + checkbox_item.Text.ToString() + " , ", " , ").Substring(3);
                }

            }

            // Saving on every change keeps the stored labels current. setData reads those labels
            // again whenever search rebuilds the list.
            savedata_shared();
        }


        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Saves once more when the page is left.
            savedata_shared();
        }
        /// <summary>
        /// Builds the selected ID list from allboxes, not the filtered array, then stores the IDs
        /// with the summary text.
        /// </summary>
        void savedata_shared()
        {
            var selectedCheckId = "";
            // Every item of the page is counted: a shown box by its tick, an item that a search
            // filter hides by its label in the summary.
            for (int i = 0; i <= allboxes.Length - 1; i++)
            {
                // Boxes are matched by ID between the full set and the currently shown subset.
                var shown = Array.Find(checkbox, c => c.ID.Equals(allboxes[i].ID));
                if (shown != null ? shown.Checked == true : islisted(selected_items.Text, allboxes[i].Text))
                {
                    // Each selected ID is followed by a comma. For example, IDs 3 and 7 give
                    // "3,7,".
                    selectedCheckId += allboxes[i].ID + ",";
                }

            }
            if (cat_name.Equals("Pathology"))
            {
                // The labels and the ID list are kept in settings of their own.
                SharedPrefrenses.SetsubcategoryselectedItems(selected_items.Text.ToString());
                SharedPrefrenses.SetsubcategoryselectedItemsId(selectedCheckId);
            }

            else  if (cat_name.Equals("Users"))
            {
                
                // For Users and Groups, a null or empty summary stores empty strings for both the
                // labels and the IDs.
                if (selected_items.Text != null && !selected_items.Text.ToString().Equals(""))
                {
                    SharedPrefrenses.SetusersselectedItems(selected_items.Text.ToString());
                    SharedPrefrenses.SetusersselectedItemsID(selectedCheckId);
                }
                else
                {
                    SharedPrefrenses.SetusersselectedItems("");
                    SharedPrefrenses.SetusersselectedItemsID("");
                }
            }
            else if (cat_name.Equals("Groups"))
            {

                if (selected_items.Text != null && !selected_items.Text.ToString().Equals(""))
                {
                    SharedPrefrenses.SetgroupsselectedItems(selected_items.Text.ToString());
                    SharedPrefrenses.SetgroupsselectedItemsID(selectedCheckId);
                }
                else
                {
                    SharedPrefrenses.SetgroupsselectedItems("");
                    SharedPrefrenses.SetgroupsselectedItemsID("");
                }
            }
            else
            {

                // As with Pathology, the labels and the ID list are kept apart.
                SharedPrefrenses.SetmodailityselectedItems(selected_items.Text.ToString());
                // Any cat_name other than the three named ones lands here.
                SharedPrefrenses.SetmodailityselectedItemsID(selectedCheckId);
            }

        }

        /// <summary>
        /// Filters the chosen list by a case-insensitive substring match on its label and rebuilds
        /// the checklist through setData. A null search text counts as empty.
        /// </summary>
        void search_textchanged(System.Object sender, System.EventArgs e)
        {
            var textValue = "";
            var searchBar = (SearchBar)sender;
            if (searchBar.Text != null)
            {
                textValue = searchBar.Text.ToString();
            }
            else
            {
                textValue = "";
            }
            // The branch order matches setData, so the same kind of list is filtered that the
            // constructor showed.
            if (subcategorylst != null)
            {
                if (!textValue.Equals(""))
                {

                    // Old boxes are removed first because setData only adds children.
                    modability_layout.Children.Clear();
                    List<Subcategorylst> subcategorylst_temp = new List<Subcategorylst>();
                    foreach (Subcategorylst item in subcategorylst)
                    {
                        // Both sides are lowercased, so "ct" matches both "CT Scan" and "Doctor".
                        if (item.SubCategoryName.ToLower().Contains(textValue.ToLower()))
                        {
                            subcategorylst_temp.Add(item);
                        }
                    }
                    setData(subcategorylst:subcategorylst_temp.ToArray());
                }
                else
                {
                    // Empty search text brings back the full list, rebuilt with ticks restored
                    // from the saved labels.
                    modability_layout.Children.Clear();
                    setData(subcategorylst: subcategorylst);
                }
            }
            else if (modalitylst != null)
            {
                if (!textValue.Equals(""))
                {

                    modability_layout.Children.Clear();
                    List<Modalitylst> modalitylst_temp = new List<Modalitylst>();
                    foreach (Modalitylst item in modalitylst)
                    {
                        // Same filter on ModalityName.
                        if (item.ModalityName.ToLower().Contains(textValue.ToLower()))
                        {
                            modalitylst_temp.Add(item);
                        }
                    }
                    setData(modalitylst: modalitylst_temp.ToArray());
                }
                else
                {
                    modability_layout.Children.Clear();
                    setData(modalitylst: modalitylst);
                }
            }
            else if (users != null)
            {
                if (!textValue.Equals(""))
                {

                    modability_layout.Children.Clear();
                    List<Users> users_temp = new List<Users>();
                    foreach (Users item in users)
                    {
                        // Same filter on ContactName.
                        if (item.ContactName.ToLower().Contains(textValue.ToLower()))
                        {
                            users_temp.Add(item);
                        }
                    }
                    setData(users: users_temp.ToArray());
                }
                else
                {
                    modability_layout.Children.Clear();
                    setData(users: users);
                }
            }
            else if (groups != null)
            {
                if (!textValue.Equals(""))
                {

                    modability_layout.Children.Clear();
                    List<Groups> groups_temp = new List<Groups>();
                    foreach (Groups item in groups)
                    {
                        // Same filter on the group's User field.
                        if (item.User.ToLower().Contains(textValue.ToLower()))
                        {
                            groups_temp.Add(item);
                        }
                    }
                    setData(groups: groups_temp.ToArray());
                }
                else
                {
                    modability_layout.Children.Clear();
                    setData(groups: groups);
                }
            }

        }

        void search_buttonclicked(System.Object sender, System.EventArgs e)
        {
            
        }
    }
}
