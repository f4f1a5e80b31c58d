// Stand-in for the app's web service: POST /dorraNoWebService/Service1.asmx/{name}, form or
// multipart in, bare JSON out (HTTP 200 also for refusals). State is kept in memory, seeded from
// seed.json; uploaded files are kept in a folder and served back by URL.
Backend.Service.Create(args).Run();
