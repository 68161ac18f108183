/*
 * Lays signs out left to right, wrapping each logical line into view lines that fit the canvas
 * width and stacking those lines downward. Logic2view builds the view lines with justified sign
 * spacing. The rectangle, hit-test and cursor-movement methods then read the stored offsets,
 * heights and spacings, so they match the buffer only after the latest Logic2view. In edit mode
 * the sign at the cursor is widened to at least the box width, and both GetSignBoxRectangle and
 * GetCursorXY shift it left when it would overflow the canvas.
 */
using System.Drawing;
namespace DalveVex
{
    /// <summary>
    /// A manager of character buffer(a list of lines) 
    /// it acts as the controller of Buffer View 
    /// </summary>
    internal class ViewLineManagerH : ViewLineManager
    {
        /// <summary>
        /// A sign may be up to two boxes wide, but only one box tall.
        /// </summary>
        public override int MaxSignWidth { get { return SignBoxWidth * 2; } }
        public override int MaxSignHeight { get { return SignBoxHeight; } }

        /// <summary>
        /// Margins are derived from the spacing values at construction time. With LineSpace 20 and
        /// minimum space 40 they are 10 top and bottom, and 20 left and right. Later setter calls
        /// do not recompute them.
        /// </summary>
        public ViewLineManagerH(EditEngine ee, int canvasWidth, int canvasHeight)
        {
            _bufferMgr = ee;
            _canvasWidth = canvasWidth;
            _canvasHeight = canvasHeight;
            _topMargin = LineSpace / 2;
            _bottomMargin = LineSpace / 2;
            _leftMargin = _minimumSignSpace / 2;
            _rightMargin = _minimumSignSpace / 2;
        }

        /* 相对于Top、Left定位 */
        public override Rectangle GetSignBoxRectangle(int vline, int column , bool editMode)
        {
            /* vertical top */
            int top   = GetTop(vline);
            // This is the line's justified gap rather than the minimum, so box positions follow
            // the laid-out spacing.
            int hsp = viewLines[vline]._signSpace; /* horizontal space */

            /* horizontal left */
            int left  = _leftMargin;
            int width = 0;
            SignString ss = GetSignString(vline);
            // Walks across the line, adding each sign's width plus the gap until the target
            // column. In edit mode the target box is at least SignBoxWidth wide. If it would pass
            // the canvas edge by more than half a gap, it is pulled left so it ends one full gap
            // short of the edge. Outside edit mode the sign's own width is used.
            for (int i = 0; i < ss.SignCount; i++)
            {
                width = ss[i].Width;
                if (i == column)
                {
                    if (!editMode) break;
                    if (width < SignBoxWidth) width = SignBoxWidth;
                    if (left + width + hsp / 2 <= _canvasWidth)
                    {
                        break;
                    }
                    left = _canvasWidth - (width + hsp );
                    break;
                }
                left += width + hsp;
            }
            int height = viewLines[vline]._height;
            return new Rectangle(left, top, width, height);
        }

        /// <summary>
        /// Sums the sign widths and adds _lineSpace between neighbours. For example, widths 100 and
        /// 150 with LineSpace 20 give 270.
        /// </summary>
        public override int GetLineWidth(int vline)
        {
            SignString ss = GetSignString(vline);
            int count = ss.SignCount;
            int width = 0;
            for (int i = 0; i < count; i++)
            {
                width += ss[i].Width;
            }
            width += _lineSpace * (count - 1);
            return width;
        }

        public override int GetLineHeight(int vline)
        {
            return viewLines[vline]._height;
        }
        /// <summary>
        /// Grows the sign box outward to cover half of each neighbouring gap, or the full margin
        /// where the box touches an edge of the layout. That means the top margin on the first
        /// line, the bottom margin on the last, the left margin at column 0 and the right margin at
        /// the last column. The extra 1 on each inner side lets two neighbours still span an odd
        /// gap: a gap of 55 halves to 27, and 28+28 covers it.
        /// </summary>
        public override Rectangle GetCursorRectangle(int vline , int column , bool editMode)
        {
            Rectangle rect = GetSignBoxRectangle(vline, column, editMode);
            if (vline == 0)
            {
                rect.Y -= _topMargin;
                rect.Height += _topMargin;
            }
            else
            {
                rect.Y -= _lineSpace / 2;
                rect.Height += _lineSpace / 2;
            }
            if ((vline + 1) == LineCount) rect.Height += _bottomMargin;
            else rect.Height += _lineSpace / 2;

            if (column == 0)
            {
                rect.X -= _leftMargin ;
                rect.Width += _leftMargin;
            }
            else
            {
                rect.X -= viewLines[vline]._signSpace /2 ;
                rect.Width += viewLines[vline]._signSpace / 2 + 1;
            }

            if (column + 1 == viewLines[vline]._length)
            {
                rect.Width += _rightMargin;
            }
            else rect.Width += viewLines[vline]._signSpace / 2 + 1  ;
            return rect;
        }

        /// <summary>
        /// 使用时机：
        /// 1.窗口大小初始化后
        /// 2.一个符号插入或被删除之后
        /// 3.字符大小或行间距被改变之后
        /// </summary>
        /// <returns>total height</returns>
        public override int Logic2view()
        {
            // The whole list is rebuilt each time, so any vline index held from before is invalid
            // afterwards.
            viewLines.Clear();
            int top = _topMargin;
            for (int i = 0 ; i < _bufferMgr.LineCount ; i++)  /* logical line */
            {
                SignString ss = _bufferMgr.GetSignString(i);
                int ssCount = ss.SignCount;
                int j = 0;
                int jStart = 0;
                // A logical line with no signs skips this loop, so it gets no view line and adds
                // no height.
                while ( j < ssCount)
                {
                    /* 逻辑行，列下标，行上坐标，行高，为了方便存储，在ViewLineMgr内定义 */
                    ViewLine viewLine = new ViewLine(i) 
                    { _offset = j, _top = top };
                    int height = SignBoxHeight;
                    /* 行宽从左边界开始计算 */
                    int width = _leftMargin + _rightMargin;  
                    // Signs are taken greedily while the line, plus the next sign and a minimum
                    // gap, stays under the canvas width. The first sign of a view line is always
                    // taken, so a sign wider than the canvas still gets its own line and j always
                    // advances. Example: with canvas 600, margins 20+20, signs 150 wide and gap
                    // 40, the width grows to 190, 380, then 570, and a fourth sign (760) starts a
                    // new view line.
                    while (j < ssCount && (width + ss[j].Width + _minimumSignSpace 
                                < _canvasWidth || j == jStart ) )
                    {
                        width += ss[j].Width;
                        if (j > jStart) width += _minimumSignSpace;
                        // Height starts at SignBoxHeight, so a view line is never shorter than one
                        // box.
                        if (ss[j].Height > height) height = ss[j].Height;
                        j++;
                    }
                    if (j > jStart)
                    {
                        viewLine._length = j - jStart;
                        viewLine._height = height;
                        // Lines that wrap are justified by spreading the leftover width over their
                        // gaps. In the example above, 30 spare pixels over two gaps give a sign
                        // space of 40 + 15 = 55. The last view line of a logical line, and any
                        // line holding a single sign, keep the minimum gap.
                        if (j < ssCount  
                                && viewLine._length > 1) /* not end */
                        {
                            int space = _canvasWidth - width;
                            viewLine._signSpace = _minimumSignSpace
                                    + space / (viewLine._length - 1);
                        }
                        else viewLine._signSpace = _minimumSignSpace;
                        viewLines.Add(viewLine);
                    }
                    jStart = j;
                    top += height + _lineSpace;
                }
            }
            // The cursor is clamped into the new layout: first to an existing view line, then to a
            // column within that line's slice.
            if (_cursorLine > viewLines.Count - 1)
            {
                _cursorLine = viewLines.Count - 1;
            }
            else if (_cursorLine < 0)
            {
                _cursorLine = 0;
            }
            if (_cursorOffset > viewLines[_cursorLine]._length - 1)
            {
                _cursorOffset = viewLines[_cursorLine]._length - 1;
            }
            else if (_cursorOffset < 0)
            {
                _cursorOffset = 0;
            }
            // Total content height: the last line's trailing line space is replaced by the bottom
            // margin.
            return top - _lineSpace + _bottomMargin;
        }

        /// <summary>
        /// 坐标到行列坐标的转换
        /// </summary>
        /// <param name="x">绝对坐标x</param>
        /// <param name="y">绝对坐标y</param>
        /// <param name="editMode">edit mode</param>
        public override void GetCursorXY(int x , int y , bool editMode,
                out int cursorLine, out int cursorColumn)
        {
            int i ;
            // The first line whose lower boundary, halfway into the gap before the next line, is
            // at or below y is chosen. Points below every boundary fall to the last line.
            for (i = 0; i < (LineCount - 1); ++i)   /* viewLine */
            {
                if (y <= (GetTop(i + 1) - _lineSpace / 2)) break;
            }

            /* offset */
            SignString ss = GetSignString(i);
            // Outside edit mode the justified gap is used; in edit mode the minimum gap is used
            // instead.
            int spaceWidth = viewLines[i]._signSpace;
            if (editMode) spaceWidth = this._minimumSignSpace ;
            int left = _leftMargin - spaceWidth / 2;
            int right = left;
            int signCount = this.GetSignCount(i);
            int j = 0;
            int width = 0;
            // Each column's right edge lies one sign width plus one gap past the previous edge,
            // which starts half a gap before the left margin. The first column whose edge is at or
            // beyond x is chosen, or the last column if none is. In edit mode, the cursor's column
            // is widened to _cursorWidth and shifted left by however much it would overflow the
            // canvas.
            for (; j < (signCount - 1); ++j)
            {
                width = ss[j].Width;
                if (editMode && j == _cursorOffset)
                {
                    if (_cursorWidth > width) width = _cursorWidth;
                    int r = 0;
                    if (width + this._minimumSignSpace + _bottomMargin > _canvasWidth)
                    {
                        r = width + _minimumSignSpace + _bottomMargin - _canvasWidth;
                        left = left - r;
                    }
                    right += width + _minimumSignSpace - r;
                }
                else right += width + spaceWidth;
                left = right;
                if (x <= right) break;
            }
            // In edit mode, the remaining columns are also walked with the same widening and
            // overflow clamping. The last one whose span contains x replaces the column found
            // above.
            if (editMode)
            {
                int xoff = j;
                for (int k = j + 1 ; k < signCount; k++)
                {
                    width = ss[k].Width;
                    if (k == _cursorOffset && _cursorWidth > width)
                        width = _cursorWidth;
                    if (right + width + _minimumSignSpace + _rightMargin > _canvasWidth)
                    {
                        right = _canvasWidth;
                        left = right - (width + _minimumSignSpace + _bottomMargin);
                    }
                    else right += width + spaceWidth;
                    if (left <= x && x <= right)
                    {
                        xoff = k;
                    }
                    left = right;
                }
                j = xoff;
            }
            cursorLine = i;
            cursorColumn = j;
        }
        /// <summary>
        /// step is not used. The cursor moves one column per call, wrapping to the last column of
        /// the previous view line.
        /// </summary>
        public override void MoveCursorLeft(int step)
        {
            if (_cursorOffset > 0) _cursorOffset--;
            else if (_cursorLine > 0)
            {
                --_cursorLine;
                _cursorOffset = GetSignCount(_cursorLine) - 1;
            }
        }
        /// <summary>
        /// step is not used. At the end of a line the cursor wraps to column 0 of the next view
        /// line, and it stays put on the very last sign.
        /// </summary>
        public override void MoveCursorRight(int step)
        {
            if (_cursorOffset < GetSignCount(_cursorLine) - 1)
                _cursorOffset++;
            else if (_cursorLine < LineCount - 1)
            {
                ++_cursorLine;
                _cursorOffset = 0;
            }
        }
        /// <summary>
        /// Any step above 1 jumps straight to the first view line. Otherwise the cursor moves one
        /// line up and keeps its column, unless the new line is shorter.
        /// </summary>
        public override void MoveCursorUp(int step)
        {
            if (step > 1)
            {
                MoveCursorTopBound();
                return;
            }
            {
                if (_cursorLine > 0) --_cursorLine;
                int newCount = GetSignString(_cursorLine).SignCount;
                if (_cursorOffset > newCount - 1) _cursorOffset = newCount - 1;
            }
        }
        /// <summary>
        /// Any step above 1 jumps straight to the last view line. Otherwise the cursor moves one
        /// line down and keeps its column, unless the new line is shorter.
        /// </summary>
        public override void MoveCursorDown(int step)
        {
            if(step > 1)
            {
                MoveCursorBottomBound();
                return;
            }
            {
                if (_cursorLine < LineCount - 1) ++_cursorLine;
                int newCount = GetSignString(_cursorLine).SignCount;
                if (_cursorOffset > newCount - 1) _cursorOffset = newCount - 1;
            }
        }
        /// <summary>
        /// The column is kept when the first line is long enough; otherwise it is clamped to that
        /// line's last column, and never below 0.
        /// </summary>
        public override void MoveCursorTopBound()
        {
            _cursorLine = 0;
            if (_cursorOffset > viewLines[0]._length - 1)
            {
                _cursorOffset = viewLines[0]._length - 1;
            }
            if (_cursorOffset < 0) _cursorOffset = 0;
        }
        public override void MoveCursorBottomBound()
        {
            _cursorLine = viewLines.Count - 1;
            if (_cursorOffset > viewLines[_cursorLine]._length - 1)
            {
                _cursorOffset = viewLines[_cursorLine]._length - 1;
            }
            if (_cursorOffset < 0) _cursorOffset = 0;
        }
        public override void MoveCursorLeftBound()
        {
            _cursorOffset = 0;
        }

        public override void MoveCursorRightBound()
        {
            // An empty line gives -1 here, which the next line raises to 0.
            _cursorOffset = GetSignCount(_cursorLine) - 1;
            if (_cursorOffset < 0) _cursorOffset = 0;
        }

        /// <summary>
        /// 各行下面对齐
        /// </summary>
        public override void AlignSigns()
        {
            // Each sign is aligned within SignBoxWidth by its own view line's height, so the signs
            // of one line share the same height reference.
            for (int i = 0; i < viewLines.Count; i++)
            {
                int h = viewLines[i]._height; /* 行高 */
                SignString ss = GetSignString(i);
                for (int j = 0; j < ss.SignCount; j++)
                {
                    ss[j].Align(SignBoxWidth, h);
                }
            }
        }
        /// <summary>
        /// A sign that is not shown in any view line is left as it is.
        /// </summary>
        public override void AlignSign(Sign sign)
        {
            int vline; int voffset;
            GetCursorBySign(sign , out vline, out voffset);
            if (vline >= 0)
            {
                int h = this.viewLines[vline]._height; /* 行高 */
                sign.Align(SignBoxWidth, h);
            }
        }
        /// <summary>
        /// Punctuation symbols whose Rotation is 1 or 5 are passed to Rotate(90). The sign of each
        /// turned symbol is then resized and realigned to its view line. Returns true when at least
        /// one symbol was turned.
        /// </summary>
        public override bool AdjustPuncts()
        {
            bool succ = false;
            for (int i = 0; i < viewLines.Count; i++)
            {
                SignString ss = GetSignString(i);
                for (int j = 0; j < ss.SignCount; j++)
                {
                    foreach (ISWA s in ss[j].Symbols)
                    {
                        bool dirty = false;
                        if (s.Category == ISWA.CAT_PUNC)
                            /* category == punct */
                        {
                            if (s.Rotation == 1 || s.Rotation == 5)
                            {
                                s.Rotate(90);
                                dirty = true;
                            }
                        }
                        if (dirty) /* has been rotated */
                        {
                            ss[j].UpdateSize();
                            AlignSign(ss[j]);
                            succ = true;
                        }
                    }
                }
            }
            return succ;
        }
    }
}
