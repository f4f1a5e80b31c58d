// Stand-in for the app's web service (see Program.cs): the state and the endpoints' logic.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;

namespace Backend
{
    public class Store
    {
        readonly JsonObject data;
        public string FilesFolder { get; }
        public Dictionary<string, Func<Call, object>> Endpoints { get; }

        public Store(string seedFile, string filesFolder)
        {
            data = JsonNode.Parse(File.ReadAllText(seedFile)).AsObject();
            FilesFolder = filesFolder;
            Directory.CreateDirectory(filesFolder);
            Endpoints = new Dictionary<string, Func<Call, object>>(StringComparer.OrdinalIgnoreCase)
            {
                ["Login"] = Login,
                ["CheckAgreement"] = c => new { code = 1, isAgreement = (int)UserRow(c.User)?["agreement"] == 1 },
                ["updateAgreement"] = UpdateAgreement,
                ["GetRecentlyAddedCases"] = c => Ok(Rows("cases").Select(r => new
                {
                    objectID = (int)r["objectID"],
                    System = (string)r["System"],
                    Pathology = (string)r["Pathology"],
                    Diagnosis = (string)r["Diagnosis"]
                })),
            };
        }

        static object Ok(object data) => new { message = "", status = "1", data };
        static object Refuse(string message) => new { message, status = "0", data = (object)null };

        IEnumerable<JsonObject> Rows(string table) => data[table].AsArray().Select(n => n.AsObject());

        JsonObject UserRow(int id) => Rows("users").FirstOrDefault(u => (int)u["userid"] == id);

        public string CaseHtml(string id) =>
            Rows("cases").Where(c => c["objectID"].ToString() == id)
                .Select(c => WebUtility.HtmlEncode($"{c["System"]} / {c["Pathology"]} / {c["Diagnosis"]}")).FirstOrDefault() ?? "no such case";

        string ImagePath(Call c, JsonObject user) =>
            string.IsNullOrEmpty((string)user["image"]) ? c.Root + "/dorraNoWebService/files/nophoto.png" : c.Root + "/dorraNoWebService/files/" + user["image"];

        object Login(Call c)
        {
            var user = Rows("users").FirstOrDefault(u => string.Equals((string)u["username"], c["userName"], StringComparison.OrdinalIgnoreCase));
            if (user == null || (string)user["password"] != c["passWord"])
                return new
                {
                    message = "Wrong user name or password",
                    status = "0",
                    data = new { user = new { userid = 0, AgreementFlage = 0 }, configuration = new { AboutURL = "", TermsConditionsURL = "" } }
                };
            return new
            {
                message = "",
                status = "1",
                data = new
                {
                    user = new
                    {
                        userid = (int)user["userid"],
                        username = (string)user["username"],
                        fristname = (string)user["fristname"],
                        lastname = (string)user["lastname"],
                        password = "",
                        imagepath = ImagePath(c, user),
                        status = "1",
                        email = (string)user["email"],
                        showstudies = "1",
                        refSpeciality = 0,
                        AgreementFlage = (int)user["agreement"]
                    },
                    configuration = new
                    {
                        WEB_URL = c.Root + "/dorraNo/",
                        OUTPUT_PATH = "",
                        UPLOADED_IMAGES_URL = c.Root + "/dorraNoWebService/files/",
                        PROFILE_PHOTOS_URL = c.Root + "/dorraNoWebService/files/",
                        REPORT_FILES_URL = c.Root + "/dorraNoWebService/files/",
                        AboutURL = c.Root + "/about.html",
                        TermsConditionsURL = c.Root + "/terms.html"
                    }
                }
            };
        }

        object UpdateAgreement(Call c)
        {
            var user = UserRow(c.User);
            if (user == null || c["chkAgreement"] != "1")
                return new { code = 0, isAgreement = false };
            user["agreement"] = 1;
            return new { code = 1, isAgreement = true };
        }
    }
}
