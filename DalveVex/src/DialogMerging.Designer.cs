namespace DalveVex
{
	partial class DialogMerging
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogMerging));
			this.labelPrompt = new System.Windows.Forms.Label();
			this.pictureBoxDest = new System.Windows.Forms.PictureBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.pictureBoxSrc = new System.Windows.Forms.PictureBox();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonReplace = new System.Windows.Forms.Button();
			this.buttonSkip = new System.Windows.Forms.Button();
			this.buttonAbort = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.buttonAddAll = new System.Windows.Forms.Button();
			this.textBoxDescDest = new System.Windows.Forms.TextBox();
			this.textBoxDescSrc = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxDest)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSrc)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// labelPrompt
			// 
			resources.ApplyResources(this.labelPrompt, "labelPrompt");
			this.labelPrompt.Name = "labelPrompt";
			// 
			// pictureBoxDest
			// 
			resources.ApplyResources(this.pictureBoxDest, "pictureBoxDest");
			this.pictureBoxDest.BackColor = System.Drawing.SystemColors.Window;
			this.pictureBoxDest.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxDest.Name = "pictureBoxDest";
			this.pictureBoxDest.TabStop = false;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// pictureBoxSrc
			// 
			resources.ApplyResources(this.pictureBoxSrc, "pictureBoxSrc");
			this.pictureBoxSrc.BackColor = System.Drawing.SystemColors.Window;
			this.pictureBoxSrc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxSrc.Name = "pictureBoxSrc";
			this.pictureBoxSrc.TabStop = false;
			// 
			// buttonAdd
			// 
			resources.ApplyResources(this.buttonAdd, "buttonAdd");
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.UseVisualStyleBackColor = true;
			this.buttonAdd.Click += new System.EventHandler(this.ButtonAdd_Click);
			// 
			// buttonReplace
			// 
			resources.ApplyResources(this.buttonReplace, "buttonReplace");
			this.buttonReplace.Name = "buttonReplace";
			this.buttonReplace.UseVisualStyleBackColor = true;
			this.buttonReplace.Click += new System.EventHandler(this.ButtonReplace_Click);
			// 
			// buttonSkip
			// 
			resources.ApplyResources(this.buttonSkip, "buttonSkip");
			this.buttonSkip.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonSkip.Name = "buttonSkip";
			this.buttonSkip.UseVisualStyleBackColor = true;
			this.buttonSkip.Click += new System.EventHandler(this.ButtonSkip_Click);
			// 
			// buttonAbort
			// 
			resources.ApplyResources(this.buttonAbort, "buttonAbort");
			this.buttonAbort.Name = "buttonAbort";
			this.buttonAbort.UseVisualStyleBackColor = true;
			this.buttonAbort.Click += new System.EventHandler(this.ButtonAbort_Click);
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Image = global::DalveVex.Properties.Resources.LeftArrow;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// buttonAddAll
			// 
			resources.ApplyResources(this.buttonAddAll, "buttonAddAll");
			this.buttonAddAll.Name = "buttonAddAll";
			this.buttonAddAll.UseVisualStyleBackColor = true;
			this.buttonAddAll.Click += new System.EventHandler(this.ButtonAddAll_Click);
			// 
			// textBoxDescDest
			// 
			resources.ApplyResources(this.textBoxDescDest, "textBoxDescDest");
			this.textBoxDescDest.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxDescDest.Name = "textBoxDescDest";
			// 
			// textBoxDescSrc
			// 
			resources.ApplyResources(this.textBoxDescSrc, "textBoxDescSrc");
			this.textBoxDescSrc.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxDescSrc.Name = "textBoxDescSrc";
			// 
			// DialogMerging
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonSkip;
			this.ControlBox = false;
			this.Controls.Add(this.textBoxDescSrc);
			this.Controls.Add(this.textBoxDescDest);
			this.Controls.Add(this.buttonAddAll);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.buttonAbort);
			this.Controls.Add(this.buttonSkip);
			this.Controls.Add(this.buttonReplace);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.pictureBoxSrc);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.pictureBoxDest);
			this.Controls.Add(this.labelPrompt);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DialogMerging";
			this.Load += new System.EventHandler(this.DialogMerging_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxDest)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSrc)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label labelPrompt;
		private System.Windows.Forms.PictureBox pictureBoxDest;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.PictureBox pictureBoxSrc;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonReplace;
		private System.Windows.Forms.Button buttonSkip;
		private System.Windows.Forms.Button buttonAbort;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button buttonAddAll;
		private System.Windows.Forms.TextBox textBoxDescDest;
		private System.Windows.Forms.TextBox textBoxDescSrc;
	}
}
