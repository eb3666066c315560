namespace BeldaRex
{
    partial class Ribbon1 : Microsoft.Office.Tools.Ribbon.OfficeRibbon
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Ribbon1()
        {
            using (new DymoAddinUI.LanguageSelector())
                InitializeComponent();
        }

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Ribbon1));
            this.DymoAddinTab = new Microsoft.Office.Tools.Ribbon.RibbonTab();
            this.LabelWriterAddInTab = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.AddressFixerBtn = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.QuickPrintBtn = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.PrintLabelBtn = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.DymoAddinTab.SuspendLayout();
            this.LabelWriterAddInTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // DymoAddinTab
            // 
            this.DymoAddinTab.Groups.Add(this.LabelWriterAddInTab);
            resources.ApplyResources(this.DymoAddinTab, "DymoAddinTab");
            this.DymoAddinTab.Name = "DymoAddinTab";
            // 
            // LabelWriterAddInTab
            // 
            this.LabelWriterAddInTab.Items.Add(this.AddressFixerBtn);
            this.LabelWriterAddInTab.Items.Add(this.QuickPrintBtn);
            this.LabelWriterAddInTab.Items.Add(this.PrintLabelBtn);
            resources.ApplyResources(this.LabelWriterAddInTab, "LabelWriterAddInTab");
            this.LabelWriterAddInTab.Name = "LabelWriterAddInTab";
            // 
            // AddressFixerBtn
            // 
            this.AddressFixerBtn.Image = Properties.Resources.af16;
            resources.ApplyResources(this.AddressFixerBtn, "AddressFixerBtn");
            this.AddressFixerBtn.Name = "AddressFixerBtn";
            this.AddressFixerBtn.ShowImage = true;
            this.AddressFixerBtn.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.AddressFixerBtn_Click);
            // 
            // QuickPrintBtn
            // 
            this.QuickPrintBtn.Image = Properties.Resources.lw16;
            resources.ApplyResources(this.QuickPrintBtn, "QuickPrintBtn");
            this.QuickPrintBtn.Name = "QuickPrintBtn";
            this.QuickPrintBtn.ShowImage = true;
            this.QuickPrintBtn.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.QuickPrintBtn_Click);
            // 
            // PrintLabelBtn
            // 
            this.PrintLabelBtn.Image = Properties.Resources.lw16;
            resources.ApplyResources(this.PrintLabelBtn, "PrintLabelBtn");
            this.PrintLabelBtn.Name = "PrintLabelBtn";
            this.PrintLabelBtn.ShowImage = true;
            this.PrintLabelBtn.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.PrintLabelBtn_Click);
            // 
            // Ribbon1
            // 
            this.Name = "Ribbon1";
            this.RibbonType = "Microsoft.Word.Document";
            this.Tabs.Add(this.DymoAddinTab);
            this.Load += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonUIEventArgs>(this.Ribbon1_Load);
            this.DymoAddinTab.ResumeLayout(false);
            this.DymoAddinTab.PerformLayout();
            this.LabelWriterAddInTab.ResumeLayout(false);
            this.LabelWriterAddInTab.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonGroup LabelWriterAddInTab;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton AddressFixerBtn;
        public Microsoft.Office.Tools.Ribbon.RibbonTab DymoAddinTab;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton QuickPrintBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton PrintLabelBtn;
    }
}
