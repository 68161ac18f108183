using System;
using System.Collections.Generic;
using System.Linq;


namespace DalveVex
{
    class SignString
    {
        List<Sign> _text;

        /// <summary>
        /// Getter
        /// </summary>
        public List<Sign> Text
        {
            get { return _text; }
        }

        /// <summary>
        /// new SignString with initialString
        /// </summary>
        /// <param name="initialString"></param>
        public SignString(List<Sign> initialString)
        {
            // The list passed in is used directly, not copied, so later edits on either side show
            // up in the other.
            _text = initialString;
        }

        public SignString()
        {
            _text = new List<Sign>();
        }

        public SignString(SignString ss)
        {
            _text = new List<Sign>();
            // Every Sign is copied here, which makes this the only constructor that does not share
            // Sign objects with its source.
            foreach (Sign sign in ss._text)
                _text.Add(new Sign(sign));
        }

        public SignString GetSubSignString(int index, int length)
        {
            SignString ss = new SignString();
            // GetRange makes a new list but the Sign objects are shared with this string. Bad
            // ranges throw from List.GetRange.
            ss._text = _text.GetRange(index, length);

            return ss;
        }

        public SignString SplitSignString(int index)
        {
            SignString ss = null;

            // An index at or past the end gives back an empty string and leaves this one
            // unchanged; a negative index throws.
            if (index >= _text.Count)
            {
                ss = new SignString();
            }
            else
            {
                // The tail is moved: it goes to the new string and is cut from this one, so the
                // two strings never share list entries.
                ss = new SignString(_text.GetRange(index, _text.Count - index));
                _text.RemoveRange(index, _text.Count - index);
            }

            return ss;
        }

        public int SignCount
        {
            get { return _text.Count; }
        }

        public Sign GetSignAt(int index)
        {
            return _text[index];
        }

        /// <summary>
        /// indexer
        /// </summary>
        public Sign this[int index]
        {
            get { return _text[index]; }
            set { _text[index] = value; }
        }

        /// <summary>
        /// Getter of returned list object
        /// </summary>
        public List<Sign> SignList
        {
            get { return _text; }
        }

        /// <summary>
        /// Clear
        /// </summary>
        public void Clear()
        {
            _text.Clear();
        }

        /// <summary>
        /// Add a Sign object
        /// </summary>
        public void AddSign(Sign sign)
        {
            _text.Add(sign);
        }

        /// <summary>
        /// Add a SignString
        /// </summary>
       public void AddSignString(SignString ss)
        {
            // Sign objects are shared, not copied, unlike InsertSignString.
            _text.AddRange(ss._text);
        }

        /// <summary>
        /// Insert a Sign object at specified index
        /// </summary>
        public void InsertSign(Sign sign, int index)
        {
            _text.Insert(index, sign);
        }

        /// <summary>
        /// Insert a sign string exactly at the offset
        /// </summary>
        public void InsertSignString(SignString signString, int offset)
        {
            // The inserted signs are copied first, so inserting the same string twice never puts
            // the same Sign objects in two places.
            SignString ss = new SignString( signString);
            _text.InsertRange(offset, ss.SignList);
        }

        /// <summary>
        /// Replace a Sign at the specifie index with new one
        /// </summary>
        public void ReplaceSign(Sign sign, int index)
        {
            _text[index] = sign;
        }

        /// <summary>
        /// Remove a Sign at the specified index
        /// </summary>
        public void RemoveSign(int index)
        {
            _text.RemoveAt(index);
        }

        public void RemoveSign(Sign sign)
        {
            // Removes only the first match by Sign equality; a missing sign does nothing.
            _text.Remove(sign);
        }

        public void RemoveSignRange(int first, int count)
        {
            _text.RemoveRange(first, count);
        }

        public int Find(Sign sign)
        {
            // Gives -1 when the sign is not present.
            return _text.IndexOf(sign);
        }
    }
}
