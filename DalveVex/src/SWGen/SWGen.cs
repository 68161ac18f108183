/*
 * Converts a Shift_JIS notation text file into an SW-ML file and returns 0 on success or 1, 2, 4,
 * 5 or 6 at the failure points below. SplitText parses the text into a flat Sign list. Once the
 * database connects, the list becomes SWSign objects that go through a fixed series of passes,
 * each visiting every sign before the next pass starts. Signs flagged as simultaneous are then
 * dropped, and the rest are written out through Database, which is disconnected on both exit paths
 * taken after connecting.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace DalveVex.SWGen
{
    /// <summary>
    /// SignWriting Easy の swgen.cpp の移植
    /// </summary>
    public class SWGen
    {
        /// <summary>
        /// 中割り表を SW-ML に変換
        /// </summary>
        /// <param name="jslnFile">中割り表ファイルのパス</param>
        /// <param name="swmlFile">SW-ML ファイルのパス</param>
        /// <param name="DBpath">データベースパス</param>
        /// <returns></returns>
        public static int Jjs2swml (string jslnFile, string swmlFile, string DBpath)
        {
            int ix;
            StreamReader reader = null;  // 中割表ファイル用
            StreamWriter writer = null;  //  SignList 分かち書き形式ファイルまたは SW-ML ファイル用

            // 中割表
            try {
                reader = new StreamReader (jslnFile, System.Text.Encoding.GetEncoding ("Shift_JIS"));
            } catch {
                return 1;   // 変換元ファイルのオープン失敗
            }

            // 一時ファイル
            string TEMP = Environment.GetEnvironmentVariable ("TEMP");
            // A missing TEMP value returns 2 after closing the reader, the same code as failing to
            // create the temporary file.
            if (TEMP == null || TEMP == "") {
                reader.Close ();
                return 2;   // TEMP 失敗
            }
            string tmpFile = TEMP + @"\tmpmid.txt";
            try {
                writer = new StreamWriter (tmpFile);
            } catch {
                reader.Close ();
                return 2;   // 一時ファイルのオープン失敗
            }

            List<Sign> signList = new ();
            int rc = SplitText.SplitTextIntoSignList (reader, ref signList);
            reader.Close ();
            writer.Close ();
            // Only codes above 1 count as a parse failure. A 1, such as a stray 】 at top level, is
            // accepted, and the signs parsed before it go on through the passes.
            if (rc > 1) {
                return 6;   // 異常に終了したため構文解析に失敗した、閉じ記号が多い等
            }

            // SW記号を実際に算出するサブルーチン群を使うために、
            // いくつかの情報を取得する。
            if (DBpath != null && DBpath != "") {
                // A null or empty path leaves the database location as Database already has it.
                Database.SetDBpath (DBpath);
            }

            if (!Database.ConnectDB ()) {
                return 4;
            }

            // SW 形式のサインリストへ変換
            List<SWSign> swSigns = new ();
            SWSign.ConvertSigns (signList, ref swSigns);

            //  記号のアルファベット表現セット
            foreach (SWSign swsign in swSigns) {
                swsign.SetSymbols ();
            }

            // Handshape 変換:変形手型
            foreach (SWSign swsign in swSigns) {
                swsign.ReplaceHandshape ();
            }

            // DirectionBase 算出と向きの記号のアルファベット表現セット
            foreach (SWSign swsign in swSigns) {
                swsign.CalcAndSet_Direction ();
            }

            //  位置記号の記号のアルファベット表現セット
            foreach (SWSign swsign in swSigns) {
                swsign.CalcAndSet_Position ();
            }

            // SWMU4(数量)記号を算出する
            foreach (SWSign swsign in swSigns) {
                swsign.SetModifier ();
            }

            // SWMU2(複数)記号を算出する
            foreach (SWSign swsign in swSigns) {
                swsign.SetPlural ();
            }

            // (非)手指動作記号を算出する
            foreach (SWSign swsign in swSigns) {
                swsign.CalcAndSet_NMS ();
            }

            // 併打判定
            for (ix = 0 ; ix < swSigns.Count - 1 ; ix++) {
                swSigns[ix].SetSimulutaneous (swSigns[ix + 1]);
            }


            // 併打(IsSimultaneous=true)のサインを削除
            for (ix = 0 ; ix < swSigns.Count - 1 ;) {
                if (swSigns[ix].IsSimultaneous) {
                    swSigns.RemoveAt (ix);
                } else {
                    ix++;
                }
            }

            // アルファベット表現(swmltext)を出力する
            // SW-ML ファイルオープン
            try {
                writer = new StreamWriter (swmlFile);
            } catch {
                Database.DisconnectDB ();
                return 5;   // 出力ファイルのオープン失敗
            }

            Database.WriteSWMLStext (writer, swSigns);
            writer.Close ();

            Database.DisconnectDB ();               // SignWriting データベースをクローズ
            return 0;
        }



    }
}
