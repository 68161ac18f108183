namespace DalveVex
{
    partial class Form1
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

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.editMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.signMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.symbolMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.newMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.importSpmlMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.printPreviewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.candidatesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToDicMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsNewSignMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.alignSignsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.findSimilarMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.translateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flipHMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flipVMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nextVariationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nextFillMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.prevFillMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.rightHandMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.leftHandMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mirrorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.duplicateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.bringForwardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendBackwardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteSymbolMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.copySymbolsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteSymbolsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.prefMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.mergeDicMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.signFinderTestMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.convertSpmlMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelGloss = new System.Windows.Forms.Panel();
            this.labelGloss = new System.Windows.Forms.Label();
            this.textBoxGloss = new System.Windows.Forms.TextBox();
            this.pictureBoxPalette = new System.Windows.Forms.PictureBox();
            this.panelCanvas = new System.Windows.Forms.Panel();
            this.pictureBoxCanvas = new System.Windows.Forms.PictureBox();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panelGloss.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPalette)).BeginInit();
            this.panelCanvas.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCanvas)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenu,
            this.editMenu,
            this.signMenu,
            this.symbolMenu,
            this.toolsMenu});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(800, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // fileMenu
            // 
            this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newMenuItem,
            this.openMenuItem,
            this.insertFileMenuItem,
            this.saveMenuItem,
            this.saveAsMenuItem,
            this.exportMenuItem,
            this.toolStripSeparator1,
            this.importSpmlMenuItem,
            this.toolStripSeparator2,
            this.printPreviewMenuItem,
            this.printMenuItem,
            this.toolStripSeparator3,
            this.exitMenuItem});
            this.fileMenu.Name = "fileMenu";
            this.fileMenu.Text = "ファイル(&F)";
            // 
            // editMenu
            // 
            this.editMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cutMenuItem,
            this.copyMenuItem,
            this.pasteMenuItem});
            this.editMenu.Name = "editMenu";
            this.editMenu.Text = "編集(&E)";
            // 
            // signMenu
            // 
            this.signMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.candidatesMenuItem,
            this.saveToDicMenuItem,
            this.saveAsNewSignMenuItem,
            this.toolStripSeparator4,
            this.alignSignsMenuItem,
            this.toolStripSeparator5,
            this.findSimilarMenuItem,
            this.translateMenuItem});
            this.signMenu.Name = "signMenu";
            this.signMenu.Text = "手話(&S)";
            // 
            // symbolMenu
            // 
            this.symbolMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rotateMenuItem,
            this.flipHMenuItem,
            this.flipVMenuItem,
            this.nextVariationMenuItem,
            this.nextFillMenuItem,
            this.prevFillMenuItem,
            this.toolStripSeparator6,
            this.rightHandMenuItem,
            this.leftHandMenuItem,
            this.mirrorMenuItem,
            this.duplicateMenuItem,
            this.toolStripSeparator7,
            this.bringForwardMenuItem,
            this.sendBackwardMenuItem,
            this.deleteSymbolMenuItem,
            this.toolStripSeparator8,
            this.copySymbolsMenuItem,
            this.pasteSymbolsMenuItem});
            this.symbolMenu.Name = "symbolMenu";
            this.symbolMenu.Text = "記号(&Y)";
            // 
            // toolsMenu
            // 
            this.toolsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.prefMenuItem,
            this.toolStripSeparator9,
            this.mergeDicMenuItem,
            this.signFinderTestMenuItem,
            this.convertSpmlMenuItem});
            this.toolsMenu.Name = "toolsMenu";
            this.toolsMenu.Text = "ツール(&T)";
            // 
            // newMenuItem
            // 
            this.newMenuItem.Name = "newMenuItem";
            this.newMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.newMenuItem.Text = "新規(&N)";
            this.newMenuItem.Click += new System.EventHandler(this.NewMenuItem_Click);
            // 
            // openMenuItem
            // 
            this.openMenuItem.Name = "openMenuItem";
            this.openMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openMenuItem.Text = "開く(&O)...";
            this.openMenuItem.Click += new System.EventHandler(this.OpenMenuItem_Click);
            // 
            // insertFileMenuItem
            // 
            this.insertFileMenuItem.Name = "insertFileMenuItem";
            this.insertFileMenuItem.Text = "カーソル位置にファイルを挿入(&I)...";
            this.insertFileMenuItem.Click += new System.EventHandler(this.InsertFileMenuItem_Click);
            // 
            // saveMenuItem
            // 
            this.saveMenuItem.Name = "saveMenuItem";
            this.saveMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveMenuItem.Text = "上書き保存(&S)";
            this.saveMenuItem.Click += new System.EventHandler(this.SaveMenuItem_Click);
            // 
            // saveAsMenuItem
            // 
            this.saveAsMenuItem.Name = "saveAsMenuItem";
            this.saveAsMenuItem.Text = "名前を付けて保存(&A)...";
            this.saveAsMenuItem.Click += new System.EventHandler(this.SaveAsMenuItem_Click);
            // 
            // exportMenuItem
            // 
            this.exportMenuItem.Name = "exportMenuItem";
            this.exportMenuItem.Text = "サインごとに SWML ファイルに書き出す(&E)...";
            this.exportMenuItem.Click += new System.EventHandler(this.ExportMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // importSpmlMenuItem
            // 
            this.importSpmlMenuItem.Name = "importSpmlMenuItem";
            this.importSpmlMenuItem.Text = "SignPuddle 文書の取り込み(&M)...";
            this.importSpmlMenuItem.Click += new System.EventHandler(this.ImportSpmlMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // printPreviewMenuItem
            // 
            this.printPreviewMenuItem.Name = "printPreviewMenuItem";
            this.printPreviewMenuItem.Text = "印刷プレビュー(&V)...";
            this.printPreviewMenuItem.Click += new System.EventHandler(this.PrintPreviewMenuItem_Click);
            // 
            // printMenuItem
            // 
            this.printMenuItem.Name = "printMenuItem";
            this.printMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.printMenuItem.Text = "印刷(&P)...";
            this.printMenuItem.Click += new System.EventHandler(this.PrintMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.Name = "exitMenuItem";
            this.exitMenuItem.Text = "終了(&X)";
            this.exitMenuItem.Click += new System.EventHandler(this.ExitMenuItem_Click);
            // 
            // cutMenuItem
            // 
            this.cutMenuItem.Name = "cutMenuItem";
            this.cutMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.cutMenuItem.Text = "切り取り(&T)";
            this.cutMenuItem.Click += new System.EventHandler(this.CutMenuItem_Click);
            // 
            // copyMenuItem
            // 
            this.copyMenuItem.Name = "copyMenuItem";
            this.copyMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.copyMenuItem.Text = "コピー(&C)";
            this.copyMenuItem.Click += new System.EventHandler(this.CopyMenuItem_Click);
            // 
            // pasteMenuItem
            // 
            this.pasteMenuItem.Name = "pasteMenuItem";
            this.pasteMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.pasteMenuItem.Text = "貼り付け(&P)";
            this.pasteMenuItem.Click += new System.EventHandler(this.PasteMenuItem_Click);
            // 
            // candidatesMenuItem
            // 
            this.candidatesMenuItem.Name = "candidatesMenuItem";
            this.candidatesMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.K)));
            this.candidatesMenuItem.Text = "候補から選ぶ(&C)...";
            this.candidatesMenuItem.Click += new System.EventHandler(this.CandidatesMenuItem_Click);
            // 
            // saveToDicMenuItem
            // 
            this.saveToDicMenuItem.Name = "saveToDicMenuItem";
            this.saveToDicMenuItem.Text = "辞書に保存(&S)";
            this.saveToDicMenuItem.Click += new System.EventHandler(this.SaveToDicMenuItem_Click);
            // 
            // saveAsNewSignMenuItem
            // 
            this.saveAsNewSignMenuItem.Name = "saveAsNewSignMenuItem";
            this.saveAsNewSignMenuItem.Text = "新しい手話として辞書に保存(&N)";
            this.saveAsNewSignMenuItem.Click += new System.EventHandler(this.SaveAsNewSignMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // alignSignsMenuItem
            // 
            this.alignSignsMenuItem.Name = "alignSignsMenuItem";
            this.alignSignsMenuItem.Text = "手話をそろえる(&A)";
            this.alignSignsMenuItem.Click += new System.EventHandler(this.AlignSignsMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // findSimilarMenuItem
            // 
            this.findSimilarMenuItem.Name = "findSimilarMenuItem";
            this.findSimilarMenuItem.Text = "似た手話を辞書から探す(&F)...";
            this.findSimilarMenuItem.Click += new System.EventHandler(this.FindSimilarMenuItem_Click);
            // 
            // translateMenuItem
            // 
            this.translateMenuItem.Name = "translateMenuItem";
            this.translateMenuItem.Text = "翻訳(&T)...";
            this.translateMenuItem.Click += new System.EventHandler(this.TranslateMenuItem_Click);
            // 
            // rotateMenuItem
            // 
            this.rotateMenuItem.Name = "rotateMenuItem";
            this.rotateMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
            this.rotateMenuItem.Text = "回転(&R)";
            this.rotateMenuItem.Click += new System.EventHandler(this.RotateMenuItem_Click);
            // 
            // flipHMenuItem
            // 
            this.flipHMenuItem.Name = "flipHMenuItem";
            this.flipHMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H)));
            this.flipHMenuItem.Text = "左右反転(&H)";
            this.flipHMenuItem.Click += new System.EventHandler(this.FlipHMenuItem_Click);
            // 
            // flipVMenuItem
            // 
            this.flipVMenuItem.Name = "flipVMenuItem";
            this.flipVMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.J)));
            this.flipVMenuItem.Text = "上下反転(&V)";
            this.flipVMenuItem.Click += new System.EventHandler(this.FlipVMenuItem_Click);
            // 
            // nextVariationMenuItem
            // 
            this.nextVariationMenuItem.Name = "nextVariationMenuItem";
            this.nextVariationMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.B)));
            this.nextVariationMenuItem.Text = "次のバリエーション(&N)";
            this.nextVariationMenuItem.Click += new System.EventHandler(this.NextVariationMenuItem_Click);
            // 
            // nextFillMenuItem
            // 
            this.nextFillMenuItem.Name = "nextFillMenuItem";
            this.nextFillMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.nextFillMenuItem.Text = "次の塗り(&F)";
            this.nextFillMenuItem.Click += new System.EventHandler(this.NextFillMenuItem_Click);
            // 
            // prevFillMenuItem
            // 
            this.prevFillMenuItem.Name = "prevFillMenuItem";
            this.prevFillMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F)));
            this.prevFillMenuItem.Text = "前の塗り(&P)";
            this.prevFillMenuItem.Click += new System.EventHandler(this.PrevFillMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            // 
            // rightHandMenuItem
            // 
            this.rightHandMenuItem.Name = "rightHandMenuItem";
            this.rightHandMenuItem.Text = "右手(&I)";
            this.rightHandMenuItem.Click += new System.EventHandler(this.RightHandMenuItem_Click);
            // 
            // leftHandMenuItem
            // 
            this.leftHandMenuItem.Name = "leftHandMenuItem";
            this.leftHandMenuItem.Text = "左手(&L)";
            this.leftHandMenuItem.Click += new System.EventHandler(this.LeftHandMenuItem_Click);
            // 
            // mirrorMenuItem
            // 
            this.mirrorMenuItem.Name = "mirrorMenuItem";
            this.mirrorMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M)));
            this.mirrorMenuItem.Text = "鏡像を作る(&M)";
            this.mirrorMenuItem.Click += new System.EventHandler(this.MirrorMenuItem_Click);
            // 
            // duplicateMenuItem
            // 
            this.duplicateMenuItem.Name = "duplicateMenuItem";
            this.duplicateMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            this.duplicateMenuItem.Text = "複製(&D)";
            this.duplicateMenuItem.Click += new System.EventHandler(this.DuplicateMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            // 
            // bringForwardMenuItem
            // 
            this.bringForwardMenuItem.Name = "bringForwardMenuItem";
            this.bringForwardMenuItem.Text = "前面へ(&W)";
            this.bringForwardMenuItem.Click += new System.EventHandler(this.BringForwardMenuItem_Click);
            // 
            // sendBackwardMenuItem
            // 
            this.sendBackwardMenuItem.Name = "sendBackwardMenuItem";
            this.sendBackwardMenuItem.Text = "背面へ(&K)";
            this.sendBackwardMenuItem.Click += new System.EventHandler(this.SendBackwardMenuItem_Click);
            // 
            // deleteSymbolMenuItem
            // 
            this.deleteSymbolMenuItem.Name = "deleteSymbolMenuItem";
            this.deleteSymbolMenuItem.Text = "削除(&E)";
            this.deleteSymbolMenuItem.Click += new System.EventHandler(this.DeleteSymbolMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            // 
            // copySymbolsMenuItem
            // 
            this.copySymbolsMenuItem.Name = "copySymbolsMenuItem";
            this.copySymbolsMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.C)));
            this.copySymbolsMenuItem.Text = "記号のコピー(&C)";
            this.copySymbolsMenuItem.Click += new System.EventHandler(this.CopySymbolsMenuItem_Click);
            // 
            // pasteSymbolsMenuItem
            // 
            this.pasteSymbolsMenuItem.Name = "pasteSymbolsMenuItem";
            this.pasteSymbolsMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.V)));
            this.pasteSymbolsMenuItem.Text = "記号の貼り付け(&A)";
            this.pasteSymbolsMenuItem.Click += new System.EventHandler(this.PasteSymbolsMenuItem_Click);
            // 
            // prefMenuItem
            // 
            this.prefMenuItem.Name = "prefMenuItem";
            this.prefMenuItem.Text = "環境設定(&O)...";
            this.prefMenuItem.Click += new System.EventHandler(this.PrefMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            // 
            // mergeDicMenuItem
            // 
            this.mergeDicMenuItem.Name = "mergeDicMenuItem";
            this.mergeDicMenuItem.Text = "辞書の統合(&M)...";
            this.mergeDicMenuItem.Click += new System.EventHandler(this.MergeDicMenuItem_Click);
            // 
            // signFinderTestMenuItem
            // 
            this.signFinderTestMenuItem.Name = "signFinderTestMenuItem";
            this.signFinderTestMenuItem.Text = "手話検索のテスト(&T)...";
            this.signFinderTestMenuItem.Click += new System.EventHandler(this.SignFinderTestMenuItem_Click);
            // 
            // convertSpmlMenuItem
            // 
            this.convertSpmlMenuItem.Name = "convertSpmlMenuItem";
            this.convertSpmlMenuItem.Text = "SPML 辞書の変換(&C)...";
            this.convertSpmlMenuItem.Click += new System.EventHandler(this.ConvertSpmlMenuItem_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 578);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(800, 22);
            this.statusStrip1.TabIndex = 4;
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // panelGloss
            // 
            this.panelGloss.Controls.Add(this.labelGloss);
            this.panelGloss.Controls.Add(this.textBoxGloss);
            this.panelGloss.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelGloss.Location = new System.Drawing.Point(0, 24);
            this.panelGloss.Name = "panelGloss";
            this.panelGloss.Size = new System.Drawing.Size(800, 30);
            this.panelGloss.TabIndex = 1;
            // 
            // labelGloss
            // 
            this.labelGloss.AutoSize = true;
            this.labelGloss.Location = new System.Drawing.Point(8, 8);
            this.labelGloss.Name = "labelGloss";
            this.labelGloss.Size = new System.Drawing.Size(53, 12);
            this.labelGloss.TabIndex = 0;
            this.labelGloss.Text = "見出し語:";
            // 
            // textBoxGloss
            // 
            this.textBoxGloss.Location = new System.Drawing.Point(70, 4);
            this.textBoxGloss.Name = "textBoxGloss";
            this.textBoxGloss.Size = new System.Drawing.Size(300, 19);
            this.textBoxGloss.TabIndex = 1;
            this.textBoxGloss.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxGloss_KeyDown);
            this.textBoxGloss.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TextBoxGloss_MouseDown);
            // 
            // pictureBoxPalette
            // 
            this.pictureBoxPalette.BackColor = System.Drawing.Color.White;
            this.pictureBoxPalette.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxPalette.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxPalette.Location = new System.Drawing.Point(0, 54);
            this.pictureBoxPalette.Name = "pictureBoxPalette";
            this.pictureBoxPalette.Size = new System.Drawing.Size(192, 524);
            this.pictureBoxPalette.TabIndex = 2;
            this.pictureBoxPalette.TabStop = false;
            this.pictureBoxPalette.Paint += new System.Windows.Forms.PaintEventHandler(this.PictureBoxPalette_Paint);
            this.pictureBoxPalette.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PictureBoxPalette_MouseMove);
            this.pictureBoxPalette.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PictureBoxPalette_MouseUp);
            // 
            // panelCanvas
            // 
            this.panelCanvas.AutoScroll = true;
            this.panelCanvas.BackColor = System.Drawing.Color.White;
            this.panelCanvas.Controls.Add(this.pictureBoxCanvas);
            this.panelCanvas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCanvas.Location = new System.Drawing.Point(192, 54);
            this.panelCanvas.Name = "panelCanvas";
            this.panelCanvas.Size = new System.Drawing.Size(608, 524);
            this.panelCanvas.TabIndex = 3;
            this.panelCanvas.Resize += new System.EventHandler(this.PanelCanvas_Resize);
            // 
            // pictureBoxCanvas
            // 
            this.pictureBoxCanvas.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxCanvas.Name = "pictureBoxCanvas";
            this.pictureBoxCanvas.Size = new System.Drawing.Size(608, 524);
            this.pictureBoxCanvas.TabIndex = 0;
            this.pictureBoxCanvas.TabStop = false;
            this.pictureBoxCanvas.Paint += new System.Windows.Forms.PaintEventHandler(this.PictureBoxCanvas_Paint);
            this.pictureBoxCanvas.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PictureBoxCanvas_MouseDown);
            // 
            // printDocument1
            // 
            this.printDocument1.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.PrintDocument1_BeginPrint);
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.PrintDocument1_PrintPage);
            // 
            // printPreviewDialog1
            // 
            this.printPreviewDialog1.ClientSize = new System.Drawing.Size(600, 600);
            this.printPreviewDialog1.Document = this.printDocument1;
            this.printPreviewDialog1.Name = "printPreviewDialog1";
            // 
            // printDialog1
            // 
            this.printDialog1.Document = this.printDocument1;
            this.printDialog1.UseEXDialog = true;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "SWML (*.swml)|*.swml|手話文 (*.txt)|*.txt|すべてのファイル (*.*)|*.*";
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "swml";
            this.saveFileDialog1.Filter = "SWML (*.swml)|*.swml";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.panelCanvas);
            this.Controls.Add(this.pictureBoxPalette);
            this.Controls.Add(this.panelGloss);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panelGloss.ResumeLayout(false);
            this.panelGloss.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPalette)).EndInit();
            this.panelCanvas.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCanvas)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileMenu;
        private System.Windows.Forms.ToolStripMenuItem editMenu;
        private System.Windows.Forms.ToolStripMenuItem signMenu;
        private System.Windows.Forms.ToolStripMenuItem symbolMenu;
        private System.Windows.Forms.ToolStripMenuItem toolsMenu;
        private System.Windows.Forms.ToolStripMenuItem newMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertFileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem importSpmlMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem printPreviewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cutMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem candidatesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToDicMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsNewSignMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem alignSignsMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem findSimilarMenuItem;
        private System.Windows.Forms.ToolStripMenuItem translateMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rotateMenuItem;
        private System.Windows.Forms.ToolStripMenuItem flipHMenuItem;
        private System.Windows.Forms.ToolStripMenuItem flipVMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nextVariationMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nextFillMenuItem;
        private System.Windows.Forms.ToolStripMenuItem prevFillMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem rightHandMenuItem;
        private System.Windows.Forms.ToolStripMenuItem leftHandMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mirrorMenuItem;
        private System.Windows.Forms.ToolStripMenuItem duplicateMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem bringForwardMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendBackwardMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteSymbolMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem copySymbolsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteSymbolsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem prefMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem mergeDicMenuItem;
        private System.Windows.Forms.ToolStripMenuItem signFinderTestMenuItem;
        private System.Windows.Forms.ToolStripMenuItem convertSpmlMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.Panel panelGloss;
        private System.Windows.Forms.Label labelGloss;
        private System.Windows.Forms.TextBox textBoxGloss;
        private System.Windows.Forms.PictureBox pictureBoxPalette;
        private System.Windows.Forms.Panel panelCanvas;
        private System.Windows.Forms.PictureBox pictureBoxCanvas;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
        private System.Windows.Forms.PrintDialog printDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
    }
}
