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
                ["lecturesSearch"] = c => Ok(Rows("lectures").Where(l => (int)l["user"] == c.User).Select(l => Lecture(l, c))),
                ["publicLectureLoad"] = c => Ok(new { lsObjectCategory = Rows("referenceCategories"), lsContactSpeciality = Rows("specialities"), all = "All" }),
                ["publicLectureSearch"] = c => Ok(Rows("lectures").Where(l => (string)l["public"] == "Y"
                    && (c["catId"] == "-1" || l["CategoryID"].ToString() == c["catId"])
                    && (c["specId"] == "-1" || l["SpecialityID"].ToString() == c["specId"])
                    && ContactName(UserRow((int)l["user"])).Contains(c["author"], StringComparison.OrdinalIgnoreCase)).Select(l => Lecture(l, c))),
                ["addupdaterelecture"] = AddUpdateLecture,
                ["deletelecture"] = c => Remove("lectures", Rows("lectures").FirstOrDefault(l => (int)l["user"] == c.User && l["sessionid"].ToString() == c["sessionId"])),
                ["addupdatereference"] = AddUpdateReference,
                ["DeleteReference"] = c => Remove("references", Rows("references").FirstOrDefault(r => r["RefID"].ToString() == c["refId"])),
                ["ChangeUserProfileInformationmobile"] = ChangeProfile,
                ["ChangeProfileImagemobile"] = c => UserRow(c.User) is JsonObject u && c.Form.Files.GetFile("File") is { } file
                    ? Ok(ImagePath(c, Set(u, "image", Keep(file)))) : Refuse("No picture was sent"),
                ["getCategories"] = c => Ok(Rows("categories").OrderBy(r => (int)r["Ordering"]).Select(r => new
                {
                    ID = (int)r["ID"],
                    Name = (string)r["Name"],
                    Ordering = (int)r["Ordering"],
                    ImagePath = c.Root + "/dorraNoWebService/files/" + r["image"]
                })),
                ["LoadLibrarySearchCriteria"] = Criteria,
                ["librarySearch"] = LibrarySearch,
                ["getParentBookmarksFoldersMobile"] = c => Ok(new
                {
                    Folders = Nodes(c.User, c["parentId"], "1").Select(f => new
                    {
                        id = (int)f["id"],
                        text = (string)f["text"],
                        children = Rows("bookmarks").Any(n => (int)n["parent"] == (int)f["id"]),
                        type = "folder",
                        data = (string)null
                    }),
                    Studys = Nodes(c.User, c["parentId"], "0").Select(n => Case((int)n["ObjectID"])).Zip(Nodes(c.User, c["parentId"], "0"), (k, n) => new
                    {
                        id = n["id"].ToString(),
                        children = false,
                        ObjectID = (int)k["objectID"],
                        System = (string)k["System"],
                        Pathology = (string)k["Pathology"],
                        Diagnosis = (string)k["Diagnosis"],
                        Modality = Name("modalities", "ModalityID", k["ModalityID"], "ModalityName"),
                        ApprovalLevel = Name("approvals", "LevelID", k["LevelID"], "LevelName"),
                        SeverityName = Name("severities", "StudySeverityID", k["SeverityID"], "SeverityName"),
                        data = (string)null
                    })
                }),
                ["createBookmarkNode"] = c => string.IsNullOrWhiteSpace(c["folderName"]) || Nodes(c.User, c["parentId"], "1").Any(f => (string)f["text"] == c["folderName"])
                    ? Refuse("There is a folder with the same name")
                    : Ok(AddNode(c.User, int.Parse(c["parentId"]), new JsonObject { ["type"] = "1", ["text"] = c["folderName"] })),
                ["renameBookmarkNode"] = c => Node(c) is JsonObject f ? Ok(f["text"] = c["newName"]) : Refuse("No such folder"),
                ["deleteBookmarkNode"] = c => Node(c) is JsonObject n ? Ok(Subtree(n).ToList().All(d => data["bookmarks"].AsArray().Remove(d))) : Refuse("No such node"),
                ["copyBookmarkNode"] = c => Paste(c, c["newparentId"], copy: true),
                ["moveBookmarkNode"] = c => Paste(c, c["parentId"], copy: false),
            };
        }

        static object Ok(object data) => new { message = "", status = "1", data };
        static object Refuse(string message) => new { message, status = "0", data = (object)null };

        IEnumerable<JsonObject> Rows(string table) => data[table].AsArray().Select(n => n.AsObject());

        JsonObject UserRow(int id) => Rows("users").FirstOrDefault(u => (int)u["userid"] == id);

        JsonObject Case(int id) => Rows("cases").FirstOrDefault(c => (int)c["objectID"] == id);

        /// <summary>The case page, for a case id.</summary>
        public string CaseHtml(string id)
        {
            var shown = Case(int.TryParse(id, out var number) ? number : 0);
            return shown == null ? "no such case" : WebUtility.HtmlEncode($"{shown["System"]} / {shown["Pathology"]} / {shown["Diagnosis"]}");
        }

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
                    data = (object)null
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

        static object WithAll<T>(IEnumerable<T> rows, object all) => new object[] { all }.Concat(rows.Cast<object>());

        object Criteria(Call c) => Ok(new
        {
            subcategorylst = WithAll(Rows("pathologies").Where(p => p["CategoryID"].ToString() == c["CatId"]), new { SubCategoryID = -1, SubCategoryName = "All" }),
            modalitylst = WithAll(Rows("modalities"), new { ModalityID = -1, ModalityName = "All" }),
            systemUserlst = WithAll(Rows("users").Select(u => new { SystemUserID = (int)u["userid"], FirstName = (string)u["fristname"] }), new { SystemUserID = -1, FirstName = "All" }),
            folderslst = WithAll(Rows("bookmarks").Where(n => (string)n["type"] == "1").Select(n => new { folderID = (int)n["id"], Name = (string)n["text"] }), new { folderID = -1, Name = "All" }),
            Severitylst = WithAll(Rows("severities"), new { StudySeverityID = -1, SeverityName = "All" }),
            sexlst = new[] { new { Name = "All", ID = "-1" }, new { Name = "Male", ID = "M" }, new { Name = "Female", ID = "F" } },
            dateAddedlst = new[] { new { Name = "Last week", ID = "7" }, new { Name = "Last month", ID = "30" }, new { Name = "Any time", ID = "-1" } },
            approvallst = WithAll(Rows("approvals"), new { LevelID = -1, LevelName = "All" })
        });

        static bool AnyOf(string ids, JsonNode value) =>
            ids == "" || ids.Split(',').Contains("-1") || ids.Split(',').Contains(value.ToString());

        static bool Compare(int age, string compare, int to) => compare switch
        {
            ">" => age > to, "<" => age < to, ">=" => age >= to, "<=" => age <= to, _ => age == to
        };

        /// <summary>Filters the cases by every field the library page sends; "" and -1 mean any.</summary>
        object LibrarySearch(Call c)
        {
            var keyword = c["txtkeyword"];
            var bookmarked = Rows("bookmarks").Where(n => (int)n["user"] == c.User && (string)n["type"] == "0").Select(n => (int)n["ObjectID"]).ToList();
            var inFolder = c["folderid"] == "-1" || c["folderid"] == "" ? null
                : Rows("bookmarks").Where(n => n["id"].ToString() == c["folderid"]).SelectMany(Subtree).Where(n => (string)n["type"] == "0").Select(n => (int)n["ObjectID"]).ToList();
            var found = Rows("cases").Where(k =>
                (c["catid"] == "" || k["CategoryID"].ToString() == c["catid"])
                && AnyOf(c["pathologyids"], k["SubCategoryID"])
                && AnyOf(c["modalityids"], k["ModalityID"])
                && ((string)k["ACRCode"]).Contains(c["txtacr"])
                && (inFolder == null || inFolder.Contains((int)k["objectID"]))
                && (keyword == ""
                    || c["rbtmdiag"] == "1" && ((string)k["Diagnosis"]).Contains(keyword, StringComparison.OrdinalIgnoreCase)
                    || c["rbtnreport"] == "1" && ((string)k["report"]).Contains(keyword, StringComparison.OrdinalIgnoreCase)
                    || c["rbtnddx"] == "1" && ((string)k["ddx"]).Contains(keyword, StringComparison.OrdinalIgnoreCase))
                && (c["drpsex"] == "-1" || c["drpsex"] == "" || (string)k["sex"] == c["drpsex"])
                && (c["drpapproval"] == "" || k["LevelID"].ToString() == c["drpapproval"])
                && (c["drprating"] == "" || k["SeverityID"].ToString() == c["drprating"])
                && (c["drpprovider"] == "" || k["ProviderID"].ToString() == c["drpprovider"])
                && (!int.TryParse(c["drpdate"], out var days) || days < 0 || DateTime.Parse((string)k["date"]) >= DateTime.Today.AddDays(-days))
                && (c["chkpediatricage"] == "1" ? (int)k["age"] < 18 : !int.TryParse(c["txtage"], out var age) || Compare((int)k["age"], c["drpagecompare"], age))
                && (c["search"] != "featured" || (bool)k["featured"]));
            return Ok(found.Select(k => new
            {
                ObjectID = (int)k["objectID"],
                CategoryStr = (string)k["System"],
                SubCategoryStr = (string)k["Pathology"],
                DiagnosisStr = (string)k["Diagnosis"],
                ModalityName = Name("modalities", "ModalityID", k["ModalityID"], "ModalityName"),
                ApprovedLevelName = Name("approvals", "LevelID", k["LevelID"], "LevelName"),
                SeverityName = Name("severities", "StudySeverityID", k["SeverityID"], "SeverityName"),
                ImagesCount = (int)k["images"],
                isBookmark = bookmarked.Contains((int)k["objectID"])
            }));
        }

        IEnumerable<JsonObject> Nodes(int user, string parent, string type) =>
            Rows("bookmarks").Where(n => (int)n["user"] == user && n["parent"].ToString() == parent && (string)n["type"] == type);

        JsonObject Node(Call c) =>
            Rows("bookmarks").FirstOrDefault(n => (int)n["user"] == c.User && n["id"].ToString() == c["nodeId"] && (c["type"] == "" || (string)n["type"] == c["type"]));

        IEnumerable<JsonObject> Subtree(JsonObject node) =>
            new[] { node }.Concat(Rows("bookmarks").Where(n => (int)n["parent"] == (int)node["id"]).ToList().SelectMany(Subtree));

        int AddNode(int user, int parent, JsonObject node)
        {
            var id = Rows("bookmarks").Select(n => (int)n["id"]).Max() + 1;
            node["id"] = id;
            node["user"] = user;
            node["parent"] = parent;
            data["bookmarks"].AsArray().Add(node);
            return id;
        }

        void CopyTree(JsonObject node, int parent)
        {
            var id = AddNode((int)node["user"], parent, new JsonObject { ["type"] = (string)node["type"], ["text"] = (string)node["text"], ["ObjectID"] = (int?)node["ObjectID"] });
            foreach (var child in Rows("bookmarks").Where(n => (int)n["parent"] == (int)node["id"]).ToList())
                CopyTree(child, id);
        }

        /// <summary>Copies or moves a node under the destination; a folder never goes into itself. A
        /// move that the person confirmed replaces a same-named folder there.</summary>
        object Paste(Call c, string destination, bool copy)
        {
            var node = Node(c);
            var target = int.Parse(destination);
            if (node == null || Subtree(node).Any(n => (int)n["id"] == target))
                return Refuse("Can not paste here");
            if (copy)
                CopyTree(node, target);
            else
            {
                if (c["isExist"] == "true")
                    foreach (var same in Nodes(c.User, destination, "1").Where(f => (string)f["text"] == (string)node["text"] && f != node).ToList())
                        Subtree(same).ToList().ForEach(n => data["bookmarks"].AsArray().Remove(n));
                node["parent"] = target;
            }
            return Ok(null);
        }

        object Remove(string table, JsonObject row) =>
            row != null && data[table].AsArray().Remove(row) ? Ok(null) : Refuse("Nothing to delete");

        static JsonObject Set(JsonObject row, string field, JsonNode value)
        {
            row[field] = value;
            return row;
        }

        object Lecture(JsonObject l, Call c) => new
        {
            title = (string)l["title"],
            author = ContactName(UserRow((int)l["user"])),
            category = Name("referenceCategories", "CategoryID", l["CategoryID"], "CategoryName"),
            speciality = Name("specialities", "SpecialityID", l["SpecialityID"], "SpecialityName"),
            publicecture = (string)l["public"] == "Y" ? "Yes" : "No",
            creationdate = (string)l["creationdate"],
            lecturePath = c.Root + "/dorraNoWebService/files/" + l["file"],
            sessionid = l["sessionid"].ToString(),
            notes = (string)l["notes"]
        };

        /// <summary>Adds a lecture, or with a sessionId edits the user's own; a file is required to add.</summary>
        object AddUpdateLecture(Call c)
        {
            var file = c.Form.Files.GetFile("file");
            var lecture = c["sessionId"] == "" ? null : Rows("lectures").FirstOrDefault(l => (int)l["user"] == c.User && l["sessionid"].ToString() == c["sessionId"]);
            if (c["txttitle"] == "" || (lecture == null && (c["sessionId"] != "" || file == null)))
                return Refuse("A title and a file are needed");
            if (lecture == null)
            {
                lecture = new JsonObject
                {
                    ["sessionid"] = Rows("lectures").Select(l => (int)l["sessionid"]).DefaultIfEmpty(0).Max() + 1,
                    ["user"] = c.User,
                    ["creationdate"] = DateTime.Today.ToString("yyyy-MM-dd")
                };
                data["lectures"].AsArray().Add(lecture);
            }
            lecture["title"] = c["txttitle"];
            lecture["notes"] = c["txtnodes"];
            lecture["public"] = c["drppublic"] == "Y" ? "Y" : "N";
            lecture["CategoryID"] = int.Parse(c["drpcateg"]);
            lecture["SpecialityID"] = int.Parse(c["drpspec"]);
            if (file != null)
                lecture["file"] = Keep(file);
            return Ok(null);
        }

        /// <summary>Adds a reference, or with a refId edits it; a file is required to add.</summary>
        object AddUpdateReference(Call c)
        {
            var file = c.Form.Files.GetFile("file");
            var reference = c["refId"] == "" ? null : Rows("references").FirstOrDefault(r => r["RefID"].ToString() == c["refId"]);
            if (c["txttitleadd"] == "" || (reference == null && (c["refId"] != "" || file == null)))
                return Refuse("A title and a file are needed");
            if (reference == null)
            {
                reference = new JsonObject { ["RefID"] = Rows("references").Select(r => (int)r["RefID"]).DefaultIfEmpty(0).Max() + 1 };
                data["references"].AsArray().Add(reference);
            }
            reference["title"] = c["txttitleadd"];
            reference["notes"] = c["txtnodes"];
            reference["provider"] = int.Parse(c["drpprovideradd"]);
            reference["CategoryID"] = int.Parse(c["drpcateg"]);
            reference["SpecialityID"] = int.Parse(c["drpspecadd"]);
            if (file != null)
                reference["file"] = Keep(file);
            return Ok(null);
        }

        /// <summary>Changes the names and e-mail; with flagpassword 1 also the password, when the
        /// current one is right and the new one is confirmed.</summary>
        object ChangeProfile(Call c)
        {
            var user = UserRow(c.User);
            if (user == null)
                return Refuse("No such user");
            if (c["flagpassword"] == "1")
            {
                if (c["currentpassword"] != (string)user["password"] || c["newpassword"] == "" || c["newpassword"] != c["confirmpassword"])
                    return Refuse("The password was not changed");
                user["password"] = c["newpassword"];
            }
            user["fristname"] = c["firstname"];
            user["lastname"] = c["lastname"];
            user["email"] = c["email"];
            return Ok(new { });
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
