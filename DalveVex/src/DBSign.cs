/*
 * Holds one sign record, converts it to and from a compact sign text, decides whether two records
 * differ, and renders the sign as an image. ToString(TagStyle) writes the layout gloss+tag,
 * [handshape], (src→dest or position;mod) and <nmm>. SplitSignText reads that layout back, using
 * SplitGlossIntoNameAndTag to separate the tag from the gloss. CreateSignImage loads the sign's
 * symbols by id and crops them to their bounding box. Compound records are passed to
 * CreateCompoundImage instead, which stacks each constituent vertically on one canvas.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DalveVex
{
	/// <summary>
	/// DBSign クラスは、jjsサーバーの DB の JSL 表のレコードに直接対応しています。
	/// </summary>
	public class DBSign
	{
		/// <summary>
		/// このクラスに、すべてのメンバを対応づけて代入コピーを行う Copy メソッドを定義するときは、
		/// 新規にメンバー変数を追加したら、必ず Copy に対応するメンバ変数も追加しておくこと。
		/// </summary>

		//======================================================================
		// public static メンバー

		public const char TagSeparator = '_';

		//======================================================================
		// public メンバー

		public int SignId { get; set; }
		public string Gloss { get; set; }
		public string Tag { get; set; }
		public string Yomi { get; set; }
		public bool IsCompound { get; set; }
		/// <summary>
		/// ConstituentIDs and Constituents are separate lists. CompareTo reads Constituents, while
		/// CreateCompoundImage builds its drawing from ConstituentIDs.
		/// </summary>
		public List<int> ConstituentIDs { get; set; }
		public List<DBSign> Constituents { get; set; }
		/// <summary>
		/// When StdGloss is non-empty, CreateSignImage looks up the sign by the id that
		/// Db.GetSpellingID returns for it, not by SignId.
		/// </summary>
		public string StdGloss { get; set; }
		public string Handshape { get; set; }
		public string Position { get; set; }
		public string Src { get; set; }
		public string Dest { get; set; }
		public string Mod { get; set; }
		public string Nmm { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public int InflectionType { get; set; }
		public int ModificationType { get; set; }
		public bool IsForHandshape { get; set; }
		public string Comment { get; set; }
		public long CreationTime { get; set; }
		public long ModificationTime { get; set; }
		//----------------------------------------------------------------------
		public List<string> Meanings { get; set; }
		/// <summary>
		/// Copy copies IsAmbiguous, Candidates, JjsText and Link, but CompareTo never reads them.
		/// </summary>
		public bool IsAmbiguous { get; set; }
		public List<int> Candidates { get; set; }
		public string JjsText { get; set; }
		public int Link { get; set; }

		//======================================================================

		public DBSign()
		{
			// Yomi and Comment start as empty strings because CompareTo calls CompareTo on them.
			// The list properties, StdGloss and JjsText are left null, so two compound records
			// need Constituents set before they are compared.
			SignId = 0;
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

		//////////////////////////////////////////////////////////////////////

		public void Copy(DBSign rhs)
		{
			// Strings are assigned by reference, which is enough because strings are immutable.
			// Every list is rebuilt so that it is not shared with rhs.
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
			SignId = rhs.SignId;
			CreationTime = rhs.CreationTime;
			ModificationTime = rhs.ModificationTime;
			JjsText = rhs.JjsText;
			Link = rhs.Link;
			StdGloss = rhs.StdGloss;
			// A null list stays null. Otherwise a new list holding the same items is made, so
			// adding to or removing from this list leaves rhs's list unchanged.
			if (rhs.Meanings == null)
				Meanings = null;
			else
			{	Meanings = new List<string>();
				Meanings.AddRange(rhs.Meanings);
			}
			if (rhs.Candidates == null)
				Candidates = null;
			else
			{	Candidates = new List<int>();
				Candidates.AddRange(rhs.Candidates);
			}
			ConstituentIDs = (rhs.ConstituentIDs == null) ? null : new List<int>(rhs.ConstituentIDs);
			// The new list holds the same DBSign objects as rhs, so a change to a constituent's
			// fields is seen through both records.
			Constituents = (rhs.Constituents == null) ? null : new List<DBSign>(rhs.Constituents);
		}

		//////////////////////////////////////////////////////////////////////

		public int CompareTo(DBSign other)
		{	int d = ModificationTime.CompareTo(other.ModificationTime);
			// ModificationTime orders first, then Yomi and Comment with culture-aware string
			// comparison. After those keys, a difference in compound status, constituent glosses
			// or meanings returns 1 whichever record is passed, so that part only detects change.
			// Gloss, Tag and the notation fields are never examined. Example: two compounds with 3
			// and 2 constituents return 3 - 2 = 1.
			if (d != 0) return d;
			if ((d = Yomi.CompareTo(other.Yomi)) != 0) return d;
			if ((d = Comment.CompareTo(other.Comment)) != 0) return d;
			if (IsCompound != other.IsCompound)
			{	d = 1;
			}
			else if (IsCompound == true)
			{	d = Constituents.Count - other.Constituents.Count;
				if (d == 0)
				{	for (int i = 0; i < Constituents.Count; i++)
					{	if (Constituents[i].Gloss != other.Constituents[i].Gloss)
						{	d = 1;
							break;
						}
					}
				}
			}
			if (d != 0) return d;
			// Meanings are equal when both lists are null, or when they have the same count and
			// the same items in order. When only one is null, 1 is returned.
			if (Meanings != null && other.Meanings != null)
			{	d = Meanings.Count - other.Meanings.Count;
				if (d == 0)
				{	for (int i = 0; i < Meanings.Count; i++)
					{	if (Meanings[i] != other.Meanings[i])
						{	d = 1;
							break;
						}
					}
				}
			}
			else if (Meanings == null && other.Meanings == null)
			{	d = 0;
			}
			else
			{	d = 1;
			}

			return d;
		}

		//////////////////////////////////////////////////////////////////////

		public int CompareCreationTimeTo(DBSign other)
		{
			// Orders by creation time alone, so it can serve as a separate sort key from
			// CompareTo.
			return CreationTime.CompareTo(other.CreationTime);
		}

		//////////////////////////////////////////////////////////////////////

		public string ToString(TagStyle tagStyle)
		{
			// Example with TagStyle.Default: Gloss "go", Tag "2", Handshape "B", Src "1", Dest
			// "3", Mod "fast", Nmm "nod" gives "go_2[B](1→3;fast)<nod>". A single circled-digit
			// tag from ① to ⑨ is joined with no separator, as in "go①".
			string txt = Gloss;
			if ((!string.IsNullOrEmpty(Tag)) && tagStyle != TagStyle.None)
			{
				if (tagStyle == TagStyle.Default)
				{
					if (Tag.Length == 1 && Tag[0] >= '①' && Tag[0] <= '⑨')
						txt += Tag;
					else
						txt += "_" + Tag;
				}
				else if (tagStyle == TagStyle.Underline)
				{
					txt += "_" + Tag;
				}
				else if (tagStyle == TagStyle.Atmark)
				{
					txt += "@" + Tag;
				}
			}

			if ((!string.IsNullOrEmpty(Handshape)))
				txt += "[" + Handshape + "]";

			// The parentheses appear if any of Position, Src, Dest or Mod is set. Src/Dest take
			// precedence, so Position is dropped when either is set, and Mod alone gives
			// "(;fast)".
			if ((!string.IsNullOrEmpty(Position)) || !string.IsNullOrEmpty(Src) || !string.IsNullOrEmpty(Dest) || !string.IsNullOrEmpty(Mod))
			{
				txt += "(";
				if (!string.IsNullOrEmpty(Src) || !string.IsNullOrEmpty(Dest))
					txt += Src + "→" + Dest;
				else if (!string.IsNullOrEmpty(Position))
					txt += Position;

				if (!string.IsNullOrEmpty(Mod))
					txt += ";" + Mod;

				txt += ")";
			}

			if (!string.IsNullOrEmpty(Nmm))
				txt += "<" + Nmm + ">";

			return txt;
		}

		//////////////////////////////////////////////////////////////////////

		public void SplitSignText(string signText)
		{
			// Only the fields found in the text are assigned. Any field whose part is absent keeps
			// its earlier value.
			if (string.IsNullOrEmpty(signText)) return;

			// テキストの分割
			char[] seps = { '[', ']', '(', ';', ')', '<', '>', '→', '-'};
			// '_' is not a separator, so the tag stays in the first word. Adjacent delimiters
			// leave empty words: "go_2[B](1→3;fast)<nod>" splits into go_2, B, "", 1, 3, fast, "",
			// nod, "".
			string[] words = signText.Split(seps);
			int widx = 0;

			// グロスとタグ
			Gloss = words[widx++];
			SplitGlossIntoNameAndTag(Gloss, out string name, out string tag);
			Gloss = name;
			Tag = tag;

			// 手型
			if (signText.Contains("[")) Handshape = words[widx++];

			// 位置、動作
			if (signText.Contains("("))
			{
				// Skips the empty word between "]" and "(". In the example, widx moves from 2 to
				// 3, so Src reads "1".
				if (signText.Contains("]")) widx++;

				if (signText.Contains("→") || signText.Contains("-"))	// TextToClip, ClipToText, base_sign2ts で  "→"を "-"に変換しているので
				{
					Src = words[widx++];
					Dest = words[widx++];
				}
				else
					Position = words[widx++];

				if (signText.Contains(";"))
					Mod = words[widx++];
			}

			// 非手指表示
			if (signText.Contains("<"))
			{
				// Skips the empty word left between "]" or ")" and "<". In the example this moves
				// widx from 6 to 7, so Nmm reads "nod".
				if (signText.Contains("]") || signText.Contains(")"))
					widx++;
				Nmm = words[widx++];
			}

		}

		//////////////////////////////////////////////////////////////////////

		public static void SplitGlossIntoNameAndTag(string gloss, out string name, out string tag)
		{
			// A trailing circled digit is split off first: "go①" becomes "go" and "①". Otherwise
			// the first underscore splits only when at least two characters come before it and at
			// least one after it. So "go_2" becomes "go" and "2", while "a_b" and "go_" stay
			// whole.
			name = gloss;
			tag = "";
			if (string.IsNullOrEmpty(gloss)) return;

			if ("①②③④⑤⑥⑦⑧⑨".Contains(gloss.Substring(gloss.Length - 1)))
			{
				name = gloss.Substring(0, gloss.Length - 1);
				tag = gloss.Substring(gloss.Length - 1);
				return;
			}

			int pos = gloss.IndexOf('_');
			if (pos > 1 && pos < (gloss.Length - 1))
			{
				name = gloss.Substring(0, pos);
				tag = gloss.Substring(pos + 1);
			}
		}

		//////////////////////////////////////////////////////////////////////

		public Image CreateSignImage()
		{
			// Returns null when the sign cannot be loaded. The caller owns the returned image.
			if (IsCompound) return CreateCompoundImage();

			int sid = SignId;
			if (!string.IsNullOrEmpty(StdGloss)) sid = Db.GetSpellingID(StdGloss);
			int left = 1000;
			int right = -1000;
			int top = 1000;
			int bottom = -1000;

			Image bmp = null;
			Image imgSign = null;

			Sign sign = new Sign();

			if (sign.LoadSignFromDB(sid))
			{
				// The symbols are first placed in a box-sized bitmap, then the union of their
				// rectangles is copied out. Example: symbols at (20,30) sized 40×50 and at (70,40)
				// sized 30×30 give left 20, right 100, top 30, bottom 80, so the result is an
				// 80×50 crop.
				sign.Align(ViewLineManager.SignBoxWidth, ViewLineManager.SignBoxHeight);
				bmp = new Bitmap(ViewLineManager.SignBoxWidth, ViewLineManager.SignBoxHeight);
				Graphics g = Graphics.FromImage(bmp);
				g.FillRectangle(Brushes.White, 0, 0, bmp.Width, bmp.Height);
				g.DrawRectangle(Pens.LightGray, 0, 0, bmp.Width - 2, bmp.Height - 2);

				foreach (ISWA iswa in sign.Symbols)
				{
					g.DrawImage(iswa.Img, iswa.Left, iswa.Top);

					if (iswa.Left < left) left = iswa.Left;
					if ((iswa.Left + iswa.Width) > right) right = iswa.Left + iswa.Width;
					if (iswa.Top < top) top = iswa.Top;
					if ((iswa.Top + iswa.Height) > bottom) bottom = iswa.Top + iswa.Height;

					// Each symbol's image is disposed right after it is drawn, so sign.Symbols
					// cannot be drawn again.
					iswa.Img.Dispose();
				}

				int width = right - left;
				int height = bottom - top;
				Rectangle r1 = new Rectangle(left, top, width , height);
				Rectangle r2 = new Rectangle(0, 0, width, height);

				imgSign = new Bitmap(width, height);
				using (Graphics g2 = Graphics.FromImage(imgSign))
					g2.DrawImage(bmp, r2, r1, GraphicsUnit.Pixel);

				g.Dispose();
				bmp.Dispose();
			}
			return imgSign;
		}

		//////////////////////////////////////////////////////////////////////

		public Image CreateCompoundImage()
		{
			// The canvas is at least the sign box size and grows to fit the compound's
			// SizeInVMode. The stack is centred vertically only when it is shorter than the box.
			Compound cmp = new Compound(ConstituentIDs);
			int w = cmp.SizeInVMode.Width;
			if (w < ViewLineManager.SignBoxWidth) w = ViewLineManager.SignBoxWidth;
			int h = cmp.SizeInVMode.Height;
			if (h < ViewLineManager.SignBoxHeight) h = ViewLineManager.SignBoxHeight;

			Image bmp = new Bitmap(w, h);
			Graphics g = Graphics.FromImage(bmp);
			g.FillRectangle (Brushes.Yellow, 0, 0, bmp.Width, bmp.Height);
			g.DrawRectangle(Pens.Red, 0, 0, bmp.Width - 2, bmp.Height - 2);

			int top = 0;
			if (cmp.SizeInVMode.Height < ViewLineManager.SignBoxHeight)
				top = (h - cmp.SizeInVMode.Height) / 2;
			int left;
			bool isFirst = true;
			foreach (Sign sign in cmp.Constituents)
			{
				// Each constituent is centred horizontally. Its symbols are positioned by
				// AlignTopLeft before they are drawn.
				left = (w - sign.Width) / 2;
				sign.AlignTopLeft(left, top);
				if (isFirst == false)
					g.DrawLine(Pens.LightGray, 0, top - 8, w - 1, top - 8);
				foreach (ISWA iswa in sign.Symbols)
				{
					g.DrawImage(iswa.Img, iswa.Left, iswa.Top);
					iswa.Img.Dispose();
				}
				top += sign.Height + 16;
				isFirst = false;
			}
			g.Dispose();
			return bmp;
		}
	}
}
