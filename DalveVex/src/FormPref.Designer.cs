namespace DalveVex
{
    partial class FormPref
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPref));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxMinSignsSep = new System.Windows.Forms.ComboBox();
            this.comboBoxLineSep = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxSignBoxWidth = new System.Windows.Forms.TextBox();
            this.textBoxSignBoxHeight = new System.Windows.Forms.TextBox();
            this.checkBoxShowHandColor = new System.Windows.Forms.CheckBox();
            this.checkBoxShowGloss = new System.Windows.Forms.CheckBox();
            this.checkBoxCentering = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBoxPrtBorder = new System.Windows.Forms.CheckBox();
            this.buttonPrtGlossColor = new System.Windows.Forms.Button();
            this.checkBoxPrtGloss = new System.Windows.Forms.CheckBox();
            this.comboBoxPrtSignSep = new System.Windows.Forms.ComboBox();
            this.comboBoxPrtLineSep = new System.Windows.Forms.ComboBox();
            this.checkBoxPrtVerticalRule = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonDefault = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.textBoxDBPath = new System.Windows.Forms.TextBox();
            this.buttonDBref = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.checkBoxShowSignFrame = new System.Windows.Forms.CheckBox();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.buttonGlossColor = new System.Windows.Forms.Button();
            this.checkBoxShowComment = new System.Windows.Forms.CheckBox();
            this.fontDialog1 = new System.Windows.Forms.FontDialog();
            this.buttonCommentFont = new System.Windows.Forms.Button();
            this.radioButtonComBottom = new System.Windows.Forms.RadioButton();
            this.radioButtonComRight = new System.Windows.Forms.RadioButton();
            this.label8 = new System.Windows.Forms.Label();
            this.checkBoxShowBorder = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioButtonHorizontal = new System.Windows.Forms.RadioButton();
            this.radioButtonVertical = new System.Windows.Forms.RadioButton();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageView = new System.Windows.Forms.TabPage();
            this.tabPagePrint = new System.Windows.Forms.TabPage();
            this.tabPageDic = new System.Windows.Forms.TabPage();
            this.buttonDB2Ref = new System.Windows.Forms.Button();
            this.textBoxDB2Path = new System.Windows.Forms.TextBox();
            this.secondaryDicRadioButton = new System.Windows.Forms.RadioButton();
            this.primaryDicRadioButton = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBoxShowSignPictures = new System.Windows.Forms.CheckBox();
            this.buttonSignPicRef = new System.Windows.Forms.Button();
            this.textBoxSignPicPath = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageView.SuspendLayout();
            this.tabPagePrint.SuspendLayout();
            this.tabPageDic.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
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
            // comboBoxMinSignsSep
            // 
            resources.ApplyResources(this.comboBoxMinSignsSep, "comboBoxMinSignsSep");
            this.comboBoxMinSignsSep.FormattingEnabled = true;
            this.comboBoxMinSignsSep.Items.AddRange(new object[] {
            resources.GetString("comboBoxMinSignsSep.Items"),
            resources.GetString("comboBoxMinSignsSep.Items1"),
            resources.GetString("comboBoxMinSignsSep.Items2"),
            resources.GetString("comboBoxMinSignsSep.Items3")});
            this.comboBoxMinSignsSep.Name = "comboBoxMinSignsSep";
            // 
            // comboBoxLineSep
            // 
            resources.ApplyResources(this.comboBoxLineSep, "comboBoxLineSep");
            this.comboBoxLineSep.FormattingEnabled = true;
            this.comboBoxLineSep.Items.AddRange(new object[] {
            resources.GetString("comboBoxLineSep.Items"),
            resources.GetString("comboBoxLineSep.Items1"),
            resources.GetString("comboBoxLineSep.Items2"),
            resources.GetString("comboBoxLineSep.Items3"),
            resources.GetString("comboBoxLineSep.Items4"),
            resources.GetString("comboBoxLineSep.Items5"),
            resources.GetString("comboBoxLineSep.Items6"),
            resources.GetString("comboBoxLineSep.Items7"),
            resources.GetString("comboBoxLineSep.Items8")});
            this.comboBoxLineSep.Name = "comboBoxLineSep";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // textBoxSignBoxWidth
            // 
            resources.ApplyResources(this.textBoxSignBoxWidth, "textBoxSignBoxWidth");
            this.textBoxSignBoxWidth.Name = "textBoxSignBoxWidth";
            // 
            // textBoxSignBoxHeight
            // 
            resources.ApplyResources(this.textBoxSignBoxHeight, "textBoxSignBoxHeight");
            this.textBoxSignBoxHeight.Name = "textBoxSignBoxHeight";
            // 
            // checkBoxShowHandColor
            // 
            resources.ApplyResources(this.checkBoxShowHandColor, "checkBoxShowHandColor");
            this.checkBoxShowHandColor.Name = "checkBoxShowHandColor";
            this.checkBoxShowHandColor.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowGloss
            // 
            resources.ApplyResources(this.checkBoxShowGloss, "checkBoxShowGloss");
            this.checkBoxShowGloss.Name = "checkBoxShowGloss";
            this.checkBoxShowGloss.UseVisualStyleBackColor = true;
            // 
            // checkBoxCentering
            // 
            resources.ApplyResources(this.checkBoxCentering, "checkBoxCentering");
            this.checkBoxCentering.Name = "checkBoxCentering";
            this.checkBoxCentering.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.checkBoxPrtBorder);
            this.groupBox1.Controls.Add(this.buttonPrtGlossColor);
            this.groupBox1.Controls.Add(this.checkBoxPrtGloss);
            this.groupBox1.Controls.Add(this.comboBoxPrtSignSep);
            this.groupBox1.Controls.Add(this.comboBoxPrtLineSep);
            this.groupBox1.Controls.Add(this.checkBoxPrtVerticalRule);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // checkBoxPrtBorder
            // 
            resources.ApplyResources(this.checkBoxPrtBorder, "checkBoxPrtBorder");
            this.checkBoxPrtBorder.Name = "checkBoxPrtBorder";
            this.checkBoxPrtBorder.UseVisualStyleBackColor = true;
            // 
            // buttonPrtGlossColor
            // 
            resources.ApplyResources(this.buttonPrtGlossColor, "buttonPrtGlossColor");
            this.buttonPrtGlossColor.ForeColor = System.Drawing.Color.Gray;
            this.buttonPrtGlossColor.Name = "buttonPrtGlossColor";
            this.buttonPrtGlossColor.UseVisualStyleBackColor = true;
            this.buttonPrtGlossColor.Click += new System.EventHandler(this.ButtonPrtGlossColor_Click);
            // 
            // checkBoxPrtGloss
            // 
            resources.ApplyResources(this.checkBoxPrtGloss, "checkBoxPrtGloss");
            this.checkBoxPrtGloss.Checked = true;
            this.checkBoxPrtGloss.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxPrtGloss.Name = "checkBoxPrtGloss";
            this.checkBoxPrtGloss.UseVisualStyleBackColor = true;
            // 
            // comboBoxPrtSignSep
            // 
            resources.ApplyResources(this.comboBoxPrtSignSep, "comboBoxPrtSignSep");
            this.comboBoxPrtSignSep.FormattingEnabled = true;
            this.comboBoxPrtSignSep.Items.AddRange(new object[] {
            resources.GetString("comboBoxPrtSignSep.Items"),
            resources.GetString("comboBoxPrtSignSep.Items1"),
            resources.GetString("comboBoxPrtSignSep.Items2"),
            resources.GetString("comboBoxPrtSignSep.Items3"),
            resources.GetString("comboBoxPrtSignSep.Items4"),
            resources.GetString("comboBoxPrtSignSep.Items5"),
            resources.GetString("comboBoxPrtSignSep.Items6"),
            resources.GetString("comboBoxPrtSignSep.Items7"),
            resources.GetString("comboBoxPrtSignSep.Items8"),
            resources.GetString("comboBoxPrtSignSep.Items9"),
            resources.GetString("comboBoxPrtSignSep.Items10"),
            resources.GetString("comboBoxPrtSignSep.Items11"),
            resources.GetString("comboBoxPrtSignSep.Items12"),
            resources.GetString("comboBoxPrtSignSep.Items13"),
            resources.GetString("comboBoxPrtSignSep.Items14"),
            resources.GetString("comboBoxPrtSignSep.Items15"),
            resources.GetString("comboBoxPrtSignSep.Items16"),
            resources.GetString("comboBoxPrtSignSep.Items17"),
            resources.GetString("comboBoxPrtSignSep.Items18"),
            resources.GetString("comboBoxPrtSignSep.Items19")});
            this.comboBoxPrtSignSep.Name = "comboBoxPrtSignSep";
            // 
            // comboBoxPrtLineSep
            // 
            resources.ApplyResources(this.comboBoxPrtLineSep, "comboBoxPrtLineSep");
            this.comboBoxPrtLineSep.FormattingEnabled = true;
            this.comboBoxPrtLineSep.Items.AddRange(new object[] {
            resources.GetString("comboBoxPrtLineSep.Items"),
            resources.GetString("comboBoxPrtLineSep.Items1"),
            resources.GetString("comboBoxPrtLineSep.Items2"),
            resources.GetString("comboBoxPrtLineSep.Items3"),
            resources.GetString("comboBoxPrtLineSep.Items4"),
            resources.GetString("comboBoxPrtLineSep.Items5"),
            resources.GetString("comboBoxPrtLineSep.Items6"),
            resources.GetString("comboBoxPrtLineSep.Items7"),
            resources.GetString("comboBoxPrtLineSep.Items8"),
            resources.GetString("comboBoxPrtLineSep.Items9"),
            resources.GetString("comboBoxPrtLineSep.Items10"),
            resources.GetString("comboBoxPrtLineSep.Items11"),
            resources.GetString("comboBoxPrtLineSep.Items12"),
            resources.GetString("comboBoxPrtLineSep.Items13")});
            this.comboBoxPrtLineSep.Name = "comboBoxPrtLineSep";
            // 
            // checkBoxPrtVerticalRule
            // 
            resources.ApplyResources(this.checkBoxPrtVerticalRule, "checkBoxPrtVerticalRule");
            this.checkBoxPrtVerticalRule.Checked = true;
            this.checkBoxPrtVerticalRule.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxPrtVerticalRule.Name = "checkBoxPrtVerticalRule";
            this.checkBoxPrtVerticalRule.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // buttonDefault
            // 
            resources.ApplyResources(this.buttonDefault, "buttonDefault");
            this.buttonDefault.Name = "buttonDefault";
            this.buttonDefault.UseVisualStyleBackColor = true;
            this.buttonDefault.Click += new System.EventHandler(this.ButtonDefault_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // textBoxDBPath
            // 
            resources.ApplyResources(this.textBoxDBPath, "textBoxDBPath");
            this.textBoxDBPath.Name = "textBoxDBPath";
            // 
            // buttonDBref
            // 
            resources.ApplyResources(this.buttonDBref, "buttonDBref");
            this.buttonDBref.Name = "buttonDBref";
            this.buttonDBref.UseVisualStyleBackColor = true;
            this.buttonDBref.Click += new System.EventHandler(this.ButtonDBref_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            // 
            // checkBoxShowSignFrame
            // 
            resources.ApplyResources(this.checkBoxShowSignFrame, "checkBoxShowSignFrame");
            this.checkBoxShowSignFrame.Name = "checkBoxShowSignFrame";
            this.checkBoxShowSignFrame.UseVisualStyleBackColor = true;
            // 
            // buttonGlossColor
            // 
            resources.ApplyResources(this.buttonGlossColor, "buttonGlossColor");
            this.buttonGlossColor.ForeColor = System.Drawing.Color.Gray;
            this.buttonGlossColor.Name = "buttonGlossColor";
            this.buttonGlossColor.UseVisualStyleBackColor = true;
            this.buttonGlossColor.Click += new System.EventHandler(this.ButtonGlossColor_Click);
            // 
            // checkBoxShowComment
            // 
            resources.ApplyResources(this.checkBoxShowComment, "checkBoxShowComment");
            this.checkBoxShowComment.Name = "checkBoxShowComment";
            this.checkBoxShowComment.UseVisualStyleBackColor = true;
            // 
            // buttonCommentFont
            // 
            resources.ApplyResources(this.buttonCommentFont, "buttonCommentFont");
            this.buttonCommentFont.Name = "buttonCommentFont";
            this.buttonCommentFont.UseVisualStyleBackColor = true;
            this.buttonCommentFont.Click += new System.EventHandler(this.ButtonCommentFont_Click);
            // 
            // radioButtonComBottom
            // 
            resources.ApplyResources(this.radioButtonComBottom, "radioButtonComBottom");
            this.radioButtonComBottom.Name = "radioButtonComBottom";
            this.radioButtonComBottom.TabStop = true;
            this.radioButtonComBottom.UseVisualStyleBackColor = true;
            // 
            // radioButtonComRight
            // 
            resources.ApplyResources(this.radioButtonComRight, "radioButtonComRight");
            this.radioButtonComRight.Checked = true;
            this.radioButtonComRight.Name = "radioButtonComRight";
            this.radioButtonComRight.TabStop = true;
            this.radioButtonComRight.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // checkBoxShowBorder
            // 
            resources.ApplyResources(this.checkBoxShowBorder, "checkBoxShowBorder");
            this.checkBoxShowBorder.Name = "checkBoxShowBorder";
            this.checkBoxShowBorder.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.radioButtonHorizontal);
            this.panel1.Controls.Add(this.radioButtonVertical);
            this.panel1.Name = "panel1";
            // 
            // radioButtonHorizontal
            // 
            resources.ApplyResources(this.radioButtonHorizontal, "radioButtonHorizontal");
            this.radioButtonHorizontal.Name = "radioButtonHorizontal";
            this.radioButtonHorizontal.UseVisualStyleBackColor = true;
            // 
            // radioButtonVertical
            // 
            resources.ApplyResources(this.radioButtonVertical, "radioButtonVertical");
            this.radioButtonVertical.Checked = true;
            this.radioButtonVertical.Name = "radioButtonVertical";
            this.radioButtonVertical.TabStop = true;
            this.radioButtonVertical.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPageView);
            this.tabControl1.Controls.Add(this.tabPagePrint);
            this.tabControl1.Controls.Add(this.tabPageDic);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPageView
            // 
            resources.ApplyResources(this.tabPageView, "tabPageView");
            this.tabPageView.Controls.Add(this.label9);
            this.tabPageView.Controls.Add(this.panel1);
            this.tabPageView.Controls.Add(this.label1);
            this.tabPageView.Controls.Add(this.label2);
            this.tabPageView.Controls.Add(this.checkBoxShowBorder);
            this.tabPageView.Controls.Add(this.comboBoxMinSignsSep);
            this.tabPageView.Controls.Add(this.radioButtonComBottom);
            this.tabPageView.Controls.Add(this.comboBoxLineSep);
            this.tabPageView.Controls.Add(this.radioButtonComRight);
            this.tabPageView.Controls.Add(this.label3);
            this.tabPageView.Controls.Add(this.label8);
            this.tabPageView.Controls.Add(this.label4);
            this.tabPageView.Controls.Add(this.buttonCommentFont);
            this.tabPageView.Controls.Add(this.textBoxSignBoxWidth);
            this.tabPageView.Controls.Add(this.checkBoxShowComment);
            this.tabPageView.Controls.Add(this.textBoxSignBoxHeight);
            this.tabPageView.Controls.Add(this.buttonGlossColor);
            this.tabPageView.Controls.Add(this.checkBoxShowHandColor);
            this.tabPageView.Controls.Add(this.checkBoxShowSignFrame);
            this.tabPageView.Controls.Add(this.checkBoxShowGloss);
            this.tabPageView.Controls.Add(this.checkBoxCentering);
            this.tabPageView.Name = "tabPageView";
            this.tabPageView.UseVisualStyleBackColor = true;
            // 
            // tabPagePrint
            // 
            resources.ApplyResources(this.tabPagePrint, "tabPagePrint");
            this.tabPagePrint.Controls.Add(this.groupBox1);
            this.tabPagePrint.Name = "tabPagePrint";
            this.tabPagePrint.UseVisualStyleBackColor = true;
            // 
            // tabPageDic
            // 
            resources.ApplyResources(this.tabPageDic, "tabPageDic");
            this.tabPageDic.Controls.Add(this.buttonDB2Ref);
            this.tabPageDic.Controls.Add(this.textBoxDB2Path);
            this.tabPageDic.Controls.Add(this.secondaryDicRadioButton);
            this.tabPageDic.Controls.Add(this.primaryDicRadioButton);
            this.tabPageDic.Controls.Add(this.groupBox2);
            this.tabPageDic.Controls.Add(this.label10);
            this.tabPageDic.Controls.Add(this.buttonDBref);
            this.tabPageDic.Controls.Add(this.textBoxDBPath);
            this.tabPageDic.Name = "tabPageDic";
            this.tabPageDic.UseVisualStyleBackColor = true;
            // 
            // buttonDB2Ref
            // 
            resources.ApplyResources(this.buttonDB2Ref, "buttonDB2Ref");
            this.buttonDB2Ref.Name = "buttonDB2Ref";
            this.buttonDB2Ref.UseVisualStyleBackColor = true;
            this.buttonDB2Ref.Click += new System.EventHandler(this.ButtonDB2Ref_Click);
            // 
            // textBoxDB2Path
            // 
            resources.ApplyResources(this.textBoxDB2Path, "textBoxDB2Path");
            this.textBoxDB2Path.Name = "textBoxDB2Path";
            // 
            // secondaryDicRadioButton
            // 
            resources.ApplyResources(this.secondaryDicRadioButton, "secondaryDicRadioButton");
            this.secondaryDicRadioButton.Name = "secondaryDicRadioButton";
            this.secondaryDicRadioButton.UseVisualStyleBackColor = true;
            // 
            // primaryDicRadioButton
            // 
            resources.ApplyResources(this.primaryDicRadioButton, "primaryDicRadioButton");
            this.primaryDicRadioButton.Checked = true;
            this.primaryDicRadioButton.Name = "primaryDicRadioButton";
            this.primaryDicRadioButton.TabStop = true;
            this.primaryDicRadioButton.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.checkBoxShowSignPictures);
            this.groupBox2.Controls.Add(this.buttonSignPicRef);
            this.groupBox2.Controls.Add(this.textBoxSignPicPath);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // checkBoxShowSignPictures
            // 
            resources.ApplyResources(this.checkBoxShowSignPictures, "checkBoxShowSignPictures");
            this.checkBoxShowSignPictures.Name = "checkBoxShowSignPictures";
            this.checkBoxShowSignPictures.UseVisualStyleBackColor = true;
            // 
            // buttonSignPicRef
            // 
            resources.ApplyResources(this.buttonSignPicRef, "buttonSignPicRef");
            this.buttonSignPicRef.Name = "buttonSignPicRef";
            this.buttonSignPicRef.UseVisualStyleBackColor = true;
            this.buttonSignPicRef.Click += new System.EventHandler(this.ButtonSignPicRef_Click);
            // 
            // textBoxSignPicPath
            // 
            resources.ApplyResources(this.textBoxSignPicPath, "textBoxSignPicPath");
            this.textBoxSignPicPath.Name = "textBoxSignPicPath";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // FormPref
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonDefault);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FormPref";
            this.Load += new System.EventHandler(this.FormPref_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPageView.ResumeLayout(false);
            this.tabPageView.PerformLayout();
            this.tabPagePrint.ResumeLayout(false);
            this.tabPageDic.ResumeLayout(false);
            this.tabPageDic.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxMinSignsSep;
        private System.Windows.Forms.ComboBox comboBoxLineSep;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxSignBoxWidth;
        private System.Windows.Forms.TextBox textBoxSignBoxHeight;
        private System.Windows.Forms.CheckBox checkBoxShowHandColor;
        private System.Windows.Forms.CheckBox checkBoxShowGloss;
        private System.Windows.Forms.CheckBox checkBoxCentering;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox comboBoxPrtSignSep;
        private System.Windows.Forms.ComboBox comboBoxPrtLineSep;
        private System.Windows.Forms.CheckBox checkBoxPrtVerticalRule;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonDefault;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TextBox textBoxDBPath;
        private System.Windows.Forms.Button buttonDBref;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.CheckBox checkBoxShowSignFrame;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Button buttonGlossColor;
        private System.Windows.Forms.CheckBox checkBoxPrtGloss;
        private System.Windows.Forms.Button buttonPrtGlossColor;
        private System.Windows.Forms.CheckBox checkBoxPrtBorder;
        private System.Windows.Forms.CheckBox checkBoxShowComment;
        private System.Windows.Forms.FontDialog fontDialog1;
        private System.Windows.Forms.Button buttonCommentFont;
        private System.Windows.Forms.RadioButton radioButtonComBottom;
        private System.Windows.Forms.RadioButton radioButtonComRight;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox checkBoxShowBorder;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton radioButtonVertical;
        private System.Windows.Forms.RadioButton radioButtonHorizontal;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageView;
        private System.Windows.Forms.TabPage tabPagePrint;
        private System.Windows.Forms.TabPage tabPageDic;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox checkBoxShowSignPictures;
        private System.Windows.Forms.Button buttonSignPicRef;
        private System.Windows.Forms.TextBox textBoxSignPicPath;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button buttonDB2Ref;
        private System.Windows.Forms.TextBox textBoxDB2Path;
        private System.Windows.Forms.RadioButton secondaryDicRadioButton;
        private System.Windows.Forms.RadioButton primaryDicRadioButton;
    }
}
