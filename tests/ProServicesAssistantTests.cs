/*
 * Checks the utilities' password encryption and the form's import of connection settings from the
 * registry. Encrypt and Decrypt reach the internal Password type by reflection and are also used
 * by the tester tests to store an encrypted registry password.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using ProServicesAssistantUtilities;
using Xunit;

namespace Tests
{
    public class ProServicesAssistantTests
    {
        const string PathsKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\DralaNix\Paths";

        internal static string Encrypt(string plain)
        {
            // Password is not public, so it is looked up by name in Form1's assembly, and its
            // static Encrypt is invoked with a null target.
            Type password = typeof(Form1).Assembly.GetType("ProServicesAssistantUtilities.Password");
            return (string)password.GetMethod("Encrypt").Invoke(null, new object[] { plain });
        }

        internal static string Decrypt(string coded)
        {
            Type password = typeof(Form1).Assembly.GetType("ProServicesAssistantUtilities.Password");
            return (string)password.GetMethod("Decrypt").Invoke(null, new object[] { coded });
        }

        [Fact]
        public void DecryptUndoesEncrypt()
        {
            string coded = Encrypt("Secret 42 pw");
            // Besides the round trip, the coded text must differ from the plain text.
            Assert.NotEqual("Secret 42 pw", coded);
            Assert.Equal("Secret 42 pw", Decrypt(coded));
        }

        [Fact]
        public void LoadFromRegistryFillsBoxesAndLeavesMissingValuesEmpty()
        {
            // All existing values are deleted first, so the empty port box can only come from the
            // missing value, not from an earlier run.
            using (RegistryKey paths = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\DralaNix\Paths"))
            {
                foreach (string name in paths.GetValueNames())
                    paths.DeleteValue(name);
            }
            Registry.SetValue(PathsKey, "SERVER", "dbhost");
            Registry.SetValue(PathsKey, "DATABASENAME", "Crib");
            Registry.SetValue(PathsKey, "LOGIN", "sa");
            Registry.SetValue(PathsKey, "PASSWORD", Encrypt("pass 1"));
            Registry.SetValue(PathsKey, "IPADDRESS", "synchost");

            using (var form = new Form1())
            {
                // Running under Modal records any error message box instead of blocking, and none
                // must appear; the stored password must come back decrypted.
                Modal shown = Modal.Run(() => Reach.Click(form, "_connectionFromRegistry_Click"));

                Assert.Empty(shown.Messages);
                Assert.Equal("dbhost", Reach.Field<TextBox>(form, "_localComputer").Text);
                Assert.Equal("Crib", Reach.Field<TextBox>(form, "_localDb").Text);
                Assert.Equal("sa", Reach.Field<TextBox>(form, "_localUser").Text);
                Assert.Equal("pass 1", Reach.Field<TextBox>(form, "_localPassword").Text);
                Assert.Equal("synchost", Reach.Field<TextBox>(form, "_remoteComputer").Text);
                Assert.Equal("", Reach.Field<TextBox>(form, "_remotePort").Text);
            }
        }
    }
}
