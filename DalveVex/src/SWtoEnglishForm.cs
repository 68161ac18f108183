/*
 * Shows, for a list of input signs, the most similar dictionary entries side by side. Each entry
 * gets its drawing, its meanings and a similarity score, and the form also builds one
 * English-style gloss line with non-manual tags. The caller sets targetSigns before showing the
 * form. Load looks up each sign through SignFinder, fills in found entries from Db, builds one
 * text box and label per slot and then calls DisplayEnglish. _dictResults is shared state:
 * SignPictureBox_Paint reads it to draw each slot, so it must be filled before painting. Slot i
 * starts at 162·i pixels, which is a box width plus one gap.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


namespace DalveVex
{
    public partial class SWtoEnglishForm : Form
    {
        public Sign targetSign;
        /// <summary>
        /// These are the input signs. The list must be set and non-empty before the form loads,
        /// otherwise Load shows a message and closes the form.
        /// </summary>
        public List<Sign> targetSigns;
        /// <summary>
        /// Holds one result per entry of targetSigns, in the same order. A placeholder result
        /// carries SignID 0 and is painted as an empty white slot.
        /// </summary>
        private List<SFResult> _dictResults;

        const int SignBoxWidth = 150;
        const int SignBoxHeight = 150;
        const int SignBoxLeft = 12;
        const int SignBoxTop = 12;
        const int SignBoxGap = 12;

        const int VSpace = 12;

        const int EnTextBoxLeft = 12;
        /// <summary>
        /// The text boxes sit one gap below the sign boxes: 12 + 150 + 12 = 174.
        /// </summary>
        const int EnTextBoxTop = SignBoxTop + SignBoxHeight + VSpace;
        const int EnTextBoxWidth = SignBoxWidth;
        const int EnTextBoxHeight = 38;


        const int SimLabelLeft = 54;
        /// <summary>
        /// The similarity labels sit below the text boxes: 174 + 38 + 12 = 224.
        /// </summary>
        const int SimLabelTop = EnTextBoxTop + EnTextBoxHeight + VSpace;
        const int SimLabelWidth = 62;
        const int SimLabelHeight = 18;

        /// <summary>
        /// The panel is wide enough for four slots: 12 + 4 × 162 = 660.
        /// </summary>
        const int PanelWidth = SignBoxLeft + 4 * (SignBoxWidth + SignBoxGap);
        const int PanelHeight = 272;

        const int SWtoEnglishFormWidth = PanelWidth + 17;
        const int SWtoEnglishFormHeight = PanelHeight;

        const int EnglishTextLeft = SignBoxLeft;
        const int EnglishTextTop = PanelHeight + VSpace;

        private Size _minFormSize;
        private Size _maxFormSize;

        const int MaxFormWidth = 1920;

        /// <summary>
        /// The narrowest allowed form still shows two slots: 12 + 2 × 162 + 17 = 353.
        /// </summary>
        const int MinFormWidth = EnglishTextLeft + 2 * (SignBoxWidth + SignBoxGap) + 17;

        private TextBox[] _enTextBoxes;
        private Label[] _simLabels;

        public SWtoEnglishForm()
        {
            InitializeComponent();

            // These are scale factors relative to 96 DPI; at 120 DPI both become 1.25.
            Graphics gr = this.CreateGraphics();
            _dpiScaleX = (float)(gr.DpiX / 96.0);
            _dpiScaleY = (float)(gr.DpiY / 96.0);
            gr.Dispose();

            // The extra height is 25 only at exactly 125% vertical scaling and 110 otherwise. Both
            // size limits use this one height, so the form can only be resized horizontally. At
            // 1.25 the height is (272 + 25) × 1.25 = 371 pixels.
            int height = PanelHeight + ((_dpiScaleY == 1.25) ? 25 : 110);
            _minFormSize = new Size(MinFormWidth, (int)(height * _dpiScaleY));
            _maxFormSize = new Size(MaxFormWidth, (int)(height * _dpiScaleY));
        }
        float _dpiScaleX;
        float _dpiScaleY;

        //2021-07-29 cleaned up
        private void SWtoEnglishForm_Load(object sender, EventArgs e)
        {
            SignFinder sf = new SignFinder();
            sf.LoadSignsFromDb();

            if( targetSigns.Count == 0 )
            {
                MessageBox.Show("検索対象の単語が設定されていません");
                Close();
                return;
            }

            // 日本語: 辞書データを作る
            _dictResults = new List<SFResult>();
            for( int i = 0; i < targetSigns.Count; i++ )
            {
                // A sign with no symbols skips the lookup and gets a placeholder instead: SignID
                // 0, similarity 0, and a single space for both gloss and meaning. This way every
                // input sign keeps its own slot.
                if( targetSigns[i].Symbols.Count != 0 )
                {
                    _dictResults.Add(sf.LookupJslJaDic(targetSigns[i]));
                } else
                {
                    SFResult result = new SFResult
                    {
                        SignID = 0,
                        Similarity = 0.0,
                        Gloss = " ",
                        Meaning = " "
                    };

                    _dictResults.Add(result);
                }
            }

            if( _dictResults.Count < targetSigns.Count )
            {
                MessageBox.Show("類似した単語が辞書に登録されていないものがあります");
                return;
            }


            for( int i = 0; i < _dictResults.Count; i++ )
            {
                // A result found in the dictionary is rebuilt from Db. The rebuilt Sign is used
                // for drawing, and its meanings and gloss replace the values from the lookup.
                if( _dictResults[i].SignID != 0 )
                {
                    int TargetSignID = _dictResults[i].SignID;
                    DBSign ds = Db.GetDbSign(TargetSignID);

                    List<DbIswa> dbis = Db.GetSpelling(TargetSignID);

                    Sign dsgn = new Sign(ds, dbis);

                    dsgn.Meanings = Db.GetMeanings(TargetSignID);

                    _dictResults[i].Sign = dsgn;
                    _dictResults[i].Meaning = "";
                    if( dsgn.Meanings != null )
                    {
                        foreach( string s in dsgn.Meanings )
                        {
                            _dictResults[i].Meaning += s + "　";
                        }
                    }

                    dsgn.Gloss = Db.GetGloss(TargetSignID);
                    _dictResults[i].Gloss = dsgn.Gloss;
                }
            }

            // 日本語: 英語表記を表示する

            DisplayEnglish(_dictResults);

            // 日本語：コントロールを作る
            if( null != _enTextBoxes )
            {
                // Controls left over from an earlier call are disposed before new arrays are
                // built, because the combo-box handler can run Load again.
                foreach( TextBox tb in _enTextBoxes )
                {
                    this.Controls.Remove(tb);
                    tb.Dispose();
                }
            }
            if( null != _simLabels )
            {
                foreach( Label l in _simLabels )
                {
                    this.Controls.Remove(l);
                    l.Dispose();
                }
            }

            _enTextBoxes = new TextBox[_dictResults.Count];
            _simLabels = new Label[_dictResults.Count];

            this.SuspendLayout();

            // The picture box gets one 162-pixel slot per result, so three results make it 486
            // pixels wide.
            SignPictureBox.Width = (SignBoxWidth + SignBoxGap) * _dictResults.Count;
            SignPictureBox.Height = SignBoxHeight;
            SignPictureBox.Left = SignBoxLeft;
            SignPictureBox.Top = SignBoxTop;

            this.MinimumSize = _minFormSize;

            this.MaximumSize = _maxFormSize;

            this.Height = SWtoEnglishFormHeight;
            Panel.Height = SWtoEnglishFormHeight;

            // 日本語: 辞書データを表示する
            for( int i = 0; i < _dictResults.Count; i++ )
            {
                // The text box for slot i starts at x = 12 + 162·i. This lines it up with the sign
                // drawn at 162·i inside the picture box, which itself sits at x = 12.
                _enTextBoxes[i] = new TextBox
                {
                    Location = new System.Drawing.Point(EnTextBoxLeft + (EnTextBoxWidth + SignBoxGap) * i, EnTextBoxTop),
                    Size = new System.Drawing.Size(EnTextBoxWidth, EnTextBoxHeight),
                    Multiline = true,
                    TabStop = false,
                    ReadOnly = true,
                    Text = _dictResults[i].Meaning
                };
                Panel.Controls.Add(_enTextBoxes[i]);

                // Each label is shifted 54 pixels into its slot, using the same 162-pixel step as
                // the text boxes.
                _simLabels[i] = new Label
                {
                    Location = new System.Drawing.Point(SimLabelLeft + (EnTextBoxWidth + SignBoxGap) * i, SimLabelTop),
                    Size = new System.Drawing.Size(SimLabelWidth, SimLabelHeight)
                };

                double simx = _dictResults[i].Similarity;

                float simf;
                // The similarity is parsed back from its string form and shows 0.000 if that parse
                // fails. "F3" rounds to three decimals, so 0.87654 shows as 0.877.
                if( !float.TryParse(simx.ToString(), out simf) )
                    simf = 0.0f;

                _simLabels[i].Text = simf.ToString("F3");
                Panel.Controls.Add(_simLabels[i]);
            }

            // 日本語: 英語表現を表示(行の左端からの位置の変更)
            englishText.Left = EnglishTextLeft;
            englishText.Top = EnglishTextTop;
            this.ResumeLayout();
        }

        /// <summary>
        /// 日本語: 手話を描画
        /// </summary>
        private void SignPictureBox_Paint(object sender, PaintEventArgs e)
        {
            // Every slot is cleared to white, but only results with a nonzero SignID have a Sign
            // to draw.
            for( int i = 0; i < _dictResults.Count; i++ )
            {
                int left = (SignBoxWidth + SignBoxGap) * i;
                e.Graphics.FillRectangle(System.Drawing.Brushes.White, left, 0, SignBoxWidth, SignBoxHeight);
                if( _dictResults[i].SignID != 0 )
                {
                    DrawSign(e.Graphics, _dictResults[i].Sign, left, 0);
                }
            }
        }

        /// <summary>
        /// 手話の描画
        /// </summary>
        /// <param name="gr"></param>
        /// <param name="sign"></param>
        /// <param name="x">左端の位置</param>
        /// <param name="y">上端の位置</param>
        public void DrawSign(Graphics gr, Sign sign, int x, int y)
        {
            // Each symbol is drawn at its own offset from the top-left corner of the slot.
            foreach( ISWA s in sign.Symbols )
            {
                gr.DrawImage(s.Img, x + s.Left, y + s.Top);
            }
        }

        private void ComboBoxNSigns_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs the whole load again, which rebuilds the results, the controls and the gloss
            // text.
            SWtoEnglishForm_Load(sender, e);
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Builds one line of glosses, adding tags taken from each result's NMS value, and appends
        /// it to englishText.
        /// </summary>
        public void DisplayEnglish(List<SFResult> dicResults)
        {
            string temp = "";
            int num = 0;
            List<int> q = new List<int>();
            for( int i = 0; i < dicResults.Count; i++ )
            {
                // The first pass counts sentence end markers. q[i] is 1 when sentence i ends with
                // qMark and 0 when it ends with period.
                if( dicResults[i].NMS == "qMark" )
                {
                    num++;
                    q.Add(1);
                } else if( dicResults[i].NMS == "period" )
                {
                    num++;
                    q.Add(0);
                }
            }


            if( num > 0 )
            {
                int k = 0;
                // Each sentence uses the signs from k up to and including its end marker. For
                // example, NMS values [raiseEyebrows, none, qMark] with glosses A, B and C give
                // "A<topic><y/n-q> B C ".
                for( int i = 0; i < num; i++ )
                {
                    int j = 0;
                    do
                    {
                        temp += dicResults[k].Gloss;
                        // j counts signs within the current sentence, so <topic> is added for
                        // raised eyebrows only on the first sign of a sentence.
                        if( (dicResults[k].NMS == "raiseEyebrows") && (j == 0) )
                        {
                            temp += "<topic>";
                        }
                        // The question tags are added only inside sentences that end with qMark.
                        // In a sentence ending with period, raised eyebrows fall through to the
                        // plain space.
                        if( (dicResults[k].NMS == "raiseEyebrows") && (q[i] == 1) )
                        {
                            temp += "<y/n-q> ";
                        } else if( (dicResults[k].NMS == "lowerEyebrows") && (q[i] == 1) )
                        {
                            temp += "<wh-q> ";
                        } else if( dicResults[k].NMS == "shakeHead" )
                        {
                            temp += "<neg> ";

                        } else if( dicResults[k].NMS == "qMark" || dicResults[k].NMS == "period" )
                        {
                            // The marker's sign closes the sentence, and k is moved past it before
                            // the loop ends so the next sentence starts after it.
                            temp += " ";
                            k++;
                            break;

                        } else
                        {
                            temp += " ";
                        }
                        k++;
                        j++;
                    } while( true );
                }
                // Signs after the last end marker are appended with no NMS tags, a space after
                // each gloss.
                for( int i = k; i < dicResults.Count; i++ )
                {
                    temp += dicResults[i].Gloss + " ";
                }
            } else
            {
                // With no end markers there are no question tags. Raised eyebrows add <topic> only
                // on the very first sign, while shakeHead still adds <neg>.
                for( int k = 0; k < dicResults.Count; k++ )
                {
                    temp += dicResults[k].Gloss;
                    if( (dicResults[k].NMS == "raiseEyebrows") && (k == 0) )
                    {
                        temp += "<topic> ";
                    } else if( dicResults[k].NMS == "shakeHead" )
                    {
                        temp += "<neg> ";
                    } else
                    {
                        temp += " ";
                    }
                }
            }
            // AppendText adds to any text already in the box instead of replacing it.
            englishText.AppendText(temp);
        }
    }
}
