namespace DalveVex
{
    partial class SWtoEnglishForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SWtoEnglishForm));
            this.Panel = new System.Windows.Forms.Panel();
            this.SignPictureBox = new System.Windows.Forms.PictureBox();
            this.CloseButton = new System.Windows.Forms.Button();
            this.englishText = new System.Windows.Forms.TextBox();
            this.Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SignPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // Panel
            // 
            resources.ApplyResources(this.Panel, "Panel");
            this.Panel.Controls.Add(this.SignPictureBox);
            this.Panel.Name = "Panel";
            // 
            // SignPictureBox
            // 
            resources.ApplyResources(this.SignPictureBox, "SignPictureBox");
            this.SignPictureBox.Name = "SignPictureBox";
            this.SignPictureBox.TabStop = false;
            this.SignPictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.SignPictureBox_Paint);
            // 
            // CloseButton
            // 
            resources.ApplyResources(this.CloseButton, "CloseButton");
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // englishText
            // 
            resources.ApplyResources(this.englishText, "englishText");
            this.englishText.Name = "englishText";
            // 
            // SWtoEnglishForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.englishText);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.Panel);
            this.Name = "SWtoEnglishForm";
            this.Load += new System.EventHandler(this.SWtoEnglishForm_Load);
            this.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SignPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel Panel;
        private System.Windows.Forms.PictureBox SignPictureBox;
        private System.Windows.Forms.Button CloseButton;
        private System.Windows.Forms.TextBox englishText;
    }
}
