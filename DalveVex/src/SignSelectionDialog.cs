/*
 * Lets the user choose one of up to ten candidate signs, or keep the current one. The caller sets
 * CandidateSignIDs before showing the dialog. Load turns each ID into a Sign or Compound from Db
 * and skips any that fail to load. Signs are painted in 150-pixel slots every 160 pixels, and
 * clicking a slot moves the highlight and enables Replace. Replace returns the clicked sign, Keep
 * returns ID 0 and null with OK, and Cancel returns Cancel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DalveVex
{
    public partial class SignSelectionDialog : Form
    {
        const int SignSep = 10;

        /// <summary>
        /// Holds the IDs supplied by the caller. Only the first SignSep (10) entries are tried.
        /// </summary>
        List<int> candidateSignIDs_ = new List<int>();
        List<Sign> candidateSigns_ = new List<Sign>();

        /// <summary>
        /// Holds the committed choice, which is read after the dialog closes. The currently… fields
        /// only track the latest click until Replace copies them across.
        /// </summary>
        int selectedSignID_;
        int currentlySelectedSignID_;
        Sign selectedSign_;
        Sign currentlySelectedSign_;

        /// <summary>
        /// Holds the index of the highlighted slot; -1 means nothing is highlighted yet.
        /// </summary>
        int cursor_ = -1;

        public List<int> CandidateSignIDs
        {
            set { candidateSignIDs_ = value; }
        }

        public int SelectedSignID
        {
            get { return selectedSignID_; }
        }

        public Sign SelectedSign
        {
            get { return selectedSign_; }
        }

        public SignSelectionDialog()
        {
            InitializeComponent();
        }

        private void ReplaceButton_Click(object sender, EventArgs e)
        {
            selectedSignID_ = currentlySelectedSignID_;
            selectedSign_ = currentlySelectedSign_;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void SignSelectionDialog_Load(object sender, EventArgs e)
        {
            int nCand = 0;

            for( int i = 0; i < candidateSignIDs_.Count && i < SignSep; i++ )
            {
                // The ID decides whether a Compound or a plain Sign is built. An ID that fails
                // LoadSignFromDB is left out, so slot indexes follow the loaded signs rather than
                // the input IDs.
                Sign s = Db.IsCompound(candidateSignIDs_[i]) ? new Compound() : new Sign();

                if( s.LoadSignFromDB(candidateSignIDs_[i]) )
                {
                    candidateSigns_.Add(s);
                    s.JJS = Db.GetDbSign(candidateSignIDs_[i]);
                    nCand++;
                }
            }

            // The picture box is widened only when there are two or more candidates. With three,
            // the width is 3 × 150 + 2 × 10 = 470 and the form is 510 wide.
            if( nCand > 1 )
            {
                int w = nCand * 150 + (nCand - 1) * SignSep;

                pictureBox1.Width = w;
                this.Width = 40 + w;
                this.Refresh();
            }
        }

        private void PictureBox1_Paint(object sender, PaintEventArgs e)
        {
            for( int i = 0; i < candidateSigns_.Count; i++ )
            {
                // The highlighted slot is filled light cyan and every other slot white.
                Brush br = (i == cursor_) ? Brushes.LightCyan : Brushes.White;
                e.Graphics.FillRectangle(br, i * 160, 0, 150, 150);
            }

            for( int i = 0; i < candidateSigns_.Count; i++ )
            {
                DrawSign(e.Graphics, candidateSigns_[i], i * 160);
            }
        }

        public void DrawSign(Graphics gr, Sign sign, int x)
        {
            if( !sign.IsCompound )
            {
                foreach( ISWA s in sign.Symbols )
                {
                    gr.DrawImage(s.Img, x + s.Left, s.Top);
                }
            } else
            {
                // A compound is centred vertically in the 150-pixel box. A sign 100 pixels tall
                // starts at y = 25, and a sign taller than the box starts at 0.
                int top = (150 - sign.Height) / 2;
                if( top < 0 ) top = 0;

                for( int c = 0; c < sign.Constituents.Count; c++ )
                {
                    Sign cs = sign.Constituents[c];
                    foreach( ISWA s in cs.Symbols )
                    {
                        // Each constituent is moved up by its own TopMost and then down by its
                        // offset's Y value.
                        gr.DrawImage(s.Img, x + s.Left, top + s.Top - cs.TopMost + sign.Offsets[c].Y);
                    }
                }
            }

            // The gloss text is drawn near the bottom of each slot, at y = 130.
            string gl = sign.JJS.ToString(TagStyle.Default);
            using (Font fo = new Font("Meiryo", 10))
                gr.DrawString(gl, fo, Brushes.Black, x, 130);
        }

        /// <summary>
        /// image selection
        /// </summary>
        private void PictureBox1_MouseClick(object sender, MouseEventArgs e)
        {
            // The click is mapped to a slot index. x = 335 gives slot 2, since 335 % 160 = 15 lies
            // inside the box. x = 155 lands in the gap and is ignored.
            int x = e.X / 160;

            if( (e.X % 160) < 150 && x < candidateSigns_.Count )
            {
                cursor_ = x;
                currentlySelectedSignID_ = candidateSigns_[cursor_].JJS.SignId;
                currentlySelectedSign_ = candidateSigns_[cursor_];
                this.Refresh();
                ReplaceButton.Enabled = true;
            }
        }

        private void KeepButton_Click(object sender, EventArgs e)
        {
            // Keep still closes with OK, so the caller tells it apart from Replace by the ID being
            // 0 and the sign being null.
            selectedSignID_ = 0;
            selectedSign_ = null;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
