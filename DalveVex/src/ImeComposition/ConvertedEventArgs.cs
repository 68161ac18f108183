/*
 * Carries an IME conversion result to event handlers: the yomi text, a length supplied by the
 * raiser, and a hankaku flag, all fixed at construction.
 */
using System;
using System.Windows.Forms;

namespace ImeComposition
{
    public class ConvertedEventArgs : EventArgs
    {
        private string _yomi;
        private bool _isHankaku;
        private int _yomiLength;
        /// <summary>
        /// yomiLength is stored as given and is not derived from yomi.
        /// </summary>
        public ConvertedEventArgs(string yomi, bool isHankaku, int yomiLength)
        {
            _yomi = yomi;
            _isHankaku = isHankaku;
            _yomiLength = yomiLength;
        }
        public string YomiString
        {
            get { return _yomi; }
        }
        public int YomiLen
        {
            get { return _yomiLength; }
        }
        public bool IsHankakuChar
        {
            get { return _isHankaku; }
        }
    }
}
