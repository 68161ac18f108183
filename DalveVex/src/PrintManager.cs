/*
 * Lays out an edit buffer's logical lines of signs onto printed pages and draws one page per call,
 * either as horizontal rows running down the page (PrintManagerH) or as vertical columns running
 * rightwards from the left margin (PrintManagerV). SetPageSettings must run first so that paper
 * size, margins and print options are known. LogicalLines2printPages then cuts each logical line
 * into print lines that fit the paper and groups them into pages. After that, SetPrintPages picks
 * the page range, because layout resets the current page to zero. Each Print call draws the page
 * at _currentPage, advances it and returns true while pages remain, reading sign text back through
 * GetSignString.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace DalveVex
{

    /// <summary>
    /// Holds layout results, paper geometry and print options shared by both orientations;
    /// subclasses supply the layout, the page drawing and the sign drawing.
    /// </summary>
    abstract class PrintManager
    {
        /// <summary>
        /// Print lines produced by layout, in page order; each names its logical line, the offset
        /// and count of its signs there, its position on the page and the spacing between its
        /// signs.
        /// </summary>
        protected List<ViewLine> _prtLines = new List<ViewLine>();

        /// <summary>
        /// Page ranges as inclusive start and end indexes into _prtLines; the list is empty after
        /// layout when the buffer yields no print lines.
        /// </summary>
        protected List<Pages> _pages = new List<Pages>();

        protected EditEngine _bufferMgr;

        protected int _paperWidth;      // 紙の横のサイズ（Landscapeの時は現指定の高さ）
        protected int _paperHeight;     // 紙の縦のサイズ（Landscapeの時は現指定の幅）
        protected int _marginTop;       // 紙の上印字マージン
        protected int _marginBottom;    // 紙の下印字マージン
        protected int _marginLeft;      // 紙の左印字マージン
        protected int _marginRight;     // 紙の右印字マージン

        /// <summary>
        /// Gap between consecutive rows or columns; rules and borders are drawn at half this gap on
        /// each side of a line.
        /// </summary>
        protected int _lineSpace = 20;

        /// <summary>
        /// Smallest gap between signs; layout may widen it for wrapped lines but never narrows it.
        /// </summary>
        protected int _minimumSignSpace = 100;

        protected bool _landscape = true;

        protected bool _drawRules = false;
        protected bool _prtBorders = false;

        protected bool _prtGlosses = true;
        protected bool _prtComments = true;

        protected bool _verticalComment = true;

        /// <summary>
        /// Static, so every instance draws with the same fonts and brushes; the comment font and
        /// both brushes stay null until SetPageSettings first runs, and each call replaces them.
        /// </summary>
        protected static Font _glossFont = new Font("MS UI Gothic", 9.0f);
        protected static Font _commentFont;
        protected static Brush _commentBrush;
        protected static Brush _glossBrush;
        /// <summary>
        /// One shared format object whose vertical flag SetPageSettings switches in place.
        /// </summary>
        protected static StringFormat _commentStrFormat = new StringFormat(StringFormatFlags.DirectionVertical);
        protected static FontConverter fc = new FontConverter();
        protected static ColorConverter cc = new ColorConverter();

        /// <summary>
        /// Index of the page the next Print call draws; layout sets it to zero and each Print
        /// advances it.
        /// </summary>
        protected int _currentPage;

        /// <summary>
        /// Inclusive index of the final page; Print returns false once it has drawn this page.
        /// </summary>
        protected int _lastPage;

        public bool IsFirstPage = true;

        /// <summary>
        /// Used as the minimum row height in PrintManagerH and the minimum column width in
        /// PrintManagerV, so lines of small signs still get this much room.
        /// </summary>
        public int _signBoxWidth = 150;
        public int _signBoxHeight = 150;

        public PrintManager()
        {
        }

        public PrintManager(EditEngine ee)
        {
            _bufferMgr = ee;
        }

        public int PageCount { get { return _pages.Count; } }

        /// <summary>
        /// Must follow LogicalLines2printPages, which resets _currentPage. Both indexes are
        /// zero-based and inclusive: 0 and 2 print three pages.
        /// </summary>
        public void SetPrintPages(int startPage, int endPage)
        {
            _currentPage = startPage;
            _lastPage = endPage;
        }

        public abstract void LogicalLines2printPages();

        public abstract bool Print(Graphics gr);

        public abstract void PrintSign(Graphics gr, Sign sign, int x, int y);

        /// <summary>
        /// For landscape the paper width and height are swapped so layout measures across and down
        /// the page as it lies, e.g. 850 by 1100 becomes 1100 wide and 850 high; margins are copied
        /// without swapping.
        /// </summary>
        public void SetPageSettings(PageSettings pageSettings)
        {
            _landscape = pageSettings.Landscape;

            if (pageSettings.Landscape)
            {
                _paperWidth = pageSettings.PaperSize.Height;
                _paperHeight = pageSettings.PaperSize.Width;
            }
            else
            {
                _paperWidth = pageSettings.PaperSize.Width;
                _paperHeight = pageSettings.PaperSize.Height;
            }
            _marginTop = pageSettings.Margins.Top;
            _marginBottom = pageSettings.Margins.Bottom;
            _marginLeft = pageSettings.Margins.Left;
            _marginRight = pageSettings.Margins.Right;

            // Print options come from the application settings, not from pageSettings.
            _lineSpace = Properties.Settings.Default.PrtLineSpacing;
            _minimumSignSpace = Properties.Settings.Default.PrtMinSignSpacing;
            _drawRules = Properties.Settings.Default.PrtVerticalRules;
            _prtGlosses = Properties.Settings.Default.PrtGlosses;
            _prtBorders = Properties.Settings.Default.PrtBorders;
            _prtComments = Properties.Settings.Default.ShowComment;

            // Font and colours are stored as strings and parsed with the shared converters,
            // rebuilding the static comment font and brushes on every call.
            _commentFont = (Font)fc.ConvertFromString(Properties.Settings.Default.CommentFontStr);
            _commentBrush = new SolidBrush((Color)cc.ConvertFromString (Properties.Settings.Default.CommentColorStr));
            _glossBrush = new SolidBrush((Color)cc.ConvertFromString(Properties.Settings.Default.PrtGlossColorStr));

            // The vertical case replaces the whole flag set with DirectionVertical; the other case
            // clears only that bit.
            if (Properties.Settings.Default.VerticalComment)
            {
                _verticalComment = true;
                _commentStrFormat.FormatFlags = StringFormatFlags.DirectionVertical;
            }
            else
            {
                _verticalComment = false;
                _commentStrFormat.FormatFlags &= ~StringFormatFlags.DirectionVertical;
            }
        }

        /// <summary>
        /// Looks up the print line's logical line in the buffer and cuts out _length signs from
        /// _offset; returns null when lineNumber is past the laid-out lines or the buffer returns
        /// no line.
        /// </summary>
        public SignString GetSignString(int lineNumber)
        {
            if (lineNumber >= _prtLines.Count)
            {
                return null;
            }

            ViewLine vline = _prtLines[lineNumber];
            SignString buf = _bufferMgr.GetSignString(vline._logicalLine);
            if (buf == null)
            {
                return null;
            }
            return buf.GetSubSignString(vline._offset, vline._length);
        }
    }

    /// <summary>
    /// Lays signs out left to right in rows that stack down the page.
    /// </summary>
    class PrintManagerH : PrintManager
    {
        /// <summary>
        /// Keeps a row's lower border two units above the next row's upper rule so they don't
        /// coincide: with a line gap of 20 the border lies 8 below the row, and the next rule lies
        /// 10 below it.
        /// </summary>
        private const int RULE_SPACE = 2;

        public PrintManagerH(EditEngine ee)
        {
            _bufferMgr = ee;
        }

        /// <summary>
        /// Draws the rows of the page at _currentPage, each at the top stored by layout, then moves
        /// on to the next page; only positions across the row are computed here.
        /// </summary>
        public override bool Print(Graphics gr)
        {
            bool rslt = false;

            int width = _paperWidth;
            int margin_right = _marginRight;

            int starting_line_number = _pages[_currentPage].startLine;
            int ending_line_number = _pages[_currentPage].endLine;

            int y = 0;
            int h = 0;
            for (int i = starting_line_number; i <= ending_line_number; i++)
            {
                SignString line = GetSignString(i);

                h = _prtLines[i]._height;
                int SignSpace = _prtLines[i]._signSpace;
                y = _prtLines[i]._top;
                // Starts half a spacing left of the margin, so the spacing added before the first
                // sign leaves a half-spacing indent: margin 100 and spacing 124 put the first sign
                // at 162.
                int ex = _marginLeft - SignSpace / 2;

                // A rule above each row, and with borders one below it too; without borders the
                // rule under the last row is drawn once after the loop.
                if (_drawRules)
                {
                    gr.DrawLine(Pens.DarkGray, _marginLeft, y - _lineSpace / 2, width - margin_right, y - _lineSpace / 2);
                    if (_prtBorders)
                        gr.DrawLine(Pens.DarkGray, _marginLeft, y + h + _lineSpace / 2 - RULE_SPACE, width - margin_right, y + h + _lineSpace / 2 - RULE_SPACE);
                }

                // Per sign, a vertical comment goes to the right of the sign and a horizontal one
                // below the row; the gloss moves to the band above the row only when comments are
                // on and horizontal. A gloss of NEWLINE is not printed.
                for (int j = 0; j < line.SignCount; j++)
                {
                    Sign sign = line[j];
                    ex += SignSpace;
                    int w = sign.Width;

                    // Subtracting LeftMost aligns the leftmost drawn part of the sign with ex
                    // rather than its box origin.
                    PrintSign(gr, sign, ex - sign.LeftMost, y);
                    // コメントの印刷
                    if (sign.Comment != "")
                        if (_verticalComment)
                            gr.DrawString(sign.Comment, _commentFont, _commentBrush, ex + sign.Width + SignSpace / 2 - 18, y - _lineSpace / 2 + 2, _commentStrFormat);
                        else
                            gr.DrawString(sign.Comment, _commentFont, _commentBrush, ex - (j == 0 ? SignSpace / 2 : SignSpace / 2) + 2, y + h - 8, _commentStrFormat);

                    // プロパティの印刷
                    if (_prtGlosses && sign.JJS.Gloss != "NEWLINE")
                        if (_prtComments && !_verticalComment)
                            gr.DrawString(sign.JJS.ToString(TagStyle.None), _glossFont, _glossBrush, ex - (j == 0 ? SignSpace / 2 : SignSpace / 2) + 1, y - _lineSpace / 2 + 2);
                        else
                            gr.DrawString(sign.JJS.ToString(TagStyle.None), _glossFont, _glossBrush, ex - (j == 0 ? SignSpace / 2 : SignSpace / 2) + 1, y + h + _lineSpace / 2 - 16);
                    // 区切り線の印刷
                    if (_prtBorders && j > 0 && j < line.SignCount)
                        gr.DrawLine(Pens.LightGray, ex - SignSpace / 2, y - _lineSpace / 2, ex - SignSpace / 2, y + h + _lineSpace / 2 - RULE_SPACE);

                    // ex now sits at the sign's right edge, so the next spacing and the separator
                    // midway in the following gap are measured from here.
                    ex += w;
                }
                // Side borders frame the full width between the margins, not just the drawn signs.
                if (_prtBorders)
                {
                    gr.DrawLine(Pens.LightGray, _marginLeft, y - _lineSpace / 2, _marginLeft, y + h + _lineSpace / 2 - RULE_SPACE);
                    gr.DrawLine(Pens.LightGray, width - margin_right, y - _lineSpace / 2, width - margin_right, y + h + _lineSpace / 2 - RULE_SPACE);
                }
            }

            // y and h still hold the page's last row, so this closes the page with a rule below
            // it; with borders each row already has one.
            if (_drawRules && !_prtBorders)
                gr.DrawLine(Pens.DarkGray, _marginLeft, y + h + _lineSpace / 2, width - margin_right, y + h + _lineSpace / 2);

            // Tested before the increment: for pages 0 to 2 the calls return true, true, false.
            if (_currentPage < _lastPage)
            {
                rslt = true;
            }
            _currentPage++;

            return rslt;
        }

        /// <summary>
        /// The caller has already offset x by the sign's LeftMost, so the sign is drawn at the
        /// given point unchanged.
        /// </summary>
        public override void PrintSign(Graphics gr, Sign sign, int x, int y)
        {
            // 画面と同じ描き方で印刷する (複合語は構成語ごとに)
            Form1.DrawSign(gr, sign, x, y);
        }

        /// <summary>
        /// Rebuilds _prtLines and _pages from the whole buffer. Rows stack down from the top
        /// margin, and a new page starts when another row of the same height would cross the bottom
        /// margin. A logical line with no signs yields no row and takes no vertical space.
        /// </summary>
        public override void LogicalLines2printPages()
        {
            _prtLines.Clear();
            _pages.Clear();

            _pages.Add(new Pages());
            int page_index = 0;
            _pages[page_index].startLine = 0;

            int top = _marginTop;

            for (int i = 0; i < _bufferMgr.LineCount; i++)
            {
                SignString curr = _bufferMgr.GetSignString(i);

                int sc = curr.SignCount;
                int offset = 0;

                // processed marks where the current chunk began, so offset == processed means
                // nothing has been taken into it yet.
                int processed = 0;
                while (offset < sc)
                {
                    ViewLine pl = new ViewLine(i);
                    pl._offset = offset;
                    pl._top = top;

                    // x measures the used width of the chunk being built; it starts with both side
                    // margins plus one minimum spacing so the test below leaves a spacing at each
                    // end of the line.
                    int x = _marginLeft + _marginRight + _minimumSignSpace;
                    // Row height starts at the sign box size and grows to the tallest sign in the
                    // chunk, empty signs included.
                    int height = _signBoxWidth;
                    // The offset == processed clause always admits the first sign of a chunk even if
                    // it is wider than the paper, so a chunk never comes out empty and the outer loop
                    // cannot spin forever. Empty signs never stop the chunk and add no width.
                    while (offset < sc && (curr[offset].IsEmpty || x + curr[offset].Width + _minimumSignSpace < _paperWidth || offset == processed))
                    {
                        if (!curr[offset].IsEmpty)
                        {
                            x += curr[offset].Width;
                            // No spacing is added for the sign at offset 0 of the logical line,
                            // because the start value of x already holds one.
                            if (offset > 0)
                            {
                                x += _minimumSignSpace;
                            }
                        }
                        if (curr[offset].Height > height)
                        {
                            height = curr[offset].Height;
                        }
                        offset++;
                    }

                    if (offset > processed)
                    {
                        // The count includes empty signs, so they also share in any widened
                        // spacing.
                        pl._length = offset - processed;
                        pl._height = height;
                        if (offset < sc && pl._length > 1)
                        {
                            int more_space = _paperWidth - x;
                            // Spreads the leftover paper width evenly over the signs of a wrapped
                            // chunk. Example: paper 1100, x 980, five signs, minimum 100 gives a
                            // spacing of 100 + 120 / 5 = 124. The last chunk of a logical line and
                            // single-sign chunks keep the minimum so they are not stretched.
                            pl._signSpace = _minimumSignSpace + more_space / pl._length;
                        }
                        else
                        {
                            pl._signSpace = _minimumSignSpace;
                        }
                        _prtLines.Add(pl);
                    }
                    processed = offset;

                    // The next row starts below this one plus the gap: a 150-high row at top 50
                    // with gap 20 moves top to 220.
                    top = top + height + _lineSpace;

                    // Predicts the next row from this row's height: top 900, gap 20, height 150,
                    // paper height 1100 and bottom margin 50 give 1070 > 1050, so the page closes
                    // and the next row starts at the top margin.
                    if (top + _lineSpace + height > _paperHeight - _marginBottom)
                    {
                        _pages[page_index].endLine = _prtLines.Count - 1;
                        page_index++;
                        _pages.Add(new Pages());
                        _pages[page_index].startLine = _prtLines.Count;
                        top = _marginTop;
                    }
                }
            }
            // Closes the last page and drops it if it got no rows, as after a break right after
            // the final row or when the buffer yields none, so PageCount can be zero.
            _pages[page_index].endLine = _prtLines.Count - 1;
            if (_pages[page_index].endLine < _pages[page_index].startLine)
            {
                _pages.RemoveAt(page_index);
            }

            _currentPage = 0;
        }
    }



    /// <summary>
    /// Vertical counterpart of PrintManagerH: signs run top to bottom in columns placed from the
    /// left margin rightwards, with the roles of x and y, width and height swapped.
    /// </summary>
    class PrintManagerV : PrintManager
    {
        /// <summary>
        /// Keeps a column's right border two units left of the next column's rule, as in
        /// PrintManagerH.
        /// </summary>
        private const int RULE_SPACE = 2;

        public PrintManagerV(EditEngine ee)
        {
            _bufferMgr = ee;
        }

        /// <summary>
        /// Draws the columns of the page at _currentPage at the left positions stored by layout,
        /// with the same before-increment page test as PrintManagerH.
        /// </summary>
        public override bool Print(Graphics gr)
        {
            bool rslt = false;

            int height = _paperHeight;
            int margin_bottom = _marginBottom;

            int starting_line_number = _pages[_currentPage].startLine;
            int ending_line_number = _pages[_currentPage].endLine;

            int x = 0;
            int w = 0;
            for (int i = starting_line_number; i <= ending_line_number; i++)
            {
                SignString line = GetSignString(i);

                w = _prtLines[i]._width;
                int SignSpace = _prtLines[i]._signSpace;
                x = _prtLines[i]._left;
                // Half a spacing above the top margin, so the first sign starts half a spacing
                // below it.
                int ey = _marginTop - SignSpace / 2;

                // Rules sit half a gap left of each column and, with borders, right of it.
                if (_drawRules)
                {
                    gr.DrawLine(Pens.DarkGray, x - _lineSpace / 2, _marginTop, x - _lineSpace / 2, height - margin_bottom);
                    if (_prtBorders)
                        gr.DrawLine(Pens.DarkGray, x + w + _lineSpace / 2 - RULE_SPACE, _marginTop, x + w + _lineSpace / 2 - RULE_SPACE, height - margin_bottom);
                }

                // The comment goes right of the column when vertical and below the sign when
                // horizontal; the gloss sits left of the column, at the top of the sign's slot
                // only when comments are on and horizontal.
                for (int j = 0; j < line.SignCount; j++)
                {
                    Sign sign = line[j];
                    ey += SignSpace;
                    int h = sign.Height;

                    // Subtracting TopMost aligns the topmost drawn part of the sign with ey.
                    PrintSign(gr, sign, x, ey - sign.TopMost);
                    // コメントの印刷
                    if (sign.Comment != "")
                        if (_verticalComment)
                            gr.DrawString(sign.Comment, _commentFont, _commentBrush, x + w + _lineSpace / 2 - 22, ey - SignSpace / 2 + 2, _commentStrFormat);
                        else
                            gr.DrawString(sign.Comment, _commentFont, _commentBrush, x - _lineSpace / 2 + 2, ey + h + SignSpace / 2 - 16, _commentStrFormat);

                    // プロパティの印刷
                    if (_prtGlosses && sign.JJS.Gloss != "NEWLINE")
                        if (_prtComments && !_verticalComment )
                            gr.DrawString(sign.JJS.ToString(TagStyle.None), _glossFont, _glossBrush, x - _lineSpace / 2 + 2, ey - SignSpace / 2 + 2);
                        else
                            gr.DrawString(sign.JJS.ToString(TagStyle.None), _glossFont, _glossBrush, x - _lineSpace / 2 + 2, ey + h + SignSpace / 2 - 16);
                    // 区切り線の印刷
                    if (_prtBorders && j > 0 && j < line.SignCount)
                        gr.DrawLine(Pens.LightGray, x - _lineSpace / 2, ey - SignSpace / 2, x + w + _lineSpace / 2 - RULE_SPACE, ey - SignSpace / 2);

                    // ey ends at the sign's bottom edge, from which the next spacing is counted.
                    ey += h;
                }
                // Top and bottom borders close each column at the margins.
                if(_prtBorders)
                {
                    gr.DrawLine(Pens.LightGray, x - _lineSpace / 2, _marginTop, x + w + _lineSpace / 2 - RULE_SPACE, _marginTop);
                    gr.DrawLine(Pens.LightGray, x - _lineSpace / 2, height - margin_bottom, x + w + _lineSpace / 2 - RULE_SPACE, height - margin_bottom);
                }
            }

            // x and w hold the last column, so one rule closes the page on its right.
            if (_drawRules && !_prtBorders)
                gr.DrawLine(Pens.DarkGray, x + w + _lineSpace / 2, _marginTop, x + w + _lineSpace / 2, height - margin_bottom);

            if (_currentPage < _lastPage)
            {
                rslt = true;
            }
            _currentPage++;

            return rslt;
        }

        public override void PrintSign(Graphics gr, Sign sign, int x, int y)
        {
            // 画面と同じ描き方で印刷する (複合語は構成語ごとに)
            Form1.DrawSign(gr, sign, x, y);
        }

        /// <summary>
        /// Same algorithm as the horizontal layout: each logical line is cut into columns that fit
        /// between the top and bottom margins, and a page ends when another column as wide as the
        /// current one would cross the right margin.
        /// </summary>
        public override void LogicalLines2printPages()
        {
            _prtLines.Clear();
            _pages.Clear();

            _pages.Add(new Pages());
            int page_index = 0;
            _pages[page_index].startLine = 0;

            int left = _marginLeft;

            for (int i = 0; i < _bufferMgr.LineCount; i++)
            {
                SignString curr = _bufferMgr.GetSignString(i);

                int sc = curr.SignCount;
                int offset = 0;

                int processed = 0;
                while (offset < sc)
                {
                    ViewLine pl = new ViewLine(i);
                    pl._offset = offset;
                    pl._left = left;

                    // y is the used height of the column being built, starting with both margins
                    // and one spacing.
                    int y = _marginTop + _marginBottom + _minimumSignSpace;
                    // Column width starts at _signBoxWidth and grows to the widest sign of the
                    // chunk.
                    int width = _signBoxWidth;
                    // As in the horizontal layout, the first sign of a chunk is always admitted, so a
                    // sign taller than the paper still gets a chunk of its own.
                    while (offset < sc && (curr[offset].IsEmpty || y + curr[offset].Height + _minimumSignSpace < _paperHeight || offset == processed))
                    {
                        if (!curr[offset].IsEmpty)
                        {
                            y += curr[offset].Height;
                            if (offset > 0)
                            {
                                y += _minimumSignSpace;                                                    
                            }
                        }
                        if (curr[offset].Width > width)
                        {
                            width = curr[offset].Width;
                        }
                        offset++;
                    }

                    if (offset > processed)
                    {
                        pl._length = offset - processed;
                        pl._width = width;
                        // Only a wrapped column of two or more signs spreads the leftover height:
                        // paper 1100, y 1000 and four signs give 100 + 100 / 4 = 125.
                        if (offset < sc && pl._length > 1)
                        {
                            int more_space = _paperHeight - y;
                            pl._signSpace = _minimumSignSpace + more_space / pl._length;
                        }
                        else
                        {
                            pl._signSpace = _minimumSignSpace;
                        }
                        _prtLines.Add(pl);
                    }
                    processed = offset;

                    // Columns advance rightwards by their width plus the gap.
                    left = left + width + _lineSpace;

                    if (left + _lineSpace + width > _paperWidth - _marginRight)
                    {
                        _pages[page_index].endLine = _prtLines.Count - 1;
                        page_index++;
                        _pages.Add(new Pages());
                        _pages[page_index].startLine = _prtLines.Count;
                        left = _marginLeft;
                    }
                }
            }
            // Closes the last page and drops it when it received no columns.
            _pages[page_index].endLine = _prtLines.Count - 1;
            if (_pages[page_index].endLine < _pages[page_index].startLine)
            {
                _pages.RemoveAt(page_index);
            }

            _currentPage = 0;
        }
    }
}
