namespace DalveVex
{
    partial class FormSignList
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.listViewSigns = new System.Windows.Forms.ListView();
            this.columnHeaderID = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderGloss = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderTag = new System.Windows.Forms.ColumnHeader();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listViewSigns
            // 
            this.listViewSigns.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderID,
            this.columnHeaderGloss,
            this.columnHeaderTag});
            this.listViewSigns.FullRowSelect = true;
            this.listViewSigns.HideSelection = false;
            this.listViewSigns.Location = new System.Drawing.Point(12, 12);
            this.listViewSigns.MultiSelect = false;
            this.listViewSigns.Name = "listViewSigns";
            this.listViewSigns.Size = new System.Drawing.Size(360, 300);
            this.listViewSigns.TabIndex = 0;
            this.listViewSigns.View = System.Windows.Forms.View.Details;
            this.listViewSigns.DoubleClick += new System.EventHandler(this.ButtonOK_Click);
            // 
            // columnHeaderID
            // 
            this.columnHeaderID.Text = "ID";
            this.columnHeaderID.Width = 60;
            // 
            // columnHeaderGloss
            // 
            this.columnHeaderGloss.Text = "見出し語";
            this.columnHeaderGloss.Width = 180;
            // 
            // columnHeaderTag
            // 
            this.columnHeaderTag.Text = "タグ";
            this.columnHeaderTag.Width = 100;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(216, 324);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 25);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(297, 324);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 25);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "キャンセル";
            // 
            // FormSignList
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(384, 361);
            this.Controls.Add(this.listViewSigns);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSignList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "辞書の手話一覧";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView listViewSigns;
        private System.Windows.Forms.ColumnHeader columnHeaderID;
        private System.Windows.Forms.ColumnHeader columnHeaderGloss;
        private System.Windows.Forms.ColumnHeader columnHeaderTag;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
