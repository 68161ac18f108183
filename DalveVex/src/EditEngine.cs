/*
 * Keeps the document as a linked list of SignString lines reached by index, and remembers the last
 * node found so that reaching the same, next or previous line needs no walk. Methods that insert
 * or remove lines drop that cache. A kill buffer links the cut and copy methods to PasteSigns:
 * RemoveOrCopySign and RemoveOrCopySigns refill it, and PasteSigns inserts it at a position, while
 * the single-sign variant also puts a rendered image of the sign on the clipboard. AppendDummySign
 * and AppendEmptySignsAtEndOfLines give lines a trailing empty sign, which DocumentManager writes
 * out as a line break.
 */
using System.Collections.Generic;

namespace DalveVex
{
    class EditEngine
    {
        /// <summary>
        /// Lines are nodes of a linked list, so GetNode has to walk to reach an index; _cachedLine
        /// and _cachedNode remember the last node reached so that the same, next or previous line
        /// is found in one step.
        /// </summary>
        private LinkedList<SignString> editBuffer = new LinkedList<SignString>();
        /// <summary>
        /// A null _cachedNode means there is no cache; the methods that insert or remove lines set
        /// it to null, since the indexes after that point shift.
        /// </summary>
        private int _cachedLine = -1;
        private LinkedListNode<SignString> _cachedNode;
        /// <summary>
        /// killBuffer is the cut and copy buffer: the two RemoveOrCopy methods clear and refill it,
        /// and PasteSigns inserts its contents.
        /// </summary>
        SignString killBuffer = new SignString();

        public void Init()
        {
            // Unlike Clear, Init leaves one line holding one empty sign.
            editBuffer.Clear();
            AppendDummySign(0);
        }

        /// <summary>
        /// 最終行あるいは指定行の最後にダミーSignを追加する
        /// </summary>
        /// <param name="lineNumber">lineNumber < 0なら最終行</param>
        public void AppendDummySign(int lineNumber)
        {
            SignString ss;

            // Returns early when the target line has more than one sign and the last of them is
            // empty.
            if (editBuffer.Count > 0)
            {
                ss = lineNumber < 0 ? editBuffer.Last.Value : GetSignString(lineNumber);
                
                if (ss.SignCount > 1 && ss[ss.SignCount - 1].IsEmpty)
                {
                    return;
                }
            }

            Sign dummy = new Sign();
            // On an empty buffer, a first line is created whatever lineNumber says, holding just
            // the new sign.
            if (editBuffer.Count == 0)
            {
                ss = new SignString();
                ss.AddSign(dummy);
                LinkedListNode<SignString> ln = new LinkedListNode<SignString>(ss);
                editBuffer.AddFirst(ln);
                _cachedNode = null;
            }
            else if (lineNumber < 0)
            {
                ss = editBuffer.Last.Value;
                ss.AddSign(dummy);
            }
            else
            {
                ss = GetSignString(lineNumber);
                ss.AddSign(dummy);
            }
        }

        // 20090404 Buffer200の不具合のため暫定処置として追加
        public void AppendEmptySignsAtEndOfLines()
        {
            // A line gets an empty sign appended when it has no signs or its last sign has
            // symbols; for example, [A, B] with B drawn becomes [A, B, empty], while [A, empty] is
            // left alone. Going through GetSignString in index order lets the cache find each line
            // in one step.
            for (int i = 0; i < editBuffer.Count; i++)
            {
                SignString ss = GetSignString(i);
                if (ss.SignCount == 0 || ss[ss.SignCount - 1].Symbols.Count > 0)
                    AppendDummySign(i);
            }
        }

        private LinkedListNode<SignString> GetNode(int lineNumber)
        {
            LinkedListNode<SignString> node = null;
            // Cache hits cover the cached line and its immediate neighbours; Next or Previous can
            // be null at the ends of the list, which falls through to a full walk.
            if (_cachedNode != null)
            {
                if (lineNumber == _cachedLine)
                    node = _cachedNode;
                else if (lineNumber == _cachedLine + 1)
                    node = _cachedNode.Next;
                else if (lineNumber == _cachedLine - 1)
                    node = _cachedNode.Previous;
            }
            if (node == null)
            {
                if (lineNumber <= editBuffer.Count / 2)
                {
                    node = editBuffer.First;
                    for (int i = 0; i < lineNumber; i++)
                    {
                        node = node.Next;
                    }
                }
                else
                {
                    node = editBuffer.Last;
                    for (int i = editBuffer.Count - 1; i > lineNumber; i--)
                    {
                        node = node.Previous;
                    }
                }
            }
            // Whatever node was found becomes the cache, so successive calls for neighbouring
            // lines stay cheap.
            _cachedNode = node;
            _cachedLine = lineNumber;

            return node;
        }

        /// <summary>
        /// 行数
        /// </summary>
        public int LineCount
        {
            get { return editBuffer.Count; }
        }

        /// <summary>
        /// lineNumber行目のSignStringオブジェクトを返す
        /// </summary>
        /// <param name="lineNumber"></param>
        /// <returns></returns>
        public SignString GetSignString(int lineNumber)
        {
            return GetNode(lineNumber).Value;
        }

        public void InsertSignString(int lineNumber, SignString ss)
        {
            editBuffer.AddBefore(GetNode(lineNumber), ss);
            // Indexes from the insert point on shift by one, so the cache is dropped.
            _cachedNode = null;
        }

        public void InsertSignStringAfter(int lineNumber, SignString ss)
        {
            editBuffer.AddAfter(GetNode(lineNumber), ss);
            _cachedNode = null;
        }

        public void AddSignString(SignString ss)
        {
            // Appending at the end shifts no index, so the cache stays valid here.
            editBuffer.AddLast(ss);
        }

        /// <summary>
        /// lineNumber番目のSignStringオブジェクトを削除する．
        /// </summary>
        /// <param name="lineNumber"></param>
        public void RemoveSignString(int lineNumber)
        {
            editBuffer.Remove(GetNode(lineNumber));
            _cachedNode = null;
        }

        public void RemoveOrCopySign(Sign sign, bool remove)
        {
            // This action is SLOW.
            for (int i = 0; i < editBuffer.Count; i++)
            {
                // Signs are matched with Find, line by line from the top, and only the first line
                // that holds the sign is handled.
                SignString ss = GetSignString(i);
                int j = ss.Find(sign);
                if (j < 0)
                    continue;

                killBuffer.Clear();
                killBuffer.AddSign(sign);
                // Renders the sign onto a white bitmap of its own width and height and puts it on
                // the clipboard; each symbol is shifted by the sign's LeftMost and TopMost, so a
                // symbol at Left 55 in a sign with LeftMost 40 is drawn at x 15.
                System.Drawing.Bitmap signImage = new System.Drawing.Bitmap(sign.Width, sign.Height);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(signImage);
                g.FillRectangle(System.Drawing.Brushes.White, 0, 0, sign.Width, sign.Height);
                foreach (ISWA symbol in sign.Symbols)
                    g.DrawImage(symbol.Img, symbol.Left - sign.LeftMost, symbol.Top - sign.TopMost);
                System.Windows.Forms.Clipboard.SetImage(signImage);
                g.Dispose();

                if (!remove)
                    break;

                // Removing the last sign of a line that has a following line first moves that
                // line's signs onto this one, so deleting a line's trailing sign joins the two
                // lines.
                if (j == ss.SignCount - 1 && i < LineCount - 1)
                {
                    ss.AddSignString(GetSignString(i + 1));
                    RemoveSignString(i + 1);
                    _cachedNode = null;
                }

                ss.RemoveSign(sign);
                break;
            }
        }

        public void Clear()
        {
            // Leaves no lines at all; a line must be added before GetSignString can be used again.
            editBuffer.Clear();
            _cachedNode = null;
        }

        public void ReplaceSign(int logicalLine, int column, Sign sign)
        {
            GetSignString(logicalLine).ReplaceSign(sign, column);
        }

        public void InsertSign(int logicalLine, int column, Sign sign)
        {

            GetSignString(logicalLine).InsertSign(sign, column);
        }

        public Sign PasteSigns(int logicalLine, int offset)
        {
            SignString ss = GetSignString(logicalLine);
            // The kill buffer is not cleared here, so the same content can be pasted again.
            ss.InsertSignString(killBuffer, offset);
            // afterPasted is the sign just after the pasted run. For example, pasting 3 signs at offset 2
            // gives index 5. If that falls past the end of the line, an empty sign is appended, so
            // the return value always exists.
            int afterPasted = offset + killBuffer.SignCount;
            if (afterPasted >= ss.SignCount)
            {
                ss.AddSign(new Sign());
            }
            return ss[afterPasted];
        }

        //lineNumber：行，column：何番目のサインか．
        public void SplitLine(int logicalLine, int column)
        {
            // SplitSignString at column gives the part that becomes the new following line;
            // afterwards, every line in the document that lacks a trailing empty sign gets one,
            // which can add one to both halves.
            SignString sts = GetSignString(logicalLine).SplitSignString(column);
            InsertSignStringAfter(logicalLine, sts);

            this.AppendEmptySignsAtEndOfLines();
            _cachedNode = null;
        }

        //範囲削除・コピー
        public void RemoveOrCopySigns(Sign startSign, Sign endSign, bool remove)
        {
            SignString ss = null;
            int startLine = -1;
            int startCol = -1;

            // The start is the first line holding startSign, and the end is searched for only from
            // that line down; if either is not found, the method returns with the kill buffer
            // unchanged.
            for (int i = 0; i < editBuffer.Count; i++)
            {
                ss = GetSignString(i);
                startCol = ss.Find(startSign);
                if (startCol < 0)
                    continue;

                startLine = i;
                break;
            }

            if (startLine < 0)
                return;

            int endLine = -1;
            int endCol = -1;
            for (int i = startLine; i < editBuffer.Count; i++)
            {
                ss = GetSignString(i);
                endCol = ss.Find(endSign);
                if (endCol < 0)
                    continue;

                endLine = i;
                break;
            }

            if (endLine < 0)
                return;

            killBuffer.Clear();
            // On one line, the range runs from startCol to endCol inclusive; for example, columns
            // 2 to 4 give 3 signs.
            if (startLine == endLine)
            {
                ss = GetSignString(startLine);
                killBuffer.AddSignString(ss.GetSubSignString(startCol, endCol - startCol + 1));
                if (remove)
                    ss.RemoveSignRange(startCol, endCol - startCol + 1);
            }
            else
            {
                ss = GetSignString(startLine);
                killBuffer.AddSignString(ss.GetSubSignString(startCol, ss.SignCount - startCol));
                if (remove)
                    ss.RemoveSignRange(startCol, ss.SignCount - startCol);

                // In the kill buffer, the start line's tail is followed by the middle lines in
                // order, and then the end line's head. Removing a middle line brings the next
                // one up to startLine + 1.
                for (int i = startLine + 1; i < endLine; i++)
                {
                    ss = GetSignString(remove ? startLine + 1 : i);
                    killBuffer.AddSignString(ss);
                    if (remove)
                    {
                        editBuffer.Remove(ss);
                        _cachedNode = null;
                    }
                }

                // Once the middle lines are removed, the end line sits at startLine + 1; in copy
                // mode it is still at endLine.
                ss = GetSignString(remove ? startLine + 1 : endLine);
                killBuffer.AddSignString(ss.GetSubSignString(0, endCol + 1));
                if (remove)
                    ss.RemoveSignRange(0, endCol + 1);
            }
        }

        /// <summary>
        /// Returns the same range that RemoveOrCopySigns selects, without changing anything.
        /// </summary>
        public List<Sign> GetSignsInRegion(Sign startSign, Sign endSign)
        {
            // For a single line from column 1 to column 3 this is GetRange(1, 3); across lines it
            // is the start line's tail, every middle line in full, and the end line up to and
            // including endCol.
            List<Sign> retVal = new List<Sign>();

            SignString ss = null;
            int startLine = -1;
            int startCol = -1;

            for (int i = 0; i < editBuffer.Count; i++)
            {
                ss = GetSignString(i);
                startCol = ss.Find(startSign);
                if (startCol < 0)
                    continue;

                startLine = i;
                break;
            }

            if (startLine < 0)
                return retVal;

            int endLine = -1;
            int endCol = -1;
            for (int i = startLine; i < editBuffer.Count; i++)
            {
                ss = GetSignString(i);
                endCol = ss.Find(endSign);
                if (endCol < 0)
                    continue;

                endLine = i;
                break;
            }

            if (endLine < 0)
                return retVal;

            if (startLine == endLine)
            {
                ss = GetSignString(startLine);
                retVal = ss.Text.GetRange(startCol, endCol - startCol + 1);
            }
            else
            {
                ss = GetSignString(startLine);
                retVal = ss.Text.GetRange(startCol, ss.SignCount - startCol);
                for (int i = startLine + 1; i < endLine; i++)
                {
                    ss = GetSignString(i);
                    retVal.AddRange(ss.Text);
                }

                ss = GetSignString(endLine);
                retVal.AddRange(ss.Text.GetRange(0, endCol + 1));
            }

            return retVal;
        }
    }
}
