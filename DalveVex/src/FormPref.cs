/*
 * Lets the user edit the program's stored settings for on-screen layout, printing, dictionary
 * files and sign pictures, working directly on Properties.Settings.Default. On load, the stored
 * values are copied into the controls and into private fields for the gloss colors and the comment
 * font. The browse, color and font buttons change only those controls and fields. OK copies
 * everything back, updates the shared ISWA.showHandColor flag, clears SignFinder.DictSigns when
 * the dictionary choice changes, and saves to disk. Default resets settings in memory and records
 * their earlier values, which OnFormClosed writes back whenever the dialog closes without OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace DalveVex
{
    public partial class FormPref : Form
    {
        // Shared converters
        private static FontConverter fontConverter = new FontConverter();

        // Private fields
        private string _glossColorStr; // Contains the color in a string
        /// <summary>
        /// Like _glossColorStr, this holds the text form that ColorConverter produces. It is set
        /// from the stored setting on load and replaced only by a confirmed pick in the print gloss
        /// color dialog or by Default.
        /// </summary>
        private string _prtGlossColorStr; // Contains the print gloss color in a string
        /// <summary>
        /// Null until FormPref_Load runs, so CommentFont returns null if it is read before the form
        /// has loaded.
        /// </summary>
        private Font _commentFont = null;
        /// <summary>
        /// The comment text color is kept as a Color here and is turned into a string by
        /// ColorConverter only when OK stores it.
        /// </summary>
        private Color _commentColor;
        /// <summary>
        /// Stays null until Default is first pressed; the keys are setting names.
        /// </summary>
        private Dictionary<string, object> _settingsBeforeDefault; // what Default replaced, put back unless OK

        // Public properties
        public Font CommentFont
        {
            // Returns the last font picked in this dialog whether or not OK was pressed, because
            // Cancel does not reset the field.
            get { return this._commentFont; }
        }
        public Brush CommentBrush
        {
            // Each read builds a new SolidBrush from the current comment color, so every caller
            // gets its own brush rather than a shared one.
            get { return new SolidBrush(this._commentColor); }
        }


        public FormPref()
        {
            // Builds the controls from the designer code; their values are not filled in until the
            // Load event.
            InitializeComponent();
        }

        /// <summary>
        /// Runs when the form is first shown and copies every stored setting into its control, with
        /// numbers shown as their ToString text.
        /// </summary>
        private void FormPref_Load(object sender, EventArgs e)
        {
            ColorConverter colorConv = new ColorConverter();
            
            // gloss color
            _glossColorStr = Properties.Settings.Default.GlossColorStr;
            // The button's text color previews the stored gloss color. ConvertFromString reads the
            // same format that ConvertToString writes in the color pickers.
            this.buttonGlossColor.ForeColor =
                (Color)colorConv.ConvertFromString(_glossColorStr);
            _prtGlossColorStr = Properties.Settings.Default.PrtGlossColorStr;
            this.buttonPrtGlossColor.ForeColor =
                (Color)colorConv.ConvertFromString(_prtGlossColorStr);
            
            this.comboBoxLineSep.Text = Properties.Settings.Default.LineSpace.ToString();
            this.comboBoxMinSignsSep.Text = Properties.Settings.Default.MinSignSpace.ToString();
            this.textBoxSignBoxWidth.Text = Properties.Settings.Default.SignBoxWidth.ToString();
            this.textBoxSignBoxHeight.Text = Properties.Settings.Default.SignBoxHeight.ToString();

            this.checkBoxShowGloss.Checked = Properties.Settings.Default.ShowGloss;
            this.checkBoxShowHandColor.Checked = Properties.Settings.Default.ShowHandColor;
            // Pushes the stored hand color flag into ISWA's static field at load, before the user
            // changes anything; OK sets it again from the checkbox.
            ISWA.showHandColor = Properties.Settings.Default.ShowHandColor;
            this.checkBoxShowSignFrame.Checked = Properties.Settings.Default.ShowSignFrame;
            this.checkBoxShowBorder.Checked = Properties.Settings.Default.ShowBorder;
            this.checkBoxCentering.Checked = Properties.Settings.Default.AutoCentering;

            this.checkBoxPrtVerticalRule.Checked = Properties.Settings.Default.PrtVerticalRules;
            this.checkBoxPrtGloss.Checked = Properties.Settings.Default.PrtGlosses;
            this.checkBoxPrtBorder.Checked = Properties.Settings.Default.PrtBorders;

            this.comboBoxPrtLineSep.Text = Properties.Settings.Default.PrtLineSpacing.ToString();
            this.comboBoxPrtSignSep.Text = Properties.Settings.Default.PrtMinSignSpacing.ToString();

            // comment font
            this.checkBoxShowComment.Checked = Properties.Settings.Default.ShowComment;
            // The stored string is parsed by the shared FontConverter, the same converter OK uses
            // to write it, so the format read here matches what is saved.
            this._commentFont = (Font)fontConverter.ConvertFromString(
                Properties.Settings.Default.CommentFontStr);
            this.buttonCommentFont.Font = this._commentFont;
            this._commentColor = (Color)colorConv.ConvertFromString(
                Properties.Settings.Default.CommentColorStr);
            this.buttonCommentFont.ForeColor = this._commentColor;
            
            // comment placement
            if (Properties.Settings.Default.VerticalComment)
                this.radioButtonComRight.Checked = true;
            else
                this.radioButtonComBottom.Checked = true;
            
            // writing direction
            if(Properties.Settings.Default.VerticalWriting)
                this.radioButtonVertical.Checked = true;
            else
                this.radioButtonHorizontal.Checked = true;

            // dictionary
            this.textBoxDBPath.Text = Properties.Settings.Default.DefaultDictPath;
            this.textBoxDB2Path.Text = Properties.Settings.Default.AltDictPath;
            if (Properties.Settings.Default.UseAltDict)
                this.secondaryDicRadioButton.Checked = true;
            else
                this.primaryDicRadioButton.Checked = true;

            // sign pictures
            this.textBoxSignPicPath.Text = Properties.Settings.Default.SignPicPath;
            // ShowSignPics is forced false in memory when HasSignPics is false. This happens on
            // load, whether or not OK is pressed, though it reaches disk only when Save runs.
            this.checkBoxShowSignPictures.Checked = Properties.Settings.Default.ShowSignPics;
            this.checkBoxShowSignPictures.Enabled = Properties.Settings.Default.HasSignPics;
            if (!this.checkBoxShowSignPictures.Enabled) Properties.Settings.Default.ShowSignPics = false;
        }
        
        // BUTTON EVENT HANDLERS
        // ---------------------

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // Copies each control back into the settings. Nothing here checks ranges, so any
            // integer text, including 0 or a negative number, is stored as typed.
            Properties.Settings.Default.AutoCentering = this.checkBoxCentering.Checked;
            // A size or spacing field that is empty or not a number keeps its stored value.
            int n;
            // Example: "120" stores 120 and "-3" stores -3, while "12.5" fails TryParse and the
            // previous SignBoxWidth is written back unchanged.
            Properties.Settings.Default.SignBoxWidth =
                int.TryParse(this.textBoxSignBoxWidth.Text, out n) ? n : Properties.Settings.Default.SignBoxWidth;
            Properties.Settings.Default.SignBoxHeight =
                int.TryParse(this.textBoxSignBoxHeight.Text, out n) ? n : Properties.Settings.Default.SignBoxHeight;
            Properties.Settings.Default.MinSignSpace =
                int.TryParse(comboBoxMinSignsSep.Text, out n) ? n : Properties.Settings.Default.MinSignSpace;
            Properties.Settings.Default.LineSpace =
                int.TryParse(comboBoxLineSep.Text, out n) ? n : Properties.Settings.Default.LineSpace;

            Properties.Settings.Default.ShowHandColor = this.checkBoxShowHandColor.Checked;
            // Keeps ISWA's static copy in step with the saved flag, so code reading
            // ISWA.showHandColor sees the new value without reloading settings.
            ISWA.showHandColor = Properties.Settings.Default.ShowHandColor;
            
            // These strings change only after a confirmed pick in a color dialog; otherwise the
            // values loaded on open or reset by Default are written back.
            Properties.Settings.Default.GlossColorStr = _glossColorStr;
            Properties.Settings.Default.PrtGlossColorStr = _prtGlossColorStr;
            Properties.Settings.Default.ShowGloss = this.checkBoxShowGloss.Checked;
            
            Properties.Settings.Default.ShowSignFrame = this.checkBoxShowSignFrame.Checked;
            Properties.Settings.Default.ShowBorder = this.checkBoxShowBorder.Checked;

            Properties.Settings.Default.PrtVerticalRules = this.checkBoxPrtVerticalRule.Checked;
            Properties.Settings.Default.PrtGlosses = this.checkBoxPrtGloss.Checked;
            Properties.Settings.Default.PrtBorders = this.checkBoxPrtBorder.Checked;
            Properties.Settings.Default.PrtLineSpacing =
                int.TryParse(this.comboBoxPrtLineSep.Text, out n) ? n : Properties.Settings.Default.PrtLineSpacing;
            Properties.Settings.Default.PrtMinSignSpacing =
                int.TryParse(this.comboBoxPrtSignSep.Text, out n) ? n : Properties.Settings.Default.PrtMinSignSpacing;

            // Comment font
            Properties.Settings.Default.ShowComment = this.checkBoxShowComment.Checked;
            // Written in the FontConverter text form that FormPref_Load parses.
            Properties.Settings.Default.CommentFontStr = 
                fontConverter.ConvertToString(this._commentFont);
            ColorConverter colorConv = new ColorConverter();
            Properties.Settings.Default.CommentColorStr =
                colorConv.ConvertToString(this._commentColor);

            // Comment placement
            Properties.Settings.Default.VerticalComment = this.radioButtonComRight.Checked;
            // Writing direction
            Properties.Settings.Default.VerticalWriting = this.radioButtonVertical.Checked;

            // Dictionaries
            Properties.Settings.Default.DefaultDictPath = this.textBoxDBPath.Text;
            Properties.Settings.Default.AltDictPath = this.textBoxDB2Path.Text;
            // The comparison must run before UseAltDict is overwritten two lines below; after that
            // the old choice is gone and a switch could not be detected.
            if (Properties.Settings.Default.UseAltDict != this.secondaryDicRadioButton.Checked)
                SignFinder.DictSigns = null; // force reload
            Properties.Settings.Default.UseAltDict = this.secondaryDicRadioButton.Checked;

            // Sign pictures
            Properties.Settings.Default.SignPicPath = this.textBoxSignPicPath.Text;
            Properties.Settings.Default.ShowSignPics = this.checkBoxShowSignPictures.Checked;

            // Setting DialogResult on a modal form closes it once this handler returns.
            // OnFormClosed then sees OK, so the saved values stay and the recorded pre-Default
            // values are not restored.
            this.DialogResult = DialogResult.OK;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Brings all settings back to their defaults in memory but keeps BaseDir, TempDir and the
        /// three file paths, then refills the controls.
        /// </summary>
        private void ButtonDefault_Click(object sender, EventArgs e)
        {
            // preserve important settings that should not be reset
            string baseDir = Properties.Settings.Default.BaseDir;
            // Directory settings are captured before the reset because no control in this dialog can
            // restore them.
            string tempDir = Properties.Settings.Default.TempDir;
            string defaultDictPath = Properties.Settings.Default.DefaultDictPath;
            string altDictPath = Properties.Settings.Default.AltDictPath;
            string signPicPath = Properties.Settings.Default.SignPicPath;

            // Every user setting goes back to its default in memory, including the folder and
            // database paths. Those paths were copied into locals above so they can be written back
            // straight away. The values from before are kept for OnFormClosed.
            if (_settingsBeforeDefault == null) _settingsBeforeDefault = new Dictionary<string, object>();
            foreach (SettingsProperty p in Properties.Settings.Default.Properties)
            {
                // Only the first value seen for each name is kept, so pressing Default twice still
                // remembers the settings from before the first press. Example: if ShowGloss is
                // true, the first press records true and sets the default; a second press finds
                // the key already there and leaves true recorded.
                if (!_settingsBeforeDefault.ContainsKey(p.Name)) _settingsBeforeDefault[p.Name] = Properties.Settings.Default[p.Name];
                // Each DefaultValue is the default's text form, which the TypeDescriptor converter
                // for the setting's own type turns back into that type; for example, "5" becomes
                // an int for an int setting.
                Properties.Settings.Default[p.Name] = TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString((string)p.DefaultValue);
            }

            // Writes back the values copied before the loop, undoing the reset for these five
            // settings only.
            Properties.Settings.Default.BaseDir = baseDir;
            Properties.Settings.Default.TempDir = tempDir;
            Properties.Settings.Default.DefaultDictPath = defaultDictPath;
            Properties.Settings.Default.AltDictPath = altDictPath;
            Properties.Settings.Default.SignPicPath = signPicPath;

            // The controls are refilled from the defaults just restored. Nothing is written to
            // disk until OK calls Save, and closing without OK puts the old values back.
            this.checkBoxCentering.Checked = Properties.Settings.Default.AutoCentering;
            this.checkBoxShowHandColor.Checked = Properties.Settings.Default.ShowHandColor;
            this.textBoxSignBoxWidth.Text = Properties.Settings.Default.SignBoxWidth.ToString();
            this.textBoxSignBoxHeight.Text = Properties.Settings.Default.SignBoxHeight.ToString();
            this.comboBoxMinSignsSep.Text = Properties.Settings.Default.MinSignSpace.ToString();
            this.comboBoxLineSep.Text = Properties.Settings.Default.LineSpace.ToString();
            this.checkBoxShowGloss.Checked = Properties.Settings.Default.ShowGloss;
            this.checkBoxShowSignFrame.Checked = Properties.Settings.Default.ShowSignFrame;
            this.checkBoxShowBorder.Checked = Properties.Settings.Default.ShowBorder;

            this.checkBoxPrtVerticalRule.Checked = Properties.Settings.Default.PrtVerticalRules;
            this.checkBoxPrtGloss.Checked = Properties.Settings.Default.PrtGlosses;
            this.checkBoxPrtBorder.Checked = Properties.Settings.Default.PrtBorders;
            this.comboBoxPrtLineSep.Text = Properties.Settings.Default.PrtLineSpacing.ToString();
            this.comboBoxPrtSignSep.Text = Properties.Settings.Default.PrtMinSignSpacing.ToString();

            _glossColorStr = Properties.Settings.Default.GlossColorStr;
            // Here the default string is read as a color name through Color.FromName, not through
            // ColorConverter as in FormPref_Load.
            this.buttonGlossColor.ForeColor = 
                Color.FromName(_glossColorStr);
            _prtGlossColorStr = Properties.Settings.Default.PrtGlossColorStr;
            this.buttonPrtGlossColor.ForeColor = Color.FromName(_prtGlossColorStr);

            this.checkBoxShowComment.Checked = Properties.Settings.Default.ShowComment;
            // The default CommentFontStr is used as a family name for a new 9-point font rather
            // than parsed by the FontConverter.
            this._commentFont = 
                new Font(Properties.Settings.Default.CommentFontStr, 9F);
            this._commentColor = Color.FromName(Properties.Settings.Default.CommentColorStr);
            this.buttonCommentFont.Font = this._commentFont;
            this.buttonCommentFont.ForeColor = this._commentColor;

            // The radio buttons mirror the reset VerticalComment and VerticalWriting values, while
            // the path text boxes keep what they showed before.
            this.radioButtonComRight.Checked =
                Properties.Settings.Default.VerticalComment;
            this.radioButtonVertical.Checked =
                Properties.Settings.Default.VerticalWriting;

            // dictionaries
            if (Properties.Settings.Default.UseAltDict)
                this.secondaryDicRadioButton.Checked = true;
            else
                this.primaryDicRadioButton.Checked = true;

            // sign pictures
            this.checkBoxShowSignPictures.Checked =
                Properties.Settings.Default.ShowSignPics;
        }

        /// <summary>
        /// Cancel only sets DialogResult; undoing Default's changes is left to OnFormClosed.
        /// </summary>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Runs on every way the form closes, including after OK, and the DialogResult check is
        /// what keeps the OK values. A change made outside Default, such as ShowSignPics forced off
        /// on load, is not in the record and is not undone.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Closed without OK (Cancel, Esc or the close box): the settings that Default
            // replaced are put back as they were.
            if (this.DialogResult != DialogResult.OK && _settingsBeforeDefault != null)
                foreach (KeyValuePair<string, object> s in _settingsBeforeDefault)
                    Properties.Settings.Default[s.Key] = s.Value;
            base.OnFormClosed(e);
        }

        private void ButtonDBref_Click(object sender, EventArgs e)
        {
            // Suggests a file name and starts in BaseDir. The chosen path only lands in the text
            // box and reaches the settings on OK.
            this.openFileDialog1.FileName = "swdic.db";
            this.openFileDialog1.InitialDirectory = Properties.Settings.Default.BaseDir;
            this.openFileDialog1.Filter = "SQLite (*.db)|*.db|All files (*.*)|*.*";
            this.openFileDialog1.FilterIndex = 0;
            this.openFileDialog1.Title = "Choose dictionary file";
            // RestoreDirectory puts the process's current directory back after the dialog closes,
            // so browsing does not change how relative paths resolve elsewhere.
            this.openFileDialog1.RestoreDirectory = true;

            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                this.textBoxDBPath.Text = this.openFileDialog1.FileName;
            }
        }

        private void ButtonDB2Ref_Click(object sender, EventArgs e)
        {
            // FileName is not set here, so the shared openFileDialog1 shows whatever name the last
            // browse left, or its designer value.
            this.openFileDialog1.InitialDirectory = Properties.Settings.Default.BaseDir;
            this.openFileDialog1.Filter = "SQLite (*.db)|*.db|All files (*.*)|*.*";
            this.openFileDialog1.FilterIndex = 0;
            this.openFileDialog1.Title = "Choose alternate dictionary file";
            this.openFileDialog1.RestoreDirectory = true;

            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                this.textBoxDB2Path.Text = this.openFileDialog1.FileName;
            }
        }

        private void ButtonSignPicRef_Click(object sender, EventArgs e)
        {
            // Follows the same steps as ButtonDBref_Click but writes the choice into the sign
            // picture path box.
            this.openFileDialog1.FileName = "signpic.db";
            this.openFileDialog1.InitialDirectory = Properties.Settings.Default.BaseDir;
            this.openFileDialog1.Filter = "SQLite (*.db)|*.db|All files (*.*)|*.*";
            this.openFileDialog1.FilterIndex = 0;
            this.openFileDialog1.Title = "Choose sign picture database file";
            this.openFileDialog1.RestoreDirectory = true;

            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                this.textBoxSignPicPath.Text = this.openFileDialog1.FileName;
            }
        }

        private void ButtonGlossColor_Click(object sender, EventArgs e)
        {
            ColorDialog colorDialog = new ColorDialog();
            ColorConverter colorConv = new ColorConverter();
            // The dialog opens on the stored GlossColorStr rather than on _glossColorStr, so a
            // second pick before OK starts from the saved color again. A cancelled dialog leaves
            // both the field and the button unchanged.
            colorDialog.Color =
                (Color)colorConv.ConvertFromString(
                Properties.Settings.Default.GlossColorStr);
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                _glossColorStr = colorConv.ConvertToString(colorDialog.Color);
                this.buttonGlossColor.ForeColor = colorDialog.Color;
            }
        }

        private void ButtonPrtGlossColor_Click(object sender, EventArgs e)
        {
            ColorDialog colorDialog = new ColorDialog();
            ColorConverter colorConv = new ColorConverter();
            // The dialog opens on the stored PrtGlossColorStr. The pick is kept in
            // _prtGlossColorStr and saved when OK is pressed.
            colorDialog.Color = (Color)colorConv.ConvertFromString(
                Properties.Settings.Default.PrtGlossColorStr);
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                _prtGlossColorStr = colorConv.ConvertToString(colorDialog.Color);
                this.buttonPrtGlossColor.ForeColor = colorDialog.Color;
            }
        }

        private void ButtonCommentFont_Click(object sender, EventArgs e)
        {
            // Unlike the color pickers, this dialog starts from the current fields, so an earlier
            // pick made in the same session is shown again.
            this.fontDialog1.Font = this._commentFont;
            this.fontDialog1.Color = this._commentColor;
            // FontMustExist rejects font names that are not installed, and ShowColor adds the
            // color choice that fills _commentColor.
            this.fontDialog1.FontMustExist = true;
            this.fontDialog1.ShowColor = true;
            if (this.fontDialog1.ShowDialog() == DialogResult.OK)
            {
                // Both the button preview and the fields change, and the fields are what OK
                // converts and saves.
                this.buttonCommentFont.Font = this.fontDialog1.Font;
                this.buttonCommentFont.ForeColor = this.fontDialog1.Color;
                this._commentFont = this.fontDialog1.Font;
                this._commentColor = this.fontDialog1.Color;
            }
        }
    }
}
