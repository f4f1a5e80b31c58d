using System;
using Microsoft.AspNetCore.Builder;

namespace Dorrano.Tests
{
    /// <summary>The web service stand-in on 127.0.0.2:80, freshly seeded for each test.</summary>
    public class BackendFixture : IDisposable
    {
        readonly WebApplication service;

        public BackendFixture()
        {
            service = Backend.Service.Create(new[] { "--urls", "http://127.0.0.2:80" });
            service.StartAsync().Wait();
        }

        public void Dispose() => service.StopAsync().Wait();
    }
}
