/*
 * Shows a bookmark browser: a breadcrumb row of folder buttons mirrored by the parentid stack, and
 * a list of folders and studies that getdata fetches from the backend for the folder on top of
 * that stack. Tapping a list item opens a folder, which pushes a breadcrumb and reloads, or opens
 * a study in a web viewer. A long press selects one item and swaps the main toolbar for the
 * operations toolbar, from which it can be deleted, copied or cut. Copy or cut records the source
 * folder in lastpageopen and shows a paste toolbar; the user then browses to a target and pastes
 * or cancels. Each successful operation resets the toolbars, clears the selection and redraws
 * through getdata.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Dorrano.CustomLayouts;
using Dorrano.Interfaces;
using Dorrano.ApiResponceClasses;
using Dorrano.Data.SharedPrefrencePackage;
using System.Collections.Generic;

namespace Dorrano.Pages.DetailsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookMarksPage : ContentPage
    {
        /// <summary>
        /// Breadcrumb path, with the current folder on top; the bottom entry is the root button
        /// with folder_id -1. Each pushed button is paired in tree_layout with a "/" label added
        /// right after it, so popping one level removes two children.
        /// </summary>
        Stack<CustomButtonBookmarks> parentid;
        MasterDetailPage master;
        /// <summary>
        /// Item currently selected by a long press, or the item being copied or cut; null when
        /// nothing is selected.
        /// </summary>
        CustomStackBookMark LastOpenStack;
        /// <summary>
        /// Breadcrumb button of the folder where a copy or cut started; non-null means the page is
        /// in paste mode.
        /// </summary>
        CustomButtonBookmarks lastpageopen;
        /// <summary>
        /// Contents of the most recent load, kept so move_button_clicked can check the target
        /// folder for a clashing name or ObjectID.
        /// </summary>
        Folder[] folders;
        Study[] studies;
        public BookMarksPage(MasterDetailPage master)
        {
            InitializeComponent();

            this.master = master;

            var tapopenmaster = new TapGestureRecognizer();
            tapopenmaster.Tapped += (e, i) =>
            {
                // Replaces the whole detail page, leaving the bookmark browser.
                this.master.Detail = new MainDetailPage(null);
            };

            var opendrawer = new TapGestureRecognizer();
            opendrawer.Tapped += (e, i) =>
            {
                this.master.IsPresented = true;
            };

            open_master.GestureRecognizers.Add(opendrawer);
            var tab_condition = new TapGestureRecognizer();

            tab_condition.Tapped += (e, i) =>
            {

                return;
            };
            addfolder_button.GestureRecognizers.Add(tab_condition);
            open_main.GestureRecognizers.Add(tapopenmaster);


            // Seeds the breadcrumb with the root entry before the first load, since getdata and
            // the navigation handlers all read parentid.Peek() and need a non-empty stack.
            parentid = new Stack<CustomButtonBookmarks>();
            CustomButtonBookmarks tn = new CustomButtonBookmarks
            {

                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Start,

            };
            tn.Text = "BookMarks";
            // -1 marks the root; OnBackButtonPressed uses it to decide between going up one level
            // and leaving the page.
            tn.folder_id = -1;
            tn.Clicked += Tree_order_Clicked;
            tree_layout.Children.Add(tn);
            Label l = new Label() { Text = "/" , Margin = new Thickness() {Top = 10 } };
            tree_layout.Children.Add(l);
            parentid.Push(tn);
            getdata();
        }

        /// <summary>
        /// Jumps back to a breadcrumb ancestor by popping levels until the top has the clicked
        /// folder_id, then reloads. Example: with root(-1), A(5), B(9) on the stack, clicking root
        /// removes B and A with their separators and shows the root; clicking B pops nothing and
        /// just reloads B.
        /// </summary>
        private void Tree_order_Clicked(object sender, EventArgs e)
        {
            CustomButtonBookmarks b = (CustomButtonBookmarks)sender;
            while (true)
            {
                if (parentid.Peek().folder_id == b.folder_id)
                {
                    var responce = GetDataFromBackend.GetBookmarks(parentid.Peek().folder_id.ToString());
                    getdata(responce);
                    break;
                }
                else
                {
                    // Removes the button first, then the last child, which is the "/" label that
                    // followed it.
                    tree_layout.Children.Remove(parentid.Peek());
                    parentid.Pop();
                    tree_layout.Children.RemoveAt(tree_layout.Children.Count - 1);
                }
            }

        }
        /// <summary>
        /// Clears the selection and returns the highlighted item to its normal colour (Gray for
        /// folders, LightGray for studies). LastOpenStack must be set before this is called.
        /// </summary>
        public void updatestate()
        {
            main_toolbar.IsVisible = true;
            operations_toolbar.IsVisible = false;
            if (LastOpenStack.isfolder == 1)
            {
                LastOpenStack.BackgroundColor = Color.Gray;
            }
            else
            {
                LastOpenStack.BackgroundColor = Color.LightGray;
            }
            LastOpenStack = null;
        }
        /// <summary>
        /// Clears the list and rebuilds it from a fresh backend fetch for the folder on top of
        /// parentid, so it always shows the current breadcrumb level.
        /// </summary>
        public void getdata(AllBookMarks allbookmarks = null)
        {
            bookmarks_main_layout.Children.Clear();

            allbookmarks = GetDataFromBackend.GetBookmarks(parentid.Peek().folder_id.ToString());

            folders = allbookmarks.Folders;
            studies = allbookmarks.Studys;


            for(int i = 0; i<folders.Length ; i++)
            {
                CustomStackBookMark folderr = new CustomStackBookMark { Orientation = StackOrientation.Horizontal, Margin = 5, Padding = 5, HeightRequest = 30, BackgroundColor = Color.Gray };

                Image img1 = new Image { HeightRequest = 16, WidthRequest = 16, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.CenterAndExpand };
                // A folder whose children flag is false gets the empty-folder icon.
                if (!folders[i].children)
                {
                    img1.Source = "empty_folder.png";
                }
                else
                {
                    img1.Source = "folder.png";
                }

                Label l1 = new Label { Text = folders[i].text, HorizontalOptions = LayoutOptions.StartAndExpand, Margin = new Thickness() { Left = 10 }, VerticalOptions = LayoutOptions.CenterAndExpand };
                folderr.Children.Add(img1);
                folderr.Children.Add(l1);
                // stac_num holds the folder id here; for studies it holds the study id, and the
                // click handler pushes it as the breadcrumb folder_id.
                folderr.stac_num = folders[i].id;
                folderr.foldername = folders[i].text;
                folderr.isfolder = 1;
                folderr.LongPressActivated += CustomStack_LongPressActivated;
                // While in paste mode, the item being copied or cut is matched by stac_num, drawn
                // in the selection colour and loses its press handler so it cannot be opened or
                // selected again. Only folders get this check.
                if (lastpageopen!=null && LastOpenStack.stac_num == folderr.stac_num)
                {
                    folderr.BackgroundColor = Color.FromHex("#0B9C8F");
                    folderr.LongPressActivated -= CustomStack_LongPressActivated;


                }
                bookmarks_main_layout.Children.Add(folderr);

            }

            for (int i = 0; i < studies.Length ; i++)
            {
                CustomStackBookMark vertstuckforstudy = new CustomStackBookMark { Orientation = StackOrientation.Horizontal, Margin = 5, Padding = 5, BackgroundColor = Color.LightGray };

                Image studyimg = new Image { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.StartAndExpand, Source = "file.png" };
                StackLayout horizontalstackbelowimg = new StackLayout { Orientation = StackOrientation.Vertical };
                Label system = new Label { Text = studies[i].System };
                Label patho = new Label { Text = studies[i].Pathology };
                Label dign = new Label { Text = studies[i].Diagnosis };
                horizontalstackbelowimg.Children.Add(system);
                horizontalstackbelowimg.Children.Add(patho);
                horizontalstackbelowimg.Children.Add(dign);
                StackLayout secondhorizontalbelowimg = new StackLayout { Orientation = StackOrientation.Vertical };
                Label mod = new Label { Text = studies[i].Modality };
                Label app = new Label { Text = studies[i].ApprovalLevel };
                Label den = new Label { Text = studies[i].SeverityName };
                secondhorizontalbelowimg.Children.Add(mod);
                secondhorizontalbelowimg.Children.Add(app);
                secondhorizontalbelowimg.Children.Add(den);

                vertstuckforstudy.LongPressActivated += CustomStack_LongPressActivated;
                vertstuckforstudy.Children.Add(studyimg);
                vertstuckforstudy.Children.Add(horizontalstackbelowimg);
                vertstuckforstudy.Children.Add(secondhorizontalbelowimg);
                vertstuckforstudy.isfolder = 0;
                // For a study, foldername carries its System text.
                vertstuckforstudy.foldername = studies[i].System;
                vertstuckforstudy.stac_num = Convert.ToInt32(studies[i].id);
                // objectid is the value the study viewer is opened with and the value the move
                // conflict check compares.
                vertstuckforstudy.objectid = Convert.ToInt32(studies[i].ObjectID);

                bookmarks_main_layout.Children.Add(vertstuckforstudy);
            }
        }
        /// <summary>
        /// Handles both taps and long presses on list items; e.type "click" means a tap and any
        /// other value is treated as a long press.
        /// </summary>
        private  void CustomStack_LongPressActivated(object sender, ClickedEventArg e)
        {
            CustomStackBookMark cs = (CustomStackBookMark)sender;

            if (e.type.Equals("click"))
            {
                // Items open when no selection is active (main toolbar showing) or during paste
                // mode, so the user can browse to the paste target.
                if (main_toolbar.IsVisible || lastpageopen!=null)
                {
                    if (cs.isfolder==1)
                    {
                        // This fetch uses the current folder, before the push; getdata then
                        // fetches again for the new top of the stack.
                        int letfolderid = parentid.Peek().folder_id;

                        var responce = GetDataFromBackend.GetBookmarks(letfolderid.ToString());

                        CustomButtonBookmarks tn = new CustomButtonBookmarks
                        {

                            BackgroundColor = Color.Transparent,
                            HorizontalOptions = LayoutOptions.Start,

                        };
                        tn.Text = cs.foldername;
                        // The clicked folder's id becomes the new breadcrumb level that getdata
                        // loads.
                        tn.folder_id = cs.stac_num;
                        tn.Clicked += Tree_order_Clicked;
                        tree_layout.Children.Add(tn);
                        Label l = new Label { Text = "/", Margin = new Thickness() { Top = 10 } };
                        tree_layout.Children.Add(l);
                        parentid.Push(tn);
                        getdata(responce);
                    }
                    else
                    {
                        // The viewer URL is built from the server address in shared preferences
                        // and the study's objectid.
                        var r = new WebView
                        {
                            Source = new
                            Uri("http://" + SharedPrefrenses.getAddress() + "/dorraNo/Viewer.aspx?viewer=Classify&studyId=" + cs.objectid + "&pid=" + "administrator")
                        };
                        var contentpage = new ContentPage()
                        {
                            Content = r
                        };

                        // On Android the navigation bar is hidden so the viewer fills the screen.
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            NavigationPage.SetHasNavigationBar(contentpage, false);
                        }

                        Navigation.PushAsync(contentpage);
                    }
                }
                else
                {
                    // While a selection is active, tapping the selected item again deselects it;
                    // taps on other items do nothing.
                    if(cs == LastOpenStack)
                    {
                        main_toolbar.IsVisible = true;
                        operations_toolbar.IsVisible = false;
                        if (cs.isfolder == 1)
                        {
                            cs.BackgroundColor = Color.Gray;
                        }
                        else
                        {
                            cs.BackgroundColor = Color.LightGray;
                        }
                        LastOpenStack = null;
                    }
                    
                }

            }
            else
            {
                // A long press selects only when no selection is already active, so at most one
                // item is highlighted at a time.
                if (operations_toolbar.IsVisible == false)
                {
                    main_toolbar.IsVisible = false;
                    operations_toolbar.IsVisible = true;

                    cs.BackgroundColor = Color.FromHex("#0B9C8F");
                    LastOpenStack = cs;
                }
            }
        }
        /// <summary>
        /// Opens the tapped folder the same way the click branch of CustomStack_LongPressActivated
        /// does: a new breadcrumb button and separator, a push onto parentid, then a reload.
        /// </summary>
        private void FolderGesture_Tapped(object sender, EventArgs e)
        {
            CustomStackBookMark tappedFolder = (CustomStackBookMark)sender;
            int letfolderid = parentid.Peek().folder_id;

            var responce = GetDataFromBackend.GetBookmarks(letfolderid.ToString());

            CustomButtonBookmarks tn = new CustomButtonBookmarks
            {

                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Start,

            };
            tn.Text = tappedFolder.foldername;
            tn.folder_id = tappedFolder.stac_num;
            tn.Clicked += Tree_order_Clicked;
            tree_layout.Children.Add(tn);
            Label l = new Label { Text = "/" , Margin = new Thickness() { Top = 10 } };
            tree_layout.Children.Add(l);
            parentid.Push(tn);
            getdata(responce);
        }
        /// <summary>
        /// Back goes up one breadcrumb level; at the root it replaces the detail page with the main
        /// page. Returning true consumes the press, so the platform never does its own back
        /// navigation here.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (parentid.Peek().folder_id != -1)
            {
                // The fetch happens before the pop, so it is for the level being left; getdata
                // fetches the parent after the pop.
                var responce = GetDataFromBackend.GetBookmarks(parentid.Peek().folder_id.ToString());
                tree_layout.Children.Remove(parentid.Peek());
                parentid.Pop();
                tree_layout.Children.RemoveAt(tree_layout.Children.Count - 1);
                getdata(responce);
            }
            else
            {
                master.Detail = new MainDetailPage(null);
            }

            return true;
        }

        /// <summary>
        /// The pressed button's text picks the paste label: "cut" leads to a move and anything else
        /// to a copy, and move_button_clicked later branches on whether that label contains "Move".
        /// </summary>
        private void copy_button_clicked(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            if (b.Text.Equals("cut"))
            {
                mov_button.Text = "Move Here";
            }
            else
            {
                mov_button.Text = "Copy Here";
            }
            copy_cut_toolbar.IsVisible = true;
            operations_toolbar.IsVisible = false;
            // Remembers the source folder so pasting back into it can be refused and cancel can
            // return to it.
            lastpageopen = parentid.Peek();
            // Detaches the press handler so the item being copied or cut cannot be opened or
            // reselected; every exit from paste mode reattaches it.
            LastOpenStack.LongPressActivated -= CustomStack_LongPressActivated;
        }

        private async void move_button_clicked(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            // Pasting into the folder the item came from is refused with a toast and paste mode
            // stays active.
            if (parentid.Peek().folder_id == lastpageopen.folder_id)
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Choose Another File");
            }
            else
            {
                String responce;
                if (!b.Text.ToString().Contains("Move"))
                {
                    responce = GetDataFromBackend.copyNodeBookmark(parentid.Peek().folder_id.ToString(), LastOpenStack.stac_num.ToString(), LastOpenStack.isfolder.ToString());
                }
                else
                {
                    int isexist = 0;
                    // Reloads the target folder so folders and studies hold its current contents
                    // for the clash check.
                    getdata();
                    if(LastOpenStack.isfolder == 1)
                    {
                        // A folder clashes on equal name, a study on equal ObjectID; the first
                        // match stops the search.
                        for(int i = 0; i<folders.Length;i++)
                        {
                            if (LastOpenStack.foldername.Equals(folders[i].text))
                            {
                                isexist = 1;
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < studies.Length; i++)
                        {
                            if (LastOpenStack.objectid.Equals(studies[i].ObjectID))
                            {
                                isexist = 1;
                                break;
                            }
                        }
                    }

                    if (isexist == 1)
                    {
                        // Declining the overwrite sets the response to "1" without a backend call,
                        // so the page still leaves paste mode below.
                        var answer = await DisplayAlert("This will be replaced", "Are you sure?", "OK", "Cancel");
                        if (answer == true)
                        {
                            // isexist is passed on so the backend is told that an existing item is
                            // to be replaced.
                            responce = GetDataFromBackend.cutNodeBookmark(parentid.Peek().folder_id.ToString(), LastOpenStack.stac_num.ToString(), LastOpenStack.isfolder.ToString(), isexist.ToString());
                        }
                        else
                        {
                            responce = "1";
                        }
                    }
                    else
                    responce = GetDataFromBackend.cutNodeBookmark(parentid.Peek().folder_id.ToString(), LastOpenStack.stac_num.ToString(), LastOpenStack.isfolder.ToString(), isexist.ToString());
                }
                
                // Only the response "1" counts as success; any other response leaves paste mode,
                // the selection and the toolbars as they are.
                if (responce.Equals("1"))
                {
                    copy_cut_toolbar.IsVisible = false;
                    operations_toolbar.IsVisible = false;
                    main_toolbar.IsVisible = true;
                    // Reattaches the handler removed in copy_button_clicked before the reference
                    // is cleared.
                    LastOpenStack.LongPressActivated += CustomStack_LongPressActivated;
                    lastpageopen = null;
                    LastOpenStack = null;
                    getdata();
                }
            }
        }

        /// <summary>
        /// Leaves paste mode and walks the breadcrumb back to the folder where the copy or cut
        /// started. Example: started in B with root, A, B, C, D on the stack, cancel pops D and C
        /// and shows B.
        /// </summary>
        private void cancel_button_clicked(object sender, EventArgs e)
        {
            copy_cut_toolbar.IsVisible = false;
            operations_toolbar.IsVisible = false;
            main_toolbar.IsVisible = true;
            LastOpenStack.LongPressActivated += CustomStack_LongPressActivated;
            while (true)
            {
                // Above the folder where the copy started, nothing is popped.
                if (parentid.Peek() == lastpageopen || !parentid.Contains(lastpageopen))
                {
                    lastpageopen = null;
                    LastOpenStack = null;
                    // getdata runs after lastpageopen is cleared, so the source item is no longer
                    // highlighted or locked.
                    getdata();
                    
                    break;
                }
                else
                {
                    tree_layout.Children.Remove(parentid.Peek());
                    tree_layout.Children.RemoveAt(tree_layout.Children.Count - 1);
                    parentid.Pop();
                }
            }

        }

        /// <summary>
        /// Asks through the master page, then deletes the selected item by its stac_num and
        /// isfolder flag; the backend needs both because folder and study ids are passed the same
        /// way.
        /// </summary>
        private async void delete_button_clicked(object sender, EventArgs e)
        {
            var answer = await master.DisplayAlert("Delete", "do you want to Delete It ?", "Yes", "No");
            if (answer)
            {
                var responce = GetDataFromBackend.deleteNodeBookMark(LastOpenStack.stac_num.ToString(), LastOpenStack.isfolder.ToString());
                if (responce.Equals("1"))
                {
                    main_toolbar.IsVisible = true;
                    operations_toolbar.IsVisible = false;
                    // No colour reset is needed because getdata rebuilds every item.
                    LastOpenStack = null;
                    getdata();
                }
            }

        }

        private void rename_button_clicked(object sender, EventArgs e)
        {
            
        }
    }
}
