using System;

namespace SWGen {
	/// <summary>
	/// One sign-writing symbol. Its six-part code string is rebuilt from the numeric fields, so any
	/// field change that affects drawing needs a size refresh.
	/// </summary>
	class Symbol {
		public enum CategoryName {CATEGORY_HAND=1,CATEGORY_MOVEMENT=2,CATEGORY_FACE_HEAD=4}

		public enum WhichHand {HAND_NONE=0, HAND_RIGHT=1, HAND_LEFT=2, HAND_BOTH=3}
		public string Gloss;            // Gloss translation

		public int Category;            // 1: classification of hands, 2: movement/ arrows, 3: punctuation on ground plane, 4: Face & head
		public int Group;               // Handshape family, basic shape of arrows
		public int Symbnum;             // One of total 155
		public int Variation;           // Handshape, arrow shape
		public int Fill;                // Direction of palm for hands, line-type used to fill arrow extremities
		public int Rotation;            // Arrow direction, hand contact spot
		public int OriginalRotation;    // Before user changed it.
		public int Width;               // Pixel size at 100% zoom
		public int Height;              // Pixel size at 100% zoom
		public int X;                   // Pixel position of this symbol, relative to the Symbol Group
		public int Y;                   // Pixel position of this symbol, relative to the Symbol Group
		public bool CenteredSymbol;     // Special symbols that are always drawn by their center (face stuff, some movements)
		public bool ChangeableHand;     // Special symbols that have two interdependent hands
		public bool TurnableArrow;      // Special symbols that can be rotated to indicate their category in signs
		public int Hand;                // Which hand is generating this stroke for mouse-generated signs


		public static char[] sssSep = new char[] { '-' };
		public Symbol Complement;       // Changeable hand, turnable arrow



		public Symbol() {
			Complement = null;
		}

		/// <summary>
		/// The code must have at least six '-'-separated parts. Fewer throws
		/// IndexOutOfRangeException, and non-numeric parts throw FormatException. The limit of 6
		/// leaves any extra dashes inside the last part.
		/// </summary>
		public Symbol(string gloss, string SSS) {
			Gloss = gloss;
			string[] sssParams = SSS.Split(sssSep, 6);
			Category = int.Parse(sssParams[0]);
			Group = int.Parse(sssParams[1]);
			Symbnum = int.Parse(sssParams[2]);
			Variation = int.Parse(sssParams[3]);
			Fill = int.Parse(sssParams[4]);
			Rotation = int.Parse(sssParams[5]);
			OriginalRotation = Rotation;
			Complement = null;
		}

		public void setCategoryFromSSS(string SSS) {
			string[] sssParams = SSS.Split(sssSep, 6);
			Category = int.Parse(sssParams[0]);
		}

		public void setGroupFromSSS(string SSS) {
			string[] sssParams = SSS.Split(sssSep, 6);
			Group = int.Parse(sssParams[1]);
		}

		public void setSymbnumFromSSS(string SSS) {
			string[] sssParams = SSS.Split(sssSep, 6);
			Symbnum = int.Parse(sssParams[2]);
		}

		public void setSSSParams(string SSS) {
			string[] sssParams = SSS.Split(sssSep, 6);
			Category = int.Parse(sssParams[0]);
			Group = int.Parse(sssParams[1]);
			Symbnum = int.Parse(sssParams[2]);
			Variation = int.Parse(sssParams[3]);
			Fill = int.Parse(sssParams[4]);
			Rotation = int.Parse(sssParams[5]);
			OriginalRotation = Rotation;
		}

		/// <summary>
		/// Size depends on the full code, rotation included, so it is reloaded after every change.
		/// </summary>
		public void setRotation(int rotation) {
			Rotation = rotation;
			updateSize();
		}
		/// <summary>
		/// Copies only group, symbol number and variation. Category, fill and rotation stay as they
		/// were.
		/// </summary>
		public void setGSV(Symbol sym) {
			if (sym != null) {
				Group = sym.Group;
				Symbnum = sym.Symbnum;
				Variation = sym.Variation;
				setSize();
			}
		}
		public void ReplaceHand(Symbol sym) {
			if (sym != null) {
				Group = sym.Group;
				Symbnum = sym.Symbnum;
				Variation = sym.Variation;
				Fill = sym.Fill;
				Rotation = sym.Rotation;
				setSize();
			}
		}
		public void setSize() {
			SymbolSize sSize = Database.getSymbolSize(getSSSstr());
			Width = sSize.width;
			Height = sSize.height;
		}


		public bool basicallyEqual(Symbol sym) {
			bool theyAre = false;
			if (Category == sym.Category && Group == sym.Group && Symbnum == sym.Symbnum && Variation == sym.Variation)
				theyAre = true;
			return theyAre;
		}

		public void move(int dx, int dy) {
			X += dx;
			Y += dy;
		}
		public void moveTo(int x, int y) {
			X = x;
			Y = y;
		}
		public void updateSize() {
			SymbolSize sSize = Database.getSymbolSize(getSSSstr());
			Width = sSize.width;
			Height = sSize.height;
		}
		public string getSSSstr() {
			// Zero-padded code, for example 1,2,3,4,5,6 gives "01-02-003-04-05-06". This string is
			// the database lookup key.
			return string.Format("{0:D2}-{1:D2}-{2:D3}-{3:D2}-{4:D2}-{5:D2}", Category, Group, Symbnum, Variation, Fill, Rotation);
		}


		public bool isFaceOrHead() {
			return (Category == (int)CategoryName.CATEGORY_FACE_HEAD);
		}


		/// <summary>
		/// Rotations 1..8 count as right hand and 9 and up as left. HAND_BOTH matches either one.
		/// </summary>
		public bool isHand(WhichHand rightOrLeft) {
			bool result = false;
			if (Category == (int)CategoryName.CATEGORY_HAND) {
				if ((Rotation <= 8) && ((rightOrLeft & WhichHand.HAND_RIGHT) != 0))
					result = true;
				else if ((Rotation >= 9) && ((rightOrLeft & WhichHand.HAND_LEFT) != 0))
					result = true;
			}
			return result;
		}
		public void dispData() {
		}

		/// <summary>
		/// Right hand steps down with wrap (2 to 1, 1 to 8). Left hand steps up with wrap (9 to 10,
		/// 16 to 9).
		/// </summary>
		public void rotateCW() {
			int rot = Rotation;

			if (rot >= 1 && rot <= 16) {
				// plus 6 to get back to the original spot
				if (rot < 9)
					rot = ((rot + 6) % 8) + 1;
				else
					rot = ((rot + 8) % 8) + 9;
				setRotation(rot);
			}
		}
		/// <summary>
		/// Mirror of rotateCW. 1 goes to 2 and 8 to 1; 10 goes to 9 and 9 to 16.
		/// </summary>
		public void rotateCCW() {
			int rot = Rotation;

			if (rot >= 1 && rot <= 16) {
				if (rot < 9)
					rot = ((rot + 8) % 8) + 1;
				else
					rot = ((rot + 6) % 8) + 9;
				setRotation(rot);
			}
		}

		/// <summary>
		/// Steps n positions with no range check. For example, Rotation 1 and n 1 gives 2, and
		/// Rotation 9 and n 1 gives 16.
		/// </summary>
		public void rotateCCW(int n) {
			int rot;

			if (Rotation <= 8)
				rot = ((Rotation + n + 15) % 8) + 1;    // must add one to get the range to start at 1 after modulo operator
			else
				rot = ((Rotation - n + 15) % 8) + 9;
			setRotation(rot);
		}

		/// <summary>
		/// Shallow copy, so the clone shares the same Complement object.
		/// </summary>
		public Symbol Clone() {
			return (Symbol)this.MemberwiseClone();
		}

		public void setVariation(int variation) {
			int orig = Variation;
			// A size of 0 by 0 means the database has no symbol with that code, so the variation
			// is reverted.
			Database.getSymbolSize(getSSSstr());    // oldSize
			Variation = variation;

			SymbolSize newSize = Database.getSymbolSize(getSSSstr());

			if (newSize.width == 0 && newSize.height == 0) // no match - keep original
				Variation = orig;

			updateSize();
		}


		/// <summary>
		/// Movement category, with groups 1 and 2 left out.
		/// </summary>
		public bool isArrow() {
			if (Category == (int)CategoryName.CATEGORY_MOVEMENT && Group != 1 && Group != 2)
				return true;
			return false;
		}

	};
}
