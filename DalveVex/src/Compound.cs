/*
 * Represents a sign made of other signs, given as an ordered list of constituent sign IDs that are
 * resolved through Db. The symbols of every constituent are copied into this sign's own Symbols.
 * SetSizeAndOffset then lays the constituents out two ways, stacked top to bottom and side by
 * side, and records each one's offset and both overall sizes. Width and Height pick one layout
 * from the VerticalWriting setting. The ID constructor and LoadSignFromDB must fill the
 * constituents before SetSizeAndOffset runs; the copy constructor copies the finished layout
 * instead.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace DalveVex
{
    public class Compound : Sign
    {
        /// <summary>
        /// Gap inserted between neighbouring constituents in both the stacked and the side-by-side
        /// layout.
        /// </summary>
        public const int SignSep = 16;
        private Size _sizeInVMode;
        private Size _sizeInHMode;
        /// <summary>
        /// Smallest LeftMost and TopMost over all constituents; these stay 0 until SetSizeAndOffset
        /// runs on a non-empty list.
        /// </summary>
        private int _leftMostInVMode;
        private int _topMostInHMode;


        /// <summary>
        /// Kept in constituent order; offsets are appended only by SetSizeAndOffset.
        /// </summary>
        List<Sign> _constituents = new List<Sign>();
        List<int> _constituentIDs = new List<int>();
        List<Point> _offsets = new List<Point>();
        public override List<Sign> Constituents
        {
            get { return _constituents; }
        }
        public override List<int> ConstituentIDs
        {
            get { return _constituentIDs; }
        }
        public override List<Point> Offsets
        {
            get { return _offsets; }
        }

        public Size SizeInVMode
        {
            get { return _sizeInVMode; }
        }
        public Size SizeInHMode
        {
            get { return _sizeInHMode; }
        }
        public override int Width
        {
            get
            {
                // Read at call time, so the same compound reports a different width if the setting
                // changes.
                if (Properties.Settings.Default.VerticalWriting)
                    return _sizeInVMode.Width;
                else
                    return _sizeInHMode.Width;
            }
        }
        public override int LeftMostInVMode
        {
            get { return _leftMostInVMode; }
        }
        public override int TopMostInHMode
        {
            get { return _topMostInHMode; }
        }
        public override int Height
        {
            get
            {
                if (Properties.Settings.Default.VerticalWriting)
                    return _sizeInVMode.Height;
                else
                    return _sizeInHMode.Height;
            }
        }
        public override bool IsCompound { get { return true; } }
        public override bool IsEmpty { get { return _constituents == null || _constituents.Count == 0; } }
        public Compound()
        {
        }

        public Compound(List<int> constituentIDs)
        {
            _constituentIDs.AddRange(constituentIDs);
            // Symbols are appended constituent by constituent, so Symbols holds every
            // constituent's symbols in sign order.
            _constituents = Db.GetSigns(constituentIDs);
            foreach (Sign sign in _constituents){
                foreach (ISWA swa in sign.Symbols){
                    Symbols.Add(swa);
                }
            }
            SetSizeAndOffset();
        }
        /// <summary>
        /// Only the list contents are copied; the Sign and symbol objects are shared with the
        /// source compound.
        /// </summary>
        public Compound(Compound compound)
        {
            JJS.Copy(compound.JJS);
            Comment = compound.Comment;
            _constituentIDs.AddRange(compound.ConstituentIDs);
            _constituents.AddRange(compound.Constituents);
            Symbols.AddRange(compound.Symbols);
            _offsets.AddRange(compound.Offsets);
            _sizeInVMode = compound.SizeInVMode;
            _sizeInHMode = compound.SizeInHMode;
            _leftMostInVMode = compound.LeftMostInVMode;
            _topMostInHMode = compound.TopMostInHMode;
        }

        /// <summary>
        /// Example with two signs, A 40x60 and B 30x80: B's offset is (56,76), the stacked size is
        /// 40x156 and the side-by-side size is 86x80.
        /// </summary>
        public void SetSizeAndOffset()
        {
            if (_constituents == null || _constituents.Count == 0)
                return;
            Point offset = new Point(0, 0);
            _offsets.Add(offset);
            Size vertical = new Size(_constituents[0].Width, _constituents[0].Height);
            Size horizontal = vertical;
            for (int i = 1; i < _constituents.Count; ++i)
            {
                // X is the side-by-side width so far plus the gap, and Y is the stacked height so
                // far plus the gap, so both are taken before sign i is added to the totals.
                offset = new Point(horizontal.Width + SignSep, vertical.Height + SignSep);
                _offsets.Add(offset);
                if (_constituents[i].Width > vertical.Width)
                    vertical.Width = _constituents[i].Width;
                vertical.Height += SignSep + _constituents[i].Height;
                if (_constituents[i].Height>horizontal.Height)
                    horizontal.Height = _constituents[i].Height;
                horizontal.Width += SignSep + _constituents[i].Width;
            }
            _sizeInVMode = vertical;
            _sizeInHMode = horizontal;
            // Starting value for the minimum scan; it remains if every constituent reports a
            // larger value.
            _leftMostInVMode = _topMostInHMode = 1024;
            foreach (Sign sign in _constituents)
            {
                if (sign.LeftMost < _leftMostInVMode)
                    _leftMostInVMode = sign.LeftMost;
                if (sign.TopMost < _topMostInHMode)
                    _topMostInHMode = sign.TopMost;
            }
        }
        /// <summary>
        /// Alignment is passed to each constituent with the same arguments; the compound itself
        /// does not move them.
        /// </summary>
        public override void Align(int lineWidth, int signBoxHeight)
        {
            foreach (Sign sign in _constituents)
            {
                sign.Align(lineWidth, signBoxHeight);
            }
        }
        /// <summary>
        /// Returns false without calling Db unless there are at least two constituent IDs. It
        /// updates only an already-numbered compound with overwritable set; otherwise it takes max
        /// ID plus one and inserts, even if an ID was already set.
        /// </summary>
        public bool SaveCompoundToDB(bool overwritable)
        {
            bool flag = false;
            if (ConstituentIDs!= null && ConstituentIDs.Count>1)
            {
                if (JJS.SignId != 0 && overwritable) //Update case
                {
                    flag = Db.UpdateCompound(this, false);
                }
                else
                {
                    JJS.SignId = Db.GetMaxSignID() + 1;
                    flag = Db.InsertCompound(this, false);
                }
            }
            return flag;
        }
        /// <summary>
        /// Returns true only when Db yields at least one constituent ID; the symbols and offsets
        /// are appended to whatever this sign already holds.
        /// </summary>
        public override bool LoadSignFromDB(int signID)
        {
            bool flag = false;
            _constituentIDs = Db.GetConstituentIDs(signID);
            if (_constituentIDs != null && _constituentIDs.Count > 0)
            {
                _constituents = Db.GetSigns(_constituentIDs);
                flag = true;
            }
            foreach (Sign sign in _constituents){
                foreach (ISWA swa in sign.Symbols){
                    Symbols.Add(swa);
                }
            }
            SetSizeAndOffset();
            return flag;
        }
    }
}
