/*
 * Shows a popup form that creates a new reference, or edits an existing one, from a title, notes,
 * an attached file and a category, speciality and provider chosen from backend lookup lists. The
 * constructor adjusts the layout on iPad, wires the close and file-pick taps, relabels the form
 * for editing, and then loads the lookup lists synchronously through getItemsData, which hands
 * them to inizialize to fill and preselect the pickers. The file-pick handler and addref_clicked
 * share fileData, and the lookup arrays are kept so that the submit handler can turn picker
 * indexes into IDs. On submit the input is validated, sent to the backend as an add or an update,
 * the owning page is told to search again, and every popup is closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Dorrano.ApiResponceClasses;
using Dorrano.Data.SharedPrefrencePackage;
using Dorrano.Interfaces;
using Dorrano.Pages.DetailsPages;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddNewRefDialog : Rg.Plugins.Popup.Pages.PopupPage
    {

        /// <summary>
        /// A value of 1 changes the heading and button text for editing, while on submit any
        /// nonzero value takes the update path.
        /// </summary>
        int isupdate;
        /// <summary>
        /// Filled only when the lookup load succeeds, and in the same order as the picker items, so
        /// a picker index is also an index into these arrays.
        /// </summary>
        RefrenceCtcategory[] Category;
        RefrenceSpeciality[] Speciality;
        RefrenceLssystemuser[] SystemUsers;
        /// <summary>
        /// The reference being edited, or null when adding. It drives prefilling in inizialize and
        /// supplies RefID on update.
        /// </summary>
        referenceSearch reference;
        /// <summary>
        /// Holds the picked file for submit and stays null until a pick returns a file.
        /// </summary>
        FileData fileData;
        /// <summary>
        /// The list page whose search is run again after a save.
        /// </summary>
        RefrencePage refrencePage;
        public AddNewRefDialog(RefrencePage refrencePage, int isupdate = 0, referenceSearch reference = null)
        {
            InitializeComponent();
            // On iOS a device reported as "ipad" gets 150-unit side margins so that the frame is
            // narrower than the screen.
            if (Device.RuntimePlatform == "iOS")
            {
                var displayDetails = DependencyService.Get<IosDisplayDetails>().displayDetails();
                if (displayDetails.Equals("ipad"))
                {
                    main_frame.Margin = new Thickness
                    {
                        Left = 150,
                        Top = 20,
                        Right = 150,
                        Bottom = 20
                    };
                }
            }
            var closePopup = new TapGestureRecognizer();
            // Closing pops every popup on the navigation stack, not only this one.
            closePopup.Tapped += (e, i) =>
            {
                PopupNavigation.Instance.PopAllAsync(true);
            };

            closepop_imag.GestureRecognizers.Add(closePopup);

            this.isupdate = isupdate;
            this.reference = reference;
            this.refrencePage = refrencePage;
            // Only the labels change here; the fields are prefilled later in inizialize.
            if (isupdate == 1)
            {
                edit_text.Text = "Edit Reference";
                reference_button.Text = "Update ";
            }
            var taptofileupload = new TapGestureRecognizer();
            taptofileupload.Tapped += async (e, i) =>
             {
                 try
                 {
                     // A cancelled pick returns null and leaves the label text as it was. A thrown
                     // exception is only written to the console.
                     fileData = await CrossFilePicker.Current.PickFile();
                     if (fileData == null)
                         return;
                     attach_file_label.Text = fileData.FileName;
                 }
                 catch (Exception ex)
                 {
                     System.Console.WriteLine("Exception choosing file: " + ex.ToString());
                 }
             };

            attach_file_label.GestureRecognizers.Add(taptofileupload);

            // Runs inside the constructor, so the lists are loaded and the pickers filled before
            // the popup is shown.
            getItemsData();
        }



        public void getItemsData()
        {

            // Called without await and returns the load result directly, so the constructor blocks
            // until it finishes.
            GetRefrenceLoad getRefrenceLoad = GetDataFromBackend.referenceLoad();
            // If the load status is not "1", the arrays stay null and the pickers are left empty,
            // so submitting asks for a choice.
            if (getRefrenceLoad.status.Equals("1"))
            {
                Category = getRefrenceLoad.data.lsObjectCategory;
                Speciality = getRefrenceLoad.data.lsContactSpeciality;
                SystemUsers = getRefrenceLoad.data.lsSystemUsers;
                inizialize();

            }
        }

        public void inizialize()
        {

            List<string> spinnerCategory = new List<string>();
            // Picker items are added in array order to keep the index mapping used on submit.
            for (int i = 0; i < Category.Length; i++)
            {
                spinnerCategory.Add(Category[i].CategoryName);
            }

            category_picker.ItemsSource = spinnerCategory;


            spinnerCategory = new List<string>();
            for (int i = 0; i < Speciality.Length; i++)
            {
                spinnerCategory.Add(Speciality[i].SpecialityName);
            }

            specialty_picker.ItemsSource = spinnerCategory;

            spinnerCategory = new List<string>();
            for (int i = 0; i < SystemUsers.Length; i++)
            {
                spinnerCategory.Add(SystemUsers[i].SystemUserFirstName);
            }

            provider_picker.ItemsSource = spinnerCategory;

            if (reference != null)
            {

                title_entry.Text = reference.title;

                // Keeps only the last path segment for display, for example "docs/sub\report.pdf"
                // shows as "report.pdf".
                string[] words = reference.referenceFileName.Split('/', '\\');
                attach_file_label.Text = words[words.Length - 1];

                // A category or speciality name that is not in the loaded list leaves its picker
                // unselected, as the provider below does.
                int categoryIndex = Category.Select((item, i) => new { Item = item, Index = i })
                                    .FirstOrDefault(x => x.Item.CategoryName == reference.cateegory)?.Index ?? -1;


                category_picker.SelectedIndex = categoryIndex;

                int specialityIndex = Speciality.Select((item, i) => new { Item = item, Index = i })
                                   .FirstOrDefault(x => x.Item.SpecialityName == reference.specialty)?.Index ?? -1;
                specialty_picker.SelectedIndex = specialityIndex;


                // The provider is matched by first name. The loop does not break, so the last
                // matching entry is selected, and with no match the picker keeps its current
                // selection.
                int systeamUserIndex = -1;
                for (int i = 0; i < SystemUsers.Length; i++)
                {
                    if (SystemUsers[i].SystemUserFirstName == reference.provider)
                    {
                        systeamUserIndex = i;
                    }
                }
                if (systeamUserIndex != -1)
                {
                    provider_picker.SelectedIndex = systeamUserIndex;

                }

            }
            else
            {
                // A new reference starts with the first category and the first speciality
                // selected.
                category_picker.SelectedIndex = 0;
                specialty_picker.SelectedIndex = 0;

                int systeamUserIndex = -1;
                for (int i = 0; i < SystemUsers.Length; i++)
                {
                    // The default provider is the signed-in user, matched by comparing the ID as a
                    // string with the stored user ID.
                    if (SystemUsers[i].SystemUserID.ToString().Equals(SharedPrefrenses.GetUserId()))
                    {
                        systeamUserIndex = i;
                    }
                }
                if (systeamUserIndex != -1)
                {
                    provider_picker.SelectedIndex = systeamUserIndex;

                }
            }

        }

        private async void addref_clicked(object sender, EventArgs e)
        {
            // Null entry texts become empty strings so the checks below can compare them.
            string title = "";
            string notes = "";

            if (title_entry.Text != null)
            {
                title = title_entry.Text.ToString();
            }
            if (notes_entry.Text != null)
            {
                notes = notes_entry.Text.ToString();
            }

            // The checks run in order: title, then file, then pickers. The first one that fails
            // shows a toast on Android or an alert elsewhere, and stops the submit.
            if (title.Equals(""))
            {
                if (Device.RuntimePlatform == "Android")
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("Please Enter Title");
                }
                else
                {
                    DisplayAlert("Please Enter Title", "", "Ok");
                }
                return;
            }


            // A file is required only when adding; an edit without a new pick keeps the existing
            // file.
            if (fileData == null && isupdate == 0)
            {
                if (Device.RuntimePlatform == "Android")
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("Please Choose File");
                }
                else
                {
                    DisplayAlert("Please Choose File", "", "Ok");
                }
                return;
            }

            // Each picker needs a choice; they stay empty when the lists did not load.
            if (category_picker.SelectedIndex < 0 || specialty_picker.SelectedIndex < 0 || provider_picker.SelectedIndex < 0)
            {
                if (Device.RuntimePlatform == "Android")
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("Please Choose Category, Specialty and Provider");
                }
                else
                {
                    DisplayAlert("Please Choose Category, Specialty and Provider", "", "Ok");
                }
                return;
            }

            // Picker item i is the array's element i, so the selected index gives the ID, also
            // when two entries share a name.
            string providerId = SystemUsers[provider_picker.SelectedIndex].SystemUserID.ToString();
            string categoryId = Category[category_picker.SelectedIndex].CategoryID.ToString();
            string specialityId = Speciality[specialty_picker.SelectedIndex].SpecialityID.ToString();

            // Adding passes a null RefID. Updating passes the edited reference's RefID, plus the
            // file path only when a new file was picked.
            if (isupdate == 0)
            {
                await GetDataFromBackend.addupdatereference(title, notes, providerId, categoryId, specialityId, null, fileData.FilePath);
            }
            else
            {
                if (fileData != null)
                {
                    await GetDataFromBackend.addupdatereference(title, notes, providerId, categoryId, specialityId, reference.RefID, fileData.FilePath);
                }
                else
                {
                    await GetDataFromBackend.addupdatereference(title, notes, providerId, categoryId, specialityId, reference.RefID, null);
                }

            }
            // The list page refreshes only after the backend call has been awaited, and then all
            // popups close.
            refrencePage.search();
            await PopupNavigation.Instance.PopAllAsync(true);
        }

    }
}
