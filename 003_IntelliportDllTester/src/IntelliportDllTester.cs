/*
 * A test form for the Intelliport library. On load it builds a SQL Server connection string from
 * registry values and fills the station list from the RFReader table. Picking a station looks up
 * its MfgModel and checks the matching reader-type radio button. The light and read buttons then
 * call the iport methods for whichever button is checked. The group box holding the radio buttons
 * is disabled, so only a station selection sets the reader type, and the Load handler must run
 * first because it sets ConnString.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using Microsoft.Win32;
using IntelliportDll;


namespace IntelliportDllTester
{
	public class IntelliportDllTester : System.Windows.Forms.Form
	{
		/// <summary>
		/// One library instance is shared by every handler, including the password decoding in the
		/// Load handler.
		/// </summary>
		private Intelliport iport = new Intelliport();
		/// <summary>
		/// Set once in the Load handler and reused by the station-selection query.
		/// </summary>
		private string ConnString;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rbImpinj;
		private System.Windows.Forms.RadioButton rbMoto;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnReadTags;
		private System.Windows.Forms.Button btnGreenLightOn;
		private System.Windows.Forms.TextBox txtTags;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnRedLightOff;
		private System.Windows.Forms.Button btnGreenLightOff;
		private System.Windows.Forms.Button btnRedLightOn;
		private System.Windows.Forms.ComboBox cbxStations;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public IntelliportDllTester()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// From the four light handlers, the second argument means on (true) or off (false), and
		/// the third means red (true) or green (false).
		/// </summary>
		private void btnGreenLightOn_Click(object sender, System.EventArgs e)
		{
			//turn green light on
			if(rbMoto.Checked == true)
			{
				// The Moto path calls loginMoto before each lightMoto call; the Impinj path makes
				// no login call.
				iport.loginMoto(cbxStations.SelectedItem.ToString());
				iport.lightMoto(cbxStations.SelectedItem.ToString(),true,false);
			}
			else if(rbImpinj.Checked == true)
			{
				iport.lightImpinj(cbxStations.SelectedItem.ToString(),true,false);
			}

		}

		private void IntelliportDllTester_Load(object sender, System.EventArgs e)
		{
			//get connection string
			RegistryKey rkPaths;
			// Opens this computer's LocalMachine hive in its default view.
			RegistryKey rkLocalMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Default);

			string registryKey="";
			// A 4-byte IntPtr means a 32-bit process. A 64-bit process reads the same values
			// through the Wow6432Node branch of the default view.
			if(IntPtr.Size == 4)
				registryKey = @"Software\Dralanix\Paths";
			else
				registryKey = @"Software\Wow6432Node\Dralanix\Paths";
		
			rkPaths = rkLocalMachine.OpenSubKey(registryKey);

			// All four values must exist, because GetValue returns null for a missing name and
			// ToString on it throws.
			string acserver= rkPaths.GetValue("SERVER").ToString();
			string acdatabase = rkPaths.GetValue("DATABASENAME").ToString();
			string aclogin=rkPaths.GetValue("LOGIN").ToString();
			string acode = rkPaths.GetValue("PASSWORD").ToString(); 
			// The registry holds the password encoded; only the decoded result goes into the
			// connection string.
			string acpass = iport.decryptAC(acode);
			rkPaths.Close();
			rkLocalMachine.Close();

			ConnString = "Data Source="+ acserver + ";Initial Catalog="+acdatabase+";Persist Security Info=True;User ID="+ aclogin+";Password="+acpass+";Connect Timeout=90";

			
			// Disposing the connection closes it and its reader, also when the query or a read throws.
			using(SqlConnection connection = new SqlConnection(ConnString))
			{
				SqlCommand command = new SqlCommand("SELECT Crib FROM RFReader", connection);
				connection.Open();
				SqlDataReader reader = command.ExecuteReader();

				if(reader.HasRows)
				{
					while(reader.Read())
					{
						// Each row adds one item, and duplicate Crib values appear more than once;
						// column 0 must be a string for GetString.
						cbxStations.Items.Add(reader.GetString(0));
					}
				}
				reader.Close();
				connection.Close();
			}
			

		}

		private void cbxStations_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			//select the reader type
			SqlConnection connection = new SqlConnection(ConnString);
			// The selected station is passed as a parameter rather than joined into the SQL text.
			SqlCommand command = new SqlCommand("SELECT MfgModel FROM RFReader WHERE Crib = @Crib", connection);
			command.Parameters.AddWithValue("@Crib", cbxStations.SelectedItem.ToString());
			connection.Open();

				// ExecuteScalar returns the first column of the first matching row.
				string MfgModel=command.ExecuteScalar().ToString();
				connection.Close();


					

					// Any MfgModel other than "I" or "M" leaves the previous radio button checked,
					// so the buttons keep using the earlier reader type.
					if(MfgModel == "I")
						rbImpinj.Checked = true;
					else if(MfgModel == "M")
						rbMoto.Checked = true;
				
							// Clears tags read from the previously selected station.
							txtTags.Text = "";
		}

		private void btnGreenLightOff_Click(object sender, System.EventArgs e)
		{
			//turn green light off
			if(rbMoto.Checked == true)
			{
				iport.loginMoto(cbxStations.SelectedItem.ToString());
				iport.lightMoto(cbxStations.SelectedItem.ToString(),false,false);
			}
			else if(rbImpinj.Checked == true)
			{
				iport.lightImpinj(cbxStations.SelectedItem.ToString(),false,false);
			}
		}

		private void btnRedLightOn_Click(object sender, System.EventArgs e)
		{
			//Turn red light on
			if(rbMoto.Checked == true)
			{
				iport.loginMoto(cbxStations.SelectedItem.ToString());
				iport.lightMoto(cbxStations.SelectedItem.ToString(),true,true);
			}
			else if(rbImpinj.Checked == true)
			{
				iport.lightImpinj(cbxStations.SelectedItem.ToString(),true,true);
			}
		}

		private void btnRedLightOff_Click(object sender, System.EventArgs e)
		{
			//Turn red light off
			if(rbMoto.Checked == true)
			{
				iport.loginMoto(cbxStations.SelectedItem.ToString());
				iport.lightMoto(cbxStations.SelectedItem.ToString(),false,true);
			}
			else if(rbImpinj.Checked == true)
			{
				iport.lightImpinj(cbxStations.SelectedItem.ToString(),false,true);
			}		
		}

		private void btnReadTags_Click(object sender, System.EventArgs e)
		{
			
			string[] tags;
			if(rbMoto.Checked)
			{
				string Moto = iport.readMoto(cbxStations.SelectedItem.ToString());
				
				// The reader returns one comma-separated string, for example "A1,B2", which
				// appends "A1" and "B2" on separate lines; an empty string appends one blank line.
				tags = Moto.Split(',');
				

				foreach(string tag in tags)
				{
					// Text is appended, not replaced, so repeated reads pile up until a new
					// station selection clears the box.
					txtTags.Text = txtTags.Text+tag+Environment.NewLine;
				}
	
			}
			else if(rbImpinj.Checked)
			{
				string Impinj = iport.readImpinj(cbxStations.SelectedItem.ToString());
				
				tags = Impinj.Split(',');
				

				foreach(string tag in tags)
				{
					txtTags.Text = txtTags.Text+tag+Environment.NewLine;
				}
	
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rbImpinj = new System.Windows.Forms.RadioButton();
			this.rbMoto = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.btnReadTags = new System.Windows.Forms.Button();
			this.btnGreenLightOn = new System.Windows.Forms.Button();
			this.txtTags = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnRedLightOff = new System.Windows.Forms.Button();
			this.btnGreenLightOff = new System.Windows.Forms.Button();
			this.btnRedLightOn = new System.Windows.Forms.Button();
			this.cbxStations = new System.Windows.Forms.ComboBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rbImpinj);
			this.groupBox1.Controls.Add(this.rbMoto);
			this.groupBox1.Enabled = false;
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(102, 74);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "   Reader Type:";
			// 
			// rbImpinj
			// 
			this.rbImpinj.AutoSize = true;
			this.rbImpinj.Location = new System.Drawing.Point(15, 46);
			this.rbImpinj.Name = "rbImpinj";
			this.rbImpinj.Size = new System.Drawing.Size(52, 17);
			this.rbImpinj.TabIndex = 1;
			this.rbImpinj.TabStop = true;
			this.rbImpinj.Text = "Impinj";
			this.rbImpinj.UseVisualStyleBackColor = true;
			// 
			// rbMoto
			// 
			this.rbMoto.AutoSize = true;
			this.rbMoto.Location = new System.Drawing.Point(15, 23);
			this.rbMoto.Name = "rbMoto";
			this.rbMoto.Size = new System.Drawing.Size(66, 17);
			this.rbMoto.TabIndex = 0;
			this.rbMoto.TabStop = true;
			this.rbMoto.Text = "Motorola";
			this.rbMoto.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(20, 101);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(83, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Station Number:";
			// 
			// btnReadTags
			// 
			this.btnReadTags.Location = new System.Drawing.Point(133, 20);
			this.btnReadTags.Name = "btnReadTags";
			this.btnReadTags.Size = new System.Drawing.Size(100, 49);
			this.btnReadTags.TabIndex = 3;
			this.btnReadTags.Text = "Read Tags";
			this.btnReadTags.UseVisualStyleBackColor = true;
			this.btnReadTags.Click += new System.EventHandler(this.btnReadTags_Click);
			// 
			// btnGreenLightOn
			// 
			this.btnGreenLightOn.BackColor = System.Drawing.Color.LightGreen;
			this.btnGreenLightOn.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnGreenLightOn.Location = new System.Drawing.Point(133, 74);
			this.btnGreenLightOn.Name = "btnGreenLightOn";
			this.btnGreenLightOn.Size = new System.Drawing.Size(47, 28);
			this.btnGreenLightOn.TabIndex = 4;
			this.btnGreenLightOn.Text = "On";
			this.btnGreenLightOn.UseVisualStyleBackColor = false;
			this.btnGreenLightOn.Click += new System.EventHandler(this.btnGreenLightOn_Click);
			// 
			// txtTags
			// 
			this.txtTags.Location = new System.Drawing.Point(239, 35);
			this.txtTags.Multiline = true;
			this.txtTags.Name = "txtTags";
			this.txtTags.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtTags.Size = new System.Drawing.Size(411, 100);
			this.txtTags.TabIndex = 5;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(239, 20);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(34, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "Tags:";
			// 
			// btnRedLightOff
			// 
			this.btnRedLightOff.BackColor = System.Drawing.Color.Red;
			this.btnRedLightOff.Location = new System.Drawing.Point(186, 107);
			this.btnRedLightOff.Name = "btnRedLightOff";
			this.btnRedLightOff.Size = new System.Drawing.Size(47, 28);
			this.btnRedLightOff.TabIndex = 7;
			this.btnRedLightOff.Text = "Off";
			this.btnRedLightOff.UseVisualStyleBackColor = false;
			this.btnRedLightOff.Click += new System.EventHandler(this.btnRedLightOff_Click);
			// 
			// btnGreenLightOff
			// 
			this.btnGreenLightOff.BackColor = System.Drawing.Color.LightGreen;
			this.btnGreenLightOff.Location = new System.Drawing.Point(186, 74);
			this.btnGreenLightOff.Name = "btnGreenLightOff";
			this.btnGreenLightOff.Size = new System.Drawing.Size(47, 28);
			this.btnGreenLightOff.TabIndex = 8;
			this.btnGreenLightOff.Text = "Off";
			this.btnGreenLightOff.UseVisualStyleBackColor = false;
			this.btnGreenLightOff.Click += new System.EventHandler(this.btnGreenLightOff_Click);
			// 
			// btnRedLightOn
			// 
			this.btnRedLightOn.BackColor = System.Drawing.Color.Red;
			this.btnRedLightOn.Location = new System.Drawing.Point(133, 107);
			this.btnRedLightOn.Name = "btnRedLightOn";
			this.btnRedLightOn.Size = new System.Drawing.Size(47, 28);
			this.btnRedLightOn.TabIndex = 9;
			this.btnRedLightOn.Text = "On";
			this.btnRedLightOn.UseVisualStyleBackColor = false;
			this.btnRedLightOn.Click += new System.EventHandler(this.btnRedLightOn_Click);
			// 
			// cbxStations
			// 
			this.cbxStations.FormattingEnabled = true;
			this.cbxStations.Location = new System.Drawing.Point(12, 118);
			this.cbxStations.Name = "cbxStations";
			this.cbxStations.Size = new System.Drawing.Size(102, 21);
			this.cbxStations.TabIndex = 10;
			this.cbxStations.Text = "Select...";
			this.cbxStations.SelectionChangeCommitted += new System.EventHandler(this.cbxStations_SelectionChangeCommitted);
			// 
			// IntelliportDllTester
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(662, 153);
			this.Controls.Add(this.cbxStations);
			this.Controls.Add(this.btnRedLightOn);
			this.Controls.Add(this.btnGreenLightOff);
			this.Controls.Add(this.btnRedLightOff);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtTags);
			this.Controls.Add(this.btnGreenLightOn);
			this.Controls.Add(this.btnReadTags);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.groupBox1);
			this.Name = "IntelliportDllTester";
			this.Text = "Intelliport Dll Tester";
			this.Load += new System.EventHandler(this.IntelliportDllTester_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
