/*
 * Plain data record that JslJaDic lookups fill in; nms stays "none" unless a non-manual marker is
 * found.
 */
namespace DalveVex {
    /// 辞書引き結果の情报（メソッドの戻り值）をもつ。
    public class DictResult {
        // DB上のサインID
        public int signID;
        // 類似度
        public float similarity;
        // サイン情报
        public Sign sign;
        // 対訳語
        public string meaning;
        // 見出し語
        public string gloss;
        /// nmsに相当する動作名を表す文字列。
        public string nms = "none";
        public DictResult() {
        }
    }
}
