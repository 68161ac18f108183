/*
 * Maps a sign buffer held by an EditEngine onto on-screen view lines, and keeps a cursor and a
 * selection expressed in those view lines. A subclass's Logic2view rebuilds the viewLines list
 * from the buffer's logical lines. Each ViewLine records which logical line it shows, the offset
 * and length of its slice, and its top, height and sign spacing. Editing methods turn the view
 * cursor into a logical line and offset, change the buffer through _bufferMgr, then call
 * Logic2view again and return the total height it reports. Selections and hit positions travel as
 * single integers that pack a view line and a column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
namespace DalveVex
{
    internal abstract class ViewLineManager
    {
        #region MemberVariables

        /// <summary>
        /// Holds the logical lines, and viewLines is only derived from it. After any change made
        /// through it, Logic2view must run before view positions can be trusted again.
        /// </summary>
        protected EditEngine _bufferMgr;
        /// <summary>
        /// Logic2view rebuilds this list from scratch, and its indices are the "vline" arguments
        /// used throughout. It is stale after any buffer change until Logic2view runs.
        /// </summary>
        protected List<ViewLine> viewLines = new List<ViewLine>();

        /// <summary>
        /// When true, GetSignString treats its argument as a view line and returns that line's
        /// slice. When false, it passes the number straight to the buffer as a logical line.
        /// </summary>
        private bool _layoutMode = true;
        protected int _topMargin;
        protected int _bottomMargin;
        protected int _leftMargin;
        protected int _rightMargin;

        protected int _lineSpace = 20;
        protected int _minimumSignSpace = 40;
        /// <summary>
        /// Selection bounds are packed indices from GetIndex (line*1000+column). A _selectStart of
        /// -1 means there is no region.
        /// </summary>
        protected int _selectStart = -1;
        protected int _selectEnd = -1;

        /// <summary>
        /// These are copied from SignBoxWidth and SignBoxHeight once, at construction, so a later
        /// SetPreferences that changes the static box size does not resize them.
        /// </summary>
        protected int _cursorWidth = SignBoxWidth;
        protected int _cursorHeight = SignBoxHeight;
        protected int _canvasWidth = 600;
        protected int _canvasHeight = 600;

        /// <summary>
        /// The cursor is a view line and a column within that view line's slice, not a logical
        /// position; GetLogicalCursor converts it.
        /// </summary>
        protected int _cursorLine;
        protected int _cursorOffset;
        public bool ShowSignFrame;
        public bool ShowHorizontalRule;
        #endregion MemberVariables

        /// <summary>
        /// These are static, so every manager shares them, and SetPreferences overwrites them from
        /// settings.
        /// </summary>
        public static int SignBoxWidth = 150;
        public static int SignBoxHeight = 150;
        public abstract int MaxSignWidth { get; }
        public abstract int MaxSignHeight { get; }

        public abstract Rectangle GetCursorRectangle(
                int vline, int column, bool editMode);
        public abstract Rectangle GetSignBoxRectangle(
                int vline, int column, bool editMode);

        public abstract int GetLineWidth(int vline);
        public abstract int GetLineHeight(int vline);
        public abstract int Logic2view();
        public abstract void GetCursorXY(int x, int y, bool editMode,
                out int cursorLine, out int cursorColumn);

        public abstract void MoveCursorUp(int step);
        public abstract void MoveCursorDown(int step);
        public abstract void MoveCursorLeft(int step);
        public abstract void MoveCursorRight(int step);
        public abstract void MoveCursorLeftBound();
        public abstract void MoveCursorRightBound();
        public abstract void MoveCursorTopBound();
        public abstract void MoveCursorBottomBound();

        public abstract bool AdjustPuncts();
        public abstract void AlignSigns();
        public abstract void AlignSign(Sign sign);

        public ViewLineManager() { }
        /// <summary>
        /// The buffer is initialised first so that Logic2view lays out its fresh content. The
        /// cursor is reset to the first view line before the layout clamps it. Returns the layout's
        /// total height.
        /// </summary>
        public int Init()
        {
            _bufferMgr.Init();
            _cursorLine = 0;
            _cursorOffset = 0;
            return Logic2view();
        }

        public int CanvasWidth
        {
            get { return _canvasWidth; }
            set { _canvasWidth = value; }
        }
        public int CanvasHeight
        {
            get { return _canvasHeight; }
            set { _canvasHeight = value; }
        }
        public int SelectStart
        {
            get { return _selectStart; }
            set { _selectStart = value; }
        }
        public int SelectEnd
        {
            get { return _selectEnd; }
            set { _selectEnd = value; }
        }

        public int MinimumSignSpace
        {
            get { return _minimumSignSpace; }
            set { _minimumSignSpace = value; }
        }

        public int LineSpace
        {
            get { return _lineSpace; }
            set { _lineSpace = value; }
        }

        public int TopMargin
        {
            get { return _topMargin; }
            set { _topMargin = value; }
        }
        public int BottomMargin
        {
            get { return _bottomMargin; }
            set { _bottomMargin = value; }
        }
        public int LeftMargin
        {
            get { return _leftMargin; }
            set { _leftMargin = value; }
        }
        public int RightMargin
        {
            get { return _rightMargin; }
            set { _rightMargin = value; }
        }
        public bool LayoutMode
        {
            get { return _layoutMode; }
            set { _layoutMode = value; }
        }
        public int LineCount
        {
           get { return viewLines.Count; }
        }
        /// <summary>
        /// True only for the last view line, regardless of the column.
        /// </summary>
        public bool IsEOF(int line)
        {
            return (line == (LineCount - 1));
        }
        public int GetLeft(int vline)
        {
            return viewLines[vline]._left;
        }
        public int GetTop(int vline)
        {
            return viewLines[vline]._top;
        }
        public int GetSignSpace(int vline)
        {
            return viewLines[vline]._signSpace;
        }
        public int CursorLine
        {
            get { return _cursorLine; }
        }
        public int CursorOffset
        {
            get { return _cursorOffset; }
        }
        /// <summary>
        /// Adds the view line's starting offset to the column. For example, a view line starting at
        /// offset 6 with the cursor at column 2 gives logical offset 8.
        /// </summary>
        public void GetLogicalCursor(out int logicalLine, out int offset)
        {
            logicalLine = viewLines[_cursorLine]._logicalLine;
            offset = viewLines[_cursorLine]._offset + _cursorOffset;
        }
        /// <summary>
        /// Out-of-range input is clamped. A line past the buffer becomes the last line with offset
        /// 0, and an offset past the line's signs becomes its last sign. The method returns without
        /// moving the cursor when the buffer, or the chosen line, has no signs. The target Sign
        /// object is then searched for in each view line with Find, so the cursor lands on the view
        /// line whose slice holds it. If no view line contains it, the cursor stays put.
        /// </summary>
        public void SetCursor(int logicalLine, int offset)
        {
            if (logicalLine >= _bufferMgr.LineCount)
            {
                if (_bufferMgr.LineCount > 0)
                {
                    logicalLine = _bufferMgr.LineCount -1;
                    offset = 0;
                }
                else return;
            }
            SignString ss = _bufferMgr.GetSignString(logicalLine);
            if (offset >= ss.SignCount)
            {
                if (ss.SignCount > 0)
                {
                    offset = ss.SignCount -1;
                }
                else return;
            }
            Sign s = ss[offset];
            int vline = 0;
            int voffset = 0;
            for (vline = 0; vline < LineCount; vline++)
            {
                ss = GetSignString(vline);
                voffset = ss.Find(s);
                if (voffset >= 0) 
                {
                    _cursorLine = vline;
                    _cursorOffset = voffset;
                    return;
                }
            }
        }
        public int GetLogicalLineNumber(int vline)
        {
            return viewLines[vline]._logicalLine;
        }
        public int GetLogicalOffset(int vline)
        {
            return viewLines[vline]._offset;
        }
        /// <summary>
        /// Settings overwrite the static box sizes for every manager, and also the spacing fields.
        /// Margins already derived from spacing in a constructor are not recomputed, and an
        /// existing layout is not rebuilt here.
        /// </summary>
        public void SetPreferences()
        {
            ISWA.showHandColor = Properties.Settings.Default.ShowHandColor;
            SignBoxWidth = Properties.Settings.Default.SignBoxWidth;
            SignBoxHeight = Properties.Settings.Default.SignBoxHeight;
            _minimumSignSpace = Properties.Settings.Default.MinSignSpace;
            _lineSpace = Properties.Settings.Default.LineSpace;
        }

        public Rectangle GetCurrentCursorRectangle(bool editMode)
        {
            return GetCursorRectangle(_cursorLine, _cursorOffset, editMode);
        }
        public Rectangle GetCursorRectangle(int index, bool editMode)
        {
            int vline; int column;
            GetCursorFromIndex(index, out vline, out column);
            return GetCursorRectangle(vline, column, editMode);
        }
        public Rectangle GetCurrentSignBoxRectangle(bool editMode)
        {
            return GetSignBoxRectangle(_cursorLine, _cursorOffset, editMode);
        }
        /// <summary>
        /// In layout mode, returns null for a line past the end, or when the buffer has no string
        /// for the logical line.
        /// </summary>
        public SignString GetSignString(int lineNumber)
        {
            if (_layoutMode)
            {
                if (lineNumber >= viewLines.Count) return null;
                ViewLine viewLine = viewLines[lineNumber];
                SignString ss =
                    _bufferMgr.GetSignString(viewLine._logicalLine);
                if (ss == null) return null;
                return ss.GetSubSignString(viewLine._offset, viewLine._length);
            }
            return _bufferMgr.GetSignString(lineNumber);
        }
        /// <summary>
        /// A null from GetSignString is not checked here, so callers must pass an existing line.
        /// </summary>
        public int GetSignCount(int lineNumber)
        {
            return GetSignString(lineNumber).SignCount;
        }
        public Sign GetCurrentSign() 
        {
            return GetSignString(_cursorLine)[_cursorOffset];
        }
        /// <summary>
        /// Sums every sign's height plus _minimumSignSpace, then removes the one trailing space. In
        /// edit mode, the sign at the cursor column also reserves an extra SignBoxHeight plus
        /// spacing when it is shorter than the box. Example with margins 10+10, space 40 and
        /// heights 50 and 80, not editing: 20+90+120-40 = 190.
        /// </summary>
        public int GetCurrentLineHeight(bool editMode)
        {
            int height = _topMargin + _bottomMargin ;
            ViewLine viewLine = viewLines[_cursorLine];
            SignString ss =
                _bufferMgr.GetSignString(viewLine._logicalLine);
            int offset = viewLine._offset;
            for (int i = 0; i < viewLine._length; i++)
            {
                height += ss[offset+i].Height + _minimumSignSpace;
                if (editMode && i == _cursorOffset 
                        && ss[offset+i].Height < SignBoxHeight)
                {
                    height += SignBoxHeight + _minimumSignSpace ;
                }
            }
            height -= _minimumSignSpace;
            return height;
        }
        public void UnselectRegion()
        {
            _selectStart = -1;
            _selectEnd = -1;
        }
        /// <summary>
        /// The sign goes in at the cursor's logical offset, so it lands before the sign the cursor
        /// was on. Any region is dropped, since its packed indices refer to view positions that the
        /// relayout may shift.
        /// </summary>
        public int InsertSignBeforeCursor(Sign sign)
        {
            int logicalLine = viewLines[_cursorLine]._logicalLine;
            int offset = viewLines[_cursorLine]._offset + _cursorOffset;
            _bufferMgr.InsertSign(logicalLine, offset, sign);
            this.UnselectRegion();
            return Logic2view();
        }
        /// <summary>
        /// After pasting, the layout is rebuilt and the cursor is moved to the sign that PasteSigns
        /// returned, found by searching for the object. If that sign is in no view line, the cursor
        /// keeps the position Logic2view clamped it to.
        /// </summary>
        public int PasteKilledSigns()
        {
            int ln = viewLines[_cursorLine]._logicalLine;
            int off = viewLines[_cursorLine]._offset + _cursorOffset;
            Sign pastedSign = _bufferMgr.PasteSigns(ln, off);
            int height = Logic2view();
            int vline;
            int voffset;
            GetCursorBySign(pastedSign , out vline , out voffset);
            if (vline >= 0 && voffset >= 0)
            {
                _cursorLine = vline;
                _cursorOffset = voffset;
            }
            this.UnselectRegion();
            return height;
        }

        public int InsertEmptySign()
        {
            Sign emptySign = new Sign();
            return InsertSignBeforeCursor(emptySign);
        }
        public int ReplaceCurrentSign(Sign sign)
        {
            int logicalLine = viewLines[_cursorLine]._logicalLine;
            int offset = viewLines[_cursorLine]._offset + _cursorOffset;
            _bufferMgr.ReplaceSign(logicalLine, offset, sign);
            this.UnselectRegion();
            return Logic2view();
        }
        /// <summary>
        /// Removes the sign under the cursor, then lets the buffer append its end-of-line empty
        /// signs. Only after that are the layout and the cursor clamp redone.
        /// </summary>
        public int RemoveCurrentSign()
        {
            _bufferMgr.RemoveOrCopySign(GetCurrentSign() , true);
            UnselectRegion();
            _bufferMgr.AppendEmptySignsAtEndOfLines();
            return Logic2view();
        }
        /// <summary>
        /// With no region (start -1), only the current sign is removed or copied, depending on
        /// remove. Otherwise both packed bounds are first turned into Sign objects, because the
        /// buffer works on signs rather than view positions. The region is cleared only in that
        /// second case.
        /// </summary>
        public int RemoveOrCopySelectedSigns(bool remove)
        {
            if (_selectStart < 0)
            {
                _bufferMgr.RemoveOrCopySign(GetCurrentSign(), remove);
            }
            else
            {
                Sign s1 = GetSignByIndex(_selectStart);
                Sign s2 = GetSignByIndex(_selectEnd);
                _bufferMgr.RemoveOrCopySigns(s1, s2, remove);
                UnselectRegion();
            }
            _bufferMgr.AppendEmptySignsAtEndOfLines();
            return Logic2view();
        }
        /// <summary>
        /// A region counts only when start is at least 0 and end is above 0. Otherwise the result
        /// is a one-element list holding the current sign.
        /// </summary>
        public List<Sign> GetSignsInRegion()
        {
            List<Sign> signs;
            if (_selectStart >= 0 && _selectEnd > 0)
            {
                Sign s1 = GetSignByIndex(_selectStart);
                Sign s2 = GetSignByIndex(_selectEnd);
                signs = _bufferMgr.GetSignsInRegion(s1, s2);
            }
            else
            {
                signs = new List<Sign>();
                signs.Add(GetCurrentSign());
            }
            return signs;
        }
        /// <summary>
        /// Splits the logical line at the cursor's logical offset. It then moves the cursor to
        /// column 0 of the following view line, before Logic2view clamps it.
        /// </summary>
        public int NewLine()
        {
            int offset = viewLines[_cursorLine]._offset + _cursorOffset;
            _bufferMgr.SplitLine(viewLines[_cursorLine]._logicalLine, offset);
            ++_cursorLine;
            _cursorOffset = 0;
            UnselectRegion();
            return Logic2view();
        }
        /// <summary>
        /// Inserts the sign at the cursor, then splits just after it (offset+1). The sign therefore
        /// ends the current logical line, and the rest starts a new one.
        /// </summary>
        public int InsertLine(Sign sign)
        {
            int logicalLine = viewLines[_cursorLine]._logicalLine;
            int offset = viewLines[_cursorLine]._offset + _cursorOffset;
            _bufferMgr.InsertSign(logicalLine, offset, sign);
            offset++;
            _bufferMgr.SplitLine(viewLines[_cursorLine]._logicalLine, offset);
            ++_cursorLine;
            _cursorOffset = 0;
            UnselectRegion();
            return Logic2view();
        }
        /// <summary>
        /// Signs are inserted in list order at consecutive offsets, then the line is split after
        /// the last one. The first Logic2view refreshes viewLines so that the loop can skip every
        /// view line still belonging to the original logical line, landing on the first view line
        /// after them. The final Logic2view re-clamps the cursor and supplies the returned height.
        /// </summary>
        public int InsertLine(List<Sign> signs)
        {
            int logicalLine = viewLines[_cursorLine]._logicalLine;
            int offset = viewLines[_cursorLine]._offset + _cursorOffset;
            foreach (Sign sign in signs)
            {
                _bufferMgr.InsertSign(logicalLine, offset, sign);
                offset++;
            }
            this._bufferMgr.SplitLine(logicalLine, offset);
            Logic2view();
            int lineBeforeInsert = _cursorLine;
            ++_cursorLine;
            while (viewLines[lineBeforeInsert]._logicalLine 
                    == viewLines[_cursorLine]._logicalLine)
            {
                ++_cursorLine;
            }
            _cursorOffset = 0;
            UnselectRegion();
            return Logic2view();
        }

        /// <summary>
        /// Joins the glosses from the selection start through the selection end, one space apart.
        /// </summary>
        public string GetGlossesInSelectedSigns()
        {
            // With no region, only the current sign's gloss is returned, untrimmed.
            string glosses = "";
            if (_selectStart < 0)
            {
                glosses = GetCurrentSign().JJS.Gloss;
            }
            else
            {
                int startLine; int startIndex;
                GetCursorFromIndex(_selectStart , out startLine , out startIndex);
                int endLine; int endIndex;
                GetCursorFromIndex(_selectEnd , out endLine , out endIndex);
                for (int i = startLine; i <= endLine; i++)
                {
                    SignString ss = GetSignString(i);
                    for (int j = startIndex; j < ss.SignCount && (i < endLine || j <= endIndex); j++)
                    {
                        glosses += ss[j].JJS.Gloss;
                        glosses += " ";
                    }
                    startIndex = 0;
                }
                glosses = glosses.Trim();
            }
            return glosses;
        }
        /// <summary>
        /// Turns a point into a view line and column through the subclass's hit test, then packs
        /// them.
        /// </summary>
        public int GetCursorIndexFromXY(int x , int y , bool editMode)
        {
            int vline; int voffset;
            GetCursorXY(x, y, editMode, out vline, out voffset);
            return GetIndex(vline, voffset);
        }
        public int GetIndex(int vline , int voffset)
        {
            return vline * 1000 + voffset;
        }

        public void GetCursorFromIndex(int index, out int vline , out int voffset)
        {
            vline = index / 1000;
            voffset = index % 1000;
        }
        /// <summary>
        /// Scans view lines in order and returns the first match. Both outputs are -1 when no view
        /// line holds the sign, including when viewLines is empty.
        /// </summary>
        public void GetCursorBySign(Sign sign , out int vline , out int voffset)
        {
            voffset = -1;
            vline = 0;
            while (vline < viewLines.Count)
            {
                SignString ss = GetSignString(vline);
                voffset = ss.Find(sign);
                if (voffset >= 0) break;
                ++vline;
            }
            if (voffset < 0) vline = -1;
        }
        public Sign GetSignByIndex(int index)
        {
            int vline; int voffset;
            GetCursorFromIndex(index, out vline, out voffset);
            return GetSignString(vline)[voffset];
        }
        public int GetCurrentIndex()
        {
            return GetIndex(_cursorLine, _cursorOffset);
        }
        /// <summary>
        /// Writes the hit-test result straight into the cursor fields, with no clamping here.
        /// </summary>
        public void MoveCursorXY(int x , int y , bool editMode)
        {
            GetCursorXY(x, y, editMode , out _cursorLine, out _cursorOffset);
        }
        /// <summary>
        /// The symbol's position is stored relative to the top-left of the current sign box;
        /// outside edit mode, the sign's TopMost is added to the vertical offset. When the sign has
        /// just received its first symbol, a dummy sign is appended to its logical line, and a
        /// gloss equal to "NEWLINE" is cleared.
        /// </summary>
        public int AddSymbol(ISWA symbol , int x , int y , bool editMode)
        {
            Sign sign = GetCurrentSign();
            Rectangle rectangle = GetCurrentSignBoxRectangle(editMode);
            if (editMode)
            {
                symbol.Left = x - rectangle.Left;
                symbol.Top = y - rectangle.Top;
            }
            else
            {
                symbol.Left = x - rectangle.Left;
                symbol.Top = y - rectangle.Top + sign.TopMost;
            }
            sign.Add(symbol);
            if (sign.Symbols.Count == 1)
            {
                int ln = viewLines[_cursorLine]._logicalLine;
                _bufferMgr.AppendDummySign(ln);
                if (sign.JJS.Gloss == "NEWLINE") sign.JJS.Gloss = "";
            }
            return Logic2view();
        }
        /// <summary>
        /// Empty end-of-line signs are appended only when the sign was empty before the paste.
        /// </summary>
        public int PasteSymbols()
        {
            Sign sign = GetCurrentSign();
            bool isEmptyBeforeEdit = sign.IsEmpty;
            sign.Paste();
            if (isEmptyBeforeEdit)
            {
                _bufferMgr.AppendEmptySignsAtEndOfLines();
            }
            return Logic2view();
        }

        /// <summary>
        /// Steps one column back, wrapping to the last column of the previous view line. At the
        /// first column of the first line the cursor is left unchanged.
        /// </summary>
        public void MoveCursorBackward()
        {
            _cursorOffset--;
            if (_cursorOffset < 0)
            {
                --_cursorLine;
                if (_cursorLine < 0)
                {
                    ++_cursorLine;
                    ++_cursorOffset;
                    return; 
                }
                _cursorOffset = GetSignCount(_cursorLine)-1;
                if (_cursorOffset < 0) _cursorOffset = 0;
            }
        }
        /// <summary>
        /// Steps one column forward, wrapping to column 0 of the next view line. On the last column
        /// of the last line the cursor is left unchanged.
        /// </summary>
        public void MoveCursorForward()
        {
            _cursorOffset++;
            if (_cursorOffset >= GetSignCount(_cursorLine))
            {
                _cursorLine++;
                if (_cursorLine >= viewLines.Count)
                {
                    --_cursorLine;
                    --_cursorOffset;
                    return;
                }
                _cursorOffset = 0;
            }
        }
        /// <summary>
        /// Clears the symbol-level selection inside every visible sign. The packed region in
        /// _selectStart and _selectEnd is untouched.
        /// </summary>
        public void UnselectAll()
        {
            for (int i = 0; i < this.LineCount; i++)
            {
                SignString ss = GetSignString(i);
                for (int j = 0; j < ss.SignCount; j++)
                {
                    ss[j].UnselectAll();
                }
            }
        }
        /// <summary>
        /// Same as UnselectAll, but keeps the selection inside the sign at the cursor.
        /// </summary>
        public void UnselectOther()
        {
            for (int i = 0; i < this.LineCount; i++)
            {
                SignString ss = GetSignString(i);
                for (int j = 0; j < ss.SignCount; j++)
                {
                    if (i != _cursorLine  || j != _cursorOffset)
                    {
                        ss[j].UnselectAll();
                    }
                }
            }
        }
        /// <summary>
        /// The bounds passed in are the subclass's MaxSignWidth and MaxSignHeight.
        /// </summary>
        public void MoveSelectedSymbols(Sign sign , int dx, int dy)
        {
            sign.Move(dx, dy , MaxSignWidth , MaxSignHeight);
        }
        public void MoveSelectedSymbols(int dx, int dy)
        {
            Sign sign = GetCurrentSign();
            sign.Move(dx, dy , MaxSignWidth , MaxSignHeight);
        }
    }
}
