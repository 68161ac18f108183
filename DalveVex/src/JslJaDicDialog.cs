/*
 * Shows the dictionary signs most similar to targetSign as a horizontal row of columns. Each
 * column holds the sign drawn from its symbols, its gloss, its meanings and a similarity label,
 * with an optional row of stored sign pictures. Load runs the search through SignFinder, fills
 * dictResults with sign data from Db, then rebuilds the text boxes and labels for each column. The
 * two Paint handlers later read dictResults to draw. Changing the count combo reruns Load, so Load
 * has to cope with controls left from an earlier run. Sizes come from the screen DPI, worked out
 * by hand, because auto-scaling is off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Data.SQLite;

namespace DalveVex
{
    public class JslJaDicDialog : Form
    {
        /// <summary>
        /// Must be set before the form is shown; Load shows a message and closes the dialog when it
        /// is still null.
        /// </summary>
        public Sign targetSign;
        private IContainer components;
        private PictureBox pictureBoxSign;
        private Button buttonOK;
        private Panel panelBase;
        private Label label1;
        private ComboBox comboBoxNSigns;

        // 辞書検索結果
        List<SFResult> dictResults;

        // pictureBoxSignの単語の矩形
        const int SignBoxWidth = 150;
        const int SignBoxHeight = 150;
        const int SignBoxLeft = 12;
        const int SignBoxTop = 12;
        /// <summary>
        /// Box width plus gap (150 + 12) equals 162, the column stride; the code uses SignPicBoxTop
        /// for that stride, so the two values must stay in step.
        /// </summary>
        const int SignBoxGap = 12;

        // ギロスラベルの位置(単語の矩形の左上(+4, +4)に書く)
        const int GlossLabelLeft = 4;
        const int GlossLabelTop = 4;

        const int VSpace = 12;

        // 意味のテキストボックスの矩形
        const int JaTextBoxLeft = 12;
        /// <summary>
        /// 12 + 150 + 12 = 174, so the meaning boxes sit just under the sign boxes; when pictures
        /// are shown, Load adds another 162.
        /// </summary>
        const int JaTextBoxTop = SignBoxTop + SignBoxHeight + VSpace;
        const int JaTextBoxWidth = 150;
        const int JaTextBoxHeight = 46;

        // 類似度ラベルの矩形
        const int SimLabelLeft = JaTextBoxLeft + 32;
        /// <summary>
        /// 174 + 46 + 12 = 232, and the label's left edge is 12 + 32 = 44 within its column.
        /// </summary>
        const int SimLabelTop = JaTextBoxTop + JaTextBoxHeight + VSpace;
        const int SimLabelWidth = 100;
        const int SimLabelHeight = 18;

        // 単語の画像の矩形
        PictureBox _signPicBox;
        const int SignPicBoxHeight = 150;
        const int SignPicBoxWidth = 636;
        const int SignPicBoxLeft = 13;
        const int SignPicBoxTop = 162;

        // BasePanelのサイズ
        const int BasePanelWidth = 660;
        const int BasePanelHeight = 280;

        // フォームのサイズ
        const int JslJaDicFormWidth = BasePanelWidth + 17;
        const int JslJaDicFormHeight = BasePanelHeight;

        // フォームの最小サイズ
        Size _minFormSize;
        /// <summary>
        /// Each min/max pair shares one height and differs only in width (353 vs 1920), so the form
        /// can be widened but not made taller; Load switches between the plain pair and the
        /// with-pictures pair.
        /// </summary>
        Size _minFormSizeWithSignPics;

        // フォームの最大サイズ
        Size _maxFormSize;
        Size _maxFormSizeWithSignPics;
        const int MaxFormWidth = 1920;
        const int MinFormWidth = 353;

        TextBox[] _jaTextBoxes;
        Label[] _simLabels;

        /// <summary>
        /// Fonts are created once per dialog and reused for every column's text.
        /// </summary>
        Font glossFont = new Font("Meiryo", 8);
        Font jaTextBoxFont = new Font("Meiryo", 8);
        Font simLabelFont = new Font("Times New Roman", 9);

        // 単語画像のデータベースのファイルへのパス
        string _signPicPath;

        // DPI Scale (1 => 96 dpi, 1.25 => 120 dpi, 1.5 => 144 dpi, 2 => 192 dpi)
        float _dpiScaleX;
        float _dpiScaleY;

        public JslJaDicDialog()
        {
            InitializeComponent();
            Graphics g = CreateGraphics();
            // The scale is 1.0 at 96 dpi, and 120 dpi gives 1.25; the Graphics is needed only to
            // read the DPI, so it is disposed right away.
            _dpiScaleX = (float)(g.DpiX / 96.0);
            _dpiScaleY = (float)(g.DpiY / 96.0);
            g.Dispose();

            // 単語画像なし/ありのフォームサイズ
            int h = JslJaDicFormHeight + (_dpiScaleY == 1.25 ? 25 : 110);
            _minFormSize = new Size(MinFormWidth, (int)(h * _dpiScaleY));
            _minFormSizeWithSignPics = new Size(MinFormWidth, (int)((h + SignPicBoxHeight) * _dpiScaleY));
            _maxFormSize = new Size(MaxFormWidth, (int)(h * _dpiScaleY));
            _maxFormSizeWithSignPics = new Size(MaxFormWidth, (int)((h + SignPicBoxHeight) * _dpiScaleY));

        }

        // ローディング
        private void JslJaDicDialog_Load(object sender, EventArgs e)
        {
            // 単語検索結果の画像あり/なし
            bool visibleSignPics = Properties.Settings.Default.ShowSignPics && Properties.Settings.Default.HasSignPics;
            // Pictures are shown only when both ShowSignPics and HasSignPics are set; the picture
            // database path is reread on each Load and used later by SeekId and GetSignPic.
            _signPicPath = Properties.Settings.Default.SignPicPath;

            // DB検索
            SignFinder f = new SignFinder();
            // Loads the shared dictionary list on the first call only; it has to run before the
            // range check because NDictSigns reports 0 until the list exists.
            f.LoadSignsFromDb();

            // 単語数上限
            int maxNSigns;
            // The count comes from the combo text. An empty or non-numeric entry, a negative
            // number, or one above the dictionary size closes the dialog. Zero passes this check
            // but yields an empty result below, which closes the dialog too.
            if (!int.TryParse(comboBoxNSigns.Text, out maxNSigns) || maxNSigns < 0
                              || maxNSigns > f.NDictSigns)
            {
                MessageBox.Show("表示単語数の設定が正しくありません");
                Close();
                return;
            }

            if (targetSign == null)
            {
                MessageBox.Show("検索対象の単語が設定されていません");
                Close();
                return;
            }

            // dictResultsはDBから引いた類似度の上位"maxNSigns"語
            dictResults = f.LookupJslJaDic(targetSign, maxNSigns);

            int len = dictResults.Count;

            // Reached both for an empty dictionary and for a count of zero.
            if (len <= 0)
            {
                MessageBox.Show("類似した単語が辞書には登録されていませんでした");
                Close();
                return;
            }

            // SignID以外の情報をDBから取る
            for (int i = 0; i < len; i++)
            {
                // Search results carry only an ID and a similarity; this loop fetches the drawable
                // Sign, the meanings and the gloss from Db for each one.
                int id = dictResults[i].SignID;
                DBSign dbs = Db.GetDbSign(id);                            // signテーブルのsign情報
                List<DbIswa> spe = Db.GetSpelling(id);

                Sign s = new Sign(dbs, spe);                            // sign情報を手話の単語にする
                s.Meanings = Db.GetMeanings(id);
                dictResults[i].Sign = s;

                dictResults[i].Meaning = "";
                if (s.Meanings != null)
                {
                    foreach (string m in s.Meanings)
                    {
                        dictResults[i].Meaning += m + '\u3000';       // 意味を全角スペースで区切って連結
                    }
                }

                s.Gloss = Db.GetGloss(id);
                dictResults[i].Gloss = s.Gloss;
            }

            // JaTextBoxesを消す
            if (_jaTextBoxes != null)
            {
                // Load runs again whenever the count combo changes, so the boxes and labels from
                // the previous run are disposed before the arrays are replaced.
                foreach (TextBox tb in _jaTextBoxes)
                {
                    Controls.Remove(tb);
                    tb.Dispose();
                }
            }

            // SimLabelsを消す
            if (_simLabels != null)
            {
                foreach (Label l in _simLabels)
                {
                    Controls.Remove(l);
                    l.Dispose();
                }
            }

            // 初期化
            _jaTextBoxes = new TextBox[len];
            _simLabels = new Label[len];

            // The scroll is reset first, so the positions computed below count from the panel's
            // left edge rather than from a scrolled offset.
            panelBase.HorizontalScroll.Value = 0;
            SuspendLayout();
            // The strip is one 162-pixel column per result (150 box + 12 gap); for example, 5
            // results give 810 pixels, and PictureBoxSign_Paint draws at the same stride.
            pictureBoxSign.Width = SignPicBoxTop * len;  // SignPicBoxTop = 162
            pictureBoxSign.Height = SignBoxHeight;      // 150
            pictureBoxSign.Left = SignBoxLeft;          // 12
            pictureBoxSign.Top = SignBoxTop;            // 12

            // 単語の画像の表示の有無で表示が異なる
            if (visibleSignPics)
            {
                // With pictures, the panel grows by 162 and the picture strip takes the band
                // starting at y = 174, so the text boxes and labels move down by the same 162.
                panelBase.Height = BasePanelHeight + SignPicBoxTop;

                MinimumSize = _minFormSizeWithSignPics;
                MaximumSize = _maxFormSizeWithSignPics;
                Height = BasePanelHeight + SignPicBoxTop + 24;

                // _signPicBoxがnullの場合
                if (_signPicBox == null)
                {
                    _signPicBox = new PictureBox
                    {
                        Height = SignPicBoxHeight,         // = 150(SignPicBoxHeight)
                        Left = 10,
                        Top = JaTextBoxTop                 // JaTextBoxTop = 174
                    };
                    panelBase.Controls.Add(_signPicBox);
                    _signPicBox.Paint += new PaintEventHandler(this.SignPicBox_Paint);    // 描く
                }
                // _signPicBoxがnullではない場合
                else if (!panelBase.Controls.Contains(_signPicBox))
                {
                    panelBase.Controls.Add(_signPicBox);
                }
                // The width follows the sign strip, so each picture column lines up under its
                // sign.
                _signPicBox.Width = pictureBoxSign.Width;
            }
            else
            {
                // パネルの幅と高さ
                MinimumSize = _minFormSize;
                MaximumSize = _maxFormSize;
                Height = JslJaDicFormHeight;
                panelBase.Height = BasePanelHeight;

                // パネルに貼り付けている画像のピクチャーボックスを外す
                if (_signPicBox != null && panelBase.Controls.Contains(_signPicBox))
                {
                    panelBase.Controls.Remove(_signPicBox);
                }
            }

            for (int i = 0; i < len; i++)
            {
                // 単語の意味のテキストボックス
                _jaTextBoxes[i] = new TextBox
                {
                    Location = new Point(JaTextBoxLeft + i * SignPicBoxTop, JaTextBoxTop + (visibleSignPics ? SignPicBoxTop : 0)),
                    Size = new Size(JaTextBoxWidth, JaTextBoxHeight),       // (150, 46)
                    Multiline = true,
                    TabStop = false,
                    ReadOnly = true,
                    Font = jaTextBoxFont,
                    Text = dictResults[i].Meaning
                };
                panelBase.Controls.Add(_jaTextBoxes[i]);

                // 単語の類似度 dictResults[i].Similarityはdouble型なので
                // float.TryParseを使ってfloatに替えてから、文字"F3"を使ってstring型に替える
                float s;
                // The double is turned into text and parsed back as a float, falling back to 0 if
                // parsing fails. The label then reads, for example, "0.857 (#42) 1": similarity,
                // sign ID and rank.
                if (!float.TryParse(dictResults[i].Similarity.ToString(), out s))
                {
                    s = 0;
                }
                _simLabels[i] = new Label();
                _simLabels[i].Location = new Point(SimLabelLeft + i * SignPicBoxTop, SimLabelTop + (visibleSignPics ? SignPicBoxTop : 0));
                _simLabels[i].Size = new Size(SimLabelWidth, SimLabelHeight);       // (100, 18)
                _simLabels[i].Text =
                    s.ToString("F3") + " (#" + dictResults[i].SignID.ToString() + ") " + dictResults[i].Ranking.ToString();

                _simLabels[i].Font = simLabelFont;
                panelBase.Controls.Add(_simLabels[i]);
            }
            ResumeLayout();
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Draws each result's sign from its symbol images on a white 150 x 150 square at x = 162 *
        /// i, with the gloss written 4 pixels in from the square's corner.
        /// </summary>
        private void PictureBoxSign_Paint(object sender, PaintEventArgs e)
        {
            for (int i = 0; i < dictResults.Count; i++)
            {
                int left = SignPicBoxTop * i;
                e.Graphics.FillRectangle(System.Drawing.Brushes.White, left, 0, SignBoxWidth, SignBoxHeight);
                DrawSign(e.Graphics, dictResults[i].Sign, left, 0);
                e.Graphics.DrawString(dictResults[i].Gloss, glossFont, Brushes.Black, left + GlossLabelLeft, GlossLabelTop);
            }

        }

        // 座標(x,y)を左上として単語の絵を書く
        public void DrawSign(Graphics gr, Sign sign, int x, int y)
        {
            // Each symbol's image goes at its own Left/Top offset from (x, y), so symbol positions
            // are relative to the sign's corner.
            foreach (ISWA s in sign.Symbols)
            {
                gr.DrawImage(s.Img, x + s.Left, y + s.Top);
            }
        }

        // DB検索(ローカル)
        public void SeekId(string gloss, ref int illustId)
        {
            // Looks up the picture ID for a gloss. When no row matches, illustId keeps the value
            // the caller passed, and an id that is not numeric makes int.Parse throw.
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + _signPicPath + "; Version=3;"))
            using (SQLiteCommand cmd = conn.CreateCommand())
            {
                conn.Open();
                cmd.CommandText = "SELECT id FROM signpic WHERE gloss=@1;";
                cmd.Parameters.Add("@1", System.Data.DbType.String);
                cmd.Parameters[0].Value = gloss;
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        illustId = int.Parse(reader[0].ToString());
                    }
                }
            }
        }

        // DB検索(ローカル)
        public void GetSignPic(int illustId, ref Image image)
        {
            // DBファイルのチェック
            if (!File.Exists(_signPicPath))
            {
                // A missing database file shows an error and returns with image unchanged.
                MessageBox.Show("Cannot find database file:" + _signPicPath,
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + _signPicPath + "; Version=3;"))
            using (SQLiteCommand cmd = conn.CreateCommand())
            {
                conn.Open();
                cmd.CommandText = "SELECT image FROM pics WHERE id=" + illustId;
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // Calling GetBytes with a null buffer returns the blob's length, which
                        // sizes the array for the second call that copies the bytes;
                        // ImageConverter then decodes those bytes into an Image.
                        int length = (int)reader.GetBytes(0, 0, null, 0, 0);
                        if (length > 0)
                        {
                            var imageData = new byte[length];
                            reader.GetBytes(0, 0, imageData, 0, imageData.Length);
                            ImageConverter converter = new ImageConverter();
                            image = (Image)converter.ConvertFrom(imageData);
                        }
                        else
                        {
                            // An empty blob sets image to null; when no row matches, image is left
                            // as the caller passed it.
                            image = null;
                        }
                    }
                }
            }
        }

        private void ComboBoxNSigns_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds the whole view for the new count by rerunning the Load logic; an invalid
            // count closes the dialog.
            JslJaDicDialog_Load(sender, e);
        }

        private void SignPicBox_Paint(object sender, PaintEventArgs e)
        {
            for (int i = 0; i < dictResults.Count; i++)
            {
                // dbid starts at 0 for each column, so a gloss with no match in signpic makes
                // GetSignPic look up picture ID 0.
                int dbid = 0;
                Image image = null;

                int left = SignPicBoxTop * i;
                e.Graphics.FillRectangle(System.Drawing.Brushes.White, left, 0, SignBoxWidth, SignBoxHeight);

                // gloss(キー)から画像データを取得する
                SeekId(dictResults[i].Gloss, ref dbid);
                // Each column opens the picture database in both SeekId and GetSignPic on every
                // repaint; the decoded image is disposed right after drawing because a fresh one
                // is made each time.
                GetSignPic(dbid, ref image);
                if (image != null)
                {
                    e.Graphics.DrawImage(image, left, 0);
                    image.Dispose();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies layout, text and the four count choices from the form's resources; AutoScaleMode
        /// is None, so the DPI is taken into account only through the size limits built in the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JslJaDicDialog));
            this.pictureBoxSign = new System.Windows.Forms.PictureBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelBase = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxNSigns = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSign)).BeginInit();
            this.panelBase.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxSign
            // 
            resources.ApplyResources(this.pictureBoxSign, "pictureBoxSign");
            this.pictureBoxSign.Name = "pictureBoxSign";
            this.pictureBoxSign.TabStop = false;
            this.pictureBoxSign.Paint += new System.Windows.Forms.PaintEventHandler(this.PictureBoxSign_Paint);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // panelBase
            // 
            resources.ApplyResources(this.panelBase, "panelBase");
            this.panelBase.Controls.Add(this.pictureBoxSign);
            this.panelBase.Name = "panelBase";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBoxNSigns
            // 
            resources.ApplyResources(this.comboBoxNSigns, "comboBoxNSigns");
            this.comboBoxNSigns.FormattingEnabled = true;
            this.comboBoxNSigns.Items.AddRange(new object[] {
            resources.GetString("comboBoxNSigns.Items"),
            resources.GetString("comboBoxNSigns.Items1"),
            resources.GetString("comboBoxNSigns.Items2"),
            resources.GetString("comboBoxNSigns.Items3")});
            this.comboBoxNSigns.Name = "comboBoxNSigns";
            this.comboBoxNSigns.TabStop = false;
            this.comboBoxNSigns.SelectedIndexChanged += new System.EventHandler(this.ComboBoxNSigns_SelectedIndexChanged);
            // 
            // JslJaDicDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.comboBoxNSigns);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panelBase);
            this.Controls.Add(this.buttonOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JslJaDicDialog";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.JslJaDicDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSign)).EndInit();
            this.panelBase.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
