/*
 * Shows a popup form that adds a new lecture or, when built with isupdate 1 and an existing
 * lecture, edits that lecture. The constructor wires the close and attach taps, then loads
 * reference data; when that load succeeds, inizialize fills the category, specialty and public
 * pickers and pre-fills the fields in edit mode. The save handler checks the inputs, turns picker
 * indexes back into IDs from the stored arrays and sends an add or update request. It then has the
 * owning LecturesPage reload its data and closes all popups. fileData carries the picked file from
 * the tap handler to the save handler.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Dorrano.ApiResponceClasses;
using System.Linq;
using Dorrano.Interfaces;
using Dorrano.Pages.DetailsPages;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Application = Xamarin.Forms.Application;

namespace Dorrano.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddNewLectureDialog
    {
        /// <summary>
        /// 1 selects edit mode, which needs a lecture; 0 selects add mode, where a picked file is
        /// required before saving.
        /// </summary>
        int isupdate;
        RefrenceCtcategory[] Category;
        RefrenceSpeciality[] Speciality;
        LectureResults lecture;
        /// <summary>
        /// Filled with "Yes" and "No" only after a successful reference load; picker index 0 is
        /// later sent as "Y" and index 1 as "N".
        /// </summary>
        string[] state;
        /// <summary>
        /// Null until a file is picked; in edit mode a null value sends a null path instead of a
        /// new file.
        /// </summary>
        FileData fileData;
        /// <summary>
        /// The owning page, whose get_data is called after a save so its list shows the change.
        /// </summary>
        LecturesPage lecturespage;

        public AddNewLectureDialog(LecturesPage lecturespage, int isupdate=0, LectureResults lecture=null)
        {
            InitializeComponent();
            state = new string[2];
            this.isupdate = isupdate;
            this.lecturespage = lecturespage;

            if (Device.RuntimePlatform == Device.iOS)
            {
                // On iPad the frame gets wide side margins so the popup does not stretch across
                // the whole screen.
                var displayDetails = DependencyService.Get<IosDisplayDetails>().displayDetails();
                if (displayDetails.Equals("ipad"))
                {
                    main_frame.Margin = new Thickness(150, 20, 150, 20);
                }
            }
            // The lecture is stored here, before getItemsData runs at the end of the constructor,
            // so inizialize can pre-fill the form from it.
            if (isupdate == 1)
            {
                title_label.Text = "Update Lecture";
                reference_button.Text = "EDIT";
                notes_entry.Text = lecture.notes;
                this.lecture = lecture;
            }

            var clicktoattach_gest = new TapGestureRecognizer();
            clicktoattach_gest.Tapped += async (object e, EventArgs i) =>
            {
                try
                {
                    // If PickFile throws, fileData keeps whatever it held before and the error is
                    // only written to the console.
                    fileData = await CrossFilePicker.Current.PickFile();
                    if (fileData == null)
                        return; // user canceled file picking
                    attach_file_label.Text = fileData.FileName;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Exception choosing file: " + ex.ToString());
                }
            };
            var close_gest = new TapGestureRecognizer();
            close_gest.Tapped += (object e, EventArgs i) =>
            {
                // Closes every popup on the stack, not only this one, and the call is not awaited.
                PopupNavigation.Instance.PopAllAsync();
            };
            closepop_imag.GestureRecognizers.Add(close_gest);
            attach_file_label.GestureRecognizers.Add(clicktoattach_gest);

            // Runs the reference load synchronously inside the constructor, so the dialog is built
            // only after it returns.
            getItemsData();
        }

        public void getItemsData()
        {
            GetRefrenceLoad load = GetDataFromBackend.referenceLoad();

            // The pickers stay empty unless status is "1", and saving then asks for a choice.
            if (load.status.Equals("1"))
            {
                Category = load.data.lsObjectCategory;
                Speciality = load.data.lsContactSpeciality;
                state[0] = "Yes";
                state[1] = "No";
                inizialize();
            }

        }
        public void inizialize()
        {
            List<string> items = new List<string>();

            // Names are added in array order, so picker item i always matches Category[i]; the
            // save handler relies on this.
            for (int i = 0; i < Category.Length; i++)
            {
                items.Add(Category[i].CategoryName);

            }
            category_picker.ItemsSource = items;


            items = new List<string>();

            for (int i = 0; i < Speciality.Length; i++)
            {
                items.Add(Speciality[i].SpecialityName);

            }
            specialty_picker.ItemsSource = items;


           
            // A new lecture defaults to public ("Yes" at index 0).
            public_picker.ItemsSource = state;

            public_picker.SelectedIndex = 0;

            if (lecture != null)
            {
                // Any value other than "yes", in any letter case, selects "No".
                if (lecture.publicecture.ToLower().Equals("yes"))
                {
                    public_picker.SelectedIndex = 0;
                }
                else
                {
                    public_picker.SelectedIndex = 1;
                }
                title_entry.Text = lecture.title;

                // Shows only the last part of a path split on either slash kind, e.g.
                // "docs\files/talk.pdf" gives "talk.pdf".
                string[] path = lecture.lecturePath.Split('/', '\\');
                attach_file_label.Text = path[path.Length - 1];


                // Picker item i is Category[i], so the row index in the array is the picker index;
                // a name that is not in the loaded list leaves the picker unselected.
                int category_index = Category.Select((item, index) => new { Item = item, Index = index })
                                    .FirstOrDefault(x => x.Item.CategoryName == lecture.category)?.Index ?? -1;
                category_picker.SelectedIndex = category_index;

                int speciality_index = Speciality.Select((item, index) => new { Item = item, Index = index })
                                .FirstOrDefault(x => x.Item.SpecialityName == lecture.speciality)?.Index ?? -1;
                specialty_picker.SelectedIndex = speciality_index;
            }
            else
            {
                // A new lecture starts with the first category and the first specialty selected.
                category_picker.SelectedIndex = 0;
                specialty_picker.SelectedIndex = 0;
            }
           
        

        }

       

        async void Addupdatelecture_clicked(object sender, EventArgs e)
        {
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

            // Only the first failing check shows a toast, in this order: title, then the file (add
            // mode only), then the two pickers.
            if (title.Equals(""))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("Please Enter Title");

                });
            }
            else if (fileData == null && isupdate==0)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("Please Choose File");

                });
            }
            else if (category_picker.SelectedIndex < 0 || specialty_picker.SelectedIndex < 0)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("Please Choose Category and Specialty");

                });
            }
            else{
                // The form is hidden and a busy indicator is shown while the request runs; the
                // form is not shown again because the dialog closes afterwards.
                activ_indecator.IsVisible = true;
                main_layout.IsVisible = false;
                // Picker item i is the array's element i, so the selected index gives the ID, also
                // when two categories share a name.
                string Category_ID = Category[category_picker.SelectedIndex].CategoryID.ToString();

                string Speciality_ID = Speciality[specialty_picker.SelectedIndex].SpecialityID.ToString();

                // Maps public picker index 0 to "Y" and index 1 to "N".
                string publiclecture = "Y";

                if (public_picker.SelectedIndex == 1)
                {
                    publiclecture = "N";
                }

                if (isupdate == 0)
                {
                   // A new lecture has no session id yet, so null is passed in its place.
                   await GetDataFromBackend.addupdaterelecture(title, notes, publiclecture, Category_ID, Speciality_ID, null, fileData.FilePath, isupdate);

                }
                else
                {
                    // An update sends the lecture's session id, plus a file path only when a new
                    // file was picked in this dialog.
                    if (fileData != null)
                    {
                        await GetDataFromBackend.addupdaterelecture(title, notes, publiclecture, Category_ID, Speciality_ID, lecture.sessionid, fileData.FilePath, isupdate);

                    }
                    else {
                        await GetDataFromBackend.addupdaterelecture(title, notes, publiclecture, Category_ID, Speciality_ID, lecture.sessionid, null, isupdate);
                    }
                }

              
                // Reloads the page's data before closing so the list shows the saved lecture.
                lecturespage.get_data();
                await PopupNavigation.Instance.PopAllAsync();

            }
           
        }
    }
}
