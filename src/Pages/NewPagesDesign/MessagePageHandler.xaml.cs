/*
 * Shows a three-tab mailbox (inbox, sent, deleted) inside one page, swapping the body by embedding
 * the Content of a freshly built InboxMailPage into main_layout. The constructor highlights the
 * inbox tab, fetches the item counts and loads the inbox. Each later tab tap re-fetches counts
 * with getcounts, restyles the tab headers with handleupdateview, then replaces the body.
 * currentpage and last_selected_item are the shared state that track the shown tab and its
 * highlighted header.
 */
using System;
using Dorrano.Data.SharedPrefrencePackage;
using Dorrano.Interfaces;
using Dorrano.Pages.DetailsPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Pages.NewPagesDesign
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagePageHandler : ContentPage
    {
        NewMasterDetailsPage mainDetailPage;
        Data.NewMasterDetailsItemsClass selected_item;
        Data.NewMasterDetailsItemsClass last_selected_item;
        /// <summary>
        /// Scale for the selected tab label; handleupdateview animates a deselected label back to
        /// 1.
        /// </summary>
        double scalesize=1.2;
        string sentcount,inboxcount,deletedcount;
        /// <summary>
        /// Tab index: 0 inbox, 1 sent, 2 deleted. It differs from the folder number passed to
        /// InboxMailPage, which is 3 for deleted.
        /// </summary>
        int currentpage=0;
        public MessagePageHandler(NewMasterDetailsPage mainDetailPage)
        {
            InitializeComponent();
            this.mainDetailPage = mainDetailPage;
            // Counts must be loaded before the inbox page is built below, because inboxcount is
            // passed into it.
            getcounts();
            // Inbox starts selected; storing it here lets the first tap on another tab
            // un-highlight it.
            last_selected_item = new Data.NewMasterDetailsItemsClass(inbox_layout, inbox_text, inboxline_layout);
            last_selected_item.string_text.ScaleTo(scalesize, 70);
            last_selected_item.string_text.TextColor = Color.FromHex("#0A9C8F");
            last_selected_item.line.BackgroundColor = Color.FromHex("#0A9C8F");

            // Only the page's Content view is placed in main_layout; the InboxMailPage itself is
            // never navigated to.
            main_layout.Children.Add(new InboxMailPage(0, inboxcount, mainDetailPage).Content);
            var inbox_tapcommand = new TapGestureRecognizer();
            inbox_tapcommand.Tapped += async (e, i) => {
                // Tapping the tab already shown does nothing. currentpage is set before the await,
                // so a repeat tap during the animation is ignored too.
                if(currentpage!=0)
                {
                    currentpage = 0;
                    selected_item = new Data.NewMasterDetailsItemsClass(inbox_layout, inbox_text, inboxline_layout);
                    await handleupdateview(selected_item);
                    // Clearing first keeps exactly one folder's view in main_layout.
                    main_layout.Children.Clear();
                    // Counts are re-fetched on each switch so the new page gets current totals.
                    getcounts();
                    main_layout.Children.Add(new InboxMailPage(0, inboxcount, mainDetailPage).Content);

                }

            };
            inbox_layout.GestureRecognizers.Add(inbox_tapcommand);

            var sent_tapcommand = new TapGestureRecognizer();
            sent_tapcommand.Tapped += async (e, i) => {
                if (currentpage != 1)
                {
                    currentpage = 1;

                    selected_item = new Data.NewMasterDetailsItemsClass(sent_layout, sent_text, sentline_layout);
                    await handleupdateview(selected_item);
                    main_layout.Children.Clear();
                    getcounts();
                    main_layout.Children.Add(new InboxMailPage(1, sentcount, mainDetailPage).Content);
                }

            };
            sent_layout.GestureRecognizers.Add(sent_tapcommand);

            var deleted_tapcommand = new TapGestureRecognizer();
            deleted_tapcommand.Tapped += async (e, i) => {
                if (currentpage != 2)
                {
                    currentpage = 2;

                    selected_item = new Data.NewMasterDetailsItemsClass(deleted_layout, deleted_text, deletedline_layout);
                    await handleupdateview(selected_item);
                    main_layout.Children.Clear();
                    getcounts();
                    // The deleted tab uses currentpage 2 but folder number 3, matching id "3" in
                    // getcounts.
                    main_layout.Children.Add(new InboxMailPage(3, deletedcount, mainDetailPage).Content);
                }

            };
            deleted_layout.GestureRecognizers.Add(deleted_tapcommand);
        }

        /// <summary>
        /// Runs three backend requests in a row on the main thread; the "id" values 0, 1
        /// and 3 are the folder numbers also passed to InboxMailPage.
        /// </summary>
        private void getcounts()
        {
            var dictionary_inbox = new System.Collections.Specialized.NameValueCollection
            {
                {"parent", "Mailbox"},
                {"child", "Inbox"},
                {"currentuser", SharedPrefrenses.GetUserId()},
                {"id", "0"}
            };
            inboxcount = GetDataFromBackend.getItemCount(dictionary_inbox);
            var dictionary_sent = new System.Collections.Specialized.NameValueCollection
            {
                {"parent", "Mailbox"},
                {"child", "Sent Items"},
                {"currentuser", SharedPrefrenses.GetUserId()},
                {"id", "1"}
            };
            sentcount = GetDataFromBackend.getItemCount(dictionary_sent);
            var dictionary_deleted = new System.Collections.Specialized.NameValueCollection
            {
                {"parent", "Mailbox"},
                {"child", "Deleted Items"},
                {"currentuser", SharedPrefrenses.GetUserId()},
                {"id", "3"}
            };
            deletedcount = GetDataFromBackend.getItemCount(dictionary_deleted);
        }
        /// <summary>
        /// Shrinks the old label back over 70 ms, then grows the new one; the awaits run one after
        /// the other. It stores selected_item rather than the parameter as the new last selection,
        /// so callers assign selected_item to the same item before calling, as all three tap
        /// handlers do. It always returns true.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> handleupdateview(Data.NewMasterDetailsItemsClass itemselected)
        {
            await last_selected_item.string_text.ScaleTo(1, 70);
            last_selected_item.string_text.TextColor = Color.Gray;
            last_selected_item.line.BackgroundColor = Color.LightGray;
            await itemselected.string_text.ScaleTo(scalesize, 70);
            itemselected.string_text.TextColor = Color.FromHex("#0A9C8F");
            itemselected.line.BackgroundColor = Color.FromHex("#0A9C8F");
            last_selected_item = selected_item;
            return true;
        }
    }
}
