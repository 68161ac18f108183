namespace DalveVex
{
    /// <summary>
    /// Status bar hints for the palette: the group names on the root menu, and each item's SSS
    /// code inside a group.
    /// </summary>
    static class SymbolHints
    {
        // 大分類メニューのヒント（SymbolMenu.rootMenu の順）
        public static string[] hintsMainJa =
        {
            "手型: 人差し指", "手型: 人差し指と中指", "手型: 人差し指・中指・親指", "手型: 四指", "手型: 五指",
            "手型: 小指", "手型: 薬指", "手型: 中指", "手型: 人差し指と親指", "手型: 親指",
            "動き: 接触", "動き: 指の動き", "動き: 直線（上下）", "動き: 直線（斜め）", "動き: 直線（前後）",
            "動き: 曲線（上下）", "動き: 曲線（前後）", "動き: 曲線（角）", "動き: 曲線（波形）", "動き: 円",
            "動態とタイミング",
            "頭と顔: 頭", "頭と顔: 眉・目・視線", "頭と顔: 頬・耳・鼻・息", "頭と顔: 口・唇", "頭と顔: 舌・歯・あご・首",
            "胴体", "胴体: 手足",
            "詳細な位置",
            "句読点"
        };

        /// <summary>
        /// root が true なら大分類の名前、false なら index 番目のグループの各記号の SSS コードを返す。
        /// </summary>
        public static string[] GetHints(bool root, int index, bool ja)
        {
            if (root)
            {
                return hintsMainJa;
            }

            uint[] menu = SymbolMenu.subMenus[index];
            string[] hints = new string[menu.Length];
            for (int i = 0; i < menu.Length; i++)
            {
                hints[i] = hintsMainJa[index] + " " + SSS.ToString(menu[i]);
            }
            return hints;
        }
    }
}
