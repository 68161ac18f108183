/*
 * Holds one symbol's six-part code (category, group, symbol number, variation, fill, rotation)
 * along with its position and size, and parses and formats that code as a hyphen-separated string.
 * Width and Height come from Database.GetSymbolSize, looked up by SSSstr, so each method that
 * changes code fields or rotation reloads the size afterwards. Rotations 1–8 and 9–16 form two
 * rings of eight. The rotate methods step within the current ring, and IsHand treats rotations up
 * to 8 as right hand and 9 and above as left.
 */
using System;

namespace DalveVex.SWGen
{
    class Symbol
    {
        /// <summary>
        /// Split is called with a count of 6, so extra hyphens stay in the sixth piece and make
        /// int.Parse throw; fewer than six pieces make the array index throw.
        /// </summary>
        static public char[] sssSep = { '-' };

        public enum CategoryName
        {
            CATEGORY_HAND = 0x1,
            CATEGORY_MOVEMENT = 0x2,
            CATEGORY_FACE_HEAD = 0x4
        };

        /// <summary>
        /// HAND_BOTH equals HAND_RIGHT | HAND_LEFT, and IsHand tests these values bit by bit.
        /// </summary>
        public enum WhichHand
        {
            HAND_NONE = 0,
            HAND_RIGHT = 1,
            HAND_LEFT = 2,
            HAND_BOTH = 3
        };

        public string Gloss;
        public int Category;
        public int Group;
        public int Symbnum;
        public int Variation;
        public int Fill;
        public int Rotation;
        /// <summary>
        /// Only the parsing methods set this; rotating the symbol leaves it unchanged.
        /// </summary>
        public int OriginalRotation;
        public int Width;
        public int Height;
        public int X;
        public int Y;
        public bool CenteredSymbol;
        public bool ChangeableHand;
        public bool TurnableArrow;
        public int Hand;

        public Symbol Complement;

        public Symbol()
        {
            this.Complement = null;
        }
        /// <summary>
        /// Width and Height are not set here, so call SetSize after construction. For example,
        /// "01-02-003-01-02-09" gives Category 1, Group 2, Symbnum 3, Variation 1, Fill 2 and
        /// Rotation 9.
        /// </summary>
        public Symbol(string gloss, string SSS)
        {
            this.Gloss = gloss;
            string[] p = SSS.Split(sssSep, 6);
            this.Category = int.Parse(p[0]);
            this.Group = int.Parse(p[1]);
            this.Symbnum = int.Parse(p[2]);
            this.Variation = int.Parse(p[3]);
            this.Fill = int.Parse(p[4]);
            this.Rotation = int.Parse(p[5]);
            this.OriginalRotation = this.Rotation;
            this.Complement = null;
        }

        /// <summary>
        /// Each single-field setter below parses the whole string, so a malformed later piece still
        /// throws.
        /// </summary>
        public void SetCategoryFromSSS(string SSS)
        {
            string[] p = SSS.Split(sssSep, 6);
            this.Category = int.Parse(p[0]);
        }

        public void SetGroupFromSSS(string SSS)
        {
            string[] p = SSS.Split(sssSep, 6);
            this.Group = int.Parse(p[1]);
        }

        public void SetSymbnumFromSSS(string SSS)
        {
            string[] p = SSS.Split(sssSep, 6);
            this.Symbnum = int.Parse(p[2]);
        }

        public void SetSSSParams(string SSS)
        {
            string[] p = SSS.Split(sssSep, 6);
            this.Category = int.Parse(p[0]);
            this.Group = int.Parse(p[1]);
            this.Symbnum = int.Parse(p[2]);
            this.Variation = int.Parse(p[3]);
            this.Fill = int.Parse(p[4]);
            this.Rotation = int.Parse(p[5]);
            this.OriginalRotation = this.Rotation;
        }

        /// <summary>
        /// The size lookup key includes the rotation, so the size has to be reloaded.
        /// </summary>
        public void SetRotation(int rotation)
        {
            this.Rotation = rotation;
            this.UpdateSize();
        }

        /// <summary>
        /// Copies group, symbol number and variation but keeps this symbol's category, fill and
        /// rotation; ReplaceHand below also copies fill and rotation. A null argument changes
        /// nothing.
        /// </summary>
        public void SetGSV(Symbol sym)
        {
            if (sym != null)
            {
                this.Group = sym.Group;
                this.Symbnum = sym.Symbnum;
                this.Variation = sym.Variation;

                this.SetSize();
            }
        }

        public void ReplaceHand(Symbol sym)
        {
            if (sym != null)
            {
                this.Group = sym.Group;
                this.Symbnum = sym.Symbnum;
                this.Variation = sym.Variation;
                this.Fill = sym.Fill;
                this.Rotation = sym.Rotation;
                this.SetSize();
            }
        }

        public void SetSize()
        {
            SymbolSize size = Database.GetSymbolSize(this.SSSstr);
            this.Width = size.width;
            this.Height = size.height;
        }

        /// <summary>
        /// Ignores fill, rotation and position; a null argument throws NullReferenceException.
        /// </summary>
        public bool BasicallyEqual(Symbol sym)
        {
            bool equal = false;

            if (this.Category == sym.Category &&
                this.Group == sym.Group &&
                this.Symbnum == sym.Symbnum &&
                this.Variation == sym.Variation)
            {
                equal = true;
            }

            return equal;
        }

        public void Move(int dx, int dy)
        {
            this.X += dx;
            this.Y += dy;
        }

        public void MoveTo(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }

        public void UpdateSize()
        {
            SymbolSize size = Database.GetSymbolSize(this.SSSstr);
            this.Width = size.width;
            this.Height = size.height;
        }

        public string SSSstr
        {
            get
            {
                // Field widths of 2, 2, 3, 2, 2 and 2 digits match the format the constructor
                // parses, so the fields from the constructor example format back to
                // "01-02-003-01-02-09".
                return string.Format("{0:D2}-{1:D2}-{2:D3}-{3:D2}-{4:D2}-{5:D2}",
                    this.Category, this.Group, this.Symbnum, this.Variation, this.Fill, this.Rotation);
            }
        }

        public bool IsFaceOrHead()
        {
            return (this.Category == (int)CategoryName.CATEGORY_FACE_HEAD);
        }

        public bool IsHand(WhichHand rightOrLeft)
        {
            bool ish = false;

            if (this.Category == (int)CategoryName.CATEGORY_HAND)
            {
                // Rotation 0 or below also counts as right hand. With HAND_BOTH, rotation 12 takes
                // the second branch and returns true.
                if ((this.Rotation <= 8) && ((rightOrLeft & WhichHand.HAND_RIGHT) != 0))
                {
                    ish = true;
                }
                else if ((this.Rotation >= 9) && ((rightOrLeft & WhichHand.HAND_LEFT) != 0))
                {
                    ish = true;
                }
            }

            return ish;
        }

        public void DispData()
        {
        }

        public void RotateCW()
        {
            int rotation = this.Rotation;

            // Rotations outside 1–16 are left unchanged and the size is not reloaded. In the first
            // ring the value steps down (3 → 2, 1 → 8); in the second it steps up (9 → 10, 16 →
            // 9).
            if (1 <= rotation && rotation <= 16)
            {
                if (rotation < 9)
                {
                    rotation = ((rotation + 6) % 8) + 1;
                }
                else
                {
                    rotation = ((rotation + 8) % 8) + 9;
                }

                this.SetRotation(rotation);
            }
        }

        public void RotateCCW()
        {
            int rotation = this.Rotation;

            if (1 <= rotation && rotation <= 16)
            {
                if (rotation < 9)
                {
                    // Opposite of RotateCW: in the first ring 3 → 4 and 8 → 1; in the second 9 →
                    // 16 and 12 → 11.
                    rotation = ((rotation + 8) % 8) + 1;
                }
                else
                {
                    rotation = ((rotation + 6) % 8) + 9;
                }

                this.SetRotation(rotation);
            }
        }

        public void RotateCCW(int n)
        {
            int rotation;

            // There is no 1–16 check here, so any value up to 8 takes the first formula. Adding 16
            // keeps the dividend non-negative when n is a small negative number; for example r=1,
            // n=-1 gives (15 % 8) + 1 = 8. With n=1 the results match the one-step RotateCCW.
            if (this.Rotation <= 8)
            {
                rotation = ((this.Rotation + n - 1 + 16) % 8) + 1;
            }
            else
            {
                rotation = ((this.Rotation - n - 1 + 16) % 8) + 9;
            }

            this.SetRotation(rotation);
        }

        public Symbol Clone()
        {
            // MemberwiseClone is shallow, so the clone shares the same Complement reference.
            return (Symbol)this.MemberwiseClone();
        }

        public void SetVariation(int variation)
        {
            int oldvar = this.Variation;
            Database.GetSymbolSize(this.SSSstr);
            // If the new variation's lookup returns a 0×0 size, the previous variation is restored
            // before the size is reloaded.
            this.Variation = variation;
            SymbolSize size = Database.GetSymbolSize(this.SSSstr);
            if ((size.width == 0) && (size.height == 0))
            {
                this.Variation = oldvar;
            }

            this.UpdateSize();
        }

        public bool IsArrow()
        {
            // True only for the movement category when the group is neither 1 nor 2.
            if (this.Category == (int)CategoryName.CATEGORY_MOVEMENT && this.Group != 1 && this.Group != 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
