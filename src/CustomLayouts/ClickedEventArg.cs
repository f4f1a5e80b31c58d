/*
 * Event arguments with one type string, set to whatever the constructor receives.
 */
using System;
namespace Dorrano.CustomLayouts
{
    class ClickedEventArg : EventArgs
    {
        public string type = "click";
        public ClickedEventArg(string type)
        {
            this.type = type;
        }
    }
}
