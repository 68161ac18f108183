/*
 * Turns parsed sign records into signs made of positioned Symbol objects and runs the layout
 * stages on them. convertSigns copies each parsed Sign into an SWSign, splitting its space text
 * into either a single position or a source/destination pair, and setSymbols then picks a
 * dictionary row by scoring how well it matches and loads that row's spelling through Database.
 * The caller runs each later stage over all signs before the next one starts: replaceHandshape,
 * CalcAndSet_Direction, CalcAndSet_Position, setModifier, setPlural and CalcAndSet_NMS, and then
 * setSimulutaneous with the following sign. Stages hand state to each other through fields:
 * dicParam_ from setSymbols steers CalcAndSet_Position and inferInflectionType, and
 * inferSymbolOrder fills dirArrow_, handBeforeMove_ and handAfterMove_, which the direction,
 * plural and simultaneous code read. Every query in this class runs on the shared Database.Command
 * and first resets its text and parameters.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data;


namespace SWGen
{
    // 分割 Sign クラスの代わりに SWSign ｸﾗｽを使う
    class SWSign
    {
        // SSS ｻｲｽﾞ定義
        private const int CELL_HEIGHT = 150;
        /// <summary>
        /// The layout cell is 150 by 150 units. InitPos centres symbols inside it, and the
        /// getMinPos and getMaxPos helpers start their search at half of it, 75, which caps or
        /// floors what they can return.
        /// </summary>
        private const int CELL_WIDTH = 150;

        // カテゴリ名の定義
        public enum CategoryName
        {
            /// <summary>
            /// These values are compared with Symbol.Category, so they must match the category
            /// numbers that symbols carry. Other categories, such as 8 in setRotationForType3 and
            /// 10 in adjustHeight, are tested with bare numbers instead of names.
            /// </summary>
            CATEGORY_HAND = 1,      // 手形
            CATEGORY_MOVEMENT = 2,  // 動作
            CATEGORY_DYNAMICS = 3,  // ダイナミクス
            CATEGORY_HEAD_FACE = 4, // 頭部・顔部
        };

        // moveDirection からｺﾝﾊﾞｰﾄした移動方向
        enum Direction
        {
            /// <summary>
            /// Values 1 to 8 are the eight arrow rotations, one 45-degree step apart, as
            /// setRotationForType3 shows. getDirection returns them so they can go straight into
            /// setRotation, and several methods fold rotations 9 to 16 back onto 1 to 8.
            /// </summary>
            DIR_FORWARD = 1,   // 前後
            DIR_LEFT_FORWARD,  // 左前
            DIR_LEFT,          // 左右
            DIR_LEFT_BACKWARD, // 左後
            DIR_BACKWARD,      // 上下
            DIR_RIGHT_BACKWARD,// 右後
            DIR_RIGHT,         // 右
            DIR_RIGHT_FORWARD, // 右前
        };

        // 移動ｸﾞﾙｰﾌﾟの定義
        public enum MovementGroup
        {
            /// <summary>
            /// Compared with Symbol.Group for movement symbols. Groups 1 and 2 have no name here,
            /// and findArrow and searchSymbolArrow skip them when they look for arrows.
            /// </summary>
            MGROUP_WALL_PLANE = 3,          // 壁に平行
            MGROUP_DIAGONAL = 4,            // 斜め
            MGROUP_FLOOR_PLANE = 5,         // 床に平行
            MGROUP_CURVE_WALL_PLANE = 6,    // 曲線：壁に平行
            MGROUP_CURVE_HITS_CEILING = 7,  // 曲線：天井を打つ
            MGROUP_CURVE_FLOOR_PLANE = 8    // 曲線：床に平行
        };

        // 変化型
        enum InfType
        {
            /// <summary>
            /// Bit flags that inferInflectionType joins with |. CalcAndSet_Direction switches on
            /// exact combinations, so a combination that has no case leaves the sign unchanged. No
            /// flag uses the value 16.
            /// </summary>
            INF_NONE = 0,			    // なし
            INF_HAND_BEFORE_MOVE = 1,	// 移動前の手
            INF_DIR_ARROW = 2,		    // 方向を表す矢印
            INF_HAND_AFTER_MOVE = 4,	// 移動後の手
            INF_DIR_HAND = 8,		    // 方向を表す手
            INF_LOC_MOVE = 32,		    // 位置移動
            INF_SYNC_BOTH_HANDS = 64	// 両手を同時に移動
        };

        // Dynamics パラメータ
        enum DicParams
        {
            /// <summary>
            /// Bits that record which parameters of the input the chosen dictionary row matched.
            /// setSymbols stores them in dicParam_, and CalcAndSet_Position and inferInflectionType
            /// test them later.
            /// </summary>
            PARAM_NONE = 0,			// パラメータ指定なし
            PARAM_HANDSHAPE = 1,	// 手指
            PARAM_POSITION = 2,		// 主な位置
            PARAM_SOURCE = 4,		// 移動前の位置
            PARAM_DESTINATION = 8,	// 移動後の位置
            PARAM_DIRECTION = 12,	// 移動の方向(source と destination)
            PARAM_MODIFIER = 16,	// 修飾子
            PARAM_NMS = 32			// 非手指動作素(EMS)
        };

        // フィールド
        private int inflectionType_;
        /// <summary>
        /// Horizontal lane of the sign: -1 for left, 0 for none, +1 for right. RorL and dirToLoc
        /// produce these values, and the Lane property exposes them.
        /// </summary>
        private int lane_;
        /// <summary>
        /// Rotation of dirArrow_ captured at the start of CalcAndSet_Direction. getDirection,
        /// filipHorizonalHandFlag and setRotationForType3 compare against this value even after the
        /// arrow itself has been turned.
        /// </summary>
        private int originalRotation_;
        /// <summary>
        /// CalcAndSet_NMS sets this to 1 when the spelling already holds a head or face symbol.
        /// Nothing in this class sets it back to 0.
        /// </summary>
        private int existHead_;
        /// <summary>
        /// Width and height of the sign's box as stored in the dictionary row. InitPos centres the
        /// symbols with them, and CalcAndSet_NMS enlarges them when it adds the head row.
        /// </summary>
        private int boxWidth_;
        private int boxHeight_;
        /// <summary>
        /// Second handshape from the input. When it is present, replaceHandshape gives it to the
        /// right hand and gives handshape_ to the left hand.
        /// </summary>
        private string dHandshape_;
        private List<Symbol> symbols_ = new List<Symbol>();
        private string gloss_ = "";     // 日本語表記
        private string yomi_ = "";      // ヨミ
        private string nmm_ = "";       // 非手指動作
        private string handshape_ = ""; // 手指の形
        private string position_ = "";  // 位置
        private string src_ = "";       // 移動の始点
        private string dest_ = "";      // 移動の終点
        private string modifier_ = "";  // 修飾子
        /// <summary>
        /// Starts as PARAM_NONE, the enum's zero value, and setSymbols changes it only when it has
        /// to score several dictionary rows. With a single row, CalcAndSet_Position therefore
        /// always takes the lane from position_.
        /// </summary>
        private DicParams dicParam_;
        /// <summary>
        /// These three references point into symbols_ and are filled by inferSymbolOrder. A field
        /// stays null when no hand or arrow fits its role, and the direction code tests for that
        /// before using it.
        /// </summary>
        private Symbol handBeforeMove_; // 移動前の手
        private Symbol handAfterMove_;  // 移動後の手
        private Symbol dirArrow_;       // 方向矢印
        private bool isSimultaneous_;            // 同時
        private bool isHalf_of_concurren_;       // 同時のいずれか
        private bool isCompound_;       // 複合語
        /// <summary>
        /// Stays null until setSymbols picks a compound entry. After that it holds one SWSign for
        /// each constituent, each carrying its own spelling.
        /// </summary>
        private List<SWSign> constituents_;  // 構成要素

        public bool IsCompound
        {
            get { return isCompound_; }
            set { isCompound_ = value; }
        }

        /// <summary>
        /// Returns null for a sign that was never resolved to a compound entry.
        /// </summary>
        public List<SWSign> Constituents
        {
            get { return constituents_; }
        }

        /// <summary>
        /// The value is -1, 0 or +1, as set by CalcAndSet_Position or dirToLoc.
        /// </summary>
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

        public List<Symbol> Symbols
        {
            get { return symbols_; }
            set { symbols_ = value; }
        }

        public bool IsSimultaneous
        {
            get { return isSimultaneous_; }
        }

        /// <summary>
        /// Leaves the string fields at their "" initialisers and the Symbol references at null.
        /// convertSigns then fills the fields straight from a parsed record.
        /// </summary>
        public SWSign()
        {

        }

        /// <summary>
        /// Builds a sign from a dictionary row, as setSymbols does for compound constituents.
        /// Position, source, destination and modifier therefore come from the dictionary rather
        /// than from the input text, the simultaneity flags stay false, and symbols_ stays empty
        /// until the caller assigns Symbols.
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

        // char 列ｽｷｰﾑｶｺﾝﾊﾞｰﾄ
        public static void convertSigns(List<Sign> jjsSigns, ref List<SWSign> swSigns)
        {
            SWSign swsign;

            // Creates one SWSign for each parsed Sign, in input order, and appends it to swSigns
            // without clearing the list first.
            foreach (Sign jjs in jjsSigns)
            {
                swsign = new SWSign();
                swsign.gloss_ = jjs.gloss;
                swsign.handshape_ = jjs.handshape;
                swsign.dHandshape_ = jjs.dHandshape;
                // '→' 又は '-' を含む => space
                if ((jjs.space.IndexOf('→') < 0) && (jjs.space.IndexOf('-') < 0))
                {
                    // With no separator, the whole space text becomes the position, and src_ and
                    // dest_ keep their empty initial values. For example, "R" gives position_ "R".
                    swsign.position_ = jjs.space;
                }
                else
                {
                    // 大文字に変換
                    char[] chSep = { '→', '-' };
                    // With count 2, only the first separator splits. Everything after it,
                    // including further separators, stays in the destination.
                    string[] strSrcDest = jjs.space.Split(chSep, 2);

                    // 空白を削除
                    char[] trimParams = { ' ', '　' };
                    // This branch runs only when a separator was found, so Split returns exactly
                    // two parts and index 1 exists. Trimming removes both ASCII and full-width
                    // spaces, so "1 → R" gives "1" and "R", and a trailing separator gives an
                    // empty destination.
                    strSrcDest[0] = strSrcDest[0].Trim(trimParams);
                    strSrcDest[1] = strSrcDest[1].Trim(trimParams);

                    for (int j = 0; j < 2; j++)
                    {
                        // Single lower-case r/l are made upper case so they compare equal to
                        // dictionary entries.
                        if (strSrcDest[j] == "r") strSrcDest[j] = "R";
                        if (strSrcDest[j] == "l") strSrcDest[j] = "L";
                    }
                    // On this path position_ stays empty, so a sign built here carries either a
                    // position or a source/destination pair, never both.
                    swsign.src_ = strSrcDest[0];
                    swsign.dest_ = strSrcDest[1];
                }
                swsign.modifier_ = jjs.mod;
                swsign.nmm_ = jjs.nms;
                // Both flags come straight from the parser. setSimulutaneous reads them to decide
                // whether this sign hands a side over to the next sign.
                swsign.isSimultaneous_ = jjs.isSimultaneous;
                swsign.isHalf_of_concurren_ = jjs.isHalfOfHoncurren;

                swSigns.Add(swsign);
            }
        }

        // SW → JJS
        public string sw2jjs()
        {
            // Rebuilds the text notation from the current fields: the gloss, then
            // [handshape,dHandshape], then (position or src→dest, followed by " ;modifier"), then
            // the marker. For example, gloss G, handshape H, src 1 and dest R give "G[H](1→R)".
            // Because setSymbols and setSimulutaneous may rewrite gloss_, the output can differ
            // from the input text.
            string ret = this.gloss_;

            if (handshape_ != "")
            {
                ret += "[" + handshape_;
                // dHandshape_ is read only inside the handshape branch, so a second handshape
                // without a first one does not appear.
                if (dHandshape_ != "")
                {
                    ret += "," + dHandshape_;
                }
                ret += "]";
            }
            if ((position_ != "") || (src_ != "") || (dest_ != "") || (modifier_ != ""))
            {
                ret += "(";
                if (position_ != "")
                {
                    ret += position_;
                }
                else
                {
                    // A position takes priority over the pair. When only one end of the pair is
                    // set, the arrow is still written; for example, src "1" with an empty dest
                    // gives "1→".
                    if ((src_ != "") || (dest_ != ""))
                    {
                        ret += (src_ + "→" + dest_);
                    }
                }
                if (modifier_ != "")
                {
                    ret += (" ;" + modifier_);
                }
                ret += ")";
            }
            if (nmm_ != "")
            {
                // The marker is wrapped in escaped angle brackets so the result can be placed in
                // XML or HTML text.
                ret += ("&lt;" + nmm_ + "&gt;");
            }
            return ret;
        }

        /// <summary>
        /// Does not read this instance's own data. It scans the given list for the largest
        /// boxHeight_ and returns 0 when the list is empty or every height is 0 or less.
        /// </summary>
        public int getMaxHeight(List<SWSign> vecSWData)
        {
            int res = 0;

            foreach (SWSign sw in vecSWData)
            {
                if (sw.boxHeight_ > res)
                {
                    res = sw.boxHeight_;
                }
            }
            return res;
        }

        // ｼﾝﾎﾞﾙを設定
        public bool setSymbols()
        {
            bool result = true;
            // Looks up every dictionary row whose gloss matches the gloss as written. When exactly
            // one row comes back it is used directly and dicParam_ is left as it was, which for a
            // new sign is PARAM_NONE.
            List<SignTableEntry> entries = Database.getSignsByName(this.gloss_);
            SignTableEntry selectedEntry = null;
            string strGloss;
            int signID;

            // No dictionary entry for the gloss: the method returns false and leaves symbols, size
            // and gloss as they were.
            if (entries.Count < 1)
            {
                result = false;
                return result;
            }
            if (entries.Count == 1)
            {
                selectedEntry = entries[0];
            }
            else
            {
                dicParam_ = DicParams.PARAM_NONE;

                // もっとも単純なサイン
                foreach (SignTableEntry entry in entries)
                {
                    // The first row with no handshape, position, source, destination or modifier
                    // is taken as the plain form of the sign. It becomes the starting point that
                    // any other row must beat with a strictly higher score.
                    if ((entry.handshape == "")
                        && (entry.position == "")
                        && (entry.src == "")
                        && (entry.dest == "")
                        && (entry.modifier == ""))
                    {
                        selectedEntry = entry;
                        break;
                    }
                }
                // 次に単純なサイン
                if (selectedEntry == null)
                {
                    // The second fallback is a row that starts at source "1", has an empty or "*"
                    // destination, and has no handshape or modifier. The row's position is not
                    // checked here.
                    foreach (SignTableEntry entry in entries)
                    {
                        if ((entry.handshape == "")
                            && (entry.modifier == "")
                            && (entry.src == "1"))
                        {
                            if ((entry.dest == "") || (entry.dest == "*"))
                            {
                                selectedEntry = entry;
                                break;
                            }
                        }
                    }
                }
                // パラメータをもとに一致度を算出
                int[] score = new int[entries.Count];	// 一致度
                int[] dicParam = new int[entries.Count];// 一致したﾊﾟﾗﾒｰﾀ群

                // Each row gets one point for each input parameter it matches, and two points for
                // a full source-and-destination match. Row parameters that the input leaves empty
                // earn nothing, so a row is never rewarded for detail the input did not ask for.
                for (int i = 0; i < entries.Count; i++)
                {
                    score[i] = 0;
                    dicParam[i] = 0;

                    if ((handshape_ != "") && (handshape_ == entries[i].handshape))
                    {
                        // Plain assignment here, unlike the |= used below. If the position also
                        // matches, the next line replaces PARAM_HANDSHAPE, so the handshape bit is
                        // lost.
                        dicParam[i] = (int)DicParams.PARAM_HANDSHAPE;
                        score[i] += 1;
                    }
                    // RorL gives -1, 0 or +1, so two different right-side codes such as "R" and
                    // "x" count as the same position.
                    if ((position_ != "") && RorL(position_) == RorL(entries[i].position))
                    {
                        dicParam[i] = (int)DicParams.PARAM_POSITION;
                        score[i] += 1;
                    }
                    if ((dest_ != "") && (dest_ == entries[i].dest)
                        && (src_ != "") && (src_ == entries[i].src))
                    {
                        // PARAM_DIRECTION is 12, which is SOURCE|DESTINATION. A full
                        // source-and-destination match is worth 2 points.
                        dicParam[i] |= (int)DicParams.PARAM_DIRECTION;
                        score[i] += 2;
                    }
                    else if ((dest_ != "") && (dest_ == entries[i].dest))
                    {
                        dicParam[i] |= (int)DicParams.PARAM_DESTINATION;
                        score[i] += 1;
                    }
                    else if ((src_ != "") && (src_ == entries[i].src))
                    {
                        dicParam[i] |= (int)DicParams.PARAM_SOURCE;
                        score[i] += 1;
                    }

                    // 左右方向も考慮(敬遠,失望に対応)
                    else if ((dest_ != "1") && entries[i].src == "1")
                    {
                        // These two fallbacks run only when neither endpoint matched. Example:
                        // input src "2" and dest "L" against a row "1"→"R". Nothing matches
                        // directly, dest_ is not "1" and the row's source is "1", so the row gets
                        // the PARAM_SOURCE bit and one point. An empty src_ can also earn this
                        // point.
                        dicParam[i] |= (int)DicParams.PARAM_SOURCE;
                        score[i] += 1;
                    }
                    else if (src_ != "1" && src_ != "" && entries[i].dest == "1")
                    {
                        // This is the mirror of the case above. A row that ends at "1" earns a
                        // destination point when the input names a source other than "1".
                        dicParam[i] |= (int)DicParams.PARAM_DESTINATION;
                        score[i] += 1;
                    }

                    if ((modifier_ != "") && (modifier_ == entries[i].modifier))
                    {
                        dicParam[i] |= (int)DicParams.PARAM_MODIFIER;
                        score[i] += 1;
                    }
                    // The marker comparison uses the row's nms column, so a sign whose marker
                    // matches can win over rows that differ only there.
                    if ((nmm_ != "") && (nmm_ == entries[i].nms))
                    {
                        dicParam[i] |= (int)DicParams.PARAM_NMS;
                        score[i] += 1;
                    }
                }

                int bestValue;
                // The score pass starts from the simplest sign found above, else from entries[0].
                int first = (selectedEntry != null) ? entries.IndexOf(selectedEntry) : 0;

                bestValue = score[first];
                selectedEntry = entries[first];
                dicParam_ = (DicParams)dicParam[first];

                // Only a strictly greater score replaces the current best, so on a tie the
                // starting entry, then the earliest one, wins. Example: scores [1,2,2] pick index 1.
                for (int i = 0; i < entries.Count; i++)
                {
                    if (score[i] > bestValue)
                    {
                        bestValue = score[i];
                        selectedEntry = entries[i];
                        dicParam_ = (DicParams)dicParam[i];
                    }
                }
            }

            // 未入力 gloss から情報を取得した場合は gloss を補完する
            strGloss = selectedEntry.gloss;

            // ｿﾝﾘｻｰﾝの ﾀｸﾞ情報を gloss に反映
            if (!string.IsNullOrEmpty(selectedEntry.tag))
            {
                // Circled digits
                if (0x2460 <= selectedEntry.tag[0] && selectedEntry.tag[0] <= 0x2468)
                {
                    strGloss += selectedEntry.tag;
                }
                // Underscore
                else
                {
                    strGloss += ("_" + selectedEntry.tag);
                }
            }

            // ﾀｸﾞ情報を反映して gloss が異なるなら選択したｴﾝﾄﾘに合わせる
            if (gloss_.CompareTo(strGloss) != 0)
            {
                // From here on gloss_ carries any appended tag. getSpelling below and
                // setModifier's lookup of modifiers by gloss both use this updated value, and so
                // does the text that sw2jjs produces.
                gloss_ = strGloss;
            }

            // The box size, reading and compound flag come from the chosen row and overwrite
            // whatever the sign held. InitPos and CalcAndSet_NMS depend on boxWidth_ and
            // boxHeight_.
            inflectionType_ = selectedEntry.inflectionType;
            boxWidth_ = selectedEntry.width;
            boxHeight_ = selectedEntry.height;

            signID = selectedEntry.signID;
            yomi_ = selectedEntry.yomi;

            IsCompound = selectedEntry.isCompound;

            // A compound sign has no spelling of its own. Its symbols come from each constituent,
            // and symbols_ is left unchanged.
            if (!selectedEntry.isCompound)
            {
                // SSS ﾃﾞｰﾀを取得する
                symbols_ = Database.getSpelling(signID, gloss_);

                // An empty spelling still replaces the old symbols_. Only the false return reports
                // it, and the sign carries on with no symbols.
                if (symbols_.Count < 1)
                {
                    result = false;
                }
            }
            else
            {
                // 子要素の SSS ﾃﾞｰﾀを取得する
                List<int> constituentIDs = Database.GetConstituentIDs(signID);
                // A new list is made on each call, so calling setSymbols again replaces the
                // constituents built earlier.
                constituents_ = new List<SWSign>();

                foreach (int cId in constituentIDs)
                {
                    // Each constituent gets its own spelling, looked up by its ID and its
                    // dictionary gloss.
                    SWSign constituent = new SWSign(Database.GetSignTableEntry(cId));
                    constituent.Symbols = Database.getSpelling(cId, constituent.Gloss);
                    constituents_.Add(constituent);
                }
            }
            return result;
        }

        // initPos_Sign
        public void InitPos()
        {
            Symbol symbol = null;
            // findArrow returns every movement symbol outside groups 1 and 2. The test below
            // therefore needs exactly one such symbol, counting arrows of any direction.
            List<Symbol> arrows = findArrow();

            // A single floor-plane arrow with rotation 4..6 means the hand above that arrow should
            // be the one centred horizontally.
            if (arrows.Count == 1 && arrows[0].Rotation >= 4 && arrows[0].Rotation <= 6 && arrows[0].Group == (int)MovementGroup.MGROUP_FLOOR_PLANE)
            {
                List<Symbol> hands = findHands(arrows[0]);

                // When several hands lie above the arrow, the last one in symbol order is chosen,
                // because the loop does not stop at the first.
                foreach (Symbol sym in hands)
                {
                    if (sym.Y < arrows[0].Y)
                    {
                        symbol = sym;
                    }
                }
            }

            // A symbol marked CenteredSymbol always takes priority over the hand chosen above.
            foreach (Symbol sym in symbols_)
            {
                if (sym.CenteredSymbol == true)
                {
                    symbol = sym;
                    break;
                }
            }

            if (symbol != null)
            {
                // Example: a symbol 40 wide at X=10 gives dx = (150-40)/2-10 = 45, so that symbol
                // ends up centred.
                int dx = (CELL_WIDTH - symbol.Width) / 2 - symbol.X;

                foreach (Symbol sym in symbols_)
                {
                    sym.X += dx;
                    // Vertical centring always uses the dictionary box height. Example: boxHeight
                    // 100 adds 25.
                    sym.Y += (CELL_HEIGHT - boxHeight_) / 2;
                }
            }
            else
            {
                // 水平センタリング
                foreach (Symbol sym in symbols_)
                {
                    // Example: a box width of 100 adds (150-100)/2 = 25 to every X. A box wider
                    // than 150 gives a negative shift, which moves the symbols left.
                    sym.X += (CELL_WIDTH - boxWidth_) / 2;
                    sym.Y += (CELL_HEIGHT - boxHeight_) / 2;
                }
            }
        }

        // getMinPosx
        public int getMinPos_x()
        {
            // The search starts at half the cell, so the result is never above 75, even when every
            // symbol lies to the right. An empty list returns 75.
            int minPos = CELL_WIDTH / 2;

            foreach (Symbol sym in symbols_)
            {
                if (minPos > sym.X)
                {
                    minPos = sym.X;
                }
            }
            return minPos;
        }

        //getMaxPosx
        public int getMaxPos_x()
        {
            // The search starts at half the cell, so the result is never below 75. The same floor
            // applies to getMaxPos_y.
            int maxPos = CELL_WIDTH / 2;

            foreach (Symbol sym in symbols_)
            {
                if (maxPos < sym.X)
                {
                    maxPos = sym.X;
                }
            }
            return maxPos;
        }

        // getMinPosy
        public int getMinPos_y()
        {
            // As with getMinPos_x, the search starts at 75. An empty symbol list gives 75, and the
            // result is never above 75.
            int minPos = CELL_HEIGHT / 2;

            foreach (Symbol sym in symbols_)
            {
                if (minPos > sym.Y)
                {
                    minPos = sym.Y;
                }
            }
            return minPos;
        }

        // getMaxPosy
        public int getMaxPos_y()
        {
            int maxPos = CELL_HEIGHT / 2;

            foreach (Symbol sym in symbols_)
            {
                if (maxPos < sym.Y)
                {
                    maxPos = sym.Y;
                }
            }
            return maxPos;
        }

        // getSignRect
        public struct Rectangle
        {
            /// <summary>
            /// getSignRect treats right and bottom as exclusive edges, while getHandRect and
            /// getSymbolsRect use inclusive edges and add 1. Both ways give the same width and
            /// height for the same symbols.
            /// </summary>
            public int left;
            public int top;
            public int width;
            public int height;
        };

        public Rectangle getSignRect()
        {
            // With no symbols the sentinels stay in place, and width = MinValue-MaxValue wraps
            // around. Callers should not rely on the rectangle of an empty sign.
            int left = int.MaxValue, right = int.MinValue, top = int.MaxValue, bottom = int.MinValue;
            Rectangle rect;

            foreach (Symbol sym in symbols_)
            {
                if (sym.X < left)
                {
                    left = sym.X;
                }
                if (sym.Y < top)
                {
                    top = sym.Y;
                }
                if (sym.X + sym.Width > right)
                {
                    right = sym.X + sym.Width;
                }
                if (sym.Y + sym.Height > bottom)
                {
                    bottom = sym.Y + sym.Height;
                }
            }
            // Example: symbols at X 10 with width 20 and at X 40 with width 30 give left 10, right
            // 70 and width 60.
            rect.left = left;
            rect.top = top;
            rect.width = right - left;
            rect.height = bottom - top;

            return rect;
        }

        // moveSign
        public void moveSign(int dx, int dy)
        {
            // Shifts every symbol, including any that earlier stages added. CalcAndSet_NMS and
            // setRotationForType3 use it to correct the layout after their other steps.
            foreach (Symbol sym in symbols_)
            {
                sym.X += dx;
                sym.Y += dy;
            }
        }

        // setPosition
        public void CalcAndSet_Position()
        {
            // Lane is taken from the written position only when the dictionary match was not made
            // on position.
            if ((dicParam_ & DicParams.PARAM_POSITION) == 0)
            {
                // Example: position "L" gives lane -1, "R" gives +1, and a digit other than 3 or 4
                // gives 0.
                lane_ = RorL(position_);
            }
        }

        // setNMS
        public void CalcAndSet_NMS()
        {
            int i, nSymbols;
            int iHeadFace = -1;

            // nSymbols must be read before addNMS appends the marker rows. The loops below start
            // at this index so that they move only the new symbols.
            nSymbols = symbols_.Count;

            // An empty marker skips everything, including the box growth and the final shift.
            if (nmm_ == "")
            {
                return;
            }

            // Only these four non-manual markers get placed head symbols. Any other nmm value
            // leaves the sign unchanged.
            if (nmm_ == "t" || nmm_ == "cleft" || nmm_ == "cond" || nmm_ == "whq")
            {
                // When the spelling holds several head or face symbols, iHeadFace ends on the last
                // of them. That symbol is the anchor that the added symbols are aligned to.
                for (i = 0; i < symbols_.Count; i++)
                {
                    if (symbols_[i].isFaceOrHead())
                    {
                        existHead_ = 1;
                        iHeadFace = i;
                    }
                }

                // Both values are at most 75 because of how getMinPos works, and both are read
                // before the upward shift below. In the branch without a head, the anchor is
                // placed relative to the unshifted top. Example: a minPosY of 60 needs no shift
                // and puts the head at Y 10.
                int minPosX = getMinPos_x();
                int minPosY = getMinPos_y();

                // Make room above the sign. Example: minPosY 20 moves every symbol up by 15, so
                // the top sits at -15 until the final shift below brings it back.
                if (minPosY < 35)
                {
                    for (i = 0; i < symbols_.Count; i++)
                    {
                        symbols_[i].Y -= 35 - minPosY;
                    }
                }

                // Symbols added from index nSymbols on are the marker symbols; the loops below
                // only place those.
                addNMS(nmm_);

                // Without a head in the original spelling, the marker's own head symbol becomes
                // the anchor. Otherwise each new symbol is aligned to the last existing head found
                // above.
                if (existHead_ == 0)
                {
                    for (i = nSymbols; i < symbols_.Count; i++)
                    {
                        // With no head in the sign, the first added head/face symbol becomes the
                        // anchor. It is placed 50 above the top and centred on the box, assuming a
                        // face about 35 wide.
                        if (symbols_[i].isFaceOrHead() && iHeadFace == -1)
                        {
                            symbols_[i].X = (int)(minPosX + 0.5 * (boxWidth_ - 35));
                            symbols_[i].Y = minPosY - 50;

                            iHeadFace = i;
                        }
                        else
                        {
                            // For "t" and "cleft", added symbols other than the anchor keep the
                            // coordinates stored in the NMS table.
                            if (nmm_ == "cond" || nmm_ == "whq")
                            {
                                // Taller head symbols are lifted by the height difference so their
                                // bottom edge matches the anchor.
                                int addSubjectHight = symbols_[i].Height - symbols_[iHeadFace].Height;
                                symbols_[i].X = symbols_[iHeadFace].X;
                                symbols_[i].Y = symbols_[iHeadFace].Y - addSubjectHight;
                            }
                        }
                    }
                }
                else
                {
                    for (i = nSymbols; i < symbols_.Count; i++)
                    {
                        if (symbols_[i].isFaceOrHead())
                        {
                            // A marker head of exactly the same size is placed over the existing
                            // head. A head of a different size is realigned only for "cond" and
                            // "whq"; for the other two markers it stays where the table put it.
                            if (symbols_[iHeadFace].Width == symbols_[i].Width && symbols_[iHeadFace].Height == symbols_[i].Height)
                            {
                                symbols_[i].X = symbols_[iHeadFace].X;
                                symbols_[i].Y = symbols_[iHeadFace].Y;
                            }
                            else
                            {
                                if (nmm_ == "cond" || nmm_ == "whq")
                                {
                                    int addSubjectHight = symbols_[i].Height - symbols_[iHeadFace].Height;
                                    symbols_[i].X = symbols_[iHeadFace].X;
                                    symbols_[i].Y = symbols_[iHeadFace].Y - addSubjectHight;
                                }
                            }
                        }
                        else
                        {
                            // A non-face marker is placed below and left of the head: its right
                            // edge sits at the head's centre.
                            symbols_[i].X = (int)(symbols_[iHeadFace].X + 0.5 * symbols_[iHeadFace].Width - symbols_[i].Width);
                            // Example: a head at X 40 with width 30 and a marker 10 wide give X =
                            // 40 + 15 - 10 = 45. Y is the head's Y plus the marker's own height,
                            // not the head's height.
                            symbols_[i].Y = symbols_[iHeadFace].Y + symbols_[i].Height;
                        }
                    }
                }

                // The box grows by the 50 units used for the head row, and it is at least 36 wide
                // so the face fits.
                boxHeight_ += 50;
                if (boxWidth_ < 36)
                {
                    boxWidth_ = 36;
                }

                // The top is measured again because the anchor placed at minPosY - 50 may now be
                // the highest symbol. Example: an old top of 20 leaves the anchor at -30, so every
                // symbol moves down by 30.
                minPosY = getMinPos_y();
                // If the sign has risen above the top edge, it is moved back down so that Y is
                // never negative.
                if (minPosY < 0)
                {
                    moveSign(0, -minPosY);
                }
            }
        }

        // addNMS
        public bool addNMS(string addSymbol)
        {
            // addNMS adds every row for this marker. It returns false on any exception, and the
            // symbols added before that point are kept.
            SQLiteDataReader reader = null;
            Symbol newSymbol;
            bool result = true;

            try
            {
                // Sets the shared command's text and replaces its parameters before running. Any
                // earlier query on the same command has to be finished by the time this runs.
                Database.Command.CommandText = "SELECT * FROM NMS WHERE NMS=@nms";
                Database.Command.Parameters.Clear();
                Database.Command.Parameters.AddWithValue("@nms", addSymbol);
                reader = Database.Command.ExecuteReader();
                // Each row found for the marker adds one symbol at the position stored in the
                // table. Its width and height come from getSymbolSize for the row's SSS code.
                while (reader.Read())
                {
                    newSymbol = new Symbol();
                    string strSSS = reader["SSS"].ToString();
                    newSymbol.setSSSParams(strSSS);
                    // A non-numeric pos_x, pos_y or hand makes int.Parse throw. The catch turns
                    // that into false, and the partly built symbol is not added, because Add comes
                    // after the parsing.
                    newSymbol.X = int.Parse(reader["pos_x"].ToString());
                    newSymbol.Y = int.Parse(reader["pos_y"].ToString());
                    newSymbol.Hand = int.Parse(reader["hand"].ToString());

                    SymbolSize size = Database.getSymbolSize(strSSS);
                    newSymbol.Width = size.width;
                    newSymbol.Height = size.height;

                    symbols_.Add(newSymbol);
                }
            }
            catch (Exception)
            {
                result = false;
            }
            // The reader is closed after the catch as well, so a failed query also releases it.
            if (reader != null)
            {
                reader.Close();
            }
            return result;
        }

        // addSymbolVec
        public bool addSymbolVec(string addSymbol)
        {
            SQLiteDataReader reader = null;
            Symbol newSymbol;
            bool result = true;

            try
            {
                // Looks up another sign's spelling by name and appends a copy of its first symbol,
                // keeping the position stored for that symbol.
                Database.Command.CommandText = "SELECT * FROM Spelling WHERE Sign=@sign";
                Database.Command.Parameters.Clear();
                Database.Command.Parameters.AddWithValue("@sign", addSymbol);
                reader = Database.Command.ExecuteReader();
                // Only the first Spelling row is used. No row means false and nothing is added.
                if (reader.Read())
                {
                    newSymbol = new Symbol();
                    string strSSS = reader["SSS"].ToString();
                    newSymbol.setSSSParams(strSSS);
                    newSymbol.X = int.Parse(reader["pos_x"].ToString());
                    newSymbol.Y = int.Parse(reader["pos_y"].ToString());
                    newSymbol.Hand = int.Parse(reader["hand"].ToString());

                    SymbolSize size = Database.getSymbolSize(strSSS);
                    newSymbol.Width = size.width;
                    newSymbol.Height = size.height;

                    symbols_.Add(newSymbol);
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
            if (reader != null)
            {
                reader.Close();
            }
            return result;
        }

        // adjustHeight
        public void adjustHeight(int maxHeight)
        {
            int i;
            // boardSize has the same value as CELL_HEIGHT. A maxHeight above 150 gives a negative
            // shift, which moves the symbols up. Integer division truncates, so a maxHeight of 91
            // gives a shift of 29.
            const int boardSize = 150;

            // This centres the tallest sign in the 150-unit board. Example: maxHeight 90 shifts
            // every symbol down by (150-90)/2 = 30.
            int diff_height = (boardSize - maxHeight) / 2;

            for (i = 0; i < symbols_.Count; i++)
            {
                // Category 10 symbols keep their Y unchanged.
                if (symbols_[i].Category != 10)   // exSecn
                {
                    symbols_[i].Y += diff_height;
                }
            }
        }

        // setDirection
        public void CalcAndSet_Direction()
        {
            // With neither source nor destination the sign has no direction to adjust, so the
            // arrows are not even scanned.
            if (src_ == "" && dest_ == "")
            {
                return;
            }

            // inferInflectionType also runs inferSymbolOrder, so dirArrow_ and the hand fields are
            // up to date before the switch below reads them.
            InfType type = inferInflectionType();

            // The arrow's rotation is saved before any change, because getDirection and the Type
            // 3/4 helpers compare against the original direction.
            if (dirArrow_ != null)
            {
                originalRotation_ = dirArrow_.Rotation;
            }

            // When dirArrow_ is null, originalRotation_ keeps its earlier value, which is 0 for a
            // new sign. In that case only the INF_LOC_MOVE and INF_NONE results are possible.
            switch (type)
            {
                // Type 1: only the arrow turns, and it is then placed against the starting hand.
                // The hands keep their shape and their place.
                case InfType.INF_DIR_ARROW | InfType.INF_HAND_BEFORE_MOVE:
                    rotateArrow(dirArrow_);
                    setArrowPosForType1(dirArrow_);
                    break;
                // A sign with no direction arrow shows the direction by changing its lane through
                // dirToLoc, so no symbol moves.
                case InfType.INF_LOC_MOVE:
                    dirToLoc();
                    break;
                // A wall-plane arrow turns the hands through setRotationForType2. Arrows keep
                // their rotation and position.
                case InfType.INF_DIR_HAND:
                    setRotationForType2();
                    break;
                // An arrow with an end hand but no starting hand, and no hand rotation: the arrow
                // turns, and the hands are mirrored and the arrow moved only when the rotation
                // actually changed.
                case InfType.INF_DIR_ARROW | InfType.INF_HAND_AFTER_MOVE:
                    rotateArrowForType4(dirArrow_);
                    // If the arrow kept its direction, the hands and the arrow stay where they
                    // are.
                    if (dirArrow_.Rotation != originalRotation_)
                    {
                        filipHorizonalHand_ForType4(dirArrow_);
                        setArrowPosAndFillForType4(dirArrow_);
                    }
                    break;
                // The same case as above with a hand fill above 3. The end hand is always mirrored
                // and turned as well, and rotateHandForType4 lays the hands out again.
                case InfType.INF_DIR_HAND
                | InfType.INF_DIR_ARROW
                | InfType.INF_HAND_AFTER_MOVE:
                    rotateArrowForType4(dirArrow_);
                    filipHorizonalHand_ForType4(dirArrow_);
                    rotateHandForType4(dirArrow_);
                    setArrowPosAndFillForType4(dirArrow_);
                    break;
                // The arrow lies between a start and an end hand. rotateHandAndArrow turns the
                // arrow and the hands together and places them around the starting hand.
                case InfType.INF_DIR_ARROW
                | InfType.INF_HAND_BEFORE_MOVE
                | InfType.INF_HAND_AFTER_MOVE:
                    rotateHandAndArrow(dirArrow_);
                    break;
                case InfType.INF_DIR_HAND | InfType.INF_DIR_ARROW | InfType.INF_HAND_BEFORE_MOVE:
                    rotateHandAndArrow(dirArrow_);
                    break;
                case InfType.INF_DIR_HAND
                | InfType.INF_DIR_ARROW
                | InfType.INF_HAND_BEFORE_MOVE
                | InfType.INF_HAND_AFTER_MOVE:
                    rotateHandAndArrow(dirArrow_);
                    break;
                // Type 1 with both hands moving together and no end hand.
                case InfType.INF_DIR_ARROW | InfType.INF_SYNC_BOTH_HANDS | InfType.INF_HAND_BEFORE_MOVE:
                    rotateArrow(dirArrow_);
                    setArrowPosForType1(dirArrow_);
                    {
                        // When both hands move together, the second arrow gets the same rotation
                        // and placement as the first.
                        if (dirArrow_.Complement != null)
                        {
                            rotateArrow(dirArrow_.Complement);

                            setArrowPosForType1(dirArrow_.Complement);
                        }
                    }
                    break;
                // Synchronised hands that may rotate: setRotationForType3 turns the whole sign as
                // one figure about its centre.
                case InfType.INF_DIR_HAND | InfType.INF_DIR_ARROW | InfType.INF_SYNC_BOTH_HANDS | InfType.INF_HAND_BEFORE_MOVE:
                    setRotationForType3();
                    break;
                // Any other combination, for example a synchronised one that also has an end hand,
                // leaves the sign as it is.
                default:
                    break;
            }
        }

        // searchSymbolArrow
        public int searchSymbolArrow()
        {
            int ret = 0;

            // Returns the index of the first movement symbol outside groups 1 and 2. If there is
            // none, it returns Count.
            for (ret = 0; ret < symbols_.Count; ret++)
            {
                if (symbols_[ret].Category == (int)CategoryName.CATEGORY_MOVEMENT
                    && symbols_[ret].Group != 1
                    && symbols_[ret].Group != 2)
                {
                    break;
                }
            }
            return ret;
        }

        // findDirArrow
        public List<Symbol> findDirArrow()
        {
            // Unlike findArrow, this never returns group 6 or group 7 curves, and it also filters
            // by rotation.
            List<Symbol> arrows = new List<Symbol>();

            foreach (Symbol sym in symbols_)
            {
                if (sym.Category == (int)CategoryName.CATEGORY_MOVEMENT)
                {
                    if (sym.Group == (int)MovementGroup.MGROUP_CURVE_FLOOR_PLANE
                        || sym.Group == (int)MovementGroup.MGROUP_FLOOR_PLANE
                        || sym.Group == (int)MovementGroup.MGROUP_WALL_PLANE
                        || sym.Group == (int)MovementGroup.MGROUP_DIAGONAL)
                    {
                        // Only straight up, down or sideways rotations (1, 5, 9, 13, 3, 7) count
                        // as direction arrows. Diagonal arrows are ignored.
                        if (sym.Rotation == 1 || sym.Rotation == 5 || sym.Rotation == 9
                            || sym.Rotation == 13 || sym.Rotation == 3 || sym.Rotation == 7)
                        {
                            arrows.Add(sym);
                        }
                    }
                }
            }
            return arrows;
        }

        // RorL
        public int RorL(string pos)
        {
            // Example: "4" gives -1, "x" gives +1, and "2" or "C" gives 0, so those positions
            // carry no lane.
            string rightChars = "RrXx3";
            string leftChars = "LlYy4";
            int res = 0;

            if (pos.Length > 0)
            {
                // string.Contains does a substring test, so "Rr" or "X" also count as right. An
                // empty pos would match every string, which is why the length is checked above.
                if (rightChars.Contains(pos))
                {
                    res = 1;
                }
                else if (leftChars.Contains(pos))
                {
                    res = -1;
                }
            }
            return res;
        }

        // getDirection
        public int getDirection(string src, string dest)
        {
            // Takes src and dest as parameters, but the flag below reads the field
            // originalRotation_. The result therefore also depends on the arrow's direction before
            // any rotation.
            int pos;
            int res;
            bool flag;

            // Rotations 5 and 13 mean the original arrow pointed downward. When src is empty, that
            // flag decides whether an empty source counts as the near side or the far side.
            flag = ((originalRotation_ == 5) || (originalRotation_ == 13));

            // First, "R"/"L" and their aliases (r, X, x, 3 and l, Y, y, 4) are normalised, so the
            // comparisons below only need "R" and "L".
            pos = RorL(src);
            if (pos < 0)
            {
                src = "L";
            }
            else if (pos > 0)
            {
                src = "R";
            }
            pos = RorL(dest);
            if (pos < 0)
            {
                dest = "L";
            }
            else if (pos > 0)
            {
                dest = "R";
            }
            // The result is 0 when no pair matches. Callers treat 0 as "leave the rotation as it
            // is".
            res = 0;
            // && binds tighter than || in the tests below, so a src of "1" matches whatever the
            // flag is, and an empty src matches only as the flag allows. Example: an empty src
            // with dest "L" gives DIR_LEFT_FORWARD (2) when the flag is false, and
            // DIR_LEFT_BACKWARD (4) when it is true.
            if ((src == "1" || src == "") && dest == "2")
            {
                res = (int)Direction.DIR_FORWARD;
            }
            else if (((src == "1" || src == "" && !flag) && dest == "L")
                      || (src == "R" && dest == "2"))
            {
                res = (int)Direction.DIR_LEFT_FORWARD;
            }
            else if (src == "R" && dest == "L")
            {
                res = (int)Direction.DIR_LEFT;
            }
            else if ((src == "R" && (dest == "1" || dest == ""))
                     || ((src == "2" || src == "" && flag) && dest == "L"))
            {
                // Example: src "1" with dest "x" normalises dest to "R", passes every branch up to
                // the last one, and returns DIR_RIGHT_FORWARD (8).
                res = (int)Direction.DIR_LEFT_BACKWARD;
            }
            else if (src == "2" && (dest == "1" || dest == ""))
            {
                res = (int)Direction.DIR_BACKWARD;
            }
            else if ((src == "L" && (dest == "1" || dest == ""))
                     || ((src == "2" || src == "" && flag) && dest == "R"))
            {
                res = (int)Direction.DIR_RIGHT_BACKWARD;
            }
            else if (src == "L" && dest == "R")
            {
                res = (int)Direction.DIR_RIGHT;
            }
            else if ((src == "1" || src == "" && !flag) && dest == "R"
                     || src == "L" && dest == "2")
            {
                res = (int)Direction.DIR_RIGHT_FORWARD;
            }
            return res;
        }

        // rotateArrow
        public void rotateArrow(Symbol arrow)
        {
            arrow.getSSSstr();
            // A result of 0, or one equal to the arrow's current rotation, leaves the arrow
            // untouched. The comparison uses the arrow as it is now, not originalRotation_, which
            // matters when the complement arrow is turned after the main one.
            int newDirection = getDirection(src_, dest_);
            if ((newDirection != 0) && (newDirection != arrow.Rotation))
            {
                arrow.setRotation(newDirection);
                arrow.getSSSstr();
            }
        }

        // rotateHandAndArrow
        public void rotateHandAndArrow(Symbol arrow)
        {
            // When called from CalcAndSet_Direction, oldDirection equals originalRotation_. The
            // difference between new and old is the number of steps the hands turn; for example,
            // going from 1 to 3 passes 2 to rotateCCW.
            int oldDirection = arrow.Rotation;
            int newDirection = getDirection(src_, dest_);

            // Nothing changes when the direction is unknown, already correct, or when there is no
            // starting hand to anchor to.
            if (newDirection > 0 && newDirection != oldDirection && handBeforeMove_ != null)
            {
                arrow.setRotation(newDirection);

                // Only hands with Fill > 3 are rotated with the arrow. Hand glyphs with other
                // fills keep their orientation.
                if (handBeforeMove_.Fill > 3)
                {
                    handBeforeMove_.rotateCCW(newDirection - oldDirection);
                }
                if (handAfterMove_ != null && handAfterMove_.Fill > 3)
                {
                    handAfterMove_.rotateCCW(newDirection - oldDirection);
                }
                // Cases 2..4 put the arrow to the left of the starting hand and 6..8 to the right.
                // The end hand is placed past the arrow.
                switch (arrow.Rotation)
                {
                    // Rotations 1 and 5, and any value above 8, match no case in either switch.
                    // For those the arrow and the hands keep their X and their Y.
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
                    case 3:
                    case 7:
                        // Example: a hand at Y 50 with height 30 and an arrow 10 high give the
                        // arrow Y = 50 + 15 - 5 = 60, centred on the hand.
                        arrow.Y = handBeforeMove_.Y + handBeforeMove_.Height / 2 - arrow.Height / 2;
                        if (handAfterMove_ != null)
                        {
                            handAfterMove_.Y = arrow.Y + arrow.Height / 2 - handAfterMove_.Height / 2;
                        }
                        // When turning sideways, a hand with fill 1 on an arrow that was down, or
                        // fill 3 on one that was up, gets fill 2. For the rotation-7 arrow the
                        // hand is also set to rotation 9.
                        if (((handBeforeMove_.Fill == 1 && oldDirection == 5)
                            || (handBeforeMove_.Fill == 3 && oldDirection == 1)))
                        {
                            handBeforeMove_.Fill = 2;
                            if (arrow.Rotation == 7)
                            {
                                handBeforeMove_.setRotation(9);
                            }
                        }
                        if (handAfterMove_ != null
                            && ((handAfterMove_.Fill == 1 && oldDirection == 5)
                            || (handAfterMove_.Fill == 3 && oldDirection == 1)))
                        {
                            handAfterMove_.Fill = 2;
                            if (arrow.Rotation == 7)
                            {
                                handAfterMove_.setRotation(9);
                            }
                        }
                        break;
                    case 4:
                    case 6:
                        // Rotations 4 and 6 place the arrow directly below the starting hand, and
                        // 2 and 8 place it directly above. In each case the end hand follows on
                        // the far side of the arrow.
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
                // 向きが傾いたら頭部・顔部の記号を削除する
                if (src_ != "" && src_ != "1")
                {
                    // Only the first head or face symbol is removed, because of the break. A
                    // source that is empty or "1" keeps it.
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

        // findHands
        public List<Symbol> findHands(Symbol arrow)
        {
            List<Symbol> hands = new List<Symbol>();

            foreach (Symbol sym in symbols_)
            {
                if (sym.Category == (int)CategoryName.CATEGORY_HAND)
                {
                    // Fill 3 takes every hand. For a Hand value of 0, the side is inferred from
                    // rotation: 1..8 counts as right and 9..16 as left.
                    if (arrow.Fill == (int)Symbol.WhichHand.HAND_BOTH ||
                         (arrow.Fill == (int)Symbol.WhichHand.HAND_RIGHT && (sym.Hand == (int)Symbol.WhichHand.HAND_RIGHT || (sym.Hand == (int)Symbol.WhichHand.HAND_NONE && sym.Rotation < 9))) ||
                         (arrow.Fill == (int)Symbol.WhichHand.HAND_LEFT && (sym.Hand == (int)Symbol.WhichHand.HAND_LEFT || (sym.Hand == (int)Symbol.WhichHand.HAND_NONE && sym.Rotation > 8))))
                    {
                        hands.Add(sym);
                    }
                }
            }
            return hands;
        }

        // dirToLoc
        public void dirToLoc()
        {
            // getDirection
            switch (getDirection(src_, dest_))
            {
                // Only the four diagonal results change lane_: 2 and 6 give -1, and 4 and 8 give
                // +1. Example: src "1" with dest "L" gives direction 2 and lane -1. Straight
                // directions and 0 leave the lane as it was.
                case (int)Direction.DIR_LEFT_FORWARD:
                case (int)Direction.DIR_RIGHT_BACKWARD:
                    lane_ = -1;
                    break;
                case (int)Direction.DIR_LEFT_BACKWARD:
                case (int)Direction.DIR_RIGHT_FORWARD:
                    lane_ = 1;
                    break;
                default:
                    break;
            }
        }

        // getHandRect
        public Rectangle getHandRect(Symbol arrow)
        {
            // The inclusive bounds here use -1 and then +1, so width = right-left+1 equals the
            // combined pixel span. When no hand matches, left stays int.MaxValue, which callers
            // test as "no hand".
            int left = int.MaxValue, right = int.MinValue, top = int.MaxValue, bottom = int.MinValue;
            Symbol.WhichHand whichHand = Symbol.WhichHand.HAND_NONE;
            Rectangle rect;

            // The arrow's Fill selects the hand: 1 means the right hand, 2 the left hand, and 3
            // both hands.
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

            List<Symbol> handVec = new List<Symbol>();

            foreach (Symbol sym in symbols_)
            {
                if (sym.isHand(whichHand))
                {
                    handVec.Add(sym);
                }
            }
            for (int i = 0; i < handVec.Count; i++)
            {
                if (handVec[i].X < left)
                {
                    left = handVec[i].X;
                }
                if (handVec[i].Y < top)
                {
                    top = handVec[i].Y;
                }
                if (handVec[i].X + handVec[i].Width - 1 > right)
                {
                    right = handVec[i].X + handVec[i].Width - 1;
                }
                if (handVec[i].Y + handVec[i].Height - 1 > bottom)
                {
                    bottom = handVec[i].Y + handVec[i].Height - 1;
                }
            }
            rect.left = left;
            rect.top = top;
            // Example: hands at X 10 with width 20 and at X 40 with width 30 give right = 69, so
            // width = 69 - 10 + 1 = 60.
            rect.width = right - left + 1;
            rect.height = bottom - top + 1;

            return rect;
        }

        // setArrowPosForType1
        public void setArrowPosForType1(Symbol arrow)
        {
            int arrowWidth = arrow.Width;
            int arrowHeight = arrow.Height;
            Rectangle handRect = getHandRect(arrow);

            // The arrow was already dereferenced above, so this null test does not protect
            // anything. The real guard is that a hand was found.
            if (arrow != null && handRect.left < int.MaxValue)
            {
                // Arrow rotations run 1..16, where 9..16 repeat 1..8 for the other plane or
                // variant; this folds them to 1..8. Example: rotation 13 gives ((13-1)%8)+1 = 5.
                int aRotation = ((arrow.Rotation - 1) % 8) + 1;

                // A single-hand arrow sits outside the hand box on the side it points to. For the
                // diagonals 2, 4, 6 and 8 it reaches 40 percent of the box height into the box.
                if (arrow.Fill != (int)Symbol.WhichHand.HAND_BOTH)
                {   // 両手でない場合
                    switch (aRotation)
                    {
                        case 1:
                            // Example: a box with left 10, width 60 and top 50, and an arrow 20
                            // wide and 30 high, give X = 10 + 0.5 × 40 = 30 and Y = 50 - 30 = 20,
                            // so the arrow sits centred above the box.
                            arrow.X = (int)(handRect.left + 0.5 * (handRect.width - arrowWidth));
                            arrow.Y = handRect.top - arrowHeight;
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
                }
                else
                {   // 両手の場合
                    // For a both-hands arrow, the up and down variants are centred over or under
                    // the pair, and the diagonals shift half an arrow width to their side. Only 3
                    // and 7 go beside the box.
                    switch (aRotation)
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
                            arrow.Y = handRect.top + handRect.height;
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
                }
            }
        }

        // setArrowPosForType3
        public void setArrowPosForType3(int index)
        {
            int i;
            double x, y;
            int aux, auy;

            if (src_ == "" && dest_ == "")
            {
                return;
            }
            // Rotates symbol coordinates by ±45, 90 or 180 degrees about the origin, with 0.707
            // standing for cos 45 degrees. Coordinates are truncated toward zero.
            if (src_ == "1" || src_ == "C" || src_ == "")
            {
                // Example: with src "1" and dest "R", a symbol at (100, 0) goes to (70, 70),
                // because 0.707 × 100 = 70.7 is truncated.
                if (dest_ == "R" || dest_ == "3" || dest_ == "x")
                {
                    for (i = 0; i < symbols_.Count; i++)
                    {
                        aux = symbols_[i].X;
                        auy = symbols_[i].Y;
                        x = 0.707 * aux - 0.707 * auy;
                        y = 0.707 * aux + 0.707 * auy;
                        symbols_[i].X = (int)x;
                        symbols_[i].Y = (int)y;
                    }
                }
                // Example: with dest "L", the same symbol at (100, 0) goes to (70, -70), because
                // the negation is applied after truncation.
                if (dest_ == "L" || dest_ == "4" || dest_ == "y")
                {
                    for (i = 0; i < symbols_.Count; i++)
                    {
                        aux = symbols_[i].X;
                        auy = symbols_[i].Y;
                        x = 0.707 * aux + 0.707 * auy;
                        y = 0.707 * aux - 0.707 * auy;
                        symbols_[i].X = (int)x;
                        symbols_[i].Y = -(int)y;
                    }
                }
                return;
            }
            if (dest_ == "1" || dest_ == "C")
            {
                if (src_ == "R" || src_ == "3" || src_ == "x")
                {
                    for (i = 0; i < symbols_.Count; i++)
                    {
                        aux = symbols_[i].X;
                        auy = symbols_[i].Y;
                        x = 0.707 * aux + 0.707 * auy;
                        y = 0.707 * aux - 0.707 * auy;
                        symbols_[i].X = (int)x;
                        symbols_[i].Y = (int)y;
                    }
                }
                if (src_ == "2")
                {
                    for (i = 0; i < symbols_.Count; i++)
                    {
                        aux = symbols_[i].X;
                        auy = symbols_[i].Y;
                        // A source of "2" gives a half turn: (x, y) becomes (-x, -y).
                        x = -aux;
                        y = -auy;
                        symbols_[i].X = (int)x;
                        symbols_[i].Y = (int)y;
                    }
                }
                if (src_ == "L" || src_ == "4" || src_ == "y")
                {
                    for (i = 0; i < symbols_.Count; i++)
                    {
                        aux = symbols_[i].X;
                        auy = symbols_[i].Y;
                        x = 0.707 * aux - 0.707 * auy;
                        y = 0.707 * aux + 0.707 * auy;
                        symbols_[i].X = (int)x;
                        symbols_[i].Y = -(int)y;
                    }
                }
                return;
            }
            if (src_ == "R" || src_ == "3" || src_ == "x")
            {
                if (dest_ == "L" || dest_ == "4" || dest_ == "y")
                {
                    for (i = 0; i < symbols_.Count; i++)
                    {
                        aux = symbols_[i].X;
                        auy = symbols_[i].Y;
                        // From R to L is a quarter turn in which (x, y) becomes (y, -x). The L to
                        // R case below turns the other way.
                        x = auy;
                        y = -aux;
                        symbols_[i].X = (int)x;
                        symbols_[i].Y = (int)y;
                    }
                }
                return;
            }
            if (src_ == "L" || src_ == "4" || src_ == "y")
            {
                if (dest_ == "R" || dest_ == "3" || dest_ == "x")
                {
                    for (i = 0; i < symbols_.Count; i++)
                    {
                        aux = symbols_[i].X;
                        auy = symbols_[i].Y;
                        x = -auy;
                        y = aux;
                        symbols_[i].X = (int)x;
                        symbols_[i].Y = (int)y;
                    }
                }
            }
        }

        // setRotationForType2
        public void setRotationForType2()
        {
            if (src_ == "" && dest_ == "")
            {
                return;
            }
            // Each rotateCW or rotateCCW step turns the hand one position. Three steps go from
            // right to center and four turn it around for a move from the far side.
            if (src_ == "1" || src_ == "C" || src_ == "")
            {
                // Example: src "1" with dest "R" turns each hand one step clockwise. A source of
                // "2" with a side destination, or a move from R to L, matches no branch and
                // changes nothing.
                if (dest_ == "R" || dest_ == "3" || dest_ == "x")
                {
                    foreach (Symbol sym in symbols_)
                    {
                        if (sym.Category == (int)CategoryName.CATEGORY_HAND)
                        {
                            sym.rotateCW();
                        }
                    }
                }
                if (dest_ == "L" || dest_ == "4" || dest_ == "y")
                {
                    foreach (Symbol sym in symbols_)
                    {
                        if (sym.Category == (int)CategoryName.CATEGORY_HAND)
                        {
                            sym.rotateCCW();
                        }
                    }
                }
                return;
            }
            // Moves that end at the centre turn each hand three or four steps. Example: src "2"
            // turns each hand four steps counter-clockwise.
            if (dest_ == "1" || dest_ == "C")
            {
                if (src_ == "R" || src_ == "3" || src_ == "x")
                {
                    foreach (Symbol sym in symbols_)
                    {
                        if (sym.Category == (int)CategoryName.CATEGORY_HAND)
                        {
                            sym.rotateCCW();
                            sym.rotateCCW();
                            sym.rotateCCW();
                        }
                    }
                }
                if (src_ == "2")
                {
                    foreach (Symbol sym in symbols_)
                    {
                        if (sym.Category == (int)CategoryName.CATEGORY_HAND)
                        {
                            sym.rotateCCW();
                            sym.rotateCCW();
                            sym.rotateCCW();
                            sym.rotateCCW();
                        }
                    }
                }
                if (src_ == "L" || src_ == "4" || src_ == "y")
                {
                    foreach (Symbol sym in symbols_)
                    {
                        if (sym.Category == (int)CategoryName.CATEGORY_HAND)
                        {
                            sym.rotateCW();
                            sym.rotateCW();
                            sym.rotateCW();
                        }
                    }
                }
            }
        }

        // setRotationForType3
        public void setRotationForType3()
        {
            int direction;
            double rad;
            int dx;
            double u, v;
            Rectangle before;
            Rectangle after;


            // With a result of 0, or when the direction equals the arrow's starting rotation, the
            // sign is left unrotated.
            direction = getDirection(src_, dest_);
            if ((direction > 0) && (originalRotation_ != direction))
            {
                // The bounding box is measured before the rotation, so the sign can be re-centred
                // on its old centre afterwards. Rotating about the origin would otherwise move it
                // away from the cell.
                before = this.getSignRect();

                //回転の差分を求める
                dx = direction - originalRotation_;

                // One step of the eight directions is 45 degrees. A positive difference rotates by
                // -dx*45 degrees in screen coordinates, where Y points down. Example: going from
                // rotation 1 to 3 gives dx = 2, which is -90 degrees.
                rad = -2 * Math.PI / 8 * dx;
                foreach (Symbol sym in symbols_)
                {
                    // Example: dx 2 gives rad -π/2, so (10, 0) goes to (0, -10) after rounding.
                    // Math.Round sends an exact .5 to the nearest even integer, so 2.5 becomes 2.
                    u = sym.X * Math.Cos(rad) - sym.Y * Math.Sin(rad);
                    v = sym.X * Math.Sin(rad) + sym.Y * Math.Cos(rad);
                    sym.X = (int)Math.Round(u);
                    sym.Y = (int)Math.Round(v);

                    // Only symbols whose glyph has an orientation get their own rotation changed:
                    // hands with Fill > 3, movement arrows outside groups 1 and 2, and category 8.
                    // All other symbols only move.
                    if (sym.Category == (int)CategoryName.CATEGORY_HAND && sym.Fill > 3 ||
                       (sym.Category == (int)CategoryName.CATEGORY_MOVEMENT && sym.Group > 2) ||
                       sym.Category == 8)
                    {
                        sym.rotateCCW(dx);
                    }
                }
                after = this.getSignRect();
                // This moves the rotated sign so the centre of its new box sits on the centre of
                // the old box.
                moveSign(before.left + before.width / 2 - (after.left + after.width / 2), before.top + before.height / 2 - (after.top + after.height / 2));
            }
        }

        // searchChangeableHand
        public int searchChangeableHand()
        {
            // Returns the index of the first symbol flagged ChangeableHand. It returns -1 when
            // none is flagged or when the sign has no handshape of its own.
            if (handshape_ != "")
            {
                for (int i = 0; i < symbols_.Count; i++)
                {
                    if (symbols_[i].ChangeableHand)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        // changeHandShape
        public bool changeHandShape(int index)
        {
            SQLiteDataReader reader = null;
            string newSSSstr;
            bool result = true;

            try
            {
                Database.Command.CommandText = "SELECT * FROM Spelling WHERE Sign=@sign";
                Database.Command.Parameters.Clear();
                Database.Command.Parameters.AddWithValue("@sign", handshape_);
                reader = Database.Command.ExecuteReader();
                if (reader.Read())
                {
                    newSSSstr = reader["SSS"].ToString();
                    // Only category, group and symbol number are taken from the new SSS code,
                    // through three separate setters, so the rest of the old symbol stays. An
                    // index of -1 makes the indexer throw, and the catch turns that into false.
                    symbols_[index].setCategoryFromSSS(newSSSstr);
                    symbols_[index].setGroupFromSSS(newSSSstr);
                    symbols_[index].setSymbnumFromSSS(newSSSstr);
                    symbols_[index].Hand = int.Parse(reader["hand"].ToString());
                    // The new hand's changeable flag comes from the spelling row. Its position and
                    // rotation are kept.
                    symbols_[index].ChangeableHand = int.Parse(reader["changeableHand"].ToString()) != 0;

                    SymbolSize size = Database.getSymbolSize(newSSSstr);
                    symbols_[index].Width = size.width;
                    symbols_[index].Height = size.height;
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
            if (reader != null)
            {
                reader.Close();
            }
            return result;
        }

        // replaceHandshape
        public void replaceHandshape()
        {
            if (handshape_ != "")
            {
                // The replacement symbol is fetched once and passed to ReplaceHand for each target
                // hand. This stage runs after setSymbols, so it edits the hands of the dictionary
                // spelling.
                Symbol handshape = Database.getHandshapSymbol(handshape_);

                if (dHandshape_ == "")
                {
                    List<Symbol> replaceHandList = findReplaceableHands(Symbol.WhichHand.HAND_BOTH);

                    // With three or more candidates, only the first two are considered.
                    if (replaceHandList.Count > 0)
                    {
                        // A second replaceable hand is changed only when it matches the first one,
                        // which keeps a symmetric pair identical.
                        if (replaceHandList.Count > 1 && replaceHandList[1].basicallyEqual(replaceHandList[0]))
                        {
                            replaceHandList[1].ReplaceHand(handshape);
                        }
                        replaceHandList[0].ReplaceHand(handshape);
                    }
                }
                else
                {
                    // Two handshapes: the main one goes to the left hand and dHandshape to the
                    // right hand.
                    List<Symbol> replaceHandList = findReplaceableHands(Symbol.WhichHand.HAND_LEFT);

                    // Only the first candidate on each side is replaced. A side with no hand at
                    // all keeps its spelling unchanged.
                    if (replaceHandList.Count > 0)
                    {
                        replaceHandList[0].ReplaceHand(handshape);
                    }
                    replaceHandList = findReplaceableHands(Symbol.WhichHand.HAND_RIGHT);
                    // The second lookup replaces the symbol variable only after the left hand has
                    // been handled, so each side gets its own handshape.
                    handshape = Database.getHandshapSymbol(dHandshape_);

                    if (replaceHandList.Count > 0)
                    {
                        replaceHandList[0].ReplaceHand(handshape);
                    }
                }
            }
        }

        // findReplaceableHands
        private List<Symbol> findReplaceableHands(Symbol.WhichHand whichHand)
        {
            List<Symbol> replaceHandList = new List<Symbol>();

            foreach (Symbol sym in symbols_)
            {
                if (sym.isHand(whichHand) && sym.ChangeableHand)
                {
                    replaceHandList.Add(sym);
                }
            }

            // If no hand is marked as changeable, every hand on that side is a candidate.
            if (replaceHandList.Count <= 0)
            {
                foreach (Symbol sym in symbols_)
                {
                    if (sym.isHand(whichHand))
                    {
                        replaceHandList.Add(sym);
                    }
                }
            }

            return replaceHandList;
        }

        // rotateHand
        public void rotateHand()
        {
            // Turns every hand one step counter-clockwise. Arrows and the other symbols keep their
            // rotation.
            foreach (Symbol sym in symbols_)
            {
                if (sym.Category == (int)CategoryName.CATEGORY_HAND)
                {
                    sym.rotateCCW();
                }
            }
        }

        // inferSymbolOrder
        public void inferSymbolOrder()
        {
            List<Symbol> dirArrows = findDirArrow();
            List<Symbol> beforeMoveHands = new List<Symbol>();
            List<Symbol> afterMoveHands = new List<Symbol>();

            // A hand is sorted once for each arrow it belongs to, so with two arrows a hand may be
            // added more than once. When a list ends with more than two entries, the matching
            // field is not set.
            foreach (Symbol aSym in dirArrows)
            {
                List<Symbol> hands = findHands(aSym);

                foreach (Symbol sym in hands)
                {
                    // The split into before and after the movement depends on the arrow direction.
                    // With rotation 1/9 the start hand lies below the arrow, with 3 it lies to the
                    // right, with 7 to the left, and for the rest above.
                    if (aSym.Rotation == 1 || aSym.Rotation == 9)
                    {
                        if (sym.Y > aSym.Y)
                        {
                            beforeMoveHands.Add(sym);
                        }
                        else
                        {
                            afterMoveHands.Add(sym);
                        }
                    }
                    else if (aSym.Rotation == 3)
                    {
                        if (sym.X > aSym.X)
                        {
                            beforeMoveHands.Add(sym);
                        }
                        else
                        {
                            afterMoveHands.Add(sym);
                        }
                    }
                    else if (aSym.Rotation == 7)
                    {
                        if (sym.X < aSym.X)
                        {
                            beforeMoveHands.Add(sym);
                        }
                        else
                        {
                            afterMoveHands.Add(sym);
                        }
                    }
                    else
                    {
                        if (sym.Y < aSym.Y)
                        {
                            beforeMoveHands.Add(sym);
                        }
                        else
                        {
                            afterMoveHands.Add(sym);
                        }
                    }
                }
            }
            // With no direction arrow, or more than two, dirArrow_ keeps its previous value, which
            // is null for a new sign. The same applies to the two hand fields below.
            if (dirArrows.Count == 1)
            {
                dirArrow_ = dirArrows[0];
            }
            else if (dirArrows.Count == 2)
            {
                // With two arrows, the one with Fill 1 (the right hand) becomes the main arrow and
                // the other becomes its complement.
                if (dirArrows[0].Fill == (int)Symbol.WhichHand.HAND_RIGHT)
                {
                    dirArrow_ = dirArrows[0];
                    dirArrow_.Complement = dirArrows[1];
                }
                else
                {
                    dirArrow_ = dirArrows[1];
                    dirArrow_.Complement = dirArrows[0];
                }
            }
            // When only one hand is found, it gets no Complement here. The synchronisation test in
            // inferInflectionType therefore needs two hands on the same side of the arrow.
            if (beforeMoveHands.Count == 1)
            {
                handBeforeMove_ = beforeMoveHands[0];
            }
            else if (beforeMoveHands.Count == 2)
            {
                // Of two hands, the right-hand one becomes primary: Hand 1, or Hand 0 with
                // rotation 1..8.
                if (beforeMoveHands[0].Hand == (int)Symbol.WhichHand.HAND_RIGHT
                    || (beforeMoveHands[0].Hand == (int)Symbol.WhichHand.HAND_NONE && beforeMoveHands[0].Rotation <= 8))
                {
                    handBeforeMove_ = beforeMoveHands[0];
                    handBeforeMove_.Complement = beforeMoveHands[1];
                }
                else
                {
                    handBeforeMove_ = beforeMoveHands[1];
                    handBeforeMove_.Complement = beforeMoveHands[0];
                }
            }
            if (afterMoveHands.Count == 1)
            {
                handAfterMove_ = afterMoveHands[0];
            }
            else if (afterMoveHands.Count == 2)
            {
                if (afterMoveHands[0].Hand == (int)Symbol.WhichHand.HAND_RIGHT
                    || (afterMoveHands[0].Hand == (int)Symbol.WhichHand.HAND_NONE && afterMoveHands[0].Rotation <= 8))
                {
                    handAfterMove_ = afterMoveHands[0];
                    handAfterMove_.Complement = afterMoveHands[1];
                }
                else
                {
                    handAfterMove_ = afterMoveHands[1];
                    handAfterMove_.Complement = afterMoveHands[0];
                }
            }
        }

        // inferInflectionType
        private InfType inferInflectionType()
        {
            InfType type = InfType.INF_NONE;

            // This must run first: it fills dirArrow_ and the hand fields that are tested below.
            inferSymbolOrder();

            // A dictionary entry already matched on both source and destination keeps its layout,
            // and INF_NONE is returned.
            if (dicParam_ != DicParams.PARAM_DIRECTION)
            {
                if (dirArrow_ == null)
                {
                    // A sign with no direction arrow moves its location instead of its arrow.
                    type = InfType.INF_LOC_MOVE;
                }
                else
                {
                    // A wall-plane arrow is shown by rotating the hands, not the arrow.
                    if (dirArrow_.Group == (int)MovementGroup.MGROUP_WALL_PLANE)
                    {
                        type = InfType.INF_DIR_HAND;
                    }
                    else
                    {
                        // Example: an arrow with fill 1, a starting hand with fill 4 and no end
                        // hand give INF_DIR_ARROW | INF_HAND_BEFORE_MOVE | INF_DIR_HAND = 11,
                        // which CalcAndSet_Direction sends to rotateHandAndArrow.
                        type |= InfType.INF_DIR_ARROW;

                        if (handBeforeMove_ != null)
                        {
                            type |= InfType.INF_HAND_BEFORE_MOVE;
                        }
                        if (handAfterMove_ != null)
                        {
                            type |= InfType.INF_HAND_AFTER_MOVE;
                        }
                        if ((handAfterMove_ != null && handAfterMove_.Fill > 3)
                            || (handBeforeMove_ != null && handBeforeMove_.Fill > 3))
                        {
                            if (dirArrow_.Fill != (int)Symbol.WhichHand.HAND_BOTH)
                            {
                                type |= InfType.INF_DIR_HAND;
                            }
                        }

                        // Both-hands sync requires a shared or parallel arrow pair, and a matching
                        // fill within one of the hand pairs.
                        if ((dirArrow_.Fill == (int)Symbol.WhichHand.HAND_BOTH) || ((dirArrow_.Complement != null) && (dirArrow_.Rotation == dirArrow_.Complement.Rotation)))
                        {
                            if ((handAfterMove_ != null && handAfterMove_.Complement != null
                                && handAfterMove_.Fill == handAfterMove_.Complement.Fill)
                                || (handBeforeMove_ != null && handBeforeMove_.Complement != null
                                && handBeforeMove_.Fill == handBeforeMove_.Complement.Fill))
                            {
                                type |= InfType.INF_SYNC_BOTH_HANDS;
                            }
                        }
                    }
                }
            }

            return type;
        }

        // 写像
        public SWSign FlipHolizontally()
        {
            // Returns a new empty SWSign. The current sign is neither read nor changed.
            return new SWSign();
        }

        public List<Symbol> findArrow()
        {
            // Collects every movement symbol outside groups 1 and 2, whatever its rotation. The
            // plural and modifier code use this list to find the arrows they copy, resize or
            // decorate.
            List<Symbol> ret = new List<Symbol>();

            foreach (Symbol sym in symbols_)
            {
                if (sym.Category == (int)CategoryName.CATEGORY_MOVEMENT)
                {
                    if (sym.Group != 1 && sym.Group != 2)
                    {
                        ret.Add(sym);
                    }
                }
            }

            return ret;
        }

        public int getDirectionForType4OneArrow(string src, string dest, Symbol arrow)
        {
            int result = 0;

            // Unlike getDirection, an empty source never depends on originalRotation_, and no
            // branch returns DIR_FORWARD, so a move from "1" to "2" gives 0.
            if (((src == "1") || (src == "")) && (dest == "R"))
            {
                result = (int)Direction.DIR_RIGHT_FORWARD;
            }
            else if (((src == "1") || (src == "")) && (dest == "L"))
            {
                result = (int)Direction.DIR_LEFT_FORWARD;
            }
            else if ((src == "R" && (dest == "1" || dest == "")) || (src == "2" && dest == "L"))
            {
                result = (int)Direction.DIR_LEFT_BACKWARD;
            }
            else if ((src == "L" && (dest == "1" || dest == "")) || (src == "2" && dest == "R"))
            {
                result = (int)Direction.DIR_RIGHT_BACKWARD;
            }
            else if (((src == "2")) && (dest == "1" || dest == ""))
            {
                result = (int)Direction.DIR_BACKWARD;
            }
            else if (src == "L" && dest == "R")
            {
                result = (int)Direction.DIR_RIGHT;
            }
            else if (src_ == "R" && dest_ == "L")
            {
                result = (int)Direction.DIR_LEFT;
            }
            else
            {
                result = 0;
            }

            return result;
        }

        public int getDirectionForType4TwoArrow(string src, string dest, Symbol arrow)
        {
            int result = 0;

            // Rotations 5/13/3/11 point away or up, and 1/9/7/15 point toward the viewer or down.
            // Each group maps to a different new rotation.
            if (arrow.Rotation == 5 || arrow.Rotation == 13 || arrow.Rotation == 3 || arrow.Rotation == 11)  //目的地が上，または奥
            {
                // Example: an arrow at rotation 5 with src "1" and dest "R" gives
                // DIR_LEFT_BACKWARD (4). The same move with an arrow at rotation 1 gives
                // DIR_RIGHT_FORWARD (8). Rotations that are in neither group give 0.
                if ((src == "R" && (dest == "1" || dest == "")) || (((src == "1") || (src == "")) && dest == "R") || (src == "2" && dest == "L"))
                {
                    result = (int)Direction.DIR_LEFT_BACKWARD;
                }
                else if ((src == "L" && (dest == "1" || dest == "")) || (((src == "1") || (src == "")) && dest == "L") || (src == "2" && dest == "R"))
                {
                    result = (int)Direction.DIR_RIGHT_BACKWARD;
                }
                else if (src == "2" && (dest_ == "1" || dest_ == ""))
                {
                    result = (int)Direction.DIR_FORWARD;
                }
            }
            else if (arrow.Rotation == 1 || arrow.Rotation == 9 || arrow.Rotation == 7 || arrow.Rotation == 15)//起点が上，または手前
            {
                if ((src == "R" && (dest == "1" || dest == "")) || (((src == "1") || (src == "")) && dest == "R") || (src == "2" && dest == "L"))
                {
                    result = (int)Direction.DIR_RIGHT_FORWARD;
                }
                else if ((src == "L" && (dest == "1" || dest == "")) || (((src == "1") || (src == "")) && dest == "L") || (src == "2" && dest == "R"))
                {
                    result = (int)Direction.DIR_LEFT_FORWARD;
                }
                else if (src == "2")
                {
                    if (dest_ == "1" || dest_ == "")
                    {
                        result = (int)Direction.DIR_BACKWARD;
                    }
                }
            }
            return result;
        }

        public int getDirectionForType4(string src, string dest, Symbol arrow)
        {
            // Source and destination are normalised to "R"/"L" first, as in getDirection.
            int result = 0;

            int pos = RorL(src);
            if (pos < 0)
            {
                src = "L";
            }
            else if (pos > 0)
            {
                src = "R";
            }
            pos = RorL(dest);
            if (pos < 0)
            {
                dest = "L";
            }
            else if (pos > 0)
            {
                dest = "R";
            }

            // The one-arrow or two-arrow table is chosen by whether the arrow has a Complement.
            // That link is set by inferSymbolOrder only when it found exactly two direction
            // arrows.
            if (arrow.Complement == null)//矢印が一個の場合
            {
                result = getDirectionForType4OneArrow(src, dest, arrow);
            }
            else//矢印が二つの場合
            {
                result = getDirectionForType4TwoArrow(src, dest, arrow);
                // The first result is overwritten, so only the complement arrow decides the value
                // returned.
                result = getDirectionForType4TwoArrow(src, dest, arrow.Complement);
            }
            return result;
        }

        public void rotateArrowForType4(Symbol arrow)
        {
            // SSS 文字列を更新しておく
            arrow.getSSSstr();
            if (arrow.Complement == null)
            {
                // src_ and dest_ are passed as stored, without the R/L normalisation that
                // getDirectionForType4 does. Aliases such as "x" or "3" therefore match no branch
                // and give 0, which keeps the current rotation.
                int newDirection = getDirectionForType4OneArrow(src_, dest_, arrow);
                if ((newDirection != 0) && (newDirection != arrow.Rotation))
                {
                    arrow.setRotation(newDirection);
                }
            }
            else//矢印が二つの場合
            {
                // Each arrow is looked up with its own rotation, so the two arrows of a pair may
                // end up with different directions.
                int newDirection = getDirectionForType4TwoArrow(src_, dest_, arrow);
                int newDirection2 = getDirectionForType4TwoArrow(src_, dest_, arrow.Complement);
                if ((newDirection != 0) && (newDirection != arrow.Rotation))
                {
                    arrow.setRotation(newDirection);
                }
                if ((newDirection2 != 0) && (newDirection2 != arrow.Complement.Rotation))
                {
                    arrow.Complement.setRotation(newDirection2);
                }
            }

        }

        public void setHandPosForType4(Symbol arrow)
        {
            // With one arrow, the layout applies only when the sign has exactly two hand symbols.
            // The one that is not handAfterMove_ is passed as hand A. OriginalRotation here is the
            // Symbol's own property, not this class's originalRotation_ field.
            if (arrow.Complement == null)//矢印が一つの場合
            {
                List<int> handIndexes = new List<int>();
                for (int i = 0; i < symbols_.Count; i++)
                {
                    if (symbols_[i].Category == (int)CategoryName.CATEGORY_HAND)
                    {
                        handIndexes.Add(i);
                    }
                }
                if (handIndexes.Count == 2)
                {
                    if ((symbols_[handIndexes[0]] != handAfterMove_))
                    {
                        setHandPosForType4OneArrow(symbols_[handIndexes[0]], symbols_[handIndexes[1]], arrow);
                    }
                    else
                    {
                        setHandPosForType4OneArrow(symbols_[handIndexes[1]], symbols_[handIndexes[0]], arrow);
                    }
                }
            }
            else//矢印は二つの場合
            {
                if (handAfterMove_.Complement != null)
                {
                    // For vertical original rotations the hand with the smaller Y is passed as
                    // hand A; for horizontal ones the hand with the smaller X is.
                    if (arrow.OriginalRotation == 1 || arrow.OriginalRotation == 5 || arrow.OriginalRotation == 9 || arrow.OriginalRotation == 13)
                    {
                        if (handAfterMove_.Y < handAfterMove_.Complement.Y)
                        {
                            setHandPosForType4TwoArrow(handAfterMove_, handAfterMove_.Complement);
                        }
                        else
                        {
                            setHandPosForType4TwoArrow(handAfterMove_.Complement, handAfterMove_);
                        }
                    }
                    else if (arrow.OriginalRotation == 3 || arrow.OriginalRotation == 7 || arrow.OriginalRotation == 11 || arrow.OriginalRotation == 15)
                    {
                        if (handAfterMove_.X < handAfterMove_.Complement.X)
                        {
                            setHandPosForType4TwoArrow(handAfterMove_, handAfterMove_.Complement);
                        }
                        else
                        {
                            setHandPosForType4TwoArrow(handAfterMove_.Complement, handAfterMove_);
                        }
                    }
                }
            }
        }

        public void setHandPosForType4OneArrow(Symbol handA, Symbol handB, Symbol arrow)
        {
            // One-arrow layout: for a move out from the signer, hand B is placed below and to the
            // right of hand A. For a move inward, hand A is placed below hand B.
            if ((src_ == "1" || src_ == "") && dest_ == "R" || (src_ == "1" || src_ == "") && dest_ == "L")
            {
                handB.X = handA.X + handA.Width;
                handB.Y = handA.Y + handA.Height;
            }
            else if (src_ == "R" && (dest_ == "1" || dest_ == "") || (src_ == "L" && (dest_ == "1" || dest_ == "")) || (src_ == "2" && dest_ == "R" || (src_ == "2" && dest_ == "L")))
            {
                handB.X = handA.X + handA.Width;
                handA.Y = handB.Y + handB.Height;
            }

            // Horizontal originals then move hand A across hand B: to the right for 3 and 11, to
            // the left for 7 and 15. Example: A at X 20 with width 30, B with width 25, rotation 3
            // and a move from 1 to R put A at X 75.
            if (arrow.OriginalRotation == 3 || arrow.OriginalRotation == 11)
            {
                if ((src_ == "1" || src_ == "") && dest_ == "R" || (src_ == "L" && (dest_ == "1" || dest_ == "") || (src_ == "2" && dest_ == "R")))
                {
                    handA.X = handA.X + handA.Width + handB.Width;
                }
            }
            else if (arrow.OriginalRotation == 7 || arrow.OriginalRotation == 15)
            {
                if (((src_ == "1" || src_ == "") && dest_ == "L") || (src_ == "R" && (dest_ == "1" || dest_ == "") || (src_ == "2" && dest_ == "L")))
                {
                    handA.X = handA.X - handA.Width - handB.Width;
                }
            }
        }

        public void setHandPosForType4TwoArrow(Symbol handA, Symbol handB)
        {
            // Example: a move from 1 to R, hand B at X 40 and Y 60 with width 30, and hand A 20
            // high put A at (70, 40), beside B and above it.
            if ((src_ == "1" || src_ == "") && dest_ == "R" || (src_ == "R" && (dest_ == "1" || dest_ == "")) || (src_ == "2" && dest_ == "L"))
            {
                handA.X = handB.X + handB.Width;
                handA.Y = handB.Y - handA.Height;
            }
            else if ((src_ == "1" || src_ == "") && dest_ == "L" || (src_ == "L" && (dest_ == "1" || dest_ == "")) || (src_ == "2" && dest_ == "R"))
            {
                handB.X = handA.X + handA.Width;
                handB.Y = handA.Y + handA.Height;
            }
        }

        public void rotateHandForType4(Symbol arrow)
        {
            // The end hand turns one step, in opposite senses for vertical originals (1, 5) and
            // horizontal ones (3, 7). Original rotations of 9 and above are not in these lists, so
            // they turn nothing.
            if (handAfterMove_.Fill > 3)
            {
                if (arrow.OriginalRotation == 1 || arrow.OriginalRotation == 5)
                {
                    if ((src_ == "1" || src_ == "") && dest_ == "R" || (src_ == "R" && (dest_ == "1" || dest_ == "") || (src_ == "2" && dest_ == "L")))
                    {
                        handAfterMove_.rotateCW();
                    }
                    else if ((src_ == "1" || src_ == "") && dest_ == "L" || (src_ == "L" && (dest_ == "1" || dest_ == "")) || (src_ == "2" && dest_ == "R"))
                    {
                        handAfterMove_.rotateCCW();
                    }
                }
                else if (arrow.OriginalRotation == 3 || arrow.OriginalRotation == 7)
                {
                    if ((src_ == "1" || src_ == "") && dest_ == "R" || (src_ == "R" && (dest_ == "1" || dest_ == "") || (src_ == "2" && dest_ == "L")))
                    {
                        handAfterMove_.rotateCCW();
                    }
                    else if ((src_ == "1" || src_ == "") && dest_ == "L" || (src_ == "L" && (dest_ == "1" || dest_ == "")) || (src_ == "2" && dest_ == "R"))
                    {
                        handAfterMove_.rotateCW();
                    }
                }
            }
            if (handAfterMove_.Complement != null && handAfterMove_.Complement.Fill > 3)
            {
                // With one arrow, the other hand follows that arrow too.
                Symbol arrow2 = arrow.Complement ?? arrow;
                // The complement hand uses the same rules as the end hand, but tests the second
                // arrow's original rotation when there is one.
                if (arrow2.OriginalRotation == 1 || arrow2.OriginalRotation == 5)
                {
                    if ((src_ == "1" || src_ == "") && dest_ == "R" || (src_ == "R" && (dest_ == "1" || dest_ == "") || (src_ == "2" && dest_ == "L")))
                    {
                        handAfterMove_.Complement.rotateCW();
                    }
                    else if ((src_ == "1" || src_ == "") && dest_ == "L" || (src_ == "L" && (dest_ == "1" || dest_ == "")) || (src_ == "2" && dest_ == "R"))
                    {
                        handAfterMove_.Complement.rotateCCW();
                    }
                }
                else if (arrow2.OriginalRotation == 3 || arrow2.OriginalRotation == 7)
                {
                    if ((src_ == "1" || src_ == "") && dest_ == "R" || (src_ == "R" && (dest_ == "1" || dest_ == "") || (src_ == "2" && dest_ == "L")))
                    {
                        handAfterMove_.Complement.rotateCCW();
                    }
                    else if ((src_ == "1" || src_ == "") && dest_ == "L" || (src_ == "L" && (dest_ == "1" || dest_ == "")) || (src_ == "2" && dest_ == "R"))
                    {
                        handAfterMove_.Complement.rotateCW();
                    }
                }
            }

            setHandPosForType4(arrow);
        }

        public void filipHorizonalAllHand()
        {
            // Hands are collected first and then changed. Only rotation and side change; the X and
            // Y of each hand stay as they were.
            List<Symbol> hands = new List<Symbol>();

            foreach (Symbol sym in symbols_)
            {
                if (sym.Category == (int)CategoryName.CATEGORY_HAND)
                {
                    hands.Add(sym);
                }
            }

            for (int i = 0; i < hands.Count; i++)
            {
                // Mirrors a hand rotation over the 1..16 range and keeps it in range. Example:
                // rotation 1 gives (1+7)%16+1 = 9, and 9 gives (16%16)+1 = 1, so the two halves
                // swap.
                hands[i].setRotation((hands[i].Rotation + 7) % 16 + 1);
                // The Hand value is swapped too, so that 1 and 2 exchange. Any other value, 0
                // included, becomes 1.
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

        public void changeArrowFill(Symbol arrow, int rotation)
        {
            // Rotations 2 to 4 make a left-fill arrow right-filled, and rotations 6 to 8 make a
            // right-fill arrow left-filled. Fill 3 and rotations 1 and 5 keep their fill. Because
            // getHandRect chooses hands by fill, this decides which hand the arrow is placed
            // against next.
            if (2 <= rotation && rotation <= 4 && arrow.Fill == (int)Symbol.WhichHand.HAND_LEFT)
            {
                arrow.Fill = (int)Symbol.WhichHand.HAND_RIGHT;
            }
            else if (6 <= rotation && rotation <= 8 && arrow.Fill == (int)Symbol.WhichHand.HAND_RIGHT)
            {
                arrow.Fill = (int)Symbol.WhichHand.HAND_LEFT;
            }
        }

        public void setArrowPosForType4(Symbol arrow, int rotation, Rectangle handRect)
        {
            int arrowWidth = arrow.Width;
            int arrowHeight = arrow.Height;

            // An arrow whose direction did not change keeps its original position.
            if (rotation != arrow.OriginalRotation)
            {
                // This reverses setArrowPosForType1: here rotation 5 puts the arrow above the hand
                // box and rotation 1 puts it below. Example: a box with left 10, width 60 and top
                // 50, and an arrow 20 by 30, give X 30 and Y 20 for rotation 5.
                switch (rotation)
                {
                    case 1:
                        arrow.X = (int)(handRect.left + 0.5 * (handRect.width - arrowWidth));
                        // The +1 leaves a gap of one unit between the hands and an arrow placed
                        // below them.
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

        public void sideSwapHandX()
        {
            List<int> handIndexes = new List<int>();

            for (int i = 0; i < symbols_.Count; i++)
            {
                if (symbols_[i].Category == (int)CategoryName.CATEGORY_HAND)
                {
                    handIndexes.Add(i);
                }
            }

            if (handIndexes.Count == 2)
            {
                swapSymbolPos_X(symbols_[handIndexes[0]], symbols_[handIndexes[1]]);
            }
        }

        public void swapSymbolPos_X(Symbol symbol1, Symbol symbol2)
        {
            int tmpX = symbol1.X;
            // This is not a plain swap: each hand is shifted by the other's width. Example: widths
            // 30/20 at X 10/50 give X 70/40.
            symbol1.X = symbol2.X + symbol2.Width;
            symbol2.X = tmpX + symbol1.Width;
        }

        public bool filipHorizonalHandFlag(int orginal_fill)
        {
            // Example: an original rotation of 1 with fill 1 and a move from 1 to R returns true,
            // and the same move with fill 2 returns false. Rotations 3 and 11 test only a right
            // fill, and 7 and 15 only a left fill.
            if (originalRotation_ == 1 || originalRotation_ == 9)
            {
                if (orginal_fill == (int)Symbol.WhichHand.HAND_RIGHT)
                {
                    if (src_ == "R" && (dest_ == "1" || dest_ == "") || (src_ == "1" || src_ == "") && dest_ == "R" || (src_ == "2" && (dest_ == "1" || dest_ == "")) || (src_ == "2" && dest_ == "L"))
                    {
                        return true;
                    }
                }
                else if (orginal_fill == (int)Symbol.WhichHand.HAND_LEFT)
                {
                    if ((src_ == "L" && (dest_ == "1" || dest_ == "")) || ((src_ == "1" || src_ == "") && dest_ == "L") || (src_ == "2" && (dest_ == "1" || dest_ == "")) || (src_ == "2" && dest_ == "R"))
                    {
                        return true;
                    }
                }
            }
            else if (originalRotation_ == 5 || originalRotation_ == 13)
            {
                if (orginal_fill == (int)Symbol.WhichHand.HAND_RIGHT)
                {
                    if (src_ == "L" && (dest_ == "1" || dest_ == "") || (src_ == "1" || src_ == "") && dest_ == "L" || (src_ == "2" && (dest_ == "1" || dest_ == "")) || (src_ == "2" && dest_ == "R"))
                    {
                        return true;
                    }
                }
                else if (orginal_fill == (int)Symbol.WhichHand.HAND_LEFT)
                {
                    if ((src_ == "R" && (dest_ == "1" || dest_ == "")) || ((src_ == "1" || src_ == "") && dest_ == "R" || (src_ == "2" && (dest_ == "1" || dest_ == "")) || (src_ == "2" && dest_ == "L")))
                    {
                        return true;
                    }
                }
            }
            else if (originalRotation_ == 3 || originalRotation_ == 11)  //方向矢印が上か，または奥
            {
                if (orginal_fill == (int)Symbol.WhichHand.HAND_RIGHT)
                {
                    if ((src_ == "1" || src_ == "") && dest_ == "R" || (src_ == "L" && (dest_ == "1" || dest_ == "")) || (src_ == "2" && dest_ == "R") || (src_ == "L" && dest_ == "R"))
                    {
                        // For sideways arrows only the X positions are swapped here, and the
                        // caller then mirrors every hand as well.
                        sideSwapHandX();
                        return true;
                    }
                }
            }
            else if (originalRotation_ == 7 || originalRotation_ == 15)  //方向矢印が下側，または手前
            {
                if (orginal_fill == (int)Symbol.WhichHand.HAND_LEFT)
                {
                    if ((src_ == "R" && (dest_ == "1" || dest_ == "")) || ((src_ == "1" || src_ == "") && dest_ == "L" || (src_ == "2" && dest_ == "L") || (src_ == "R" && dest_ == "L")))
                    {
                        sideSwapHandX();
                        return true;
                    }
                }
            }
            return false;
        }

        public void filipHorizonalHand_ForType4(Symbol arrow)
        {
            // This is called after rotateArrowForType4 has set the new rotation, but the flag test
            // uses originalRotation_, so the decision rests on the arrow's starting direction and
            // its fill at entry.
            int orginal_Fill = arrow.Fill;

            if (filipHorizonalHandFlag(orginal_Fill))
            {
                filipHorizonalAllHand();
            }
        }

        public void setArrowPosAndFillForType4(Symbol arrow)
        {
            // Folds rotation 1..16 down to 1..8 before the fill and position rules, so 11 is
            // treated like 3 and 15 like 7.
            int rotation = (arrow.Rotation - 1) % 8 + 1;
            // The fill is changed before the hand box is measured, so the box below is taken from
            // the hand that the new fill selects.
            changeArrowFill(arrow, rotation);

            Rectangle handRect = getHandRect(arrow);

            // A left edge below int.MaxValue means at least one hand matched the arrow's fill.
            // Otherwise the arrow keeps its position.
            if (arrow != null && handRect.left < int.MaxValue)
            {
                setArrowPosForType4(arrow, rotation, handRect);
            }

            if (arrow.Complement != null)
            {
                // The complement arrow is folded to 1..8 on its own, because in the two-arrow case
                // each arrow may have been given a different direction.
                int e_rotation = (arrow.Complement.Rotation - 1) % 8 + 1;
                changeArrowFill(arrow.Complement, e_rotation);

                Rectangle handRect_E = getHandRect(arrow.Complement);

                if (handRect_E.left < int.MaxValue)
                {
                    setArrowPosForType4(arrow.Complement, e_rotation, handRect_E);
                }
            }

        }

        public void setPlural_AllSymbolIncrease()
        {
            // The sign's box is measured once, before any copy exists. Copies are collected in a
            // separate list so the loop over symbols_ does not see them, and an empty sign adds
            // nothing.
            List<Symbol> additionSymbols = new List<Symbol>();
            Rectangle signRect = getSignRect();

            for (int i = 0; i < symbols_.Count; i++)
            {
                Symbol copySymbol = symbols_[i].Clone();
                // Plural by repetition: every symbol is copied one full sign width to the right,
                // which doubles the sign.
                copySymbol.X += signRect.width;
                additionSymbols.Add(copySymbol);
            }

            for (int i = 0; i < additionSymbols.Count; i++)
            {
                symbols_.Add(additionSymbols[i]);
            }
        }

        public void setPlural_ArrowIncrease()
        {
            List<Symbol> additionArrows = new List<Symbol>();
            List<Symbol> arrows = findArrow();

            for (int i = 0; i < arrows.Count; i++)
            {
                if (arrows[i].Rotation == 3 || arrows[i].Rotation == 7 || arrows[i].Rotation == 11 || arrows[i].Rotation == 15)
                {
                    // Horizontal arrows move up by half their height and the copies go one height
                    // below. Other arrows move left by half their width and the copies go one
                    // width to the right, so the pair stays centred on the original spot.
                    arrows[i].Y -= (int)(0.5 * arrows[i].Height);
                }
                else
                {
                    arrows[i].X -= (int)(0.5 * arrows[i].Width);
                }
                // The clone is taken after the original has been shifted. Example: a horizontal
                // arrow 20 high at Y 50 moves to 40, and its copy ends at 60.
                additionArrows.Add(arrows[i].Clone());
            }

            for (int i = 0; i < additionArrows.Count; i++)
            {
                if (additionArrows[i].Rotation == 3 || additionArrows[i].Rotation == 7 || additionArrows[i].Rotation == 11 || additionArrows[i].Rotation == 15)
                {
                    additionArrows[i].Y += additionArrows[i].Height;
                }
                else
                {
                    additionArrows[i].X += additionArrows[i].Width;
                }
                symbols_.Add(additionArrows[i]);
            }
        }

        public void setPlural_ThreeDirection_1_3s()
        {
            List<Symbol> normalArrows = new List<Symbol>();
            List<Symbol> arrows = findArrow();

            for (int i = 0; i < arrows.Count; i++)
            {
                // Arrows are cloned before the loop, so the copies added below do not change the
                // list being walked.
                normalArrows.Add(arrows[i].Clone());
            }

            for (int i = 0; i < normalArrows.Count; i++)
            {
                Symbol arrowClone1 = normalArrows[i].Clone();
                Symbol arrowClone2 = normalArrows[i].Clone();
                bool flag = false;
                // Example: height 30 gives X about 21 and Y about 9.
                double X = normalArrows[i].Height * Math.Sin(Math.PI / 4);
                double Y = normalArrows[i].Height - Math.Sin(Math.PI / 4) * normalArrows[i].Height;

                // Only up (1) or down (5) arrows get the two diagonal copies. Arrows in other
                // directions are left as a single arrow.
                if (normalArrows[i].Rotation == (int)Direction.DIR_FORWARD)
                {
                    arrowClone1.setRotation((int)Direction.DIR_LEFT_FORWARD);
                    arrowClone2.setRotation((int)Direction.DIR_RIGHT_FORWARD);
                    flag = true;
                }
                else if (normalArrows[i].Rotation == (int)Direction.DIR_BACKWARD)
                {
                    arrowClone1.setRotation((int)Direction.DIR_LEFT_BACKWARD);
                    arrowClone2.setRotation((int)Direction.DIR_RIGHT_BACKWARD);
                    flag = true;
                }

                if (flag)
                {
                    // The first copy moves left and the second right by X, and both move down by
                    // Y, with both offsets truncated. Example: a height of 30 gives offsets of 21
                    // and 8.
                    arrowClone1.X -= (int)X;
                    arrowClone2.X += (int)X;
                    arrowClone1.Y += (int)Y;
                    arrowClone2.Y += (int)Y;
                    symbols_.Add(arrowClone1);
                    symbols_.Add(arrowClone2);
                }
            }
        }

        public void setPlural_ThreeDirection_3s_1()
        {
            List<Symbol> normalArrows = new List<Symbol>();
            List<Symbol> arrows = findArrow();

            for (int i = 0; i < arrows.Count; i++)
            {
                normalArrows.Add(arrows[i].Clone());
            }

            for (int i = 0; i < normalArrows.Count; i++)
            {
                Symbol arrowClone1 = normalArrows[i].Clone();
                Symbol arrowClone2 = normalArrows[i].Clone();
                double X = normalArrows[i].Height * Math.Sin(Math.PI / 4);
                double Y = normalArrows[i].Height - Math.Sin(Math.PI / 4) * normalArrows[i].Height;

                // Only down arrows (rotation 5) get copies here. The two copies take the diagonals
                // in the opposite order to setPlural_ThreeDirection_1_3s.
                if (normalArrows[i].Rotation == (int)Direction.DIR_BACKWARD)
                {
                    arrowClone1.setRotation((int)Direction.DIR_RIGHT_BACKWARD);
                    arrowClone2.setRotation((int)Direction.DIR_LEFT_BACKWARD);
                    arrowClone1.X -= (int)X;
                    arrowClone2.X += (int)X;
                    arrowClone1.Y += (int)Y;
                    arrowClone2.Y += (int)Y;
                    symbols_.Add(arrowClone1);
                    symbols_.Add(arrowClone2);

                    Symbol.WhichHand whichHand = Symbol.WhichHand.HAND_NONE;

                    if (normalArrows[i].Fill == (int)Symbol.WhichHand.HAND_RIGHT)
                    {
                        whichHand = Symbol.WhichHand.HAND_RIGHT;
                    }
                    else if (normalArrows[i].Fill == (int)Symbol.WhichHand.HAND_LEFT)
                    {
                        whichHand = Symbol.WhichHand.HAND_LEFT;
                    }
                    else if (normalArrows[i].Fill == (int)Symbol.WhichHand.HAND_BOTH)
                    {
                        whichHand = Symbol.WhichHand.HAND_BOTH;
                    }


                    // The starting hand is assumed to exist here. The hand copies follow the side
                    // given by the arrow's fill.
                    if (handBeforeMove_.isHand(whichHand))
                    {
                        Symbol handClone1 = handBeforeMove_.Clone();
                        Symbol handClone2 = handBeforeMove_.Clone();

                        if (handBeforeMove_.Fill > 3)
                        {
                            handClone1.rotateCCW();
                            handClone2.rotateCW();
                        }

                        // The first hand copy sits left of and above the first arrow copy. The
                        // second is offset by its own width from the second arrow copy's X and
                        // also sits above it.
                        handClone1.X = arrowClone1.X - handClone1.Width;
                        handClone2.X = arrowClone2.X + handClone2.Width;
                        handClone1.Y = arrowClone1.Y - handClone1.Height;
                        handClone2.Y = arrowClone2.Y - handClone2.Height;

                        if (whichHand == Symbol.WhichHand.HAND_BOTH && handBeforeMove_.Complement != null)
                        {
                            Symbol handClone3 = handBeforeMove_.Complement.Clone();
                            Symbol handClone4 = handBeforeMove_.Complement.Clone();

                            if (handBeforeMove_.Complement.Fill > 3)
                            {
                                handClone3.rotateCCW();
                                handClone4.rotateCW();
                            }

                            // The offset along the diagonal is a quarter of the gap between the
                            // two hands.
                            double disX = 0.25 * (handBeforeMove_.X - handBeforeMove_.Complement.X) * Math.Cos(Math.PI / 4);
                            double disY = 0.25 * (handBeforeMove_.X - handBeforeMove_.Complement.X) * Math.Sin(Math.PI / 4);
                            // Example: hands 40 apart give disX and disY of 7, from 0.25 × 40 ×
                            // 0.707 truncated. The pair of copies on each arrow then spreads apart
                            // by that amount in opposite directions.
                            handClone1.X = arrowClone1.X - handClone1.Width + (int)disX;
                            handClone2.X = arrowClone2.X + handClone2.Width + (int)disX;
                            handClone3.X = arrowClone1.X - handClone1.Width - (int)disX;
                            handClone4.X = arrowClone2.X + handClone2.Width - (int)disX;
                            handClone1.Y = arrowClone1.Y - handClone1.Height - (int)disY;
                            handClone2.Y = arrowClone2.Y - handClone2.Height + (int)disY;
                            handClone3.Y = arrowClone1.Y - handClone1.Height + (int)disY;
                            handClone4.Y = arrowClone2.Y - handClone2.Height - (int)disY;
                            symbols_.Add(handClone3);
                            symbols_.Add(handClone4);
                        }

                        symbols_.Add(handClone1);
                        symbols_.Add(handClone2);
                    }
                }
            }
        }

        public void setPlural()
        {
            // Only the first matching plural form is used. Position checks come before source and
            // destination.
            if (position_ == "s" || modifier_ == "s" || modifier_ == "**")
            {
                setPlural_ArrowIncrease();
                return;
            }
            if (position_ == "3s")
            {
                setPlural_AllSymbolIncrease();
                return;
            }
            // Example: src "1" with dest "3s" adds two diagonal copies of each up or down arrow.
            // src "3s" with a destination other than "" or "1" adds nothing.
            if ((src_ == "1" || src_ == "") && dest_ == "3s")
            {
                setPlural_ThreeDirection_1_3s();
                return;
            }
            if (src_ == "3s")
            {
                if (dest_ == "" || dest_ == "1")
                {
                    setPlural_ThreeDirection_3s_1();
                }
            }
        }

        public void setModifier()
        {
            SQLiteDataReader reader1 = null;
            SQLiteDataReader reader2 = null;

            try
            {
                // Parameters are added by name and then filled by position, so @1 takes gloss_ and
                // @2 takes modifier_. An empty modifier still runs both queries.
                Database.Command.CommandText = "SELECT * FROM ModifierWithGloss WHERE Gloss=@1 AND Modifier=@2";
                Database.Command.Parameters.Clear();
                Database.Command.Parameters.Add("@1", DbType.String);
                Database.Command.Parameters.Add("@2", DbType.String);
                Database.Command.Parameters[0].Value = gloss_;
                Database.Command.Parameters[1].Value = modifier_;
                reader1 = Database.Command.ExecuteReader();
                // Rows that match the gloss are passed to setModifer_AddOrCahngeSymbol without
                // reading their type column.
                bool matchFlag = false;
                // Gloss-specific modifier rows take priority. The general Modifier table is used
                // only when no row matches the gloss.
                while (reader1.Read())
                {
                    setModifer_AddOrCahngeSymbol(reader1);
                    matchFlag = true;
                }
                reader1.Close();

                if (matchFlag == false)
                {
                    Database.Command.CommandText = "SELECT * FROM Modifier WHERE Modifier=@modifier";
                    Database.Command.Parameters.Clear();
                    Database.Command.Parameters.AddWithValue("@modifier", modifier_);
                    reader2 = Database.Command.ExecuteReader();

                    while (reader2.Read())
                    {
                        // Type values other than these five are ignored. Rows are applied in the
                        // order the reader returns them, so a size change and an added symbol can
                        // combine.
                        switch (reader2["type"].ToString())
                        {
                            case "big":
                                // "big" sets arrow variation 3 and "small" sets 1, and then the
                                // other symbols are pushed aside to fit the new size.
                                setModifier_ArrowsChangeSize(3);
                                break;
                            case "small":
                                setModifier_ArrowsChangeSize(1);
                                break;
                            case "change":
                            case "add":
                                setModifer_AddOrCahngeSymbol(reader2);
                                break;
                            case "plural":
                                setPlural_ArrowIncrease();
                                break;
                        }
                    }
                    reader2.Close();
                }
            }
            catch (Exception)
            {

            }
            // These Close calls cover the exception path, where the Close calls inside the try are
            // skipped. On a normal run both readers have already been closed.
            if (reader1 != null)
            {
                reader1.Close();
            }
            if (reader2 != null)
            {
                reader2.Close();
            }
        }

        public void setModifer_AddOrCahngeSymbol(SQLiteDataReader reader)
        {
            // Builds one symbol from the AddSymbol code and the row's position. An arrow replaces
            // matching arrows and anything else is added; the hand column is not read. A
            // non-numeric position throws out to setModifier's catch, which ends the remaining
            // rows.
            Symbol symbol = new Symbol();
            string strSSS = reader["AddSymbol"].ToString();
            symbol.setSSSParams(strSSS);
            symbol.X = int.Parse(reader["pos_x"].ToString());
            symbol.Y = int.Parse(reader["pos_y"].ToString());

            SymbolSize size = Database.getSymbolSize(strSSS);
            symbol.Width = size.width;
            symbol.Height = size.height;

            if (symbol.isArrow())
            {
                ReplacementModifierSymbol(symbol);
            }
            else
            {
                AddModifierSymbol(symbol);
            }
        }

        public void setModifier_ArrowsChangeSize(int variation)
        {
            List<Symbol> normalArrows = new List<Symbol>();
            List<Symbol> changedArrows = findArrow();

            // The clones keep each arrow's state from before setVariation, so
            // setSymbolsLocation_ForChangeArrowsSize can compare old and new sizes index by index.
            for (int i = 0; i < changedArrows.Count; i++)
            {
                normalArrows.Add(changedArrows[i].Clone());
                changedArrows[i].setVariation(variation);
            }
            setSymbolsLocation_ForChangeArrowsSize(normalArrows, changedArrows);
        }

        public void ReplacementModifierSymbol(Symbol modfierSymbol)
        {
            List<Symbol> changedArrows = new List<Symbol>();
            List<Symbol> normalArrows = new List<Symbol>();
            int i = 0;

            while (i < symbols_.Count)
            {
                // Every arrow whose folded rotation matches the modifier's is replaced. Fill and
                // full rotation come from the old arrow.
                if ((symbols_[i].Rotation % 8 == modfierSymbol.Rotation % 8) && symbols_[i].isArrow())
                {
                    // Example: a modifier at rotation 3 matches arrows at 3 and 11, since both
                    // give 3 modulo 8. Rotations 8 and 16 both give 0 and match each other.
                    Symbol changedArrow = modfierSymbol.Clone();
                    changedArrow.Fill = symbols_[i].Fill;
                    changedArrow.setRotation(symbols_[i].Rotation);

                    // An X or Y of 0 in the modifier row means "keep the old arrow's coordinate".
                    if (modfierSymbol.X == 0)
                    {
                        changedArrow.X = symbols_[i].X;
                    }
                    if (modfierSymbol.Y == 0)
                    {
                        changedArrow.Y = symbols_[i].Y;
                    }
                    changedArrows.Add(changedArrow);
                    normalArrows.Add(symbols_[i]);
                    // After RemoveAt the index is not advanced, so the next element, now at i, is
                    // still checked.
                    symbols_.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            // The replacements are appended at the end, so the replaced arrows move to the end of
            // the symbol order.
            for (int j = 0; j < changedArrows.Count; j++)
            {
                symbols_.Add(changedArrows[j]);
            }

            setSymbolsLocation_ForChangeArrowsSize(normalArrows, changedArrows);
        }

        public void setSymbolsLocation_ForChangeArrowsSize(List<Symbol> OldSymbols, List<Symbol> AddSymbols)
        {
            for (int i = 0; i < OldSymbols.Count; i++)
            {
                for (int j = 0; j < symbols_.Count; j++)
                {
                    // Pairs OldSymbols[i] with AddSymbols[i], so both lists must be the same
                    // length and in the same order.
                    if (symbols_[j] != AddSymbols[i])
                    {
                        // Symbols below the old arrow move down by the height change, and symbols
                        // to its right move right by the width change.
                        if (symbols_[j].Y > OldSymbols[i].Y + OldSymbols[i].Height)
                        {
                            // Example: an old arrow 20 high at Y 50 replaced by one 30 high moves
                            // every symbol whose Y is above 70 down by 10. The X test ignores
                            // height, so a symbol above the arrow but to its right still moves
                            // right.
                            symbols_[j].Y += AddSymbols[i].Height - OldSymbols[i].Height;
                        }
                        if (symbols_[j].X > OldSymbols[i].X)
                        {
                            symbols_[j].X += (AddSymbols[i].Width - OldSymbols[i].Width);
                        }
                    }
                }
            }
        }

        public Symbol setSymbolsLocation_ForAddModifierSymbol(Symbol baseSymbol, Symbol modifierSymbol_Clone)
        {
            string addSSSstr = modifierSymbol_Clone.getSSSstr();
            // Rotations are folded modulo 8, so 8 and 16 become 0 and are handled by the case 0
            // branches.
            int tmpRotation = baseSymbol.Rotation % 8;

            //when modifier（turn) add to "exSecn_丸付き数字_回" ,SSS need rotation
            if (addSSSstr == "03-01-002-01-01-07")
            {
                switch (tmpRotation)
                {
                    case 1:
                    case 5:
                        modifierSymbol_Clone.setRotation(7);
                        break;
                    case 2:
                    case 6:
                        modifierSymbol_Clone.setRotation(8);
                        break;
                    case 3:
                    case 7:
                        modifierSymbol_Clone.setRotation(1);
                        break;
                    case 4:
                    case 0:
                        modifierSymbol_Clone.setRotation(2);
                        break;
                }
            }

            // The modifier is first centred on the base arrow and then moved by the switch below.
            // Example: an arrow at X 40 with width 20 and a modifier 10 wide give a centred X of
            // 45; rotation 1 or 5 then moves it right by 10, to 55.
            int x = baseSymbol.X + (int)(0.5 * baseSymbol.Width);
            int y = baseSymbol.Y + (int)(0.5 * baseSymbol.Height);
            modifierSymbol_Clone.X = x - (int)(0.5 * modifierSymbol_Clone.Width);
            modifierSymbol_Clone.Y = y - (int)(0.5 * modifierSymbol_Clone.Height);


            switch (tmpRotation)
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

        public void AddModifierSymbol(Symbol modifierSymbol)
        {
            // A modifier with both coordinates set is placed as given. Otherwise a copy goes next
            // to every arrow present before the loop.
            if (modifierSymbol.X != 0 && modifierSymbol.Y != 0)
            {
                // The given symbol object itself is added, not a copy. With either coordinate at 0
                // and no arrow in the sign, nothing is added.
                symbols_.Add(modifierSymbol);
            }
            else
            {
                // The count is saved first, so copies added in this loop are not themselves
                // treated as arrows to decorate.
                int count = symbols_.Count;

                for (int i = 0; i < count; i++)
                {
                    if (symbols_[i].isArrow())
                    {
                        // Each arrow gets its own clone, so placing one copy does not move the
                        // others.
                        Symbol addingSymbol = setSymbolsLocation_ForAddModifierSymbol(symbols_[i], modifierSymbol.Clone());
                        symbols_.Add(addingSymbol);
                    }
                }
            }
        }

        public void setSimulutaneous(SWSign nextSign)
        {
            // The current sign hands one side over to the next sign. Left is the default when the
            // position gives no side.
            if (isHalf_of_concurren_ || isSimultaneous_)
            {
                if (position_ == "L" || position_ == "l")
                {
                    setSimultaneous_LeaveLeftOrRightHand(nextSign, Symbol.WhichHand.HAND_LEFT);
                }
                else if (position_ == "R" || position_ == "r")
                {
                    setSimultaneous_LeaveLeftOrRightHand(nextSign, Symbol.WhichHand.HAND_RIGHT);
                }
                else
                {
                    setSimultaneous_LeaveLeftOrRightHand(nextSign, Symbol.WhichHand.HAND_LEFT);
                }
            }
            if (IsSimultaneous)
            {
                // Simultaneous signs are shown under one combined gloss joined by " | ".
                nextSign.gloss_ = gloss_ + " | " + nextSign.gloss_;
            }
        }

        public void setSimultaneous_LeaveLeftOrRightHand(SWSign nextSign, Symbol.WhichHand leaveRorL)
        {
            // This sign's leaving side is collected first, and this may mirror this sign's hands.
            // The next sign is then trimmed, and only the group passed as the right-hand list is
            // moved: the next sign's symbols when the left hand leaves, the collected hands when
            // the right hand leaves.
            List<Symbol> simulHands = setSimlutaneous_NowSign(leaveRorL);
            setSimultaneous_NextSign(nextSign, leaveRorL);

            if (leaveRorL == Symbol.WhichHand.HAND_LEFT)
            {
                setPosition_Simultaneous(simulHands, nextSign.symbols_, nextSign.src_, nextSign.dest_);
            }
            else if (leaveRorL == Symbol.WhichHand.HAND_RIGHT)
            {
                setPosition_Simultaneous(nextSign.symbols_, simulHands, nextSign.src_, nextSign.dest_);
            }

            for (int i = 0; i < simulHands.Count; i++)
            {
                // The collected symbols are cloned again when added, so the next sign does not
                // share Symbol objects with this one, not even the end hand taken without a copy.
                nextSign.symbols_.Add(simulHands[i].Clone());
            }
        }

        public List<Symbol> setSimlutaneous_NowSign(Symbol.WhichHand leaveRorL)
        {
            List<Symbol> nowSignHands = new List<Symbol>();

            // A sign that has an end hand and is not itself simultaneous hands over just one hand:
            // the end hand, or its complement when that one is on the leaving side.
            if (handAfterMove_ != null && !isSimultaneous_)
            {
                if (handAfterMove_.isHand(leaveRorL))
                {
                    nowSignHands.Add(handAfterMove_.Clone());
                }
                else if (handAfterMove_.Complement != null && handAfterMove_.Complement.isHand(leaveRorL))
                {
                    nowSignHands.Add(handAfterMove_.Complement.Clone());
                }
                else
                {
                    // If the end hand belongs to the other side, all hands are mirrored, and the
                    // end hand itself is used without a copy.
                    filipHorizonalAllHand();
                    nowSignHands.Add(handAfterMove_);
                }
            }
            else
            {
                for (int i = 0; i < symbols_.Count; i++)
                {
                    if (symbols_[i].isHand(leaveRorL))
                    {
                        nowSignHands.Add(symbols_[i].Clone());
                    }
                    // Arrows come along only when this sign is itself simultaneous. An arrow on
                    // the other side is left behind.
                    if (isSimultaneous_ && symbols_[i].isArrow())
                    {
                        if (leaveRorL == Symbol.WhichHand.HAND_RIGHT && symbols_[i].Fill == (int)Symbol.WhichHand.HAND_RIGHT)
                        {
                            nowSignHands.Add(symbols_[i].Clone());
                        }
                        else if (leaveRorL == Symbol.WhichHand.HAND_LEFT && symbols_[i].Fill == (int)Symbol.WhichHand.HAND_LEFT)
                        {
                            nowSignHands.Add(symbols_[i].Clone());
                        }
                        else if (symbols_[i].Fill == (int)Symbol.WhichHand.HAND_BOTH)
                        {
                            // A both-hands arrow is split: the copy keeps only the leaving side's
                            // fill and is re-aligned to that side's hand.
                            Symbol anArrownSymbol = symbols_[i].Clone();

                            if (leaveRorL == Symbol.WhichHand.HAND_RIGHT)
                            {
                                anArrownSymbol.Fill = (int)Symbol.WhichHand.HAND_RIGHT;
                            }
                            else if (leaveRorL == Symbol.WhichHand.HAND_LEFT)
                            {
                                anArrownSymbol.Fill = (int)Symbol.WhichHand.HAND_LEFT;
                            }

                            setArrowPosFor_Simultaneous_ExistBothHandArrow(symbols_, anArrownSymbol, leaveRorL);
                            nowSignHands.Add(anArrownSymbol);
                        }
                    }
                }
                if (nowSignHands.Count == 0)
                {
                    // Nothing found for the leaving side: all hands are mirrored and every symbol
                    // is copied, with arrows re-filled for that side.
                    filipHorizonalAllHand();
                    for (int i = 0; i < symbols_.Count; i++)
                    {
                        if (symbols_[i].isArrow())
                        {
                            // For the left side, the horizontal arrows 3 and 7 also swap, to
                            // follow the mirrored hands. For the right side only the fill changes.
                            if (leaveRorL == Symbol.WhichHand.HAND_LEFT)
                            {
                                symbols_[i].Fill = (int)Symbol.WhichHand.HAND_LEFT;
                                if (symbols_[i].Rotation == 3)
                                {
                                    symbols_[i].setRotation(7);
                                }
                                else if (symbols_[i].Rotation == 7)
                                {
                                    symbols_[i].setRotation(3);
                                }
                            }
                            else if (leaveRorL == Symbol.WhichHand.HAND_RIGHT)
                            {
                                symbols_[i].Fill = (int)Symbol.WhichHand.HAND_RIGHT;
                            }
                        }
                        nowSignHands.Add(symbols_[i].Clone());
                    }
                }
            }
            int j = 0;
            while (j < nowSignHands.Count)
            {
                // Category 2 group 1 and category 3 symbol 4 are dropped from the merged sign.
                if (nowSignHands[j].Category == (int)CategoryName.CATEGORY_MOVEMENT && nowSignHands[j].Group == 1)//すべての手の向き
                {
                    nowSignHands.RemoveAt(j);
                }
                else if (nowSignHands[j].Category == (int)CategoryName.CATEGORY_DYNAMICS && nowSignHands[j].Symbnum == 4)//口がまくしたてるように動く
                {
                    nowSignHands.RemoveAt(j);
                }
                else
                {
                    j++;
                }
            }
            return nowSignHands;
        }

        public void setSimultaneous_NextSign(SWSign nextSign, Symbol.WhichHand leaveRorL)
        {
            int i = 0;
            // The same two symbol kinds are removed from the next sign as from the collected list,
            // so neither appears in the merged sign.
            while (i < nextSign.symbols_.Count)
            {
                if (nextSign.symbols_[i].Category == (int)CategoryName.CATEGORY_MOVEMENT && nextSign.symbols_[i].Group == 1)//すべての手の向き
                {
                    nextSign.symbols_.RemoveAt(i);
                }
                else if (nextSign.symbols_[i].Category == (int)CategoryName.CATEGORY_DYNAMICS && nextSign.symbols_[i].Symbnum == 4)//口がまくしたてるように動く
                {
                    nextSign.symbols_.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
            // If every hand of the next sign is on the leaving side, that sign is mirrored instead
            // of losing its hands. Its arrows are re-filled for the other side.
            bool leaveListHandFlag = false;
            for (i = 0; i < nextSign.symbols_.Count; i++)
            {
                if (nextSign.symbols_[i].Category == (int)CategoryName.CATEGORY_HAND)
                {
                    if (nextSign.symbols_[i].isHand(leaveRorL))
                    {
                        leaveListHandFlag = true;
                    }
                    else
                    {
                        leaveListHandFlag = false;
                        break;
                    }
                }
            }
            // The flag is true only when every hand symbol of the next sign is on the leaving
            // side. A sign with no hand symbols leaves it false.
            if (leaveListHandFlag)
            {
                nextSign.filipHorizonalAllHand();
                for (i = 0; i < nextSign.symbols_.Count; i++)
                {
                    if (nextSign.symbols_[i].isArrow())
                    {
                        if (leaveRorL == Symbol.WhichHand.HAND_LEFT)
                        {
                            nextSign.symbols_[i].Fill = (int)Symbol.WhichHand.HAND_RIGHT;
                        }
                        else if (leaveRorL == Symbol.WhichHand.HAND_RIGHT)
                        {
                            nextSign.symbols_[i].Fill = (int)Symbol.WhichHand.HAND_LEFT;
                        }
                    }
                }

                return;
            }
            i = 0;
            // Otherwise the next sign drops its hands and arrows on the leaving side, and a
            // both-hands arrow is narrowed to the remaining side.
            while (i < nextSign.symbols_.Count)
            {
                // A removed symbol shifts the next one into index i, so the index advances only
                // when nothing was removed.
                if (nextSign.symbols_[i].isHand(leaveRorL))
                {
                    nextSign.symbols_.RemoveAt(i);
                }
                else if (nextSign.symbols_[i].isArrow()
                    && ((leaveRorL == Symbol.WhichHand.HAND_LEFT && nextSign.symbols_[i].Fill == (int)Symbol.WhichHand.HAND_LEFT)
                    || (leaveRorL == Symbol.WhichHand.HAND_RIGHT && nextSign.symbols_[i].Fill == (int)Symbol.WhichHand.HAND_RIGHT)))
                {
                    nextSign.symbols_.RemoveAt(i);
                }
                else if (nextSign.symbols_[i].isArrow() && nextSign.symbols_[i].Fill == (int)Symbol.WhichHand.HAND_BOTH)
                {
                    if (leaveRorL == Symbol.WhichHand.HAND_RIGHT)
                    {
                        nextSign.symbols_[i].Fill = (int)Symbol.WhichHand.HAND_LEFT;
                        setArrowPosFor_Simultaneous_ExistBothHandArrow(nextSign.symbols_, nextSign.symbols_[i], Symbol.WhichHand.HAND_LEFT);
                    }
                    else if (leaveRorL == Symbol.WhichHand.HAND_LEFT)
                    {
                        nextSign.symbols_[i].Fill = (int)Symbol.WhichHand.HAND_RIGHT;
                        setArrowPosFor_Simultaneous_ExistBothHandArrow(nextSign.symbols_, nextSign.symbols_[i], Symbol.WhichHand.HAND_RIGHT);
                    }
                    // The narrowed arrow stays in the list, so the index moves past it.
                    i++;
                }
                else
                {
                    i++;
                }
            }
        }

        public void setArrowPosFor_Simultaneous_ExistBothHandArrow(List<Symbol> symbols, Symbol arrow, Symbol.WhichHand RightOrLeft)
        {
            Symbol hand = new Symbol();
            bool containsHand = false;
            // Only the first hand on the given side is used, and only through a copy, so the hand
            // itself never moves.
            for (int i = 0; i < symbols.Count; i++)
            {
                if (symbols[i].isHand(RightOrLeft))
                {
                    hand = symbols[i].Clone();
                    containsHand = true;
                    break;
                }
            }

            if (containsHand)
            {
                // Only X changes here; Y stays. Example: rotation 1 with a hand at X 40 and width
                // 30 and an arrow 10 wide gives X = 40 + 15 - 5 = 50. Rotation 3 puts the arrow's
                // right edge on the hand's left edge, and rotations above 8 change nothing.
                switch (arrow.Rotation)
                {
                    case 1:
                    case 5:
                        arrow.X = hand.X + (int)(0.5 * hand.Width - 0.5 * arrow.Width);
                        break;
                    case 2:
                    case 4:
                        arrow.X = hand.X + (int)(0.5 * hand.Width - arrow.Width);
                        break;
                    case 8:
                    case 6:
                        arrow.X = hand.X + (int)(0.5 * hand.Width);
                        break;
                    case 3:
                        arrow.X = hand.X - arrow.Width;
                        break;
                    case 7:
                        arrow.X = hand.X + hand.Width;
                        break;
                }
            }
        }

        public void setPosition_Simultaneous(List<Symbol> leftHads, List<Symbol> rightHands, string next_src, string next_dest)
        {
            Rectangle leftRect = getSymbolsRect(leftHads);
            Rectangle rightRect = getSymbolsRect(rightHands);

            int disX = 0;
            int disY = 0;

            // The right-hand group moves so its left edge meets the left group's right edge.
            // Vertically it depends on direction: toward the left it sits below, toward the right
            // above, and otherwise the bottom edges line up.
            if (((next_src == "" || next_src == "1") && next_dest == "L") || (next_src == "L" && (next_dest == "1" || next_dest == "")))
            {
                // Example: a left group at left 0 with width 50 and a right group starting at X 10
                // give disX = 50 - 10 = 40, so the right group then starts at X 50.
                disX = leftRect.width - (rightRect.left - leftRect.left);
                disY = leftRect.height - (rightRect.top - leftRect.top);
            }
            else if (((next_src == "1" || next_src == "") && next_dest == "R") || (next_src == "R" && (next_dest == "1" || next_dest == "")))
            {
                disX = leftRect.width - (rightRect.left - leftRect.left);
                disY = leftRect.top - rightRect.top - rightRect.height;
            }
            else
            {
                disX = leftRect.width - (rightRect.left - leftRect.left);
                disY = leftRect.top + leftRect.height - rightRect.top - rightRect.height;
            }

            for (int i = 0; i < rightHands.Count; i++)
            {
                rightHands[i].X += disX;
                rightHands[i].Y += disY;
            }
        }

        public Rectangle getSymbolsRect(List<Symbol> symbols)
        {
            // Also measures mixed lists of hands and arrows, because setPosition_Simultaneous
            // passes whole symbol lists to it.
            int left = int.MaxValue, right = int.MinValue, top = int.MaxValue, bottom = int.MinValue;
            Rectangle rect;

            for (int i = 0; i < symbols.Count; i++)
            {
                if (symbols[i].X < left)
                {
                    left = symbols[i].X;
                }
                if (symbols[i].Y < top)
                {
                    top = symbols[i].Y;
                }
                // Inclusive bounds, as in getHandRect. An empty list returns overflowed sizes.
                if (symbols[i].X + symbols[i].Width - 1 > right)
                {
                    right = symbols[i].X + symbols[i].Width - 1;
                }
                if (symbols[i].Y + symbols[i].Height - 1 > bottom)
                {
                    bottom = symbols[i].Y + symbols[i].Height - 1;
                }
            }


            rect.left = left;
            rect.top = top;
            rect.width = right - left + 1;
            rect.height = bottom - top + 1;

            return rect;
        }
    }
}
