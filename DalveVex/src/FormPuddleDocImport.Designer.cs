namespace DalveVex
{
    partial class FormPuddleDocImport
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPuddleDocImport));
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.buttonSortByID = new System.Windows.Forms.Button();
            this.buttonSortByTitle = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Name = "listBox1";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // buttonOpen
            // 
            resources.ApplyResources(this.buttonOpen, "buttonOpen");
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new System.EventHandler(this.ButtonOpen_Click);
            // 
            // buttonSortByID
            // 
            resources.ApplyResources(this.buttonSortByID, "buttonSortByID");
            this.buttonSortByID.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonSortByID.Name = "buttonSortByID";
            this.buttonSortByID.UseVisualStyleBackColor = true;
            this.buttonSortByID.Click += new System.EventHandler(this.ButtonSortByID_Click);
            // 
            // buttonSortByTitle
            // 
            resources.ApplyResources(this.buttonSortByTitle, "buttonSortByTitle");
            this.buttonSortByTitle.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonSortByTitle.Name = "buttonSortByTitle";
            this.buttonSortByTitle.UseVisualStyleBackColor = true;
            this.buttonSortByTitle.Click += new System.EventHandler(this.ButtonSortByTitle_Click);
            // 
            // FormPuddleDocImport
            // 
            this.AcceptButton = this.buttonOpen;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonSortByTitle);
            this.Controls.Add(this.buttonSortByID);
            this.Controls.Add(this.buttonOpen);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.listBox1);
            this.MaximizeBox = false;
            this.Name = "FormPuddleDocImport";
            this.Load += new System.EventHandler(this.FormPuddleDocImport_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.Button buttonSortByID;
        private System.Windows.Forms.Button buttonSortByTitle;
    }
}
