/*
 * Holds one sign entry of the dictionary and converts it to and from a one-line text form.
 * toString writes the gloss and tag, then the handshape in brackets, the position or
 * source→destination with an optional modifier in parentheses, and Nmm in angle brackets.
 * SplitSignText parses that same layout back into the fields, and uses SplitGlossIntoNameAndTag to
 * separate the tag. copy duplicates another entry into this one, and CompareTo and
 * CompareCreationTimeTo compare entries. The constructor sets the strings to "" because toString
 * tests fields against "" and CompareTo calls CompareTo on Yomi and Comment.
 */
using System;
using System.Drawing.Drawing2D;
using System.Data.SQLite;
using System.Collections.Generic;
using SWGen;

namespace DalveVex {
    public class DbSign {
        // 見出し語とタグの区切り文字
        public const char TagSeparator = '_';

        public int SignID {
            set;
            get;
        }

        public string Gloss {
            set;
            get;
        }

        public string Tag {
            set;
            get;
        }

        public string Yomi {
            set;
            get;
        }

        public bool IsCompound {
            set;
            get;
        }

        public List<int> ConstituentIDs {
            set;
            get;
        }

        /// <summary>
        /// Read by CompareTo only when IsCompound is true; there the constituents are matched by
        /// Gloss, in order.
        /// </summary>
        public List<DbSign> Constituents {
            set;
            get;
        }

        public string StdGloss {
            set;
            get;
        }

        public string Handshape {
            set;
            get;
        }

        public string Position {
            set;
            get;
        }

        public string Src {
            set;
            get;
        }

        public string Dest {
            set;
            get;
        }

        public string Mod {
            set;
            get;
        }

        public string Nmm {
            set;
            get;
        }

        public int Width {
            set;
            get;
        }

        public int Height {
            set;
            get;
        }

        public int InflectionType {
            set;
            get;
        }

        public int ModificationType {
            set;
            get;
        }

        public bool IsForHandshape {
            set;
            get;
        }

        public string Comment {
            set;
            get;
        }

        /// <summary>
        /// Only CompareCreationTimeTo reads this; CompareTo ignores it.
        /// </summary>
        public long CreationTime {
            set;
            get;
        }

        /// <summary>
        /// First key in CompareTo, so entries with different modification times never compare
        /// equal.
        /// </summary>
        public long ModificationTime {
            set;
            get;
        }

        /// <summary>
        /// CompareTo treats a null list and an empty list as different.
        /// </summary>
        public List<string> Meanings {
            set;
            get;
        }

        public bool IsAmbiguous {
            set;
            get;
        }

        public List<int> Candidates {
            set;
            get;
        }

        public string JjsText {
            set;
            get;
        }

        public int Link {
            set;
            get;
        }


        /*=================*/
        public DbSign() {
            // The list properties, JjsText and StdGloss stay null and the numeric properties stay
            // 0.
            SignID = 0;
            Gloss = "";
            Tag = "";
            Yomi = "";
            IsCompound = false;
            Handshape = "";
            Position = "";
            Src = "";
            Dest = "";
            Mod = "";
            Nmm = "";
            Comment = "";
            IsForHandshape = false;
            IsAmbiguous = false;
        }

        /// <summary>
        /// Copies every property of rhs, including SignID and both timestamps. Each list property
        /// gets a new list, so adding to or removing from one entry's list leaves the other entry's
        /// list alone. The new Constituents list still holds the same DbSign objects.
        /// </summary>
        public void copy(DbSign rhs) {
            Gloss = rhs.Gloss;
            Tag = rhs.Tag;
            Yomi = rhs.Yomi;
            IsCompound = rhs.IsCompound;
            Handshape = rhs.Handshape;
            Src = rhs.Src;
            Dest = rhs.Dest;
            Mod = rhs.Mod;
            Comment = rhs.Comment;
            Position = rhs.Position;
            Nmm = rhs.Nmm;
            InflectionType = rhs.InflectionType;
            ModificationType = rhs.ModificationType;
            IsForHandshape = rhs.IsForHandshape;
            IsAmbiguous = rhs.IsAmbiguous;
            Width = rhs.Width;
            Height = rhs.Height;
            SignID = rhs.SignID;
            CreationTime = rhs.CreationTime;
            ModificationTime = rhs.ModificationTime;
            JjsText = rhs.JjsText;
            Link = rhs.Link;
            StdGloss = rhs.StdGloss;

            if (rhs.Meanings == null) {
                Meanings = null;
            } else {
                Meanings = new List<string>();
                Meanings.AddRange(rhs.Meanings);
            }

            if (rhs.Candidates == null) {
                Candidates = null;
            } else {
                Candidates = new List<int>();
                Candidates.AddRange(rhs.Candidates);
            }
            ConstituentIDs = (rhs.ConstituentIDs == null) ? null : new List<int>(rhs.ConstituentIDs);
            Constituents = (rhs.Constituents == null) ? null : new List<DbSign>(rhs.Constituents);
        }

        /// DbSignどうしを比較し、一致していれば0を返す。
        public int CompareTo(DbSign other) {
            // Only modification time, Yomi and Comment give an ordering sign. A difference in the
            // compound flag, the constituent glosses or the meanings returns 1 whichever side
            // differs, so those keys act as a match test. Gloss, Tag, Handshape and the other
            // display fields are never compared.
            int result;
            result = ModificationTime.CompareTo(other.ModificationTime);
            if (result != 0) return result;
            result = Yomi.CompareTo(other.Yomi);
            if (result != 0) return result;
            result = Comment.CompareTo(other.Comment);
            if (result != 0) return result;
            if (IsCompound != other.IsCompound) {
                result = 1;
            } else if (IsCompound) {
                // Different counts return the difference, e.g. 3 constituents against 2 gives 1.
                result = Constituents.Count - other.Constituents.Count;
                if (result == 0) {
                    for (int i = 0; i < Constituents.Count; i++) {
                        if (Constituents[i].Gloss != other.Constituents[i].Gloss) {
                            result = 1;
                            break;
                        }
                    }
                }
            }
            if (result != 0)
                return result;

            if (Meanings != null && other.Meanings != null) {
                result = Meanings.Count - other.Meanings.Count;
                if (result == 0)
                    for (int i = 0; i < Meanings.Count; i++) {
                        if (Meanings[i] != other.Meanings[i]) {
                            result = 1;
                            break;
                        }
                    }
            } else if (Meanings == null && other.Meanings == null) {
                result = 0;
            } else {
                result = 1;
            }

            return result;
        }

        /// 作成時刻を比較する。
        public int CompareCreationTimeTo(DbSign other) {
            return CreationTime.CompareTo(other.CreationTime);

        }

        /// タグ付きの文字列を返す。
        public string toString(TagStyle tagStyle) {
            string result = Gloss;
            if (!string.IsNullOrEmpty(Tag) && tagStyle != TagStyle.None) {
                if (tagStyle == TagStyle.Default) {
                    // U+2460 to U+2468 are the circled digits ① to ⑨, which are appended directly:
                    // Gloss "行く" with Tag "②" gives "行く②", while Tag "a" gives "行く_a".
                    if (Tag.Length == 1 && Tag[0] >= 0x2460 && Tag[0] <= 0x2468) {
                        result += Tag;
                    } else {
                        result = result + TagSeparator + Tag;
                    }
                } else if (tagStyle == TagStyle.Underline) {
                    result = result + TagSeparator + Tag;
                } else if (tagStyle == TagStyle.Atmark) {
                    result = result + "@" + Tag;
                }
            }
            if (Handshape != "") {
                result = result + "[" + Handshape + "]";
            }
            // When Src or Dest is set, only "Src→Dest" is written and Position is dropped, e.g.
            // Src "A", Dest "B", Mod "m" gives "(A→B;m)".
            if (Position != "" || Src != "" || Dest != "" || Mod != "") {
                result = result + "(";
                if (Src != "" || Dest != "") {
                    result = result + Src + "→" + Dest;
                } else if (Position != "") {
                    result += Position;
                }
                if (Mod != "") {
                    result = result + ";" + Mod;
                }
                result = result + ")";
            }
            if (Nmm != "") {
                result = result + "<" + Nmm + ">";
            }
            return result;
        }

        /// サインの文字列を各項目に分割する。
        public void SplitSignText(string signText) {
            // '-' is accepted as an alternative to '→' between source and destination.
            char[] delimiters = { '[', ']', '(', ';', ')', '<', '>', '→', '-' };

            // Split leaves an empty item wherever two delimiters meet, as in "](" or ")<", so
            // index skips one item in those cases below.
            string[] items = signText.Split(delimiters);
            // Trace: "行く_2[B](A→C;m)<n>" splits into "行く_2","B","","A","C","m","","n","", giving
            // Tag "2", Handshape "B", Src "A", Dest "C", Mod "m" and Nmm "n".
            int index = 0;
            Gloss = items[index++];
            string gloss, tag;
            SplitGlossIntoNameAndTag(Gloss, out gloss, out tag);
            Gloss = gloss;
            Tag = tag;

            // Fields whose marker is absent in signText keep whatever value they already had.
            if (signText.Contains("[")) {
                Handshape = items[index++];
            }
            if (signText.Contains("(")) {
                // Skips the empty item between "]" and "(".
                if (signText.Contains("]"))
                    index++;
                if (signText.Contains("→") || signText.Contains("-")) {
                    Src = items[index++];
                    Dest = items[index++];
                } else {
                    Position = items[index++];
                }
                if (signText.Contains(";")) {
                    Mod = items[index++];
                }
            }
            if (signText.Contains("<")) {
                // Skips the empty item left between "]" or ")" and "<".
                if (signText.Contains("]") || signText.Contains(")"))
                    index++;
                Nmm = items[index++];
            }
        }

        public static void SplitGlossIntoNameAndTag(string gloss, out string name, out string tag) {
            name = gloss;
            tag = "";

            if (gloss == null || gloss.Length == 0)
                return;

            // A trailing circled digit is checked before the underscore, so "行く②" becomes name
            // "行く" and tag "②".
            if ("①②③④⑤⑥⑦⑧⑨".Contains(gloss.Substring(gloss.Length - 1))) {
                name = gloss.Substring(0, gloss.Length - 1);
                tag = gloss.Substring(gloss.Length - 1);
                return;
            }

            int i = gloss.IndexOf('_');
            // Splits at the first underscore only when it sits at index 2 or later and is not the
            // last character, so "a_b" and "行く_" stay whole while "行く_2" gives "行く" and "2".
            if (i > 1 && i < gloss.Length - 1) {
                name = gloss.Substring(0, i);
                tag = gloss.Substring(i + 1);
            }
        }
    }
}
