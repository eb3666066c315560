namespace ProServicesAssistantUtilities
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this._connectionCheck = new System.Windows.Forms.TabPage();
            this._step3 = new System.Windows.Forms.Label();
            this._step2 = new System.Windows.Forms.Label();
            this._step1 = new System.Windows.Forms.Label();
            this._connectionTest = new System.Windows.Forms.Button();
            this._remoteConnection = new System.Windows.Forms.GroupBox();
            this._remotePortLabel = new System.Windows.Forms.Label();
            this._remotePort = new System.Windows.Forms.TextBox();
            this._remoteDbLabel = new System.Windows.Forms.Label();
            this._remoteDb = new System.Windows.Forms.TextBox();
            this._remotePasswordLabel = new System.Windows.Forms.Label();
            this._remotePassword = new System.Windows.Forms.TextBox();
            this._remoteUserLabel = new System.Windows.Forms.Label();
            this._remoteUser = new System.Windows.Forms.TextBox();
            this._remoteComputerLabel = new System.Windows.Forms.Label();
            this._connectionFromLocal = new System.Windows.Forms.Button();
            this._remoteComputer = new System.Windows.Forms.TextBox();
            this._connectionSetup = new System.Windows.Forms.GroupBox();
            this._localPortLabel = new System.Windows.Forms.Label();
            this._localPort = new System.Windows.Forms.TextBox();
            this._localDbLabel = new System.Windows.Forms.Label();
            this._localDb = new System.Windows.Forms.TextBox();
            this._localPasswordLabel = new System.Windows.Forms.Label();
            this._localPassword = new System.Windows.Forms.TextBox();
            this._localUserLabel = new System.Windows.Forms.Label();
            this._localUser = new System.Windows.Forms.TextBox();
            this._localComputerLabel = new System.Windows.Forms.Label();
            this._connectionFromRegistry = new System.Windows.Forms.Button();
            this._localComputer = new System.Windows.Forms.TextBox();
            this._defaultTests = new System.Windows.Forms.GroupBox();
            this._connectionTest1433 = new System.Windows.Forms.Button();
            this._connectionTest80 = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this._connectionCheck.SuspendLayout();
            this._remoteConnection.SuspendLayout();
            this._connectionSetup.SuspendLayout();
            this._defaultTests.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this._connectionCheck);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(502, 329);
            this.tabControl1.TabIndex = 0;
            // 
            // _connectionCheck
            // 
            this._connectionCheck.Controls.Add(this._defaultTests);
            this._connectionCheck.Controls.Add(this._step3);
            this._connectionCheck.Controls.Add(this._step2);
            this._connectionCheck.Controls.Add(this._step1);
            this._connectionCheck.Controls.Add(this._connectionTest);
            this._connectionCheck.Controls.Add(this._remoteConnection);
            this._connectionCheck.Controls.Add(this._connectionSetup);
            this._connectionCheck.Location = new System.Drawing.Point(4, 22);
            this._connectionCheck.Name = "_connectionCheck";
            this._connectionCheck.Padding = new System.Windows.Forms.Padding(3);
            this._connectionCheck.Size = new System.Drawing.Size(494, 303);
            this._connectionCheck.TabIndex = 0;
            this._connectionCheck.Text = "Sync Connection Test";
            this._connectionCheck.UseVisualStyleBackColor = true;
            // 
            // _step3
            // 
            this._step3.AutoSize = true;
            this._step3.Location = new System.Drawing.Point(397, 10);
            this._step3.Name = "_step3";
            this._step3.Size = new System.Drawing.Size(38, 13);
            this._step3.TabIndex = 6;
            this._step3.Text = "Step 3";
            // 
            // _step2
            // 
            this._step2.AutoSize = true;
            this._step2.Location = new System.Drawing.Point(244, 10);
            this._step2.Name = "_step2";
            this._step2.Size = new System.Drawing.Size(38, 13);
            this._step2.TabIndex = 5;
            this._step2.Text = "Step 2";
            // 
            // _step1
            // 
            this._step1.AutoSize = true;
            this._step1.Location = new System.Drawing.Point(65, 10);
            this._step1.Name = "_step1";
            this._step1.Size = new System.Drawing.Size(38, 13);
            this._step1.TabIndex = 4;
            this._step1.Text = "Step 1";
            // 
            // _connectionTest
            // 
            this._connectionTest.Location = new System.Drawing.Point(380, 46);
            this._connectionTest.Name = "_connectionTest";
            this._connectionTest.Size = new System.Drawing.Size(75, 23);
            this._connectionTest.TabIndex = 3;
            this._connectionTest.Text = "Test Sync";
            this._connectionTest.UseVisualStyleBackColor = true;
            this._connectionTest.Click += new System.EventHandler(this._connectionTest_Click);
            // 
            // _remoteConnection
            // 
            this._remoteConnection.Controls.Add(this._remotePortLabel);
            this._remoteConnection.Controls.Add(this._remotePort);
            this._remoteConnection.Controls.Add(this._remoteDbLabel);
            this._remoteConnection.Controls.Add(this._remoteDb);
            this._remoteConnection.Controls.Add(this._remotePasswordLabel);
            this._remoteConnection.Controls.Add(this._remotePassword);
            this._remoteConnection.Controls.Add(this._remoteUserLabel);
            this._remoteConnection.Controls.Add(this._remoteUser);
            this._remoteConnection.Controls.Add(this._remoteComputerLabel);
            this._remoteConnection.Controls.Add(this._connectionFromLocal);
            this._remoteConnection.Controls.Add(this._remoteComputer);
            this._remoteConnection.Location = new System.Drawing.Point(176, 26);
            this._remoteConnection.Name = "_remoteConnection";
            this._remoteConnection.Size = new System.Drawing.Size(164, 270);
            this._remoteConnection.TabIndex = 2;
            this._remoteConnection.TabStop = false;
            this._remoteConnection.Text = "Sync Connection";
            // 
            // _remotePortLabel
            // 
            this._remotePortLabel.AutoSize = true;
            this._remotePortLabel.Location = new System.Drawing.Point(7, 206);
            this._remotePortLabel.Name = "_remotePortLabel";
            this._remotePortLabel.Size = new System.Drawing.Size(26, 13);
            this._remotePortLabel.TabIndex = 10;
            this._remotePortLabel.Text = "Port";
            // 
            // _remotePort
            // 
            this._remotePort.Location = new System.Drawing.Point(7, 222);
            this._remotePort.Name = "_remotePort";
            this._remotePort.Size = new System.Drawing.Size(147, 20);
            this._remotePort.TabIndex = 9;
            // 
            // _remoteDbLabel
            // 
            this._remoteDbLabel.AutoSize = true;
            this._remoteDbLabel.Location = new System.Drawing.Point(7, 167);
            this._remoteDbLabel.Name = "_remoteDbLabel";
            this._remoteDbLabel.Size = new System.Drawing.Size(53, 13);
            this._remoteDbLabel.TabIndex = 8;
            this._remoteDbLabel.Text = "Database";
            // 
            // _remoteDb
            // 
            this._remoteDb.Location = new System.Drawing.Point(7, 183);
            this._remoteDb.Name = "_remoteDb";
            this._remoteDb.Size = new System.Drawing.Size(147, 20);
            this._remoteDb.TabIndex = 7;
            // 
            // _remotePasswordLabel
            // 
            this._remotePasswordLabel.AutoSize = true;
            this._remotePasswordLabel.Location = new System.Drawing.Point(7, 128);
            this._remotePasswordLabel.Name = "_remotePasswordLabel";
            this._remotePasswordLabel.Size = new System.Drawing.Size(53, 13);
            this._remotePasswordLabel.TabIndex = 6;
            this._remotePasswordLabel.Text = "Password";
            // 
            // _remotePassword
            // 
            this._remotePassword.Location = new System.Drawing.Point(7, 144);
            this._remotePassword.Name = "_remotePassword";
            this._remotePassword.Size = new System.Drawing.Size(147, 20);
            this._remotePassword.TabIndex = 5;
            // 
            // _remoteUserLabel
            // 
            this._remoteUserLabel.AutoSize = true;
            this._remoteUserLabel.Location = new System.Drawing.Point(7, 89);
            this._remoteUserLabel.Name = "_remoteUserLabel";
            this._remoteUserLabel.Size = new System.Drawing.Size(29, 13);
            this._remoteUserLabel.TabIndex = 4;
            this._remoteUserLabel.Text = "User";
            // 
            // _remoteUser
            // 
            this._remoteUser.Location = new System.Drawing.Point(7, 105);
            this._remoteUser.Name = "_remoteUser";
            this._remoteUser.Size = new System.Drawing.Size(147, 20);
            this._remoteUser.TabIndex = 3;
            // 
            // _remoteComputerLabel
            // 
            this._remoteComputerLabel.AutoSize = true;
            this._remoteComputerLabel.Location = new System.Drawing.Point(7, 50);
            this._remoteComputerLabel.Name = "_remoteComputerLabel";
            this._remoteComputerLabel.Size = new System.Drawing.Size(52, 13);
            this._remoteComputerLabel.TabIndex = 2;
            this._remoteComputerLabel.Text = "Computer";
            // 
            // _connectionFromLocal
            // 
            this._connectionFromLocal.Location = new System.Drawing.Point(7, 20);
            this._connectionFromLocal.Name = "_connectionFromLocal";
            this._connectionFromLocal.Size = new System.Drawing.Size(147, 23);
            this._connectionFromLocal.TabIndex = 1;
            this._connectionFromLocal.Text = "Load From Local";
            this._connectionFromLocal.UseVisualStyleBackColor = true;
            this._connectionFromLocal.Click += new System.EventHandler(this._connectionFromLocal_Click);
            // 
            // _remoteComputer
            // 
            this._remoteComputer.Location = new System.Drawing.Point(7, 66);
            this._remoteComputer.Name = "_remoteComputer";
            this._remoteComputer.Size = new System.Drawing.Size(147, 20);
            this._remoteComputer.TabIndex = 0;
            // 
            // _connectionSetup
            // 
            this._connectionSetup.Controls.Add(this._localPortLabel);
            this._connectionSetup.Controls.Add(this._localPort);
            this._connectionSetup.Controls.Add(this._localDbLabel);
            this._connectionSetup.Controls.Add(this._localDb);
            this._connectionSetup.Controls.Add(this._localPasswordLabel);
            this._connectionSetup.Controls.Add(this._localPassword);
            this._connectionSetup.Controls.Add(this._localUserLabel);
            this._connectionSetup.Controls.Add(this._localUser);
            this._connectionSetup.Controls.Add(this._localComputerLabel);
            this._connectionSetup.Controls.Add(this._connectionFromRegistry);
            this._connectionSetup.Controls.Add(this._localComputer);
            this._connectionSetup.ForeColor = System.Drawing.SystemColors.ControlText;
            this._connectionSetup.Location = new System.Drawing.Point(6, 26);
            this._connectionSetup.Name = "_connectionSetup";
            this._connectionSetup.Size = new System.Drawing.Size(164, 270);
            this._connectionSetup.TabIndex = 1;
            this._connectionSetup.TabStop = false;
            this._connectionSetup.Text = "Local Connection";
            // 
            // _localPortLabel
            // 
            this._localPortLabel.AutoSize = true;
            this._localPortLabel.Location = new System.Drawing.Point(7, 206);
            this._localPortLabel.Name = "_localPortLabel";
            this._localPortLabel.Size = new System.Drawing.Size(26, 13);
            this._localPortLabel.TabIndex = 10;
            this._localPortLabel.Text = "Port";
            // 
            // _localPort
            // 
            this._localPort.Location = new System.Drawing.Point(7, 222);
            this._localPort.Name = "_localPort";
            this._localPort.Size = new System.Drawing.Size(147, 20);
            this._localPort.TabIndex = 9;
            // 
            // _localDbLabel
            // 
            this._localDbLabel.AutoSize = true;
            this._localDbLabel.Location = new System.Drawing.Point(7, 167);
            this._localDbLabel.Name = "_localDbLabel";
            this._localDbLabel.Size = new System.Drawing.Size(53, 13);
            this._localDbLabel.TabIndex = 8;
            this._localDbLabel.Text = "Database";
            // 
            // _localDb
            // 
            this._localDb.Location = new System.Drawing.Point(7, 183);
            this._localDb.Name = "_localDb";
            this._localDb.Size = new System.Drawing.Size(147, 20);
            this._localDb.TabIndex = 7;
            // 
            // _localPasswordLabel
            // 
            this._localPasswordLabel.AutoSize = true;
            this._localPasswordLabel.Location = new System.Drawing.Point(7, 128);
            this._localPasswordLabel.Name = "_localPasswordLabel";
            this._localPasswordLabel.Size = new System.Drawing.Size(53, 13);
            this._localPasswordLabel.TabIndex = 6;
            this._localPasswordLabel.Text = "Password";
            // 
            // _localPassword
            // 
            this._localPassword.Location = new System.Drawing.Point(7, 144);
            this._localPassword.Name = "_localPassword";
            this._localPassword.Size = new System.Drawing.Size(147, 20);
            this._localPassword.TabIndex = 5;
            // 
            // _localUserLabel
            // 
            this._localUserLabel.AutoSize = true;
            this._localUserLabel.Location = new System.Drawing.Point(7, 89);
            this._localUserLabel.Name = "_localUserLabel";
            this._localUserLabel.Size = new System.Drawing.Size(29, 13);
            this._localUserLabel.TabIndex = 4;
            this._localUserLabel.Text = "User";
            // 
            // _localUser
            // 
            this._localUser.Location = new System.Drawing.Point(7, 105);
            this._localUser.Name = "_localUser";
            this._localUser.Size = new System.Drawing.Size(147, 20);
            this._localUser.TabIndex = 3;
            // 
            // _localComputerLabel
            // 
            this._localComputerLabel.AutoSize = true;
            this._localComputerLabel.Location = new System.Drawing.Point(7, 50);
            this._localComputerLabel.Name = "_localComputerLabel";
            this._localComputerLabel.Size = new System.Drawing.Size(52, 13);
            this._localComputerLabel.TabIndex = 2;
            this._localComputerLabel.Text = "Computer";
            // 
            // _connectionFromRegistry
            // 
            this._connectionFromRegistry.Location = new System.Drawing.Point(7, 20);
            this._connectionFromRegistry.Name = "_connectionFromRegistry";
            this._connectionFromRegistry.Size = new System.Drawing.Size(147, 23);
            this._connectionFromRegistry.TabIndex = 1;
            this._connectionFromRegistry.Text = "Load From Registry";
            this._connectionFromRegistry.UseVisualStyleBackColor = true;
            this._connectionFromRegistry.Click += new System.EventHandler(this._connectionFromRegistry_Click);
            // 
            // _localComputer
            // 
            this._localComputer.Location = new System.Drawing.Point(7, 66);
            this._localComputer.Name = "_localComputer";
            this._localComputer.Size = new System.Drawing.Size(147, 20);
            this._localComputer.TabIndex = 0;
            // 
            // _defaultTests
            // 
            this._defaultTests.Controls.Add(this._connectionTest80);
            this._defaultTests.Controls.Add(this._connectionTest1433);
            this._defaultTests.Location = new System.Drawing.Point(347, 154);
            this._defaultTests.Name = "_defaultTests";
            this._defaultTests.Size = new System.Drawing.Size(144, 142);
            this._defaultTests.TabIndex = 7;
            this._defaultTests.TabStop = false;
            this._defaultTests.Text = "Defaut Credentials";
            // 
            // _connectionTest1433
            // 
            this._connectionTest1433.Location = new System.Drawing.Point(20, 39);
            this._connectionTest1433.Name = "_connectionTest1433";
            this._connectionTest1433.Size = new System.Drawing.Size(104, 23);
            this._connectionTest1433.TabIndex = 0;
            this._connectionTest1433.Text = "Test Port 1433";
            this._connectionTest1433.UseVisualStyleBackColor = true;
            this._connectionTest1433.Click += new System.EventHandler(this._connectionTest1433_Click);
            // 
            // _connectionTest80
            // 
            this._connectionTest80.Location = new System.Drawing.Point(20, 92);
            this._connectionTest80.Name = "_connectionTest80";
            this._connectionTest80.Size = new System.Drawing.Size(104, 23);
            this._connectionTest80.TabIndex = 1;
            this._connectionTest80.Text = "Test Port 80";
            this._connectionTest80.UseVisualStyleBackColor = true;
            this._connectionTest80.Click += new System.EventHandler(this._connectionTest80_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(502, 330);
            this.Controls.Add(this.tabControl1);
            this.Name = "Form1";
            this.Text = "DralaNix Pro Services Assistant";
            this.tabControl1.ResumeLayout(false);
            this._connectionCheck.ResumeLayout(false);
            this._connectionCheck.PerformLayout();
            this._remoteConnection.ResumeLayout(false);
            this._remoteConnection.PerformLayout();
            this._connectionSetup.ResumeLayout(false);
            this._connectionSetup.PerformLayout();
            this._defaultTests.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage _connectionCheck;
        private System.Windows.Forms.GroupBox _remoteConnection;
        private System.Windows.Forms.Label _remotePortLabel;
        private System.Windows.Forms.TextBox _remotePort;
        private System.Windows.Forms.Label _remoteDbLabel;
        private System.Windows.Forms.TextBox _remoteDb;
        private System.Windows.Forms.Label _remotePasswordLabel;
        private System.Windows.Forms.TextBox _remotePassword;
        private System.Windows.Forms.Label _remoteUserLabel;
        private System.Windows.Forms.TextBox _remoteUser;
        private System.Windows.Forms.Label _remoteComputerLabel;
        private System.Windows.Forms.Button _connectionFromLocal;
        private System.Windows.Forms.TextBox _remoteComputer;
        private System.Windows.Forms.GroupBox _connectionSetup;
        private System.Windows.Forms.Label _localPortLabel;
        private System.Windows.Forms.TextBox _localPort;
        private System.Windows.Forms.Label _localDbLabel;
        private System.Windows.Forms.TextBox _localDb;
        private System.Windows.Forms.Label _localPasswordLabel;
        private System.Windows.Forms.TextBox _localPassword;
        private System.Windows.Forms.Label _localUserLabel;
        private System.Windows.Forms.TextBox _localUser;
        private System.Windows.Forms.Label _localComputerLabel;
        private System.Windows.Forms.Button _connectionFromRegistry;
        private System.Windows.Forms.TextBox _localComputer;
        private System.Windows.Forms.Label _step3;
        private System.Windows.Forms.Label _step2;
        private System.Windows.Forms.Label _step1;
        private System.Windows.Forms.Button _connectionTest;
        private System.Windows.Forms.GroupBox _defaultTests;
        private System.Windows.Forms.Button _connectionTest80;
        private System.Windows.Forms.Button _connectionTest1433;
    }
}
