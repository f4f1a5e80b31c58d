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
            foreach (var file in data["files"].AsObject())
                File.WriteAllText(Path.Combine(filesFolder, file.Key), (string)file.Value);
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
                ["userProfile"] = UserProfile,
                ["referenceLoad"] = c => Ok(new
                {
                    lsObjectCategory = Rows("referenceCategories"),
                    lsContactSpeciality = Rows("specialities"),
                    lsSystemUsers = Rows("users").Select(u => new { SystemUserID = (int)u["userid"], SystemUserFirstName = (string)u["fristname"] })
                }),
                ["referenceSearch"] = ReferenceSearch,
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

        object UserProfile(Call c)
        {
            var user = UserRow(c.User);
            if (user == null)
                return Refuse("No such user");
            return Ok(new
            {
                userid = (int)user["userid"],
                username = (string)user["username"],
                fristname = (string)user["fristname"],
                lastname = (string)user["lastname"],
                imagepath = ImagePath(c, user),
                email = (string)user["email"]
            });
        }

        string Name(string table, string idField, JsonNode id, string nameField) =>
            (string)Rows(table).FirstOrDefault(r => (int)r[idField] == (int)id)?[nameField];

        /// <summary>catId -1, specId 0 and provider 0 mean all; title is a substring; pages are 1-based.</summary>
        object ReferenceSearch(Call c)
        {
            int.TryParse(c["pageSize"], out var size);
            int.TryParse(c["pageNumber"], out var page);
            var found = Rows("references").Where(r =>
                (c["catId"] == "-1" || r["CategoryID"].ToString() == c["catId"])
                && (c["specId"] == "0" || r["SpecialityID"].ToString() == c["specId"])
                && (c["provider"] == "0" || r["provider"].ToString() == c["provider"])
                && ((string)r["title"]).Contains(c["title"], StringComparison.OrdinalIgnoreCase));
            return Ok(found.Skip(Math.Max(page - 1, 0) * size).Take(size).Select(r => new
            {
                title = (string)r["title"],
                cateegory = Name("referenceCategories", "CategoryID", r["CategoryID"], "CategoryName"),
                specialty = Name("specialities", "SpecialityID", r["SpecialityID"], "SpecialityName"),
                provider = (string)UserRow((int)r["provider"])?["fristname"],
                referenceFileName = c.Root + "/dorraNoWebService/files/" + r["file"],
                RefID = r["RefID"].ToString()
            }));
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
