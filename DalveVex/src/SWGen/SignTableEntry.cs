// This class is for combining the Signs table entry and Spelling table entries
// It will be used for dictionary manipulation
namespace DalveVex.SWGen
{
	// Signs table entry 
	public class SignTableEntry
	{
		/// <summary>
		/// Field names mirror the columns of the Signs table. Database fills them from a row,
		/// converting text to int and bool.
		/// </summary>
		public int signID;
		public string handshape;
		public string dHandshape;
		public string position;
		public string src;
		public string dest;
		public string modifier;
		public string nms; // non-manual signals
		public int inflectionType;
		public int width;
		public int height;
		public string yomi;
		public string gloss;
		public string tag;		// Tag is taken out from the gloss (the tag portion appears at the end of the gloss as a circled number or preceeded by _)
		public bool isCompound; // Indicate that this sign is a compound, and there is a corresonding record in the Compoud table.
	}
}
