/*
 * Runs the whole conversion from a Shift_JIS gloss text file to an XML sign file. The text is
 * parsed into Sign items and converted to SWSign objects. These then go through a fixed series of
 * passes, each over every sign before the next pass starts, and simultaneous signs are merged
 * before the result is written out. The database is opened after parsing and closed before
 * returning once the output file has been tried.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace SWGen
{
    public class SWGen
    {
        /// <summary>
        /// Returns 0 on success. Otherwise it returns 1 if the input cannot be opened, 2 if TEMP is
        /// unset or empty or the file there cannot be created, 6 if parsing reports a value above
        /// 1, 4 if the database cannot be opened and 5 if the output cannot be created.
        /// </summary>
        public static int jjs2swml(string jslnFile, string swmlFile, string DBpath)
        {
            StreamReader reader = null;

            try
            {
                reader = new StreamReader(jslnFile, Encoding.GetEncoding("Shift_JIS"));
            }
            catch
            {
                return 1;
            }

            string tmpDir = System.Environment.GetEnvironmentVariable("TEMP");
            if (null == tmpDir || "" == tmpDir)
            {
                reader.Close();
                return 2;
            }

            StreamWriter writer = null;
            string tmpFile = tmpDir + @"\tmpmid.txt";
            try
            {
                writer = new StreamWriter(tmpFile);
            }
            catch
            {
                reader.Close();
                return 2;
            }

            List<Sign> jjsSignList = new List<Sign>();   //itemize JSLN by gloss into list
            int rtn = SplitText.splitText(reader, ref jjsSignList);
            reader.Close();
            writer.Close();

            // A result of 1 is accepted; the parser returns it when it stops at a closing brace
            // before the input ends, and the signs read up to there are kept.
            if (rtn > 1)
            {
                return 6;
            }

            // A null or empty path keeps whatever path the static setting already holds.
            if (null != DBpath && "" != DBpath)
            {
                Database.setDBpath(DBpath);
            }
            if (false == Database.connectDB())
            {
                return 4;
            }

            List<SWSign> swSigns = new List<SWSign>();

            SWSign.convertSigns(jjsSignList, ref swSigns);

            foreach (SWSign swsign in swSigns)
            {
                swsign.setSymbols();
            }

            foreach (SWSign swsign in swSigns)
            {
                swsign.replaceHandshape();
            }

            foreach (SWSign swsign in swSigns)
            {
                swsign.CalcAndSet_Direction();
            }

            foreach (SWSign swsign in swSigns)
            {
                swsign.CalcAndSet_Position();
            }

            foreach (SWSign swsign in swSigns)
            {
                swsign.setModifier();
            }

            foreach (SWSign swsign in swSigns)
            {
                swsign.setPlural();
            }

            foreach (SWSign swsign in swSigns)
            {
                swsign.CalcAndSet_NMS();
            }

            // Each sign is compared with the one after it, so the last sign is only ever the
            // second of a pair.
            for (int i = 0; i < swSigns.Count - 1; i++)
            {
                swSigns[i].setSimulutaneous(swSigns[i + 1]);
            }
            // Removes flagged signs in place: i advances only when nothing is removed, and the
            // bound uses the current count, so the last sign is never removed. For example, [a*,
            // b*, c] with a and b flagged becomes [c].
            for (int i = 0; i < swSigns.Count - 1; )
            {
                if (swSigns[i].IsSimultaneous)
                {
                    swSigns.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            try
            {
                writer = new StreamWriter(swmlFile);
            }
            catch
            {
                Database.disconnectDB();
                return 5;
            }
            Database.WriteSWMLStext(writer, swSigns);
            writer.Close();

            Database.disconnectDB();
            return 0;
        }
    }
}
