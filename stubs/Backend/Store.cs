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
                ["GetUsers"] = c => Ok(Rows("users").Select(u => new { UserId = u["userid"].ToString(), ContactName = ContactName(u), Email = (string)u["email"] })),
                ["GetUserGroups"] = c => Ok(Rows("groups").Select(g => new { ID = (string)g["ID"], User = (string)g["User"] })),
                ["getcountmobile"] = c => Ok(new { count = Boxes(c.User, c["id"]).Count().ToString() }),
                ["GetMails"] = c => Ok(Page(Boxes(c.User, "0"), c).Select(b => MailRow(b, c))),
                ["GetSendMails"] = c => Ok(Page(Boxes(c.User, "1"), c).Select(b => MailRow(b, c))),
                ["getDeletedmails"] = c => Ok(Boxes(c.User, "3").Select(b => MailRow(b, c))),
                ["GetMaiLContent"] = c => Ok(Rows("mails").Where(m => m["messageID"].ToString() == c["msgId"]).Select(m => MailRow(null, c, m)).FirstOrDefault()),
                ["Updatemessagestate"] = c => Mark(c, b => b["isNew"] = "0"),
                ["DeleteMail"] = c => Mark(c, b => b["folder"] = 3, c["sendOrInbox"]),
                ["DeleteDeletedMail"] = c => Mark(c, b => data["boxes"].AsArray().Remove(b), "3"),
                ["sendForwardMail"] = SendMail,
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

        static string ContactName(JsonObject user) => user["fristname"] + " " + user["lastname"];

        IEnumerable<JsonObject> Boxes(int user, string folder) =>
            Rows("boxes").Where(b => (int)b["user"] == user && b["folder"].ToString() == folder).OrderByDescending(b => (int)b["messageID"]);

        static IEnumerable<JsonObject> Page(IEnumerable<JsonObject> rows, Call c)
        {
            int.TryParse(c["pageSize"], out var size);
            int.TryParse(c["pageNumber"], out var page);
            return rows.Skip(Math.Max(page - 1, 0) * size).Take(size);
        }

        /// <summary>A mail as the lists and the viewer read it; a sent copy has no from.</summary>
        object MailRow(JsonObject box, Call c, JsonObject mail = null)
        {
            mail ??= Rows("mails").First(m => (int)m["messageID"] == (int)box["messageID"]);
            var attachments = mail["attachments"].AsArray().Select(a => a.AsObject()).ToList();
            var names = string.Join(",", attachments.Select(a => (string)a["name"]));
            return new
            {
                messageID = (int)mail["messageID"],
                from = box != null && box["folder"].ToString() == "1" ? null : ContactName(UserRow((int)mail["from"])),
                subject = (string)mail["subject"],
                isNew = (string)box?["isNew"] ?? "0",
                Body = (string)mail["body"],
                senddate = (string)mail["senddate"],
                to = string.Join(", ", mail["to"].AsArray().Select(u => ContactName(UserRow((int)u)))),
                AttachFileName = names,
                btnAttach = names,
                attachID = string.Join(",", attachments.Select(a => (string)a["file"])),
                filePaths = string.Join(",", attachments.Select(a => c.Root + "/dorraNoWebService/files/" + a["file"]))
            };
        }

        /// <summary>Changes this user's copies of the message (in the folder, when one is named).</summary>
        object Mark(Call c, Action<JsonObject> change, string folder = null)
        {
            var boxes = Rows("boxes").Where(b => (int)b["user"] == c.User && b["messageID"].ToString() == c["msgId"]
                && (folder == null || b["folder"].ToString() == folder)).ToList();
            boxes.ForEach(change);
            return boxes.Count > 0 ? Ok(null) : Refuse("No such message");
        }

        /// <summary>Keeps an uploaded file under a new name and gives that name.</summary>
        string Keep(Microsoft.AspNetCore.Http.IFormFile file)
        {
            var name = Guid.NewGuid().ToString("N").Substring(0, 8) + "-" + file.FileName.Split('/', '\\').Last();
            using (var stream = File.Create(Path.Combine(FilesFolder, name)))
                file.CopyTo(stream);
            return name;
        }

        /// <summary>Delivers to the users and the groups' members once each, and keeps a sent copy.</summary>
        object SendMail(Call c)
        {
            var to = c["usersID"].Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse)
                .Concat(Rows("groups").Where(g => c["groupsID"].Split(',').Contains((string)g["ID"])).SelectMany(g => g["members"].AsArray().Select(m => (int)m)))
                .Distinct().Where(u => UserRow(u) != null).ToList();
            if (to.Count == 0)
                return Refuse("No recipients");
            var id = Rows("mails").Select(m => (int)m["messageID"]).DefaultIfEmpty(0).Max() + 1;
            var attachments = new JsonArray();
            foreach (var file in c.Form.Files.Where(f => f.Name == "files"))
                attachments.Add(new JsonObject { ["name"] = file.FileName.Split('/', '\\').Last(), ["file"] = Keep(file) });
            data["mails"].AsArray().Add(new JsonObject
            {
                ["messageID"] = id,
                ["from"] = c.User,
                ["to"] = new JsonArray(to.Select(u => (JsonNode)u).ToArray()),
                ["subject"] = c["subject"],
                ["body"] = c["body"],
                ["senddate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                ["attachments"] = attachments
            });
            foreach (var user in to)
                data["boxes"].AsArray().Add(new JsonObject { ["user"] = user, ["messageID"] = id, ["folder"] = 0, ["isNew"] = "1" });
            data["boxes"].AsArray().Add(new JsonObject { ["user"] = c.User, ["messageID"] = id, ["folder"] = 1, ["isNew"] = "0" });
            return Ok(null);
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
