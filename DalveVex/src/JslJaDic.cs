/*
 * Japanese Sign Language to Japanese dictionary that scores stored signs against a query sign.
 * LoadSignsFromDb must run before either lookup, because both lookups read _dictSigns.Count, while
 * NDictSigns reports 0 when nothing is loaded. Each lookup converts the query Sign to a DictSign
 * and scores every stored sign with SimilarityTo. Stored signs that only raise or only lower the
 * eyebrows are scored 0. The list overload returns the best n entries in descending order. The
 * single overload returns the best entry and also sets nms from the query's own symbols.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalveVex {
    /// 手話-日本語辞書
    class JslJaDic {
        /// <summary>
        /// Null until LoadSignsFromDb assigns it.
        /// </summary>
        private List<DictSign> _dictSigns;

        public int NDictSigns {
            get { return _dictSigns == null ? 0 : _dictSigns.Count; }
        }

        public void LoadSignsFromDb() {
            _dictSigns = Db.ReadSignsForJslJpDic();
        }

        /// 眉の上げ下げだけのサインでなければtrueを返す
        public bool IsSign(DictSign sign) {
            // Returns false only for an entry made of exactly one symbol matching one of these two
            // eyebrow patterns; any entry with two or more symbols counts as a sign.
            bool result = true;
            if (sign.symbols.Length == 1 && sign.symbols[0].category == 4 && sign.symbols[0].group == 2 &&
                sign.symbols[0].symbol == 1 && sign.symbols[0].variation == 1 && sign.symbols[0].fill == 1) {
                // 眉を上げるだけ
                result = false;
            } else if (sign.symbols.Length == 1 && sign.symbols[0].category == 4 && sign.symbols[0].group == 2 &&
                sign.symbols[0].symbol == 1 && sign.symbols[0].variation == 3 && sign.symbols[0].fill == 1) {
                // 眉を下げるだけ
                result = false;
            }
            return result;
        }

        /// Signに基づいて，DB内のサインの中から類似しているものを探す。
        public List<DictResult> LookupJslJaDic(Sign sign, int n) {
            // An empty dictionary yields an empty list.
            List<DictResult> result = new List<DictResult>();

            DictSign dsign = new DictSign(sign);

            if (_dictSigns.Count > 0) {
                List<DictResult> unsortedResult = new List<DictResult>();
                for (int i = 0; i < _dictSigns.Count; i++) {
                    DictResult dr = new DictResult();
                    dr.signID = _dictSigns[i].signID;
                    if (!IsSign(_dictSigns[i])) {
                        dr.similarity = 0;
                    } else {
                        float sim = dsign.SimilarityTo(_dictSigns[i]);
                        dr.similarity = sim;
                    }

                    unsortedResult.Add(dr);
                }
                // Sorts by descending similarity, e.g. scores 0.2, 0.9, 0.5 become 0.9, 0.5, 0.2;
                // List.Sort does not keep the original order among equal scores.
                unsortedResult.Sort((DictResult a, DictResult b) => {
                    return a.similarity - b.similarity < 0 ? 1 : a.similarity > b.similarity ? -1 : 0;
                });

                // A negative n or one above the dictionary size returns every entry, and n = 0
                // returns none.
                if (n < 0 || n > _dictSigns.Count) {
                    result = unsortedResult;
                } else {
                    result = unsortedResult.GetRange(0, n);
                }
            }
            return result;
        }

        /// Signに基づいて，DB内のサインの中から類似しているものを探す。
        public DictResult LookupJslJaDic(Sign sign) {
            DictResult result = new DictResult();

            DictSign dsign = new DictSign(sign);

            // With an empty dictionary, the result stays a new DictResult with signID 0 and
            // similarity 0, but nms can still be set below.
            if (_dictSigns.Count > 0) {
                List<DictResult> unsortedResult = new List<DictResult>();
                for (int i = 0; i < _dictSigns.Count; i++) {
                    DictResult dr = new DictResult();
                    dr.signID = _dictSigns[i].signID;
                    if (_dictSigns[i].symbols.Length == 1 && _dictSigns[i].symbols[0].category == 4 && _dictSigns[i].symbols[0].group == 2 &&
                        _dictSigns[i].symbols[0].symbol == 1 && _dictSigns[i].symbols[0].variation == 1 && _dictSigns[i].symbols[0].fill == 1) {
                        // 眉を上げるだけ
                        dr.similarity = 0;
                    } else if (_dictSigns[i].symbols.Length == 1 && _dictSigns[i].symbols[0].category == 4 && _dictSigns[i].symbols[0].group == 2 &&
                        _dictSigns[i].symbols[0].symbol == 1 && _dictSigns[i].symbols[0].variation == 3 && _dictSigns[i].symbols[0].fill == 1) {
                        // 眉を下げるだけ
                        dr.similarity = 0;
                    } else {
                        float sim = dsign.SimilarityTo(_dictSigns[i]);
                        dr.similarity = sim;
                    }

                    unsortedResult.Add(dr);
                }

                // 最大の類似度を取得
                float maxSimilarity = -1000;
                // The strict > keeps the first entry among ties for the highest score.
                int index = -1;
                for (int i = 0; i < unsortedResult.Count; ++i) {
                    if (unsortedResult[i].similarity > maxSimilarity) {
                        maxSimilarity = unsortedResult[i].similarity;
                        index = i;
                    }
                }

                result = unsortedResult[index];
            }

            // Scans every symbol of the query; later matches overwrite earlier ones, so the last
            // matching symbol decides nms.
            for (int i = 0; i < dsign.symbols.Count(); ++i) {
                if (dsign.symbols[i].category == 4 && dsign.symbols[i].group == 1 &&
                    dsign.symbols[i].symbol == 3 && dsign.symbols[i].variation == 1 &&
                    dsign.symbols[i].fill == 3 && (dsign.symbols[i].rotation == 3 || dsign.symbols[i].rotation == 7)) {
                    // 頭を横に振る動作
                    result.nms = "shakeHead";
                } else if (dsign.symbols[i].category == 4 && dsign.symbols[i].group == 2 &&
                           dsign.symbols[i].symbol == 1 && dsign.symbols[i].variation == 1 &&
                           (dsign.symbols[i].fill == 1 || dsign.symbols[i].fill == 4) &&
                           dsign.symbols[i].rotation == 1) {
                    // 眉を上げる動作
                    result.nms = "raiseEyebrows";
                } else if (dsign.symbols[i].category == 4 && dsign.symbols[i].group == 2 &&
                           dsign.symbols[i].symbol == 1 && dsign.symbols[i].variation == 3 &&
                           (dsign.symbols[i].fill == 1 || dsign.symbols[i].fill == 4) &&
                           dsign.symbols[i].rotation == 1) {
                    // 眉を下げる動作
                    result.nms = "lowerEyebrows";
                } else if (dsign.symbols[i].category == 7 && dsign.symbols[i].group == 1 &&
                           dsign.symbols[i].symbol == 2 && (dsign.symbols[i].variation == 1 || dsign.symbols[i].variation == 2)) {
                    // Category 7, group 1, symbol 2 with variation 1 or 2 sets "qMark".
                    result.nms = "qMark";
                } else if (dsign.symbols[i].category == 7 && dsign.symbols[i].group == 1 &&
                           dsign.symbols[i].symbol == 1 && dsign.symbols[i].variation == 2) {
                    // Category 7, group 1, symbol 1, variation 2 sets "period".
                    result.nms = "period";
                }
            }

            return result;
        }
    }
}
