/*
 * Scores how alike two signs are, each given as an array of symbols with a position and symbol
 * codes. DictSymbol.SimilarityTo starts a symbol pair at 1000 and subtracts penalties for
 * differing category, group, symbol, variation, fill, rotation and distance. It relies on a lazily
 * built static table of similar hand shapes and on a table of fill/rotation pairs that count as
 * the same hand. DictSign.SimilarityTo moves CAT_HEAD_FACE symbols to the tail of both signs'
 * arrays in place and fills a score table for the other symbols. searchMaxSim then finds the best
 * one-to-one pairing through instance fields set just before it runs, and the result is adjusted
 * by count and head penalties, scaled by 1/1000 and clamped at zero.
 */
using System;
using System.Collections.Generic;

namespace DalveVex {
    /// シンボルのベクトル。辞書のサインを定義するのに使用する。
    struct DictSymbol {
        // シンボルの位置を無視するか
        public static bool ignoreSymbolLocation = false;
        // 座標
        public short x;
        public short y;
        // カテゴリ
        public byte category;
        // グループ
        public byte group;
        // シンボル
        public byte symbol;
        // バリエーション
        public byte variation;
        // fill
        public byte fill;
        // rotation
        public byte rotation;
        // hand
        public byte hand;
        // 類似した手型のグループを示す配列（0で区切る）。
        private static int[] _similarHandShapeGroups = {
            1, 2, 12, 13, 14, 0, 3, 5, 0, 4, 6, 0, 7, 8, 9, 11, 0, 15, 16, 19, 22, 26, 0, 17, 25, 0, 
            20, 21, 0, 23, 24, 0, 27, 28, 29, 30, 0, 31, 32, 33, 36, 40, 46, 47, 48, 51, 53, 0,
            34, 35, 41, 0, 37, 38, 0, 42, 43, 0, 55, 56, 57, 58, 59, 60, 61, 0, 63, 64, 0,
            65, 67, 0, 66, 68, 0, 69, 70, 71, 72, 0, 75, 152, 183, 201, 260, 261, 0,
            77, 78, 91, 92, 93, 94, 95, 96, 111, 113, 128, 130, 0, 79, 80, 81, 82, 84, 85, 86, 87, 0,
            89, 90, 0, 99, 100, 101, 0, 103, 109, 110, 0, 104, 105, 0, 115, 116, 0, 117, 118, 0,
            107, 108, 0, 112, 114, 121, 122, 0, 119, 120, 0, 124, 125, 126, 127, 0, 129, 131, 0,
            135, 136, 141, 142, 143, 0, 147, 148, 149, 150, 151, 0, 153, 154, 0, 159, 160, 0,
            161, 162, 0, 165, 166, 0, 170, 171, 0, 173, 174, 0,
            177, 178, 181, 182, 0, 188, 189, 190, 191, 192, 0,
            193, 194, 0, 195, 196, 0, 197, 198, 0, 199, 200, 0,
            246, 247, 248, 249, 250, 251, 0,
        };

        /// <summary>
        /// Symbol count of each group. Summing the counts of the groups before a symbol's group
        /// gives its flat index: group 3, symbol 5 gives 14 + 16 + 5 = 35.
        /// </summary>
        static int[] nSymbolsInGroup = { 14, 16, 38, 8, 58, 30, 22, 19, 40, 16 };

        // fillとrotationの組み合わせで，向きは違うけど手型は同じになるもの
        static int[,] fillAndRot = { { 2, 15 }, { 4, 3 }, // HC1
                                    { 2, 7 }, { 4, 11 },  // HC2
                                    { 2, 3 }, { 6, 3 },   // HC3
                                    { 2, 11 }, { 6, 11 }, // HC4
                                    { 1, 3 }, { 5, 3 },   // HC5
                                    { 1, 11 }, { 5, 11 }, // HC6
                                    { 3, 3 }, { 5, 15 },  // HC7
                                    { 3, 11 }, { 5, 7 },  // HC8
                                    };

        /// <summary>
        /// Built lazily on the first similarHandShapes call, mapping flat index to group number.
        /// </summary>
        static Dictionary<int, int> _similarHandGroup = null;

        // ISWAから生成
        public DictSymbol(ISWA iswa) {
            // Narrowing casts: in an unchecked context, values beyond the short or byte range wrap
            // rather than throw.
            x = (short)iswa.Left;
            y = (short)iswa.Top;
            category = (byte)iswa.Category;
            group = (byte)iswa.Group;
            symbol = (byte)iswa.Symbol;
            variation = (byte)iswa.Variation;
            fill = (byte)iswa.Fill;
            rotation = (byte)iswa.Rotation;
            hand = (byte)iswa.Hand;
        }

        /// 手型の類似度を推定するときに使用する。
        public int Subgroup {
            get {
                // Only CAT_HAND symbols in groups 6 to 9 are split by symbol range; everything
                // else stays 1. Example: group 6, symbol 20 falls past 19 and up to 22, giving 3.
                // SimilarityTo charges 200 when two hand symbols share a group but differ in this
                // value.
                int subgroup = 1;
                if (category == ISWA.CAT_HAND) {
                    switch (group) {
                        case 6:
                            // The empty branch keeps the default subgroup 1 for the lowest symbol
                            // range.
                            if (symbol <= 12) { }
                            else if (symbol <= 19) { subgroup = 2; }
                            else if (symbol <= 22) { subgroup = 3; }
                            else if (symbol <= 26) { subgroup = 4; }
                            else if (symbol <= 30) { subgroup = 5; }
                            else { subgroup = 6; }
                            break;
                        case 7:
                            if (symbol <= 10) { }
                            else if (symbol <= 12) { subgroup = 2; }
                            else if (symbol <= 16) { subgroup = 3; }
                            else if (symbol <= 19) { subgroup = 4; }
                            else if (symbol <= 20) { subgroup = 5; }
                            else { subgroup = 6; }
                            break;
                        case 8:
                            if (symbol <= 12) { }
                            else { subgroup = 2; }
                            break;
                        case 9:
                            if (symbol <= 15) {
                            } else {
                                subgroup = 2;
                            }
                            break;
                    }
                }
                return subgroup;
            }
        }

        /// <summary>
        /// Buckets category 4 symbols by group and symbol range. Any other category gives 1.
        /// </summary>
        public int HeadGroup {
            get {
                // Example: group 1, symbol 5 is above 2 and at most 8, giving 3. Head symbols in a
                // group outside 1 to 5 keep 1, the same value as group 1 symbol 1.
                int headgroup = 1;
                if (category == ISWA.CAT_HEAD_FACE) {
                    switch (group) {
                        case 1:
                            if (symbol <= 1) {
                                headgroup = 1;
                            } else if (symbol <= 2) {
                                headgroup = 2;
                            } else if (symbol <= 8) {
                                headgroup = 3;
                            } else if (symbol <= 9) {
                                headgroup = 4;
                            } else {
                                headgroup = 5;
                            }
                            break;
                        case 2:
                            if (symbol <= 3) {
                                headgroup = 6;
                            } else if (symbol <= 6) {
                                headgroup = 7;
                            } else {
                                headgroup = 8;
                            }
                            break;
                        case 3:
                            if (symbol <= 2) {
                                headgroup = 9;
                            } else if (symbol <= 3) {
                                headgroup = 10;
                            } else {
                                headgroup = 11;
                            }
                            break;
                        case 4:
                            headgroup = 12;
                            break;
                        case 5:
                            if (symbol <= 4) {
                                headgroup = 13;
                            } else if (symbol <= 8) {
                                headgroup = 14;
                            } else if (symbol <= 10) {
                                headgroup = 15;
                            } else if (symbol <= 11) {
                                headgroup = 16;
                            } else {
                                headgroup = 17;
                            }
                            break;
                    }
                }
                return headgroup;
            }
        }

        /// <summary>
        /// Penalty, not score. It is 0 for an identical symbol, 10 for a different symbol in the
        /// same head group, and 30 for a different head group.
        /// </summary>
        public int SimilarityToHeadSymbol(DictSymbol sym) {
            // Position, hand and category are not compared. Only HeadGroup and the four code
            // fields decide the penalty, so it is meant for pairs already known to be
            // CAT_HEAD_FACE.
            int headSimilarity = 0;
            if (HeadGroup == sym.HeadGroup) {
                if (symbol != sym.symbol || variation != sym.variation ||
                    rotation != sym.rotation || fill != sym.fill) {
                    headSimilarity += 10;
                }
            } else {
                headSimilarity += 30;   // headGroup不一致
            }
            return headSimilarity;
        }

        /// シンボルの類似度を推定するときに使用する。
        public int SimilarityTo(DictSymbol sym) {

            // s is the score and d collects penalties within one category. A cross-category pair
            // scores 0, which searchMaxSim treats as unpairable, unless it is one of the listed
            // exceptions.
            int s = 1000;
            int d = 0;

            if (category != sym.category) {
                // 850 is given when this symbol is head group 1 symbol 1, or sym is head group 3
                // symbol 3, whatever the other symbol is, and for the two listed pairings with
                // CAT_BODY group 1 symbol 1. Cross-category pairs never get the position penalty.
                if ((category == ISWA.CAT_HEAD_FACE && group == 1 && symbol == 1) ||
                    (category == ISWA.CAT_HEAD_FACE && group == 3 && symbol == 3 &&
                     sym.category == ISWA.CAT_BODY && sym.group == 1 && sym.symbol == 1) ||
                    (category == ISWA.CAT_BODY && group == 1 && symbol == 1 &&
                     sym.category == ISWA.CAT_HEAD_FACE && sym.group == 1 && sym.symbol == 1) ||
                    (sym.category == ISWA.CAT_HEAD_FACE && sym.group == 3 && sym.symbol == 3)) {
                    s = 850;
                } else {
                    s = 0;
                }
            } else {
                // 類似した手型であれば小さな差とする
                if (category == ISWA.CAT_HAND &&
                    (sym.group != group || sym.symbol != symbol) && similarHandShapes(this, sym)) {
                    // A similar hand shape costs only 50 and skips the group, subgroup and symbol
                    // penalties below. Variation, fill and rotation are still charged.
                    d += 50;
                } else {
                    if (category == ISWA.CAT_HAND) {
                        // A hand in the same group and subgroup pays nothing here even if the
                        // symbol differs; the symbol penalty follows.
                        if (sym.group != group || Subgroup != sym.Subgroup) {
                            d += 200;
                        }
                    } else if (sym.group != group) {
                        // Movement groups above 2 on both sides pay 220 for a group change, and
                        // other groups pay 180.
                        if (category == ISWA.CAT_MOVEMENT && group > 2 && sym.category == ISWA.CAT_MOVEMENT && sym.group > 2) {
                            d += 220;
                        } else {
                            d += 180;
                        }
                    }

                    if (symbol != sym.symbol) {
                        // Example: two non-hand symbols in the same group that differ only in
                        // symbol lose 90, or 150 for CAT_DYNAMICS, and 50 for CAT_BODY group 2.
                        if (category == ISWA.CAT_DYNAMICS) {
                            d += 150;
                        } else if (category == ISWA.CAT_BODY && group == 2 && sym.category == ISWA.CAT_BODY && sym.group == 2) {
                            d += 50;
                        } else {
                            d += 90;
                        }
                    }
                }
                // A variation change costs 70 when the symbol also differs. It costs 30 when the
                // symbol is the same, or when both are CAT_BODY group 2.
                if (variation != sym.variation) {
                    if (category == ISWA.CAT_BODY && group == 2 && sym.category == ISWA.CAT_BODY && sym.group == 2) {
                        d += 30;
                    } else if (symbol != sym.symbol) {
                        d += 70;
                    } else {
                        d += 30;
                    }
                }
                // 向きが違っても同じ手型になる組み合わせは評価しない
                if (!IsIdenticalHandWith(sym)) {
                    // IsIdenticalHandWith is false for non-hands, so only hand pairs can skip both
                    // the fill and rotation penalties.
                    if (fill != sym.fill) {
                        if (category == ISWA.CAT_MOVEMENT && group > 2 && sym.category == ISWA.CAT_MOVEMENT && sym.group > 2) {
                            d += 250;
                        } else if (category == ISWA.CAT_HAND || category == ISWA.CAT_HEAD_FACE) {
                            d += 100;
                        } else {
                            d += 50;
                        }
                    }
                    // シンボルの回転の違い
                    if (rotation != sym.rotation) {
                        // Movement groups 3 to 9 pay most for rotation (120), then hand, head and
                        // body (70), and everything else pays 30.
                        if (category == ISWA.CAT_MOVEMENT && group > 2 && group < 10 && 
                            sym.category == ISWA.CAT_MOVEMENT && sym.group > 2 && sym.group < 10) {
                            d += 120;
                        } else if (category == ISWA.CAT_HAND || category == ISWA.CAT_HEAD_FACE || category == ISWA.CAT_BODY) {
                            d += 70;
                        } else {
                            d += 30;
                        }
                    }
                }

                // Example: a hand pair in the same group and subgroup with a different symbol and
                // fill loses 90 + 100 = 190, leaving 810 before distance.
                s -= d;

                // Category 2 symbols skip the position penalty. Distances under 10 are free, and
                // beyond that each unit costs 2: a distance of 25 costs 30.
                if (category != ISWA.CAT_MOVEMENT && !ignoreSymbolLocation) {
                    // Positions are compared as Euclidean distance truncated to an int. A large
                    // distance can push s below zero.
                    int x_diff = sym.x - x;
                    int y_diff = sym.y - y;
                    int dist = (int)Math.Sqrt(x_diff * x_diff + y_diff * y_diff);
                    if (dist < 10) {
                        dist = 0;
                    } else {
                        dist = 2 * (dist - 10);
                    }
                    s -= dist;
                }
            }
            return s;
        }

        // 類似した手型の判定
        private bool similarHandShapes(DictSymbol sym1, DictSymbol sym2) {
            // Each 0 in the flat array closes a group, so group numbers start at 0. Example: 1, 2,
            // 12, 13, 14 map to group 0, and 3, 5 map to group 1.
            if (_similarHandGroup == null) {
                _similarHandGroup = new Dictionary<int, int>();
                int groupNo = 0;
                for (int i = 0; i < _similarHandShapeGroups.Length; i++) {
                    if (_similarHandShapeGroups[i] == 0) {
                        groupNo++;
                    } else {
                        _similarHandGroup.Add(_similarHandShapeGroups[i], groupNo);
                    }
                }
            }

            // Flat index = symbol plus the sizes of all earlier groups. Example: group 1 symbols
            // 12 and 1 give 12 and 1, which are both in group 0, so they are similar.
            int ws1 = sym1.symbol;
            // Relies on group being at least 1 and at most 10. A group outside that range would
            // index past nSymbolsInGroup.
            for ( int i = 0; i < sym1.group-1; i++ ) {
                ws1 += nSymbolsInGroup[i];
            }
            int ws2 = sym2.symbol;
            for (int i = 0; i < sym2.group - 1; i++) {
                ws2 += nSymbolsInGroup[i];
            }

            bool similar = false;
            // An index missing from the table is never similar to anything, so this returns false.
            if (_similarHandGroup.ContainsKey(ws1) && _similarHandGroup.ContainsKey(ws2)) {
                similar = _similarHandGroup[ws1] == _similarHandGroup[ws2];
            }
            return similar;
        }

        // fillとrotationの組み合わせにより同じ手型になるかどうか
        private bool IsIdenticalHandWith(DictSymbol sym) {
            // Each even row and the row after it form a pair that counts as the same hand, in
            // either order. Example: fill 2 rotation 15 against fill 4 rotation 3 matches the
            // first pair, so the fill and rotation penalties are skipped.
            bool result = false;
            if (category == ISWA.CAT_HAND && sym.category == ISWA.CAT_HAND) {
                // fillAndRot.Length is 32, so this visits rows 0, 2, ..., 14, one pair at a time.
                for (int i = 0; i < (fillAndRot.Length/2); i += 2) {
                    if ((fill == fillAndRot[i, 0] && rotation == fillAndRot[i, 1] &&
                            sym.fill == fillAndRot[i + 1, 0] && sym.rotation == fillAndRot[i + 1, 1]) ||
                            (sym.fill == fillAndRot[i, 0] && sym.rotation == fillAndRot[i, 1] &&
                            fill == fillAndRot[i + 1, 0] && rotation == fillAndRot[i + 1, 1])) {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }
    }

    /// シンボルのベクトルを持つクラス。辞書のサインを定義するのに使用する。
    class DictSign {
        // 辞書上のサインID
        public int signID;
        // シンボルの配列
        public DictSymbol[] symbols;
        // D-P用の作業変数
        private int[,] _simTable;
        /// <summary>
        /// Working state for searchMaxSim. Rows are the smaller sign's symbols and columns the
        /// larger's; _comb is the current column per row and _used marks taken columns. _maxSim is
        /// the best total found and _maxComb its assignment. All are reallocated on every
        /// SimilarityTo call.
        /// </summary>
        private int[] _comb;
        private int _maxSim;
        private int[] _maxComb;
        private bool[] _used;

        /// <summary>
        /// Leaves symbols null, so it must be assigned before SimilarityTo is used.
        /// </summary>
        public DictSign() {
        }

        // Signから生成
        public DictSign(Sign sign) {
            // Copies each symbol field by field, with the same narrowing casts as the
            // DictSymbol(ISWA) constructor.
            symbols = new DictSymbol[sign.Symbols.Count];
            for (int i = 0; i < sign.Symbols.Count; ++i) {
                symbols[i].x = (short)sign.Symbols[i].Left;
                symbols[i].y = (short)sign.Symbols[i].Top;
                symbols[i].category = (byte)sign.Symbols[i].Category;
                symbols[i].group = (byte)sign.Symbols[i].Group;
                symbols[i].symbol = (byte)sign.Symbols[i].Symbol;
                symbols[i].variation = (byte)sign.Symbols[i].Variation;
                symbols[i].fill = (byte)sign.Symbols[i].Fill;
                symbols[i].rotation = (byte)sign.Symbols[i].Rotation;
                symbols[i].hand = (byte)sign.Symbols[i].Hand;
            }
        }

        /// 指定したサインと現在のサインの類似度を計算する。
        public float SimilarityTo(DictSign sign2) {
            // ds1 aliases this, and the reordering below changes the arrays of both this and sign2
            // in place, not copies.
            DictSign ds1 = this;
            int gn1 = 0, gn2 = 0;
            int e1 = 0, e2 = 0;
            bool comparesAll = false;
            float d;
            bool swapped;
            int ff;

            // Walking backwards means every symbol moved to the tail has already been visited, so
            // no symbol is seen twice.
            for (int i = ds1.symbols.Length - 1; i >= 0; i--) {
                // 大分類4のシンボルを末尾に移動して数え、大分類2グループ1のシンボルを数える
                if (ds1.symbols[i].category == ISWA.CAT_HEAD_FACE) {
                    // Shifts the later symbols left by one and puts the head symbol last. Non-head
                    // symbols keep their relative order, while head symbols end up in reverse
                    // order.
                    gn1++;
                    DictSymbol sym = ds1.symbols[i];
                    int j;
                    for (j = i; j < ds1.symbols.Length-1; j++) {
                        ds1.symbols[j] = ds1.symbols[j + 1];
                    }
                    ds1.symbols[j] = sym;
                } else if (ds1.symbols[i].category == ISWA.CAT_MOVEMENT && ds1.symbols[i].group == 1) {
                    e1++;
                }
            }
            for (int i = sign2.symbols.Length - 1; i >= 0; i--) {
                // 大分類4のシンボルを末尾に移動して数え、大分類2グループ1のシンボルを数える
                if (sign2.symbols[i].category == ISWA.CAT_HEAD_FACE) {
                    gn2++;
                    DictSymbol sym = sign2.symbols[i];
                    int j;
                    for (j = i; j < sign2.symbols.Length - 1; j++) {
                        sign2.symbols[j] = sign2.symbols[j + 1];
                    }
                    sign2.symbols[j] = sym;
                } else if (sign2.symbols[i].category == ISWA.CAT_MOVEMENT && sign2.symbols[i].group == 1) {
                    e2++;
                }
            }

            // 大分類4以外のシンボル数
            int n1 = ds1.symbols.Length - gn1;
            // Because head symbols are now at the tail, indexes 0 to n-1 hold exactly the non-head
            // symbols.
            int n2 = sign2.symbols.Length - gn2;

            // When either sign is all category 4, every symbol is compared. comparesAll then skips the
            // separate head-symbol averaging below.
            if (n1 < 1 || n2 < 1) {
                // 大分類4以外のシンボルがなければ全シンボルを対象とする
                n1 = ds1.symbols.Length;
                n2 = sign2.symbols.Length;
                // With comparesAll set, abn below is also computed from the full symbol counts.
                comparesAll = true;
            }

            // Difference in count of symbols outside category 2 group 1 and category 4. It is
            // measured before the swap, so it is negated when y < 0. More than 2 rejects the pair
            // at once.
            int abn = n2 - e2 - (n1 - e1);
            // Example: this sign has 3 non-head symbols, 1 of them movement group 1, giving 2.
            // sign2 has 5 with none, giving 5. abn is 3 and y is 2, so the pair is rejected with
            // 0.
            int y = n2 - n1;
            // n3 is the difference in head-symbol counts and n4 the difference in movement group 1
            // counts; each unit costs 20 at the end.
            int n3 = Math.Abs(gn1 - gn2);
            int n4 = Math.Abs(e1 - e2);

            d = 1;
            swapped = false;   // サインを入れ替えたかどうか

            // シンボル数の少ない方を前にする
            if (y < 0) {
                // After the swap, n1 <= n2, so every row of the table can get its own column.
                DictSign dt = ds1;
                ds1 = sign2;
                sign2 = dt;
                int nt = n1;
                n1 = n2;
                n2 = nt;
                swapped = true;
            }
            // abn can still be negative after this, and d -= abn * 100 then raises d. Example: abn
            // -1 adds 100.
            if (y < 0) abn = -abn;
            if (abn > 2) return 0;

            // Row i, column j holds the symbol score of the smaller sign's i-th symbol against the
            // larger's j-th.
            _simTable = new int[n1, n2];
            for (int i = 0; i < n1; i++) {
                for (int j = 0; j < n2; j++) {
                    _simTable[i, j] = ds1.symbols[i].SimilarityTo(sign2.symbols[j]);
                }
            }
            // D-P法を使って最大類似度の組み合わせを求める。
            _used = new bool[n2];
            for (int i = 0; i < n2; ++i) {
                _used[i] = false;
            }
            _comb = new int[n1];
            _maxComb = new int[n1];
            _maxSim = 0;
            // Tries every assignment of distinct columns to rows, up to n2!/(n2-n1)! of them.
            searchMaxSim(0, n1, n2);

            // Average of the best one-to-one pairing. Example: _maxSim 1800 over n1 = 2 gives 900.
            // With abn 1 and ff <= 2 that drops to 800, and with no count penalties it ends as
            // 0.8.
            d = (float)_maxSim / n1;

            // ff is always this sign's compared-symbol count: when not swapped it is n1, and when
            // swapped this sign's count has moved to n2.
            ff = n1;
            if (swapped) ff = n2;
            if (ff <= 2) d -= abn * 100;
            else d -= abn * 50;
            // 大分類4のシンボル同士の類似度の平均を差し引く
            if (gn1 != 0 && gn2 != 0 && !comparesAll) {
                // Averages the head penalty over every tail pair. k is at least 1 because both
                // head counts are nonzero. Example: penalties 0 and 30 give 15, which is
                // subtracted.
                int sum = 0;
                int y2 = 0;
                int k = 0;
                for (int i = n1; i < ds1.symbols.Length; i++) {
                    for (int j = n2; j < sign2.symbols.Length; j++) {
                        sum += ds1.symbols[i].SimilarityToHeadSymbol(sign2.symbols[j]);
                        k++;
                    }
                }
                y2 = sum / k;
                d -= y2;
            }
            // Example: one extra head symbol and equal movement group 1 counts cost 20, which is
            // 0.02 after scaling.
            d -= (n3 + n4) * 20;
            // スケール調整
            d /= 1000.0f;

            // Clamped so the caller never sees a negative similarity.
            if (d < 0)
                return 0;
            return d;
        }

        /*========== internal function ==========*/
        // D-P法の再帰部分
        private void searchMaxSim(int index1, int count1, int count2) {
            // Each level assigns row index1 to an unused column with a nonzero score and then
            // recurses. If no column is left for some row, that branch ends without scoring, so
            // only complete assignments are totalled.
            if (index1 < count1) {
                for (int i = 0; i < count2; ++i) {
                    if (!_used[i] && _simTable[index1, i] != 0) {
                        _used[i] = true;
                        _comb[index1] = i;
                        searchMaxSim(index1 + 1, count1, count2);
                        _used[i] = false;
                    }
                }
            } else {
                int localMax = 0;
                for (int i = 0; i < count1; ++i) {
                    // A complete assignment: sum the scores of each row's chosen column.
                    localMax += _simTable[i, _comb[i]];
                }
                // Strictly greater, so the first best assignment found is kept. Totals at or below
                // zero never replace the starting 0, which leaves _maxSim at 0.
                if (localMax > _maxSim) {
                    _maxSim = localMax;
                    _comb.CopyTo(_maxComb, 0);
                }
            }
        }
    }
}
