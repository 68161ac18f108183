using System.Collections.Generic;

namespace DalveVex
{
    /// <summary>
    /// Palette menus built from SSS's tables: the root menu holds the first symbol of each of the
    /// 30 ISWA groups, and each submenu holds every base symbol and variation of one group, at
    /// fill 1 and rotation 1.
    /// </summary>
    static class SymbolMenu
    {
        // 大分類メニュー
        public static uint[] rootMenu;

        // 大分類ごとのサブメニュー
        public static uint[][] subMenus;

        public static void InitSubMenu()
        {
            if (rootMenu != null)
            {
                return;
            }

            // (category, group, base symbol, serial) for every base symbol, in serial order
            List<int[]> bases = new List<int[]>();
            for (int cat = ISWA.CAT_HAND; cat <= ISWA.CAT_PUNC; cat++)
            {
                for (int grp = 1; grp <= 10; grp++)
                {
                    for (int bas = 1; bas < 60; bas++)
                    {
                        int serial = SSS.SerialBaseSymbol(cat, grp, bas, 1);
                        if (serial > 0)
                        {
                            bases.Add(new int[] { cat, grp, bas, serial });
                        }
                    }
                }
            }
            bases.Sort((a, b) => a[3].CompareTo(b[3]));

            List<uint> root = new List<uint>();
            List<uint[]> subs = new List<uint[]>();
            List<uint> sub = null;
            for (int i = 0; i < bases.Count; i++)
            {
                int[] b = bases[i];
                if (i == 0 || b[0] != bases[i - 1][0] || b[1] != bases[i - 1][1])
                {
                    // 新しいグループ
                    root.Add(SSS.Fields2uint(b[0], b[1], b[2], 1, 1, 1));
                    sub = new List<uint>();
                    subs.Add(null);
                }
                // The serials of a base symbol's variations run up to the next base symbol's serial.
                int nextSerial = (i + 1 < bases.Count) ? bases[i + 1][3] : b[3] + 1;
                for (int var = 1; var <= nextSerial - b[3]; var++)
                {
                    sub.Add(SSS.Fields2uint(b[0], b[1], b[2], var, 1, 1));
                }
                subs[subs.Count - 1] = sub.ToArray();
            }

            subMenus = subs.ToArray();
            rootMenu = root.ToArray();
        }
    }
}
