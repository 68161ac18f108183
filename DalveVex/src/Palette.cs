/*
 * Keeps the state of a symbol palette laid out as a 5-column grid of 38-pixel cells: the menu of
 * symbol numbers now shown, its images, and the hovered and chosen cells. It starts on the root
 * menu. Choosing a root cell swaps in that cell's submenu and rebuilds the images, while choosing
 * a submenu cell returns its symbol number. Mouse positions become cell numbers through XyToSeq,
 * and 999 marks that no cell is hovered or chosen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DalveVex
{
    class Palette
    {
        // メニューは基本5列、12行
        public const int MENU_NCOLUMNS = 5;
        public const int MENU_NROWS = 12;

        // メニュー項目の矩形
        public const int MENU_ITEM_WIDTH = 38;
        public const int MENU_ITEM_HEIGHT = 38;

        // 今開いているメニュー
        uint[] _currentMenu;

        // 今開いているメニューの項目画像
        List<Image> _menuImages;

        // マウスポインタが置かれている項目のインデックス
        int _highlightedItemSeq;

        // もう選んでいる項目のインデックス
        int _selectedItemSeq;

        // 今表示しているヒント
        string[] _currentHints;

        public string[] CurrentHints
        {
            get
            {
                return _currentHints;
            }
        }

        // Constructor
        public Palette()
        {
            SymbolMenu.InitSubMenu();
            // The constructor sets the root menu but builds no images, so Draw shows no items
            // until CreateCurrentMenuImages or SetRootMenu runs.
            _menuImages = new List<Image>();

            // 999 lies past every cell of the 5 x 12 grid (60 cells), so Draw's bounds checks skip
            // it.
            _highlightedItemSeq = 999;
            _selectedItemSeq = 999;

            // 最初はルートメニューを開く
            _currentMenu = SymbolMenu.rootMenu;

            _currentHints = SymbolHints.hintsMainJa;
        }

        public int MenuItemCount
        {
            get
            {
                return _currentMenu.Length;
            }
        }

        // _menuImagesを今表示しているメニューの項目画像で満たす
        public void CreateCurrentMenuImages()
        {
            // Old images are disposed before the list is refilled. Each image is copied into a new
            // Bitmap and the source is disposed, so the palette owns every image in the list. If a
            // symbol has no image, the loop stops after the message, leaving only the images
            // before it.
            foreach (Image old in _menuImages)
                old.Dispose();
            _menuImages.Clear();
            foreach (uint sss in _currentMenu)
            {
                Image img = ISWA.GetImage(sss);

                if (img == null)
                {
                    MessageBox.Show("Cannot create Image for " + SSS.ToString(sss),
                        Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                _menuImages.Add(new Bitmap(img));
                img.Dispose();
            }
        }

        // Rootメニュー
        public void SetRootMenu()
        {
            _currentMenu = SymbolMenu.rootMenu;
            CreateCurrentMenuImages();
            // Hints here come from GetHints(true, 0, true), while the constructor takes
            // hintsMainJa directly.
            _currentHints = SymbolHints.GetHints(true, 0, true);
        }

        /// <summary>
        /// グラフィックスオブジェクト g に、メニュー項目の画像を描く
        /// </summary>
        /// <param name="g"></param>
        public void Draw(Graphics g)
        {
            for (int c = 1; c < MENU_NCOLUMNS; c++)  // 列線を描く
            {
                // Four column lines at x = 38, 76, 114 and 152 run down to y = 455; eleven row
                // lines from y = 38 to 418 are 189 pixels long.
                g.DrawLine(Pens.LightGray, c * MENU_ITEM_WIDTH, 0, c * MENU_ITEM_WIDTH, 455);
            }
            for (int r = 1; r < MENU_NROWS; r++)    // 行線を描く
            {
                g.DrawLine(Pens.LightGray, 0, r * MENU_ITEM_HEIGHT, 189, r * MENU_ITEM_HEIGHT);
            }

            // マウスポインタが置かれている項目に背景をつける
            if (_highlightedItemSeq < _menuImages.Count && _highlightedItemSeq != _selectedItemSeq)
            {
                Rectangle r = SeqToRect(_highlightedItemSeq);
                g.FillRectangle(Brushes.LightGray, r);
            }

            // 項目が選ばれていれば、それに背景をつける
            if (_selectedItemSeq < _menuImages.Count)
            {
                Rectangle r = SeqToRect(_selectedItemSeq);
                g.FillRectangle(Brushes.Gray, r);
            }

            // 項目画像を描く
            int row = 0;                   // 行カウンタ
            int column = 0;                // 列カウンタ

            foreach (Image img in _menuImages)
            {
                // 描く位置を決める
                int left = MENU_ITEM_WIDTH * column;
                int top = MENU_ITEM_HEIGHT * row;

                // アイコンが36x36未満なら、画像をそのまま中央に描く
                if (img.Width < 36 && img.Height < 36)
                {
                    int dx = (MENU_ITEM_WIDTH - img.Width) / 2;
                    int dy = (MENU_ITEM_HEIGHT - img.Height) / 2;
                    g.DrawImage(img, left + dx, top + dy);
                }
                // それ以外は、36x36に縮小する
                else
                {
                    int w;
                    int h;
                    // The side that overshoots the 38-pixel cell more is scaled to 36, and the
                    // other side keeps the proportion. For 48 x 24 the overshoots are 10 and -14,
                    // so w = 36 and h = 18, drawn at offsets 1 and 10. For 30 x 40, h = 36 and w =
                    // 27, at offsets 5 and 1.
                    if (img.Width - MENU_ITEM_WIDTH > img.Height - MENU_ITEM_HEIGHT)
                    {
                        w = 36;
                        h = (int)(img.Height * 36.0 / img.Width);
                    }
                    else
                    {
                        h = 36;
                        w = (int)(img.Width * 36.0 / img.Height);
                    }
                    int dx = (MENU_ITEM_WIDTH - w) / 2;
                    int dy = (MENU_ITEM_HEIGHT - h) / 2;
                    g.DrawImage(img, left + dx, top + dy, w, h);
                }
                column++;
                // Images fill each row left to right and wrap after five.
                if (column >= MENU_NCOLUMNS)
                {
                    row++;
                    column = 0;
                }
            }
        }

        // マウスのxy座標を項目番号に変換する
        public int XyToSeq(int x, int y)
        {
            // For (80, 40), 80/38 = 2 plus 40/38 = 1 times 5 gives cell 7; division truncates
            // toward zero, so small negative coordinates still give 0.
            return x / MENU_ITEM_WIDTH + y / MENU_ITEM_HEIGHT * MENU_NCOLUMNS;
        }

        // 項目番号を矩形に変換する
        public Rectangle SeqToRect(int seq)
        {
            // Maps a cell number back to its cell rectangle; cell 7 gives (76, 38, 38, 38).
            return new Rectangle(seq % MENU_NCOLUMNS * MENU_ITEM_WIDTH, seq / MENU_NCOLUMNS * MENU_ITEM_HEIGHT, MENU_ITEM_WIDTH, MENU_ITEM_HEIGHT);
        }

        // マウスのxy座標から手話記号番号を探す
        public uint GetSSSat(Point mouseDownPoint)
        {
            // Returns 0 for points outside the current menu's cells, the same value an empty entry
            // holds.
            int seq = XyToSeq(mouseDownPoint.X, mouseDownPoint.Y);
            if (seq < 0 || seq >= _currentMenu.Length)
            {
                return 0;
            }
            return _currentMenu[seq];
        }

        // 項目番号を渡して、マウスポインタが置かれている項目を記憶させる
        public void SetHighlightedItem(int seq)
        {
            // A 0 entry resets the hover to 999; an index past the menu is stored as it is, and
            // Draw and the selection methods then treat it as no item.
            if (seq < _currentMenu.Length && _currentMenu[seq] == 0)     // 得られた手話記号番号が0なら
            {
                _highlightedItemSeq = 999;          // 存在しない項目番号を設定
                return;
            }
            _highlightedItemSeq = seq;              // マウスポインタが置かれている項目番号を記憶
        }

        // 項目番号を渡して、項目を確定させる
        public uint SetSelectedItem(int seq)
        {
            // Returns 0 when nothing valid is chosen, the symbol number when a submenu is open,
            // and 1 after a root cell opens its submenu. The root cell's index picks
            // subMenus[seq], and the new hints come from GetHints(false, seq, true).
            uint ret = 0;
            if (seq < 0 || seq >= _currentMenu.Length || _currentMenu[seq] == 0)
            {
                _selectedItemSeq = 999;
            }
            else if (_currentMenu != SymbolMenu.rootMenu)      // 下位のメニューを開いている
            {
                // 現在開いているメニューの項目が選ばれたら、それに背景をつける
                _selectedItemSeq = seq;

                // 手話記号の番号を返す
                ret = _currentMenu[seq];
            }
            else    // 大分類メニューを開いている
            {
                // サブメニューを開く
                _currentMenu = SymbolMenu.subMenus[seq];
                CreateCurrentMenuImages();
                _currentHints = SymbolHints.GetHints(false, seq, true);
                _selectedItemSeq = 999;
                ret = 1;
            }
            return ret;
        }

        // マウスポインタが置かれている項目を確定させる
        public uint SetSelectedItem()
        {
            // Commits the cell under the mouse; with no hover (999) it clears the selection and
            // returns 0.
            return SetSelectedItem(_highlightedItemSeq);
        }

        // highlightedItemの手話記号番号を返すだけ
        public uint SelectSymbol()
        {
            // Unlike SetSelectedItem, this returns the hovered symbol number on any menu, the root
            // included, and never opens a submenu.
            uint ret = 0;

            if (_highlightedItemSeq >= _currentMenu.Length ||               // 項目番号がメニューの範囲外
              _currentMenu[_highlightedItemSeq] == 0) // 手話記号番号が0
            {                                               // validなhighlightedItemではない
                _selectedItemSeq = 999;
            }
            else                                                            // validなhighlightedItem
            {
                // 現在開いているメニューの項目が選ばれたら、それに背景をつける
                _selectedItemSeq = _highlightedItemSeq;

                // 手話記号の番号を返す
                ret = _currentMenu[_highlightedItemSeq];
            }
            return ret;
        }

        // 指定された項目のサブメニューを開く
        public bool ShowSubMenu()
        {
            // Opens the hovered cell's submenu only while the root is open, and then returns true;
            // on a submenu it returns false and leaves the selection as it is. The hints are not
            // updated here.
            bool ret = false;
            if (_highlightedItemSeq >= _currentMenu.Length ||               // 項目番号がメニューの範囲外
              _currentMenu[_highlightedItemSeq] == 0)   // 手話記号番号が0
            {                                               // validなhighlightedItemではない
                _selectedItemSeq = 999;
            }
            else if (_currentMenu == SymbolMenu.rootMenu)                   // 今は大分類メニューを開いている
            {
                // サブメニューを開く
                _currentMenu = SymbolMenu.subMenus[_highlightedItemSeq];
                CreateCurrentMenuImages();
                _selectedItemSeq = 999;
                ret = true;
            }
            return ret;
        }
    }
}
