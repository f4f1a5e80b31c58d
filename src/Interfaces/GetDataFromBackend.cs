/*
 * Wraps each backend call the app makes in a static method of one class. Most methods build a
 * NameValueCollection of form fields and pass it to sendRequest, which posts it to the server
 * address held in SharedPrefrenses and parses the reply as JSON. The method then reads that JSON
 * again into a typed response class and checks its status, where "1" means success. Uploads
 * (profile image, mail, reference, lecture) post multipart form data through HttpClient instead.
 * SharedPrefrenses holds the state shared between calls: the user id most requests send, plus the
 * agreement flag and link settings that Login and the agreement calls write.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Text;
using Dorrano.ApiClasses;
using Dorrano.ApiResponceClasses;
using Dorrano.CustomLayouts;
using Dorrano.Data.SharedPrefrencePackage;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace Dorrano.Interfaces
{
    /// <summary>
    /// Has no fields, and every member is static. The user id and server address are read from
    /// SharedPrefrenses at call time, so a change to either applies from the next call on.
    /// </summary>
    class GetDataFromBackend
    {

        /// <summary>
        /// Posts the fields as a form to the service named by serviceName and returns the UTF-8
        /// reply, parsed by JsonConvert.DeserializeObject without a target type, which yields a
        /// Newtonsoft token object. Callers turn that back into JSON text with ToString and read it
        /// into their own response class. Any exception, whether from the network, the server or a
        /// reply that is not JSON, is swallowed and becomes a null return, so null is the only
        /// failure signal callers get.
        /// </summary>
        private static object sendRequest(NameValueCollection nameValuecollection, string serviceName)
        {

            try
            {
                // The using block disposes the client after each call, so every request works with
                // a fresh client.
                using (HelperWebClient web = new HelperWebClient())
                {
                    // The URL is rebuilt on every call from the stored address, with serviceName
                    // appended as the last path segment, for example "Login" for the Login method.
                    byte[] response = web.UploadValues(
                       @"http://" + SharedPrefrenses.getAddress() + "/dorraNoWebService/Service1.asmx/" + serviceName, nameValuecollection);
                    return JsonConvert.DeserializeObject(Encoding.UTF8.GetString(response));
                }
            }
            catch (Exception e)
            {
                // getmenuitem and Login test for this null. Methods that parse inside a try turn
                // it into their error toast instead.
                return null;
            }

        }

        /// <summary>
        /// Records the current user's acceptance on the server by sending chkAgreement as "1". When
        /// the reply's code is 1, the local agreement flag is also set to 1 and "1" is returned.
        /// Any other code returns "0" and leaves the local flag untouched.
        /// </summary>
        public static String UpdateAgreement()
        {

            NameValueCollection nameValuecollection = new NameValueCollection
            {
                {"currentuser", SharedPrefrenses.GetUserId()},
                {"chkAgreement", "1"}
            };
            var response = sendRequest(nameValuecollection, "updateAgreement");
            // DeserializeAnonymousType uses the fresh instance only for its type, here
            // UpdateAgreementResponce, and returns a new object filled from the JSON.
            UpdateAgreementResponce updateAgreementResponce = JsonConvert.DeserializeAnonymousType(response.ToString(), new UpdateAgreementResponce());
            if (updateAgreementResponce.code == 1)
            {
                SharedPrefrenses.setagreementflag(1);
                return "1";
            }
            else
            {
                return "0";
            }

        }
        /// <summary>
        /// Asks the server whether the current user has accepted the agreement. It reuses
        /// UpdateAgreementResponce but reads its isAgreement field rather than code. True sets the
        /// local flag to 1 and returns "1". False returns "0" without clearing a flag that was set
        /// earlier.
        /// </summary>
        public static String checkagreemnet()
        {

            NameValueCollection nameValuecollection = new NameValueCollection
            {
                {"currentuser", SharedPrefrenses.GetUserId()},
            };
            var response = sendRequest(nameValuecollection, "CheckAgreement");
            UpdateAgreementResponce updateAgreementResponce = JsonConvert.DeserializeAnonymousType(response.ToString(), new UpdateAgreementResponce());
            if (updateAgreementResponce.isAgreement)
            {
                SharedPrefrenses.setagreementflag(1);
                return "1";
            }
            else
            {
                
                return "0";
            }

        }

        /// <summary>
        /// Sends an empty form with no user id and returns the parsed groups reply as it is,
        /// without checking any status.
        /// </summary>
        public static GetGroupsResponce GetUserGroups()
        {
            NameValueCollection nameValuecollection = new NameValueCollection();
            var responce = sendRequest(nameValuecollection, "GetUserGroups");
            GetGroupsResponce getGroupsResponce = JsonConvert.DeserializeAnonymousType(responce.ToString(), new GetGroupsResponce());
            return getGroupsResponce;
        }

        /// <summary>
        /// Same shape as GetUserGroups: an empty form, with the parsed users reply returned
        /// unchecked.
        /// </summary>
        public static GetUsersResponce GetUsers()
        {
            NameValueCollection nameValuecollection = new NameValueCollection();
            var responce = sendRequest(nameValuecollection, "GetUsers");
            GetUsersResponce getUsersResponce = JsonConvert.DeserializeAnonymousType(responce.ToString(), new GetUsersResponce());
            return getUsersResponce;
        }

        /// <summary>
        /// Loads public lecture data with an empty form and returns the reply without a status
        /// check.
        /// </summary>
        public static GetPublicLectureResponce publicLectureLoadCreiteria()
        {
            NameValueCollection nameValuecollection = new NameValueCollection();
            var responce = sendRequest(nameValuecollection, "publicLectureLoad");
            GetPublicLectureResponce getLectureResponce = JsonConvert.DeserializeAnonymousType(responce.ToString(), new GetPublicLectureResponce());
            return getLectureResponce;
        }

        /// <summary>
        /// Requests the categories with languageId fixed to "1" rather than passed in. Unlike most
        /// methods, it checks for the null that sendRequest returns on failure and passes it on, so
        /// callers can receive a null menu.
        /// </summary>
        public static MenuItemsClass getmenuitem()
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("languageId", "1");
            var responce = sendRequest(value, "getCategories");
            if (responce != null)
            {
                MenuItemsClass menuItems = JsonConvert.DeserializeAnonymousType(responce.ToString(), new MenuItemsClass());
                return menuItems;
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Loads reference data with an empty form and returns the parsed reply without a status
        /// check.
        /// </summary>
        public static GetRefrenceLoad referenceLoad()
        {
            NameValueCollection value = new NameValueCollection();
            var responce = sendRequest(value, "referenceLoad");
            GetRefrenceLoad getRefrence = JsonConvert.DeserializeAnonymousType(responce.ToString(), new GetRefrenceLoad());
            return getRefrence;
        }
        
        /// <summary>
        /// Sends the user name and password as form fields and returns the parsed reply, or null
        /// when the request itself failed. On status "1", three values are copied from the reply
        /// into SharedPrefrenses: the user's agreement flag, and the about and terms links from the
        /// configuration block.
        /// </summary>
        public static LoginResponce Login(string username, string password)
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("userName", username);
            value.Add("passWord", password);
            var responce = sendRequest(value, "Login");
            if (responce == null)
            {
                return null;
            }
            LoginResponce loginResponce = JsonConvert.DeserializeAnonymousType(responce.ToString(), new LoginResponce());
            // A refused login carries no data.
            if (loginResponce.status.Equals("1"))
            {
                // These writes happen only on success, so a refused login leaves in place any
                // values stored by an earlier successful login.
                SharedPrefrenses.setagreementflag(loginResponce.data.user.AgreementFlage);
                SharedPrefrenses.setabout(loginResponce.data.configuration.AboutURL);
                SharedPrefrenses.setterms(loginResponce.data.configuration.TermsConditionsURL);
            }
            return loginResponce;
        }
        /// <summary>
        /// Forwards a field collection built by the caller to the count service and returns the
        /// count as the server sent it, as a string. A status other than "1" yields the empty
        /// string, which a caller can tell apart from a count of "0".
        /// </summary>
        public static string getItemCount(NameValueCollection nameValueCollection)
        {
            var resposne = sendRequest(nameValueCollection, "getcountmobile");
            GetItemCountResponce getItemCountResponce = JsonConvert.DeserializeAnonymousType(resposne.ToString(), new GetItemCountResponce());
            if (getItemCountResponce.status.Equals("1"))
            {
                return getItemCountResponce.data.count;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Sends profile fields built by the caller, reusing LoginResponce as the reply shape.
        /// Returns the whole reply on status "1" and null otherwise.
        /// </summary>
        public static LoginResponce UpdateUserInformation(NameValueCollection nameValueCollection)
        {
            var resposne = sendRequest(nameValueCollection, "ChangeUserProfileInformationmobile");
            LoginResponce loginResponce = JsonConvert.DeserializeAnonymousType(resposne.ToString(), new LoginResponce());
            if (loginResponce.status.Equals("1"))
            {
                return loginResponce;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Loads the profile of the user whose id is passed in, rather than reading the id from
        /// SharedPrefrenses. A status other than "1" shows a generic error toast and returns null.
        /// </summary>
        public static UserProfileData getuserdata(String userid)
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("userId", userid);
            var response = sendRequest(value, "userProfile");
            UserProfileResponce userProfileResponce = JsonConvert.DeserializeAnonymousType(response.ToString(), new UserProfileResponce());
            if (userProfileResponce.status.Equals("1"))
            {
                return userProfileResponce.data;
            }
            else
            {
                // DependencyService resolves the platform's InterfaceToast implementation, which
                // shows the message.
                DependencyService.Get<InterfaceToast>().ShowMessage("Some error happen");
                return null;
            }
        }

        /// <summary>
        /// Uploads the image at path as multipart form data rather than through sendRequest,
        /// because the file bytes travel in the body. The file part is named "File" and carries the
        /// full path as its file name. The user id goes in a separate "userid" part. The reply is
        /// returned as parsed, without a status check, and exceptions from reading the file or
        /// posting propagate to the caller.
        /// </summary>
        public static async System.Threading.Tasks.Task<UploadImageResponce> uploaduserImage(String path)
        {
            // Both the client and the form are disposed when the method returns, after the reply
            // has been read.
            using var httpClient = new HttpClient();
            using var formData = new MultipartFormDataContent();
            // ReadAllBytes loads the whole file into memory before the request starts.
            var name = new ByteArrayContent(System.IO.File.ReadAllBytes(path));
            var userid = new StringContent(SharedPrefrenses.GetUserId());
            formData.Add(name, "File", path);
            formData.Add(userid, "userid");
            var response = await httpClient.PostAsync(@"http://" + SharedPrefrenses.getAddress() + "/dorraNoWebService/Service1.asmx/ChangeProfileImagemobile", formData);
            var responce = response.Content.ReadAsStringAsync().Result;
            // The generic DeserializeObject reads the text straight into UploadImageResponce,
            // because the text comes from the HTTP response rather than from sendRequest's parsed
            // token.
            UploadImageResponce uploadImageResponce = JsonConvert.DeserializeObject<UploadImageResponce>(responce);
            return uploadImageResponce;
        }


        /// <summary>
        /// Returns the recently added cases for the current user, or null when the status is not
        /// "1".
        /// </summary>
        public static Allcases[] GetAllcases()
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("currentuser", SharedPrefrenses.GetUserId());
            var response = sendRequest(value, "GetRecentlyAddedCases");
            RecentlyAddedCasesResponce recentlyAddedCasesResponce = JsonConvert.DeserializeAnonymousType(response.ToString(), new RecentlyAddedCasesResponce());
            if (recentlyAddedCasesResponce.status.Equals("1"))
            {
                return recentlyAddedCasesResponce.data;
            }
            else
            {

                return null;
            }
        }

        /// <summary>
        /// Same pattern against the inbox service: an array on status "1", null otherwise.
        /// getinboxmails below calls a different service, with paging.
        /// </summary>
        public static AllMails[] GetAllMails()
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("currentuser", SharedPrefrenses.GetUserId());
            var response = sendRequest(value, "GetInboxMails");
            GetInboxMailResponce getInboxMailResponce = JsonConvert.DeserializeAnonymousType(response.ToString(), new GetInboxMailResponce());
            if (getInboxMailResponce.status.Equals("1"))
            {
                return getInboxMailResponce.data;
            }
            else
            {

                return null;
            }
        }

        /// <summary>
        /// Loads the search criteria for one library category. The int id is sent as its decimal
        /// text, so 7 goes out as "7".
        /// </summary>
        public static AllCriterias getlibrarycriteria(int catigoryid)
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("CatId", catigoryid + "");
            var responce = sendRequest(value, "LoadLibrarySearchCriteria");
            GetLibrarySearchCriteriaResponce librarySearchCriteriaResponce = JsonConvert.DeserializeAnonymousType(responce.ToString(), new GetLibrarySearchCriteriaResponce());
            if (librarySearchCriteriaResponce.status.Equals("1"))
            {
                return librarySearchCriteriaResponce.data;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Sends one library search with every filter as a string form field. Returns the matches,
        /// or null when the status is not "1". The optional featured value goes in the "search"
        /// field and defaults to empty.
        /// </summary>
        public static SearchResult[] Getsearch_library(String categoryID, String acrcode, String selected_folder_id, String keyword, String checkbox_diagnosis, String checkbox_report, String checkbox_ddx, String selected_sex_id, String selected_histology_id, String selected_rating_id, String selected_publishedby_id, String selected_date_id, String selected_compare_age, String age, String check_prediatric, String pathologyids, String modalityids, String featured = "")
        {
            // When a list contains a comma, its last character is removed, which strips the
            // trailing separator of a list built as "3,5," to give "3,5". A single id with no
            // comma, such as "3", is left as it is.
            if (pathologyids.Contains(","))
            {
                pathologyids = pathologyids.Remove(pathologyids.Length - 1);
            }
            if (modalityids.Contains(","))
            {
                modalityids = modalityids.Remove(modalityids.Length - 1);
            }
            NameValueCollection value;
            // The two branches differ only in the age comparison. With pediatric age off ("0"),
            // drpagecompare and txtage are sent. Otherwise both are left out and only
            // chkpediatricage goes out.
            if (check_prediatric.Equals("0"))
            {
                value = new NameValueCollection();
                // The form keys, such as txtacr or drpapproval, go out exactly as written.
                // Renaming a parameter does not change the request, but renaming a key does.
                value.Add("catid", categoryID);
                value.Add("currentuser", SharedPrefrenses.GetUserId());
                value.Add("pathologyids", pathologyids);
                value.Add("modalityids", modalityids);
                value.Add("txtacr", acrcode);
                value.Add("folderid", selected_folder_id);
                value.Add("txtkeyword", keyword);
                value.Add("rbtmdiag", checkbox_diagnosis);
                value.Add("rbtnreport", checkbox_report);
                value.Add("rbtnddx", checkbox_ddx);
                value.Add("drpsex", selected_sex_id);
                value.Add("drpapproval", selected_histology_id);
                value.Add("drprating", selected_rating_id);
                value.Add("drpprovider", selected_publishedby_id);
                value.Add("drpdate", selected_date_id);
                value.Add("drpagecompare", selected_compare_age);
                value.Add("txtage", age);
                value.Add("chkpediatricage", check_prediatric);
                value.Add("search", featured);
            }
            else
            {
                 value = new NameValueCollection();
                value.Add("catid", categoryID);
                value.Add("currentuser", SharedPrefrenses.GetUserId());
                value.Add("pathologyids", pathologyids);
                value.Add("modalityids", modalityids);
                value.Add("txtacr", acrcode);
                value.Add("folderid", selected_folder_id);
                value.Add("txtkeyword", keyword);
                value.Add("rbtmdiag", checkbox_diagnosis);
                value.Add("rbtnreport", checkbox_report);
                value.Add("rbtnddx", checkbox_ddx);
                value.Add("drpsex", selected_sex_id);
                value.Add("drpapproval", selected_histology_id);
                value.Add("drprating", selected_rating_id);
                value.Add("drpprovider", selected_publishedby_id);
                value.Add("drpdate", selected_date_id);
                value.Add("chkpediatricage", check_prediatric);
                value.Add("search", featured);

            }

            var response = sendRequest(value, "librarySearch");
            // The reply's data field is the array of results returned on status "1".
            GetSearchLibraryResponce librarySearchLibraryResponce = JsonConvert.DeserializeAnonymousType(response.ToString(), new GetSearchLibraryResponce());
            if (librarySearchLibraryResponce.status.Equals("1"))
            {
                return librarySearchLibraryResponce.data;
            }
            else
            {
                return null;
            }

        }
        /// <summary>
        /// Lists lectures for the current user. Only the user id is sent, with no filter.
        /// </summary>
        public static LectureResults[] getsearch_lecture()
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("currentuser", SharedPrefrenses.GetUserId());
            var responce = sendRequest(value, "lecturesSearch");
            GetLecturesUserSearch getLecturesUser = JsonConvert.DeserializeAnonymousType(responce.ToString(), new GetLecturesUserSearch());
            if (getLecturesUser.status.Equals("1"))
            {
                return getLecturesUser.data;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Searches public lectures by category, specialty and author, each passed through
        /// unchanged. Returns null when the status is not "1".
        /// </summary>
        public static LectureSearch[] getPublic_search(String catId, String specId, String author)
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("catId", catId);
            value.Add("specId", specId);
            value.Add("author", author);
            var responce = sendRequest(value, "publicLectureSearch");
            GetLectureSearchResponce getLectureSearch = JsonConvert.DeserializeAnonymousType(responce.ToString(), new GetLectureSearchResponce());
            if (getLectureSearch.status.Equals("1"))
            {
                return getLectureSearch.data;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Searches references with paging. The parameters come as page number then page size,
        /// while the form adds pageSize first, so each value must be matched by its key, not by its
        /// position.
        /// </summary>
        public static referenceSearch[] getreferenceSearch(string catId, string specId, string provider, string title, string pagenum, string pagesize)
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("catId", catId);
            value.Add("specId", specId);
            value.Add("provider", provider);
            value.Add("title", title);
            value.Add("pageSize", pagesize);
            value.Add("pageNumber", pagenum);
            var responce = sendRequest(value, "referenceSearch");
            GetreferenceSearchResponce getreferenceSearchResponce = JsonConvert.DeserializeAnonymousType(responce.ToString(), new GetreferenceSearchResponce());
            if (getreferenceSearchResponce.status.Equals("1"))
            {
                return getreferenceSearchResponce.data;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Pages through the current user's received mails, passing pageSize and pageNumber on as
        /// strings. Returns the reply's collection, or null when the status is not "1".
        /// </summary>
        public static ObservableCollection<InboxMails> getinboxmails(String pageSize, String pageNumber)
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("userId", SharedPrefrenses.GetUserId());
            value.Add("pageSize", pageSize);
            value.Add("pageNumber", pageNumber);


            var responce = sendRequest(value, "GetMails");
            GetInboxMailsResponce getMails = JsonConvert.DeserializeAnonymousType(responce.ToString(), new GetInboxMailsResponce());
            if (getMails.status.Equals("1"))
            {
                return getMails.data;
            }
            else
            {
                return null;
            }



        }
        /// <summary>
        /// Same request and reply shape as getinboxmails, against the sent-mail service.
        /// </summary>
        public static ObservableCollection<InboxMails> getSentmails(String pageSize, String pageNumber)
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("userId", SharedPrefrenses.GetUserId());
            value.Add("pageSize", pageSize);
            value.Add("pageNumber", pageNumber);

            var responce = sendRequest(value, "GetSendMails");
            GetInboxMailsResponce getMails = JsonConvert.DeserializeAnonymousType(responce.ToString(), new GetInboxMailsResponce());
            if (getMails.status.Equals("1"))
            {
                return getMails.data;
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Loads one message by id, sent as decimal text. Unlike the list calls, no user id is
        /// sent.
        /// </summary>
        public static InboxMails getMailContent(int messageID)
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("msgId", messageID + "");

            var responce = sendRequest(value, "GetMaiLContent");
            GetInboxMailsDetailsResponce getMails = JsonConvert.DeserializeAnonymousType(responce.ToString(), new GetInboxMailsDetailsResponce());
            if (getMails.status.Equals("1"))
            {
                return getMails.data;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the current user's deleted mails, with no paging fields, or null when the status
        /// is not "1".
        /// </summary>
        public static ObservableCollection<InboxMails> getDeletedmails()
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("userId", SharedPrefrenses.GetUserId());

            var responce = sendRequest(value, "getDeletedmails");
            GetInboxMailsResponce getMails = JsonConvert.DeserializeAnonymousType(responce.ToString(), new GetInboxMailsResponce());
            if (getMails.status.Equals("1"))
            {
                return getMails.data;
            }
            else
            {
                return null;
            }

        }
        /// <summary>
        /// Reports a state change for one message of the current user and returns nothing. The
        /// reply is parsed inside the try, so the null from a failed request, or an unreadable
        /// reply, lands in the catch and shows a generic error toast.
        /// </summary>
        public static void UpdatemessageState(String msgid)
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("userId", SharedPrefrenses.GetUserId());
            value.Add("msgId", msgid);
            var responce = sendRequest(value, "Updatemessagestate");
            try
            {
                LoginResponce loginResponce = JsonConvert.DeserializeAnonymousType(responce.ToString(), new LoginResponce());
                loginResponce.status.Equals("1");
            }
            catch (Exception e)
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Some error happen");
            }
        }

        /// <summary>
        /// Fetches the current user's data and returns the data block of a LoginResponce on status
        /// "1". Because parsing sits inside the try, a failed request or bad reply shows an error
        /// toast. That case, like a status other than "1", ends in null.
        /// </summary>
        public static UserData getuserInfo()
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("userId", SharedPrefrenses.GetUserId());

            var responce = sendRequest(value, "getuserInfo");
            try
            {
                LoginResponce loginResponce = JsonConvert.DeserializeAnonymousType(responce.ToString(), new LoginResponce());
                if (loginResponce.status.Equals("1"))
                {

                    return loginResponce.data;
                }
            }
            catch (Exception e)
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Some error happen");
            }
            return null;
        }


        /// <summary>
        /// Sends a mail with optional attachments as multipart form data. users and groups are
        /// comma-separated id lists ending in a separator, and the last character of each is cut,
        /// so "4,9," becomes "4,9". On status "1" it shows a success toast and returns "1";
        /// otherwise it returns "0".
        /// </summary>
        public static async System.Threading.Tasks.Task<String> sendMail(String users, String groups, String subject, String body, String filepaths)
        {
            try
            {
                // An empty string makes Remove(-1, 1) throw. The empty catch keeps the string
                // unchanged, so an empty list is sent as empty.
                users = users.Remove(users.Length - 1, 1);

            }
            catch (Exception e) { }
            try
            {
                groups = groups.Remove(groups.Length - 1, 1);

            }
            catch (Exception e) { }
            using var httpClient = new HttpClient();
            using var formData = new MultipartFormDataContent();
            var userid = new StringContent(SharedPrefrenses.GetUserId());

            var subject1 = new StringContent(subject);
            var us = new StringContent(users);
            var gr = new StringContent(groups);
            var bo = new StringContent(body);

            // filepaths is split on commas, and only entries longer than three characters are
            // read, which skips the empty pieces a trailing comma leaves. Each file becomes its
            // own part named "files", with its full path as the file name.
            string[] files = filepaths.Split(',');
            for (int i = 0; i < files.Length; i++)
            {
                if (files[i].Length > 3)
                {
                    var img = new ByteArrayContent(System.IO.File.ReadAllBytes(files[i]));
                    formData.Add(img, "files", files[i]);

                }
            }
            // The user id comes from SharedPrefrenses and is sent under currentUser. The
            // recipients go under usersID and groupsID.
            formData.Add(userid, "currentUser");
            formData.Add(subject1, "subject");
            formData.Add(us, "usersID");
            formData.Add(gr, "groupsID");
            formData.Add(bo, "body");


            var response = await httpClient.PostAsync(@"http://" + SharedPrefrenses.getAddress() + "/dorraNoWebService/Service1.asmx/sendForwardMail", formData);
            var responce = response.Content.ReadAsStringAsync().Result;


            // AddBookMarkNodeResponce is reused to read the reply, and only its status field is
            // used.
            AddBookMarkNodeResponce addBookMarkNodeResponce = JsonConvert.DeserializeObject<AddBookMarkNodeResponce>(responce);
            if (addBookMarkNodeResponce.status.Equals("1"))
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Sent successfully");
                return "1";
            }
            else
            {
                return "0";
            }


        }

        /// <summary>
        /// Lists the bookmark folders and items under folderID, sent as parentId, for the current
        /// user. Status "1" returns the data. Any other status returns null silently, while a
        /// failed request or unreadable reply returns null after an error toast.
        /// </summary>
        public static AllBookMarks GetBookmarks(String folderID)
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("userId", SharedPrefrenses.GetUserId());
            value.Add("parentId", folderID);

            var responce = sendRequest(value, "getParentBookmarksFoldersMobile");
            try
            {
                GetBookMarksResponce getBookMarksResponce = JsonConvert.DeserializeAnonymousType(responce.ToString(), new GetBookMarksResponce());
                if (getBookMarksResponce.status.Equals("1"))
                {
                    return getBookMarksResponce.data;
                }
            }
            catch (Exception e)
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Some error happen");
            }
            return null;
        }

        /// <summary>
        /// Creates a folder named folderName under parentId and returns the parsed reply whatever
        /// its status, leaving the caller to check it. Only a failed request or unreadable reply
        /// gives null, after an error toast.
        /// </summary>
        public static AddBookMarkNodeResponce addFolder(String parentId, String folderName)
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("userId", SharedPrefrenses.GetUserId());
            value.Add("parentId", parentId);
            value.Add("folderName", folderName);

            var responce = sendRequest(value, "createBookmarkNode");
            try
            {
                AddBookMarkNodeResponce addBookMarkNodeResponce = JsonConvert.DeserializeAnonymousType(responce.ToString(), new AddBookMarkNodeResponce());
                return addBookMarkNodeResponce;

            }
            catch (Exception e)
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Some error happen");
                return null;
            }

        }

        /// <summary>
        /// Deletes a bookmark node, passing type through unchanged. Returns "1" with a toast on
        /// status "1", and "0" otherwise. The error toast appears only when the reply cannot be
        /// read.
        /// </summary>
        public static String deleteNodeBookMark(String nodeId, String type)
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("userId", SharedPrefrenses.GetUserId());
            value.Add("nodeId", nodeId);
            value.Add("type", type);

            var responce = sendRequest(value, "deleteBookmarkNode");
            try
            {
                AddBookMarkNodeResponce addBookMarkNodeResponce = JsonConvert.DeserializeAnonymousType(responce.ToString(), new AddBookMarkNodeResponce());
                if (addBookMarkNodeResponce.status.Equals("1"))
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("Delete Successfully");
                    return "1";
                }
            }
            catch (Exception e)
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Some error happen");
            }
            return "0";


        }
        /// <summary>
        /// Renames node nodeId inside parentId to newName, with the same "1"/"0" result and toasts
        /// as deleteNodeBookMark.
        /// </summary>
        public static String renameNodeBookMark(String parentId, String nodeId, String newName)
        {

            NameValueCollection value = new NameValueCollection();
            value.Add("userId", SharedPrefrenses.GetUserId());
            value.Add("parentId", parentId);
            value.Add("nodeId", nodeId);
            value.Add("newName", newName);
            var responce = sendRequest(value, "renameBookmarkNode");
            try
            {
                AddBookMarkNodeResponce addBookMarkNodeResponce = JsonConvert.DeserializeAnonymousType(responce.ToString(), new AddBookMarkNodeResponce());
                if (addBookMarkNodeResponce.status.Equals("1"))
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("Rename Successfully");
                    return "1";
                }
            }
            catch (Exception e)
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Some error happen");
            }
            return "0";

        }

        /// <summary>
        /// Copies node nodeId into newparentId, with the same "1"/"0" result and toast behaviour as
        /// the other bookmark operations.
        /// </summary>
        public static String copyNodeBookmark(String newparentId, String nodeId, string type)
        {

            NameValueCollection value = new NameValueCollection();
            value.Add("userId", SharedPrefrenses.GetUserId());
            value.Add("newparentId", newparentId);
            value.Add("nodeId", nodeId);
            value.Add("type", type);
            var responce = sendRequest(value, "copyBookmarkNode");
            try
            {
                AddBookMarkNodeResponce addBookMarkNodeResponce = JsonConvert.DeserializeAnonymousType(responce.ToString(), new AddBookMarkNodeResponce());
                if (addBookMarkNodeResponce.status.Equals("1"))
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("copied successfully");
                    return "1";
                }
            }
            catch (Exception e)
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Some error happen");
            }
            return "0";

        }

        /// <summary>
        /// Moves a node to parentId through the move service, with the same "1"/"0" result
        /// convention.
        /// </summary>
        public static String cutNodeBookmark(String parentId, String nodeId, String type, String isExist)
        {
            // isExist arrives as a flag string and is sent as text: "0" becomes "false", and any
            // other value, such as "1" or "", becomes "true".
            isExist = isExist.Equals("0") ? "false" : "true";
            NameValueCollection value = new NameValueCollection();
            value.Add("userId", SharedPrefrenses.GetUserId());
            value.Add("parentId", parentId);
            value.Add("nodeId", nodeId);
            value.Add("type", type);
            value.Add("isExist", isExist);
            var responce = sendRequest(value, "moveBookmarkNode");
            try
            {
                AddBookMarkNodeResponce addBookMarkNodeResponce = JsonConvert.DeserializeAnonymousType(responce.ToString(), new AddBookMarkNodeResponce());
                if (addBookMarkNodeResponce.status.Equals("1"))
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("moved successfully");
                    return "1";
                }
            }
            catch (Exception e)
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Some Error Happen");
            }
            return "0";

        }

        /// <summary>
        /// Deletes one message from the view chosen by flag, sent as sendOrInbox. The user id here
        /// is a parameter rather than read from SharedPrefrenses, and "-1" is sent when it is
        /// omitted.
        /// </summary>
        public static String DeleteMail(String flag, String messageid, String userid="-1")
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("userId",userid);
            value.Add("msgId", messageid);
            value.Add("sendOrInbox", flag);

            var responce = sendRequest(value, "DeleteMail");
            try
            {
                AddBookMarkNodeResponce addBookMarkNodeResponce = JsonConvert.DeserializeAnonymousType(responce.ToString(), new AddBookMarkNodeResponce());
                if (addBookMarkNodeResponce.status.Equals("1"))
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("Deleted successfully");
                    return "1";
                }
            }
            catch (Exception e)
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Some error happen");
            }
            return "0";

        }

        /// <summary>
        /// Removes a message from the current user's deleted mails, with the same "1"/"0"
        /// convention and toasts.
        /// </summary>
        public static String DeleteDeletedMail(String msgid)
        {

            NameValueCollection value = new NameValueCollection();
            value.Add("userId", SharedPrefrenses.GetUserId());
            value.Add("msgId", msgid);

            var responce = sendRequest(value, "DeleteDeletedMail");
            try
            {
                AddBookMarkNodeResponce addBookMarkNodeResponce = JsonConvert.DeserializeAnonymousType(responce.ToString(), new AddBookMarkNodeResponce());
                if (addBookMarkNodeResponce.status.Equals("1"))
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("Deleted successfully");
                    return "1";
                }
            }
            catch (Exception e)
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Some error happen");
            }
            return "0";

        }

        /// <summary>
        /// Adds or updates a reference through a multipart form. refId and filepath are optional: a
        /// null refId sends no refId part, and a null filepath sends no file part. The method
        /// returns no value. The only visible outcome is the success toast on status "1", and
        /// exceptions from reading the file or posting reach the caller's await.
        /// </summary>
        public static async System.Threading.Tasks.Task addupdatereference(String txttitleadd, String txtnodes,
                String drpprovideradd, String drpcateg, String drpspecadd, String refId, String filepath)
        {
            using var httpClient = new HttpClient();
            using var formData = new MultipartFormDataContent();
            var currentUser = new StringContent(SharedPrefrenses.GetUserId());

            var txttitleadd1 = new StringContent(txttitleadd);
            var txtnodes1 = new StringContent(txtnodes);
            var drpprovideradd1 = new StringContent(drpprovideradd);
            var drpcateg1 = new StringContent(drpcateg);
            var drpspecadd1 = new StringContent(drpspecadd);
            if (refId != null)
            {
                var reference = new StringContent(refId);
                formData.Add(reference, "refId");
            }
            if (filepath != null)
            {
                // The file part is named "file" and carries the full path as its file name.
                var img = new ByteArrayContent(System.IO.File.ReadAllBytes(filepath));
                formData.Add(img, "file", filepath);
            }
            formData.Add(currentUser, "currentUser");
            formData.Add(txttitleadd1, "txttitleadd");
            formData.Add(txtnodes1, "txtnodes");
            formData.Add(drpprovideradd1, "drpprovideradd");
            formData.Add(drpcateg1, "drpcateg");
            formData.Add(drpspecadd1, "drpspecadd");


            // The URL is built the same way as in sendRequest, with the service name fixed in the
            // path.
            var response = await httpClient.PostAsync(@"http://" + SharedPrefrenses.getAddress() + "/dorraNoWebService/Service1.asmx/addupdatereference", formData);
            var responce = response.Content.ReadAsStringAsync().Result;


            LoginResponce loginResponce = JsonConvert.DeserializeObject<LoginResponce>(responce);
            if (loginResponce.status.Equals("1"))
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Added Successfully");

            }
        }

        /// <summary>
        /// Deletes reference refid for the current user. Returns "1" with a toast on status "1",
        /// and "0" otherwise.
        /// </summary>
        public static String DeleteReference(String refid)
        {

            NameValueCollection value = new NameValueCollection();
            value.Add("userId", SharedPrefrenses.GetUserId());
            value.Add("refId", refid);

            var responce = sendRequest(value, "DeleteReference");
            try
            {
                AddBookMarkNodeResponce addBookMarkNodeResponce = JsonConvert.DeserializeAnonymousType(responce.ToString(), new AddBookMarkNodeResponce());
                if (addBookMarkNodeResponce.status.Equals("1"))
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("Deleted successfully");
                    return "1";
                }
            }
            catch (Exception e)
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Some error happen");
            }
            return "0";

        }

        /// <summary>
        /// Returns the current user's events on status "1" and null otherwise. The error toast
        /// appears only when the reply cannot be read.
        /// </summary>
        public static Events[] GetEventsForReference()
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("userId", SharedPrefrenses.GetUserId());
            var responce = sendRequest(value, "GetEventsForReference");
            try
            {
                EventResponce eventResponce = JsonConvert.DeserializeAnonymousType(responce.ToString(), new EventResponce());
                if (eventResponce.status.Equals("1"))
                {
                    return eventResponce.data;

                }
            }
            catch (Exception e)
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Some error happen");
            }
            return null;
        }

        /// <summary>
        /// Links reference refrencid to event eventid, sent under the key drpevents. The reply is
        /// read as EventResponce only for its status, and success is reported by toast alone.
        /// </summary>
        public static void AddRferenceToEvent(String eventid, String refrencid)
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("userId", SharedPrefrenses.GetUserId());
            value.Add("drpevents", eventid);
            value.Add("refId", refrencid);

            var responce = sendRequest(value, "AddRferenceToEvent");
            try
            {
                EventResponce eventResponce = JsonConvert.DeserializeAnonymousType(responce.ToString(), new EventResponce());
                if (eventResponce.status.Equals("1"))
                {

                    DependencyService.Get<InterfaceToast>().ShowMessage("Saved successfully");
                }
            }
            catch (Exception e)
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Some error happen");
            }
        }

        /// <summary>
        /// Adds or edits a lecture through a multipart form, with optional sessionId and file parts
        /// as in addupdatereference. Unlike that method, reading the file, posting and parsing sit
        /// in one try. File access errors get a specific toast, and any other exception inside the
        /// try gets a generic one.
        /// </summary>
        public static async System.Threading.Tasks.Task addupdaterelecture(String txttitle, String txtnodes,
                String drppublic, String drpcateg, String drpspec, String sessionId,
            String filepath, int isupdate)
        {
            using var httpClient = new HttpClient();
            using var formData = new MultipartFormDataContent();
            var userId = new StringContent(SharedPrefrenses.GetUserId());

            var txttitleadd1 = new StringContent(txttitle);
            var txtnodes1 = new StringContent(txtnodes);
            var drppublic1 = new StringContent(drppublic);
            var drpcateg1 = new StringContent(drpcateg);
            var drpspecadd1 = new StringContent(drpspec);

            if (sessionId != null)
            {
                var reference = new StringContent(sessionId);
                formData.Add(reference, "sessionId");

            }
            try
            {
                if (filepath != null)
                {
                    var img = new ByteArrayContent(System.IO.File.ReadAllBytes(filepath));
                    formData.Add(img, "file", filepath);
                }
                formData.Add(userId, "userId");
                formData.Add(txttitleadd1, "txttitle");
                formData.Add(txtnodes1, "txtnodes");
                formData.Add(drppublic1, "drppublic");
                formData.Add(drpcateg1, "drpcateg");
                formData.Add(drpspecadd1, "drpspec");


                var response = await httpClient.PostAsync(@"http://" + SharedPrefrenses.getAddress() + "/dorraNoWebService/Service1.asmx/addupdaterelecture", formData);
                var responce = response.Content.ReadAsStringAsync().Result;


                LoginResponce lectureResponce = JsonConvert.DeserializeObject<LoginResponce>(responce);
                if (lectureResponce.status.Equals("1"))
                {
                    // The success toast is posted to the main thread because the code after the
                    // awaited post may run on another thread. An isupdate of 0 shows the added
                    // message, and any other value shows the edited one.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (isupdate == 0)
                            DependencyService.Get<InterfaceToast>().ShowMessage("Added successfully");
                        else
                            DependencyService.Get<InterfaceToast>().ShowMessage("Edited successfully");
                    });

                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException)
            {
                // ReadAllBytes raises IOException, including its file-not-found subclass, or
                // UnauthorizedAccessException when the chosen file cannot be opened.
                DependencyService.Get<InterfaceToast>().ShowMessage("Can not access file please choose another one");
            }
            catch
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Some error happen");
            }
        }

        /// <summary>
        /// Deletes a lecture session of the current user and returns nothing. The outcome is shown
        /// only as a success or error toast.
        /// </summary>
        public static void deletelecture(String sessionId)
        {
            NameValueCollection value = new NameValueCollection();
            value.Add("userId", SharedPrefrenses.GetUserId());
            value.Add("sessionId", sessionId);

            var responce = sendRequest(value, "deletelecture");
            try
            {
                // EventResponce is reused here only for its status field.
                EventResponce eventResponce = JsonConvert.DeserializeAnonymousType(responce.ToString(), new EventResponce());
                if (eventResponce.status.Equals("1"))
                {
                    DependencyService.Get<InterfaceToast>().ShowMessage("Deleted successfully");
                }
            }
            catch (Exception e)
            {
                DependencyService.Get<InterfaceToast>().ShowMessage("Some error happen");
            }
        }
    }
}
