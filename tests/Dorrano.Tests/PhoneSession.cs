using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android;
using Dorrano.Data.SharedPrefrencePackage;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dorrano.Tests
{
    /// <summary>
    /// The app started on the phone stand-in as the host starts it, with HOME at a folder of the
    /// test's own (a fresh one unless a restart passes the last one).
    /// </summary>
    class PhoneSession
    {
        public readonly string Home;
        public readonly Phone Phone;
        readonly List<string> output = new List<string>();

        public PhoneSession(string home = null)
        {
            Home = home ?? Directory.CreateTempSubdirectory("dorrano").FullName;
            Environment.SetEnvironmentVariable("HOME", Home);
            // A restart is a new process on a phone: the app's static state starts anew.
            typeof(SharedPrefrenses).GetField("tempaddress", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, "");
            Phone = new Phone(line => { lock (output) output.Add(line); });
            Phone.Start(() => new App());
        }

        /// <summary>Adds the server on the Servers tab and makes it the default.</summary>
        public PhoneSession WithServer(string ip = "127.0.0.2")
        {
            Do("tap OK", "tap ADD NEW SERVER", "type server_name_entry Test", $"type server_ip_entry {ip}", "tap button_name", "long Test", "answer Yes", "tap signin_display");
            return this;
        }

        public PhoneSession LogIn(string user, string password, bool rememberMe = false)
        {
            Do($"type usernameEntry {user}", $"type PasswordEntry {password}");
            if (rememberMe)
                Do("tap rememberme_image");
            Do("tap LoginButton");
            WaitFor("#main_toolbar");
            return this;
        }

        /// <summary>A file of the test's own, for the person to pick.</summary>
        public static string MakeFile(string name, string text)
        {
            var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, name);
            File.WriteAllText(path, text);
            return path;
        }

        public PhoneSession Restart()
        {
            Do("quit");
            return new PhoneSession(Home);
        }

        public string Output
        {
            get { lock (output) return string.Join("\n", output); }
        }

        public void Do(params string[] commands)
        {
            foreach (var command in commands)
                Phone.Command(command);
        }

        public string Screen => Phone.ShowScreen();

        /// <summary>Waits until the screen or the output holds the text, and returns the screen.</summary>
        public string WaitFor(string text)
        {
            var end = DateTime.UtcNow.AddSeconds(20);
            while (true)
            {
                var screen = Screen;
                if (screen.Contains(text) || Output.Contains(text) || DateTime.UtcNow > end)
                {
                    Assert.True(screen.Contains(text) || Output.Contains(text), $"\"{text}\" not on\n{screen}\noutput:\n{Output}");
                    return screen;
                }
                Thread.Sleep(100);
            }
        }
    }
}
