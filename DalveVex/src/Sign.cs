/*
 * Holds one sign as an ordered list of positioned ISWA symbols plus a DBSign record, and provides
 * the editing operations a sign editor needs: selection, cut/copy/paste, transforms, moving,
 * reordering, box alignment, merging of arrow symbols, database load/save and parsing from SWML
 * XML. The bounding-box fields LeftMost, TopMost, RightMost, BottomMost and the derived width and
 * height are kept current by the two UpdateSize overloads after each change; the per-symbol
 * overload only grows the box and also shifts every symbol so no coordinate stays negative. The
 * selection list and the symbol clipboard are static, so all Sign instances share them. Add both
 * appends to that shared selection and registers the sign in EditingSigns. Most transforms act
 * only on the selected symbols and then call UpdateSize for each one.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System;
using DalveVex.Properties;


namespace DalveVex
{
    public class Sign
	{
        /// <summary>
        /// Default box size, used as the starting extents, as the extents of an empty sign, and as
        /// the target box when the database constructor aligns a new sign.
        /// </summary>
        public const int SignBoxWidth = 150;
        public const int SignBoxHeight = 150;

        /// <summary>
        /// Symbols in drawing order: Draw paints them first to last, so later entries appear on
        /// top, and MoveForward/MoveBackward change that order by moving entries to the end or
        /// front.
        /// </summary>
        private List<ISWA> _symbols = new List<ISWA>();
        /// <summary>
        /// Static, so one selection is shared by every Sign instance; it can hold symbols that
        /// belong to a different sign than the one being called.
        /// </summary>
        static private List<ISWA> _selectedSymbols = new List<ISWA>();
	
        /// <summary>
        /// Source of symbol ids; it only increases in Add and is not reset by Clear or Remove, so
        /// ids stay unique within a sign even after deletions.
        /// </summary>
        private int _symbolCount = 0;
        public DBSign JJS = new DBSign();

        /// <summary>
        /// Static store of symbol copies filled by Copy and Clear and read by Paste, shared across
        /// all instances.
        /// </summary>
        private static List<ISWA> _clipboard = new List<ISWA>();

        /// <summary>
        /// Alignment lane read by Align: zero centers the sign, a negative value targets a quarter
        /// of the line width and a positive value three quarters.
        /// </summary>
        public int Lane = 0;
        private int _height = SignBoxHeight;
        private int _width = SignBoxWidth;
        /// <summary>
        /// Bounding box of all symbols; the initial values describe the same 150 by 150 box that
        /// UpdateSize() sets for an empty sign.
        /// </summary>
        public int LeftMost = 0;
        public int TopMost = 0;
        public int RightMost = SignBoxWidth;
        public int BottomMost = SignBoxHeight;

        public List<string> Meanings;
        public string Gloss;
        public string Comment = "";

        public List<ISWA> Symbols => _symbols;

        public static List<ISWA> SelectedSymbols => _selectedSymbols;

        public virtual int Height => _height;

        public virtual int Width => _width;
        public virtual bool IsCompound=>false;
        public virtual List<int> ConstituentIDs { get; set; }

        public virtual List<Sign> Constituents { get; set; }
        public virtual List<Point> Offsets { get; set; }
        public virtual int LeftMostInVMode { get; set; }
        public virtual int TopMostInHMode { get; set; }

        /// <summary>
        /// Static list of signs that have had a symbol added through Add; entries are appended once
        /// per sign and never removed in this class.
        /// </summary>
        public static List<Sign> EditingSigns = new List<Sign>();

        public Sign()
		{
        }
        /// <summary>
        /// Builds a sign from database rows: each row becomes a symbol through Add, so every symbol
        /// gets a new id and joins the shared selection, then the box is recomputed and the sign is
        /// centered in the default 150 by 150 box. With a null spelling only the record is stored
        /// and the extents keep their defaults.
        /// </summary>
        public Sign(DBSign dbsign, List<DbIswa> spelling)
        {
            JJS=dbsign;
            if (spelling != null)
            {
                foreach (DbIswa dbs in spelling)
                {
                    var s = new ISWA(dbs.Sss, dbs.Hand) {Left = dbs.PosX, Top = dbs.PosY};
                    Add(s);
                }

                UpdateSize();

                Align(SignBoxWidth, SignBoxHeight);
            }
        }

        /// <summary>
        /// Copy constructor: symbols are duplicated through the ISWA copy constructor and the
        /// record is copied into this instance's own DBSign. Meanings, Gloss and the virtual
        /// properties are not copied, and the new sign is neither added to EditingSigns nor to the
        /// selection.
        /// </summary>
        public Sign(Sign sign)
        {
            foreach (ISWA iswa in sign._symbols)
                _symbols.Add(new ISWA(iswa));
            JJS.Copy(sign.JJS);

            _symbolCount = sign._symbolCount;
            Lane = sign.Lane;
            _height = sign._height;
            _width = sign._width;

            LeftMost = sign.LeftMost;
            TopMost = sign.TopMost;
            RightMost = sign.RightMost;
            BottomMost = sign.BottomMost;

            Comment = sign.Comment;
        }
        /// <summary>
        /// Same field copy as the copy constructor, but into an existing instance; the symbol list
        /// is cleared first so the result holds only the source's symbols.
        /// </summary>
        public void Assign(Sign rhs)
        {
            _symbols.Clear();
            foreach (ISWA iswa in rhs._symbols)
                _symbols.Add(new ISWA(iswa));
            JJS.Copy(rhs.JJS);

            _symbolCount = rhs._symbolCount;
            Lane = rhs.Lane;
            _height = rhs._height;
            _width = rhs._width;

            LeftMost = rhs.LeftMost;
            TopMost = rhs.TopMost;
            RightMost = rhs.RightMost;
            BottomMost = rhs.BottomMost;

            Comment = rhs.Comment;
        }

        public virtual bool IsEmpty => _symbols.Count == 0;

        /// <summary>
        /// Saves copies of all symbols to the clipboard before emptying the sign, so a following
        /// Paste restores them. The shared selection is emptied too; the bounding-box fields are
        /// left unchanged until an UpdateSize call.
        /// </summary>
        public void Clear()
        {
            _clipboard.Clear();
            foreach (ISWA iswa in _symbols)
            {
                ISWA s = new ISWA(iswa);
                _clipboard.Add(s);
            }

            _symbols.Clear();
            _selectedSymbols.Clear();
        }

        /// <summary>
        /// Ids follow the counter: after three adds the ids are 1, 2 and 3, and after removing one
        /// the next add still gets 4. The symbol is appended to the selection without clearing it,
        /// so a run of Add calls leaves all added symbols selected. UpdateSize may shift every
        /// symbol if the new one lies at a negative coordinate.
        /// </summary>
        public void Add(ISWA iswa)
        {
            _symbolCount++;

            iswa.Id = _symbolCount;
            _selectedSymbols.Add(iswa);
            _symbols.Add(iswa);
            if (!EditingSigns.Contains(this))
                EditingSigns.Add(this);

            UpdateSize(iswa);
        }

        /// <summary>
        /// Incremental update: the box can only grow here, so a change that may shrink it needs
        /// UpdateSize(). Width and height are taken before the shift, which moves both edges
        /// equally and leaves them unchanged.
        /// </summary>
        public void UpdateSize(ISWA symbol)
        {
            if (symbol.Left < LeftMost)
                LeftMost = symbol.Left;
            if (symbol.Left + symbol.Width > RightMost)
                RightMost = symbol.Left + symbol.Width;
            if (symbol.Top < TopMost)
                TopMost = symbol.Top;
            if (symbol.Top + symbol.Height > BottomMost)
                BottomMost = symbol.Top + symbol.Height;

            _width = RightMost - LeftMost;
            _height = BottomMost - TopMost;

            // Keeps coordinates non-negative: with TopMost at -10 every symbol's Top rises by 10,
            // BottomMost rises by 10 and TopMost becomes 0.
            if (TopMost < 0)
            {
                foreach (ISWA iswa in _symbols)
                    iswa.Top += -TopMost;

                BottomMost += -TopMost;
                TopMost = 0;
            }
            if (LeftMost < 0)
            {
                foreach (ISWA iswa in _symbols)
                    iswa.Left += -LeftMost;

                RightMost += -LeftMost;
                LeftMost = 0;
            }
        }

        /// <summary>
        /// Full recompute from the first symbol outward; unlike the per-symbol overload it does not
        /// shift negative coordinates. Example: symbols at (10,20) sized 30x40 and at (50,5) sized
        /// 20x20 give LeftMost 10, RightMost 70, TopMost 5, BottomMost 60, so width 60 and height
        /// 55.
        /// </summary>
        public void UpdateSize()
        {
            if (_symbols.Count > 0)
            {
                LeftMost = _symbols[0].Left;
                RightMost = LeftMost + _symbols[0].Width;
                TopMost = _symbols[0].Top;
                BottomMost = TopMost + _symbols[0].Height;

                ISWA s = null;
                for (int i = 1; i < _symbols.Count; i++)
                {
                    s = _symbols[i];
                    if (s.Left < LeftMost)
                        LeftMost = s.Left;
                    if (s.Left + s.Width > RightMost)
                        RightMost = s.Left + s.Width;
                    if (s.Top < TopMost)
                        TopMost = s.Top;
                    if (s.Top + s.Height > BottomMost)
                        BottomMost = s.Top + s.Height;
                }
            }
            else
            {
                LeftMost = 0;
                TopMost = 0;
                RightMost = SignBoxWidth;
                BottomMost = SignBoxHeight;
            }

            _width = RightMost - LeftMost;
            _height = BottomMost - TopMost;
        }

        public void ResetHandColor()
        {
            foreach (ISWA iswa in _symbols)
                iswa.ResetHandColor();
        }

        /// <summary>
        /// Returns the symbol with the given id, or null. If it is already selected the current
        /// multi-selection is kept; otherwise the selection is replaced by this symbol alone. An
        /// unknown id leaves the selection untouched.
        /// </summary>
        public ISWA SelectSymbol(int id)
        {
            ISWA ret = null;
            foreach (ISWA iswa in _symbols)
            {
                if (iswa.Id == id)
                {
                    ret = iswa;
                    if (_selectedSymbols.Contains(iswa))
                        break;

                    UnselectAll();
                    _selectedSymbols.Add(iswa);
                    break;
                }
            }

            return ret;
        }

        public void UnselectAll()
        {
            _selectedSymbols.Clear();
        }
        /// <summary>
        /// Toggle: when fewer entries are selected than the sign has symbols, all symbols become
        /// selected; otherwise the selection is emptied. Only the counts are compared.
        /// </summary>
        public void SelectAll()
        {
            if (_selectedSymbols.Count < _symbols.Count)
            {
                _selectedSymbols.Clear();
                _selectedSymbols.AddRange(_symbols);
            }
            else
            {
                _selectedSymbols.Clear();
            }
        }
        /// <summary>
        /// Steps from the first selected symbol to the next with wrap-around: with three symbols
        /// and index 2 selected, (2 + 1) % 3 gives 0. If that symbol is not in this sign, IndexOf
        /// returns -1 and the first symbol is chosen.
        /// </summary>
        public void SelectNextSymbol()
        {
            if (_symbols.Count > 0)
            {
                if (_selectedSymbols.Count > 0)
                {
                    var idx = _symbols.IndexOf(_selectedSymbols[0]);
                    UnselectAll();
                    SelectSymbol(_symbols[(idx + 1) % _symbols.Count].Id);
                }
                else
                {
                    SelectSymbol(_symbols[0].Id);
                }
            }
        }
        /// <summary>
        /// Steps backward with wrap-around: index 0 moves to the last symbol. A selected symbol not
        /// found in this sign gives -1, which becomes -2 and also wraps to the last symbol.
        /// </summary>
        public void SelectPrevSymbol()
		{
            if (_symbols.Count > 0)
            {
                if (_selectedSymbols.Count > 0)
                {
                    var idx = _symbols.IndexOf(_selectedSymbols[0]);
                    UnselectAll();
                    idx--;
                    if (idx < 0)
                        idx = _symbols.Count - 1;
                    SelectSymbol(_symbols[idx].Id);
                }
                else
                {
                    SelectSymbol(_symbols[_symbols.Count - 1].Id);
                }
            }
        }
        /// <summary>
        /// Shift-click behaviour: toggles one symbol's membership in the selection while keeping
        /// the others.
        /// </summary>
        public void SelectSymbolWithShiftKey(int id)
        {
            foreach (ISWA iswa in _symbols)
            {
                if (iswa.Id == id)
                {
                    if (_selectedSymbols.Contains(iswa))
                        _selectedSymbols.Remove(iswa);
                    else
                        _selectedSymbols.Add(iswa);

                    break;
                }
            }
        }

        /// <summary>
        /// Returns the first entry of the shared selection, which is not guaranteed to belong to
        /// this sign; null when nothing is selected.
        /// </summary>
        public ISWA GetSelectedSymbol()
        {
            ISWA ret = null;
            if (_selectedSymbols.Count > 0)
                ret = _selectedSymbols[0];
            return ret;
        }

        public bool HasSelectedSymbol => _selectedSymbols.Count > 0;

        public bool HasSymbol => _symbols.Count > 0;

        /// <summary>
        /// Linear search by id; returns null when no symbol has that id.
        /// </summary>
        public ISWA GetISWAfromId(int id)
        {
            ISWA ret = null;
            foreach (ISWA iswa in _symbols)
            {
                if (iswa.Id == id)
                {
                    ret = iswa;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Acts as cut: Copy first stores the selected symbols on both clipboards, then they are
        /// taken out of the list and the box is fully recomputed, since it may have shrunk.
        /// </summary>
        public void Remove()
        {
            Copy();
            foreach (ISWA iswa in _selectedSymbols)
                _symbols.Remove(iswa);

            UpdateSize();
        }


        /// <summary>
        /// Does nothing with an empty selection. Otherwise it stores symbol copies for Paste and
        /// puts a picture of the selection on the system clipboard.
        /// </summary>
        public void Copy()
        {
            if (_selectedSymbols.Count == 0)
                return;

            _clipboard.Clear();
            foreach (ISWA iswa in _selectedSymbols)
            {
                ISWA s = new ISWA(iswa);
                _clipboard.Add(s);
            }

            // Sentinels are replaced by the first symbol's edges. Example: symbols at (20,30)
            // sized 10x10 and at (40,35) sized 15x5 give minX 20, maxX 55, minY 30, maxY 40, so a
            // 35 by 10 image with the symbols drawn at (0,0) and (20,5).
            int minX = 1000;
            int maxX = -1000;
            int minY = 1000;
            int maxY = -1000;

            foreach (ISWA iswa in _selectedSymbols)
            {
                if (iswa.Left < minX)
                    minX = iswa.Left;
                if (iswa.Left + iswa.Width > maxX)
                    maxX = iswa.Left + iswa.Width;
                if (iswa.Top < minY)
                    minY = iswa.Top;
                if (iswa.Top + iswa.Height > maxY)
                    maxY = iswa.Top + iswa.Height;
            }

            var imgWidth = maxX - minX;
            var imgHeight = maxY - minY;

            Bitmap newimg = new Bitmap(imgWidth, imgHeight);
            Graphics gr = Graphics.FromImage(newimg);
            gr.FillRectangle(Brushes.White, 0, 0, imgWidth, imgHeight);

            foreach (ISWA iswa in _selectedSymbols)
            {
                gr.DrawImage(iswa.Img, iswa.Left - minX, iswa.Top - minY);
            }

            Clipboard.SetImage(newimg);
            gr.Dispose();
        }
        /// <summary>
        /// The selection is cleared first so that, since Add appends, only the pasted symbols end
        /// up selected. Each clipboard entry is copied again, so the same clipboard can be pasted
        /// several times; copies keep their stored positions but get new ids.
        /// </summary>
        public void Paste()
        {
            _selectedSymbols.Clear();
            foreach (ISWA iswa in _clipboard)
            {
                ISWA s = new ISWA(iswa);
                Add(s);
            }
        }
        /// <summary>
        /// Copies are collected in a separate list because Add appends to the selection, and
        /// changing a list during its own foreach throws an InvalidOperationException. Each copy is
        /// offset by 5 in both directions and the copies become the new selection.
        /// </summary>
        public void Duplicate()
        {
            List<ISWA> tmp = new List<ISWA>();
            foreach (ISWA iswa in _selectedSymbols)
            {
                ISWA s = new ISWA(iswa);
                s.Left += 5;
                s.Top += 5;
                tmp.Add(s);
            }
            _selectedSymbols.Clear();
            foreach (ISWA iswa in tmp)
                Add(iswa);
        }
        /// <summary>
        /// Makes a horizontally flipped copy of each selected symbol, moved 15 to the left but not
        /// below 0. For movement symbols a Fill of 1 is stepped forward and any other Fill up to 2
        /// is stepped back. The copies replace the selection, since Add appends to the cleared
        /// list.
        /// </summary>
        public void CreateMirrorSymbols()
        {
            List<ISWA> tmp = new List<ISWA>();
            foreach (ISWA iswa in _selectedSymbols)
            {
                ISWA s = new ISWA(iswa);
                s.Left -= 15;
                if (s.Left < 0)
                    s.Left = 0;

                tmp.Add(s);
            }
            _selectedSymbols.Clear();

            foreach (ISWA iswa in tmp)
            {
                iswa.Flip(false);
                if (iswa.Category == ISWA.CAT_MOVEMENT)
                {
                    if (iswa.Fill <= 2)
                    {
                        if (iswa.Fill==1)
                            iswa.NextFill();
                        else
                            iswa.PrevFill();
                    }
                }

                UpdateSize(iswa);
                Add(iswa);
            }
        }


		/// <summary>
		/// Rotates every selected symbol and grows the box as needed. The returned string is the
		/// form of the last symbol processed, or null when nothing is selected; Flip,
		/// NextVariation, PrevFill and NextFill follow the same pattern.
		/// </summary>
		public string Rotate(int degree)
		{
		    string s_new = null;
		    foreach (ISWA iswa in _selectedSymbols)
			{
				iswa.Rotate(degree);
				s_new = iswa.ToString();
                UpdateSize(iswa);
            }

			return s_new;
		}
		public string Flip(bool vertically)
		{
		    string s_new = null;
		    foreach (ISWA iswa in _selectedSymbols)
			{
				iswa.Flip(vertically);
				s_new = iswa.ToString();
                UpdateSize(iswa);
            }

			return s_new;
		}
        public string NextVariation()
        {
            string s_new = null;
            foreach (ISWA iswa in _selectedSymbols)
            {
                iswa.NextVariation();
                s_new = iswa.ToString();
                UpdateSize(iswa);
            }

            return s_new;
        }
        public string PrevFill()
        {
            string s_new = null;
            foreach (ISWA iswa in _selectedSymbols)
            {
                iswa.PrevFill();
                s_new = iswa.ToString();
                UpdateSize(iswa);
            }

            return s_new;
        }
        public string NextFill()
        {
            string s_new = null;
            foreach (ISWA iswa in _selectedSymbols)
            {
                iswa.NextFill();
                s_new = iswa.ToString();
                UpdateSize(iswa);
            }

            return s_new;
        }
        /// <summary>
        /// Colours the selected symbols; positions and the box do not change, so no size update
        /// follows.
        /// </summary>
        public void SetColor(Color color)
        {
            foreach (ISWA iswa in _selectedSymbols)
            {
                iswa.SetColor(color);
            }
        }
        /// <summary>
        /// Sets the hand value directly on each selected symbol, without a size update.
        /// </summary>
        public void SetHand(int hand)
        {
            foreach (ISWA iswa in _selectedSymbols)
            {
                iswa.Hand = hand;
            }
        }

        /// <summary>
        /// Moves each selected symbol by (dx, dy) within 0..maxWidth and 0..maxHeight. On each axis
        /// a move is taken when the new position is strictly inside the area, or when the symbol is
        /// outside and the move heads back in.
        /// </summary>
        public void Move(int dx, int dy, int maxWidth, int maxHeight)
		{
            bool isChanged=false;

			int x, y;
			foreach (ISWA iswa in _selectedSymbols)
			{
				x = iswa.Left + dx;
				y = iswa.Top + dy;

                // Example with maxWidth 150: a symbol at Left 140 and width 20 with dx -1 gives x
                // 139 and a right edge of 159, allowed because it moves back inside; a symbol at
                // Left 1 with dx -2 gives x -1 and is refused.
                if (x > 0 && x + iswa.Width < maxWidth || (x < 0 && dx > 0) || (x + iswa.Width >= maxWidth && dx < 0))
				{
                    // A symbol on an edge of the box that moves inward may shrink the box, which
                    // the incremental UpdateSize cannot do, so the full recompute is requested
                    // after the loop.
                    if (iswa.Left == LeftMost && (dx > 0) || (iswa.Left + iswa.Width == RightMost && (dx < 0)))
                        isChanged = true;
					iswa.Left = x;
				}
				if (y > 0 && y + iswa.Height < maxHeight || (y < 0 && dy > 0) || (y + iswa.Height >= maxHeight && dy < 0))
				{
                    if (iswa.Top == TopMost && dy > 0 || (iswa.Top + iswa.Height == BottomMost && (dy < 0)))
                        isChanged = true;

					iswa.Top = y;
				}

                if (!isChanged)
                    UpdateSize(iswa);

            }
            if (isChanged)
                UpdateSize();


            // Same normalisation as in UpdateSize(symbol): symbols are shifted so the box starts
            // at 0, because the full recompute leaves negative values in place.
            if (LeftMost < 0)
            {
                for (int i = 0; i < _symbols.Count; i++)
                    _symbols[i].Left += -LeftMost;
                RightMost += -LeftMost;
                LeftMost = 0;
            }
            if (TopMost < 0)
            {
                for (int i = 0; i < _symbols.Count; i++)
                    _symbols[i].Top += -TopMost;
                BottomMost += -TopMost;
                TopMost = 0;
            }
        }

        /// <summary>
        /// Brings the selection to the front: each selected symbol is replaced by a copy appended
        /// to the end of the list, so it is drawn last. The selection then refers to the copies
        /// rather than the original objects.
        /// </summary>
        public void MoveForward()
        {
            var tmp = new List<ISWA>();
            foreach (ISWA iswa in _selectedSymbols)
            {
                ISWA s = new ISWA(iswa);
                tmp.Add(s);
                _symbols.Remove(iswa);
            }
            _symbols.AddRange(tmp);
            _selectedSymbols.Clear();
            _selectedSymbols.AddRange(tmp);
        }
        /// <summary>
        /// Sends the selection to the back by inserting copies at the start of the list, so they
        /// are drawn first; the selection then refers to the copies.
        /// </summary>
        public void MoveBackward()
        {
            var tmp = new List<ISWA>();
            foreach (ISWA iswa in _selectedSymbols)
            {
                ISWA s = new ISWA(iswa);
                tmp.Add(s);
                _symbols.Remove(iswa);
            }
            _symbols.InsertRange(0, tmp);
            _selectedSymbols.Clear();
            _selectedSymbols.AddRange(tmp);
        }

        /// <summary>
        /// Moves the whole sign inside a box of lineWidth by signBoxHeight. It does nothing for an
        /// empty sign and reads the current extents, so they must be up to date when it is called.
        /// </summary>
        public virtual void Align(int lineWidth, int signBoxHeight)
        {
            if (_symbols.Count <= 0)
                return;

            //Adjust Right-Left horizontal position of the sign
            ISWA principal = null;
            for (int i = 0; i < _symbols.Count; i++)
            {
                // The principal is the first head/face symbol or body symbol of group 1 in drawing
                // order; when there is one, the sign is centered on it rather than on its box.
                if (_symbols[i].Category == ISWA.CAT_HEAD_FACE ||
                    (_symbols[i].Category == ISWA.CAT_BODY && _symbols[i].Group == 1))
                {
                    principal = _symbols[i];
                    break;
                }
            }
            int mid;
            // When centering on the principal would push the box past an edge, mid is chosen so
            // that edge lands exactly on 0 or lineWidth. Example: lineWidth 150, LeftMost 0, width
            // 100, principal center 90: offset1 is -15, the left edge would reach -15, so mid
            // becomes 75 and the sign stays put.
            if (principal != null)
            {
                mid = principal.Left + principal.Width / 2;
                int offset1 = lineWidth / 2 - mid;
                if (LeftMost + _width + offset1 > lineWidth)
                {
                    mid = LeftMost + _width - lineWidth / 2;
                }
                else if (LeftMost + offset1 < 0)
                {
                    mid = LeftMost + lineWidth / 2;
                }
            }
            else
            {
                mid = LeftMost + _width / 2;
            }

            // targetMid is the horizontal target. It is half the line width by
            // default, a quarter for a negative lane, and three quarters for a positive lane. With
            // a width of 150 these are 75, 37 and 112.
            int targetMid = lineWidth / 2;
            if (Lane != 0)
            {
                // d1 is the distance from the left edge to mid. In a negative lane, when d1
                // exceeds the quarter target, targetMid becomes d1 so the left edge lands at 0. In
                // a positive lane, when the part right of mid would reach lineWidth, the target is
                // pulled back so the right edge lands on it.
                var d1 = mid - LeftMost;
                if (Lane < 0)
                {
                    //Right hand is in charge
                    targetMid = lineWidth / 4;
                    var d = targetMid - d1;
                    if (d < 0)
                        targetMid = d1;
                }
                else
                {
                    //Left hand is in charge
                    targetMid = lineWidth * 3 / 4;
                    if (targetMid + (_width - d1) >= lineWidth)
                        targetMid = lineWidth - (_width - d1);
                }
            }

            //Adjust vertical position of the sign
            int center = TopMost + _height / 2;

            // Vertically the box center goes to half the box height; a sign taller than the box is
            // positioned by its own half height instead. Example: height 60 and TopMost 10 give
            // center 40 and offset 35, so the sign spans 45 to 105 in a 150 box.
            int offsetHori = targetMid - mid;
            int offsetVert = signBoxHeight / 2 - center;
            if (_height > signBoxHeight)
            {
                offsetVert = _height / 2 - center;
            }

            foreach (ISWA iswa in _symbols)
            {
                iswa.Left += offsetHori;
                iswa.Top += offsetVert;
            }

            // Recomputes the extents after shifting, since every edge moved.
            UpdateSize();
        }

        //Align to specified topleft position
        public void AlignTopLeft(int leftEnd, int topEnd)
        {
            // Translates every symbol by the difference between the current box corner and the
            // target, so LeftMost and TopMost must be current before the call.
            foreach (ISWA iswa in _symbols)
            {
                iswa.Top = iswa.Top - (TopMost - topEnd);
                iswa.Left = iswa.Left - (LeftMost - leftEnd);
            }
            UpdateSize();
        }

        /// <summary>
        /// Merges groups of simple movement arrows into single combined arrow symbols. Candidates
        /// are sorted into 24 buckets: 2 groups by 3 fills by 4 rotation classes.
        /// </summary>
        public void IntegrateArrows()
        {
            var dict = new List<ISWA>[24];
            for (int i = 0; i < 24; i++)
            {
                dict[i] = new List<ISWA>();
            }
            foreach (ISWA iswa in _symbols)
            {
                if (iswa.Category == ISWA.CAT_MOVEMENT && 
                    iswa.Symbol == 1 &&
                    iswa.Variation < 5 && 
                    iswa.Fill <= 3 &&
                    iswa.Rotation <= 8)
                {
                    if (iswa.Group == 3 || iswa.Group == 5)
                    {
                        int x = iswa.Group == 3 ? 0 : 1;
                        int j = iswa.Fill - 1;
                        int k = (iswa.Rotation - 1) % 4;

                        // Example: group 5 (x 1), Fill 2 (j 1), Rotation 7 (k 2) gives 12 + 4 + 2
                        // = 18. Rotations 1 and 5, 2 and 6 and so on share a bucket because of the
                        // modulo 4.
                        int dictId = x * 4 * 3 + j * 4 + k;
        
                        dict[dictId].Add(iswa);
                    }
                }
            }
            for (int i = 0; i < 24; i++)
            {
                // A bucket is replaced only when IntegrateIntoSingleArrow returns an arrow; the
                // originals leave the list and the new arrow goes through Add, which gives it an
                // id, selects it and grows the box.
                if (dict[i].Count > 0)
                {
                    ISWA arrow = IntegrateIntoSingleArrow(dict[i]);
                    if (arrow != null)
                    {
                        foreach (ISWA iswa in dict[i])
                        {
                            _symbols.Remove(iswa);
                        }
                        Add(arrow);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null unless there are 2 or 3 arrows lying close enough together and a combined
        /// symbol can be chosen for them.
        /// </summary>
        private ISWA IntegrateIntoSingleArrow(List<ISWA> arrows)
        {
            if (arrows.Count != 2 && arrows.Count != 3)
                return null;

            var topArrow = TopMostArrowIn(arrows);
            var leftArrow = LeftMostArrowIn(arrows);
            var rightArrow = RightMostArrowIn(arrows);
            var bottomArrow = BottomMostArrowIn(arrows);

            // The spread limit is 60 for two arrows and 80 for three, applied to the Top and Left
            // differences: tops at 10 and 75 differ by 65, more than 60, so two such arrows are
            // not merged.
            var wTH = arrows.Count == 2 ? 60 : 80;
            //threshholds to determine whether to combine arrows
            if (bottomArrow.Top - topArrow.Top > wTH || rightArrow.Left - leftArrow.Left > wTH)
                return null;

            int symVar = 0;
            int rotVar = arrows[0].Rotation;
            if (arrows.Count == 2)
            {
                // Two arrows: equal rotations give symbol 2; different rotations give symbol 3,
                // with the rotation taken from the arrows' positions.
                if (arrows[0].Rotation == arrows[1].Rotation)
                {
                    //parallel
                    symVar = 2;
                }
                else
                {
                    //bent
                    symVar = 3;
                    // Applies to rotations 3 and 7: the result gets rotation 3 when the top arrow
                    // has rotation 3, and 11 otherwise.
                    if ((arrows[0].Rotation - 1) % 4 == 2)
                    {
                        rotVar = (topArrow.Rotation == 3) ? 3 : 11;
                    }
                    else
                    {
                        // The right arrow's rotation is mapped: 1, 2 and 8 stay, 4 becomes 10, 5
                        // becomes 9 and 6 becomes 12; any other value keeps the first arrow's
                        // rotation.
                        switch (rightArrow.Rotation)
                        {
                            case 1:
                            case 2:
                            case 8:
                                rotVar = rightArrow.Rotation;
                                break;
                            case 4:
                                rotVar = 10;
                                break;
                            case 5:
                                rotVar = 9;
                                break;
                            case 6:
                                rotVar = 12;
                                break;
                        }
                    }
                }
            }
            else
            {
                // Three arrows: identical rotations give symbol 5; mixed rotations give symbol 6
                // only when the two outer arrows agree.
                if (arrows[0].Rotation == arrows[1].Rotation &&
                    arrows[0].Rotation == arrows[2].Rotation)
                {
                    symVar = 5;
                }
                else
                {
                    symVar = 6;
                    rotVar = topArrow.Rotation;
                    // For rotation classes 0 and 1 the left and right arrows must share a
                    // rotation, which the result takes; for the other classes the top and bottom
                    // arrows must agree. A mismatch sets the symbol to 0 and the merge is refused.
                    if ((arrows[0].Rotation - 1) % 4 < 2)
                    {
                        rotVar = rightArrow.Rotation;
                        if (leftArrow.Rotation != rightArrow.Rotation)
                        {
                            symVar = 0;
                        }
                    }
                    else
                    {
                        rotVar = topArrow.Rotation;
                        if (topArrow.Rotation != bottomArrow.Rotation)
                        {
                            symVar = 0;
                        }
                    }
                }
            }

            // A symbol of 0 means the arrows cannot be combined.
            if (symVar <= 0)
                return null;

            // The combined arrow keeps the first arrow's category, group and fill, uses variation
            // 1 and hand 0, and is placed at the leftmost arrow's Left and the topmost arrow's
            // Top.
            var resArrow = new ISWA(
                SSS.Fields2uint(
                    arrows[0].Category,
                    arrows[0].Group,
                    symVar,
                    1,
                    arrows[0].Fill,
                    rotVar), 0);

            resArrow.Left = leftArrow.Left;
            resArrow.Top = topArrow.Top;

            return resArrow;
        }

        /// <summary>
        /// Strict comparisons keep the earliest arrow on ties; the same holds for the three helpers
        /// below.
        /// </summary>
        private ISWA LeftMostArrowIn(List<ISWA> arrows)
        {
            ISWA m = arrows[0];
            for (int i = 0; i < arrows.Count; i++)
            {
                if (arrows[i].Left < m.Left)
                    m = arrows[i];
            }
            return m;
        }
        private ISWA TopMostArrowIn(List<ISWA> arrows)
        {
            ISWA m = arrows[0];
            for (int i = 0; i < arrows.Count; i++)
            {
                if (arrows[i].Top < m.Top)
                    m = arrows[i];
            }
            return m;
        }
        private ISWA RightMostArrowIn(List<ISWA> arrows)
        {
            ISWA m = arrows[0];
            for (int i = 0; i < arrows.Count; i++)
            {
                if (arrows[i].Left > m.Left)
                    m = arrows[i];
            }
            return m;
        }
        private ISWA BottomMostArrowIn(List<ISWA> arrows)
        {
            ISWA m = arrows[0];
            for (int i = 0; i < arrows.Count; i++)
            {
                if (arrows[i].Top > m.Top)
                    m = arrows[i];
            }
            return m;
        }

        /// <summary>
        /// Looks up the record and, when it is an alias, resolves it to the original; it then fills
        /// the record's metadata and replaces the symbols with the stored spelling. Returns whether
        /// a spelling was found.
        /// </summary>
        public bool LoadSignFromDB(DBSign dbsign)
		{
            var res = Db.GetDbSigns(dbsign);
            if (res.Count >= 1)
            {
                var sign0 = res[0];
                // A non-empty StdGloss on the first match marks an alias: the lookup is repeated
                // by that gloss with SignId 0. When that finds nothing, a warning is shown and the
                // sign is left as it was.
                if (!string.IsNullOrEmpty(sign0.StdGloss))
                {
                    dbsign.Gloss= sign0.StdGloss;
                    dbsign.SignId = 0;
                    var res2 = Db.GetDbSigns(dbsign);
                    if (res2.Count == 0)
                    {
                        MessageBox.Show("It's an alias sign, but the original was not found!!", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                    sign0 = res2[0];
                    res[0] = sign0;
                    dbsign.SignId = sign0.SignId;
                }
                var exceptedSigns = new List<DBSign>();
                foreach (var s in res)
                {
                    // Every match whose StdGloss is not the empty string is dropped, null
                    // included, so only non-alias rows count toward ambiguity.
                    if (s.StdGloss != "")
                    {
                        exceptedSigns.Add(s);
                    }
                }
                foreach(var s in exceptedSigns)
                {
                    res.Remove(s);
                }
                // More than one remaining match marks the record ambiguous, with the candidate ids
                // listed in query order.
                if (res.Count > 1)
                {
                    dbsign.IsAmbiguous = true;
                    dbsign.Candidates = new List<int>();
                    foreach (var s in res)
                    {
                        dbsign.Candidates.Add(s.SignId);
                    }
                }

                // Metadata comes from sign0, which is the resolved original for an alias, and the
                // id is filled in only when none is set yet.
                dbsign.Comment = sign0.Comment;
                dbsign.InflectionType = sign0.InflectionType;
                dbsign.ModificationType = sign0.ModificationType;
                dbsign.Yomi = sign0.Yomi;
                if (dbsign.SignId==0 && sign0.SignId > 0)
                    dbsign.SignId = sign0.SignId;
            }
            var spelling = Db.GetSpelling(dbsign);
            if (spelling == null)
            {
                MessageBox.Show("\'" + dbsign.ToString(TagStyle.Default) + "\' " + Resources.DoesNotExistInDictionary, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // Clear also overwrites the symbol clipboard with the old symbols. Add selects
                // each loaded symbol, so UnselectAll runs after loading to leave nothing selected.
                Clear();
                JJS = dbsign;

                foreach (DbIswa dbs in spelling)
                {
                    var s = new ISWA(dbs.Sss, dbs.Hand) {Left = dbs.PosX, Top = dbs.PosY};
                    s.ChangeableHand = (dbs.ChangeableHand != 0);
                    s.TurnableArrow = (dbs.TurnableArrow != 0);
                    s.ModifiableArrow = (dbs.ModifiableArrow != 0);
                    s.Hand = dbs.Hand;
                    Add(s);
                }

                UpdateSize();
                UnselectAll();
            }

            return spelling != null;
		}
		/// <summary>
		/// Unlike the other overload, existing symbols are not cleared, so the loaded ones are
		/// appended. Their positions are set after Add, so Add's incremental size update did not
		/// see them; the full UpdateSize afterwards is what makes the box correct.
		/// </summary>
		public virtual bool LoadSignFromDB(int signID)
		{
            var spelling = Db.GetSpelling(signID);
            if (spelling == null)
                MessageBox.Show("'Sign #" + signID.ToString() + "' was not found in DB", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            else
            {
                foreach (DbIswa dbs in spelling)
                {
                    var s = new ISWA(dbs.Sss, dbs.Hand);
                    Add(s);
                    s.Left = dbs.PosX;
                    s.Top = dbs.PosY;
                }

                UpdateSize();
            }

            return spelling != null;
		}


        /// <summary>
        /// Writes the current symbols under either the record's existing id (overwrite) or a new
        /// one. Returns the result of the insert or update, or false when the sign to overwrite is
        /// not among the fetched rows.
        /// </summary>
        public bool SaveSignToDB(DBSign dbsign, bool overwritable)
        {
            dbsign.Width = _width;
            dbsign.Height = _height;

            int signId = 0;

            // Overwriting needs both the flag and a non-zero id; otherwise the id is reset to 0
            // before the spelling lookup.
            if (overwritable && dbsign.SignId != 0)
            {
                //overwrite
                signId = dbsign.SignId;
            }
            else
            {
                dbsign.SignId = 0;
            }

            var spelling = Db.GetSpelling(dbsign);
			// A new id is one more than the largest in the database; an update requires the target
			// id among the fetched rows.
			if (spelling == null || !overwritable)
			{
                signId = Db.GetMaxSignID() + 1;
            }
            else
            {
                bool isThere = false;
                for (int i = 0; i < spelling.Count; i++)
                {
                    if (spelling[i].SignId == signId)
                        isThere = true;
                }
                if (!isThere)
                {
                    MessageBox.Show("Sign.saveSignToDB: Sign to be updated was not found");
                    return false;
                }
            }

            dbsign.SignId = signId;

            List<DbIswa> res = new List<DbIswa>();

            // SubId numbers the rows from 1 in drawing order, so the stored order reproduces the
            // stacking order.
            int subid = 1;
			foreach (ISWA iswa in _symbols)
			{
                DbIswa dbi = new DbIswa
                {
                    SignId = signId,
                    SubId = subid++,
                    Sign = dbsign.Gloss,
                    Sss = SSS.ToString(iswa.Category, iswa.Group, iswa.Symbol, iswa.Variation, iswa.Fill, iswa.Rotation),
                    PosX = iswa.Left,
                    PosY = iswa.Top
                };
                // Non-hand symbols store HAND_NONE; a hand symbol keeps its explicit hand, or else
                // is stored as right for rotations up to 8 and left above that.
                if (iswa.Category != ISWA.CAT_HAND)
                    dbi.Hand = ISWA.HAND_NONE;
                else if (iswa.Hand != 0)
                    dbi.Hand = iswa.Hand;
                else
                    dbi.Hand = (iswa.Rotation <= 8 ? ISWA.HAND_RIGHT : ISWA.HAND_LEFT);

                dbi.ChangeableHand = (iswa.ChangeableHand ? 1 : 0);
                dbi.TurnableArrow = (iswa.TurnableArrow ? 1 : 0);
                dbi.ModifiableArrow = (iswa.ModifiableArrow ? 1 : 0);
                
                res.Add(dbi);
            }

            bool isSuccess = false;
            // Uses the same condition as the id choice, so a new id always goes with an insert and
            // a kept id with an update.
            if (spelling == null || !overwritable)
            {
                isSuccess = Db.InsertSign(dbsign, res, false);
            }
            else
            {
                isSuccess = Db.UpdateSign(dbsign, res, false);
            }

            return isSuccess;
        }


		/// <summary>
		/// Paints each symbol image at its own Left and Top in list order, with no offset or
		/// clipping, so later symbols cover earlier ones.
		/// </summary>
		public void Draw(Graphics gr)
		{
			foreach (ISWA iswa in _symbols)
				gr.DrawImage(iswa.Img, iswa.Left, iswa.Top);
		}


        /// <summary>
        /// Parses the first sign element of an SWML string into a new Sign. The result is null when
        /// no sign element appears; any exception is shown in a message box and whatever was built
        /// so far is returned.
        /// </summary>
        public static Sign SignFromSwmlString(string swml)
        {
            swml = swml.Replace("<!DOCTYPE swml SYSTEM \"http://www.signpuddle.com/swml/swml-s.dtd\">", "");
            Sign ret = null;
            using (var reader = new StringReader(swml))
            {
                using (var xmlReader = new XmlTextReader(reader))
                {
                    // The DOCTYPE line is removed above, and DTD processing is ignored with no
                    // resolver, so no external DTD is fetched while reading.
                    xmlReader.DtdProcessing = DtdProcessing.Ignore;
                    xmlReader.XmlResolver = null;
                    bool isFinished = false;
                    try
                    {
                        // Read() is evaluated before the flag, so one more node is read after the
                        // closing sign tag before the loop stops.
                        while (xmlReader.Read() && !isFinished)
                        {
                            switch (xmlReader.NodeType)
                            {
                                case XmlNodeType.Element:
                                {
                                    if (xmlReader.Name == "sign")
                                    {
                                        ret = new Sign();
                                        ret.Lane = int.Parse(xmlReader.GetAttribute("lane"));

                                        // Inverted extents so the first symbol's UpdateSize sets
                                        // real bounds: a first symbol at x 20 with width 30 gives
                                        // LeftMost 20 and RightMost 50.
                                        ret.LeftMost = 255;
                                        ret.RightMost = -255;
                                        ret.TopMost = 255;
                                        ret.BottomMost = -255;
                                    }
                                    else if (xmlReader.Name == "gloss")
                                    {
                                        var yomi = xmlReader.GetAttribute("yomi");
                                        // ReadString leaves the reader on the end tag, so the next
                                        // Read() reaches a sibling that follows immediately.
                                        var gloss = xmlReader.ReadString();

                                        // The gloss text is handed to the record, which splits it
                                        // into its own fields.
                                        ret.JJS.SplitSignText(gloss);
                                    }
                                    else if (xmlReader.Name == "symbol")
                                    {
                                        // Missing or non-numeric x or y attributes make int.Parse
                                        // throw, which ends parsing through the catch below.
                                        int x = int.Parse(xmlReader.GetAttribute("x"));
                                        int y = int.Parse(xmlReader.GetAttribute("y"));

                                        // The symbol text becomes a value through SSS with hand 0;
                                        // Add then assigns an id, selects the symbol and grows the
                                        // box.
                                        uint u = SSS.SssStr2Val(xmlReader.ReadString());
                                        ISWA iswa = new ISWA(u, 0);
                                        iswa.Left = x;
                                        iswa.Top = y;
                                        ret.Add(iswa);

                                    }
                                    else if (xmlReader.IsStartElement("comment"))
                                    {
                                        // The comment element's text replaces the default empty
                                        // comment.
                                        ret.Comment = xmlReader.ReadString();
                                    }
                                }
                                break;
                                case XmlNodeType.EndElement:
                                {
                                    if (xmlReader.Name == "sign")
                                    {
                                        isFinished = true;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }
            }
            return ret;
        }
    }
}
