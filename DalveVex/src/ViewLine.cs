namespace DalveVex
{
    class ViewLine
    {
        public int _logicalLine;

        public int _offset;
        public int _length;
        
        public int _left;
        public int _top;
        public int _width;
        public int _height;

        public int _signSpace;              // width for IR or fold marker signs

        public ViewLine()
        {

        }

        /// <summary>
        /// Only the logical line is set here; offsets and geometry stay zero until assigned.
        /// </summary>
        public ViewLine(int line)
        {
            _logicalLine = line;
        }
    }
}
