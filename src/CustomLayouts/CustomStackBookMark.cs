/*
 * A StackLayout that holds bookmark-tree state: folder name, ids, parent id, open and child flags,
 * and whether actions are visible.
 */
using System;
using Xamarin.Forms;

namespace Dorrano.CustomLayouts
{
    class CustomStackBookMark : StackLayout
    {

        public int stac_num { get; set; }
        public string foldername { get; set; }
        public int isfolder { get; set; }
        public int objectid { get; set; }
        public int caseid { get; set; }
        public bool isopen { get; set; }
        public string parentid { get; set; }
        public bool haschild { get; set; }
        public bool isactions_visible { get; set; }

        public event EventHandler<ClickedEventArg> LongPressActivated;
        /// <summary>
        /// Raises LongPressActivated with this layout as the sender, and does nothing when no
        /// handler is attached. Being virtual, it can be overridden in a subclass.
        /// </summary>
        public virtual void OnLongPressActivated(ClickedEventArg e)
        {
            if (LongPressActivated != null)
            {
                LongPressActivated(this, e);
            }
        }
    }
}
