/*
 * Represents one sign-writing symbol as six numeric fields, a bitmap that is recoloured in place,
 * and a pixel position. LoadSymbols must run first: it fills the static _pngMap, keyed by the
 * packed SSS number, from a binary archive. Every GetImage call decodes from that map, and it
 * builds a missing rotation from rotation 1 or 2 by rotating or mirroring. The image-loading
 * constructors and Rotate, Flip, NextVariation, NextFill and PrevFill compute field values, fetch
 * a fresh image, reset Width and Height from it, then call SetColor. The static showHandColor
 * switch makes SetColor and ResetHandColor paint hand symbols red or blue by side instead of the
 * requested colour.
 */
namespace DalveVex
{
	#region Using Directives

    using System;
	using System.Drawing;
	using System.Windows.Forms;
    using System.Collections.Generic;
    using System.IO;
    #endregion

	/// <summary>
    /// ISWA(International Symbols for Written Language) Parcels Class
	/// </summary>
    public class ISWA
    {
        #region Variables
		
		/// <summary>
		/// 右手
		/// </summary>
        public const int HAND_RIGHT = 1;
		
		/// <summary>
		/// 左手
		/// </summary>
        public const int HAND_LEFT = 2;

        /// <summary>
        /// 无
        /// </summary>
        public const int HAND_NONE = 0;

        /// <summary>
		/// 手形
		/// </summary>
        public const int CAT_HAND = 1;
		
		/// <summary>
		/// 动作
		/// </summary>
        public const int CAT_MOVEMENT = 2;
		
		/// <summary>
		/// 动态
		/// </summary>
        public const int CAT_DYNAMICS = 3;
        
        /// <summary>
		/// 头－脸－颈
		/// </summary>
        public const int CAT_HEAD_FACE = 4;
		
		/// <summary>
		/// 躯体
		/// </summary>
        public const int CAT_BODY = 5;
		
		/// <summary>
		/// 位置
		/// </summary>
        public const int CAT_LOCATION = 6;
		
		/// <summary>
		/// 标点符号
		/// </summary>
        public const int CAT_PUNC = 7;

        /// <summary>
        /// 左手颜色
        /// </summary>
        public static readonly Color LEFT_HAND_COLOR = Color.Blue;

        /// <summary>
        /// 右手颜色
        /// </summary>
        public static readonly Color RIGHT_HAND_COLOR = Color.Red;

        /// <summary>
        /// 符号图片
        /// </summary>
        public Bitmap Img;

        /// <summary>
        /// 在图片中标记颜色的符号图片
        /// </summary>
        public Bitmap ColorImg;
		
		/// <summary>
		/// 符号左侧坐标在语句层的坐标,单位为像素
		/// </summary>
        public int Left;
		
		/// <summary>
		/// 符号上面坐标在语句层的坐标,单位为像素
		/// </summary>
        public int Top;
		
		/// <summary>
		/// 符号宽度,单位为像素
		/// </summary>
        public int Width;
		
		/// <summary>
		/// 符号高度,单位为像素
		/// </summary>
        public int Height;

        /// <summary>
        /// 词的图片ID，sentence专用
        /// </summary>
        public int Id;

        /// <summary>
        /// 符号颜色
        /// </summary>
        public Color SymbolColor;

        /// <summary>
        /// 手形是否可换与否
        /// </summary>
        public bool ChangeableHand;

        /// <summary>
        /// 符号是否具有可旋转的箭头
        /// </summary>
        public bool TurnableArrow;

        /// <summary>
        /// 符号是否具有可修饰的箭头
        /// </summary>
        public bool ModifiableArrow;

        /// <summary>
        /// ISWA种类
        /// </summary>
        public int Category;

        /// <summary>
        /// ISWA类内组
        /// </summary>
        public int Group;

        /// <summary>
        /// ISWA组内符号
        /// </summary>
        public int Symbol;

        /// <summary>
        /// ISWA符号变化
        /// </summary>
        public int Variation;

        /// <summary>
        /// ISWA符号填充
        /// </summary>
        public int Fill;

        /// <summary>
        /// ISWA符号旋转
        /// </summary>
        public int Rotation;

        /// <summary>
        /// 手形
        /// </summary>
        public int Hand;

        /// <summary>
        /// 词在词矩阵中的位置
        /// </summary>
        public int CellIndex;
        
        /// <summary>
        /// Static switch shared by every instance and read when colouring. Changing it repaints
        /// nothing already built; existing symbols change only when SetColor or ResetHandColor runs
        /// again.
        /// </summary>
        public static bool showHandColor = false;

		/// <summary>
		/// 缺省构造函数
		/// </summary>
		public ISWA()
		{
            // Img stays null with this constructor, so the caller must assign Img, Width and
            // Height before calling any method that recolours or reloads.
            SymbolColor = Color.Black;
            Hand = HAND_NONE;
		}
		
		/// <summary>
		/// 带签名参数的构造函数
		/// </summary>
		/// <param name="cat"></param>
		/// <param name="grp"></param>
		/// <param name="sym"></param>
		/// <param name="var"></param>
		/// <param name="fill"></param>
		/// <param name="rot"></param>
		public ISWA(int cat, int grp, int sym, int var, int fill, int rot)
        {
            SymbolColor = Color.Black;
			
            Category = cat;
			Group = grp;
			Symbol = sym;
			Variation = var;
			Fill = fill;
			Rotation = rot;
            Hand = HAND_NONE;
			
			// The new Bitmap copies the decoded image so that SetColor can write pixels into it.
			// This needs GetImage to find an image for these six fields.
			Img = new Bitmap(GetImage(cat, grp, sym, var, fill, rot));
			Width = Img.Width;
			Height = Img.Height;
            // ColorImg is cloned before any SetColor call, so it keeps the colours as decoded; no
            // method in this class paints it.
            ColorImg = (Bitmap)(Img.Clone());

            if (showHandColor)
            {
                if (Category == CAT_HAND)
                {
                    if (Rotation <= 8)
                    {
                        SetColor(RIGHT_HAND_COLOR);
                    }
                    else
                    {
                        SetColor(LEFT_HAND_COLOR);
                    }
                }
            }

            // This call recolours again after the hand-colour branch and puts SymbolColor back to
            // black; in hand-colour mode SetColor chooses the hand colour itself.
            SetColor(Color.Black);
		}
		
		/// <summary>
		/// 带有SSS信息的构造函数
		/// </summary>
		/// <param name="sss"></param>
		/// <param name="hand"></param>
        public ISWA(uint sss, int hand)
        {
            SymbolColor = Color.Black;
            // Unpacks the six fields from the packed number; the image below is looked up with the
            // same packed value.
            SSS.UInt2Fields(sss, out Category, out Group, out Symbol, out Variation, out Fill, out Rotation);

            Img = new Bitmap(GetImage(sss));
            Width = Img.Width;
            Height = Img.Height;
            ColorImg = (Bitmap)(Img.Clone());

            // Hand is set before SetColor so that, in hand-colour mode, SetColor takes the side
            // from Hand rather than from Rotation.
            Hand = hand;
            SetColor(SymbolColor);
		}

		/// <summary>
		/// 带有SSS字符串信息的构造函数
		/// </summary>
		/// <param name="sssStr"></param>
		/// <param name="hand"></param>
        public ISWA(string sssStr, int hand)
        {
            SymbolColor = Color.Black;

            // Expects six dash-separated integers, e.g. "1-2-3-1-1-9". Fewer parts throw
            // IndexOutOfRangeException, and a non-numeric part makes int.Parse throw.
            string[] items = sssStr.Split('-');
            Category = int.Parse(items[0]);
            Group = int.Parse(items[1]);
            Symbol = int.Parse(items[2]);
            Variation = int.Parse(items[3]);
            Fill = int.Parse(items[4]);
            Rotation = int.Parse(items[5]);

            // A null result means neither the exact key nor a rotation derivable from rotation 1
            // or 2 is in _pngMap.
            Image img = GetImage(Category, Group, Symbol, Variation, Fill, Rotation);
            if (img == null)
            {
                MessageBox.Show("Image (SSS=" + Category.ToString() + "-" + Group.ToString() + "-" + Symbol.ToString() + "-" + Variation.ToString() + "-" + Fill.ToString() + "-" + Rotation.ToString() + ") not found", "SWView", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // After telling the user, the image stored under key 0 is used in place of the
                // missing symbol, so the fields and the picture no longer match.
                img = GetImage(0);
            }

            Img = new Bitmap(img);
            Width = Img.Width;
            Height = Img.Height;
            ColorImg = (Bitmap)(Img.Clone());
            Hand = hand;

            if (showHandColor && Category == CAT_HAND)
            {
                // Hand takes precedence; only HAND_NONE falls back to rotation, where 1–8 counts
                // as right and 9–16 as left.
                if (hand == HAND_RIGHT || (hand == HAND_NONE && Rotation <= 8))
                {
                    SetColor(RIGHT_HAND_COLOR);
                }
                else
                {
                    SetColor(LEFT_HAND_COLOR);
                }
            }

            SetColor(Color.Black);
        }

        /// <summary>
        /// 带有SSS字符串信息的构造函数
        /// </summary>
        /// <param name="sssStr"></param>
        public ISWA(string sssStr)
        {
            // Parses only the six fields in the same dash format; no image is loaded, so Img,
            // ColorImg, Width and Height keep their defaults.
            string[] items = sssStr.Split('-');
            Category = int.Parse(items[0]);
            Group = int.Parse(items[1]);
            Symbol = int.Parse(items[2]);
            Variation = int.Parse(items[3]);
            Fill = int.Parse(items[4]);
            Rotation = int.Parse(items[5]);
        }

		/// <summary>
		/// 拷贝构造函数
		/// </summary>
		/// <param name="iswa"></param>
        public ISWA(ISWA iswa)
		{	
            SymbolColor = Color.Black;
			
            Category = iswa.Category;
			Group = iswa.Group;
			Symbol = iswa.Symbol;
			Variation = iswa.Variation;
			Fill = iswa.Fill;
			Rotation = iswa.Rotation;
			
			Left = iswa.Left;
			Top = iswa.Top;
			Width = iswa.Width;
			Height = iswa.Height;

            Hand = iswa.Hand;
            Id = iswa.Id;
            // Copies the source colour, overriding the black assigned at the start; the cloned Img
            // below already carries that colour, so no SetColor call is needed.
            SymbolColor = iswa.SymbolColor;
            
            // Both bitmaps are cloned so that recolouring the copy cannot change the source
            // symbol's pixels; this throws if the source has no images.
            Img = (Bitmap)(iswa.Img.Clone());
            ColorImg = (Bitmap)(iswa.ColorImg.Clone());

            ChangeableHand = iswa.ChangeableHand;
            TurnableArrow = iswa.TurnableArrow;
            ModifiableArrow = iswa.ModifiableArrow;
		}

        /// <summary>
        /// Decoded-on-demand image store: key is the packed SSS value, value is the raw image bytes
        /// read by LoadSymbols and decoded by GetImage on every lookup.
        /// </summary>
        public static Dictionary<uint, byte[]> _pngMap = new Dictionary<uint, byte[]>();
		
		#endregion
		
		#region Operations
		
		/// <summary>
		/// 加载所有的ISWA图片
		/// </summary>
		/// <param name="imageArc"></param>
		/// <returns></returns>
		public static bool LoadSymbols(string imageArc)
		{
            // Archive layout, all little-endian as BinaryReader reads it: a UInt16 entry count,
            // then per entry a UInt32 SSS key, a UInt16 byte length and that many image bytes.
            bool result = true;

            uint packageLen;
            uint sss;
            UInt16 dataLen;
            byte[] dataBuff;

            FileStream input = null;

            try
            {
                using (input = new FileStream(imageArc, FileMode.Open, FileAccess.Read))
                {
                    BinaryReader reader = new BinaryReader(input);
                    packageLen = reader.ReadUInt16();
                    // The count is read once up front, so at most 65535 entries can be loaded from
                    // one archive.
                    for (int i = 0; i < packageLen; i++)
                    {
                        sss = reader.ReadUInt32();
                        dataLen = reader.ReadUInt16();

                        // ReadBytes returns fewer bytes without throwing if the stream ends early,
                        // so a truncated last entry is stored short rather than rejected.
                        dataBuff = reader.ReadBytes(dataLen);
                        // The indexer overwrites, so a duplicate key keeps the later entry; the
                        // map is never cleared, so calling LoadSymbols again merges archives.
                        ISWA._pngMap[sss] = dataBuff;
                    }
                }
            }
            catch
            {
                // Any failure, including a missing file or reading past the end, only returns
                // false. Entries added before the failure remain in _pngMap.
                result = false;
            }

			return result;
		}

        /// <summary>
        /// 根据符号的各字段取得符号图片
        /// </summary>
        /// <param name="cat"></param>
        /// <param name="grp"></param>
        /// <param name="sym"></param>
        /// <param name="var"></param>
        /// <param name="fill"></param>
        /// <param name="rot"></param>
        /// <returns></returns>
        public static Image GetImage(int cat, int grp, int sym, int var, int fill, int rot)
        {
            // Packs the fields into the same uint key used by _pngMap and delegates to the lookup
            // below.
            return GetImage(SSS.Fields2uint(cat, grp, sym, var, fill, rot));
        }

        /// <summary>
        /// 根据SSS取得符号图片，没有时由基本旋转的图片旋转或翻转得到
        /// </summary>
        /// <param name="sss"></param>
        /// <returns></returns>
        public static Image GetImage(uint sss)
        {
            // Returns null when neither the exact key nor its base rotation is stored; callers
            // treat null as "no such symbol".
            Image img = null;
            ImageConverter converter = new ImageConverter();
            byte[] data;

            if (_pngMap.TryGetValue(sss, out data))
            {
                // A new Image is decoded on each call, so callers own the returned object and may
                // rotate or recolour it freely.
                img = (Image)converter.ConvertFrom(data);
            }
            else
            {
                // Only rotations 3 and above are derived, and only for symbols whose maximum
                // rotation exceeds 1; rotations 1 and 2 must be stored directly.
                int maxRotation = SSS.GetMaxRotation(sss);
                if (SSS.GetRotation(sss) > 2 && maxRotation > 1)
                {
                    uint rotation = SSS.GetRotation(sss);
                    if (maxRotation == 4)
                    {
                        // Four-rotation symbols fold into 1–4. For example 7 gives (7-1)%4+1 = 3,
                        // and the mirrored 9 gives (17-9)%4+1 = 1.
                        if (rotation <= 8)
                        {
                            rotation = (rotation - 1) % 4 + 1;
                        }
                        else
                        {
                            rotation = (17 - rotation) % 4 + 1;
                        }
                    }
                    else if (maxRotation == 8 && rotation > 8)
                    {
                        // Eight-rotation symbols fold the 9–16 half back into 1–8. For example 9
                        // gives (17-9)%8+1 = 1, and 10 gives (17-10)%8+1 = 8.
                        rotation = (17 - rotation) % 8 + 1;
                    }

                    // Odd rotations are built from base rotation 1 and even ones from base 2. For
                    // example rotation 5 loads rotation 1 and turns it 180°.
                    sss = SSS.SubstituteRotation(sss, (rotation - 1) % 2 + 1);
                    if (_pngMap.TryGetValue(sss, out data))
                    {
                        img = (Image)converter.ConvertFrom(data);
                        // Each pair of rotation values is one more quarter turn of the base, per
                        // RotateFlipType's clockwise angles. Values 9–16 add a horizontal mirror;
                        // they are reached only when the fold above left rotation above 8.
                        // Rotations 1 and 2 need no transform.
                        switch (rotation)
                        {
                            case 3:
                            case 4:
                                img.RotateFlip(RotateFlipType.Rotate270FlipNone);
                                break;
                            case 5:
                            case 6:
                                img.RotateFlip(RotateFlipType.Rotate180FlipNone);
                                break;
                            case 7:
                            case 8:
                                img.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                break;
                            case 9:
                            case 10:
                                img.RotateFlip(RotateFlipType.RotateNoneFlipX);
                                break;
                            case 11:
                            case 12:
                                img.RotateFlip(RotateFlipType.Rotate270FlipX);
                                break;
                            case 13:
                            case 14:
                                img.RotateFlip(RotateFlipType.Rotate180FlipX);
                                break;
                            case 15:
                            case 16:
                                img.RotateFlip(RotateFlipType.Rotate90FlipX);
                                break;
                        }
                    }
                }
            }

            return img;
        }
		
		/// <summary>
		/// 重新设置iswa的颜色
		/// </summary>
		/// <param name="color"></param>
        public void SetColor(Color color)
		{
			// SymbolColor records the requested colour even when hand-colour mode paints another,
			// so later reloads reapply the caller's colour.
			SymbolColor = color;

            if (showHandColor)
            {
                if (Category == CAT_HAND)
                {
                    // Side is decided by Hand first; HAND_NONE falls back to rotation, where above
                    // 8 means left. For example Hand NONE with Rotation 12 paints blue.
                    if (Hand == HAND_LEFT || (Hand == HAND_NONE && Rotation > 8))
                    {
                        color = LEFT_HAND_COLOR;
                    }
                    else
                    {
                        color = RIGHT_HAND_COLOR;
                    }
                }
            }

            string format = Img.PixelFormat.ToString();

			// Loops by the Width and Height fields, so these must match Img; every reload path
			// resets them from the new bitmap before calling this.
			for (int x = 0; x < Width; x++)
			{
				for (int y = 0; y < Height; y++)
				{
					Color c = Img.GetPixel(x, y);
					// Fully transparent pixels and pure white pixels are kept, so the background
					// and white fill survive. Every other pixel, including anti-aliased edges,
					// becomes the solid colour. Repeated calls therefore recolour the same pixels.
					if (c.A != 0)
					{
						if (c.R != 255 || c.G != 255 || c.B != 255)
						{
							Img.SetPixel(x, y, color);
						}
					}
				}
			}
		}

        /// <summary>
        /// 重新设置为手形颜色
        /// </summary>
        public void ResetHandColor()
        {
            // Unlike SetColor, this ignores SymbolColor: with hand-colour mode off, hand symbols
            // go back to black whatever colour was set.
            Color color = Color.Black;

            // Non-hand symbols are left untouched by this method.
            if (Category == CAT_HAND)
            {
                if (showHandColor)
                {
                    if (Hand == HAND_LEFT || (Hand == HAND_NONE && Rotation > 8))
                    {
                        color = LEFT_HAND_COLOR;
                    }
                    else
                    {
                        color = RIGHT_HAND_COLOR;
                    }
                }

                for (int x = 0; x < Width; x++)
                {
                    for (int y = 0; y < Height; y++)
                    {
                        Color c = Img.GetPixel(x, y);
                        if (c.A != 0)
                        {
                            if (c.R != 255 || c.G != 255 || c.B != 255)
                            {
                                Img.SetPixel(x, y, color);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 对象字符串化的方法,返回SSS格式
        /// </summary>
        /// <returns>SSS格式</returns>
        public override string ToString()
        {
            if (this == null)
            {
                return "";
            }
            else
            {
                // Produces the textual SSS form of the six fields; the dash-separated form parsed
                // by the string constructors is assumed to match it.
                return SSS.ToString(Category, Group, Symbol, Variation, Fill, Rotation);
            }
        }

        /// <summary>
        /// 旋转当前符号
        /// </summary>
        public void Rotate(int degree)
        {
            // Non-multiples of 45 are rejected with a message, and the symbol is left unchanged.
            if (degree % 45 != 0)
            {
                MessageBox.Show("Rotation must be a multiple of 45");
                return;
            }

            // One step of 45° moves the rotation index by one; negative degrees move it the other
            // way.
            int multiple = degree / 45;
            int newRotation;
                        
            if (Category == CAT_MOVEMENT)
            {
                // The table is indexed from zero, so Group and Symbol must be at least 1 here.
                int maxRotation = SSS.maxRotations[Group - 1][Symbol - 1];
                if (maxRotation == 4)
                {
                    // For example Rotation 1 with degree 45 gives (1+3-1)%4+1 = 4, so positive
                    // degrees step the index downward with wrap-around.
                    newRotation = (Rotation + 3 - multiple) % 4 + 1;
                }
                else
                {
                    if (Rotation <= 8)
                    {
                        // Rotations 1–8 count down for positive degrees. For example Rotation 3
                        // with degree 90 gives (3+7-2)%8+1 = 1. C# % keeps the sign, so the result
                        // stays in 1–8 only while Rotation+7-multiple is not negative.
                        newRotation = (Rotation + 7 - multiple) % 8 + 1;
                    }
                    else
                    {
                        // The mirrored half 9–16 steps the opposite way so the picture still turns
                        // the same direction. For example Rotation 9 with degree 45 gives
                        // (9-1+1)%8+8+1 = 10.
                        newRotation = (Rotation - 1 + multiple) % 8 + 8 + 1;
                    }
                }
            }
            else
            {
                if (Rotation <= 8)
                {
                    newRotation = (Rotation + 7 - multiple) % 8 + 1;
                }
                else
                {
                    newRotation = (Rotation - 1 + multiple) % 8 + 8 + 1;
                }
            }

            // The fresh image is fetched before any field changes; if the target rotation has no
            // image, the symbol keeps its old rotation and picture.
            Image img = ISWA.GetImage(Category, Group, Symbol, Variation, Fill, newRotation);

            if (img != null)
            {
                Rotation = newRotation;
                // A new bitmap from the decoded image is uncoloured, so SetColor must follow to
                // reapply SymbolColor or the hand colour.
                Img = new Bitmap(img);
                ColorImg = (Bitmap)(Img.Clone());
                Width = Img.Width;
                Height = Img.Height;
                SetColor(SymbolColor);
            }
        }

        /// <summary>
        /// 水平或垂直翻转当前符号
        /// </summary>
        /// <param name="vertically">垂直翻转，true代表垂直，false代表水平</param>
        public void Flip(bool vertically)
        {
            int newRotation;

            if (Category == CAT_MOVEMENT)
            {
                int maxRotation = SSS.maxRotations[Group - 1][Symbol - 1];

                if (maxRotation == 4)
                {
                    // Four-rotation movement symbols only swap 2 and 4, and the vertically flag is
                    // ignored. For example Rotation 2 becomes 4, while 1 and 3 stay.
                    switch (Rotation)
                    {
                        case 2:
                            newRotation = 4;
                            break;
                        case 4:
                            newRotation = 2;
                            break;
                        default:
                            newRotation = Rotation; //不改变
                            break;
                    }
                }
                else if (maxRotation == 8)
                {
                    if (vertically)
                    {
                        // Vertical flip within eight rotations. For example Rotation 1 gives
                        // (9+4-1)%8+1 = 5, and Rotation 2 gives 4.
                        newRotation = (9 + 4 - Rotation) % 8 + 1;
                    }
                    else
                    {
                        // Horizontal flip within eight rotations keeps 1 and 5 fixed. For example
                        // Rotation 2 gives (9-2)%8+1 = 8, and Rotation 3 gives 7.
                        newRotation = (9 - Rotation) % 8 + 1;
                    }
                }
                else
                {
                    if (vertically)
                    {
                        if (Rotation < 5 || (Rotation > 8 && Rotation < 13))
                        {
                            // Sixteen-rotation vertical flip crosses into the other half. For
                            // example 1 gives (1+11)%16+1 = 13, 4 gives 16, and 9 gives 5.
                            newRotation = (Rotation + 11) % 16 + 1;
                        }
                        else
                        {
                            // The other quarters shift forward. For example 5 gives (5+3)%16+1 =
                            // 9, and 13 gives 1.
                            newRotation = (Rotation + 3) % 16 + 1;
                        }
                    }
                    else
                    {
                        // Horizontal flip moves eight places around 16. For example 1 gives 9, 9
                        // gives 1, and 16 gives (16+7)%16+1 = 8.
                        newRotation = (Rotation + 7) % 16 + 1;
                    }
                }
            }
            else
            {
                if (vertically)
                {
                    if (Rotation < 5 || (Rotation > 8 && Rotation < 13))
                    {
                        newRotation = (Rotation + 11) % 16 + 1;
                    }
                    else
                    {
                        newRotation = (Rotation + 3) % 16 + 1;
                    }
                }
                else
                {
                    newRotation = (Rotation + 7) % 16 + 1;
                }
            }

            // As in Rotate, nothing changes when the flipped rotation has no image.
            Image img = ISWA.GetImage(Category, Group, Symbol, Variation, Fill, newRotation);

            if (img != null)
            {
                Rotation = newRotation;
                Img = new Bitmap(img);
                ColorImg = (Bitmap)(Img.Clone());
                Width = Img.Width;
                Height = Img.Height;
                // A flip swaps the drawn side, so the stored hand is cleared and hand colouring
                // then follows the new rotation, where above 8 is left.
                Hand = HAND_NONE;
                SetColor(SymbolColor);
            }
        }

        /// <summary>
        /// 修改variation(下一个)
        /// </summary>
        public void NextVariation()
        {
            // Tries the next variation first; the sequence wraps back to 1 when the next one has
            // no image.
            Image img = ISWA.GetImage(Category, Group, Symbol, Variation + 1, Fill, Rotation);

            // At variation 1 with no variation 2 there is nothing to cycle, so the symbol is left
            // as it is.
            if (img == null && Variation == 1)
            {
                return;
            }

            if (img != null)
            {
                Variation++;
                Img = new Bitmap(img);
            }
            else
            {
                // For example with variations 1 and 2 stored, at 2 the lookup for 3 fails and
                // Variation returns to 1. This path needs variation 1 to have an image.
                if (Variation != 1)
                {
                    Variation = 1;
                    Img = new Bitmap(ISWA.GetImage(Category, Group, Symbol, Variation, Fill, Rotation));
                }
            }

            // Reached with Img replaced by the advanced or wrapped image, so size, ColorImg and
            // colour are refreshed to match.
            Width = Img.Width;
            Height = Img.Height;
            ColorImg = (Bitmap)(Img.Clone());
            SetColor(SymbolColor);
        }

        /// <summary>
        /// 修改Fill(下一个)
        /// </summary>
        public void NextFill()
        {
            Image img = ISWA.GetImage(Category, Group, Symbol, Variation, Fill + 1, Rotation);

            if (img != null)
            {
                Fill++;
                Img = new Bitmap(img);
            }
            else
            {
                // If Fill+1 is missing and Fill is already 1, there is nothing to wrap to, and the
                // method returns with no change.
                if (Fill == 1)
                {
                    return;
                }

                // Wraps to fill 1; if even that has no image, the method returns with Fill and Img
                // unchanged.
                img = ISWA.GetImage(Category, Group, Symbol, Variation, 1, Rotation);
                if (img != null)
                {
                    Fill = 1;
                    Img = new Bitmap(img);
                }
                else
                {
                    return;
                }
            }

            Width = Img.Width;
            Height = Img.Height;
            ColorImg = (Bitmap)(Img.Clone());
            SetColor(SymbolColor);
        }

        /// <summary>
        /// 修改Fill(上一个)
        /// </summary>
        public void PrevFill()
        {
            Image img;
            // Going below fill 1 wraps to the highest fill that has an image, searched from 6
            // downward.
            if (Fill <= 1)
            {
                img = null;
                int n;
                // For example with fills 1–4 stored, 6 and 5 fail, 4 is found, and the loop breaks
                // with n = 4.
                for (n = 6; n > 0; n--)
                {
                    img = ISWA.GetImage(Category, Group, Symbol, Variation, n, Rotation);
                    if (img != null)
                    {
                        break;
                    }
                }

                // No fill from 6 to 1 exists, so n ends at 0 and the method returns before Fill
                // could be set to it.
                if (img == null)
                {
                    return;
                }
                Fill = n;
                Img = new Bitmap(img);
            }
            else
            {
                img = ISWA.GetImage(Category, Group, Symbol, Variation, Fill - 1, Rotation);
                if (img != null)
                {
                    Fill--;
                    Img = new Bitmap(img);
                }
                else
                {
                    // When Fill-1 is missing, fall back to fill 1. If that is missing too, Img is
                    // kept, and the steps below only redo its size and colour.
                    if (Fill != 1)
                    {
                        img = ISWA.GetImage(Category, Group, Symbol, Variation, 1, Rotation);
                        if (img != null)
                        {
                            Fill = 1;
                            Img = new Bitmap(img);
                        }
                    }
                }
            }

            // Every path that reaches here leaves Img as the current picture, so these steps keep
            // Width, Height, ColorImg and colour in step with it.
            Width = Img.Width;
            Height = Img.Height;
            ColorImg = (Bitmap)(Img.Clone());
            SetColor(SymbolColor);
        }

        /// <summary>
        /// 向左移动一个像素
        /// </summary>
        public void MoveLeft()
        {
            // Position changes by one pixel in sentence-layer coordinates with no bounds check, so
            // Left and Top can go negative.
            Left--;
        }

        /// <summary>
        /// 向右移动一个像素
        /// </summary>
        public void MoveRight()
        {
            Left++;
        }

        /// <summary>
        /// 向上移动一个像素
        /// </summary>
        public void MoveUp()
        {
            Top--;
        }

        /// <summary>
        /// 向下移动一个像素
        /// </summary>
        public void MoveDown()
        {
            Top++;
        }
        #endregion
    }
}
