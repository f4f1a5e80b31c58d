/*
 * A popup for renaming a bookmark folder. It is opened with the folder's parent id, the folder's
 * own id, its current name and the bookmarks page to refresh. The constructor shows the current
 * name in the label and fills the entry with it.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Dorrano.Pages.NewPagesDesign;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Plugin.FilePicker;
using Dorrano.Pages;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Animations.Base;
using Plugin.FilePicker.Abstractions;
using Dorrano.Interfaces;

namespace Dorrano.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateFolderNameDialog : PopupPage
    {
        string parentid, folderid;
        NewBookmarksPAge BookMarksPage;

        public UpdateFolderNameDialog(string parentid, string folderid, string oldname,NewBookmarksPAge BookMarksPage)
        {
            InitializeComponent();

            this.parentid = parentid;
            this.folderid = folderid;
            this.BookMarksPage = BookMarksPage;
            oldername_label.Text = oldname;
            newname_entry.Text = oldname;


        }

        void updatefoldername_clicked(object sender, EventArgs e)
        {
            // Only a null entry is skipped; an empty string is still sent.
            if (newname_entry.Text != null)
            {
               String renamed =  GetDataFromBackend.renameNodeBookMark(parentid, folderid, newname_entry.Text.ToString());
                // Only a reply of "1" reloads the page's items and closes every open popup; any
                // other reply leaves the dialog open.
                if (renamed.Equals("1"))
                {
                    BookMarksPage.getItemsData();
                    PopupNavigation.Instance.PopAllAsync(true);
                }
            }
        }
    }
}
