/*
 * Shows a popup of open, edit, delete and add-to-event actions for an item from either a lectures
 * page or a reference page. The constructor stores whichever page and item the caller passed and
 * attaches tap handlers to the action layouts. The open, edit and delete handlers use the lectures
 * page with the stored lecture when that page was given, and otherwise call the reference page.
 * These handlers close every open popup through PopupNavigation. The add-to-event path swaps the
 * options for an event list, records the tapped event, and saving sends that event's id with the
 * reference's RefID to the backend.
 */
using Dorrano.ApiResponceClasses;
using Dorrano.Interfaces;
using Dorrano.Pages.DetailsPages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class chooseoptionDialog : Rg.Plugins.Popup.Pages.PopupPage
    {

        LecturesPage lecturespage;
        LectureResults lecture;
        RefrencePage refrencePage;
        referenceSearch reference;
        /// <summary>
        /// Set only when an item in events_list is tapped, and read when the event is saved.
        /// </summary>
        Events selected_event;
        /// <summary>
        /// Callers pass either lecturespage with selected_item, or refrencePage with reference; the
        /// handlers test lecturespage for null to pick between the two cases.
        /// </summary>
        public chooseoptionDialog(
            LecturesPage lecturespage = null,
            LectureResults selected_item = null,
            RefrencePage refrencePage = null,
            referenceSearch reference=null)
        {
            InitializeComponent();

            if (Device.RuntimePlatform == Device.iOS)
            {
                // we are on a iOS device
                var displayDetails = DependencyService.Get<IosDisplayDetails>().displayDetails();
                // On an iPad the frame gets margins of 250 on the left and right and 20 on the top
                // and bottom, which narrows the popup on the wider screen.
                if (displayDetails.Equals("ipad"))
                {
                    this.main_frame.Margin=new Thickness() { Left = 250, Top = 20, Right = 250, Bottom = 20 };
                }
            }
            this.lecture = selected_item;
            this.lecturespage = lecturespage;
            this.refrencePage = refrencePage;
            this.reference = reference;
            var open_buttonrecognizer = new TapGestureRecognizer();
            open_buttonrecognizer.Tapped += open_button_clicked;
            open_layout.GestureRecognizers.Add(open_buttonrecognizer);

            var edit_buttonrecognizer = new TapGestureRecognizer();
            edit_buttonrecognizer.Tapped += edit_button_clicked;
            edit_layout.GestureRecognizers.Add(edit_buttonrecognizer);

            var delete_buttonrecognizer = new TapGestureRecognizer();
            delete_buttonrecognizer.Tapped += delete_button_clicked;
            delete_layout.GestureRecognizers.Add(delete_buttonrecognizer);

            var addtoevent_buttonrecognizer = new TapGestureRecognizer();
            addtoevent_buttonrecognizer.Tapped += addtoevent_button_clicked;

            events_list.ItemTapped += Events_list_ItemTapped;

            var lecter_list_clicked_buttonrecognizer = new TapGestureRecognizer();
            lecter_list_clicked_buttonrecognizer.Tapped += (e, i) => { };
            open_list_label.GestureRecognizers.Add(lecter_list_clicked_buttonrecognizer);
        }
        /// <summary>
        /// Hides the list once an event is chosen and shows the chosen event's title in place of
        /// it.
        /// </summary>
        private void Events_list_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            events_list.IsVisible = false;
            this.selected_event = (Events)e.Item;
            this.selected_event_label.Text = selected_event.eventTitle;
        }
        private void addtoevent_button_clicked(object sender, EventArgs e)
        {
            // When the backend returns null, nothing changes and the main options stay on screen.
            var list = GetDataFromBackend.GetEventsForReference();
            if (list != null)
            {
                this.events_list.ItemsSource = list;
                main_layout.IsVisible = false;
                responce_addtoevent_layout.IsVisible = true;

            }

        }
        private void open_button_clicked(object sender, EventArgs e)
        {
            // Hides the options and shows the activity indicator while the page opens the item.
            activ_indecator.IsVisible = true;
            main_layout.IsVisible = false;
            if (lecturespage != null)
            {
                lecturespage.openclicked(this.lecture);
            }
            else
            {
                this.refrencePage.open();
            }
            PopupNavigation.Instance.PopAllAsync();
        }
        private void edit_button_clicked(object sender, EventArgs e)
        {
            // Closes this dialog before the lecture branch pushes AddNewLectureDialog, passing 1
            // and the stored lecture.
            PopupNavigation.Instance.PopAllAsync();
            if (lecturespage != null)
            {

                PopupNavigation.Instance.PushAsync(new AddNewLectureDialog(lecturespage, 1, this.lecture));
            }
            else
            {
                this.refrencePage.edit();
            }
        }

        private void delete_button_clicked(object sender, EventArgs e)
        {
            // The lecture branch hands the stored lecture to the page, while the reference page
            // deletes its own current item.
            if (lecturespage != null)
            {
                lecturespage.deleteclicked(this.lecture);
            }
            else{
                this.refrencePage.delete();
            }
            PopupNavigation.Instance.PopAllAsync();
        }
        private void saveEvent_button_clicked(object sender, EventArgs e)
        {
            // Links the event chosen in events_list to the reference by its RefID, then closes the
            // popups.
            GetDataFromBackend.AddRferenceToEvent(selected_event.eventId, reference.RefID);
            PopupNavigation.Instance.PopAllAsync();
        }

    }
}
