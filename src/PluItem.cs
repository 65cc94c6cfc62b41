/*
 * Holds one PLU record's fields as public values and can fill them from a comma-separated line,
 * with each field's position fixed by the INDEX constants. Blank positions keep the defaults set
 * on the fields, so a line such as 1234,,,, changes only PLUNO. Values stay in the form the
 * encoder takes: prices and codes as strings, counts and flags as ints. The font numbers supply
 * the font byte of the text fields.
 */
namespace DB3APIUS {
    public class PluItem {
        /// <summary>
        /// Zero-based positions in the split line. Split(',') does no quoting, so a comma inside a
        /// value shifts every later field by one position.
        /// </summary>
        private const int INDEX_PLUNO = 0;
        private const int INDEX_GRPNO = 1;
        private const int INDEX_TAXNO = 2;
        private const int INDEX_BLCNO = 3;
        private const int INDEX_STATUS = 4;
        private const int INDEX_MARK = 5;
        private const int INDEX_WTUNIT = 6;
        private const int INDEX_SLPRC = 7;
        private const int INDEX_MAXSLPRC = 8;
        private const int INDEX_CSPRC = 9;
        private const int INDEX_VIPPRC = 10;
        private const int INDEX_LFMT = 11;
        private const int INDEX_F1F2 = 12;
        private const int INDEX_ITEMCODE = 13;
        private const int INDEX_BCDTYP = 14;
        private const int INDEX_BCDFMT = 15;
        private const int INDEX_TAGNO = 16;
        private const int INDEX_TARE = 17;
        private const int INDEX_QTY = 18;
        private const int INDEX_NQTY = 19;
        private const int INDEX_VDAY = 20;
        private const int INDEX_SDAY = 21;
        private const int INDEX_STIME = 22;
        private const int INDEX_PDAY = 23;
        private const int INDEX_PTIME = 24;
        private const int INDEX_EANDATA = 25;
        private const int INDEX_ADDR = 26;
        private const int INDEX_PLUNAME = 27;
        private const int INDEX_INGRE = 28;
        private const int INDEX_DSC = 29;
        private const int INDEX_CONTENT = 30;
        private const int INDEX_PLUFONT = 31;
        private const int INDEX_INGREFONT = 32;
        private const int INDEX_DSCFONT = 33;
        /// <summary>
        /// These defaults apply both to new PluItem() and to blank positions in a parsed line. A
        /// parsed -1 counts as blank, so these three fields keep -1 either way.
        /// </summary>
        public int PLUNO = -1;
        public int GRPNO = -1;
        public int TAXNO = -1;
        public string BLCNO = "";
        /// <summary>
        /// Encoded as a DWORD: 1404 is 0x057C, written as 7C 05 00 00.
        /// </summary>
        public int STATUS = 1404;
        /// <summary>
        /// Prices are kept as text so the decimal point survives until encoding. 0.00 encodes to 02
        /// 00 00 00 00.
        /// </summary>
        public string SLPRC = "0.00";
        public string MAXSLPRC = "0.00";
        public string CSPRC = "0.00";
        public string VIPPRC = "0.00";
        public int MARK;
        public int WTUNIT;
        public int LFMT=1;
        /// <summary>
        /// Encoded as a length byte followed by its UTF-8 bytes, so 22 gives 02 32 32.
        /// </summary>
        public string F1F2="22";
        public string ITEMCODE = "";
        public int BCDTYP=2;
        public int BCDFMT;
        public int TAGNO;
        public int TARE;
        public int QTY=1;
        public string NQTY="";
        public int VDAY;
        public int SDAY;
        public int STIM;
        public int PDAY;
        public int PTIM;
        public string EANDATA = "";
        public string ADDR = "";
        public string PLUNAME = "";
        public string INGRE = "";
        public string DSC = "";
        public string CONTENT = "";
        /// <summary>
        /// Font bytes when encoding: PLUFONT goes with PLUNAME, INGREFONT with both ADDR and INGRE,
        /// and DSCFONT with DSC.
        /// </summary>
        public int PLUFONT = 1;
        public int INGREFONT = 1;
        public int DSCFONT = 1;

        private string tag = "PluItem";

        /// <summary>
        /// default constructor function
        /// </summary>
        public PluItem()
        {
        }
        /// <summary>
        /// constructor function with string
        /// </summary>
        public PluItem(string strs)
        {
            // A null line throws NullReferenceException here, outside the try. Positions beyond 33
            // match no case and are ignored, and a shorter line leaves the remaining fields at
            // their defaults.
            string[] fields = strs.Split(',');
            // The helpers catch their own parse errors, so this catch only logs what escapes them.
            // Fields already set keep their new values.
            try
            {
                for (int i = 0; i < fields.Length; i++)
                {
                    switch (i)
                    {
                        case INDEX_PLUNO:
                            // The helper runs twice for each field, so a bad number is logged
                            // twice. A result of -1 means blank and keeps the default. Any other
                            // result replaces the default, including 0 from a failed parse, so abc
                            // sets the field to 0.
                            PLUNO = getintPropertyValue(fields[i]) == -1 ? PLUNO : getintPropertyValue(fields[i]);
                            break;
                        case INDEX_GRPNO:
                            GRPNO = getintPropertyValue(fields[i]) == -1 ? GRPNO : getintPropertyValue(fields[i]);
                            break;
                        case INDEX_TAXNO:
                            TAXNO = getintPropertyValue(fields[i]) == -1 ? TAXNO : getintPropertyValue(fields[i]);
                            break;
                        case INDEX_BLCNO:
                            // String fields keep the raw text, untrimmed. Only an empty or
                            // all-blank value keeps the default.
                            BLCNO = getstringPropertyValue(fields[i]).Equals("") ? BLCNO : getstringPropertyValue(fields[i]);
                            break;
                        case INDEX_STATUS:
                            STATUS = getintPropertyValue(fields[i]) == -1 ? STATUS : getintPropertyValue(fields[i]);
                            break;
                        case INDEX_MARK:
                            MARK = getintPropertyValue(fields[i]) == -1 ? MARK : getintPropertyValue(fields[i]);
                            break;
                        case INDEX_WTUNIT:
                            WTUNIT = getintPropertyValue(fields[i]) == -1 ? WTUNIT : getintPropertyValue(fields[i]);
                            break;
                        case INDEX_SLPRC:
                            SLPRC = getstringPropertyValue(fields[i]).Equals("") ? SLPRC : getstringPropertyValue(fields[i]);
                            break;
                        case INDEX_MAXSLPRC:
                            MAXSLPRC = getstringPropertyValue(fields[i]).Equals("") ? MAXSLPRC : getstringPropertyValue(fields[i]);
                            break;
                        case INDEX_CSPRC:
                            CSPRC = getstringPropertyValue(fields[i]).Equals("") ? CSPRC : getstringPropertyValue(fields[i]);
                            break;
                        case INDEX_VIPPRC:
                            VIPPRC = getstringPropertyValue(fields[i]).Equals("") ? VIPPRC : getstringPropertyValue(fields[i]);
                            break;
                        case INDEX_LFMT:
                            LFMT = getintPropertyValue(fields[i]) == -1 ? LFMT : getintPropertyValue(fields[i]);
                            break;
                        case INDEX_F1F2:
                            F1F2 = getstringPropertyValue(fields[i]).Equals("") ? F1F2 : getstringPropertyValue(fields[i]);
                            break;
                        case INDEX_ITEMCODE:
                            ITEMCODE = getstringPropertyValue(fields[i]).Equals("") ? ITEMCODE : getstringPropertyValue(fields[i]);
                            break;
                        case INDEX_BCDTYP:
                            BCDTYP = getintPropertyValue(fields[i]) == -1 ? BCDTYP : getintPropertyValue(fields[i]);
                            break;
                        case INDEX_BCDFMT:
                            BCDFMT = getintPropertyValue(fields[i]) == -1 ? BCDFMT : getintPropertyValue(fields[i]);
                            break;
                        case INDEX_TAGNO:
                            TAGNO = getintPropertyValue(fields[i]) == -1 ? TAGNO : getintPropertyValue(fields[i]);
                            break;
                        case INDEX_TARE:
                            TARE = getintPropertyValue(fields[i]) == -1 ? TARE : getintPropertyValue(fields[i]);
                            break;
                        case INDEX_QTY:
                            QTY = getintPropertyValue(fields[i]) == -1 ? QTY : getintPropertyValue(fields[i]);
                            break;
                        case INDEX_NQTY:
                            NQTY = getstringPropertyValue(fields[i]).Equals("") ? NQTY : getstringPropertyValue(fields[i]);
                            break;
                        case INDEX_VDAY:
                            VDAY = getintPropertyValue(fields[i]) == -1 ? VDAY : getintPropertyValue(fields[i]);
                            break;
                        case INDEX_SDAY:
                            SDAY = getintPropertyValue(fields[i]) == -1 ? SDAY : getintPropertyValue(fields[i]);
                            break;
                        case INDEX_STIME:
                            STIM = getintPropertyValue(fields[i]) == -1 ? STIM : getintPropertyValue(fields[i]);
                            break;
                        case INDEX_PDAY:
                            PDAY = getintPropertyValue(fields[i]) == -1 ? PDAY : getintPropertyValue(fields[i]);
                            break;
                        case INDEX_PTIME:
                            PTIM = getintPropertyValue(fields[i]) == -1 ? PTIM : getintPropertyValue(fields[i]);
                            break;
                        case INDEX_EANDATA:
                            EANDATA = getstringPropertyValue(fields[i]).Equals("") ? EANDATA : getstringPropertyValue(fields[i]);
                            break;
                        case INDEX_ADDR:
                            ADDR = getstringPropertyValue(fields[i]).Equals("") ? ADDR : getstringPropertyValue(fields[i]);
                            break;
                        case INDEX_PLUNAME:
                            PLUNAME = getstringPropertyValue(fields[i]).Equals("") ? PLUNAME : getstringPropertyValue(fields[i]);
                            break;
                        case INDEX_INGRE:
                            INGRE = getstringPropertyValue(fields[i]).Equals("") ? INGRE : getstringPropertyValue(fields[i]);
                            break;
                        case INDEX_DSC:
                            DSC = getstringPropertyValue(fields[i]).Equals("") ? DSC : getstringPropertyValue(fields[i]);
                            break;
                        case INDEX_CONTENT:
                            CONTENT = getstringPropertyValue(fields[i]).Equals("") ? CONTENT : getstringPropertyValue(fields[i]);
                            break;
                        case INDEX_PLUFONT:
                            PLUFONT = getintPropertyValue(fields[i]) == -1 ? PLUFONT : getintPropertyValue(fields[i]);
                            break;
                        case INDEX_INGREFONT:
                            INGREFONT = getintPropertyValue(fields[i]) == -1 ? INGREFONT : getintPropertyValue(fields[i]);
                            break;
                        case INDEX_DSCFONT:
                            DSCFONT = getintPropertyValue(fields[i]) == -1 ? DSCFONT : getintPropertyValue(fields[i]);
                            break;
                    }
                }
            }
            catch (System.Exception e)
            {
                MessageCenter.getInstance().Log(tag, "error during parse PluItem " + e.Message);
            }


        }

        /// <summary>
        /// Copies another item field by field. Strings are immutable, so sharing their references
        /// does not tie the two items together.
        /// </summary>
        private PluItem(PluItem pluItem)
        {
            PLUNO = pluItem.PLUNO;
            ITEMCODE = pluItem.ITEMCODE;
            BLCNO = pluItem.BLCNO;
            GRPNO = pluItem.GRPNO;
            TAXNO = pluItem.TAXNO;
            F1F2 = pluItem.F1F2;
            STATUS = pluItem.STATUS;
            SLPRC = pluItem.SLPRC;
            MAXSLPRC = pluItem.MAXSLPRC;
            CSPRC = pluItem.CSPRC;
            VIPPRC = pluItem.VIPPRC;
            WTUNIT = pluItem.WTUNIT;
            LFMT = pluItem.LFMT;
            BCDFMT = pluItem.BCDFMT;
            BCDTYP = pluItem.BCDTYP;
            TARE = pluItem.TARE;
            STATUS = pluItem.STATUS;
            QTY = pluItem.QTY;
            VDAY = pluItem.VDAY;
            SDAY = pluItem.SDAY;
            STIM = pluItem.STIM;
            PDAY = pluItem.PDAY;
            PTIM = pluItem.PTIM;
            PLUNAME = pluItem.PLUNAME;
            INGRE = pluItem.INGRE;
            DSC = pluItem.DSC;
            ADDR = pluItem.ADDR;
            TAGNO = pluItem.TAGNO;
            PLUFONT = pluItem.PLUFONT;
            INGREFONT = pluItem.INGREFONT;
            DSCFONT = pluItem.DSCFONT;
            NQTY = pluItem.NQTY;
            CONTENT = pluItem.CONTENT;
        }

        /// <summary>
        /// Maps blank text to -1, which the constructor reads as keep the default, and maps
        /// unparsable text to 0 after logging it. int.Parse allows surrounding spaces, so " 5 "
        /// gives 5. Text such as 5.0, or a number beyond int range, fails and gives 0. Null also
        /// gives 0.
        /// </summary>
        private int getintPropertyValue(string svalue)
        {
            if (svalue == null)
            {
                return 0;
            }
            if (svalue.Trim().Equals(""))
            {
                //set null value
                return -1;
            }
            try
            {
                return int.Parse(svalue);
            }
            catch (System.Exception e)
            {

                MessageCenter.getInstance().Log(tag, "error during parsing PluItem: " + e.Message + " input is " + svalue + " 0 returned as property");
                return 0;
            }
        }
        /// <summary>
        /// Null or blank text becomes an empty string, which the constructor reads as keep the
        /// default. Any other text is returned unchanged, spaces included.
        /// </summary>
        private string getstringPropertyValue(string svalue)
        {
            if (svalue == null || svalue.Trim().Equals(""))
            {
                return "";
            }
            return svalue;
        }


    }
}
