/*
 * Runs the form's connection buttons against SQL Server instances whose ports come from
 * environment variables, and checks what each button shows and fills in. Each test builds a Form1,
 * fills the local or remote boxes through Reach, runs a click handler inside Modal.Run and asserts
 * on the collected Messages plus box text or colour. SeedCompany rewrites the Company table in the
 * Local database, and Setting changes application settings before a handler reads them. Both are
 * shared across tests, so each test that depends on them sets them itself first.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using ProServicesAssistantUtilities;
using Xunit;

namespace Tests
{
    /// <summary>Load From Local, Test Sync and Test Port 1433/80 against the SQL Server stand-in (tests/run starts it).</summary>
    public class SyncConnectionTests
    {
        /// <summary>
        /// Uses SQL Server's "host,port" form, which Filled later splits on the comma; an unset
        /// variable leaves an empty port after the comma.
        /// </summary>
        static readonly string Server = "127.0.0.1," + Environment.GetEnvironmentVariable("SQLSERVER_PORT");
        static readonly string OtherServer = "127.0.0.1," + Environment.GetEnvironmentVariable("SQLSERVER_OTHER_PORT");
        /// <summary>
        /// Only this prefix is checked, because the rest of each failure message comes from the
        /// connection error text.
        /// </summary>
        const string Failed = "Could not connect to sync database: ";

        static void SeedCompany(string db, string user, string password)
        {
            // Always seeds through sa on the Local database, whatever the form under test will
            // use.
            using (var connection = new SqlConnection("Server=" + Server + ";User Id=sa;Password=pass 1;Database=Local"))
            {
                connection.Open();
                new SqlCommand("DELETE FROM Company", connection).ExecuteNonQuery();
                var insert = new SqlCommand("INSERT INTO Company (AspDatabaseName, AspLoginName, AspPassword) VALUES (@Db, @User, @Password)", connection);
                // Values are stored encrypted, yet the load test expects the plain values in the
                // boxes, so the handler must decrypt all three columns.
                insert.Parameters.AddWithValue("@Db", ProServicesAssistantTests.Encrypt(db));
                insert.Parameters.AddWithValue("@User", ProServicesAssistantTests.Encrypt(user));
                insert.Parameters.AddWithValue("@Password", ProServicesAssistantTests.Encrypt(password));
                Assert.Equal(1, insert.ExecuteNonQuery());
            }
        }

        static void Setting(string name, string value)
        {
            // The Settings type is found by name in Form1's assembly, and its static Default
            // instance is changed through the indexer; Save is never called.
            Type settings = typeof(Form1).Assembly.GetType("ProServicesAssistantUtilities.Properties.Settings");
            ((ApplicationSettingsBase)settings.GetProperty("Default").GetValue(null))[name] = value;
        }

        static TextBox Box(Form1 form, string name)
        {
            // Reads a private control field of the form by name.
            return Reach.Field<TextBox>(form, name);
        }

        /// <summary>A form with one side's boxes (_local or _remote) filled in.</summary>
        static Form1 Filled(string side, string server, string user, string password, string db)
        {
            var form = new Form1();
            string[] host = server.Split(',');
            Box(form, side + "Computer").Text = host[0];
            Box(form, side + "Port").Text = host[1];
            Box(form, side + "User").Text = user;
            Box(form, side + "Password").Text = password;
            Box(form, side + "Db").Text = db;
            return form;
        }

        static Modal Click(Form1 form, string handler)
        {
            // Messages on the returned Modal holds each text shown while the handler ran.
            return Modal.Run(() => Reach.Click(form, handler));
        }

        [Fact]
        public void LoadFromLocalFillsSyncBoxesFromCompany()
        {
            // The SyncServer setting, not the Company row, supplies the remote computer name.
            SeedCompany("<sync-test-database>", "<sync-test-user>", "sync pass 7");
            Setting("SyncServer", "synchost.test");
            using (Form1 form = Filled("_local", Server, "sa", "pass 1", "Local"))
            {
                Assert.Empty(Click(form, "_connectionFromLocal_Click").Messages);
                Assert.Equal("synchost.test", Box(form, "_remoteComputer").Text);
                Assert.Equal("<sync-test-database>", Box(form, "_remoteDb").Text);
                Assert.Equal("<sync-test-user>", Box(form, "_remoteUser").Text);
                Assert.Equal("sync pass 7", Box(form, "_remotePassword").Text);
            }
        }

        [Fact]
        public void LoadFromLocalReportsNoRowAndFailedConnection()
        {
            using (Form1 form = Filled("_local", Server, "sa", "pass 1", "Empty"))
                Assert.Equal(new[] { "No company configuration found." }, Click(form, "_connectionFromLocal_Click").Messages);
            // Covers a wrong password on a real database and a right password on a missing
            // database; both must give one message and leave _remoteDb untouched.
            foreach (string[] bad in new[] { new[] { "wrong", "Local" }, new[] { "pass 1", "NoSuchDb" } })
            {
                using (Form1 form = Filled("_local", Server, "sa", bad[0], bad[1]))
                {
                    string shown = Assert.Single(Click(form, "_connectionFromLocal_Click").Messages);
                    Assert.StartsWith("Could not retrieve company configuration from local database: ", shown);
                    Assert.Equal("", Box(form, "_remoteDb").Text);
                }
            }
        }

        [Fact]
        public void EmptyComputerOrUserOrBadPortTurnsBoxMistyRoseAndReadsNothing()
        {
            SeedCompany("<sync-test-database>", "<sync-test-user>", "sync pass 7");
            // Each row holds the box suffix, the bad value and a format where {0} is the side and
            // {1} its lower case, so Sync with "abc" expects "Invalid sync port. Leave blank for
            // default.".
            var cases = new[]
            {
                new[] { "Computer", "", "{0} computer name or IP address is required." },
                new[] { "User", "", "{0} database username is required." },
                new[] { "Port", "0", "Invalid {1} port. Leave blank for default." },
                new[] { "Port", "abc", "Invalid {1} port. Leave blank for default." },
                new[] { "Port", "70000", "Invalid {1} port. Leave blank for default." },
            };
            foreach (string side in new[] { "Local", "Sync" })
            {
                foreach (string[] bad in cases)
                {
                    // The Sync side's boxes carry the _remote prefix, so "Sync" plus "Port" means
                    // _remotePort.
                    string prefix = side == "Local" ? "_local" : "_remote";
                    using (Form1 form = Filled(prefix, Server, side == "Local" ? "sa" : "<sync-test-user>",
                        side == "Local" ? "pass 1" : "<sync-test-password>", side == "Local" ? "Local" : "<sync-test-database>"))
                    {
                        // Only one box is broken per case; the others keep valid values, so the
                        // message must come from that box alone.
                        Box(form, prefix + bad[0]).Text = bad[1];
                        Modal shown = Click(form, side == "Local" ? "_connectionFromLocal_Click" : "_connectionTest_Click");
                        Assert.Equal(string.Format(bad[2], side, side.ToLower()), Assert.Single(shown.Messages));
                        // The offending box is marked MistyRose as well as reported.
                        Assert.Equal(Color.MistyRose, Box(form, prefix + bad[0]).BackColor);
                        if (side == "Local")
                            Assert.Equal("", Box(form, "_remoteDb").Text);
                    }
                }
            }
        }

        [Fact]
        public void TestSyncConnectsWithSyncBoxes()
        {
            using (Form1 form = Filled("_remote", Server, "<sync-test-user>", "<sync-test-password>", "<sync-test-database>"))
                Assert.Equal(new[] { "Connection successful!" }, Click(form, "_connectionTest_Click").Messages);
        }

        [Fact]
        public void TestSyncReportsWrongPasswordAndNothingListening()
        {
            // Binding port 0 lets the system choose a free port; stopping the listener leaves that
            // port with nothing listening, as the unreachable case.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string silent = "127.0.0.1," + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            foreach (string[] bad in new[] { new[] { Server, "wrong" }, new[] { silent, "<sync-test-password>" } })
            {
                using (Form1 form = Filled("_remote", bad[0], "<sync-test-user>", bad[1], "<sync-test-database>"))
                    Assert.StartsWith(Failed, Assert.Single(Click(form, "_connectionTest_Click").Messages));
            }
        }

        static void TestPort(string setting, string handler)
        {
            // The form is new and its boxes are empty, so success here shows the handler takes its
            // target from the setting.
            Setting(setting, Server);
            using (var form = new Form1())
            {
                Assert.Equal(new[] { "Connection successful!" }, Click(form, handler).Messages);
                // OtherServer is a second instance; the expected login failure for the sync user
                // shows the handler reconnected with the changed setting rather than a cached one.
                Setting(setting, OtherServer);
                string shown = Assert.Single(Click(form, handler).Messages);
                Assert.StartsWith(Failed, shown);
                Assert.Contains("Login failed for user '<sync-test-user>'", shown);
            }
        }

        [Fact]
        public void TestPort1433ConnectsToSyncServerSetting()
        {
            // The same check runs for the 1433 button with SyncServer and for the 80 button with
            // SyncServer80.
            TestPort("SyncServer", "_connectionTest1433_Click");
        }

        [Fact]
        public void TestPort80ConnectsToSyncServer80Setting()
        {
            TestPort("SyncServer80", "_connectionTest80_Click");
        }
    }
}
