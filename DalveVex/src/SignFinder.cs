/*
 * Ranks the signs of a shared dictionary list by how similar they are to a given sign.
 * LoadSignsFromDb fills the static list once, and both LookupJslJaDic overloads need it loaded
 * first because they read its Count directly. The list form scores every entry with
 * SFSign.SimilarityTo, sorts in descending order, trims to n and assigns ranks. The single form
 * returns the best match and sets its NMS string from the symbols of the sign being searched.
 * IsSign keeps single-symbol entries that match either of two symbol codes out of scoring.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalveVex
{
    class SignFinder
    {
        public const bool RemoveRedundantShoulder = true;
        public const bool RemoveRedundantHand = true;
        public const bool ReplaceSqueezeWithFist = true;

        /// <summary>
        /// When true, the list search builds a new Sign from the argument and calls IntegrateArrows
        /// on it before comparing; the single-result search does not read this flag.
        /// </summary>
        public static bool IntegrateArrows { get; set; } = true;

        /// <summary>
        /// Static, so every SignFinder shares one list and later instances skip the database read.
        /// </summary>
        static List<SFSign> dictSigns;

        public static List<SFSign> DictSigns { get => dictSigns; set => dictSigns = value; }

        public int NDictSigns
        {
            get
            {
                // Stays 0 until LoadSignsFromDb has run, so any positive count fails
                // JslJaDicDialog's range check before loading.
                if (dictSigns == null)
                {
                    return 0;
                }
                return dictSigns.Count;
            }
        }

        /// <summary>
        /// 手話辞書の単語リストをDBから読み込む
        /// </summary>
        public void LoadSignsFromDb()
        {
            // Loads only while the list is null; a list that is already loaded, even an empty one,
            // is kept.
            if (dictSigns == null)
            {
                dictSigns = Db.ReadSignsForJslJpDic();
            }
        }

        /// <summary>
        /// SFSign(手話の単語)を手話辞書の単語リストから探す
        /// </summary>
        /// <param name="sign">手話辞書を検索するときのSFSign</param>
        /// <param name="n">返す語数。
        /// 0<=n<=辞書の語数であればn語、それ以外であれば手話辞書にある全語 </param>
        /// <returns></returns>
        public List<SFResult> LookupJslJaDic(Sign sign, int n)
        {
            // 返り値
            List<SFResult> result = new List<SFResult>();
            if (IntegrateArrows)     // 矢印を１つにする
            {
                sign = new Sign(sign);
                sign.IntegrateArrows();
            }
            SFSign sForSearch = new SFSign(sign, true);

            // 手話辞書の単語リストがあれば
            if (dictSigns.Count > 0)
            {
                // 返り値を類似度の降順で返す
                List<SFResult> tmp = new List<SFResult>();

                for (int i = 0; i < dictSigns.Count; i++)
                {
                    SFResult r = new SFResult
                    {
                        SignID = dictSigns[i].SignID
                    };      // 類似度の記録用
                    // Excluded entries still appear, scored 0, so they sort below every positive
                    // score and get rank -1.
                    if (!IsSign(dictSigns[i]))
                    {
                        r.Similarity = 0.0;
                    }
                    else
                    {
                        // Only Item1 of the three returned values is used as the similarity.
                        Tuple<double, double, double> t = sForSearch.SimilarityTo(dictSigns[i]);    // 類似度を求める
                        r.Similarity = t.Item1;
                    }
                    tmp.Add(r);
                }

                // 類似度の降順に修正
                tmp.Sort((SFResult a, SFResult b) =>
                {
                    if (a.Similarity < b.Similarity)
                    {
                        return 1;
                    }
                    else if (a.Similarity > b.Similarity)
                    {
                        return -1;
                    }
                    return 0;
                });

                // 類似度の上位n件を取る
                if (n < 0 || n > dictSigns.Count)
                {
                    result = tmp;
                }
                else
                {
                    result = tmp.GetRange(0, n);
                }

                // ランキングを取る
                int rank = 0;
                // Ranks are competition-style: tied entries share the rank of the first one, and
                // the next lower score takes its position plus one. prev starts at 2.0, so a first
                // score below that gets rank 1. For example, 0.9, 0.9, 0.7, 0 gives ranks 1, 1, 3,
                // -1.
                double prev = 2.0;
                for (int i = 0; i < result.Count; i++)
                {
                    // Zero or negative scores get -1 wherever they stand.
                    if (result[i].Similarity <= 0.0)
                    {
                        rank = -1;
                    }
                    else if (result[i].Similarity < prev)
                    {
                        rank = i + 1;
                        prev = result[i].Similarity;
                    }
                    result[i].Ranking = rank;
                }
            }

            return result;
        }

        // 最も類似度の高い単語を探し、非手指動作(NMS)を設定する
        public SFResult LookupJslJaDic(Sign sign)
        {
            // With an empty dictionary, the default SFResult is returned, still passing through
            // the NMS scan below.
            SFResult result = new SFResult();

            // Unlike the list search, this target is not run through IntegrateArrows.
            SFSign sifsFortarget = new SFSign(sign, true);

            // 手話辞書の単語リストがあれば
            if (dictSigns.Count > 0)
            {
                List<SFResult> sifsForDisc = new List<SFResult>();
                for (int i = 0; i < dictSigns.Count; i++)
                {
                    SFResult r = new SFResult
                    {
                        SignID = dictSigns[i].SignID
                    };      // 類似度の記録用

                    // Same exclusion as IsSign, written out inline.
                    if (dictSigns[i].Symbols.Count == 1 && dictSigns[i].Symbols[0].Category == 4 && dictSigns[i].Symbols[0].Group == 2 && dictSigns[i].Symbols[0].Symbol == 1 && dictSigns[i].Symbols[0].Variation == 1 && dictSigns[i].Symbols[0].Fill == 1)
                    {
                        r.Similarity = 0.0;
                    }
                    else if (dictSigns[i].Symbols.Count == 1 && dictSigns[i].Symbols[0].Category == 4 && dictSigns[i].Symbols[0].Group == 2 && dictSigns[i].Symbols[0].Symbol == 1 && dictSigns[i].Symbols[0].Variation == 3 && dictSigns[i].Symbols[0].Fill == 1)
                    {
                        r.Similarity = 0.0;
                    }
                    else
                    {
                        Tuple<double, double, double> t = sifsFortarget.SimilarityTo(dictSigns[i]);    // 類似度を求める
                        r.Similarity = t.Item1;
                    }
                    sifsForDisc.Add(r);
                }

                double maxSim = -1000;
                int maxid = -1;
                for (int i = 0; i < sifsForDisc.Count; i++)
                {
                    // The strict comparison keeps the earliest entry in dictionary order when
                    // scores tie.
                    if (sifsForDisc[i].Similarity > maxSim)
                    {
                        maxSim = sifsForDisc[i].Similarity;
                        maxid = i;
                    }
                }
                result = sifsForDisc[maxid];
            }

            // Every symbol of the searched sign is checked against the five patterns, and the last
            // match wins because each match overwrites NMS; continue only skips the remaining
            // patterns for that symbol.
            for (int i = 0; i < sifsFortarget.Symbols.Count(); i++)
            {
                if (sifsFortarget.Symbols[i].Category == 4 && sifsFortarget.Symbols[i].Group == 1 && sifsFortarget.Symbols[i].Symbol == 3 && sifsFortarget.Symbols[i].Variation == 1 && sifsFortarget.Symbols[i].Fill == 3)
                {
                    if (sifsFortarget.Symbols[i].Rotation == 3 || sifsFortarget.Symbols[i].Rotation == 7)
                    {
                        result.NMS = "shakeHead";
                        continue;
                    }
                }
                if (sifsFortarget.Symbols[i].Category == 4 && sifsFortarget.Symbols[i].Group == 2 && sifsFortarget.Symbols[i].Symbol == 1 && sifsFortarget.Symbols[i].Variation == 1)
                {
                    if (sifsFortarget.Symbols[i].Fill == 1 || sifsFortarget.Symbols[i].Fill == 4)
                    {
                        if (sifsFortarget.Symbols[i].Rotation == 1)
                        {
                            result.NMS = "raiseEyebrows";
                            continue;
                        }
                    }
                }
                if (sifsFortarget.Symbols[i].Category == 4 && sifsFortarget.Symbols[i].Group == 2 && sifsFortarget.Symbols[i].Symbol == 1 && sifsFortarget.Symbols[i].Variation == 3)
                {
                    if (sifsFortarget.Symbols[i].Fill == 1 || sifsFortarget.Symbols[i].Fill == 4)
                    {
                        if (sifsFortarget.Symbols[i].Rotation == 1)
                        {
                            result.NMS = "lowerEyebrows";
                            continue;
                        }
                    }
                }
                if (sifsFortarget.Symbols[i].Category == 7 && sifsFortarget.Symbols[i].Group == 1 && sifsFortarget.Symbols[i].Symbol == 2)
                {
                    if (sifsFortarget.Symbols[i].Variation == 1 || sifsFortarget.Symbols[i].Variation == 2)
                    {
                        result.NMS = "qMark";
                        continue;
                    }
                }
                if (sifsFortarget.Symbols[i].Category == 7 && sifsFortarget.Symbols[i].Group == 1 && sifsFortarget.Symbols[i].Symbol == 1 && sifsFortarget.Symbols[i].Variation == 2)
                {
                    result.NMS = "period";
                    continue;
                }
            }
            return result;
        }

        // 類似度の計算対象となる単語か
        public bool IsSign(SFSign sign)
        {
            // Returns false only for a sign of exactly one symbol that matches either code below;
            // the two codes differ only in Variation (1 or 3).
            bool f = true;
            if (sign.Symbols.Count == 1 && sign.Symbols[0].Category == 4 && sign.Symbols[0].Group == 2 && sign.Symbols[0].Symbol == 1 && sign.Symbols[0].Variation == 1 && sign.Symbols[0].Fill == 1)
            {
                f = false;
            }
            else if (sign.Symbols.Count == 1 && sign.Symbols[0].Category == 4 && sign.Symbols[0].Group == 2 && sign.Symbols[0].Symbol == 1 && sign.Symbols[0].Variation == 3 && sign.Symbols[0].Fill == 1)
            {
                f = false;
            }
            return f;
        }
    }
}
