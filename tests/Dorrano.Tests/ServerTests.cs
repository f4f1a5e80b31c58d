/*
 * Manages the server list with no backend and no login: the start-up prompt for a default server,
 * add-form checks, editing, deleting, and a tap versus a long press on a server. SharedPrefrenses
 * is read directly to check the stored address and default name, and restarts check what persists.
 */
using Dorrano.Data.SharedPrefrencePackage;
using Xunit;

namespace Dorrano.Tests
{
    public class ServerTests
    {
        /// <summary>
        /// The caller must already be on the servers tab. The form is submitted with button_name.
        /// </summary>
        static void AddServer(PhoneSession app, string name, string ip)
        {
            app.Do("tap ADD NEW SERVER", $"type server_name_entry {name}", $"type server_ip_entry {ip}", "tap button_name");
        }

        [Fact]
        public void Start_asks_for_a_default_server_and_keeps_the_servers()
        {
            var app = new PhoneSession();
            app.WaitFor("No default server, Please select one");
            app.Do("tap OK");
            Assert.Contains("ADD NEW SERVER", app.Screen);
            AddServer(app, "Local", "127.0.0.1");

            app = app.Restart();
            // Adding a server does not make it the default, so after the restart the prompt still
            // needs OK, yet the list keeps the address.
            app.Do("tap OK", "tap servers_display");
            Assert.Contains("\"127.0.0.1\"", app.Screen);
        }

        [Fact]
        public void Servers_are_added_edited_deleted_and_checked()
        {
            var app = new PhoneSession();
            app.Do("tap OK");
            // "1.2.3" has three parts and is refused with an alert. The following steps fix the
            // address and clear the name to reach the name check.
            AddServer(app, "Local", "1.2.3");
            app.WaitFor("Please enter valid IP");
            app.Do("answer Ok", "type server_ip_entry 127.0.0.1", "type server_name_entry ", "tap button_name");
            app.WaitFor("Please enter  server name");
            app.Do("answer Ok", "type server_name_entry Local", "tap button_name");
            AddServer(app, "Other", "127.0.0.2");
            // Rows count from 0 in the order added, so row 0 is Local and row 1 is Other.
            app.Do("tap row 0 edit_server", "type server_name_entry Home", "tap button_name");
            Assert.Contains("\"Home\"", app.Screen);

            app.Do("tap row 1 delete_server");
            app.WaitFor("Delete this server");
            app.Do("answer Yes");
            var screen = app.Screen;
            Assert.Contains("\"Home\"", screen);
            Assert.DoesNotContain("\"Other\"", screen);
        }

        [Fact]
        public void A_tapped_server_is_used_and_a_long_press_makes_it_the_default()
        {
            var app = new PhoneSession();
            app.Do("tap OK");
            AddServer(app, "Local", "127.0.0.1");
            AddServer(app, "Other", "127.0.0.2");

            // A short tap makes this server's address the current one and shows a toast, but it
            // does not set the default.
            app.Do("tap Other");
            Assert.Contains("Work on Other", app.Phone.Toasts);
            Assert.Equal("127.0.0.2", SharedPrefrenses.getAddress());

            // A long press asks first; answering Yes stores this server as the default name.
            app.Do("long Local");
            app.WaitFor("Default server");
            app.Do("answer Yes");
            Assert.Equal("Local", SharedPrefrenses.getAddressName());

            // After the restart the toolbar shows the default, and the current address is back to
            // the default's, so the server picked by a short tap is not kept.
            app = app.Restart();
            app.WaitFor("ToolbarItem #ip_text \"Local\"");
            Assert.Equal("127.0.0.1", SharedPrefrenses.getAddress());
        }
    }
}
