// Stand-in for the app's web service (see Program.cs): routes, files and pages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;

namespace Backend
{
    public static class Service
    {
        /// <summary>The service on --urls (http://127.0.0.1:80 unless told), seeded from seed.json.</summary>
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (builder.Configuration["urls"] == null)
                builder.WebHost.UseUrls("http://127.0.0.1:80");
            var app = builder.Build();
            var store = new Store(Path.Combine(AppContext.BaseDirectory, "seed.json"), Path.Combine(Path.GetTempPath(), "dorrano-backend-files-" + Guid.NewGuid().ToString("N")));

            app.MapPost("/dorraNoWebService/Service1.asmx/{name}", async (string name, HttpRequest request) =>
            {
                var form = request.HasFormContentType ? await request.ReadFormAsync() : FormCollection.Empty;
                var call = new Call(form, "http://" + request.Host);
                if (!store.Endpoints.TryGetValue(name, out var endpoint))
                    return Results.Text(JsonSerializer.Serialize(new { message = "no such service: " + name, status = "0", data = (object)null }), "application/json");
                object reply;
                lock (store)
                    reply = endpoint(call);
                return Results.Text(JsonSerializer.Serialize(reply), "application/json");
            });
            app.MapGet("/dorraNoWebService/files/{name}", (string name) =>
            {
                var path = Path.Combine(store.FilesFolder, Path.GetFileName(name));
                return File.Exists(path) ? Results.File(path, "application/octet-stream") : Results.NotFound();
            });
            app.MapGet("/about.html", () => Results.Content("<html><body><h1>About us</h1><p>Teaching cases for radiologists.</p></body></html>", "text/html"));
            app.MapGet("/terms.html", () => Results.Content("<html><body><h1>Terms and conditions</h1><p>Cases are for teaching only.</p></body></html>", "text/html"));
            app.MapGet("/dorraNo/Viewer.aspx", (string studyId) =>
                Results.Content($"<html><body><h1>Case {studyId}</h1>{store.CaseHtml(studyId)}</body></html>", "text/html"));
            return app;
        }
    }

    /// <summary>One request: its form fields and files, and the address the app used.</summary>
    public class Call
    {
        public Call(IFormCollection form, string root)
        {
            Form = form;
            Root = root;
        }

        public IFormCollection Form { get; }
        public string Root { get; }

        public string this[string field] => Form.TryGetValue(field, out var value) ? value.ToString() : "";

        /// <summary>The user id, under whichever name the endpoint sends it.</summary>
        public int User
        {
            get
            {
                foreach (var name in new[] { "currentuser", "currentUser", "userId", "userid" })
                    if (int.TryParse(this[name], out var id))
                        return id;
                return 0;
            }
        }
    }
}
