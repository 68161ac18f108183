/*
 * Checks whether an input file is already SWML, and converts a JJS file to SWML with
 * SWGen.Jjs2swml, showing any failure in a message box. IsXML looks only at the file's first line.
 * JJStoSWML returns the path of the temporary output file on success and null on any failure, so
 * callers must check for null before they read the result.
 */
using DalveVex.SWGen;
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;


namespace DalveVex
{
    static class SWML
    {
        public const string SWML_FILE = "out.txt";
        public const string LOG_FILE = "log.txt";

        //from Form1.cs, SWMLの形式かを判定
        public static bool IsXML(string path)
        {
            bool ret = false;
            // The file is read as Shift_JIS. An empty file makes ReadLine return null, so the
            // result stays false.
            using (StreamReader sr = new StreamReader(path, Encoding.GetEncoding("Shift_JIS")))
            {
                string line = sr.ReadLine();
                // A first line counts as SWML when it has more than four characters and begins
                // with '<'. For example, "<swml>" passes and "<a>" does not.
                if (line != null && line.Length > 4 && line.Substring(0, 1) == "<")
                {
                    ret = true;
                }
            }

            return ret;
        }

        //from Form1.cs, jjsからswmlに変換生成
        public static string JJStoSWML(string jjsFile, string dBPath, string tempDir)
        {

            // The output always goes to tmpSwml.txt inside tempDir, so each call overwrites the
            // previous result.
            string tmpSwml = tempDir + "\\tmpSwml.txt";

            int ret = 0;
            try
            {
                ret = SWGen.SWGen.Jjs2swml(jjsFile, tmpSwml, dBPath);
            }
            catch (Exception ex)
            {
                // Any exception from the generator is shown in full, and the method returns null.
                MessageBox.Show(ex.ToString());
                return null;
            }


            // A return code of 0 means success; any other code is turned into a message for the
            // user. Codes with no case, such as 7, show "unknown error: 7".
            if (ret != 0)
            {
                string msg = "";
                switch (ret)
                {
                    case 1:
                        msg = "入力ファイルをオープンできませんでした";
                        break;
                    case 2:
                        msg = "作業用一時ファイルをオープンできませんでした";
                        break;
                    case 3:
                        msg = "ログファイルがオープンできませんでした";
                        break;
                    case 4:
                        msg = "データベースにアクセスできないか，データベースに未登録の単語が使われています";
                        break;
                    case 5:
                        msg = "SWMLファイルの書き込みができませんでした";
                        break;
                    case 6:
                        msg = "入力手話文は手話表記法の構文に合っていません";
                        break;
                    //2021-08-30 added for error of attemp to run SWML without merging SWGen.dll
                    case 9:
                        msg = "SWML生成用ライブラリをリンクしていないため，SignWriting生成機能は使えません";
                        break;

                    default:
                        msg = string.Format("unknown error: {0}", ret);
                        break;
                }
                MessageBox.Show(msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Setting the path to null makes every nonzero code return null, the same as the
                // exception branch.
                tmpSwml = null;
            }

            return tmpSwml;
        }
    }
}
