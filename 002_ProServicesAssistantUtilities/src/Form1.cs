/*
 * Checks connectivity to a sync SQL Server database in three steps that share state only through
 * the form's text boxes. The registry button fills the local fields plus the sync computer and
 * port. The local button signs in to the local database and fills the sync database, user and
 * password from its Company table. The test button builds a connection string from the sync fields
 * and opens it. Any step can also run on typed values, and the two default buttons ignore the
 * fields.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ProServicesAssistantUtilities
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
            // Masking is set after InitializeComponent because the text boxes do not exist until
            // it creates them.
            _localPassword.PasswordChar = '*';
            _remotePassword.PasswordChar = '*';
        }

        /// <summary>
        /// Registry.GetValue returns null when the key or value is absent, and each line turns that
        /// into an empty field. IPADDRESS and PortNo fill the sync fields, not the local ones. A
        /// value stored as a non-string type makes the cast throw; the catch reports it, and fields
        /// already set keep their new text.
        /// </summary>
        private void _connectionFromRegistry_Click(object sender, EventArgs e)
        {
            try
            {
                string keyName = "HKEY_LOCAL_MACHINE\\SOFTWARE\\DralaNix\\Paths";

                object server = Registry.GetValue(keyName, "SERVER", null);
                _localComputer.Text = server == null ? string.Empty : (string)server;

                object database = Registry.GetValue(keyName, "DATABASENAME", null);
                _localDb.Text = database == null ? string.Empty : (string)database;

                object login = Registry.GetValue(keyName, "LOGIN", null);
                _localUser.Text = login == null ? string.Empty : (string)login;

                object password = Registry.GetValue(keyName, "PASSWORD", null);
                // Only the password is stored encoded, so only it passes through Password.Decrypt.
                _localPassword.Text = password == null ? string.Empty : Password.Decrypt((string)password);

                object ipAddress = Registry.GetValue(keyName, "IPADDRESS", null);
                _remoteComputer.Text = ipAddress == null ? string.Empty : (string)ipAddress;

                object port = Registry.GetValue(keyName, "PortNo", null);
                _remotePort.Text = port == null ? string.Empty : (string)port;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Could not read registry: " + ex.Message);
            }
        }

        /// <summary>
        /// All three checks run before returning, so one click marks every bad field and shows a
        /// message for each.
        /// </summary>
        private void _connectionFromLocal_Click(object sender, EventArgs e)
        {
            int port = -1;

            bool computerValid = !string.IsNullOrEmpty(_localComputer.Text);
            _localComputer.BackColor = computerValid ? SystemColors.Window : Color.MistyRose;
            if (!computerValid)
            {
                MessageBox.Show("Local computer name or IP address is required.");
            }

            bool userValid = !string.IsNullOrEmpty(_localUser.Text);
            _localUser.BackColor = userValid ? SystemColors.Window : Color.MistyRose;
            if (!userValid)
            {
                MessageBox.Show("Local database username is required.");
            }

            // A blank port is allowed and adds nothing to the data source; otherwise it must parse
            // to 1 through 65534, so "1433" passes while "0" or "abc" fails.
            bool portValid = string.IsNullOrEmpty(_localPort.Text) || (int.TryParse(_localPort.Text, out port) && port > 0 && port < 65535);
            _localPort.BackColor = portValid ? SystemColors.Window : Color.MistyRose;
            if (!portValid)
            {
                MessageBox.Show("Invalid local port. Leave blank for default.");
            }

            if (!computerValid || !userValid || !portValid)
            {
                return;
            }

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            // For example, computer "db01" with port "1500" gives data source "db01,1500"; with a
            // blank port it is just "db01".
            builder.DataSource = _localComputer.Text + (!string.IsNullOrEmpty(_localPort.Text) ? "," + _localPort.Text : string.Empty);
            builder.UserID = _localUser.Text;
            builder.Password = _localPassword.Text;
            builder.InitialCatalog = _localDb.Text;
            string connectionString = builder.ConnectionString;

            try
            {
                using (SqlConnection connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand())
                {
                    command.Connection = connection;
                    // With no ORDER BY, which row comes back is not defined when Company holds
                    // several.
                    command.CommandText = "SELECT TOP 1 AspDatabaseName, AspLoginName, AspPassword FROM Company";
                    command.CommandType = CommandType.Text;
                    connection.Open();

                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        // When Company is empty, the message shows and the sync fields keep their
                        // old values.
                        if (!reader.Read())
                        {
                            MessageBox.Show("No company configuration found.");
                            return;
                        }

                        // The SyncServer setting fills the sync computer only when it is empty, so
                        // a value from the registry or typed by hand wins.
                        if (string.IsNullOrEmpty(_remoteComputer.Text))
                        {
                            _remoteComputer.Text = Properties.Settings.Default.SyncServer;
                        }

                        // These columns hold encoded text; DBNull becomes an empty field, and a
                        // non-string column makes the cast throw into the catch below.
                        _remoteDb.Text = reader[0] == DBNull.Value ? string.Empty : Password.Decrypt((string)reader[0]);
                        _remoteUser.Text = reader[1] == DBNull.Value ? string.Empty : Password.Decrypt((string)reader[1]);
                        _remotePassword.Text = reader[2] == DBNull.Value ? string.Empty : Password.Decrypt((string)reader[2]);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Could not retrieve company configuration from local database: " + ex.Message);
            }
        }

        /// <summary>
        /// Validates the sync fields the same way the local button validates its own, then hands
        /// the built string to TestConnection.
        /// </summary>
        private void _connectionTest_Click(object sender, EventArgs e)
        {
            int port = -1;

            bool computerValid = !string.IsNullOrEmpty(_remoteComputer.Text);
            _remoteComputer.BackColor = computerValid ? SystemColors.Window : Color.MistyRose;
            if (!computerValid)
            {
                MessageBox.Show("Sync computer name or IP address is required.");
            }

            bool userValid = !string.IsNullOrEmpty(_remoteUser.Text);
            _remoteUser.BackColor = userValid ? SystemColors.Window : Color.MistyRose;
            if (!userValid)
            {
                MessageBox.Show("Sync database username is required.");
            }

            bool portValid = string.IsNullOrEmpty(_remotePort.Text) || (int.TryParse(_remotePort.Text, out port) && port > 0 && port < 65535);
            _remotePort.BackColor = portValid ? SystemColors.Window : Color.MistyRose;
            if (!portValid)
            {
                MessageBox.Show("Invalid sync port. Leave blank for default.");
            }

            if (!computerValid || !userValid || !portValid)
            {
                return;
            }

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = _remoteComputer.Text + (!string.IsNullOrEmpty(_remotePort.Text) ? "," + _remotePort.Text : string.Empty);
            builder.UserID = _remoteUser.Text;
            builder.Password = _remotePassword.Text;
            builder.InitialCatalog = _remoteDb.Text;
            string connectionString = builder.ConnectionString;

            TestConnection(connectionString);
        }

        /// <summary>
        /// Ignores every field: the server is the SyncServer setting with no port, and the
        /// credentials are fixed in the string.
        /// </summary>
        private void _connectionTest1433_Click(object sender, EventArgs e)
        {
            string connectionString = "Server=" + Properties.Settings.Default.SyncServer + ";User Id=<sync-test-user>;Password=<sync-test-password>;Database=<sync-test-database>";
            TestConnection(connectionString);
        }

        /// <summary>
        /// Same as the 1433 test, but with the SyncServer80 setting, whose default value already
        /// carries the ",80" port suffix.
        /// </summary>
        private void _connectionTest80_Click(object sender, EventArgs e)
        {
            string connectionString = "Server=" + Properties.Settings.Default.SyncServer80 + ";User Id=<sync-test-user>;Password=<sync-test-password>;Database=<sync-test-database>";
            TestConnection(connectionString);
        }

        /// <summary>
        /// Open throws on any failure, which the catch turns into a message; on success the
        /// connection stays open for one second before closing. Everything runs on the UI thread,
        /// so the form does not respond during the open attempt or the pause.
        /// </summary>
        private void TestConnection(string connectionString)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(connectionString))
                {
                    connection.Open();
                    Thread.Sleep(1000);
                    connection.Close();
                    MessageBox.Show("Connection successful!");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Could not connect to sync database: " + ex.Message);
            }
        }
    }
}
