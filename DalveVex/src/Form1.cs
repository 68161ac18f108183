/*
 * Runs the editor's main window. On load it fills in the settings paths, loads the symbol archive,
 * chooses the dictionary path and builds the layout manager and the palette. After that it turns
 * mouse, key and menu events into calls on the view-line manager, the document manager, the
 * palette and the current sign. Most edits end in UpdateView, which lays the buffer out into view
 * lines again, resizes the canvas and invalidates both picture boxes, so painting works from the
 * layout of the latest change. The handlers share some state: the armed palette symbol, the region
 * anchor for Shift selection, and two flags, one routing keys to the gloss box and one stopping
 * painting while SWML is read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DalveVex
{
    /// <summary>
    /// The main window: the document canvas, the symbol palette, the gloss box and the status bar.
    /// Every command is a few lines that call the edit engine and then relay out and repaint.
    /// </summary>
    public partial class Form1 : Form
    {
        // シンボル画像のアーカイブ
        public const string SymbolArchive = "iswa.dat";

        /// <summary>
        /// _docMgr owns the buffer, and _vlm is built over that same buffer on load. _vlm and
        /// _palette stay null until Form1_Load runs, which is why the canvas paint and resize
        /// handlers test for null first.
        /// </summary>
        internal DocumentManager _docMgr = new DocumentManager();
        internal ViewLineManager _vlm;
        internal Palette _palette;

        // パレットで選ばれた手話記号（0 なら未選択）
        internal uint _armedSymbol;

        // 範囲選択の起点（-1 なら範囲なし）
        int _regionAnchor = -1;

        /// <summary>
        /// Replaced at the start of every print run and then read by each PrintPage callback of
        /// that run.
        /// </summary>
        PrintManager _printMgr;

        // 見出し語の欄をクリックしてから Enter までは、キーをその欄に渡す
        bool _glossTyping;

        // SWML を読んでいる間（エラー表示中も）はバッファと表示行が合わないので描かない
        bool _readingSwml;

        // 開いている SignPuddle 文書の取り込みダイアログ
        internal FormPuddleDocImport _puddleImport;

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Settings paths are filled in before anything reads them. An empty BaseDir falls back
            // to the folder of the running assembly, and an empty TempDir falls back to the system
            // temp folder.
            Properties.Settings settings = Properties.Settings.Default;
            if (settings.BaseDir == "")
            {
                settings.BaseDir = Path.GetDirectoryName(typeof(Form1).Assembly.Location);
            }
            if (settings.TempDir == "")
            {
                settings.TempDir = Path.GetTempPath();
            }

            ISWA.LoadSymbols(Path.Combine(settings.BaseDir, SymbolArchive));
            // SetDbPath runs first so the table read below sees the path it chose.
            SetDbPath();
            Db.ReadTablesInBackground();

            // Layout always starts with the horizontal manager, sized to the canvas panel's client
            // area. SetPreferences then applies the saved settings to it.
            _vlm = new ViewLineManagerH(_docMgr.BufferManager, panelCanvas.ClientSize.Width, panelCanvas.ClientSize.Height);
            _vlm.SetPreferences();
            // NewDocument resets the buffer before Init sets the view up over it. NewDocument()
            // below keeps the same order.
            _docMgr.NewDocument();
            _vlm.Init();

            _palette = new Palette();
            _palette.SetRootMenu();

            UpdateView();
        }

        // 使う辞書のパスを設定から決める
        void SetDbPath()
        {
            Properties.Settings settings = Properties.Settings.Default;
            // Priority goes to the alternative dictionary when it is enabled and its path is
            // non-empty, then to the default path, and otherwise to swdic.db in BaseDir. For
            // example, UseAltDict true with an empty AltDictPath falls through to DefaultDictPath.
            if (settings.UseAltDict && settings.AltDictPath != "")
                Db.DbPath = settings.AltDictPath;
            else if (settings.DefaultDictPath != "")
                Db.DbPath = settings.DefaultDictPath;
            else
                Db.DbPath = Path.Combine(settings.BaseDir, "swdic.db");
        }

        // レイアウトし直して再描画する
        internal void UpdateView()
        {
            // Logic2view lays out every line and returns the total height. The picture box is kept
            // at least as tall as the panel, so content 300 px high in a 500 px panel still gets a
            // 500 px box.
            int height = _vlm.Logic2view();
            pictureBoxCanvas.Size = new Size(_vlm.CanvasWidth, Math.Max(height, panelCanvas.ClientSize.Height));
            Text = _docMgr.DocumentName + " - " + Application.ProductName;
            // While the user is typing in the gloss box, its text is not overwritten with the
            // current sign's gloss.
            if (!_glossTyping)
                textBoxGloss.Text = CurrentSign.JJS.ToString(TagStyle.Default);
            pictureBoxCanvas.Invalidate();
            pictureBoxPalette.Invalidate();
        }

        /// <summary>
        /// Read from the view-line manager on every access, so it follows cursor moves and sign
        /// replacements without caching.
        /// </summary>
        internal Sign CurrentSign
        {
            get { return _vlm.GetCurrentSign(); }
        }

        #region Drawing

        private void PictureBoxCanvas_Paint(object sender, PaintEventArgs e)
        {
            // Nothing is drawn before load has built the layout.
            if (_vlm == null || _readingSwml) return;
            Graphics g = e.Graphics;
            Properties.Settings settings = Properties.Settings.Default;
            // The gloss colour is parsed from its setting string on every paint, and the brush is
            // disposed at the end.
            Brush glossBrush = new SolidBrush((Color)new ColorConverter().ConvertFromString(settings.GlossColorStr));

            // Every sign of every view line is painted in its box. Selection highlight, frame and
            // gloss are each added depending on the region and the settings.
            for (int v = 0; v < _vlm.LineCount; v++)
            {
                SignString ss = _vlm.GetSignString(v);
                for (int j = 0; j < ss.SignCount; j++)
                {
                    Sign sign = ss[j];
                    Rectangle r = _vlm.GetSignBoxRectangle(v, j, false);
                    int index = _vlm.GetIndex(v, j);
                    // A negative SelectStart means there is no region. Otherwise both ends are
                    // inclusive, so SelectStart 3 with SelectEnd 5 highlights three signs.
                    if (_vlm.SelectStart >= 0 && _vlm.SelectStart <= index && index <= _vlm.SelectEnd)
                        g.FillRectangle(Brushes.LightBlue, r);
                    if (settings.ShowSignFrame)
                        g.DrawRectangle(Pens.LightGray, r);
                    if (settings.ShowGloss)
                        g.DrawString(sign.JJS.ToString(TagStyle.Default), Font, glossBrush, r.Left, r.Bottom);
                    // The sign under the cursor is skipped here and drawn after the loop, so it is
                    // painted once, on top, in its editing box.
                    if (v != _vlm.CursorLine || j != _vlm.CursorOffset)
                        DrawSign(g, sign, r.Left - sign.LeftMost, r.Top);
                }
            }

            // 編集中のサインは記号の座標どおりに、サイン枠の大きさで描く
            Sign current = CurrentSign;
            // The current box is requested with true here and in ClickCanvas, so hit tests use the
            // same rectangle that is drawn.
            Rectangle box = _vlm.GetCurrentSignBoxRectangle(true);
            DrawSign(g, current, box.Left, box.Top);
            // Each selected symbol gets a red frame one pixel outside its image.
            foreach (ISWA s in current.Symbols)
            {
                if (Sign.SelectedSymbols.Contains(s))
                    g.DrawRectangle(Pens.Red, box.Left + s.Left - 1, box.Top + s.Top - 1, s.Width + 1, s.Height + 1);
            }
            g.DrawRectangle(Pens.Blue, box);
            glossBrush.Dispose();
        }

        internal static void DrawSign(Graphics g, Sign sign, int x, int y)
        {
            // A compound draws each constituent at the offset stored for it along the writing
            // axis. A plain sign draws its symbols at their own coordinates from (x, y).
            if (sign.IsCompound)
            {
                // 縦書きでは構成語を縦に、横書きでは横に並べる
                bool vertical = Properties.Settings.Default.VerticalWriting;
                for (int c = 0; c < sign.Constituents.Count; c++)
                {
                    Sign cs = sign.Constituents[c];
                    foreach (ISWA s in cs.Symbols)
                    {
                        // In vertical writing a constituent is shifted by its Y offset and
                        // normalised by both LeftMost and TopMost. In horizontal writing it is
                        // shifted by its X offset and normalised only by LeftMost, so its symbols
                        // keep their own top.
                        if (vertical)
                            g.DrawImage(s.Img, x + s.Left - cs.LeftMost, y + sign.Offsets[c].Y + s.Top - cs.TopMost);
                        else
                            g.DrawImage(s.Img, x + sign.Offsets[c].X + s.Left - cs.LeftMost, y + s.Top);
                    }
                }
                return;
            }
            foreach (ISWA s in sign.Symbols)
                g.DrawImage(s.Img, x + s.Left, y + s.Top);
        }

        private void PictureBoxPalette_Paint(object sender, PaintEventArgs e)
        {
            if (_palette != null)
                _palette.Draw(e.Graphics);
        }

        private void PanelCanvas_Resize(object sender, EventArgs e)
        {
            if (_vlm == null) return;
            // Only the width is passed on; the height comes from the layout in UpdateView.
            _vlm.CanvasWidth = panelCanvas.ClientSize.Width;
            UpdateView();
        }

        #endregion

        #region Palette and mouse

        private void PictureBoxPalette_MouseMove(object sender, MouseEventArgs e)
        {
            // The hovered item is highlighted on every move. The hint is shown only when hints are
            // enabled and the index falls inside the hint array, so a position off any item (seq
            // below zero) keeps the last status text.
            int seq = _palette.XyToSeq(e.X, e.Y);
            _palette.SetHighlightedItem(seq);
            string[] hints = _palette.CurrentHints;
            if (Properties.Settings.Default.ShowSymbolHints && seq >= 0 && seq < hints.Length)
                statusLabel.Text = hints[seq];
            pictureBoxPalette.Invalidate();
        }

        private void PictureBoxPalette_MouseUp(object sender, MouseEventArgs e)
        {
            // A right click returns to the root menu and disarms any symbol.
            if (e.Button == MouseButtons.Right)
            {
                _palette.SetRootMenu();
                _armedSymbol = 0;
            }
            else
            {
                // The item under the pointer is highlighted first so that SetSelectedItem acts on
                // it.
                _palette.SetHighlightedItem(_palette.XyToSeq(e.X, e.Y));
                uint ret = _palette.SetSelectedItem();
                // 1 はサブメニューを開いたこと、それ以外は手話記号の番号
                _armedSymbol = (ret > 1) ? ret : 0;
            }
            pictureBoxPalette.Invalidate();
        }

        private void PictureBoxCanvas_MouseDown(object sender, MouseEventArgs e)
        {
            // A click on the canvas ends gloss typing, so keys go back to HandleKey.
            _glossTyping = false;
            ClickCanvas(e.X, e.Y, (ModifierKeys & Keys.Shift) != 0);
        }

        /// <summary>
        /// In the current sign box a click selects the symbol under it, or places the armed palette
        /// symbol; elsewhere it moves the cursor, or marks a region with Shift.
        /// </summary>
        internal void ClickCanvas(int x, int y, bool shift)
        {
            Rectangle box = _vlm.GetCurrentSignBoxRectangle(true);
            if (box.Contains(x, y))
            {
                Sign sign = CurrentSign;
                // Symbols are tested from last to first, so where images overlap, the one drawn
                // last (on top) wins.
                for (int i = sign.Symbols.Count - 1; i >= 0; i--)
                {
                    ISWA s = sign.Symbols[i];
                    if (new Rectangle(box.Left + s.Left, box.Top + s.Top, s.Width, s.Height).Contains(x, y))
                    {
                        // With Shift the click goes through SelectSymbolWithShiftKey; without it,
                        // through SelectSymbol. Either way the click returns after the first hit.
                        if (shift)
                            sign.SelectSymbolWithShiftKey(s.Id);
                        else
                            sign.SelectSymbol(s.Id);
                        UpdateView();
                        return;
                    }
                }
                // A click on empty space in the box places the armed symbol at the click point,
                // then disarms it and clears the palette selection, so each arming places one
                // symbol. With nothing armed the click only clears the symbol selection.
                if (_armedSymbol != 0)
                {
                    sign.UnselectAll();
                    _vlm.AddSymbol(new ISWA(_armedSymbol, ISWA.HAND_NONE), x, y, true);
                    _armedSymbol = 0;
                    _palette.SetSelectedItem(-1);
                }
                else
                {
                    sign.UnselectAll();
                }
                UpdateView();
                return;
            }
            // Outside the box the click becomes a cursor move. With Shift it extends the region
            // from the anchor, just as Shift plus an arrow key does.
            MoveCursor(shift, () => _vlm.MoveCursorXY(x, y, false));
        }

        #endregion

        #region Keys

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // This runs before the focused control sees the key. During gloss typing every other
            // key goes to the base handling. Otherwise HandleKey gets the first claim, and a key
            // it handles is consumed.
            if (_glossTyping)
            {
                // 見出し語の欄では、切り取り・コピー・貼り付けはその欄の文字に働く
                if (keyData == (Keys.Control | Keys.X) || keyData == (Keys.Control | Keys.C) || keyData == (Keys.Control | Keys.V))
                    return false;
            }
            else if (HandleKey(keyData))
                return true;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Keys of the canvas. Returns false for keys it does not handle.
        /// </summary>
        internal bool HandleKey(Keys keyData)
        {
            // KeyCode strips the modifier bits; Shift and Control are read from the full value.
            Keys key = keyData & Keys.KeyCode;
            bool shift = (keyData & Keys.Shift) != 0;
            bool ctrl = (keyData & Keys.Control) != 0;
            Sign sign = CurrentSign;

            // Ctrl plus an arrow without Shift nudges the selected symbols by one unit on that
            // axis. Ctrl+Shift+arrow falls through to the switch and moves the cursor, extending
            // the region.
            if (ctrl && !shift)
            {
                int dx = (key == Keys.Left) ? -1 : (key == Keys.Right) ? 1 : 0;
                int dy = (key == Keys.Up) ? -1 : (key == Keys.Down) ? 1 : 0;
                if (dx != 0 || dy != 0)
                {
                    _vlm.MoveSelectedSymbols(dx, dy);
                    UpdateView();
                    return true;
                }
            }

            switch (key)
            {
                // Tab steps the symbol selection forward, and Shift+Tab steps it back.
                case Keys.Tab:
                    if (shift)
                        sign.SelectPrevSymbol();
                    else
                        sign.SelectNextSymbol();
                    UpdateView();
                    return true;
                case Keys.A:
                    // A without Ctrl is left to the base handling.
                    if (!ctrl) return false;
                    sign.SelectAll();
                    UpdateView();
                    return true;
                case Keys.Left:
                    MoveCursor(shift, () => _vlm.MoveCursorLeft(1));
                    return true;
                case Keys.Right:
                    MoveCursor(shift, () => _vlm.MoveCursorRight(1));
                    return true;
                case Keys.Up:
                    MoveCursor(shift, () => _vlm.MoveCursorUp(1));
                    return true;
                case Keys.Down:
                    MoveCursor(shift, () => _vlm.MoveCursorDown(1));
                    return true;
                // Page Up and Page Down pass a count of 2 where the arrow keys pass 1.
                case Keys.PageUp:
                    MoveCursor(shift, () => _vlm.MoveCursorUp(2));
                    return true;
                case Keys.PageDown:
                    MoveCursor(shift, () => _vlm.MoveCursorDown(2));
                    return true;
                case Keys.Home:
                    // Home and End go to the line's bound, or with Ctrl to the document's top or
                    // bottom bound. The cast lets the conditional choose between two method
                    // groups.
                    MoveCursor(shift, ctrl ? (Action)_vlm.MoveCursorTopBound : _vlm.MoveCursorLeftBound);
                    return true;
                case Keys.End:
                    MoveCursor(shift, ctrl ? (Action)_vlm.MoveCursorBottomBound : _vlm.MoveCursorRightBound);
                    return true;
                // Enter, Insert and Delete change the buffer, then break to the shared tail that
                // drops the region anchor and repaints.
                case Keys.Enter:
                    _vlm.NewLine();
                    break;
                case Keys.Insert:
                    _vlm.InsertEmptySign();
                    break;
                case Keys.Delete:
                    // Delete removes the selected symbols if there are any, otherwise the whole
                    // current sign. The symbol path returns early, so it keeps the region anchor.
                    if (sign.HasSelectedSymbol)
                    {
                        DeleteSymbolMenuItem_Click(null, null);
                        return true;
                    }
                    _vlm.RemoveCurrentSign();
                    break;
                default:
                    return false;
            }
            _regionAnchor = -1;
            UpdateView();
            return true;
        }

        // カーソルを動かす。shift なら範囲を広げ、そうでなければ範囲を解除する
        void MoveCursor(bool shift, Action move)
        {
            // The index before the move becomes the anchor on the first Shift move, and later
            // Shift moves keep it. For example, anchor 4 with the cursor moved to 2 gives
            // SelectStart 2 and SelectEnd 4.
            int before = _vlm.GetCurrentIndex();
            move();
            _vlm.UnselectAll();
            if (shift)
            {
                if (_regionAnchor < 0)
                    _regionAnchor = before;
                int now = _vlm.GetCurrentIndex();
                _vlm.SelectStart = Math.Min(_regionAnchor, now);
                _vlm.SelectEnd = Math.Max(_regionAnchor, now);
            }
            else
            {
                _regionAnchor = -1;
                _vlm.UnselectRegion();
            }
            UpdateView();
        }

        #endregion

        #region Gloss and dictionary

        private void TextBoxGloss_MouseDown(object sender, MouseEventArgs e)
        {
            // From this click until Enter or a canvas click, keys are routed to the gloss box.
            _glossTyping = true;
        }

        private void TextBoxGloss_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter is suppressed so the text box never receives it. UpdateView then rewrites
                // the box with the gloss of whichever sign is now current.
                e.SuppressKeyPress = true;
                _glossTyping = false;
                LookupGloss(textBoxGloss.Text);
                UpdateView();
            }
        }

        /// <summary>
        /// Puts the dictionary sign of the gloss in place of the current sign. An unknown gloss
        /// leaves the document as it is; an ambiguous one offers the candidates.
        /// </summary>
        internal bool LookupGloss(string text)
        {
            DBSign dbsign = new DBSign();
            dbsign.SplitSignText(text);
            // Only the first dictionary match decides whether the compound path is taken.
            List<DBSign> found = Db.GetDbSigns(dbsign);
            Sign sign;
            // A compound match is loaded by its id and takes its record from the dictionary.
            // Otherwise a plain Sign loads from the query, and a failed load returns false before
            // the document changes.
            if (found.Count > 0 && found[0].IsCompound)
            {
                sign = new Compound();
                sign.LoadSignFromDB(found[0].SignId);
                sign.JJS = Db.GetDbSign(found[0].SignId);
                sign.UnselectAll();
            }
            else
            {
                sign = new Sign();
                if (!sign.LoadSignFromDB(dbsign))
                    return false;
            }
            PutSign(sign);
            // An ambiguous record opens the candidate dialog as soon as the sign is placed.
            if (sign.JJS.IsAmbiguous)
                ShowCandidates();
            UpdateView();
            return true;
        }

        internal void ShowCandidates()
        {
            List<int> candidates = CurrentSign.JJS.Candidates;
            // A null or empty candidate list returns with no dialog and no repaint.
            if (candidates == null || candidates.Count == 0)
                return;
            using (SignSelectionDialog dlg = new SignSelectionDialog { CandidateSignIDs = candidates })
            {
                // Only OK with a chosen sign replaces the current sign; cancelling leaves it as it
                // is.
                if (dlg.ShowDialog(this) == DialogResult.OK && dlg.SelectedSign != null)
                    PutSign(dlg.SelectedSign);
            }
            UpdateView();
        }

        // 現在のサインを置き換える。行の最後には空のサインを残す
        void PutSign(Sign sign)
        {
            _vlm.ReplaceCurrentSign(sign);
            _docMgr.BufferManager.AppendEmptySignsAtEndOfLines();
            // AlignSign runs last, on the buffer after the line ends have been padded.
            _vlm.AlignSign(sign);
        }

        /// <summary>
        /// Saves the current sign under the gloss in the gloss box: over the dictionary sign it
        /// came from, or as a new sign.
        /// </summary>
        internal bool SaveSignToDictionary(bool overwritable)
        {
            Sign sign = CurrentSign;
            // The gloss box text is split into the sign's record first, so the sign is saved under
            // what is typed even if Enter was never pressed.
            sign.JJS.SplitSignText(textBoxGloss.Text);
            // Db writes the meanings again with the sign: those of the sign it came from, if any.
            if (sign.JJS.Meanings == null)
                sign.JJS.Meanings = (sign.JJS.SignId > 0) ? Db.GetMeanings(sign.JJS.SignId) : new List<string>();
            // Compounds use their own save. Save to dictionary passes overwritable true, and Save
            // as new sign passes false.
            bool saved = sign.IsCompound ? ((Compound)sign).SaveCompoundToDB(overwritable)
                                         : sign.SaveSignToDB(sign.JJS, overwritable);
            UpdateView();
            return saved;
        }

        private void CandidatesMenuItem_Click(object sender, EventArgs e) { ShowCandidates(); }
        private void SaveToDicMenuItem_Click(object sender, EventArgs e) { SaveSignToDictionary(true); }
        private void SaveAsNewSignMenuItem_Click(object sender, EventArgs e) { SaveSignToDictionary(false); }

        private void AlignSignsMenuItem_Click(object sender, EventArgs e)
        {
            // Signs are aligned before punctuation is adjusted.
            _vlm.AlignSigns();
            _vlm.AdjustPuncts();
            UpdateView();
        }

        private void FindSimilarMenuItem_Click(object sender, EventArgs e)
        {
            using (JslJaDicDialog dlg = new JslJaDicDialog { targetSign = CurrentSign })
                dlg.ShowDialog(this);
        }

        private void TranslateMenuItem_Click(object sender, EventArgs e)
        {
            // The translation dialog receives the signs of the current region.
            using (SWtoEnglishForm dlg = new SWtoEnglishForm { targetSigns = _vlm.GetSignsInRegion() })
                dlg.ShowDialog(this);
        }

        #endregion

        #region Symbol commands

        // 選択中の記号への操作のあと、状態を表示して再描画する
        void SymbolCommand(Func<Sign, string> command)
        {
            // The command acts on the current sign and may return a status message; null leaves
            // the status bar unchanged.
            string status = command(CurrentSign);
            if (status != null)
                statusLabel.Text = status;
            UpdateView();
        }

        /// <summary>
        /// Each rotate passes 45. Flip(false) is bound to the horizontal flip and Flip(true) to the
        /// vertical one.
        /// </summary>
        private void RotateMenuItem_Click(object sender, EventArgs e) { SymbolCommand(s => s.Rotate(45)); }
        private void FlipHMenuItem_Click(object sender, EventArgs e) { SymbolCommand(s => s.Flip(false)); }
        private void FlipVMenuItem_Click(object sender, EventArgs e) { SymbolCommand(s => s.Flip(true)); }
        private void NextVariationMenuItem_Click(object sender, EventArgs e) { SymbolCommand(s => s.NextVariation()); }
        private void NextFillMenuItem_Click(object sender, EventArgs e) { SymbolCommand(s => s.NextFill()); }
        private void PrevFillMenuItem_Click(object sender, EventArgs e) { SymbolCommand(s => s.PrevFill()); }
        /// <summary>
        /// Setting either hand is followed by ResetHandColor on the same sign.
        /// </summary>
        private void RightHandMenuItem_Click(object sender, EventArgs e) { SymbolCommand(s => { s.SetHand(ISWA.HAND_RIGHT); s.ResetHandColor(); return null; }); }
        private void LeftHandMenuItem_Click(object sender, EventArgs e) { SymbolCommand(s => { s.SetHand(ISWA.HAND_LEFT); s.ResetHandColor(); return null; }); }
        private void MirrorMenuItem_Click(object sender, EventArgs e) { SymbolCommand(s => { s.CreateMirrorSymbols(); return null; }); }
        private void DuplicateMenuItem_Click(object sender, EventArgs e) { SymbolCommand(s => { s.Duplicate(); return null; }); }
        private void BringForwardMenuItem_Click(object sender, EventArgs e) { SymbolCommand(s => { s.MoveForward(); return null; }); }
        private void SendBackwardMenuItem_Click(object sender, EventArgs e) { SymbolCommand(s => { s.MoveBackward(); return null; }); }
        /// <summary>
        /// Removes the selected symbols, then clears the selection. HandleKey's Delete reaches this
        /// with null arguments, which it does not use.
        /// </summary>
        private void DeleteSymbolMenuItem_Click(object sender, EventArgs e) { SymbolCommand(s => { s.Remove(); s.UnselectAll(); return null; }); }
        private void CopySymbolsMenuItem_Click(object sender, EventArgs e) { SymbolCommand(s => { s.Copy(); return null; }); }

        private void PasteSymbolsMenuItem_Click(object sender, EventArgs e)
        {
            // Pasting symbols goes through the view-line manager rather than through the current
            // sign.
            _vlm.PasteSymbols();
            UpdateView();
        }

        #endregion

        #region Edit commands

        private void CutMenuItem_Click(object sender, EventArgs e)
        {
            // Cut passes true and drops the anchor, since the region's signs are gone. Copy passes
            // false and leaves anchor and region as they are.
            _vlm.RemoveOrCopySelectedSigns(true);
            _regionAnchor = -1;
            UpdateView();
        }

        private void CopyMenuItem_Click(object sender, EventArgs e)
        {
            _vlm.RemoveOrCopySelectedSigns(false);
            UpdateView();
        }

        private void PasteMenuItem_Click(object sender, EventArgs e)
        {
            // The anchor is dropped after pasting killed signs.
            _vlm.PasteKilledSigns();
            _regionAnchor = -1;
            UpdateView();
        }

        #endregion

        #region File commands

        internal void NewDocument()
        {
            _docMgr.NewDocument();
            _vlm.Init();
            UpdateView();
        }

        /// <summary>
        /// Reads an SWML file, or turns a transcription into SWML. Returns null when the
        /// conversion fails (SWML.JJStoSWML has shown why).
        /// </summary>
        static string ReadSwml(string path, out bool isSwml)
        {
            // A file that is not XML is converted into SWML in TempDir with the dictionary at
            // DbPath. The converted file's path then replaces the input path.
            isSwml = SWML.IsXML(path);
            if (!isSwml)
            {
                path = SWML.JJStoSWML(path, Db.DbPath, Properties.Settings.Default.TempDir);
                if (path == null)
                    return null;
            }
            return File.ReadAllText(path);
        }

        internal void OpenDocument(string path)
        {
            string swml = ReadSwml(path, out bool isSwml);
            // A failed read or conversion returns without touching the document.
            if (swml == null)
                return;
            _readingSwml = true;
            _docMgr.ReadSwmlFromString(swml);
            _readingSwml = false;
            // A converted transcription keeps its name with .swml, so Save does not write over the
            // transcription. For example, notes.txt becomes notes.swml.
            _docMgr.DocumentName = isSwml ? path : Path.ChangeExtension(path, ".swml");
            // Layout runs before SetCursor(0, 0) so the cursor lands on the new view lines.
            _vlm.Logic2view();
            _vlm.SetCursor(0, 0);
            UpdateView();
        }

        internal void InsertFile(string path)
        {
            string swml = ReadSwml(path, out bool isSwml);
            if (swml == null)
                return;
            // The logical cursor is passed by ref so the insert can update it, then set again
            // after relayout. The last argument is true only for a converted transcription.
            _vlm.GetLogicalCursor(out int line, out int offset);
            _docMgr.InsertSWMLSigns(swml, ref line, ref offset, !isSwml);
            _vlm.Logic2view();
            _vlm.SetCursor(line, offset);
            UpdateView();
        }

        internal void SaveDocument(string path)
        {
            // Writes the SWML as UTF-8 with a byte order mark. The saved path becomes the document
            // name, which the title shows after UpdateView.
            File.WriteAllText(path, _docMgr.CreateSwmlString(), Encoding.UTF8);
            _docMgr.DocumentName = path;
            UpdateView();
        }

        internal void ExportSigns(string folder)
        {
            // Writes one file per sign, numbered from 1, so the first sign goes to 1.swml. Files
            // already using those names in the folder are overwritten.
            List<string> signs = _docMgr.CreateSwmlStringsSignBySign();
            for (int i = 0; i < signs.Count; i++)
                File.WriteAllText(Path.Combine(folder, (i + 1) + ".swml"), signs[i], Encoding.UTF8);
        }

        /// <summary>
        /// FormPuddleDocImport calls this after its Open: the entry's term sign and its sentence
        /// become a new document, one line each.
        /// </summary>
        public void ShowDocument()
        {
            NewDocument();
            // _puddleImport is set by ImportSpmlMenuItem_Click before that dialog is shown. A null
            // term sign or sentence list simply adds no line.
            if (_puddleImport.TermSign != null)
                _vlm.InsertLine(new List<Sign> { _puddleImport.TermSign });
            if (_puddleImport.Sentences != null)
                _vlm.InsertLine(_puddleImport.Sentences);
            _vlm.SetCursor(0, 0);
            _vlm.UnselectAll();
            UpdateView();
        }

        private void NewMenuItem_Click(object sender, EventArgs e) { NewDocument(); }

        private void OpenMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                OpenDocument(openFileDialog1.FileName);
        }

        private void InsertFileMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                InsertFile(openFileDialog1.FileName);
        }

        private void SaveMenuItem_Click(object sender, EventArgs e)
        {
            // Only a name whose extension is exactly .swml (case-sensitive) is saved in place. Any
            // other name goes through Save As.
            if (Path.GetExtension(_docMgr.DocumentName) == ".swml")
                SaveDocument(_docMgr.DocumentName);
            else
                SaveAsMenuItem_Click(sender, e);
        }

        private void SaveAsMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog is seeded with the file name of the current document name.
            saveFileDialog1.FileName = Path.GetFileName(_docMgr.DocumentName);
            if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                SaveDocument(saveFileDialog1.FileName);
        }

        private void ExportMenuItem_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
                ExportSigns(folderBrowserDialog1.SelectedPath);
        }

        private void ImportSpmlMenuItem_Click(object sender, EventArgs e)
        {
            // The file dialog is disposed when the using block ends, but the import dialog is
            // modeless, stays open and keeps a reference back to this form.
            using (OpenFileDialog dlg = new OpenFileDialog { Filter = "SPML (*.spml)|*.spml" })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                _puddleImport = new FormPuddleDocImport { SpmlPath = dlg.FileName, Caller = this };
                _puddleImport.Show(this);
            }
        }

        private void PrintDocument1_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // Every run builds a new manager for the writing direction, paginates against the
            // default page settings and selects every page, from 0 to PageCount - 1.
            if (Properties.Settings.Default.VerticalWriting)
                _printMgr = new PrintManagerV(_docMgr.BufferManager);
            else
                _printMgr = new PrintManagerH(_docMgr.BufferManager);
            _printMgr.SetPageSettings(printDocument1.DefaultPageSettings);
            _printMgr.LogicalLines2printPages();
            _printMgr.SetPrintPages(0, _printMgr.PageCount - 1);
        }

        private void PrintDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Each call prints one page, and its result says whether more pages remain.
            e.HasMorePages = _printMgr.Print(e.Graphics);
        }

        // Mono keeps the controller of the last run on the document, so each run sets its own.
        private void PrintPreviewMenuItem_Click(object sender, EventArgs e)
        {
            printDocument1.PrintController = new System.Drawing.Printing.PreviewPrintController();
            printPreviewDialog1.ShowDialog(this);
        }

        private void PrintMenuItem_Click(object sender, EventArgs e)
        {
            if (printDialog1.ShowDialog(this) != DialogResult.OK)
                return;
            // The standard controller is set only after the print dialog has been accepted.
            printDocument1.PrintController = new System.Drawing.Printing.StandardPrintController();
            printDocument1.Print();
        }

        private void ExitMenuItem_Click(object sender, EventArgs e) { Close(); }

        #endregion

        #region Tools

        private void PrefMenuItem_Click(object sender, EventArgs e)
        {
            using (FormPref dlg = new FormPref())
            {
                // Preferences are applied only when the dialog returns OK.
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
            }
            ApplyPreferences();
        }

        internal void ApplyPreferences()
        {
            // The old path is kept so the tables are read again, and SignFinder.DictSigns cleared,
            // only when the path changed.
            string oldDbPath = Db.DbPath;
            _vlm.SetPreferences();
            SetDbPath();
            if (Db.DbPath != oldDbPath)
            {
                Db.ReadTablesInBackground();
                SignFinder.DictSigns = null;
            }
            // Hand colours across the whole document are reset after every preference change.
            _docMgr.ResetHandColor();
            UpdateView();
        }

        private void MergeDicMenuItem_Click(object sender, EventArgs e)
        {
            using (FormDicMerger dlg = new FormDicMerger(Db.DbPath))
                dlg.ShowDialog(this);
            // The tables are read again after the merge dialog closes, whatever its result.
            Db.ReadTablesInBackground();
        }

        private void SignFinderTestMenuItem_Click(object sender, EventArgs e)
        {
            using (SignFinderTestDialog dlg = new SignFinderTestDialog())
                dlg.ShowDialog(this);
        }

        private void ConvertSpmlMenuItem_Click(object sender, EventArgs e)
        {
            using (Spml2swdic.SignPuddleDictConv dlg = new Spml2swdic.SignPuddleDictConv())
                dlg.ShowDialog(this);
        }

        #endregion
    }
}
