namespace DalveVex
{
    partial class SignFinderTestDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignFinderTestDialog));
            this.okButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.correctSignIDTextBox = new System.Windows.Forms.TextBox();
            this.sampleSignFolderTextBox = new System.Windows.Forms.TextBox();
            this.directoryBrowseButton = new System.Windows.Forms.Button();
            this.signBrowseButton = new System.Windows.Forms.Button();
            this.resultTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.radioButtonSingleSign = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButtonSampleList = new System.Windows.Forms.RadioButton();
            this.sampleListBrowseButton = new System.Windows.Forms.Button();
            this.sampleListFileTextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lowestOrderComboBox = new System.Windows.Forms.ComboBox();
            this.integratingArrowCheckBox = new System.Windows.Forms.CheckBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OkButton_ClickAsync);
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Name = "closeButton";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // correctSignIDTextBox
            // 
            resources.ApplyResources(this.correctSignIDTextBox, "correctSignIDTextBox");
            this.correctSignIDTextBox.Name = "correctSignIDTextBox";
            // 
            // sampleSignFolderTextBox
            // 
            resources.ApplyResources(this.sampleSignFolderTextBox, "sampleSignFolderTextBox");
            this.sampleSignFolderTextBox.Name = "sampleSignFolderTextBox";
            // 
            // directoryBrowseButton
            // 
            resources.ApplyResources(this.directoryBrowseButton, "directoryBrowseButton");
            this.directoryBrowseButton.Name = "directoryBrowseButton";
            this.directoryBrowseButton.UseVisualStyleBackColor = true;
            this.directoryBrowseButton.Click += new System.EventHandler(this.DirectoryBrowseButton_Click);
            // 
            // signBrowseButton
            // 
            resources.ApplyResources(this.signBrowseButton, "signBrowseButton");
            this.signBrowseButton.Name = "signBrowseButton";
            this.signBrowseButton.UseVisualStyleBackColor = true;
            this.signBrowseButton.Click += new System.EventHandler(this.SignBrowseButton_Click);
            // 
            // resultTextBox
            // 
            resources.ApplyResources(this.resultTextBox, "resultTextBox");
            this.resultTextBox.Name = "resultTextBox";
            this.resultTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ResultTextBox_KeyDown);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // radioButtonSingleSign
            // 
            resources.ApplyResources(this.radioButtonSingleSign, "radioButtonSingleSign");
            this.radioButtonSingleSign.Checked = true;
            this.radioButtonSingleSign.Name = "radioButtonSingleSign";
            this.radioButtonSingleSign.TabStop = true;
            this.radioButtonSingleSign.UseVisualStyleBackColor = true;
            this.radioButtonSingleSign.CheckedChanged += new System.EventHandler(this.RadioButtonSingleSign_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButtonSampleList);
            this.groupBox1.Controls.Add(this.radioButtonSingleSign);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // radioButtonSampleList
            // 
            resources.ApplyResources(this.radioButtonSampleList, "radioButtonSampleList");
            this.radioButtonSampleList.Name = "radioButtonSampleList";
            this.radioButtonSampleList.UseVisualStyleBackColor = true;
            this.radioButtonSampleList.CheckedChanged += new System.EventHandler(this.RadioButtonSampleList_CheckedChanged);
            // 
            // sampleListBrowseButton
            // 
            resources.ApplyResources(this.sampleListBrowseButton, "sampleListBrowseButton");
            this.sampleListBrowseButton.Name = "sampleListBrowseButton";
            this.sampleListBrowseButton.UseVisualStyleBackColor = true;
            this.sampleListBrowseButton.Click += new System.EventHandler(this.SampleListBrowseButton_Click);
            // 
            // sampleListFileTextBox
            // 
            resources.ApplyResources(this.sampleListFileTextBox, "sampleListFileTextBox");
            this.sampleListFileTextBox.Name = "sampleListFileTextBox";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // lowestOrderComboBox
            // 
            this.lowestOrderComboBox.FormattingEnabled = true;
            this.lowestOrderComboBox.Items.AddRange(new object[] {
            resources.GetString("lowestOrderComboBox.Items"),
            resources.GetString("lowestOrderComboBox.Items1"),
            resources.GetString("lowestOrderComboBox.Items2")});
            resources.ApplyResources(this.lowestOrderComboBox, "lowestOrderComboBox");
            this.lowestOrderComboBox.Name = "lowestOrderComboBox";
            // 
            // integratingArrowCheckBox
            // 
            resources.ApplyResources(this.integratingArrowCheckBox, "integratingArrowCheckBox");
            this.integratingArrowCheckBox.Checked = true;
            this.integratingArrowCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.integratingArrowCheckBox.Name = "integratingArrowCheckBox";
            this.integratingArrowCheckBox.UseVisualStyleBackColor = true;
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // SignFinderTestDialog
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.integratingArrowCheckBox);
            this.Controls.Add(this.lowestOrderComboBox);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.sampleListBrowseButton);
            this.Controls.Add(this.sampleListFileTextBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.resultTextBox);
            this.Controls.Add(this.signBrowseButton);
            this.Controls.Add(this.directoryBrowseButton);
            this.Controls.Add(this.sampleSignFolderTextBox);
            this.Controls.Add(this.correctSignIDTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.okButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SignFinderTestDialog";
            this.Load += new System.EventHandler(this.SignFinderTestDialog_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox correctSignIDTextBox;
        private System.Windows.Forms.TextBox sampleSignFolderTextBox;
        private System.Windows.Forms.Button directoryBrowseButton;
        private System.Windows.Forms.Button signBrowseButton;
        private System.Windows.Forms.TextBox resultTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton radioButtonSingleSign;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioButtonSampleList;
        private System.Windows.Forms.Button sampleListBrowseButton;
        private System.Windows.Forms.TextBox sampleListFileTextBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox lowestOrderComboBox;
        private System.Windows.Forms.CheckBox integratingArrowCheckBox;
        private System.Windows.Forms.ProgressBar progressBar1;
    }
}
