/*
 * Platform hook for showing a toast message and converting HTML to and from text.
 */
using System;

namespace Dorrano.Interfaces
{
    interface InterfaceToast
    {
        void ShowMessage(String message);
        string gettextfromhtml(string text);

        string gethtmlfromstring(string text);
    }
}
