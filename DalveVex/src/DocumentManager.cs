/*
 * Loads and saves the document held in one EditEngine as SWML XML text. ReadSwmlFromString
 * replaces the whole buffer by streaming through sign, compound, gloss, symbol and comment
 * elements, and ends a line at each sign whose gloss is NEWLINE. InsertSWMLSigns parses the same
 * form into the existing buffer at a line and offset that the caller passes by reference and gets
 * back advanced. CreateSwmlString writes the buffer back out, turning an empty last sign of a line
 * into a NEWLINE sign so that reading restores the line breaks. CreateSwmlStringsSignBySign builds
 * one separate document per non-empty sign. Parse and write errors are shown in a message box
 * rather than thrown, so callers get whatever was built before the failure.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace DalveVex
{
    /// <summary>
    /// Owns a single EditEngine created with the object; every load, insert and save below reads or
    /// changes that one buffer.
    /// </summary>
    class DocumentManager
    {
        /// <summary>
        /// The engine instance is never replaced: NewDocument and ReadSwmlFromString empty it in
        /// place, so a reference taken from BufferManager stays current across loads.
        /// </summary>
        EditEngine _bufferManager = new EditEngine();
        public EditEngine BufferManager
        {
            get { return _bufferManager; }
        }
        /// <summary>
        /// Starts as the resource default and goes back to it on NewDocument; the reading methods
        /// leave it unchanged.
        /// </summary>
        string _documentName = Properties.Resources.DefaultDocumentName;
        public string DocumentName
        {
            get { return _documentName; }
            set { _documentName = value; }
        }

        public void NewDocument()
        {
            // Init empties the buffer and leaves exactly one line holding one empty sign, the same
            // state that loading an SWML string with no signs ends in.
            _bufferManager.Init();
            _documentName = Properties.Resources.DefaultDocumentName;
        }

        public void ResetHandColor()
        {
            
            // Walks lines, then the signs within each line, then each sign's Symbols, resetting
            // the hand colour of every symbol it meets.
            for (int i = 0; i < _bufferManager.LineCount; i++)
            {
                SignString ss = _bufferManager.GetSignString(i);
                for (int j = 0; j < ss.SignCount; j++)
                {
                    foreach (ISWA s in ss[j].Symbols)
                    {
                        s.ResetHandColor();
                    }
                }
            }
        }

        public void ReadSwmlFromString(string swml)
        {
            //Initializeを呼んではいけない．
            _bufferManager.Clear();
            // Clear is used rather than Init because Init would leave a line with a dummy sign
            // ahead of the loaded lines, which are appended with AddSignString. This step removes
            // only the exact DOCTYPE declaration that CreateSwmlString writes; any other
            // declaration stays in the text.
            swml = swml.Replace("<!DOCTYPE swml SYSTEM \"http://www.signpuddle.com/swml/swml-s.dtd\">", "");
            XmlTextReader xmlr = new XmlTextReader(new StringReader(swml));
            // With no resolver, the reader does not fetch external entities or DTDs.
            xmlr.XmlResolver = null;
            // ssign and scom hold the sign and compound opened most recently; they stay set after
            // their end tags, so a later gloss, symbol or comment element attaches to them.
            Sign ssign = null;
            Compound scom = null;
            string gloss;

            // ss collects the signs of the line being read; a NEWLINE gloss hands it to the buffer
            // and starts a new one, and whatever remains is added after the loop.
            SignString ss = new SignString();
            //すべてのSignStringはこのSignStringに追加される．
            bool InCompoundSign = false;
            // InNormalSign decides whether a gloss belongs to a sign or to the enclosing compound:
            // a compound's own gloss comes before its constituent sign elements, while the flag is
            // still false.
            bool InNormalSign = false;
            // Any exception inside the loop, such as int.Parse on a missing lane or coordinate
            // attribute, or malformed XML, ends reading at that point; signs already collected are
            // kept and finished by the steps after the catch.
            try
            {
                while (xmlr.Read())
                {
                    switch (xmlr.NodeType)
                    {
                        case XmlNodeType.Element:
                            #region 236
                            //--------------------要素処理---------------------
                            if (xmlr.Name == "compound")
                            {
                                InCompoundSign = true;
                                scom = new Compound();
                                // The compound is added to the line before its lane is parsed, so
                                // a bad lane still leaves the compound in place when the exception
                                // ends the read.
                                ss.AddSign(scom);
                                scom.Lane = int.Parse(xmlr.GetAttribute("lane"));
                            }
                            else if (xmlr.Name == "sign")
                            {
                                InNormalSign = true;
                                ssign = new Sign();
                                // Inside a compound, the sign becomes a constituent and is not
                                // added to the line itself.
                                if (InCompoundSign)
                                {
                                    scom.Constituents.Add(ssign);
                                }
                                else
                                {
                                    ss.AddSign(ssign);
                                }
                                ssign.Lane = int.Parse(xmlr.GetAttribute("lane"));
                                // Bounds start inverted, with left and top at 255 and right and
                                // bottom at -255; a sign that still counts as empty after reading
                                // is given the fixed box bounds in the pass after the loop.
                                ssign.LeftMost = 255;
                                ssign.RightMost = -255;
                                ssign.TopMost = 255;
                                ssign.BottomMost = -255;
                            }
                            else if (xmlr.Name == "gloss")
                            {
                                string yomi = xmlr.GetAttribute("yomi");
                                // ReadString leaves the reader on the gloss end tag, which the next
                                // Read() passes, so that end tag is never reported as an EndElement.
                                gloss = xmlr.ReadString();
                                //gloss の中にタグが入っている可能性が存在．
                                if(InNormalSign)
                                {
                                    // The whole gloss text, including any inline tags, is split
                                    // into the JJS of the current sign, or of the compound when no
                                    // plain sign is open.
                                    ssign.JJS.SplitSignText(gloss);
                                }
                                else
                                {
                                    scom.JJS.SplitSignText(gloss);
                                }
                                // A NEWLINE sign stays as the last sign of the line it ends, gets
                                // the fixed box bounds and a blank gloss, and the finished line is
                                // appended to the buffer before a fresh SignString starts.
                                if (gloss == "NEWLINE")
                                {
                                    ssign.LeftMost = 0;
                                    ssign.RightMost = ViewLineManager.SignBoxWidth;
                                    ssign.TopMost = 0;
                                    ssign.BottomMost = ViewLineManager.SignBoxHeight;
                                    ssign.JJS.Gloss = "";

                                    _bufferManager.AddSignString(ss);
                                    ss = new SignString();
                                }
                            }
                            else if (xmlr.Name == "symbol")
                            {
                                // x and y become the symbol's Left and Top, and the symbol text is
                                // converted with SssStr2Val; every symbol read here gets
                                // HAND_NONE, because this method ignores any hand attribute.
                                int x = int.Parse(xmlr.GetAttribute("x"));
                                int y = int.Parse(xmlr.GetAttribute("y"));
                                ISWA sss = new ISWA(SSS.SssStr2Val(xmlr.ReadString()), ISWA.HAND_NONE);
                                sss.Left = x;
                                sss.Top = y;
                                ssign.Add(sss);

                            }
                            else if (xmlr.IsStartElement("comment"))
                            {
                                // While a compound is open, its comment goes to the compound, even
                                // when the comment element sits inside a constituent sign.
                                if (InCompoundSign)
                                    scom.Comment = xmlr.ReadString();
                                else
                                    ssign.Comment = xmlr.ReadString();
                            }
                            #endregion
                            break;
                        // Symbol and comment contents are also read with ReadString, so, as with
                        // gloss, their end tags are skipped and only sign and compound ends reach
                        // this branch.
                        case XmlNodeType.EndElement:
                            #region 236
                              //--------------------下位要素終了処理--------------
                            if (xmlr.Name == "sign")
                            {
                                InNormalSign = false;
                            }
                            else if (xmlr.Name == "compound")
                            {
                                // Compound size and offset are computed only once all constituents
                                // have been added.
                                scom.SetSizeAndOffset();
                                InCompoundSign = false;
                            }
                            break;
                            #endregion
                    }
                }
            }
            catch (Exception ee)
            {
                // The error is only shown; the method carries on and finishes whatever was read
                // before it.
                MessageBox.Show(ee.ToString());
            }
            // A last line not closed by a NEWLINE sign is kept only if it has signs.
            if (ss.SignCount > 0)
                _bufferManager.AddSignString(ss);

            for (int i = 0; i < _bufferManager.LineCount; i++)
            {
                SignString sts = _bufferManager.GetSignString(i);
                for (int j = 0; j < sts.SignCount; j++)
                {
                    // Each sign reported empty gets the standard box bounds, overriding the
                    // inverted starting bounds set when it was read.
                    if (sts[j].IsEmpty)
                    {
                        sts[j].LeftMost = 0;
                        sts[j].RightMost = ViewLineManager.SignBoxWidth;
                        sts[j].TopMost = 0;
                        sts[j].BottomMost = ViewLineManager.SignBoxHeight;
                    }
                }
            }

            int nLastLine = _bufferManager.LineCount;
            if (nLastLine > 0)
            {
                // Only the last line is checked for having no signs, and only once.
                if (_bufferManager.GetSignString(nLastLine - 1).SignCount == 0)
                {
                    _bufferManager.RemoveSignString(nLastLine - 1);
                    nLastLine--;
                }
            }
            if (nLastLine > 0)
            {
                // When lines are present, every line is made to end in an empty sign; when there
                // are none, AppendDummySign(0) creates a single line holding one empty sign. For
                // example, an SWML string with no sign elements ends with that one-line buffer.
                _bufferManager.AppendEmptySignsAtEndOfLines();
            }
            else
            {
                _bufferManager.AppendDummySign(0);
            }

            //最後に選択されている部分を解除
            for (int i = 0; i < _bufferManager.LineCount; i++)
            {
                SignString s1 = _bufferManager.GetSignString(i);
                for (int j = 0; j < s1.SignCount; j++)
                    s1[j].UnselectAll();
            }
        }

        /// <summary>
        /// SWML文字列のサインを指定位置に挿入する
        /// </summary>
        /// <param name="swml"></param>
        /// <param name="logicalLine"></param>
        /// <param name="offset"></param>
        public void InsertSWMLSigns(string swml, ref int logicalLine, ref int offset, bool semanticMode)
        {
            /*
            <?xml version="1.0" encoding="utf-8"?>
            <swml dialect="S" version="1.1" lang="sgn" glosslang="">
                <sign lane="0">
                    <gloss>SELF</gloss>
                    <symbol x="55" y="57">S34a00</symbol>
                    <symbol x="49" y="109">S30016</symbol>
                    <symbol x="53" y="155">S30306</symbol>
                    <symbol x="54" y="181">S30016</symbol>
            </sign>
            </swml>
             */
            swml = swml.Replace("<!DOCTYPE swml SYSTEM \"http://www.signpuddle.com/swml/swml-s.dtd\">", "");
            // Parses the same SWML form as ReadSwmlFromString but inserts the signs into the
            // existing buffer at logicalLine and offset, both of which advance as signs go in.
            // Each top-level sign or compound is inserted at offset and offset then grows by one,
            // so two plain signs inserted at offset 3 land at 3 and 4 and leave offset at 5;
            // constituent signs of a compound do not move it.
            XmlTextReader xmlr = new XmlTextReader(new StringReader(swml));
            xmlr.XmlResolver = null;
            SignString ss = null;
            Sign ssign = null;
            Compound scom = null;
            //すべてのSignStringはこのSignStringに追加される．
            bool InCompoundSign = false;
            bool InNormalSign = false;
            // Signs go into the existing line at logicalLine, or into a new SignString when the
            // buffer has no lines.
            if (_bufferManager.LineCount == 0)
                ss = new SignString();
            else
                ss = _bufferManager.GetSignString(logicalLine);

            // prev_ssign is the last sign that received a symbol; its size is refreshed when the
            // next sign or compound starts, as well as at each sign end tag.
            Sign prev_ssign = null;
            try
            {
                while (xmlr.Read())
                {
                    switch (xmlr.NodeType)
                    {
                        case XmlNodeType.Element:
                            #region 361
                            //--------------------要素処理---------------------
                            if (xmlr.Name == "compound")
                            {
                                InCompoundSign = true;
                                if (prev_ssign != null)
                                    prev_ssign.UpdateSize();
                                scom = new Compound();
                                // The compound takes a single slot in the line; its constituents
                                // are held only inside it.
                                ss.InsertSign(scom, offset);
                                offset++;
                                scom.Lane = int.Parse(xmlr.GetAttribute("lane"));
                            }
                            else if (xmlr.Name == "sign")
                            {
                                InNormalSign = true;
                                if (prev_ssign != null)
                                    prev_ssign.UpdateSize();
                                ssign = new Sign();
                                if (InCompoundSign)
                                {
                                    scom.Constituents.Add(ssign);
                                }
                                else
                                {
                                    ss.InsertSign(ssign, offset);
                                    offset++;
                                }
                                ssign.Lane = int.Parse(xmlr.GetAttribute("lane"));
                            }
                            else if (xmlr.Name == "gloss")
                            {
                                string yomi = xmlr.GetAttribute("yomi");
                                string gloss = xmlr.ReadString();
                                if (InNormalSign)
                                {
                                    // The NEWLINE sign itself stays in the current line at its
                                    // position. Following signs go into a new line inserted after
                                    // it, so any signs that came after the insert point remain on
                                    // the original line.
                                    if (gloss == "NEWLINE")
                                    {
                                        // After the split, logicalLine names the new line and
                                        // offset restarts at 0 there; the NEWLINE sign was already
                                        // inserted and counted before its gloss was read.
                                        ss = new SignString();
                                        logicalLine++;
                                        _bufferManager.InsertSignStringAfter(logicalLine - 1, ss);
                                        offset = 0;
                                    }
                                    else
                                    {
                                        ssign.JJS.SplitSignText(gloss);

                                        // In semantic mode, the split gloss is looked up for
                                        // candidate sign IDs; the sign is marked ambiguous only
                                        // when more than one comes back, and a null or single
                                        // result leaves the flag as it was.
                                        if (semanticMode)
                                        {
                                            List<int> iCandidates = Db.GetSignIDsByMeaning(ssign.JJS.Gloss);
                                            ssign.JJS.Candidates = iCandidates;

                                            if (iCandidates != null &&  iCandidates.Count > 1)
                                                ssign.JJS.IsAmbiguous = true;

                                        }

                                    }
                                }
                                else
                                {
                                    // A gloss read while no plain sign is open belongs to the
                                    // compound, whose gloss precedes its constituents.
                                    scom.JJS.SplitSignText(gloss);
                                }
                            }
                            else if (xmlr.Name == "symbol")
                            {
                                int x = int.Parse(xmlr.GetAttribute("x"));
                                int y = int.Parse(xmlr.GetAttribute("y"));
                                // Any failure to parse hand, including a value that is not a whole
                                // number, keeps HAND_NONE.
                                int hand = ISWA.HAND_NONE;
                                try
                                {
                                    //hand属性がない場合は0のまま．
                                    hand = int.Parse(xmlr.GetAttribute("hand"));
                                }
                                catch
                                {
                                }
                                ISWA sss = new ISWA(SSS.SssStr2Val(xmlr.ReadString()), hand);
                                sss.Left = x;
                                sss.Top = y;
                                sss.Hand = hand;
                                ssign.Add(sss);
                                prev_ssign = ssign;
                            }
                            else if (xmlr.IsStartElement("comment"))
                            {
                                if (InCompoundSign)
                                    scom.Comment = xmlr.ReadString();
                                else
                                    ssign.Comment = xmlr.ReadString();

                            }
                            #endregion
                            break;
                        case XmlNodeType.EndElement:
                            #region 146
                            //--------------------下位要素終了処理--------------
                            if (xmlr.Name == "sign")
                            {
                                // The sign's size is recalculated once all its symbols are in.
                                ssign.UpdateSize();
                                InNormalSign = false;
                            }
                            else if (xmlr.Name == "compound")
                            {
                                scom.SetSizeAndOffset();
                                InCompoundSign = false;
                            }
                            break;
                            #endregion
                    }
                }
            }
            catch (Exception ee)  //  bug98
            {
                // As in ReadSwmlFromString, an error is shown and the signs inserted so far stay
                // in the buffer.
                MessageBox.Show(ee.ToString());
            }

            // If the current line ended up empty, it is removed; this happens, for example, when
            // the last sign inserted is a NEWLINE sign whose new line receives nothing.
            // logicalLine is not changed by the removal.
            if (_bufferManager.GetSignString(logicalLine).SignCount == 0)
            {
                _bufferManager.RemoveSignString(logicalLine);
            }
        }


        public string CreateSwmlString()
        {
            // Builds the document in memory and returns it as a string; an error is shown in a
            // message box and the method still returns whatever reached the stream.
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            // This UTF-8 encoding writes a byte order mark, which the StreamReader used at the end
            // recognises and drops.
            System.Xml.XmlTextWriter xmlw = new System.Xml.XmlTextWriter(new StreamWriter(ms, System.Text.Encoding.GetEncoding("UTF-8")));
            xmlw.Formatting = System.Xml.Formatting.Indented;
            try
            {
                xmlw.WriteStartDocument();
                // The header and root attributes match WriteSwmlHeader; the DOCTYPE written here
                // is the one the readers strip before parsing.
                xmlw.WriteDocType("swml", null, "http://www.signpuddle.com/swml/swml-s.dtd", null);
                xmlw.WriteStartElement("swml");
                xmlw.WriteAttributeString("dialect", "", "S");
                xmlw.WriteAttributeString("version", "", "1.1");
                xmlw.WriteAttributeString("lang", "", "sgn");
                xmlw.WriteAttributeString("glosslang", "", "");
                //本体の保存
                for (int i = 0; i < _bufferManager.LineCount; i++)
                {
                    SignString ss = _bufferManager.GetSignString(i);
                    for (int j = 0; j < ss.SignCount; j++)
                    {
                        Sign sign = ss[j];
                        // A line's last sign, when empty, is written as a NEWLINE sign so that
                        // reading restores the line break; empty signs elsewhere are written as
                        // ordinary signs with no symbols.
                        if (sign.IsCompound)
                        {
                            xmlw.WriteStartElement("compound");
                            WriteCompoundAsXML(xmlw, sign as Compound);
                        }
                        //最後尾の空サインは特別扱い
                        else if (sign.IsEmpty && j == ss.SignCount - 1)
                        {
                            xmlw.WriteStartElement("sign");
                            WriteNewLineAsXML(xmlw);
                        }
                        else
                        {
                            xmlw.WriteStartElement("sign");
                            WriteSignAsXML(xmlw, sign);
                        }

                        // The comment element goes inside the sign or compound element, after its
                        // gloss and its symbols or constituents.
                        if (sign.Comment != "")
                        {
                            xmlw.WriteStartElement("comment");
                            xmlw.WriteString(sign.Comment);
                            xmlw.WriteEndElement(); //comment
                        }
                        // Closes whichever of compound or sign was opened above.
                        xmlw.WriteEndElement(); //sign
                    }
                }
                xmlw.WriteEndElement(); //swml
                xmlw.WriteEndDocument();
                // Flush pushes buffered text down to the memory stream; without it, the read-back
                // below could see none of the document.
                xmlw.Flush();

            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            // Rewinds to the start so that ReadToEnd returns the whole document.
            ms.Position = 0;
            string swmlstr = new StreamReader(ms).ReadToEnd();
            return swmlstr;
        }

        private void WriteCompoundAsXML(System.Xml.XmlWriter xmlWriter, Compound compound)
        {
            // Lane is reduced to its sign: for example, lane 3 is written as 1 and lane -2 as -1.
            // The caller has already opened the compound element and closes it afterwards, so the
            // lane attribute has to come before the first child element.
            string lane = "0";
            if (compound.Lane > 0)
                lane = "1";
            else if (compound.Lane < 0)
                lane = "-1";
            xmlWriter.WriteAttributeString("lane", "", lane);
            xmlWriter.WriteStartElement("gloss");

            // yomi is written only when non-empty; the gloss text comes from JJS in the default
            // tag style.
            if (!String.IsNullOrEmpty(compound.JJS.Yomi))
            {
                xmlWriter.WriteAttributeString("yomi", "", compound.JJS.Yomi);
            }
            xmlWriter.WriteString(compound.JJS.ToString(TagStyle.Default));
            xmlWriter.WriteEndElement();

            // Each constituent is written as a nested sign element in list order, which is the
            // order ReadSwmlFromString adds them back.
            foreach (Sign constituent in compound.Constituents)
            {
                xmlWriter.WriteStartElement("sign");
                WriteSignAsXML(xmlWriter, constituent);
                xmlWriter.WriteEndElement();
            }
        }

        private void WriteSignAsXML(System.Xml.XmlWriter xmlWriter, Sign sign)
        {
            // Same lane rule and gloss handling as for compounds.
            string lane = "0";
            if (sign.Lane > 0)
                lane = "1";
            else if (sign.Lane < 0)
                lane = "-1";
            xmlWriter.WriteAttributeString("lane", "", lane);
            xmlWriter.WriteStartElement("gloss");
            if (sign.JJS.Yomi != null && sign.JJS.Yomi != "")
            {
                xmlWriter.WriteAttributeString("yomi", "", sign.JJS.Yomi);
            }
            xmlWriter.WriteString(sign.JJS.ToString(TagStyle.Default));
            xmlWriter.WriteEndElement();
            // Symbols keep their Left and Top as x and y; no hand attribute is written, so
            // InsertSWMLSigns reads these symbols back with HAND_NONE.
            foreach (ISWA symbol in sign.Symbols)
            {
                xmlWriter.WriteStartElement("symbol");
                xmlWriter.WriteAttributeString("x", "", symbol.Left.ToString());
                xmlWriter.WriteAttributeString("y", "", symbol.Top.ToString());
                xmlWriter.WriteString(symbol.ToString());
                xmlWriter.WriteEndElement();
            }
        }

        private void WriteNewLineAsXML(System.Xml.XmlWriter xmlWriter)
        {
            // Writes the fixed line-break sign, with lane 0, gloss NEWLINE and no symbols, which
            // ReadSwmlFromString turns back into the end of a line.
            xmlWriter.WriteAttributeString("lane", "", "0");
            xmlWriter.WriteStartElement("gloss");
            xmlWriter.WriteString("NEWLINE");
            xmlWriter.WriteEndElement();
        }

        private void WriteSwmlHeader(XmlTextWriter xmlWriter)
        {
            // Leaves the swml root element open; the caller writes the body and must close it.
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteDocType("swml", null, "http://www.signpuddle.com/swml/swml-s.dtd", null);
            xmlWriter.WriteStartElement("swml");
            xmlWriter.WriteAttributeString("dialect", "", "S");
            xmlWriter.WriteAttributeString("version", "", "1.1");
            xmlWriter.WriteAttributeString("lang", "", "sgn");
            xmlWriter.WriteAttributeString("glosslang", "", "");
        }

        public List<String> CreateSwmlStringsSignBySign()
        {
            // Produces one complete SWML document per non-empty sign, in line and sign order;
            // empty signs, including line-end ones, are skipped, so no NEWLINE sign appears.
            List<string> signs_buffer = new List<string>();
            for (int i = 0; i < _bufferManager.LineCount; i++)
            {
                SignString ss = _bufferManager.GetSignString(i);
                // XML generation for 各単語
                for (int j = 0; j < ss.SignCount; j++)
                {
                    Sign sign = ss[j];
                    if (sign.IsEmpty)
                        continue;
                    // A failure while writing one sign is shown, and only that sign is missing
                    // from the result.
                    try
                    {
                        using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                        {
                            using (StreamWriter sw = new StreamWriter(ms, System.Text.Encoding.GetEncoding("UTF-8")))
                            {
                                using (System.Xml.XmlTextWriter xmlw = new System.Xml.XmlTextWriter(sw))
                                {
                                    xmlw.Formatting = System.Xml.Formatting.Indented;
                                    WriteSwmlHeader(xmlw);

                                    if (sign.IsCompound)
                                    {
                                        xmlw.WriteStartElement("compound");
                                        WriteCompoundAsXML(xmlw, sign as Compound);
                                    }

                                    else
                                    {
                                        xmlw.WriteStartElement("sign");
                                        WriteSignAsXML(xmlw, sign);
                                    }

                                    if (sign.Comment != "")
                                    {
                                        xmlw.WriteStartElement("comment");
                                        xmlw.WriteString(sign.Comment);
                                        xmlw.WriteEndElement();
                                    }
                                    xmlw.WriteEndElement();

                                    xmlw.WriteEndElement();// swml
                                    xmlw.WriteEndDocument();
                                    xmlw.Flush();
                                    // The result is read back inside the using blocks, since
                                    // disposing the writers closes the memory stream.
                                    ms.Position = 0;
                                    StreamReader sr = new StreamReader(ms);
                                    signs_buffer.Add(sr.ReadToEnd());
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.ToString());
                    }
                }
            }
            return signs_buffer;
        }
    }
}
