/*
 * Shows a popup list of strings and hands one chosen entry back to a calling page. The constructor
 * turns the strings into itemClass rows numbered by position. The tap handler highlights the
 * tapped row and stores its text and number in shared fields. The select handler passes these to a
 * setter on whichever page was given, picked by the search_criteria string, and then closes every
 * open popup.
 */
using System;
using System.Collections.Generic;
using Dorrano.Pages.DetailsPages;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dorrano.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DialogPickerSelect : PopupPage
    {
        /// <summary>
        /// Frame highlighted last, kept so its colors can be reset when another row is tapped.
        /// </summary>
        Frame last_selectitem = null;
        String selected_text = null;
        /// <summary>
        /// Both stay null until the first tap; the number is read back as text from the row's
        /// second label.
        /// </summary>
        String selected_num = null;
        RefrencePage refrencePage = null;
        String search_criteria = null;
        PublicLecturePage publicLecturePage = null;

        public DialogPickerSelect(String search_criteria, List<String> itemsList, RefrencePage refrencePage = null, PublicLecturePage publicLecturePage = null)
        {
            InitializeComponent();
            this.refrencePage = refrencePage;
            this.publicLecturePage = publicLecturePage;
            search_picker_text.Text = search_criteria;
            this.search_criteria = search_criteria;
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) => {
                // Closes all open popups, not only this one.
                PopupNavigation.Instance.PopAllAsync();

            };

            closepop_imag.GestureRecognizers.Add(tapGestureRecognizer);
            list_of_strings.ItemsSource = Get_itemClasses(itemsList);

        }

        void itemTapped(object sender, System.EventArgs e)
        {
            Frame mframe = (Frame)sender;
            mframe.BorderColor = Color.FromHex("#0A9C8F");
            mframe.BackgroundColor = Color.FromHex("#29F1DD");
            StackLayout mstack =(StackLayout) mframe.Content;
            Label itemlabel = (Label)mstack.Children[0];
            Label itemnum = (Label)mstack.Children[1];
            selected_text = itemlabel.Text.ToString();
            selected_num = itemnum.Text.ToString();
            // Tapping the same frame again keeps it highlighted instead of resetting it.
            if (last_selectitem != null && last_selectitem != mframe)
            {
                last_selectitem.BorderColor = Color.LightGray;
                last_selectitem.BackgroundColor = Color.White;
            }
            last_selectitem = mframe;

        }

        /// <summary>
        /// The list index becomes the number: ["A","B"] yields (A,0) and (B,1), and an empty list
        /// yields no rows.
        /// </summary>
        public List<itemClass> Get_itemClasses(List<String> itemsList)
        {
            List<itemClass> item_claseslist = new List<itemClass>();
            for (int i = 0; i < itemsList.Count; i++)
            {
                itemClass item = new itemClass();
                item.item_text = itemsList[i];
                item.item_num = i;
                item_claseslist.Add(item);
            }
            return item_claseslist;
        }

        void selectbutton(object sender, System.EventArgs e)
        {

            // With no row tapped the button does nothing and the popup stays open.
            if (selected_text != null)
            {
                // refrencePage takes precedence when both pages are given; a criteria other than
                // the three names checked calls no setter but still closes the popup.
                if (refrencePage != null)
                {
                    if (search_criteria.Equals("Category"))
                    {
                        refrencePage.setCategoryData(selected_text, selected_num);
                    }
                    else if (search_criteria.Equals("Specialty"))
                    {
                        refrencePage.setspecialtyData(selected_text, selected_num);
                    }
                    else if (search_criteria.Equals("Provider"))
                    {
                        refrencePage.setproviderData(selected_text, selected_num);
                    }
                }
                else if(publicLecturePage!=null) {
                    if (search_criteria.Equals("Category"))
                    {
                        publicLecturePage.setcateg(selected_text, selected_num);
                    }
                    else
                    {
                        publicLecturePage.setspeic(selected_text, selected_num);

                    }
                }

                PopupNavigation.Instance.PopAllAsync();
            }




        }
    }


    public class itemClass
    {
        public String item_text { get; set; }
        public int item_num { get; set; }
    }
}
