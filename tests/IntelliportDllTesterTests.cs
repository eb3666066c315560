/*
 * Drives the RF reader tester form against a SQL Server database and two reader endpoints on the
 * local machine, whose ports and tag lists come from environment variables. Loaded seeds the
 * registry values and the RFReader rows the form reads on load, Choose selects a station as a user
 * would, and Lights asks a reader endpoint over TCP what the light buttons did. Form handlers are
 * invoked directly by name through Reach.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using Tester = IntelliportDllTester.IntelliportDllTester;

namespace Tests
{
    public class IntelliportDllTesterTests
    {
        static string Env(string name) { return Environment.GetEnvironmentVariable(name); }
        /// <summary>
        /// Readers are addressed as host:port, which Lights splits on the colon.
        /// </summary>
        static readonly string ReaderM = "127.0.0.1:" + Env("READER_M_PORT");
        static readonly string ReaderI = "127.0.0.1:" + Env("READER_I_PORT");

        // Seeds the key the 64-bit tester reads and one RFReader row per station, then loads the form.
        static Tester Loaded()
        {
            const string PathsKey = @"HKEY_LOCAL_MACHINE\Software\Wow6432Node\Dralanix\Paths";
            // SQL Server takes the port after a comma in the data source.
            string server = "127.0.0.1," + Env("SQLSERVER_PORT");
            Registry.SetValue(PathsKey, "SERVER", server);
            Registry.SetValue(PathsKey, "DATABASENAME", "Local");
            Registry.SetValue(PathsKey, "LOGIN", "sa");
            // The registry holds the password encrypted with the same Encrypt the
            // ProServicesAssistant tests use, while the connection below uses it in plain text, so
            // the form must decrypt it to connect.
            Registry.SetValue(PathsKey, "PASSWORD", ProServicesAssistantTests.Encrypt("pass 1"));
            using (var cs = new SqlConnection("Data Source=" + server + ";Initial Catalog=Local;User ID=sa;Password=pass 1"))
            {
                cs.Open();
                // Emptying the table first limits the station list to exactly the three cribs
                // inserted here.
                new SqlCommand("DELETE FROM RFReader", cs).ExecuteNonQuery();
                // Crib 103 has model code X, which matches neither reader type, and points at port
                // 1.
                foreach (string[] row in new[] { new[] { "101", "M", ReaderM }, new[] { "102", "I", ReaderI }, new[] { "103", "X", "127.0.0.1:1" } })
                {
                    var insert = new SqlCommand("INSERT INTO RFReader (Crib, MfgModel, IPAddress) VALUES (@Crib, @MfgModel, @IPAddress)", cs);
                    insert.Parameters.AddWithValue("@Crib", row[0]);
                    insert.Parameters.AddWithValue("@MfgModel", row[1]);
                    insert.Parameters.AddWithValue("@IPAddress", row[2]);
                    insert.ExecuteNonQuery();
                }
            }
            var form = new Tester();
            Reach.Click(form, "IntelliportDllTester_Load");
            return form;
        }

        static void Choose(Tester form, string station)
        {
            Reach.Field<ComboBox>(form, "cbxStations").SelectedItem = station;
            // Setting SelectedItem in code does not raise SelectionChangeCommitted, so the handler
            // is called by hand, as a user's pick would trigger it.
            Reach.Click(form, "cbxStations_SelectionChangeCommitted");
        }

        // Asks the reader stand-in for its lights.
        static string Lights(string reader)
        {
            string[] address = reader.Split(':');
            using (var client = new TcpClient(address[0], int.Parse(address[1])))
            {
                var writer = new StreamWriter(client.GetStream());
                // One request line is sent, and the reply is one line such as 'OK red=on
                // green=off'.
                writer.Write("STATE\r\n");
                writer.Flush();
                return new StreamReader(client.GetStream()).ReadLine();
            }
        }

        [Fact]
        public void LoadListsEveryCrib()
        {
            using (Tester form = Loaded())
                Assert.Equal(new object[] { "101", "102", "103" }, Reach.Field<ComboBox>(form, "cbxStations").Items.Cast<object>());
        }

        [Fact]
        public void ChoosingStationChecksItsReaderTypeAndClearsTags()
        {
            using (Tester form = Loaded())
            {
                Reach.Field<TextBox>(form, "txtTags").Text = "old";
                Choose(form, "101");
                Assert.True(Reach.Field<RadioButton>(form, "rbMoto").Checked);
                Assert.Equal("", Reach.Field<TextBox>(form, "txtTags").Text);
                Choose(form, "102");
                Assert.True(Reach.Field<RadioButton>(form, "rbImpinj").Checked);
            }
        }

        [Fact]
        public void OtherModelCodeLeavesReaderType()
        {
            using (Tester form = Loaded())
            {
                Choose(form, "101");
                // Model X matches neither button, so crib 101's choice stays checked.
                Choose(form, "103");
                Assert.True(Reach.Field<RadioButton>(form, "rbMoto").Checked);
            }
        }

        [Fact]
        public void LightButtonsSwitchTheStationReadersLights()
        {
            using (Tester form = Loaded())
            {
                Choose(form, "101");
                Reach.Click(form, "btnGreenLightOn_Click");
                Reach.Click(form, "btnRedLightOn_Click");
                // Each light keeps its state between clicks, so switching green off afterwards
                // leaves red on.
                Assert.Equal("OK red=on green=on", Lights(ReaderM));
                Reach.Click(form, "btnGreenLightOff_Click");
                Assert.Equal("OK red=on green=off", Lights(ReaderM));
                Reach.Click(form, "btnRedLightOff_Click");
                Assert.Equal("OK red=off green=off", Lights(ReaderM));
                Choose(form, "102");
                Reach.Click(form, "btnRedLightOn_Click");
                // For the second reader only the red part of the reply is checked.
                Assert.StartsWith("OK red=on", Lights(ReaderI));
                Reach.Click(form, "btnRedLightOff_Click");
                Assert.StartsWith("OK red=off", Lights(ReaderI));
            }
        }

        [Fact]
        public void ReadTagsAppendsEachTagOnItsOwnLine()
        {
            using (Tester form = Loaded())
            {
                var tags = Reach.Field<TextBox>(form, "txtTags");
                Choose(form, "101");
                Reach.Click(form, "btnReadTags_Click");
                Reach.Click(form, "btnReadTags_Click");
                // Each tag from the comma-separated list ends in its own line break, and a second
                // read appends rather than replaces, hence the doubled text.
                string read = string.Concat(Env("READER_M_TAGS").Split(',').Select(t => t + Environment.NewLine));
                Assert.Equal(read + read, tags.Text);
                Choose(form, "102");
                Reach.Click(form, "btnReadTags_Click");
                // Choosing 102 cleared the box, so only the one read remains, expected as the
                // whole variable plus one line break.
                Assert.Equal(Env("READER_I_TAGS") + Environment.NewLine, tags.Text);
            }
        }
    }
}
