/*
 * Turns one sign of a written sign sequence into a list of positioned symbols, then bends that
 * list to fit the sign's notation. A sign gets its notation fields from ConvertSigns or from a
 * dictionary row. SetSymbols picks the best-scoring dictionary entry for the gloss and loads its
 * spelling from Database into symbols_. The other public methods edit those Symbol objects in
 * place: centering in a 150-unit cell, handshape swaps, direction inflection, non-manual markers,
 * plurals, modifiers and merging with the next sign. The direction helpers share the fields set by
 * InferSymbolOrder and the originalRotation_ captured by CalcAndSet_Direction, so they read stale
 * or null fields unless that entry point runs first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data.SQLite;

namespace DalveVex.SWGen
{
	/// <summary>
	/// Summary description for Sign.
	/// </summary>			
	class SWSign
	{
		#region Public: Constants
		/// <summary>
		/// Size of the square cell a sign is laid out in. InitPos centers symbols in it, and the
		/// GetMin/GetMaxPos methods start their search at its midpoint, 75. AdjustHeight uses
		/// CELL_WIDTH for a vertical shift, which gives the same number only because both sides are
		/// 150.
		/// </summary>
		const int CELL_WIDTH = 150, CELL_HEIGHT = 150;

		// have caption, although no direction
		public enum CategoryName
		{
			/// <summary>
			/// Values compared with Symbol.Category. Some code also tests the raw categories 8 and
			/// 10, which have no member here.
			/// </summary>
			CATEGORY_HAND = 1,
			CATEGORY_MOVEMENT = 2,
			CATEGORY_DYNAMICS = 3,
			CATEGORY_HEAD_FACE = 4
		}

		// directions of hands or arrows
		enum Direction
		{
			/// <summary>
			/// Arrow rotations 1 to 8, starting at forward and turning through left. GetDirection
			/// returns these numbers, and they are passed straight to SetRotation. Symbol rotations
			/// above 8 also occur, and several methods fold them back with (r - 1) % 8 + 1, so 11
			/// becomes 3.
			/// </summary>
			DIR_FORWARD = 1,
			DIR_LEFT_FORWARD = 2,
			DIR_LEFT = 3,
			DIR_LEFT_BACKWARD = 4,
			DIR_BACKWARD = 5,
			DIR_RIGHT_BACKWARD = 6,
			DIR_RIGHT = 7,
			DIR_RIGHT_FORWARD = 8
		}

		// groups of movements
		public enum MovementGroup
		{
			/// <summary>
			/// Values compared with Symbol.Group for movement symbols. Groups 1 and 2 have no
			/// member here. FindArrow and SearchSymbolArrow skip them, and the simultaneous-sign
			/// code deletes movement symbols of group 1.
			/// </summary>
			MGROUP_WALL_PLANE = 3,				// moving on wall plane
			MGROUP_DIAGONAL = 4,				// moving up and down perpendicular to the wall
			MGROUP_FLOOR_PLANE = 5,				// moving on floor plane
			MGROUP_CURVE_WALL_PLANE = 6,		// a circle on wall plane
			MGROUP_CURVE_HITS_CEILING = 7,		// a circle hits the ceiling
			MGROUP_CURVE_FLOOR_PLANE = 8		// a ghost circle on the floor
		}

		// parameters of dictionaries
		enum DicParams
		{
			/// <summary>
			/// Bit flags recording which notation fields matched the chosen dictionary entry in
			/// SetSymbols. PARAM_DIRECTION equals PARAM_SOURCE | PARAM_DESTINATION (4 | 8), so a
			/// full start-and-end match sets both bits. InferInflectionType tests dicParam_ for
			/// equality with it, not for a single bit.
			/// </summary>
			PARAM_NONE = 0,
			PARAM_HANDSHAPE = 1,
			PARAM_POSITION = 2,
			PARAM_SOURCE = 4,
			PARAM_DESTINATION = 8,
			PARAM_DIRECTION = 12,
			PARAM_MODIFIER = 16,
			PARAM_NMS = 32
		}

		// inflection type
		enum InfType
		{
			/// <summary>
			/// Bits that InferInflectionType ORs together. CalcAndSet_Direction switches on whole
			/// combinations, such as 3 for a hand before the move plus a direction arrow. A
			/// combination without a case label, for example INF_DIR_ARROW alone (2), causes no
			/// change.
			/// </summary>
			INF_NONE            = 0,
			INF_HAND_BEFORE_MOVE= 1, // 0b00000001
			INF_DIR_ARROW       = 2, // 0b00000010
			INF_HAND_AFTER_MOVE = 4, // 0b00000100
			INF_DIR_HAND        = 8, // 0b00001000
			INF_LOC_MOVE		= 32,// 0b00100000
			INF_SYNC_BOTH_HANDS	= 64 // 0b01000000
		}

		// struct
		public struct Rectangle
		{
			/// <summary>
			/// Plain left/top/width/height box. Builders in this class start left and top at
			/// int.MaxValue, so a left still equal to int.MaxValue means no symbol was found;
			/// SetArrowPosForType1 and SetArrowPosAndFillForType4 test for that.
			/// </summary>
			public int left;
			public int top;
			public int width;
			public int height;
		}
		#endregion

		#region Private Members
		/// <summary>
		/// Working list of the sign's symbols. Nearly every method edits these Symbol objects or
		/// the list itself in place. A reference obtained through Symbols therefore sees all later
		/// moves, rotations, removals and additions.
		/// </summary>
		private List<Symbol> symbols_ = new List<Symbol>();
		/// <summary>
		/// Copied from the dictionary row by the constructor and by SetSymbols.
		/// </summary>
		private int inflectionType_;
		/// <summary>
		/// Stays 0 until CalcAndSet_Position or DirToLoc writes it, and RorL may also store 0.
		/// DirToLoc leaves it unchanged for forward, sideways and backward moves.
		/// </summary>
		private int lane_;					// 1: right, -1: left
		/// <summary>
		/// Captured by CalcAndSet_Direction from dirArrow_ before any rotation is applied.
		/// GetDirection, SetRotationForType3 and FilipHorizonalHandFlag compare against it, so it
		/// must be set before they run.
		/// </summary>
		private int originalRotation_;			// the original rottion of the arrow
		/// <summary>
		/// CalcAndSet_NMS sets it to 1 when a head or face symbol is present. Nothing here resets
		/// it to 0, so a second call on the same object keeps the earlier result.
		/// </summary>
		private int existHead_ = 0;				// the dictionary have a symbol of Head or Face. if the dictionary exist the symbol, flag 1 else flag 0.
		/// <summary>
		/// boxWidth_ and boxHeight_ come from the dictionary. InitPos centers by them, and
		/// CalcAndSet_NMS enlarges them.
		/// </summary>
		private int boxWidth_ = 0;					// width of sign box
		private int boxHeight_ = 0;					// height of sign box
		private string gloss_ = "";						// gloss
		private string dHandshape_;			// dominant handshape
		/// <summary>
		/// Set only in the multi-entry branch of SetSymbols. It stays PARAM_NONE when exactly one
		/// dictionary entry exists, because no scoring happens then.
		/// </summary>
		private DicParams dicParam_;		// parameters of dictionaries
		/// <summary>
		/// handBeforeMove_, handAfterMove_ and dirArrow_ are filled by InferSymbolOrder. Each may
		/// carry a Complement symbol for the other hand or arrow.
		/// </summary>
		private Symbol handBeforeMove_;     // symbol of handshape changed before movement
		private Symbol handAfterMove_;      // symbol of handshape changed after movement			
		private Symbol dirArrow_;           // symbol of movement or handshape
		/// <summary>
		/// isSimultaneous_ and isHalf_of_concurren_ are set only by ConvertSigns and are read by
		/// the simultaneous-sign methods.
		/// </summary>
		private bool isSimultaneous_;
		private bool isHalf_of_concurren_;
		private bool isCompound_;
		/// <summary>
		/// Filled only when SetSymbols loads a compound entry; null otherwise.
		/// </summary>
		private List<SWSign> constituents_;
		private string yomi_ = "";
		private string nmm_ = "";
		private string handshape_ = "";
		private string position_ = "";
		private string src_ = "";
		private string dest_ = "";
		private string modifier_ = "";

		#endregion

		#region Public 

		// constructor

		public SWSign()
		{
		}

		/// <summary>
		/// Copies a dictionary row's fields without loading any symbols. SetSymbols loads the
		/// symbols for constituents afterwards with Database.GetSpelling.
		/// </summary>
		public SWSign(SignTableEntry dbsign)
		{
			gloss_ = dbsign.gloss;
			yomi_ = dbsign.yomi;
			nmm_ = dbsign.nms;
			handshape_ = dbsign.handshape;
			dHandshape_ = dbsign.dHandshape;
			position_ = dbsign.position;
			src_ = dbsign.src;
			dest_ = dbsign.dest;
			modifier_ = dbsign.modifier;
			inflectionType_ = dbsign.inflectionType;
			boxWidth_ = dbsign.width;
			boxHeight_ = dbsign.height;
			isCompound_ = dbsign.isCompound;
		}

		public bool IsCompound
		{
			get { return isCompound_; }
			set { isCompound_ = value; }
		}

		/// <summary>
		/// Null until SetSymbols has loaded a compound dictionary entry.
		/// </summary>
		public List<SWSign> Constituents
        {
            get { return constituents_; }
        }

		public int Lane
		{
			get { return lane_; }
		}

		public string Gloss
		{
			get { return gloss_; }
		}

		public string Yomi
		{
			get { return yomi_; }
		}

		/// <summary>
		/// The setter swaps the whole list, so every later method works on the new list.
		/// </summary>
		public List <Symbol> Symbols
		{
			get { return symbols_; }
			set { symbols_ = value; }
		}

		public bool IsSimultaneous
		{
			get { return isSimultaneous_;  }
		}

		// convert jjsigns to swsigns
		// initialize param gloss, hanshape, position, src, dest, modifier
		public static void ConvertSigns(List<Sign> jjsSigns, ref List<SWSign> swSigns)
		{
			// Builds one SWSign per parsed Sign and appends it to swSigns. The list must already
			// exist, because the ref is never reassigned. No dictionary lookup happens here.
			SWSign oneSign;
			foreach (Sign jjsSign in jjsSigns )
			{
				oneSign = new SWSign();
				oneSign.gloss_ = jjsSign.gloss;
				oneSign.handshape_ = jjsSign.handshape;
				oneSign.dHandshape_ = jjsSign.dHandshape;
				// A space with neither an arrow nor a hyphen is a single location and is stored in
				// position_. Otherwise the text is read as a start and an end.
				if (jjsSign.space.IndexOf("→") < 0 && jjsSign.space.IndexOf("-") < 0)
				{
					oneSign.position_ = jjsSign.space;
				}
				else
				{
					char[] delimiterChars = {'→', '-'};
					// Splitting into at most two parts keeps any later delimiter in the end part:
					// "1→2-3" gives "1" and "2-3". One delimiter is known to be present, so index
					// 1 exists.
					string[] spaceArray = jjsSign.space.Split(delimiterChars, 2);
					// Trims both ASCII spaces and full-width spaces.
					char[] trimTarget = {' ', '　'};
					spaceArray[0] = spaceArray[0].Trim(trimTarget);
					spaceArray[1] = spaceArray[1].Trim(trimTarget);
					for (int c = 0; c < 2; c++)
					{
						// Lowercase r and l become uppercase, so "r→2" yields src_ "R" and dest_
						// "2". Other lowercase codes such as x stay as they are.
						if (spaceArray[c] == "r")
						{
							spaceArray[c] = "R";
						}
						else if (spaceArray[c] == "l")
						{
							spaceArray[c] = "L";
						}
					}
					oneSign.src_ = spaceArray[0];
					oneSign.dest_ = spaceArray[1];
				}
				oneSign.modifier_ = jjsSign.mod;
				oneSign.nmm_ = jjsSign.nms;
				oneSign.isSimultaneous_ = jjsSign.isSimultaneous;
				oneSign.isHalf_of_concurren_ = jjsSign.isHalfOfHoncurren;
				swSigns.Add(oneSign);
			}
		}

		/// <summary>
		/// Rebuilds the notation string in this order: gloss; then [handshape,dHandshape]; then
		/// (position or src→dest, plus " ;modifier"); then the marker between the HTML entities
		/// &amp;lt; and &amp;gt;. For gloss "A", handshape "h", src "R" and dest "2" it returns
		/// "A[h](R→2)". dHandshape_ only appears when the handshape is non-empty, and a position
		/// hides any src/dest.
		/// </summary>
		public string Sw2jjs()
		{
			string ret;

			ret = gloss_;
			if (handshape_ != "")
			{
				ret += ("[" + handshape_);
				if (dHandshape_ != "")
				{
					ret += ("," + dHandshape_);
				}
				ret += ("]");
			}
			if (position_ != "" || src_ != "" || dest_ != "" || modifier_ != "")
			{
				ret += ("(");
				if (position_ != "")
				{
					ret += (position_);
				}
				else if (src_ != "" || dest_ != "")
				{
					ret += (src_ + "→" + dest_);
				}

				if (modifier_ != "")
				{
					ret += (" ;" + modifier_);
				}
				ret += (")");
			}

			if (nmm_ != "")
			{
				ret += ("&lt;" + nmm_ + "&gt;");
			}

			return ret;
		}

		/// <summary>
		/// Largest boxHeight_ in the given list, or 0 for an empty list. It does not read this
		/// object's own fields.
		/// </summary>
		public int GetMaxHeight(List<SWSign> vecSWData)
		{
			int maxHeight = 0;
			foreach (SWSign s in vecSWData )
			{
				if (s.boxHeight_ > maxHeight)
				{
					maxHeight = s.boxHeight_;
				}
			}
			return maxHeight;
		}

		/// <summary>
		/// Chooses the dictionary entry for gloss_ and loads its symbols. With no entries it
		/// returns false and changes nothing; with one entry that entry is used as is; with
		/// several, each entry is scored against the notation fields and the highest score wins.
		/// The chosen row then replaces gloss_, yomi_, box size, inflection type and compound flag.
		/// Returns false when a non-compound entry has no spelling symbols.
		/// </summary>
		public bool SetSymbols()
		{
			SignTableEntry dbSign;
			bool result = true;
			List <SignTableEntry> dbSigns = Database.GetSignsByName(gloss_);			
			if (dbSigns.Count < 1)
			{
				result = false;
				return result;
			}
			dbSign = null;
			if (dbSigns.Count == 1)
			{
				dbSign = dbSigns[0];
			}
			else
			{
				// Parallel arrays indexed like dbSigns: conformity holds the score and
				// conformityFlag the DicParams bits behind it.
				int[] conformityFlag = new int[dbSigns.Count];
				int[] conformity = new int[dbSigns.Count];
				int i;
	
				dicParam_ = DicParams.PARAM_NONE;

				// 基本形を探します
				foreach (SignTableEntry dbsign in dbSigns )
				{
					// The basic form is an entry with no handshape, position, start, end or
					// modifier. The first such entry is taken.
					if (dbsign.handshape == "" && dbsign.position == "" && dbsign.src == "" && dbsign.dest == "" && dbsign.modifier == "")
					{
						dbSign = dbsign;
						break;
					}
				}

				// 基本形が見つからなかったときは
				// 手指変形でない移動です。「r→」のときです
				if (dbSign == null)
				{
					// Fallback: the first entry without handshape or modifier whose start is "1"
					// and whose end is empty or "*".
					foreach (SignTableEntry dbsign in dbSigns)
					{
						if (dbsign.handshape == "" && dbsign.modifier == "" && dbsign.src == "1")
						{
							if (dbsign.dest == "" || dbsign.dest == "*")
							{
								dbSign = dbsign;
								break;
							}
						}
					}
				}
											
				for (i = 0; i < dbSigns.Count; i++)
				{
					conformityFlag[i]= 0;
					conformity[i] = 0;
					// Each matching field adds one point. A handshape counts only when the
					// notation gives one and the text matches exactly.
					if (handshape_ != "" && handshape_ == dbSigns[i].handshape)
					{
						conformityFlag[i] = (int)DicParams.PARAM_HANDSHAPE;
						conformity[i]++;
					}
					// Positions compare by side through RorL, so "r" matches an entry with "X"
					// (both give 1). A position that is neither side, such as "2", gives 0 and so
					// matches every entry whose position also gives 0, including an empty one.
					if (position_ != "" && RorL(position_) == RorL(dbSigns[i].position))
					{
						conformityFlag[i] = (int)DicParams.PARAM_POSITION;
						conformity[i]++;
					}

					// 矢印の指定は、始点と終点の両方があった場合、それを優先する
					if (dest_ != "" && dest_ == dbSigns[i].dest && src_ != "" && src_ == dbSigns[i].src)
					{
						// An exact start-and-end match scores 2 and sets both the SOURCE and
						// DESTINATION bits, so it beats an entry that matches only one end.
						conformityFlag[i] |= (int)DicParams.PARAM_DIRECTION;
						conformity[i] += 2;
					}
					else
					{
						if (dest_ != "" && dest_ == dbSigns[i].dest)
						{
							conformityFlag[i] |= (int)DicParams.PARAM_DESTINATION;
							conformity[i]++;
						}
						else if (src_ != "" && src_ == dbSigns[i].src)
						{
							conformityFlag[i] |= (int)DicParams.PARAM_SOURCE;
							conformity[i]++;
						}
						else if (dest_ != "1" && dbSigns[i].src == "1")
						{
							conformityFlag[i] |= (int)DicParams.PARAM_SOURCE;
							conformity[i]++;
						}
						else if (src_ != "1" && src_ != "" && dbSigns[i].dest == "1")
						{
							conformityFlag[i] |= (int)DicParams.PARAM_DESTINATION;
							conformity[i]++;
						}
					}

					// The modifier and the non-manual marker each add one point on an exact match.
					if (modifier_ != "" && modifier_ == dbSigns[i].modifier)
					{
						conformityFlag[i] |= (int)DicParams.PARAM_MODIFIER;
						conformity[i]++;
					}
					if (nmm_ != "" && nmm_ == dbSigns[i].nms)
					{
						conformityFlag[i] |= (int)DicParams.PARAM_NMS;
						conformity[i]++;
					}
				}
				// The comparison below is strictly greater-than, so on a tie the basic form found
				// by the two searches above wins, else the earliest entry in dbSigns; the basic
				// form (else entry 0) is kept when nothing matches at all.
				int first = (dbSign != null) ? dbSigns.IndexOf(dbSign) : 0;
				int hightConform = conformity[first];
				dbSign = dbSigns[first];
				dicParam_ = (DicParams)conformityFlag[first];

				// Example: scores [1, 3, 3] with the basic form at index 0 select index 1, because
				// index 2 only ties it.
				for (i = 0; i < dbSigns.Count; i++)
				{
					if (conformity[i] > hightConform)
					{
						hightConform = conformity[i];
						dbSign = dbSigns[i];
						dicParam_ = (DicParams)conformityFlag[i];
					}
				}
			}

			// Appends the entry's tag to its gloss. A tag starting with a circled digit from ① to
			// ⑨ is joined directly, and any other tag is joined with an underscore. Gloss "A" with
			// tag "2" becomes "A_2", and with tag "①" becomes "A①".
			string tmp_gloss = dbSign.gloss;
			if (string.IsNullOrEmpty(dbSign.tag) == false)
            {
				if (dbSign.tag[0] >= '①' && dbSign.tag[0] <= '⑨')
                {
					tmp_gloss += dbSign.tag;
                }
				else
                {
					tmp_gloss += "_" + dbSign.tag;
				}
            }

			// gloss_ takes the tagged dictionary form. Later lookups by gloss, GetSpelling here
			// and the ModifierWithGloss query in SetModifier, use that form.
			if (string.Compare(gloss_, tmp_gloss) != 0)
			{
				gloss_ = tmp_gloss;
			}

			inflectionType_ = dbSign.inflectionType;
			boxWidth_ = dbSign.width;
			boxHeight_ = dbSign.height;
			int signID = dbSign.signID;
			yomi_ = dbSign.yomi;
			IsCompound = dbSign.isCompound;
			if (IsCompound == false)
            {
				symbols_ = Database.GetSpelling(signID, gloss_);
				if (symbols_.Count < 1)
				{
					result = false;
				}
			}
            else
            {
				// A compound loads constituents instead of its own spelling. Each constituent ID
				// gives a new SWSign built from its table row plus its own spelling. symbols_ is
				// left as it was, and the result stays true even with no constituents.
				List<int> cids = Database.GetConstituentIDs(signID);
				constituents_ = new List<SWSign>();
				foreach (int cid in cids)
                {
					var consSign = new SWSign(Database.GetSignTableEntry(cid));
					consSign.Symbols = Database.GetSpelling(cid, consSign.Gloss);
					constituents_.Add(consSign);
				}
			}

			return result;
		}
		
		/// <summary>
		/// Shifts all symbols into the 150 by 150 cell. If a calibration symbol is found, it
		/// decides the horizontal shift so that it ends up centered; without one, the dictionary
		/// box is centered instead. The vertical shift always centers the box height.
		/// </summary>
		public void InitPos()
		{
			Symbol calibSymbol = null;

			// find the symbol of calibration
			List<Symbol> arrows = FindArrow();
			// Special case: exactly one arrow with rotation 4 to 6 in the floor-plane group. Among
			// that arrow's hands, the last one in list order lying above it (smaller Y) becomes
			// the calibration symbol.
			if ( arrows.Count==1 && 
				arrows[0].Rotation >= 4 && arrows[0].Rotation <= 6 && arrows[0].Group == (int)MovementGroup.MGROUP_FLOOR_PLANE)
			{
				List<Symbol> hands = FindHands(arrows[0]);
				foreach (Symbol hand in hands )
				{
					if (hand.Y < arrows[0].Y)
					{
						calibSymbol = hand;
					}
				}
			}

			// A symbol flagged CenteredSymbol overrides the choice above, and the first such
			// symbol in the list wins.
			foreach (Symbol symbol in symbols_ )
			{
				if (symbol.CenteredSymbol)
				{
					calibSymbol = symbol;
					break;
				}
			}

			if (calibSymbol != null)
			{
				// Example: a calibration symbol 30 wide at X 10 gives dx = (150 - 30) / 2 - 10 =
				// 50, so it ends at X 60.
				int dx = (CELL_WIDTH - calibSymbol.Width)/2 - calibSymbol.X;
				foreach (Symbol symbol in symbols_ )
				{
					symbol.X = symbol.X + dx;
					symbol.Y = symbol.Y + (CELL_HEIGHT - boxHeight_) / 2;
				}
			}
			else
			{
				foreach (Symbol symbol in symbols_ )
				{
					// Example: a box 100 wide moves every symbol right by (150 - 100) / 2 = 25.
					symbol.X = symbol.X + (CELL_WIDTH - boxWidth_) / 2;
					symbol.Y = symbol.Y + (CELL_HEIGHT - boxHeight_) / 2;
				}
			}
		}

		/// <summary>
		/// Smallest symbol X, but the search starts at the cell midpoint 75, so the result is never
		/// above 75 and an empty list returns 75. GetMaxPos_x, GetMinPos_y and GetMaxPos_y follow
		/// the same pattern, and all four compare top-left corners only, not widths or heights.
		/// </summary>
		public int GetMinPos_x()
		{
			int minX = CELL_WIDTH / 2;
			foreach (Symbol symbol in symbols_ )
			{
				if (minX > symbol.X)
				{
					minX = symbol.X;
				}
			}
			return minX;
		}

		public int GetMaxPos_x()
		{
			int maxX = CELL_WIDTH / 2;
			foreach (Symbol symbol in symbols_ )
			{
				if (maxX < symbol.X)
				{
					maxX = symbol.X;
				}
			}
			return maxX;
		}

		public int GetMinPos_y()
		{
			int minY = CELL_HEIGHT / 2;
			foreach (Symbol symbol in symbols_ )
			{
				if (minY > symbol.Y)
				{
					minY = symbol.Y;
				}
			}
			return minY;
		}

		public int GetMaxPos_y()
		{
			int maxY = CELL_HEIGHT / 2;
			foreach (Symbol symbol in symbols_ )
			{
				if (maxY < symbol.Y)
				{
					maxY = symbol.Y;
				}
			}
			return maxY;
		}
	
		/// <summary>
		/// Bounding box of all symbols including their sizes: left and top are the smallest
		/// corners, and width and height reach the farthest right and bottom edges. With no
		/// symbols, left and top remain int.MaxValue.
		/// </summary>
		public Rectangle GetSignRect()
		{
			int left, right, top, bottom;
			Rectangle retRect;

			left = int.MaxValue;
			right = int.MinValue;
			top = int.MaxValue;
			bottom = int.MinValue;
			foreach (Symbol symbol in symbols_ )
			{
				if (symbol.X < left)
				{
					left = symbol.X;
				}
				if (symbol.Y < top)
				{
					top = symbol.Y;
				}
				if (symbol.X + symbol.Width > right)
				{
					right = symbol.X + symbol.Width;
				}
				if (symbol.Y + symbol.Height > bottom)
				{
					bottom = symbol.Y + symbol.Height;
				}				
			}
			retRect.left = left;
			retRect.top = top;
			retRect.width = right - left;
			retRect.height = bottom - top;
			return retRect;
		}

		/// <summary>
		/// Moves every symbol by the same offset. It is used to re-center after rotation and to
		/// keep symbols from going above Y 0.
		/// </summary>
		public void MoveSign(int dx, int dy)
		{
			foreach (Symbol symbol in symbols_ )
			{
				symbol.X = symbol.X + dx;
				symbol.Y = symbol.Y + dy;
			}
		}

		/// <summary>
		/// When the chosen dictionary entry was not matched on position (the PARAM_POSITION bit is
		/// clear), the lane comes from the notation's position through RorL. Otherwise lane_ is
		/// left alone.
		/// </summary>
		public void CalcAndSet_Position()
		{					
			if ((dicParam_ & DicParams.PARAM_POSITION) == 0)
			{				
				lane_ = RorL(position_);
			}
		
		}		

		/// <summary>
		/// Adds non-manual marker symbols for t, cleft, cond and whq and places them relative to a
		/// head or face symbol; other marker texts do nothing. AddNMS appends the rows, so every
		/// index from symbolNum onward is a new symbol, and the placement loops touch only those.
		/// </summary>
		public void CalcAndSet_NMS()
		{		
			int symbolNum = symbols_.Count;
			int minXOfSymbols;
			int minYOfSymbols;
			int header = -1;	// header is the index of the symbol of head/Face in the symbol list

			if (nmm_ != "")
			{
				if (nmm_ == "t" || nmm_ == "cleft" || nmm_ == "cond" || nmm_ == "whq")
				{
					// Records the last head or face symbol in the list, because the loop does not
					// stop at the first.
					for( int i = 0; i < symbols_.Count; i++)
					{
						if (symbols_[i].IsFaceOrHead())
						{
							existHead_ = 1;
							header = i;
						}
					}

					minXOfSymbols = GetMinPos_x();
					minYOfSymbols = GetMinPos_y();

					// When the topmost Y is below 35, every symbol's Y is reduced by the
					// difference. For example, a minimum of 20 lowers every Y by 15.
					if (minYOfSymbols < 35)
					{
						for( int i = 0; i < symbols_.Count; i++)
						{
							symbols_[i].Y -= (35 - minYOfSymbols);
						}
					}

					AddNMS(nmm_);
					// No head in the sign: the first new head or face goes 50 above the topmost
					// symbol, at the leftmost X plus half of (boxWidth_ - 35). For cond and whq,
					// each later new symbol shares that X and is aligned to its bottom edge, so a
					// symbol 10 taller gets a Y 10 smaller.
					if (existHead_ == 0)
					{
						for( int i = symbolNum; i < symbols_.Count; i++ )
						{
							if (symbols_[i].IsFaceOrHead() && header==-1)
							{
								symbols_[i].X = (int)(minXOfSymbols + 0.5 * (boxWidth_ - 35));
								symbols_[i].Y = minYOfSymbols - 50; 
								header = i;
							}
							else if (nmm_ == "cond" || nmm_ == "whq")
							{
								int d = symbols_[i].Height - symbols_[header].Height;
								symbols_[i].X = symbols_[header].X;
								symbols_[i].Y = symbols_[header].Y - d;
							}
						}
					}
					else
					{
						// A head already exists. A new head or face of identical size lies exactly
						// on it, and a different-size one for cond or whq is bottom-aligned on it.
						// Every other new symbol goes to header.X + header.Width / 2 - its own
						// width and one own height below the header's top. Header X 40 and width
						// 30 with a symbol 10 wide give 45.
						for(int i = symbolNum; i < symbols_.Count; i++ )
						{
							if (symbols_[i].IsFaceOrHead())
							{
								if (symbols_[header].Width == symbols_[i].Width && symbols_[header].Height == symbols_[i].Height)
								{
									symbols_[i].X = symbols_[header].X;
									symbols_[i].Y = symbols_[header].Y;
								}
								else if (nmm_ == "cond" || nmm_ == "whq")
								{
									int d = symbols_[i].Height - symbols_[header].Height;
									symbols_[i].X = symbols_[header].X;
									symbols_[i].Y = symbols_[header].Y - d;
								}
							}
							else
							{
								symbols_[i].X = (int)(symbols_[header].X + 0.5 * symbols_[header].Width - symbols_[i].Width);
								symbols_[i].Y = symbols_[header].Y + symbols_[i].Height;
							}
						}
					}

					// The box grows by the 50 units made for the head, and its width is raised to
					// at least 36. If anything now has a negative Y, the whole sign moves down so
					// the minimum becomes 0: a minimum of -12 moves everything by 12.
					boxHeight_ += 50;
					if (boxWidth_ < 36)
					{
						boxWidth_ = 36;
					}								

					minYOfSymbols = GetMinPos_y();
					if (minYOfSymbols < 0)
					{
						MoveSign(0, -minYOfSymbols);
					}

				}
			}

		}
		
		/// <summary>
		/// Appends one symbol per row of the NMS table for the given marker, with SSS code,
		/// position, hand and a size from Database.GetSymbolSize. Zero rows still returns true. Any
		/// exception, such as a non-numeric position, returns false, but symbols read before it
		/// stay in symbols_.
		/// </summary>
		public bool AddNMS(string addSymbol)
		{
			SQLiteDataReader reader = null;
			Symbol symbol;
			bool result = true;


			try
			{
				// Database.Command is one shared command. Its text and parameters are overwritten
				// here, which replaces whatever a previous method set on it.
				Database.Command.CommandText = "SELECT * FROM NMS WHERE NMS=@nms";
				Database.Command.Parameters.Clear();
				Database.Command.Parameters.AddWithValue("@nms", addSymbol);


				reader = Database.Command.ExecuteReader();
				while (reader.Read())
				{
					symbol = new Symbol();
					string SSSstr = reader["SSS"].ToString();
					symbol.SetSSSParams(SSSstr);
					symbol.X = int.Parse(reader["pos_x"].ToString());
					symbol.Y = int.Parse(reader["pos_y"].ToString());
					symbol.Hand = int.Parse(reader["hand"].ToString());
					SymbolSize symbolSize = Database.GetSymbolSize(SSSstr);
					symbol.Width = symbolSize.width;
					symbol.Height = symbolSize.height;
					symbols_.Add(symbol);
				}
			}
			catch (Exception)
			{
				result = false;
			}

			// Closed outside the try, so a reader opened before an exception still gets closed.
			if (reader != null) reader.Close();

			return result;
		}

		/// <summary>
		/// Like AddNMS, but reads only the first Spelling row for the given sign name and returns
		/// false when there is none.
		/// </summary>
		public bool AddSymbolVec(string addSymbol)
		{
			SQLiteDataReader reader = null;
			Symbol symbol;
			bool result = true;

			try
			{
				Database.Command.CommandText = "SELECT * FROM Spelling WHERE Sign=@sign";
				Database.Command.Parameters.Clear();
				Database.Command.Parameters.AddWithValue("@sign", addSymbol);


				reader = Database.Command.ExecuteReader();
				if (reader.Read())
				{
					symbol = new Symbol();
					string SSSstr = reader["SSS"].ToString();
					symbol.SetSSSParams(SSSstr);
					symbol.X = int.Parse(reader["pos_x"].ToString());
					symbol.Y = int.Parse(reader["pos_y"].ToString());
					symbol.Hand = int.Parse(reader["hand"].ToString());
					SymbolSize symbolSize = Database.GetSymbolSize(SSSstr);
					symbol.Width = symbolSize.width;
					symbol.Height = symbolSize.height;
					symbols_.Add(symbol);
				}
				else
				{
					result = false;
				}
			}
			catch (Exception)
			{
				result = false;
			}


			if (reader != null) reader.Close();


			return result;
		}

		/// <summary>
		/// Shifts symbols down by half the difference between the cell and the given height,
		/// skipping those with category 10. A maxHeight of 90 moves them by (150 - 90) / 2 = 30,
		/// and a height above 150 gives a negative, upward shift.
		/// </summary>
		public void AdjustHeight(int maxHeight)
		{
			int i;
			int shiftValue = (CELL_WIDTH - maxHeight)/2;
			for( i = 0; i < symbols_.Count; i++)
			{
				if (symbols_[i].Category != 10)
				{
					symbols_[i].Y += shiftValue;
				}
			}
		}

		#endregion

		#region Private Methods
		
		/// <summary>
		/// Entry point for direction inflection, and it does nothing when the notation has neither
		/// start nor end. Otherwise it classifies the sign through InferInflectionType, which also
		/// fills dirArrow_, handBeforeMove_ and handAfterMove_. It stores the arrow's rotation in
		/// originalRotation_ before anything turns, then runs the helpers for that classification.
		/// </summary>
		public void CalcAndSet_Direction()
		{			
			if (src_ == "" && dest_ == "") return;
			InfType infType = InferInflectionType();
			// Without an arrow, originalRotation_ keeps its earlier value, which is 0 on a fresh
			// object.
			if (dirArrow_ != null)
			{
				originalRotation_ = dirArrow_.Rotation;
			}

			// Every case that uses dirArrow_ includes the INF_DIR_ARROW bit, which
			// InferInflectionType sets only when dirArrow_ is not null. INF_NONE and combinations
			// without a label change nothing.
			switch (infType)
			{				
				case (InfType.INF_HAND_BEFORE_MOVE | InfType.INF_DIR_ARROW):// 3
					RotateArrow(dirArrow_);
					SetArrowPosForType1(dirArrow_);
					break;
				case (InfType.INF_DIR_ARROW | InfType.INF_HAND_AFTER_MOVE):// 6
					RotateArrowForType4(dirArrow_);
					// Type 4: if the arrow's rotation did not change, hands and arrow stay where
					// they are.
					if (dirArrow_.Rotation == originalRotation_)
					{
						break;
					}
					FilipHorizonalHand_ForType4(dirArrow_);
					SetArrowPosAndFillForType4(dirArrow_);
					break;
				case (InfType.INF_HAND_BEFORE_MOVE | InfType.INF_DIR_ARROW | InfType.INF_HAND_AFTER_MOVE):// 7
					RotateHandAndArrow(dirArrow_);
					break;
				case (InfType.INF_DIR_HAND):// 8
					SetRotationForType2();
					break;
				case (InfType.INF_HAND_BEFORE_MOVE | InfType.INF_DIR_ARROW | InfType.INF_DIR_HAND): // 11
					RotateHandAndArrow(dirArrow_);
					break;
				case (InfType.INF_DIR_ARROW | InfType.INF_HAND_AFTER_MOVE | InfType.INF_DIR_HAND):// 14
					RotateArrowForType4(dirArrow_);
					FilipHorizonalHand_ForType4(dirArrow_);
					RotateHandForType4(dirArrow_);
					SetArrowPosAndFillForType4(dirArrow_);
					break;
				case (InfType.INF_HAND_BEFORE_MOVE | InfType.INF_DIR_ARROW | InfType.INF_HAND_AFTER_MOVE | InfType.INF_DIR_HAND):// 15
					RotateHandAndArrow(dirArrow_);
					break;
				case (InfType.INF_HAND_BEFORE_MOVE | InfType.INF_DIR_ARROW | InfType.INF_SYNC_BOTH_HANDS):// 67
					RotateArrow(dirArrow_);
					SetArrowPosForType1(dirArrow_);
					// Synchronized two-handed move: the second arrow gets the same rotation and
					// placement treatment.
					if (dirArrow_.Complement != null)
					{
						RotateArrow(dirArrow_.Complement);
						SetArrowPosForType1(dirArrow_.Complement);
					}
					break;
				case (InfType.INF_HAND_BEFORE_MOVE | InfType.INF_DIR_ARROW | InfType.INF_DIR_HAND | InfType.INF_SYNC_BOTH_HANDS):// 75
					SetRotationForType3();
					break;
				case (InfType.INF_LOC_MOVE):// 32
					DirToLoc();
					break;
			}
		}

		/// <summary>
		/// Index of the first movement symbol outside groups 1 and 2, or symbols_.Count when there
		/// is none, so the caller must check the index before using it.
		/// </summary>
		public int SearchSymbolArrow()
		{
			int searchedIdx;
			for (searchedIdx = 0; searchedIdx < symbols_.Count; searchedIdx++)
			{
				if ( symbols_[searchedIdx].Category == (int)CategoryName.CATEGORY_MOVEMENT && symbols_[searchedIdx].Group != 1 && symbols_[searchedIdx].Group != 2)
				{
					break;
				}
			}
			return searchedIdx;
		}

		/// <summary>
		/// Direction-carrying arrows: movement symbols of the wall, diagonal, floor and floor-curve
		/// groups whose rotation is 1, 3, 5, 7, 9 or 13. Rotations 11 and 15 are not in this set.
		/// </summary>
		public List<Symbol> FindDirArrow()
		{
			List<Symbol> dirArrows = new List<Symbol>();

			foreach (Symbol symbol in symbols_)
			{
				if(symbol.Category == (int)CategoryName.CATEGORY_MOVEMENT )
				{
					if ( symbol.Group == (int)MovementGroup.MGROUP_DIAGONAL || symbol.Group == (int)MovementGroup.MGROUP_FLOOR_PLANE || symbol.Group == (int)MovementGroup.MGROUP_CURVE_FLOOR_PLANE || symbol.Group == (int)MovementGroup.MGROUP_WALL_PLANE )
					{
						if ( symbol.Rotation == 1 || symbol.Rotation == 5 || symbol.Rotation == 9 ||
							symbol.Rotation == 13 || symbol.Rotation == 3 || symbol.Rotation == 7 )
						{
							dirArrows.Add(symbol);
						}
					}
				}
			}

			return dirArrows;
		}

		// 右か左か
		public int RorL(string pos)
		{
			// pos counts as right when it is a substring of "RrXx3" and as left for "LlYy4";
			// otherwise the result is 0. The empty string is tested first because it is a
			// substring of both. So "R" gives 1, "y" gives -1, and both "2" and "3s" give 0.
			string right = "RrXx3";
			string left = "LlYy4";
			int result = 0;
			if (pos.Length > 0)
			{
				if (right.Contains(pos)==true)
				{
					result = 1;
				}
				else if (left.Contains(pos)==true)
				{
					result = -1;
				}
			}
			return result;
		}

		/// <summary>
		/// Maps a start code and an end code to a Direction value, or to 0 when no rule fits. Side
		/// codes are first folded through RorL, so r, x and 3 read as R, and l, y and 4 read as L.
		/// </summary>
		public int GetDirection(string src, string dest)
		{
			// An empty start is read through the arrow's original rotation. With 5 or 13, "" to L
			// gives DIR_LEFT_BACKWARD and "" to R gives DIR_RIGHT_BACKWARD; with any other
			// rotation they give the forward diagonals.
			bool isRotationLeftOrRight = originalRotation_ == 5 || originalRotation_  == 13;
			int result;
			int flagRorL = RorL(src);
			// r->1 と r->2 は同じ扱いのため

			// (x , y) と (3,4) は同じ扱いのため
			if (flagRorL < 0)
			{
				src = "L";
			}
			else if (flagRorL > 0)
			{
				src = "R";
			}
			flagRorL = RorL(dest);
			if (flagRorL < 0)
			{
				dest = "L";
			}
			else if (flagRorL > 0)
			{
				dest = "R";
			}

			result = 0;
			// && binds tighter than ||, so each condition below is a set of OR'ed start/end pairs.
			// Examples: 1 to 2 is forward, R to L is left, 2 to 1 is backward, L to R is right,
			// and 1 to R or L to 2 is right-forward. 1 to 1 matches nothing and returns 0.
			if ((src == "1" || src == "") && dest == "2")
			{
 				result = (int)Direction.DIR_FORWARD;
			}
			else if ((src == "1" || src == "" && !isRotationLeftOrRight) && dest == "L" || src == "R" && dest == "2")
			{
				result = (int)Direction.DIR_LEFT_FORWARD;
			}
			else if (src == "R" && dest == "L")
			{
				result = (int)Direction.DIR_LEFT;
			}
			else if (src == "R" && (dest == "1" || dest == "") || (src == "2" || src == "" && isRotationLeftOrRight) && dest == "L")
			{
				result = (int)Direction.DIR_LEFT_BACKWARD;
			}
			else if (src == "2" && (dest == "1" || dest == ""))
			{
				result = (int)Direction.DIR_BACKWARD;
			}
			else if (src == "L" && (dest == "1" || dest == "") || (src == "2" || src == "" && isRotationLeftOrRight) && dest == "R")
			{
				result = (int)Direction.DIR_RIGHT_BACKWARD;
			}
			else if (src == "L" && dest == "R")
			{
				result = (int)Direction.DIR_RIGHT;
			}
			else if ((src == "1" || src == "" && !isRotationLeftOrRight) && dest == "R" || src == "L" && dest == "2")
			{
				result = (int)Direction.DIR_RIGHT_FORWARD;
			}
			return result;
		}

		/// <summary>
		/// Turns the arrow to the computed direction. A result of 0, or one equal to the arrow's
		/// current rotation, leaves it unchanged.
		/// </summary>
		public void RotateArrow(Symbol arrow)
		{
			int rotation = GetDirection(src_, dest_);
			if (rotation != 0 && rotation != arrow.Rotation)
			{				
				arrow.SetRotation(rotation);
			}
		}

		/// <summary>
		/// Turns the arrow and hands to the new direction and lays them out in a line. This happens
		/// only when a new direction exists, differs from the arrow's rotation and a before-move
		/// hand is known. Hands with Fill above 3 get RotateCCW with newRotation - oldRotation,
		/// which may be negative; old 7 and new 1 pass -6.
		/// </summary>
		public void RotateHandAndArrow(Symbol arrow)
		{
			int oldRotation = arrow.Rotation;
			int newRotation = GetDirection(src_, dest_);
			if (newRotation > 0 && newRotation != oldRotation && handBeforeMove_!=null)
			{
				arrow.SetRotation(newRotation);

				// 手指が指差してる方向に進む場合は、手指を回転させる
				if (handBeforeMove_.Fill > 3)
				{
					handBeforeMove_.RotateCCW(newRotation - oldRotation);
				}
				if (handAfterMove_ != null && handAfterMove_.Fill > 3)
				{
					handAfterMove_.RotateCCW(newRotation - oldRotation);
				}

				// 矢印を直線状に配置する
				switch (arrow.Rotation)
				{
					// Horizontal layout: for rotations 2 to 4 the arrow sits left of the
					// before-hand, and the after-hand sits left of the arrow. For 6 to 8 both go
					// to the right. Rotations 1 and 5 keep their X values.
					case 2:
					case 3:
					case 4:
						arrow.X = handBeforeMove_.X - arrow.Width;
						if (handAfterMove_ != null)
						{
							handAfterMove_.X = arrow.X - handAfterMove_.Width;
						}
						break;
					case 6:
					case 7:
					case 8:
						arrow.X = handBeforeMove_.X + handBeforeMove_.Width;
						if (handAfterMove_ != null)
						{
							handAfterMove_.X = arrow.X + arrow.Width;
						}
						break;
				}

				switch (arrow.Rotation)
				{
					// Sideways arrows are centered on the before-hand's vertical middle, and the
					// after-hand on the arrow's. A hand with right fill whose arrow started at 5,
					// or with both-hand fill whose arrow started at 1, switches to left fill, and
					// for rotation 7 it also gets rotation 9.
					case 3:
					case 7:
						arrow.Y = handBeforeMove_.Y + handBeforeMove_.Height / 2 - arrow.Height / 2;
						if (handAfterMove_ != null)
						{
							handAfterMove_.Y = arrow.Y + arrow.Height / 2 - handAfterMove_.Height / 2;
						}

						if (handBeforeMove_.Fill == (int)Symbol.WhichHand.HAND_RIGHT && oldRotation == 5 ||
							handBeforeMove_.Fill == (int)Symbol.WhichHand.HAND_BOTH && oldRotation == 1)
						{
							handBeforeMove_.Fill = (int)Symbol.WhichHand.HAND_LEFT;
							if (arrow.Rotation == 7)
							{
								handBeforeMove_.SetRotation(9);
							}
						}
						if (handAfterMove_ != null && (handAfterMove_.Fill == (int)Symbol.WhichHand.HAND_RIGHT && oldRotation == 5 ||
							handAfterMove_.Fill == (int)Symbol.WhichHand.HAND_BOTH && oldRotation == 1))
						{
							handAfterMove_.Fill = (int)Symbol.WhichHand.HAND_LEFT;
							if (arrow.Rotation == 7)
							{
								handAfterMove_.SetRotation(9);
							}
						}
						break;
					// 4 and 6 stack downward: arrow below the before-hand, after-hand below the
					// arrow. 2 and 8 stack upward the same way.
					case 4:
					case 6:
						arrow.Y = handBeforeMove_.Y + handBeforeMove_.Height;
						if (handAfterMove_ != null)
						{
							handAfterMove_.Y = arrow.Y + arrow.Height;
						}
						break;
					case 2:
					case 8:
						arrow.Y = handBeforeMove_.Y - arrow.Height;
						if (handAfterMove_ != null)
						{
							handAfterMove_.Y = arrow.Y - handAfterMove_.Height;
						}
						break;
				}

				// 元のsrcが手指だった場合手指がかぶってしまうため
				if (src_ != "" && src_ != "1")
				{
					// With a start other than empty or "1", the first head or face symbol is
					// removed, and only that one.
					for (int i = 0; i < symbols_.Count; i++)
					{
						if (symbols_[i].Category == (int)CategoryName.CATEGORY_HEAD_FACE)
						{
							symbols_.RemoveAt(i);
							break;
						}
					}
				}			
            }
		}

		/// <summary>
		/// Collects the hand symbols that belong to the arrow's hand. With both-hand fill every
		/// hand qualifies. With right fill, hands marked right qualify, plus unmarked hands with
		/// rotation below 9; with left fill, hands marked left, plus unmarked ones above 8. Any
		/// other fill returns an empty list. An unmarked hand's side therefore comes from its
		/// rotation range.
		/// </summary>
		public List<Symbol> FindHands(Symbol arrow)
		{
			List<Symbol> hands = new List<Symbol>();		
			foreach (Symbol symbol in symbols_)
			{
				if (symbol.Category == (int)CategoryName.CATEGORY_HAND)
				{				
					if ( arrow.Fill == (int)Symbol.WhichHand.HAND_BOTH  ||
						 arrow.Fill == (int)Symbol.WhichHand.HAND_RIGHT && (symbol.Hand == (int)Symbol.WhichHand.HAND_RIGHT ||
																symbol.Hand == (int)Symbol.WhichHand.HAND_NONE && symbol.Rotation < 9) ||
						 arrow.Fill == (int)Symbol.WhichHand.HAND_LEFT && (symbol.Hand == (int)Symbol.WhichHand.HAND_LEFT ||
																symbol.Hand == (int)Symbol.WhichHand.HAND_NONE && symbol.Rotation > 8))
					{
						hands.Add(symbol);
					}
				}
			}
			return hands;
		}

		/// <summary>
		/// Sets the lane from the direction: left-forward and right-backward give -1, and
		/// left-backward and right-forward give 1. Forward, left, backward, right and 0 leave lane_
		/// unchanged.
		/// </summary>
		public void DirToLoc()
		{			
			switch (GetDirection(src_, dest_))
			{
				case (int)Direction.DIR_FORWARD:
					break;
				case (int)Direction.DIR_LEFT_FORWARD:					
				case (int)Direction.DIR_RIGHT_BACKWARD:
					lane_ = -1;
					break;
				case (int)Direction.DIR_LEFT_BACKWARD:					
				case (int)Direction.DIR_RIGHT_FORWARD:
					lane_ = 1;
					break;
				case (int)Direction.DIR_LEFT:					
				case (int)Direction.DIR_BACKWARD:
				case (int)Direction.DIR_RIGHT:
					break;
			}			
		}

		/// <summary>
		/// Box around the hands on the arrow's side, chosen by Symbol.IsHand with the side taken
		/// from arrow.Fill; a fill that is not right, left or both passes HAND_NONE. The edges are
		/// inclusive (X + Width - 1) and the width adds 1 back, so a single hand at X 10 with width
		/// 20 gives left 10 and width 20. With no hands, left stays int.MaxValue.
		/// </summary>
		public Rectangle GetHandRect(Symbol arrow)
		{
			int left, right, top, bottom;
			Symbol.WhichHand whichHand = Symbol.WhichHand.HAND_NONE;
			Rectangle retRect;

			if (arrow.Fill == (int)Symbol.WhichHand.HAND_RIGHT)
			{
				whichHand = Symbol.WhichHand.HAND_RIGHT;
			}
			else if (arrow.Fill == (int)Symbol.WhichHand.HAND_LEFT)
			{
				whichHand = Symbol.WhichHand.HAND_LEFT;
			}
			else if (arrow.Fill == (int)Symbol.WhichHand.HAND_BOTH)
			{
				whichHand = Symbol.WhichHand.HAND_BOTH;
			}

			left = int.MaxValue;
			top = int.MaxValue;
			right = int.MinValue; 
			bottom = int.MinValue;

			List<Symbol> hands = new List<Symbol>();

			foreach (Symbol symbol in symbols_)
			{
				if (symbol.IsHand(whichHand))
				{
					hands.Add(symbol);
				}
			}

			for (int i = 0; i < hands.Count; i++)
			{
				if (hands[i].X < left)
				{
					left = hands[i].X;
				}
				if (hands[i].Y < top)
				{
					top = hands[i].Y;
				}
				if (hands[i].X + hands[i].Width - 1 > right)
				{
					right = hands[i].X + hands[i].Width - 1;
				}
				if (hands[i].Y + hands[i].Height - 1 > bottom)
				{
					bottom = hands[i].Y + hands[i].Height - 1;
				}
			}

			retRect.left = left;
			retRect.top = top;
			retRect.width = right - left + 1;
			retRect.height = bottom - top + 1;
			return retRect;
		}

		/// <summary>
		/// Places the arrow next to the hands on its side, using the arrow's rotation folded to
		/// 1..8 (11 becomes 3). Nothing moves when no such hand exists.
		/// </summary>
		public void SetArrowPosForType1(Symbol arrow)
		{
			int arrowWidth = arrow.Width;
			int arrowHeight = arrow.Height;
			Rectangle handRect = GetHandRect(arrow);

			if (arrow != null && handRect.left < int.MaxValue)
			{
				int baserotation = (arrow.Rotation - 1) % 8 + 1;
				// One hand: 1 goes centered above, 5 centered below, 3 to the left and 7 to the
				// right at mid height. The diagonals go to the matching corner, moved 40% of the
				// hand height inward. Example: hands at left 50, top 40, size 40 by 50, with an
				// arrow 20 by 30 at rotation 1, give X 50 + 10 = 60 and Y 40 - 30 = 10.
				if (arrow.Fill != (int)Symbol.WhichHand.HAND_BOTH)
				{
					switch (baserotation)
					{
						case 1:
							arrow.X = (int)(handRect.left + 0.5 * (handRect.width - arrowWidth));
							arrow.Y = handRect.top - arrowHeight ;
							break;
						case 2:
							arrow.X = handRect.left - arrowWidth;
							arrow.Y = handRect.top - arrowHeight + (int)(handRect.height * 0.4);
							break;
						case 3:
							arrow.X = handRect.left - arrowWidth;
							arrow.Y = (int)(handRect.top + 0.5 * (handRect.height - arrowHeight));
							break;
						case 4:
							arrow.X = handRect.left - arrowWidth;
							arrow.Y = handRect.top + handRect.height - (int)(handRect.height * 0.4);
							break;
						case 5:
							arrow.X = (int)(handRect.left + 0.5 * (handRect.width - arrowWidth));
							arrow.Y = handRect.top + handRect.height;
							break;
						case 6:
							arrow.X = handRect.left + handRect.width;
							arrow.Y = handRect.top + handRect.height - (int)(handRect.height * 0.4);
							break;
						case 7:
							arrow.X = handRect.left + handRect.width;
							arrow.Y = (int)(handRect.top + 0.5 * (handRect.height - arrowHeight));
							break;
						case 8:
							arrow.X = handRect.left + handRect.width;
							arrow.Y = handRect.top - arrowHeight + (int)(handRect.height * 0.4);
							break;
					}
					return;
				}
				else
				{
					// Both hands: arrows 1, 2 and 8 all go above the hand box, and 4, 5 and 6 go
					// below it. The diagonals are shifted half an arrow width left (2, 4) or right
					// (6, 8) of center. 3 and 7 still go to the sides.
					switch (baserotation)
					{
						case 1:
							arrow.X = (int)(handRect.left + 0.5 * (handRect.width - arrowWidth));
							arrow.Y = handRect.top - arrowHeight;
							break;
						case 2:
							arrow.X = (int)(handRect.left + 0.5 * (handRect.width - arrowWidth) - arrowWidth * 0.5);
							arrow.Y = handRect.top - arrowHeight;
							break;
						case 8:
							arrow.X = (int)(handRect.left + 0.5 * (handRect.width - arrowWidth) + arrowWidth * 0.5);
							arrow.Y = handRect.top - arrowHeight;
							break;
						case 4:
							arrow.X = (int)(handRect.left + 0.5 * (handRect.width - arrowWidth) - arrowWidth * 0.5);
							arrow.Y = handRect.top + handRect.height ;
							break;
						case 5:
							arrow.X = (int)(handRect.left + 0.5 * (handRect.width - arrowWidth));
							arrow.Y = handRect.top + handRect.height;
							break;
						case 6:
							arrow.X = (int)(handRect.left + 0.5 * (handRect.width - arrowWidth) + arrowWidth * 0.5);
							arrow.Y = handRect.top + handRect.height;
							break;
						case 3:
							arrow.X = handRect.left - arrowWidth;
							arrow.Y = (int)(handRect.top + 0.5 * (handRect.height - arrowHeight));
							break;
						case 7:
							arrow.X = handRect.left + handRect.width;
							arrow.Y = (int)(handRect.top + 0.5 * (handRect.height - arrowHeight));
							break;
					}
					return;
				}
			}
			
		}

		/// <summary>
		/// Rotates every symbol's coordinates about the origin (0, 0), not about the sign's center,
		/// by the turn implied by start and end. 0.707 approximates cos 45°, so 1 to R turns 45°
		/// one way and 1 to L the other way; 2 to 1 turns 180°, and R to L and L to R turn 90°.
		/// Example: (100, 0) under 1 to R becomes (70, 70). Results can be negative, and nothing
		/// re-centers them here.
		/// </summary>
		public void SetArrowPosForType3(int index)
		{
			if ( src_ != "" || dest_ != "")
			{
				int i;
				if ((src_ == "1" || src_ == "C" || src_ == "") && (dest_ == "R" || dest_ == "3" || dest_ == "x"))
				{
					for( i = 0; i < symbols_.Count; i++)
					{
						int x = symbols_[i].X,y = symbols_[i].Y;
						double tx = 0.707*x - 0.707*y;
						double ty = 0.707*x + 0.707*y;
						symbols_[i].X = (int)tx;
						symbols_[i].Y = (int)ty;
					}
				}
				else if ((src_ == "1" || src_ == "C" || src_ == "") && (dest_ == "2"))
				{
				}
				else if ((src_ == "1" || src_ == "C" || src_ == "") && (dest_ == "L" || dest_ == "4" || dest_ == "y"))
				{
					for( i = 0; i < symbols_.Count; i++)
					{
						int x = symbols_[i].X,y = symbols_[i].Y;
						double tx = 0.707*x + 0.707*y;
						double ty = 0.707*x - 0.707*y;
						symbols_[i].X = (int)(tx);
						symbols_[i].Y = -(int)ty;
					}
				}
				else if ( dest_ == "1" || dest_ == "C")
				{
					if ( src_ == "R" || src_ == "3" || src_ == "x" )
					{
						for ( i = 0; i < symbols_.Count; i++ )
						{
							int x = symbols_[i].X,y = symbols_[i].Y;
							double tx = 0.707*x + 0.707*y;
							double ty = 0.707*x - 0.707*y;
							symbols_[i].X = (int)tx;
							symbols_[i].Y = (int)ty;
						}
					}
					if ( src_ == "2" )
					{
						for ( i = 0; i < symbols_.Count; i++)
						{
							int x = symbols_[i].X,y = symbols_[i].Y;
							double tx = -x;
							double ty = -y;
							symbols_[i].X = (int)tx;
							symbols_[i].Y = (int)ty;
						}
					}

					if ( src_ == "L" || src_ == "4" || src_ == "y" )
					{
						for ( i = 0; i < symbols_.Count; i++ )
						{
							int x = symbols_[i].X,y = symbols_[i].Y;
							double tx = 0.707*x - 0.707*y;
							double ty = 0.707*x + 0.707*y;
							symbols_[i].X = (int)tx;
							symbols_[i].Y = -(int)ty;
						}
					}
				}
				else if ( src_ == "R" || src_ == "3" || src_ == "x" )
				{
					if ( dest_ == "L" || dest_ == "4" || dest_ == "y" )
					{
						for ( i = 0; i < symbols_.Count; i++ )
						{
							int x = symbols_[i].X,y = symbols_[i].Y;
							double tx = y;
							double ty = -x;
							symbols_[i].X = (int)tx;
							symbols_[i].Y = (int)ty;
						}
					}
				}
				else if ( src_ == "L" || src_ == "4" || src_ == "y" )
				{
					if ( dest_ == "R" || dest_ == "3" || dest_ == "x" )
					{
						for ( i = 0; i < symbols_.Count; i++ )
						{
							int x = symbols_[i].X,y = symbols_[i].Y;
							double tx = -y;
							double ty = x;
							symbols_[i].X = (int)tx;
							symbols_[i].Y = (int)ty;
						}
					}
				}
			}
		}

		/// <summary>
		/// Turns only hand symbols, by a number of RotateCW/RotateCCW calls fixed by start and end.
		/// To R gives one CW, to L one CCW, R to 1 three CCW, 2 to 1 four CCW, and L to 1 three CW;
		/// 1 to 2 is left as drawn. A start of "C" is treated like "1". Lowercase r and l are not
		/// listed because ConvertSigns has already uppercased them.
		/// </summary>
		public void SetRotationForType2()
		{
			if ( src_ != "" || dest_ != "" )
			{				
				if ((src_ == "1" || src_ == "C" || src_ == "") && (dest_ == "R" || dest_ == "3" || dest_ == "x"))
				{
					foreach (Symbol symbol in symbols_ )
					{
						if ( symbol.Category == (int)CategoryName.CATEGORY_HAND)
						{
							symbol.RotateCW();
						}
					}
				}
				else if ((src_ == "1" || src_ == "C" || src_ == "") && dest_ == "2")
				{					
				}
				else if ((src_ == "1" || src_ == "C" || src_ == "") && (dest_ == "L" || dest_ == "4" || dest_ == "y"))
				{
					foreach (Symbol symbol in symbols_ )
					{
						if ( symbol.Category == (int)CategoryName.CATEGORY_HAND)
						{
							symbol.RotateCCW();
						}
					}
				}
				else if ( dest_ == "1" || dest_ == "C")
				{
					if ( src_ == "R" || src_ == "3" || src_ == "x" )
					{
						foreach (Symbol symbol in symbols_ )
						{
							if ( symbol.Category == (int)CategoryName.CATEGORY_HAND)
							{
								symbol.RotateCCW();
								symbol.RotateCCW();
								symbol.RotateCCW();
							}
						}
					}
					if ( src_ == "2" )
					{
						foreach (Symbol symbol in symbols_ )
						{
							if ( symbol.Category == (int)CategoryName.CATEGORY_HAND)
							{
								symbol.RotateCCW();
								symbol.RotateCCW();
								symbol.RotateCCW();
								symbol.RotateCCW();
							}
						}
					}

					if ( src_ == "L" || src_ == "4" || src_ == "y" )
					{
						foreach (Symbol symbol in symbols_ )
						{
							if ( symbol.Category == (int)CategoryName.CATEGORY_HAND)
							{
								symbol.RotateCW();
								symbol.RotateCW();
								symbol.RotateCW();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Rotates the whole sign about the origin by 45° per direction step, with dir = new -
		/// original and angle -(π/4)·dir. It then moves the sign back so its bounding-box center
		/// matches the one from before. Hands with Fill above 3, movement symbols of group above 2
		/// and category 8 symbols also get RotateCCW(dir). Example: original 1 and new 3 give angle
		/// -π/2, so (10, 0) becomes (0, -10) before re-centering.
		/// </summary>
		public void SetRotationForType3()
		{
			int newRotation = GetDirection(src_, dest_);
			if (newRotation > 0 && originalRotation_ != newRotation)
			{
				Rectangle orgRect;

				orgRect = GetSignRect();

				int dir = newRotation - originalRotation_;
				double rad = -(Math.PI * 0.25) * dir;

				foreach ( Symbol symbol in symbols_)
				{
					double x = symbol.X * Math.Cos(rad) - symbol.Y * Math.Sin(rad);
					double y = symbol.X * Math.Sin(rad) + symbol.Y * Math.Cos(rad);
					symbol.X = (int)Math.Round(x);
					symbol.Y = (int)Math.Round(y);

					if (symbol.Category == (int)CategoryName.CATEGORY_HAND && symbol.Fill > 3 || 
						symbol.Category == (int)CategoryName.CATEGORY_MOVEMENT && symbol.Group > 2 || 
						symbol.Category == 8)
					{
						symbol.RotateCCW(dir);
					}
				}

				Rectangle rotatedRectL = GetSignRect();
				MoveSign((orgRect.left + orgRect.width / 2) - (rotatedRectL.left + rotatedRectL.width / 2),
					(orgRect.top + orgRect.height / 2) - (rotatedRectL.top + rotatedRectL.height / 2));


			}
		}

		/// <summary>
		/// Index of the first symbol flagged ChangeableHand, or -1 when no handshape was given or
		/// no such symbol exists.
		/// </summary>
		public int SearchChangeableHand()
		{
			// 手形が指定された場合は、変形可能な手指を探す
			// ※ 移動する場合の右手左手は考えない

			if (handshape_ != "")
			{
				for (int i = 0; i < symbols_.Count; i++)
				{
					if (symbols_[i].ChangeableHand == true)
					{
						return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Overwrites symbols_[index] with the Spelling row for handshape_: category, group, symbol
		/// number, hand, changeable flag and size. X and Y stay the same, and index must be valid
		/// for symbols_. Returns false when no row exists or on any exception.
		/// </summary>
		public bool ChangeHandShape(int index)
		{
			SQLiteDataReader reader = null;
			bool result = true;


			try
			{
				Database.Command.CommandText = "SELECT * FROM Spelling WHERE Sign=@sign";
				Database.Command.Parameters.Clear();
				Database.Command.Parameters.AddWithValue("@sign", handshape_);


				reader = Database.Command.ExecuteReader();
				if (reader.Read())
				{
					string SSSstr = reader["SSS"].ToString();
					symbols_[index].SetCategoryFromSSS(SSSstr);
					symbols_[index].SetGroupFromSSS(SSSstr);
					symbols_[index].SetSymbnumFromSSS(SSSstr);
					symbols_[index].Hand = int.Parse(reader["hand"].ToString());
					symbols_[index].ChangeableHand = (int.Parse(reader["changeableHand"].ToString()) != 0);
					SymbolSize symbolSize = Database.GetSymbolSize(SSSstr);
					symbols_[index].Width = symbolSize.width;
					symbols_[index].Height = symbolSize.height;
				}
				else
				{
					result = false;
				}


			}
			catch (Exception)
			{
				result = false;
			}


			if (reader != null) reader.Close();


			return result;
		}

		public void ReplaceHandshape()
		{
			// 手形の指定があった場合
			if (handshape_ != "")
			{
				// 手指を作る
				Symbol handshape = Database.GetHandshapSymbol(handshape_);
				// 1手話の場合
				if (dHandshape_ == "")
				{		
					// 両手の手形指定が無ければ両手を対象にする
					List<Symbol> changeHands = FindReplaceableHands(Symbol.WhichHand.HAND_BOTH);
					// Single handshape: the first replaceable hand gets it, and so does the second
					// when it is BasicallyEqual to the first, so a matched pair changes together.
					if (changeHands.Count > 0)
					{
						if (changeHands.Count > 1 && changeHands[1].BasicallyEqual(changeHands[0]))
						{
							changeHands[1].ReplaceHand(handshape);							
						}
						changeHands[0].ReplaceHand(handshape);						
					}
				}
				// 2手話の場合
				else
				{
					// Two handshapes: handshape_ goes to the first replaceable left hand, and
					// dHandshape_ goes to the first replaceable right hand.
					List<Symbol> changeHands = FindReplaceableHands(Symbol.WhichHand.HAND_LEFT);
					if (changeHands.Count > 0)
					{
						changeHands[0].ReplaceHand(handshape);
					}
					changeHands = FindReplaceableHands(Symbol.WhichHand.HAND_RIGHT);
					handshape = Database.GetHandshapSymbol(dHandshape_);
					if (changeHands.Count>0)
					{
						changeHands[0].ReplaceHand(handshape);
					}
				}
			}
		}
				
		/// <summary>
		/// Returns the hands on the given side flagged ChangeableHand. When none is flagged, it
		/// returns every hand on that side, so the flag is a preference, not a requirement.
		/// </summary>
		private List<Symbol> FindReplaceableHands(Symbol.WhichHand whichHand)
		{
			List<Symbol> replaceableHands = new List<Symbol>();
			foreach (Symbol symbol in symbols_)
			{
				if (symbol.IsHand(whichHand) && symbol.ChangeableHand == true)
				{
						replaceableHands.Add(symbol);
				}
			}
			if (replaceableHands.Count <= 0)
			{
				foreach (Symbol symbol in symbols_)
				{
					if (symbol.IsHand(whichHand) )
					{
						replaceableHands.Add(symbol);
					}
				}
			}
			return replaceableHands;
		}

		/// <summary>
		/// One RotateCCW call on every hand symbol.
		/// </summary>
		public void RotateHand()
		{
			foreach (Symbol symbol in symbols_ )
			{
				if ( symbol.Category == (int)CategoryName.CATEGORY_HAND)
				{
					symbol.RotateCCW();
				}
			}
		}

		/// <summary>
		/// Finds the direction arrows and splits each arrow's hands into before-move and after-move
		/// by where they lie relative to the arrow. Arrows at 1 or 9 put the hand below them
		/// (larger Y) first, an arrow at 3 puts the hand on its right first, and one at 7 the hand
		/// on its left. Any other rotation, such as 5 or 13, puts the hand above first.
		/// </summary>
		public void InferSymbolOrder()
		{
			List<Symbol> listDirArrows = FindDirArrow();
			List<Symbol> listOrderedHands_BeforeMove = new List<Symbol>();
			List<Symbol> listOrderedHands_AfterMove = new List<Symbol>();

			foreach (Symbol searchedSymbol in listDirArrows )
			{
				List<Symbol> listHands = FindHands(searchedSymbol);						
				foreach (Symbol handSymbol in listHands )
				{
					if (searchedSymbol.Rotation == 1 || searchedSymbol.Rotation == 9)
					{
						if (handSymbol.Y > searchedSymbol.Y)
						{
							listOrderedHands_BeforeMove.Add(handSymbol);
						}
						else
						{
							listOrderedHands_AfterMove.Add(handSymbol);
						}
					}
					else if (searchedSymbol.Rotation == 3 )
					{
						if (handSymbol.X > searchedSymbol.X )
						{
							listOrderedHands_BeforeMove.Add(handSymbol);
						}
						else
						{
							listOrderedHands_AfterMove.Add(handSymbol);
						}
					}
					else if (searchedSymbol.Rotation == 7 )
					{
						if (handSymbol.X < searchedSymbol.X)
						{
							listOrderedHands_BeforeMove.Add(handSymbol);
						}
						else
						{
							listOrderedHands_AfterMove.Add(handSymbol);
						}
					}
					else
					{
						if (handSymbol.Y < searchedSymbol.Y)
						{
							listOrderedHands_BeforeMove.Add(handSymbol);
						}
						else
						{
							listOrderedHands_AfterMove.Add(handSymbol);
						}
					}
				}
			}
			// With one arrow, that arrow becomes dirArrow_. With two, the one with right fill
			// becomes primary and the other becomes its Complement. Zero or more than two arrows
			// leave dirArrow_ as it was, and the hand fields below follow the same rule.
			if (listDirArrows.Count == 1)
			{
				dirArrow_ = listDirArrows[0];
			}
			else if (listDirArrows.Count == 2)
			{
				if (listDirArrows[0].Fill == (int)Symbol.WhichHand.HAND_RIGHT)
				{
					dirArrow_ = listDirArrows[0];
					dirArrow_.Complement = listDirArrows[1];
				}
				else
				{
					dirArrow_ = listDirArrows[1];
					dirArrow_.Complement = listDirArrows[0];
				}
			}

			if (listOrderedHands_BeforeMove.Count == 1)
			{
				handBeforeMove_ = listOrderedHands_BeforeMove[0];
			}
			else if (listOrderedHands_BeforeMove.Count == 2)
			{
				// Of two hands, the primary is the one marked right, or unmarked with rotation up
				// to 8, which is the same side test as FindHands. The other becomes its
				// Complement.
				if (listOrderedHands_BeforeMove[0].Hand == (int)Symbol.WhichHand.HAND_RIGHT || 
					(listOrderedHands_BeforeMove[0].Hand == (int)Symbol.WhichHand.HAND_NONE && listOrderedHands_BeforeMove[0].Rotation <= 8))
				{
					handBeforeMove_ = listOrderedHands_BeforeMove[0];
					handBeforeMove_.Complement = listOrderedHands_BeforeMove[1];
				}
				else
				{
					handBeforeMove_ = listOrderedHands_BeforeMove[1];
					handBeforeMove_.Complement = listOrderedHands_BeforeMove[0];
				}
			}

			if (listOrderedHands_AfterMove.Count == 1)
			{
				handAfterMove_ = listOrderedHands_AfterMove[0];
			}
			else if (listOrderedHands_AfterMove.Count == 2)
			{
				if (listOrderedHands_AfterMove[0].Hand == (int)Symbol.WhichHand.HAND_RIGHT || 
					(listOrderedHands_AfterMove[0].Hand == (int)Symbol.WhichHand.HAND_NONE && listOrderedHands_AfterMove[0].Rotation <= 8))
				{
					handAfterMove_ = listOrderedHands_AfterMove[0];
					handAfterMove_.Complement = listOrderedHands_AfterMove[1];
				}
				else
				{
					handAfterMove_ = listOrderedHands_AfterMove[1];
					handAfterMove_.Complement = listOrderedHands_AfterMove[0];
				}
			}
		}

		/// <summary>
		/// Classifies the sign for CalcAndSet_Direction after refreshing the symbol roles. An exact
		/// start-and-end dictionary match (dicParam_ equals PARAM_DIRECTION) gives INF_NONE. No
		/// arrow gives INF_LOC_MOVE, and a wall-plane arrow gives INF_DIR_HAND. Otherwise the
		/// result is INF_DIR_ARROW plus extra bits: one for each known before or after hand,
		/// INF_DIR_HAND for a hand with Fill above 3 when the arrow is not two-handed, and sync as
		/// below. Example: one arrow and only a before-hand with Fill 2 give 1 | 2 = 3.
		/// </summary>
		InfType InferInflectionType()
		{
			InferSymbolOrder();
			InfType result = InfType.INF_NONE;
			if( dicParam_ != DicParams.PARAM_DIRECTION )
			{ 
				if (dirArrow_ == null) // 位置情報・両手のcで・非対称X
				{
					result = InfType.INF_LOC_MOVE;					
				}
				else if (dirArrow_.Group == (int)MovementGroup.MGROUP_WALL_PLANE)  
				{
					result = InfType.INF_DIR_HAND;
				}
				else
				{               
					result = InfType.INF_DIR_ARROW;
					if (handBeforeMove_ != null)
					{
						result |= InfType.INF_HAND_BEFORE_MOVE;				
					}
					if (handAfterMove_ != null)
					{
						result |= InfType.INF_HAND_AFTER_MOVE;
					}
					if ((handAfterMove_ != null && handAfterMove_.Fill > 3) || (handBeforeMove_ != null && handBeforeMove_.Fill > 3))
					{
						if (dirArrow_.Fill != (int)Symbol.WhichHand.HAND_BOTH)
						{
							result |= InfType.INF_DIR_HAND;
						}
					}
					// Synchronized both hands: the arrow is two-handed, or it has a complement
					// with equal rotation, and a before-hand or after-hand pair shares the same
					// Fill.
					if (dirArrow_.Fill == (int)Symbol.WhichHand.HAND_BOTH || (dirArrow_.Complement != null && (dirArrow_.Rotation == dirArrow_.Complement.Rotation)))
					{
						if ((handAfterMove_ != null && handAfterMove_.Complement != null && handAfterMove_.Fill == handAfterMove_.Complement.Fill) || 
							(handBeforeMove_ != null && handBeforeMove_.Complement != null && handBeforeMove_.Fill == handBeforeMove_.Complement.Fill ))
						{
							result |= InfType.INF_SYNC_BOTH_HANDS;
						}
					}
				}
			}
			return result;
		}

		public SWSign FlipHolizontally()
		{			
			return new SWSign();
		}

		/// <summary>
		/// All movement symbols outside groups 1 and 2, in list order.
		/// </summary>
		public List<Symbol> FindArrow()
		{
			List<Symbol> arrows = new List<Symbol>();
			foreach (Symbol symbol in symbols_ )
			{
				if (symbol.Category == (int)CategoryName.CATEGORY_MOVEMENT && symbol.Group != 1 && symbol.Group != 2)
				{					
					arrows.Add(symbol);
				}
			}		
			return arrows;
		}

		/// <summary>
		/// Type 4 mapping for a single arrow. 1 to R gives right-forward and 1 to L left-forward. R
		/// to 1 or 2 to L give left-backward, L to 1 or 2 to R give right-backward, 2 to 1 gives
		/// backward, and L to R gives right. A pair matching no check, such as 1 to 2 passed from
		/// RotateArrowForType4, returns 0, and the arrow keeps its rotation.
		/// </summary>
		public int GetDirectionForType4OneArrow(string src, string dest, Symbol arrow)
		{
			int result = 0;
			if ( (src == "1" || src == "") && dest == "R" )
			{
				result = (int)Direction.DIR_RIGHT_FORWARD;
			}
			else if ( (src == "1" || src == "") && dest == "L" )
			{
				result = (int)Direction.DIR_LEFT_FORWARD;
			}
			else if ( (src == "R" && (dest == "1" || dest == "")) || (src == "2" && dest == "L" ))
			{
				result = (int)Direction.DIR_LEFT_BACKWARD;
			}
			else if ( (src == "L" && (dest == "1" || dest == "")) || (src == "2" && dest == "R" ))
			{
				result = (int)Direction.DIR_RIGHT_BACKWARD;
			}
			else if ( src == "2" && (dest == "1" || dest == "") )
			{
				result = (int)Direction.DIR_BACKWARD;
			}
			else if ( src == "L" && dest == "R" )
			{
				result = (int)Direction.DIR_RIGHT;
			}
			else if ( src_ == "R" && dest_ == "L" )
			{
				result = (int)Direction.DIR_LEFT;
			}
			return result;
		}

		/// <summary>
		/// Type 4 mapping for one of two arrows, keyed by that arrow's current rotation. Start/end
		/// pairs fall into two groups, {1 to R, R to 1, 2 to L} and {1 to L, L to 1, 2 to R}, which
		/// the hand-placement methods below also use. For an arrow at 5, 13, 3 or 11 the groups
		/// give left-backward and right-backward, and 2 to 1 gives forward. For 1, 9, 7 or 15 they
		/// give right-forward and left-forward, and 2 to 1 gives backward.
		/// </summary>
		public int GetDirectionForType4TwoArrow(string src, string dest, Symbol arrow )
		{
			int result = 0;
			if (arrow.Rotation == 5 || arrow.Rotation == 13 ||
				arrow.Rotation == 3 || arrow.Rotation == 11)
			{
				if (( src == "R" && (dest == "1" || dest == "")) || 					
					((src == "1" || src == "") && dest == "R") || (src == "2" && dest == "L") )
				{
					result = (int)Direction.DIR_LEFT_BACKWARD;
				}
				else if ((src == "L" && (dest == "1" || dest == "")) || 					
					((src == "1" || src == "") && dest == "L") || (src == "2" && dest == "R") )
				{
					result = (int)Direction.DIR_RIGHT_BACKWARD;
				}
				else if ( src == "2" && (dest_ == "1" || dest_ == ""))
				{
					result = (int)Direction.DIR_FORWARD;
				}
			}
			else if (arrow.Rotation == 1 || arrow.Rotation == 9 ||
				arrow.Rotation == 7 || arrow.Rotation == 15)
			{
				if (( src == "R" && (dest == "1" || dest == "")) || 					
					((src == "1" || src == "") && dest == "R") || (src == "2" && dest == "L") )
				{
					result = (int)Direction.DIR_RIGHT_FORWARD;
				}
				else if ((src == "L" && (dest == "1" || dest == "")) || 					
					((src == "1" || src == "") && dest == "L") || (src == "2" && dest == "R") )
				{
					result = (int)Direction.DIR_LEFT_FORWARD;
				}
				else if ( src == "2" )
				{
					if ( dest_ == "1" || dest_ == "")
					{
						result = (int)Direction.DIR_BACKWARD;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Folds side codes as GetDirection does. Without a complement it uses the one-arrow table;
		/// with one, it computes both arrows and returns the complement's value.
		/// </summary>
		public int GetDirectionForType4(string src, string dest, Symbol arrow)
		{
			int result = 0;
			int flagRorL = RorL(src);
			// r->1 と r->2 は同じ扱いのため

			// (x , y) と (3,4) は同じ扱いのため
			if (flagRorL < 0)
			{
				src = "L";
			}
			else if (flagRorL > 0)
			{
				src = "R";
			}
			flagRorL = RorL(dest);
			if (flagRorL < 0)
			{
				dest = "L";
			}
			else if (flagRorL > 0)
			{
				dest = "R";
			}

			if (arrow.Complement == null)
			{
				result = GetDirectionForType4OneArrow(src, dest, arrow);
			}
			else
			{
				result = GetDirectionForType4TwoArrow(src, dest, arrow);
				result = GetDirectionForType4TwoArrow(src, dest, arrow.Complement);
			}
			return result;
		}

		/// <summary>
		/// Turns each arrow separately. Two arrows may end at different rotations, because each
		/// table lookup is keyed by that arrow's own rotation.
		/// </summary>
		public void RotateArrowForType4(Symbol arrow)
		{
			if ( arrow.Complement == null )
			{
				int rotation = GetDirectionForType4OneArrow(src_, dest_, arrow);
				if (rotation != 0 && rotation != arrow.Rotation)
				{				
					arrow.SetRotation(rotation);
				}
			}
			else
			{
				int rotationA = GetDirectionForType4TwoArrow(src_, dest_, arrow);
				int rotationB = GetDirectionForType4TwoArrow(src_, dest_, arrow.Complement);
				if (rotationA != 0 && rotationA != arrow.Rotation)
				{				
					arrow.SetRotation(rotationA);
				}
				if (rotationB != 0 && rotationB != arrow.Complement.Rotation)
				{				
					arrow.Complement.SetRotation(rotationB);
				}
			}
		}

		/// <summary>
		/// Places the hands around a Type 4 move. With one arrow it acts only when exactly two hand
		/// symbols exist, passing first the one that is not handAfterMove_. With two arrows it
		/// needs handAfterMove_ and its Complement. For an original rotation of 1, 5, 9 or 13 the
		/// hand with the smaller Y goes first; for 3, 7, 11 or 15, the one with the smaller X.
		/// </summary>
		public void SetHandPosForType4(Symbol arrow)
		{
			if ( arrow.Complement == null )
			{
				List<int> hands = new List<int>();
				for( int i = 0; i < symbols_.Count; i++)
				{
					if (symbols_[i].Category == (int)CategoryName.CATEGORY_HAND)
					{
						hands.Add(i);
					}
				}
				if ( hands.Count == 2 )
				{
					if ( symbols_[ hands[0] ] != handAfterMove_)
					{
						SetHandPosForType4OneArrow(symbols_[hands[0]], symbols_[hands[1]], arrow);
					}
					else
					{
						SetHandPosForType4OneArrow(symbols_[hands[1]], symbols_[hands[0]], arrow);
					}
				}
			}
			else
			{
				if (handAfterMove_.Complement != null)
				{
					if ( arrow.OriginalRotation == 1  || 
						 arrow.OriginalRotation == 5  || 
						 arrow.OriginalRotation == 9  ||
						 arrow.OriginalRotation == 13 )
					{
						if (handAfterMove_.Y < handAfterMove_.Complement.Y)
						{
							SetHandPosForType4TwoArrow(handAfterMove_, handAfterMove_.Complement);
						}
						else
						{
							SetHandPosForType4TwoArrow(handAfterMove_.Complement, handAfterMove_);
						}
					}
					else if ( arrow.OriginalRotation == 3 || 
							  arrow.OriginalRotation == 7 || 
							  arrow.OriginalRotation == 11 || 
							  arrow.OriginalRotation == 15 )
					{
						if (handAfterMove_.X < handAfterMove_.Complement.X)
						{
							SetHandPosForType4TwoArrow(handAfterMove_, handAfterMove_.Complement);
						}
						else
						{
							SetHandPosForType4TwoArrow(handAfterMove_.Complement, handAfterMove_);
						}
					}
					
				}
			}
		}

		/// <summary>
		/// For 1 to R or 1 to L, handB goes to handA's bottom-right corner: handA at (40, 50) with
		/// size 30 gives handB (70, 80). For R to 1, L to 1, 2 to R or 2 to L, handB goes right of
		/// handA and handA drops below handB. Then, for an arrow originally at 3 or 11 with 1 to R,
		/// L to 1 or 2 to R, handA moves right by both widths. At 7 or 15 with 1 to L, R to 1 or 2
		/// to L, it moves left by both widths.
		/// </summary>
		public void SetHandPosForType4OneArrow(Symbol handA, Symbol handB, Symbol arrow)
		{
			if ( ((src_ == "1" || src_ == "") && dest_ == "R") || ((src_ == "1" || src_ == "") && dest_ == "L") )
			{
				handB.X = handA.X + handA.Width;
				handB.Y = handA.Y + handA.Height;
			}
			else if ( (src_ == "R" && (dest_ == "1" || dest_ == "")) || (src_ == "L" && (dest_ == "1" || dest_ == "")) ||
				      (src_ == "2" && dest_ == "R" || src_ == "2" && dest_ == "L") )
			{
				handB.X = handA.X + handA.Width;
				handA.Y = handB.Y + handB.Height;
			}
			if ( arrow.OriginalRotation == 3 || 
				arrow.OriginalRotation == 11 )
			{
				if (((src_ == "1" || src_ == "") && dest_ == "R")  ||
					 (src_ == "L" && (dest_ == "1" || dest_ == "")) || src_ == "2" && dest_ == "R")
				{
					handA.X = handA.X + handA.Width + handB.Width;					
				}
			}
			else if ( arrow.OriginalRotation == 7 || 
					   arrow.OriginalRotation == 15 )
			{
				if (((src_ == "1" || src_ == "") && dest_ == "L") ||
					 (src_ == "R" && (dest_ == "1" || dest_ == "")) || src_ == "2" && dest_ == "L")
				{
					handA.X = handA.X - handA.Width - handB.Width;
				}
			}
		}
		
		/// <summary>
		/// First group (1 to R, R to 1, 2 to L): handA moves to the right of handB and ends just
		/// above handB's top. Second group (1 to L, L to 1, 2 to R): handB moves to handA's
		/// bottom-right corner. Other moves change nothing.
		/// </summary>
		public void SetHandPosForType4TwoArrow(Symbol handA, Symbol handB)
		{
			if ( ((src_ == "1" || src_ == "") && dest_ == "R") ||
					(src_ == "R" && (dest_ == "1" || dest_ == "")) ||
					(src_ == "2" && dest_ == "L" ))
			{
				handA.X = handB.X + handB.Width;
				handA.Y = handB.Y - handA.Height;
			}
			else if ( ((src_ == "1" || src_ == "") && dest_ == "L") || 
						(src_ == "L" && (dest_ == "1" || dest_ == "")) ||
						(src_ == "2" && dest_ == "R") )
			{
				handB.X = handA.X + handA.Width;
				handB.Y = handA.Y + handA.Height;
			}
		}
		/// <summary>
		/// Turns the after-move hand and its complement, each only when its Fill is above 3, then
		/// repositions them through SetHandPosForType4; handAfterMove_ must be set. For an original
		/// arrow rotation of 1 or 5, the first move group turns CW and the second CCW, and for 3 or
		/// 7 the directions swap. Other original rotations, such as 9, turn nothing.
		/// </summary>
		public void RotateHandForType4(Symbol arrow)
		{
			if ( handAfterMove_.Fill > 3 )
			{
				if (arrow.OriginalRotation == 1 || arrow.OriginalRotation == 5 )
				{
					if ( ((src_ == "1" || src_ == "") && dest_ == "R") ||
							(src_ == "R" && (dest_ == "1" || dest_ == "")) ||
							(src_ == "2" && dest_ == "L" ))
					{
						handAfterMove_.RotateCW();
					}
					else if ( ((src_ == "1" || src_ == "") && dest_ == "L") || 
						(src_ == "L" && (dest_ == "1" || dest_ == "")) ||
						(src_ == "2" && dest_ == "R") )
					{
						handAfterMove_.RotateCCW();
					}
				}
				else if ( arrow.OriginalRotation == 3 || arrow.OriginalRotation == 7)
				{
					if ( ((src_ == "1" || src_ == "") && dest_ == "R") || 
							(src_ == "R" && (dest_ == "1" || dest_ == "")) ||
							(src_ == "2" && dest_ == "L" ))
					{
						handAfterMove_.RotateCCW();
					}
					else if ( ((src_ == "1" || src_ == "") && dest_ == "L") || 
						(src_ == "L" && (dest_ == "1" || dest_ == "")) ||
						(src_ == "2" && dest_ == "R") )
					{
						handAfterMove_.RotateCW();
					}
				}
			}
			if (handAfterMove_.Complement != null && handAfterMove_.Complement.Fill > 3)
			{
				// With one arrow, the other hand follows that arrow too.
				Symbol arrow2 = arrow.Complement ?? arrow;
				if (arrow2.OriginalRotation == 1 || arrow2.OriginalRotation == 5 )
				{
					if ( ((src_ == "1" || src_ == "") && dest_ == "R") ||
							(src_ == "R" && (dest_ == "1" || dest_ == "")) ||
							(src_ == "2" && dest_ == "L" ))
					{
						handAfterMove_.Complement.RotateCW();
					}
					else if ( ((src_ == "1" || src_ == "") && dest_ == "L") || 
						(src_ == "L" && (dest_ == "1" || dest_ == "")) ||
						(src_ == "2" && dest_ == "R") )
					{
						handAfterMove_.Complement.RotateCCW();
					}
				}
				else if ( arrow2.OriginalRotation == 3 || arrow2.OriginalRotation == 7)
				{
					if ( ((src_ == "1" || src_ == "") && dest_ == "R") || 
							(src_ == "R" && (dest_ == "1" || dest_ == "")) ||
							(src_ == "2" && dest_ == "L" ))
					{
						handAfterMove_.Complement.RotateCCW();
					}
					else if ( ((src_ == "1" || src_ == "") && dest_ == "L") || 
						(src_ == "L" && (dest_ == "1" || dest_ == "")) ||
						(src_ == "2" && dest_ == "R") )
					{
						handAfterMove_.Complement.RotateCW();
					}
				}
			}
			SetHandPosForType4(arrow);
		}

		/// <summary>
		/// Mirrors every hand symbol. Rotation r becomes ((r + 7) % 16) + 1, which maps 1 to 9, 8
		/// to 16, 9 to 1 and 16 to 8, moving a hand between the 1-8 and 9-16 halves at the same
		/// offset. A right hand becomes left, and every other Hand value becomes right.
		/// </summary>
		public void FilipHorizonalAllHand()
		{
			List<Symbol> hands = new List<Symbol>();
			foreach (Symbol symbol in symbols_)
			{
				if (symbol.Category == (int)CategoryName.CATEGORY_HAND)
				{
					hands.Add(symbol);
				}
			}
			for (int i = 0; i < hands.Count; i++ )
			{
				hands[i].SetRotation(((hands[i].Rotation + 7) % 16) + 1);
				if (hands[i].Hand == (int)Symbol.WhichHand.HAND_RIGHT)
				{
					hands[i].Hand = (int)Symbol.WhichHand.HAND_LEFT;
				}
				else
				{
					hands[i].Hand = (int)Symbol.WhichHand.HAND_RIGHT;
				}
			}
		}

		/// <summary>
		/// Rotations 2 to 4 switch a left-filled arrow to right fill, and 6 to 8 switch a
		/// right-filled arrow to left fill. Both-hand fills, other fills and the remaining
		/// rotations are untouched.
		/// </summary>
		public void ChangeArrowFill(Symbol arrow, int rotation)
		{
			if ( 2 <= rotation && rotation <= 4 && arrow.Fill == (int)Symbol.WhichHand.HAND_LEFT )
			{
				arrow.Fill = (int)Symbol.WhichHand.HAND_RIGHT;
				return;
			}
			if ( 6 <= rotation && rotation <= 8 && arrow.Fill == (int)Symbol.WhichHand.HAND_RIGHT )
			{
				arrow.Fill = (int)Symbol.WhichHand.HAND_LEFT;
			}
		}

		/// <summary>
		/// Places the arrow around the hand box for its new base rotation, for example 1 below the
		/// box and 5 above it. Nothing moves when the rotation equals the arrow's OriginalRotation.
		/// Example: a hand box at left 50, width 40, top 40, height 50, with an arrow 20 by 30 at
		/// rotation 3, gives X 50 + 10 + 20 = 80 and Y 65.
		/// </summary>
		public void SetArrowPosForType4(Symbol arrow, int rotation, Rectangle handRect)
		{
			int arrowWidth = arrow.Width;
			int arrowHeight = arrow.Height;
			if ( rotation != arrow.OriginalRotation )
			{			
				switch (rotation)
				{
					case 1:
						arrow.X = (int)(handRect.left + 0.5 * (handRect.width - arrowWidth));
						arrow.Y = handRect.top + handRect.height + 1;
						break;
					case 2:
						arrow.X = (int)(handRect.left + 0.5 * (handRect.width - arrowWidth) + arrowWidth);
						arrow.Y = handRect.top + handRect.height + 1;
						break;
					case 3:
						arrow.X = (int)(handRect.left + 0.5 * (handRect.width - arrowWidth) + arrowWidth);
						arrow.Y = (int)(handRect.top + 0.5 * handRect.height);
						break;
					case 4:
						arrow.X = (int)(handRect.left + 0.5 * (handRect.width - arrowWidth) + arrowWidth);
						arrow.Y = handRect.top - arrowHeight;
						break;
					case 5:
						arrow.X = (int)(handRect.left + 0.5 * (handRect.width - arrowWidth));
						arrow.Y = handRect.top - arrowHeight;
						break;
					case 6:
						arrow.X = (int)(handRect.left + 0.5 * (handRect.width - arrowWidth) - arrowWidth);
						arrow.Y = handRect.top - arrowHeight;
						break;
					case 7:
						arrow.X = (int)(handRect.left + 0.5 * (handRect.width - arrowWidth) - arrowWidth * 2);
						arrow.Y = (int)(handRect.top + 0.5 * handRect.height);
						break;
					case 8:
						arrow.X = (int)(handRect.left + 0.5 * (handRect.width - arrowWidth) - arrowWidth);
						arrow.Y = handRect.top + handRect.height + 1;
						break;
				}
			}
		}

		/// <summary>
		/// Acts only when there are exactly two hand symbols.
		/// </summary>
		public void SideSwapHandX()
		{
			List<int> hands = new List<int>();
			for( int i = 0; i < symbols_.Count; i++)
			{
				if (symbols_[i].Category == (int)CategoryName.CATEGORY_HAND)
				{
					hands.Add(i);
				}
			}
			if (hands.Count == 2)
			{
				SwapSymbolPos_X(symbols_[hands[0]],symbols_[hands[1]]);
			}
		}

		/// <summary>
		/// Not a plain swap: each symbol moves to the other's X plus a width. With symbol1 at X 10
		/// and width 20 and symbol2 at X 40 and width 30, symbol1 ends at 70 and symbol2 at 30.
		/// </summary>
		public void SwapSymbolPos_X(Symbol symbol1, Symbol symbol2)
		{
			int temp = symbol1.X;
			symbol1.X = symbol2.X + symbol2.Width;
			symbol2.X = temp + symbol1.Width;
		}


		/// <summary>
		/// Decides whether a Type 4 move mirrors all hands, from originalRotation_, the start/end
		/// pair and the arrow's original fill. The first four checks pair original rotations 1/9
		/// and 5/13 with a move set and a fill. The last two, for 3/11 and 7/15, also swap the
		/// hands' X through SideSwapHandX before returning true, so calling this method can move
		/// symbols.
		/// </summary>
		public bool FilipHorizonalHandFlag(int orginal_fill)
		{
			if ((originalRotation_  == 1  ||  originalRotation_ == 9) && 
				(src_ == "R" && (dest_ == "1" || dest_ == "") ||
				((src_ == "1" || src_ == "") && dest_ == "R") ||
				(src_ == "2" && (dest_ == "1" || dest_ == ""))||
				(src_ == "2" && dest_ == "L" )))
			{
				if ( orginal_fill == (int)Symbol.WhichHand.HAND_RIGHT )
				{
					return true;
				}
			}
			if ((originalRotation_  == 1  ||  originalRotation_ == 9) && 
				(src_ == "L" && (dest_ == "1" || dest_ == "") ||
				((src_ == "1" || src_ == "") && dest_ == "L") ||
				(src_ == "2" && (dest_ == "1" || dest_ == ""))||
				(src_ == "2" && dest_ == "R" )))
			{
				if ( orginal_fill == (int)Symbol.WhichHand.HAND_LEFT )
				{
					return true;
				}
			}
			if ((originalRotation_  == 5  ||  originalRotation_ == 13) && 
				(src_ == "L" && (dest_ == "1" || dest_ == "") ||
				((src_ == "1" || src_ == "") && dest_ == "L") ||
				(src_ == "2" && (dest_ == "1" || dest_ == ""))||
				(src_ == "2" && dest_ == "R" )))
			{
				if ( orginal_fill == (int)Symbol.WhichHand.HAND_RIGHT )
				{
					return true;
				}
			}
			if ((originalRotation_  == 5  ||  originalRotation_ == 13) && 
				(src_ == "R" && (dest_ == "1" || dest_ == "") ||
				((src_ == "1" || src_ == "") && dest_ == "R") ||
				(src_ == "2" && (dest_ == "1" || dest_ == ""))||
				(src_ == "2" && dest_ == "L" )))
			{
				if ( orginal_fill == (int)Symbol.WhichHand.HAND_LEFT )
				{
					return true;
				}
			}
			if ((originalRotation_ == 3  || originalRotation_ == 11) && 
				((src_ == "1" || src_ == "") && dest_ == "R" ||
				(src_ == "L" && (dest_ == "1" || dest_ == "")) ||
				(src_ == "2" && dest_ == "R" ||
				(src_ == "L" && dest_ == "R" ))))
			{
				if ( orginal_fill == (int)Symbol.WhichHand.HAND_RIGHT )
				{
					SideSwapHandX();
					return true;
				}
			}
			if ((originalRotation_ == 7  || originalRotation_ == 15) && 
				(src_ == "R" && (dest_ == "1" || dest_ == "") ||
				((src_ == "1" || src_ == "") && dest_ == "L") ||
				(src_ == "2" && dest_ == "L" ||
				(src_ == "R" && dest_ == "L" ))))
			{
				if ( orginal_fill == (int)Symbol.WhichHand.HAND_LEFT )
				{
					SideSwapHandX();
					return true;
				}
			}
			return false;
		}

		public void FilipHorizonalHand_ForType4(Symbol arrow)
		{
			// Reads the arrow's fill before anything changes it, because
			// SetArrowPosAndFillForType4 may alter it later.
			int orginal_fill = arrow.Fill;

			if ( FilipHorizonalHandFlag(orginal_fill) == true )
			{
				//手の変形を全部反転させる
				FilipHorizonalAllHand();
			}
		}

		/// <summary>
		/// The base rotation folds 9-16 onto 1-8, so 13 becomes 5. Fill changes before GetHandRect
		/// because the hand box is chosen by the arrow's fill; reversing the order would place the
		/// arrow by the hands of its old side. The complement arrow gets the same treatment.
		/// </summary>
		public void SetArrowPosAndFillForType4(Symbol arrow)
		{
			int baserotation = (arrow.Rotation - 1) % 8 + 1;

			ChangeArrowFill(arrow, baserotation);
			Rectangle handRect = GetHandRect(arrow);
			if (arrow != null && handRect.left < int.MaxValue)
			{
				SetArrowPosForType4(arrow, baserotation, handRect);
			}
			if ( arrow.Complement != null )
			{
				int baserotation2 = (arrow.Complement.Rotation - 1) % 8 + 1;

				ChangeArrowFill(arrow.Complement, baserotation2);
				Rectangle handRect2 = GetHandRect(arrow.Complement);
				if (handRect2.left < int.MaxValue)
				{
					SetArrowPosForType4(arrow.Complement, baserotation2, handRect2);
				}
			}
		}

		/// <summary>
		/// Doubles the sign: every symbol is cloned and shifted right by the sign's width, so a
		/// sign 80 wide gains a copy 80 to the right. The clones are added after the loop, so the
		/// loop sees only the originals.
		/// </summary>
		public void SetPlural_AllSymbolIncrease()
		{
			List<Symbol> copySymbols = new List<Symbol>();
			Rectangle orginalSignRect = GetSignRect();
			for( int i = 0; i < symbols_.Count; i++ )
			{
				Symbol copySymbol = symbols_[i].Clone();
				copySymbol.X += orginalSignRect.width;
				copySymbols.Add(copySymbol);
			}
			for (int i = 0; i < copySymbols.Count; i++ )
			{
				symbols_.Add(copySymbols[i]);
			}
		}

		/// <summary>
		/// Doubles each arrow around its old place: the arrow shifts back by half its size, and a
		/// clone goes one full size ahead. Sideways rotations (3, 7, 11, 15) shift in Y, and all
		/// others in X. An arrow at X 100 with width 20 ends at 90, with its clone at 110.
		/// </summary>
		public void SetPlural_ArrowIncrease()
		{
			List<Symbol> copySymbols = new List<Symbol>();
			List<Symbol> arrows = FindArrow();
			for( int i = 0; i < arrows.Count; i++ )
			{
				if ( arrows[i].Rotation == 3 || 
					arrows[i].Rotation == 7 || 
					arrows[i].Rotation == 11 || 
					arrows[i].Rotation == 15 )
				{
					arrows[i].Y -= (int)(0.5 * arrows[i].Height);
				}
				else
				{
					arrows[i].X -= (int)(0.5 * arrows[i].Width);
				}
				copySymbols.Add(arrows[i].Clone());
			}
			for( int i = 0; i < copySymbols.Count; i++ )
			{
				if ( copySymbols[i].Rotation == 3 || 
					copySymbols[i].Rotation == 7 || 
					copySymbols[i].Rotation == 11 || 
					copySymbols[i].Rotation == 15 )
				{
					copySymbols[i].Y += copySymbols[i].Height;
				}
				else
				{
					copySymbols[i].X += copySymbols[i].Width;
				}
				symbols_.Add(copySymbols[i]);
			}
		}

		/// <summary>
		/// Fan from one place to many: every arrow whose rotation is exactly forward or exactly
		/// backward gains two diagonal clones, while other rotations, including 9 and 13, gain
		/// none. The clones move sideways by height·sin 45° and down by height·(1 - sin 45°); a
		/// height of 40 gives 28 and 11.
		/// </summary>
		public void SetPlural_ThreeDirection_1_3s()
		{
			List<Symbol> copySymbols = new List<Symbol>();
			List<Symbol> arrows = FindArrow();
			for( int i = 0; i < arrows.Count; i++ )
			{
				copySymbols.Add(arrows[i].Clone());
			}
			int copySymbolsCount = copySymbols.Count;
			for( int i = 0; i < copySymbolsCount; i++ )
			{
				Symbol arrow_0 = copySymbols[i].Clone();
				Symbol arrow_1 = copySymbols[i].Clone();
				bool addFlag = false;
				double rad = copySymbols[i].Height * Math.Sin(Math.PI / 4);
				double rad2 = copySymbols[i].Height - Math.Sin(Math.PI / 4) * copySymbols[i].Height;
				if ( copySymbols[i].Rotation == (int)Direction.DIR_FORWARD )
				{
					arrow_0.SetRotation((int)Direction.DIR_LEFT_FORWARD);
					arrow_1.SetRotation((int)Direction.DIR_RIGHT_FORWARD);
					addFlag = true;
				}
				else if ( copySymbols[i].Rotation == (int)Direction.DIR_BACKWARD )
				{
					arrow_0.SetRotation((int)Direction.DIR_LEFT_BACKWARD);
					arrow_1.SetRotation((int)Direction.DIR_RIGHT_BACKWARD);
					addFlag = true;
				}
				if (addFlag == true)
				{
					arrow_0.X -= (int)rad;
					arrow_1.X += (int)rad;
					arrow_0.Y += (int)rad2;
					arrow_1.Y += (int)rad2;
					symbols_.Add(arrow_0);
					symbols_.Add(arrow_1);
				}
			}
		}

		/// <summary>
		/// Fan from many places to one: only arrows that are exactly backward gain the two diagonal
		/// clones, and copies of the before-move hand are set beside them. handBeforeMove_ must be
		/// set, so InferSymbolOrder has to have run.
		/// </summary>
		public void SetPlural_ThreeDirection_3s_1()
		{
			List<Symbol> copySymbols = new List<Symbol>();
			List<Symbol> arrows = FindArrow();
			for( int i = 0; i < arrows.Count; i++ )
			{
				copySymbols.Add(arrows[i].Clone());
			}
			int copySymbolsCount = copySymbols.Count;
			for( int i = 0; i < copySymbolsCount; i++ )
			{
				Symbol arrow_0 = copySymbols[i].Clone();
				Symbol arrow_1 = copySymbols[i].Clone();
				double rad = copySymbols[i].Height * Math.Sin(Math.PI / 4);
				double rad2 = copySymbols[i].Height - Math.Sin(Math.PI / 4) * copySymbols[i].Height;
				if ( copySymbols[i].Rotation == (int)Direction.DIR_BACKWARD )
				{
					arrow_0.SetRotation((int)Direction.DIR_RIGHT_BACKWARD);
					arrow_1.SetRotation((int)Direction.DIR_LEFT_BACKWARD);
					arrow_0.X -= (int)rad;
					arrow_1.X += (int)rad;
					arrow_0.Y += (int)rad2;
					arrow_1.Y += (int)rad2;
					symbols_.Add(arrow_0);
					symbols_.Add(arrow_1);

					// 手指が残ってるはずだから移動させる
					Symbol.WhichHand whichHand = Symbol.WhichHand.HAND_NONE;
					if (copySymbols[i].Fill == (int)Symbol.WhichHand.HAND_RIGHT)
					{
						whichHand = Symbol.WhichHand.HAND_RIGHT;
					}
					else if (copySymbols[i].Fill == (int)Symbol.WhichHand.HAND_LEFT)
					{
						whichHand = Symbol.WhichHand.HAND_LEFT;
					}
					else if (copySymbols[i].Fill == (int)Symbol.WhichHand.HAND_BOTH)
					{
						whichHand = Symbol.WhichHand.HAND_BOTH;
					}

					// The hand copies are placed outward from the clones, each turned one step the
					// opposite way when Fill is above 3. For a two-handed arrow with a complement
					// hand, the four copies are spread by a quarter of the hands' X gap times
					// cos/sin 45°. Hands 40 apart give an offset of 7.
					if (handBeforeMove_.IsHand(whichHand))
					{
						Symbol hand1 = handBeforeMove_.Clone();
						Symbol hand2 = handBeforeMove_.Clone();
						if (handBeforeMove_.Fill > 3)
						{
							hand1.RotateCCW();
							hand2.RotateCW();
						}
						hand1.X = arrow_0.X - hand1.Width;
						hand2.X = arrow_1.X + hand2.Width;

						hand1.Y = arrow_0.Y - hand1.Height;
						hand2.Y = arrow_1.Y - hand2.Height;
						if ( whichHand == Symbol.WhichHand.HAND_BOTH && handBeforeMove_.Complement != null )
						{
							Symbol hand3 = handBeforeMove_.Complement.Clone();
							Symbol hand4 = handBeforeMove_.Complement.Clone();
							if (handBeforeMove_.Complement.Fill > 3)
							{
								hand3.RotateCCW();
								hand4.RotateCW();
							}
							double ofsX = 0.25 * (handBeforeMove_.X - handBeforeMove_.Complement.X) * Math.Cos(Math.PI / 4);
							double ofsY = 0.25 * (handBeforeMove_.X - handBeforeMove_.Complement.X) * Math.Sin(Math.PI / 4);
							hand1.X = arrow_0.X - hand1.Width + (int)ofsX;
							hand2.X = arrow_1.X + hand2.Width + (int)ofsX;
							hand3.X = arrow_0.X - hand1.Width - (int)ofsX;
							hand4.X = arrow_1.X + hand2.Width - (int)ofsX;
							hand1.Y = arrow_0.Y - hand1.Height - (int)ofsY;
							hand2.Y = arrow_1.Y - hand2.Height + (int)ofsY;
							hand3.Y = arrow_0.Y - hand1.Height + (int)ofsY; 
							hand4.Y = arrow_1.Y - hand2.Height - (int)ofsY;

							symbols_.Add(hand3);
							symbols_.Add(hand4);
						}

						symbols_.Add(hand1);
						symbols_.Add(hand2);
					}

				}
			}
		}

		/// <summary>
		/// Picks one plural layout, and the first matching rule wins. Position s, or modifier s or
		/// **, doubles the arrows; position 3s doubles the whole sign. A start of 1 or empty fans
		/// outward when the end is 3s, and 3s to 1 or empty fans inward with hands. A start of 1 or
		/// empty with any other end does nothing and skips the 3s check.
		/// </summary>
		public void SetPlural()
		{
			if ( position_ == "s" || modifier_ == "s" || modifier_ == "**" )
			{
				SetPlural_ArrowIncrease();
			}
			else if ( position_ == "3s" )
			{
				SetPlural_AllSymbolIncrease();
			}
			else if ( src_ == "1" || src_ == "" )
			{
				if ( dest_ == "3s" )
				{
					SetPlural_ThreeDirection_1_3s();
				}
			}
			else if ( src_ == "3s")
			{
				if ( dest_ == "" || dest_ == "1")
				{
					SetPlural_ThreeDirection_3s_1();
				}
			}
		}
		/// <summary>
		/// Applies modifier_ in two stages. Rows in ModifierWithGloss for this gloss and modifier
		/// come first. Only when there are none is the general Modifier table read by modifier and
		/// dispatched on its type. Any exception stops the work silently and keeps the changes made
		/// so far.
		/// </summary>
		public void SetModifier()
		{
			SQLiteDataReader modifierReader = null;
			SQLiteDataReader reader = null;


			try
			{
				Database.Command.CommandText = "SELECT * FROM ModifierWithGloss WHERE Gloss=@1 AND Modifier=@2";
				Database.Command.Parameters.Clear();
				Database.Command.Parameters.Add("@1", System.Data.DbType.String);
				Database.Command.Parameters.Add("@2", System.Data.DbType.String);

				Database.Command.Parameters[0].Value = gloss_;
				Database.Command.Parameters[1].Value = modifier_;

				modifierReader = Database.Command.ExecuteReader();
				bool isExistModifier = false;
				while (modifierReader.Read())
				{
					SetModifer_AddOrCahngeSymbol(modifierReader);
					// 実行できたのでフラグを立てる
					isExistModifier = true;
				}

				modifierReader.Close();

				// 実行できなかった場合だけ、個別修飾をチェック
				if ( !isExistModifier )
				{
					// Reuses the parameters from the first query; only @2, which still holds
					// modifier_, appears in this text.
					Database.Command.CommandText = "SELECT * FROM Modifier WHERE Modifier=@2";

					reader = Database.Command.ExecuteReader();

					while (reader.Read())
					{
						string modifierType = reader["type"].ToString();
						switch (modifierType)
						{
							// big and small pass the variation numbers 3 and 1 to SetVariation on
							// every arrow. Other type texts are ignored.
							case "big":
								SetModifier_ArrowsChangeSize(3);
								break;
							case "small":
								SetModifier_ArrowsChangeSize(1);
								break;
							case "change":
							case "add":
								SetModifer_AddOrCahngeSymbol(reader);
								break;
							case "plural":
								SetPlural_ArrowIncrease();
								break;
						}
					}
	
					reader.Close();
				}
			}
			catch (Exception)
			{
			}

			if (modifierReader!=null)
			{
				modifierReader.Close();
			}
			if (reader!=null)
			{
				reader.Close();
			}
		}
	
		/// <summary>
		/// Builds a symbol from the row's AddSymbol code and position. An arrow replaces the
		/// matching arrows, and anything else is added. The row needs the columns AddSymbol, pos_x
		/// and pos_y.
		/// </summary>
		public void SetModifer_AddOrCahngeSymbol(SQLiteDataReader reader)
		{
			Symbol symbol = new Symbol();
			string sssStr = reader["AddSymbol"].ToString();
			symbol.SetSSSParams(sssStr);
			symbol.X = int.Parse(reader["pos_x"].ToString());
			symbol.Y = int.Parse(reader["pos_y"].ToString());
			SymbolSize symbolSize = Database.GetSymbolSize(sssStr);
			symbol.Width = symbolSize.width;
			symbol.Height = symbolSize.height;
			if ( symbol.IsArrow() )
			{
				ReplacementModifierSymbol(symbol);
			}
			else
			{
				AddModifierSymbol(symbol);
			}
		}

		/// <summary>
		/// Keeps a clone of each arrow before SetVariation so the old size stays known, then moves
		/// the rest of the sign by any change in size.
		/// </summary>
		public void SetModifier_ArrowsChangeSize(int variation)
		{
			List<Symbol> oldSymbols = FindArrow();
			List<Symbol> addSymbols = new List<Symbol>();
			for ( int i = 0 ; i < oldSymbols.Count ; i ++ )
			{
				addSymbols.Add(oldSymbols[i].Clone());
				oldSymbols[i].SetVariation(variation);
			}

			SetSymbolsLocation_ForChangeArrowsSize(addSymbols,oldSymbols);
		}

		/// <summary>
		/// Replaces every arrow whose rotation matches the modifier's modulo 8 (so 3 and 11 match)
		/// with a modifier clone that copies the arrow's fill and rotation. A modifier coordinate
		/// of 0 keeps the replaced arrow's coordinate. Removals happen in place, and the index
		/// advances only when nothing is removed. The replacements go to the end of the list.
		/// </summary>
		public void ReplacementModifierSymbol( Symbol modfierSymbol )
		{
			List<Symbol> addSymbols = new List<Symbol>();
			List<Symbol> oldSymbols = new List<Symbol>();
			int symbolCount = 0;
			while( symbolCount < symbols_.Count )
			{
				if ( symbols_[symbolCount].Rotation % 8 == modfierSymbol.Rotation % 8 && symbols_[symbolCount].IsArrow() )
				{
					Symbol tmpAddSymbol = modfierSymbol.Clone();
					tmpAddSymbol.Fill = symbols_[symbolCount].Fill;
					tmpAddSymbol.SetRotation(symbols_[symbolCount].Rotation);

					// symbolのX,Yのパラメータが0だったら、元のシンボルをそのまま使う
					if ( modfierSymbol.X == 0 )
					{
						tmpAddSymbol.X = symbols_[symbolCount].X;
					}
					if ( modfierSymbol.Y == 0 )
					{
						tmpAddSymbol.Y = symbols_[symbolCount].Y;
					}
					addSymbols.Add(tmpAddSymbol);
					oldSymbols.Add(symbols_[symbolCount]);
					symbols_.RemoveAt(symbolCount);
				}
				else
				{
					symbolCount ++;
				}
			}
			for (int i = 0 ; i < addSymbols.Count ; i ++ )
			{
				symbols_.Add(addSymbols[i]);
			}

			SetSymbolsLocation_ForChangeArrowsSize(oldSymbols,addSymbols);
		}

		/// <summary>
		/// For each old/new pair at the same index, every other symbol below the old one's bottom
		/// moves by the height change, and every symbol right of the old X moves by the width
		/// change. An old 20 by 30 replaced by 30 by 45 shifts those below by 15 and those to the
		/// right by 10. Both lists must have the same length.
		/// </summary>
		public void SetSymbolsLocation_ForChangeArrowsSize(List<Symbol> OldSymbols, List<Symbol> AddSymbols )
		{
			for (int i = 0 ; i < OldSymbols.Count ; i ++ )
			{
				for (int symbolCount = 0 ; symbolCount < symbols_.Count ; symbolCount ++ )
				{
					if (symbols_[symbolCount] != AddSymbols[i])
					{
						if (symbols_[symbolCount].Y > OldSymbols[i].Y + OldSymbols[i].Height)
						{
							symbols_[symbolCount].Y += AddSymbols[i].Height - OldSymbols[i].Height;
						}
						if (symbols_[symbolCount].X > OldSymbols[i].X)
						{
							symbols_[symbolCount].X += AddSymbols[i].Width - OldSymbols[i].Width;
						}
					}
				}

			}
		}

		/// <summary>
		/// Positions a clone of a modifier symbol on a base arrow, using the base rotation modulo
		/// 8, so 8 and 16 give 0. One specific SSS code also gets a rotation chosen from that base
		/// rotation. The clone is first centered on the arrow, then nudged: right by its width for
		/// 1 or 5, up by its height for 3 or 7, and to the arrow's top or side edges for the
		/// diagonals.
		/// </summary>
		public Symbol SetSymbolsLocation_ForAddModifierSymbol( Symbol baseSymbol , Symbol modifierSymbol_Clone )
		{
			string tmpSSS = modifierSymbol_Clone.SSSstr;
			int rotation = baseSymbol.Rotation % 8;
			if (tmpSSS == "03-01-002-01-01-07")
			{
				switch ( rotation )
				{
					case 2:
					case 6:
						modifierSymbol_Clone.SetRotation(8);
						break;
					case 3:
					case 7:
						modifierSymbol_Clone.SetRotation(1);
						break;
					case 4:
					case 0:
						modifierSymbol_Clone.SetRotation(2);
						break;
					case 1:
					case 5:
						modifierSymbol_Clone.SetRotation(7);
						break;
				}
			}

			int baseArrowCenterX = baseSymbol.X + (int)(0.5 * baseSymbol.Width);
			int baseArrowCenterY = baseSymbol.Y + (int)(0.5 * baseSymbol.Height);
			modifierSymbol_Clone.X = baseArrowCenterX - (int)(0.5 * modifierSymbol_Clone.Width);
			modifierSymbol_Clone.Y = baseArrowCenterY - (int)(0.5 * modifierSymbol_Clone.Height);

			switch ( rotation )
			{
				case 1:
				case 5:
					modifierSymbol_Clone.X += modifierSymbol_Clone.Width;
					break;
				case 2:
					modifierSymbol_Clone.X += (int)(0.5 * modifierSymbol_Clone.Width);
					modifierSymbol_Clone.Y = baseSymbol.Y;
					break;
				case 3:
				case 7:
					modifierSymbol_Clone.Y -= modifierSymbol_Clone.Height;
					break;
				case 4:
					modifierSymbol_Clone.X = baseSymbol.X;
					modifierSymbol_Clone.Y -= (int)(0.5 * modifierSymbol_Clone.Height);
					break;
				case 6:
					modifierSymbol_Clone.X = baseSymbol.X + baseSymbol.Width - modifierSymbol_Clone.Width;
					modifierSymbol_Clone.Y -= (int)(0.5 * modifierSymbol_Clone.Height);
					break;
				case 0:
					modifierSymbol_Clone.X -= (int)(0.5 * modifierSymbol_Clone.Width);
					modifierSymbol_Clone.Y = baseSymbol.Y;
					break;
			}
			return modifierSymbol_Clone;
		}

		public void AddModifierSymbol( Symbol modifierSymbol )
		{
			// A modifier with both X and Y non-zero is added where it is. Otherwise one placed
			// clone is added for each arrow present before the call, so the new clones are not
			// visited themselves.
			if ( modifierSymbol.X != 0 && modifierSymbol.Y != 0 )
			{
				symbols_.Add(modifierSymbol);
			}
			else
			{
				int symbolsCount = symbols_.Count;
				for ( int i = 0 ; i < symbolsCount ; i ++ )
				{
					if ( symbols_[i].IsArrow() )
					{
						Symbol addModifier = SetSymbolsLocation_ForAddModifierSymbol(symbols_[i],modifierSymbol.Clone());
						symbols_.Add(addModifier);
					}
				}
			}

		}

		// setSimultaneous		同時かどうかの判定を尋ねて、同時の場合には、次の変換、同時じゃない場合は何もしない。
		//
		// nextSign::this		1番目の手話オブジェクト
		// sign::nextSign		2番目の手話オブジェクト
		// isSimultaneous_		１つ目の手話の、最後が、同時かどうかの判定(右左は問わない)

		public void SetSimulutaneous(SWSign nextSign)
		{

			// Runs when this sign is half of a concurrent pair or is simultaneous with the next
			// sign. Position L or l keeps the left hand, R or r the right, and anything else the
			// left. For simultaneous signs the next sign's gloss gets a prefix, so "A" and "B"
			// give "A | B".
			if (isHalf_of_concurren_ == true || isSimultaneous_ == true)
			{
				if (position_ == "L" || position_ ==  "l")
				{
					SetSimultaneous_LeaveLeftOrRightHand(nextSign, Symbol.WhichHand.HAND_LEFT);
				}
				else if (position_ == "R" || position_ ==  "r")
				{
					SetSimultaneous_LeaveLeftOrRightHand(nextSign,Symbol.WhichHand.HAND_RIGHT);
				}
				else
				{
					SetSimultaneous_LeaveLeftOrRightHand(nextSign, Symbol.WhichHand.HAND_LEFT);
				}
			}
			if (IsSimultaneous == true)
			{
				nextSign.gloss_ = gloss_ + " | " + nextSign.gloss_;
			}
		}

		/// <summary>
		/// Takes the kept hand's symbols from this sign, trims the next sign, lines the two up, and
		/// appends clones of the kept symbols to the next sign. When the left hand stays, the next
		/// sign's symbols are the ones moved; when the right stays, the kept symbols move.
		/// </summary>
		public void SetSimultaneous_LeaveLeftOrRightHand(SWSign nextSign, Symbol.WhichHand leaveRorL)
		{
			// 継続手話のオブジェクトを作成
			List<Symbol> nowSignSymbolList = SetSimlutaneous_NowSign(leaveRorL);

			// 次の手話の手話オブジェクトのパラメータを修正
			SetSimultaneous_NextSign(nextSign, leaveRorL);

			//　位置の、X.Y座標を修正
			if (leaveRorL == Symbol.WhichHand.HAND_LEFT)
			{
				SetPosition_Simultaneous(nowSignSymbolList,nextSign.symbols_, nextSign.src_, nextSign.dest_);
			}
			else if (leaveRorL == Symbol.WhichHand.HAND_RIGHT)
			{
				SetPosition_Simultaneous(nextSign.symbols_,nowSignSymbolList, nextSign.src_, nextSign.dest_);
			}
			for (int count = 0 ; count < nowSignSymbolList.Count ; count ++)
			{
				nextSign.symbols_.Add(nowSignSymbolList[count].Clone());
			}
		}

		/// <summary>
		/// Collects the symbols this sign leaves standing. With an after-move hand and no
		/// simultaneity, it keeps that hand or its complement if on the kept side; otherwise it
		/// mirrors this sign's hands and keeps handAfterMove_ itself. In other cases it clones
		/// every hand on the kept side. For simultaneous signs it also clones that side's arrows,
		/// and two-handed arrows are cloned, refilled and re-placed.
		/// </summary>
		public List<Symbol> SetSimlutaneous_NowSign(Symbol.WhichHand leaveRorL)
		{
			List<Symbol> nowSignSymbolList = new List<Symbol>();

			if ( handAfterMove_ != null && isSimultaneous_ != true )
			{
				if ( handAfterMove_.IsHand(leaveRorL) )
				{
					nowSignSymbolList.Add(handAfterMove_.Clone());
				}
				else if(handAfterMove_.Complement != null && handAfterMove_.Complement.IsHand(leaveRorL))
				{
					nowSignSymbolList.Add(handAfterMove_.Complement.Clone());
				}
				else
				{
					FilipHorizonalAllHand();
					nowSignSymbolList.Add(handAfterMove_);
				}
			}
			else
			{
				//最後の手話のSymbolParamsリストから
				//残す手を探してリストにコピー
				for (int count = 0; count < symbols_.Count; count ++)
				{
					if ( symbols_[count].IsHand(leaveRorL) )
					{
						nowSignSymbolList.Add(symbols_[count].Clone() );
					}
					// arrowが先にならないと、手の位置が正しく探索できないため
					if (isSimultaneous_ == true)
					{
						if (symbols_[count].IsArrow())
						{
							if (leaveRorL == Symbol.WhichHand.HAND_RIGHT &&
								symbols_[count].Fill == (int)Symbol.WhichHand.HAND_RIGHT)
							{						
								nowSignSymbolList.Add(symbols_[count].Clone());	// 移動の両手のシンボルのときは座標があっちゃう
							}
							else if (leaveRorL == Symbol.WhichHand.HAND_LEFT &&
								symbols_[count].Fill == (int)Symbol.WhichHand.HAND_LEFT)
							{						
								nowSignSymbolList.Add(symbols_[count].Clone());	// 移動の両手のシンボルのときは座標があっちゃう
							}
							else if( symbols_[count].Fill == (int)Symbol.WhichHand.HAND_BOTH)
							{
								Symbol symbol = symbols_[count].Clone();
								if (leaveRorL == Symbol.WhichHand.HAND_RIGHT)
								{
									symbol.Fill = (int)Symbol.WhichHand.HAND_RIGHT;
								}
								else if (leaveRorL == Symbol.WhichHand.HAND_LEFT)
								{
									symbol.Fill = (int)Symbol.WhichHand.HAND_LEFT;
								}
								SetArrowPosFor_Simultaneous_ExistBothHandArrow(symbols_, symbol, leaveRorL);
								nowSignSymbolList.Add(symbol);	// 移動の両手のシンボルのときは座標があっちゃう
							}
						}
					}
				}
				// 手が両手から出ていた場合は、左右反転する
				if ( nowSignSymbolList.Count == 0 )
				{
					// Nothing on the kept side: all hands are mirrored and the arrows take the
					// kept side's fill, with 3 and 7 swapping for the left side. Every symbol is
					// then cloned into the list.
					FilipHorizonalAllHand();
					for( int count = 0; count < symbols_.Count; count ++ )
					{
						// filphorizonal_allgandを使ってるから、元のシンボルリストに回転情報は入ってないのです。

						if (symbols_[count].IsArrow())
						{
							if (leaveRorL == Symbol.WhichHand.HAND_LEFT)
							{
								symbols_[count].Fill = (int)Symbol.WhichHand.HAND_LEFT;
								if (symbols_[count].Rotation == 3)
								{
									symbols_[count].SetRotation(7);
								}
								else if (symbols_[count].Rotation == 7)
								{
									symbols_[count].SetRotation(3);
								}
							}
							else if (leaveRorL == Symbol.WhichHand.HAND_RIGHT)
							{
								symbols_[count].Fill = (int)Symbol.WhichHand.HAND_RIGHT;
							}
						}
						nowSignSymbolList.Add(symbols_[count].Clone());
					}
				}
			}

			// Finally drops movement group 1 and dynamics symbol number 4. The index advances only
			// when nothing is removed, so no neighbour is skipped.
			int count2 = 0;
			while( count2 < nowSignSymbolList.Count )
			{
				if (nowSignSymbolList[count2].Category == (int)CategoryName.CATEGORY_MOVEMENT && nowSignSymbolList[count2].Group == 1 )
				{
					nowSignSymbolList.RemoveAt(count2);
				}
				else if ( nowSignSymbolList[count2].Category == (int)CategoryName.CATEGORY_DYNAMICS && nowSignSymbolList[count2].Symbnum == 4)
				{
					nowSignSymbolList.RemoveAt(count2);
				}
				else
				{
					count2 ++;
				}
			}
			return nowSignSymbolList;
		}

		public void SetSimultaneous_NextSign(SWSign nextSign, Symbol.WhichHand leaveRorL)
		{
			// 半反対称の処理または同時の処理
			//右に１の[ち;s]、左にgの[とけ]->移動、きえた。<-は入らない、gが画面から消えたので不正を除く処理
			// 最後の最後が右だけだったのを、最後の最後が左じゃないって条件を見るようにした。すこし不安

			for (int count2 = 0 ; count2 < nextSign.symbols_.Count ; ) //移動を変えて、リスト型になったから条件見ながらループしなきゃいけない
			{
				// Same removal rule as at the end of SetSimlutaneous_NowSign, applied to the next
				// sign.
				if (nextSign.symbols_[count2].Category == (int)CategoryName.CATEGORY_MOVEMENT && nextSign.symbols_[count2].Group == 1)
				{
					nextSign.symbols_.RemoveAt(count2);
				}
				else if (nextSign.symbols_[count2].Category == (int)CategoryName.CATEGORY_DYNAMICS && nextSign.symbols_[count2].Symbnum == 4)
				{
					nextSign.symbols_.RemoveAt(count2);
				}
				else
				{
					count2 ++;
				}
			}

			// The flag ends true only when the next sign has at least one hand and every hand is
			// on the kept side. The first hand on the other side sets it false and ends the loop.
			bool isFlipFlag = false;
			for ( int count2 = 0 ; count2 < nextSign.symbols_.Count ; count2 ++ )
			{
				if (nextSign.symbols_[count2].Category == (int)CategoryName.CATEGORY_HAND)
				{
					if (nextSign.symbols_[count2].IsHand(leaveRorL))
					{
						isFlipFlag = true;
					}
					else
					{
						isFlipFlag = false;
						break;
					}
				}
			}

			// All its hands are on the kept side: the next sign's hands are mirrored, and its
			// arrows take the other side's fill.
			if (isFlipFlag)
			{
				nextSign.FilipHorizonalAllHand();
				for( int count2 = 0; count2 < nextSign.symbols_.Count; count2 ++ )
				{
					if ( nextSign.symbols_[count2].IsArrow() )
					{
						if (leaveRorL == Symbol.WhichHand.HAND_LEFT)
						{
							nextSign.symbols_[count2].Fill = (int)Symbol.WhichHand.HAND_RIGHT;
						}
						else if (leaveRorL == Symbol.WhichHand.HAND_RIGHT)
						{
							nextSign.symbols_[count2].Fill = (int)Symbol.WhichHand.HAND_LEFT;
						}
					}
				}
			}
			else
			{
				// Otherwise the kept side's hands and arrows are removed from the next sign. Its
				// two-handed arrows become one-handed for the other side and are re-placed by that
				// side's first hand.
				int count2 = 0;
				while ( count2 < nextSign.symbols_.Count )	// [わた]が右手だけなので、[さきくる]がそのままでくる
				{
					if (nextSign.symbols_[count2].IsHand(leaveRorL))
					{
						nextSign.symbols_.RemoveAt(count2);
					}
					else if ( nextSign.symbols_[count2].IsArrow() && (leaveRorL == Symbol.WhichHand.HAND_LEFT && nextSign.symbols_[count2].Fill == (int)Symbol.WhichHand.HAND_LEFT ||
							  leaveRorL == Symbol.WhichHand.HAND_RIGHT && nextSign.symbols_[count2].Fill == (int)Symbol.WhichHand.HAND_RIGHT) )
					{
						nextSign.symbols_.RemoveAt(count2);
					}
					else if ( nextSign.symbols_[count2].IsArrow() && nextSign.symbols_[count2].Fill == (int)Symbol.WhichHand.HAND_BOTH )
					{
						if ( leaveRorL == Symbol.WhichHand.HAND_RIGHT )
						{
							nextSign.symbols_[count2].Fill = (int)Symbol.WhichHand.HAND_LEFT;
							SetArrowPosFor_Simultaneous_ExistBothHandArrow(nextSign.symbols_, nextSign.symbols_[count2], Symbol.WhichHand.HAND_LEFT);
						}
						else if ( leaveRorL == Symbol.WhichHand.HAND_LEFT )
						{
							nextSign.symbols_[count2].Fill = (int)Symbol.WhichHand.HAND_RIGHT;
							SetArrowPosFor_Simultaneous_ExistBothHandArrow(nextSign.symbols_, nextSign.symbols_[count2], Symbol.WhichHand.HAND_RIGHT);
						}
						count2 ++;
					}
				   else
					{
						count2 ++;
					}
				}
			}
		}

		/// <summary>
		/// Moves the arrow's X next to the first hand of the given side in the list, according to
		/// the arrow's rotation; Y does not change. Rotations outside 1 to 8, or no such hand,
		/// leave the arrow alone. Example: rotation 1, a hand at X 50 with width 40 and an arrow 20
		/// wide give X 60.
		/// </summary>
		public void SetArrowPosFor_Simultaneous_ExistBothHandArrow(List<Symbol> symbols, Symbol arrow, Symbol.WhichHand RightOrLeft)
		{
			Symbol handSymbol = new Symbol();
			bool findHandFlag = false;
			for(int count = 0 ; count < symbols.Count ; count ++ )
			{
				if (symbols[count].IsHand(RightOrLeft))
				{
					handSymbol = symbols[count].Clone();
					findHandFlag = true;
					break;
				}
			}
			if (findHandFlag)
			{
				switch (arrow.Rotation)
				{
					case 1:
					case 5:
						arrow.X = handSymbol.X + (int)(0.5 * ( handSymbol.Width - arrow.Width ));
						break;
					case 2:
					case 4:
						arrow.X = handSymbol.X + (int)(0.5 * handSymbol.Width - arrow.Width);
						break;
					case 6:
					case 8:
						arrow.X = handSymbol.X + (int)(0.5 * (handSymbol.Width));
						break;
					case 3:
						arrow.X = handSymbol.X - arrow.Width;
						break;
					case 7:
						arrow.X = handSymbol.X + handSymbol.Width;
						break;
				}
			}
		}

		//Y座標は今入ってる最後の手話に便乗してずらしますね。（とか、つぎの手話の１つ目にいれようと思っていたりするって話）
		public void SetPosition_Simultaneous(List<Symbol> leftHads, List<Symbol> rightHands, string next_src, string next_dest)
		{
			// 上段の現在の最後の手話から、
			Rectangle leftRect = GetSymbolsRect(leftHads);
			// Moves the second list against the first. dx puts its left edge on the first box's
			// right edge: a first box at left 10 with width 40 and a second box at left 30 give dx
			// 20 and a new left of 50. Vertically, 1 to L or L to 1 puts its top at the first
			// box's bottom, 1 to R or R to 1 puts its bottom at the first box's top, and any other
			// move aligns the bottoms.
			Rectangle rightRect = GetSymbolsRect(rightHands);

			int dx = 0, dy = 0;

			if ( ((next_src == "" || next_src == "1")  && (next_dest == "L")) || 
				 (next_src == "L"  && (next_dest == "1" || next_dest == "")) )
			{
				dx = leftRect.width - (rightRect.left - leftRect.left);
				dy = leftRect.height - (rightRect.top - leftRect.top);
			}
			else if ( ((next_src == "1" || next_src == "") && (next_dest == "R")) ||
				 (next_src == "R"  && (next_dest == "1" || next_dest == "")) )
			{
				dx = leftRect.width - (rightRect.left - leftRect.left);
				dy = leftRect.top - rightRect.top - rightRect.height;
			}
			else
			{
				dx = leftRect.width - (rightRect.left - leftRect.left);
				dy = leftRect.top + leftRect.height - rightRect.top - rightRect.height;
			}
		
			for( int i = 0; i < rightHands.Count; i++ )
			{
				rightHands[i].X += dx;
				rightHands[i].Y += dy;
			}
		}

		/// <summary>
		/// Box around any symbol list, with the same inclusive-edge arithmetic as GetHandRect. An
		/// empty list leaves left and top at int.MaxValue.
		/// </summary>
		public Rectangle GetSymbolsRect( List<Symbol> symbols )
		{
			int left, right, top, bottom;
			Rectangle retRect;

			left = int.MaxValue;
			top = int.MaxValue;
			right = int.MinValue;
			bottom = int.MinValue;
			for( int i = 0; i < symbols.Count; i++)
			{
				if ( symbols[i].X < left )
				{
					left = symbols[i].X;
				}
				if ( symbols[i].Y < top )
				{
					top = symbols[i].Y;
				}
				if (symbols[i].X + symbols[i].Width - 1 > right)
				{
					right = (symbols[i].X + symbols[i].Width - 1);
				}
				if ( symbols[i].Y + symbols[i].Height - 1 > bottom )
				{
					bottom = symbols[i].Y + symbols[i].Height - 1;
				}
			}
			
			retRect.left = left;
			retRect.top = top;
			retRect.width = right - left + 1;
			retRect.height = bottom - top + 1;
			return retRect;
		}


		#endregion
	}
}
