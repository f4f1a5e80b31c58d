/*
 * Platform hook that stores and reads the main page name and a default AdressesConnection, and
 * returns that address's name and address text.
 */
using System;

namespace Dorrano.Data.SharedPrefrencePackage
{
    interface IOSharedPrefrence
    {
        void setMainPAge(String main);
        String getmainPAge();
        void setDefultaddress(Dorrano.Models.AdressesConnection readdress);
        Dorrano.Models.AdressesConnection getdefultaddress();
        String getAddressName();
        String getAddress();
    }
}
