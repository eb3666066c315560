/*
 * Looks up a tool-crib station's RFID reader address in an SQL database, then sends the reader one
 * text command over TCP and returns the text of its reply after "OK". The database's connection
 * details come from the local machine registry, with the password passed through Password.Decrypt.
 * The reader calls differ only in the command: LOGIN, READ, or a LIGHT command built from the
 * colour and on/off flags; the Moto and Impinj variants send the same text. Every reader call
 * opens its own registry key, database connection and socket, so nothing is kept between calls.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Data.SqlClient;
using Microsoft.Win32;
using ProServicesAssistantUtilities;

namespace IntelliportDll
{
	/// <summary>
	/// Calls to the RFID reader of a tool-crib station. The reader's host:port is the station's
	/// RFReader.IPAddress; each call sends one command line and reads one reply line
	/// ("OK ..." or "ERR ...").
	/// </summary>
	public class Intelliport
	{
		public string decryptAC(string code)
		{
			return Password.Decrypt(code);
		}

		public void loginMoto(string station)
		{
			Send(station, "LOGIN");
		}

		public void lightMoto(string station, bool on, bool red)
		{
			Send(station, LightCommand(on, red));
		}

		public void lightImpinj(string station, bool on, bool red)
		{
			Send(station, LightCommand(on, red));
		}

		public string readMoto(string station)
		{
			return Send(station, "READ");
		}

		public string readImpinj(string station)
		{
			return Send(station, "READ");
		}

		/// <summary>
		/// Builds the command from the flags, for example on = true and red = false gives "LIGHT
		/// GREEN ON".
		/// </summary>
		private static string LightCommand(bool on, bool red)
		{
			return "LIGHT " + (red ? "RED" : "GREEN") + (on ? " ON" : " OFF");
		}

		private string Send(string station, string command)
		{
			string[] address = ReaderAddress(station).Split(':');
			using (TcpClient client = new TcpClient(address[0], int.Parse(address[1])))
			using (StreamReader reader = new StreamReader(client.GetStream()))
			using (StreamWriter writer = new StreamWriter(client.GetStream()))
			{
				writer.Write(command + "\r\n");
				writer.Flush();
				// A reader that closes the connection without sending a line is reported through
				// the same exception as an "ERR" reply.
				string reply = reader.ReadLine() ?? "ERR no reply";
				if(!reply.StartsWith("OK"))
					throw new InvalidOperationException("Reader at station " + station + ": " + reply);
				// Drops the leading "OK", so "OK 3000E2" returns "3000E2" and a bare "OK" returns
				// an empty string.
				return reply.Substring(2).Trim();
			}
		}

		// The database connection comes from the same registry key the tester form reads.
		private string ReaderAddress(string station)
		{
			RegistryKey rkLocalMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
			// A 32-bit process (IntPtr.Size 4) reads the key at its plain path, and a 64-bit
			// process reads it under Wow6432Node.
			RegistryKey rkPaths = rkLocalMachine.OpenSubKey(IntPtr.Size == 4 ? @"Software\Dralanix\Paths" : @"Software\Wow6432Node\Dralanix\Paths");
			string ConnString = "Data Source=" + rkPaths.GetValue("SERVER") + ";Initial Catalog=" + rkPaths.GetValue("DATABASENAME") + ";Persist Security Info=True;User ID=" + rkPaths.GetValue("LOGIN") + ";Password=" + decryptAC(rkPaths.GetValue("PASSWORD").ToString()) + ";Connect Timeout=90";

			using (SqlConnection connection = new SqlConnection(ConnString))
			{
				SqlCommand command = new SqlCommand("SELECT IPAddress FROM RFReader WHERE Crib = @Crib", connection);
				command.Parameters.AddWithValue("@Crib", station);
				connection.Open();
				return command.ExecuteScalar().ToString();
			}
		}
	}
}
