/*
 * Static wrapper over the Xamarin.Forms Application.Current.Properties dictionary, which the
 * framework persists between app runs. It holds the start page choice, the default server address,
 * the signed-in user's profile and password, an agreement flag, about and terms URLs, and several
 * selection lists. Each value lives under one of the private key strings below, and setters
 * overwrite that entry. Most getters check ContainsKey first and return an empty string, -1 or
 * loginpage when the key is absent. The address getters instead catch the exception the indexer
 * throws for a missing key and return fallback text, and getAddress prefers an in-memory temporary
 * address over the stored one. ClearShared drops only the login data, while clearAllShared wipes
 * every key.
 */
using System;
using System.Collections.Generic;
using Dorrano.ApiResponceClasses;
using Dorrano.Models;
using Xamarin.Forms;

namespace Dorrano.Data.SharedPrefrencePackage
{
    static class SharedPrefrenses
    {
        /// <summary>
        /// Key strings under which values are stored; renaming any of them leaves values already
        /// saved under the old key unreachable on existing installs.
        /// </summary>
        static string mainKey = "wh_pa";
        static string addressname = "addressname";
        static string address = "address";
        static string addressId = "addId";
        /// <summary>
        /// Held only in memory and never written to Properties; empty means no override, and any
        /// non-empty value takes priority in getAddress until it is set back to empty.
        /// </summary>
        static string tempaddress = "";
        static string UserIDKey = "UserIDKey";
        static string UserpasswordKey = "UserpasswordKey";
        static string UserloginnameKey = "UserloginnameKey";
        static string UseremailKey = "UseremailKey";
        static string UsereimageKey = "UsereimageKey";
        static string UserenamefirstKey = "UserenamefirstKey";
        static string UserenamelastKey = "UserenamelastKey";
        static string aggrementflag = "aggrement";
        static string aboutus = "aboutus";
        static string terms = "termsandcond";
        static string selectedsubcategory = "selectedsubcategory";
        static string selectedsubcategoryid = "selectedsubcategoryid";
        static string selectedmodability = "selectedmodability";
        static string selectedmodabilityid = "selectedmodabilityid";
        static string selectedusers = "selectedusers";
        static string selectedusersid = "selectedusersid";
        static string selectedgroups = "selectedgroups";
        static string selectedgroupsid = "selectedgroupsid";
        /// <summary>
        /// These page names are values stored under mainKey, not keys themselves.
        /// </summary>
        public static string loginpage
        {
            get { return "loginpage"; }
        }
        public static string mainpage
        {
            get { return "mainpage"; }
        }
        public static void setMainPAge(string main)
        {
            Application.Current.Properties[mainKey] = main;
        }
        /// <summary>
        /// Returns the saved start page name, or loginpage when setMainPAge has never run or
        /// ClearShared or clearAllShared removed the entry.
        /// </summary>
        public static string getmainPAge()
        {
            if (Application.Current.Properties.ContainsKey(mainKey))
            {

                return Application.Current.Properties[mainKey] as string;
            }
            else
            {
                return loginpage;
            }
        }
        public static string defultaddress
        {
            get { return "defultaddress"; }
        }
        /// <summary>
        /// Rebuilds the default address from three separate entries but checks only addressname, so
        /// it relies on setDefultaddress having written address and addressId alongside it. The id
        /// is parsed back from its string form, so "12" becomes 12. Returns null when no default
        /// was saved.
        /// </summary>
        public static AdressesConnection getdefultaddress()
        {
            if (Application.Current.Properties.ContainsKey(addressname))
            {
                string name =
                               Application.Current.Properties[addressname] as string;
                string addr =
                               Application.Current.Properties[address] as string;
                int id = int.Parse(Application.Current.Properties[addressId] as string);
                return new AdressesConnection(id, addr, name);

            }
            else
            {
                return null;
            }
        }
        public static void set_tempaddress(string temp_adress)
        {
            tempaddress = temp_adress;
        }
        public static void setDefultaddress(AdressesConnection readdress)
        {

            Application.Current.Properties[addressname] = readdress.addressName;
            Application.Current.Properties[address] = readdress.address;
            // The id is stored as text; getdefultaddress parses it back with int.Parse.
            Application.Current.Properties[addressId] = readdress.id.ToString();

        }
        public static string getAddressName()
        {
            // The Properties indexer throws KeyNotFoundException for a missing key, so the catch
            // supplies the placeholder text when no default has been saved.
            try
            {
                return Application.Current.Properties[addressname] as string;
            }
            catch (Exception ex)
            {
                return "Select Defult server";
            }
        }
        /// <summary>
        /// Returns the temporary address when one is set and otherwise the stored one, trimmed in
        /// both cases. For example, with tempaddress " host " the result is "host", whatever is
        /// stored.
        /// </summary>
        public static string getAddress()
        {
            try
            {
                string addr =
               Application.Current.Properties[address] as string;
                if (tempaddress.Equals(""))
                {
                    return addr.Trim();
                }
                else
                {
                    return tempaddress.Trim();
                }
            }
            catch (Exception ex)
            {
                // Reached when no address is stored or the stored one cannot be trimmed. The
                // temporary address is returned untrimmed here, and the placeholder text only when
                // neither address exists.
                if (!tempaddress.Equals(""))
                {
                    return tempaddress;
                }
                else
                {
                    return "Select Defult server";
                }
            }
        }
        /// <summary>
        /// Same pattern as getAddressName: callers get placeholder text rather than a numeric
        /// string when no id is saved.
        /// </summary>
        public static string getAddressid()
        {
            try
            {
                return Application.Current.Properties[addressId] as string;
            }
            catch (Exception ex)
            {
                return "Select Defult server";
            }
        }
        /// <summary>
        /// Removes the three address entries together, so getdefultaddress returns null afterwards;
        /// tempaddress is left as it was.
        /// </summary>
        public static void removeaddress()
        {
            Application.Current.Properties.Remove(addressname);
            Application.Current.Properties.Remove(address);
            Application.Current.Properties.Remove(addressId);
        }
        public static void setUserData(UserData userData, string password)
        {
            {
                // Overwrites every profile entry from userData.user, plus the password passed
                // separately. The user id is stored as text, which matches GetUserId returning a
                // string.
                Application.Current.Properties[UserIDKey] = userData.user.userid.ToString();
                Application.Current.Properties[UserpasswordKey] = password;
                Application.Current.Properties[UserloginnameKey] = userData.user.username;
                Application.Current.Properties[UseremailKey] = userData.user.email;
                Application.Current.Properties[UsereimageKey] = userData.user.imagepath;
                Application.Current.Properties[UserenamefirstKey] = userData.user.fristname;
                Application.Current.Properties[UserenamelastKey] = userData.user.lastname;
            }
        }


        /// <summary>
        /// Replaces only the image entry and leaves the rest of the profile as setUserData wrote
        /// it.
        /// </summary>
        public static void setuserImage(string imgepath)
        {
            Application.Current.Properties[UsereimageKey] = imgepath;
        }
        /// <summary>
        /// This profile getter and the ones after it return an empty string when their key is
        /// absent, so the result alone cannot show whether a value was never saved or was saved
        /// empty.
        /// </summary>
        public static string GetUsername()
        {

            if (Application.Current.Properties.ContainsKey(UserloginnameKey))
            {

                return Application.Current.Properties[UserloginnameKey] as string;
            }
            else
            {
                return "";
            }
        }
        public static string GetPassword()
        {

            if (Application.Current.Properties.ContainsKey(UserpasswordKey))
            {

                return Application.Current.Properties[UserpasswordKey] as string;
            }
            else
            {
                return "";
            }
        }
        public static string GetUserFirstname()
        {
            if (Application.Current.Properties.ContainsKey(UserenamefirstKey))
            {

                return Application.Current.Properties[UserenamefirstKey] as string;
            }
            else
            {
                return "";
            }
        }
        public static string GetUserlastname()
        {
            if (Application.Current.Properties.ContainsKey(UserenamelastKey))
            {

                return Application.Current.Properties[UserenamelastKey] as string;
            }
            else
            {
                return "";
            }
        }
        public static string GetUserimage()
        {
            if (Application.Current.Properties.ContainsKey(UsereimageKey))
            {

                return Application.Current.Properties[UsereimageKey] as string;
            }
            else
            {
                return "";
            }
        }
        public static string GetUserEmail()
        {

            if (Application.Current.Properties.ContainsKey(UseremailKey))
            {

                return Application.Current.Properties[UseremailKey] as string;
            }
            else
            {
                return "";
            }
        }
        internal static void setagreementflag(int agreementFlage)
        {
            // Stored as an int rather than text, unlike most values here. Getagreementflage
            // converts it back with Convert.ToInt32 and returns -1 when nothing was saved.
            Application.Current.Properties[aggrementflag] = agreementFlage;
        }
        public static int Getagreementflage()
        {

            if (Application.Current.Properties.ContainsKey(aggrementflag))
            {

                return Convert.ToInt32(Application.Current.Properties[aggrementflag]);
            }
            else
            {
                return -1;
            }
        }
        internal static void setabout(string url)
        {
            // The about and terms URLs survive ClearShared; only clearAllShared removes them.
            Application.Current.Properties[aboutus] = url;
        }
        public static string Getaboutus()
        {

            if (Application.Current.Properties.ContainsKey(aboutus))
            {

                return Application.Current.Properties[aboutus] as string;
            }
            else
            {
                return "";
            }
        }
        internal static void setterms(string url)
        {
            Application.Current.Properties[terms] = url;
        }
        public static string Getterms()
        {

            if (Application.Current.Properties.ContainsKey(terms))
            {

                return Application.Current.Properties[terms] as string;
            }
            else
            {
                return "";
            }
        }
        public static string GetUserId()
        {
            if (Application.Current.Properties.ContainsKey(UserIDKey))
            {

                return Application.Current.Properties[UserIDKey] as string;
            }
            else
            {
                return "";
            }
        }
        public static void clearAllShared()
        {
            // Removes every key, including the default address, URLs, selections and start page.
            Application.Current.Properties.Clear();
        }
        /// <summary>
        /// Removes the start page, user id, password, name, email, image, login name and agreement
        /// flag, but keeps the default address, URLs and selections. Afterwards getmainPAge falls
        /// back to loginpage. Always returns 1.
        /// </summary>
        public static int ClearShared()
        {
            Application.Current.Properties.Remove(mainKey);
            Application.Current.Properties.Remove(UserIDKey);
            Application.Current.Properties.Remove(UserpasswordKey);
            Application.Current.Properties.Remove(UserenamefirstKey);
            Application.Current.Properties.Remove(UserenamelastKey);
            Application.Current.Properties.Remove(UseremailKey);
            Application.Current.Properties.Remove(UsereimageKey);
            Application.Current.Properties.Remove(UserloginnameKey);
            Application.Current.Properties.Remove(aggrementflag);
            return 1;
        }
        /// <summary>
        /// Each selection is kept as a pair of entries: one holds the text passed to the
        /// Set...Items method and the other the text passed to the matching ID method. The two are
        /// written by separate calls, and nothing here keeps them in step.
        /// </summary>
        public static void SetsubcategoryselectedItems(string selectedIDs)
        {
            Application.Current.Properties[selectedsubcategory] = selectedIDs;
        }
        public static string getsubcategoryselectedItems()
        {
            if (Application.Current.Properties.ContainsKey(selectedsubcategory))
            {
                return Application.Current.Properties[selectedsubcategory] as string;
            }
            else
            {
                return "";
            }
        }
        public static void SetsubcategoryselectedItemsId(string selectedIDs)
        {
            Application.Current.Properties[selectedsubcategoryid] = selectedIDs ;
        }
        /// <summary>
        /// Like the other selection getters, it returns an empty string when the entry was never
        /// set.
        /// </summary>
        public static string getubcategoryselectedItemsID()
        {
            if (Application.Current.Properties.ContainsKey(selectedsubcategoryid))
            {
                return Application.Current.Properties[selectedsubcategoryid] as string;
            }
            else
            {
                return "";
            }
        }
        public static void SetmodailityselectedItems(string selectedIDs)
        {
            Application.Current.Properties[selectedmodability] = selectedIDs;
        }
        public static string getmodailityselectedItems()
        {
            if (Application.Current.Properties.ContainsKey(selectedmodability))
            {
                return Application.Current.Properties[selectedmodability] as string;
            }
            else
            {
                return "";
            }
        }
        public static void SetmodailityselectedItemsID(string selectedIDs)
        {
            Application.Current.Properties[selectedmodabilityid] =  selectedIDs;
        }
        public static string getmodailityselectedItemsID()
        {
            if (Application.Current.Properties.ContainsKey(selectedmodabilityid))
            {
                return Application.Current.Properties[selectedmodabilityid] as string;
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Users and groups follow the same paired pattern as subcategory and modality, with
        /// separate setters for the text and the IDs.
        /// </summary>
        public static void SetusersselectedItems(string selectedIDs)
        {
            Application.Current.Properties[selectedusers] = selectedIDs;
        }
        public static void SetusersselectedItemsID(string selectedIDs)
        {
            Application.Current.Properties[selectedusersid] = selectedIDs;
        }
        public static string getusersselectedItems()
        {
            if (Application.Current.Properties.ContainsKey(selectedusers))
            {
                return Application.Current.Properties[selectedusers] as string;
            }
            else
            {
                return "";
            }
        }
        public static string getusersselectedItemsID()
        {
            if (Application.Current.Properties.ContainsKey(selectedusersid))
            {
                return Application.Current.Properties[selectedusersid] as string;
            }
            else
            {
                return "";
            }
        }
        public static void SetgroupsselectedItems(string selectedIDs)
        {
            Application.Current.Properties[selectedgroups] = selectedIDs;
        }
        public static void SetgroupsselectedItemsID(string selectedIDs)
        {
            Application.Current.Properties[selectedgroupsid] = selectedIDs;
        }
        /// <summary>
        /// Selection entries are not touched by ClearShared, so they persist across sign-out until
        /// overwritten or until clearAllShared runs.
        /// </summary>
        public static string getgroupsselectedItemsID()
        {
            if (Application.Current.Properties.ContainsKey(selectedgroupsid))
            {
                return Application.Current.Properties[selectedgroupsid] as string;
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Returns the stored group text, or an empty string when SetgroupsselectedItems was never
        /// called or clearAllShared removed it.
        /// </summary>
        public static string getgroupsselectedItems()
        {
            if (Application.Current.Properties.ContainsKey(selectedgroups))
            {
                return Application.Current.Properties[selectedgroups] as string;
            }
            else
            {
                return "";
            }
        }
    }
}
