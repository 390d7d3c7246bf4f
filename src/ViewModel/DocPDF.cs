/*
 * Fills PDF diploma templates from a Diplom record and opens the result for viewing or printing.
 * Check and Print choose template and output paths under the working directory's Templates folder
 * by indtab (0 for the title form, any other value for the two-page form). Both stop with a
 * message while an existing output is held open, then pass a PdfStamper to FillFields. FillFields
 * gives each form field a font and size from the settings, shifts field boxes by per-prefix
 * offsets, writes values, draws the course and grade tables over the pages, flattens the form and
 * closes the stamper. Check also lays the filled file over a blank form with MergeTwoPdfsToSingle,
 * and the grade and course names come from lookup lists loaded once in the constructor.
 */
using Diploma.Model;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;


namespace Diploma.ViewModel
{
    /// <summary>
    /// Each instance holds one diploma plus the name lookups for it; FillFields, Check and Print
    /// all read the same _dip and _settings.
    /// </summary>
    public class DocPDF
    {
        /// <summary>
        /// Source of the grade and course name lists; it is used only while the constructor loads
        /// them.
        /// </summary>
        private DataService _Proxy;
        /// <summary>
        /// Maps a grade name id to its display name; it is filled by GetGradeNames and searched by
        /// FindGradeDict when the grades table is built.
        /// </summary>
        public List<Model.GradeName> _GradeNames;
        public List<Model.CourseName> _CourseNames;
        /// <summary>
        /// Month names indexed by DateTime.Month - 1, so month 3 maps to index 2; they are used to
        /// spell out dates as day, month word and year.
        /// </summary>
        private List<string> months = new List<string>
                                   { "января", "февраля", "марта", "апреля", "мая", "июня", "июля",
                                     "августа", "сентября", "октября", "ноября", "декабря", };
        /// <summary>
        /// Fonts, sizes, per-prefix field offsets and the caption are read from this settings
        /// object each time FillFields runs.
        /// </summary>
        private readonly ISettingsModel _settings = SettingsModelBuilder.GetNewSettings();
        /// <summary>
        /// Replaced by the constructor argument; every field value FillFields writes comes from
        /// this object.
        /// </summary>
        private Diplom _dip = new Diplom();

        /// <summary>
        /// Both lookup lists are loaded before the diploma is stored, so a failure in DataService
        /// is raised here rather than during filling.
        /// </summary>
        public DocPDF(Diplom dip)
        {
            _Proxy = new DataService();
            _GradeNames = new List<Model.GradeName>();
            _CourseNames = new List<Model.CourseName>();

            GetGradeNames();
            GetCourseNames();
            _dip = dip;
        }

        private void GetGradeNames()
        {
            // Clearing first means a repeated call replaces the list instead of appending to it.
            _GradeNames.Clear();
            foreach (var r in _Proxy.GetGradeNames())
            {
                _GradeNames.Add(r);
            }

        }

        private void GetCourseNames()
        {
            _CourseNames.Clear();
            foreach (var r in _Proxy.GetCourseNames())
            {
                _CourseNames.Add(r);
            }

        }


        /// <summary>
        /// The numeric values match the MarkId stored on courses and grades. Casting an id and
        /// calling ToString yields the member name that goes into the mark column. Callers skip an
        /// id of 0, and an id outside 2..6 prints as its number.
        /// </summary>
        public enum MarkType
        {
            отлично = 6,
            хорошо = 5,
            удовлетворительно = 4,
            зачтено = 3,
            x = 2,
        }

        /// <summary>
        /// Combined styles such as Bold | Italic match no case and return UNDEFINED (-1).
        /// </summary>
        private static int ConvertFontStyle(System.Drawing.FontStyle fontStyle)
        {
            switch (fontStyle)
            {
                case System.Drawing.FontStyle.Regular: return iTextSharp.text.Font.NORMAL;
                case System.Drawing.FontStyle.Bold: return iTextSharp.text.Font.BOLD;
                case System.Drawing.FontStyle.Italic: return iTextSharp.text.Font.ITALIC;
                case System.Drawing.FontStyle.Underline: return iTextSharp.text.Font.UNDERLINE;
                case System.Drawing.FontStyle.Strikeout: return iTextSharp.text.Font.STRIKETHRU;
                default: return iTextSharp.text.Font.UNDEFINED;
            }
        }

        /// <summary>
        /// An input of 0 gives an empty string; any other value, negatives included, gives its
        /// decimal text, e.g. 12 gives "12".
        /// </summary>
        private string IntString(int value)
        {
            switch (value)
            {
                case 0: return String.Empty;
                default: return value.ToString();
            }
        }

        //bfont инд шрифта [0-Title][1-Data][2-Text][3-FIO]
        public int DefineFontField(string fld)
        {
            // Any field not listed below keeps the text font (2). For example "F2" or "D1" return
            // 2, "F5" returns 3 and "D0" returns 0.
            int result = 2;
            if (fld == "D3" || fld == "D6" || fld == "F8" || fld == "F14" || fld == "B0"
                            || fld == "B1" || fld == "B2" || fld == "F11" || fld == "F0"
                            || fld == "F1" || fld == "B3" || fld == "B4" || fld == "B5"
                            || fld == "F4" || fld == "F10" || fld == "F12"
                            || fld == "F16" || fld == "F17" || fld == "F18"
                            || fld == "B6" || fld == "B7")
            {
                result = 1;
            };
            // The checks are independent, but no name appears in two lists, so at most one of them
            // changes the result.
            if (fld == "D0")
            {
                result = 0;
            };
            if (fld == "D4" || fld == "F5" || fld == "F6" || fld == "F7")
            {
                result = 3;
            };

            return result;
        }

        private bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;
            try
            {
                // Opening for read-write with FileShare.None throws IOException while another
                // process holds the file, e.g. a PDF viewer still showing an earlier output.
                // FileNotFoundException derives from IOException, so a missing file also reports
                // true; other exceptions such as UnauthorizedAccessException propagate to the
                // caller.
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                // The probe stream is closed in every case, so the check itself does not leave the
                // file held.
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Reads the box of field fld from TemplateFB.pdf on disk. The result therefore holds the
        /// template's stored coordinates, not any offsets FillFields applied in its own stamper.
        /// </summary>
        public static Rectangle GetRectangleInsert(string fld)
        {
            string path1 = Directory.GetCurrentDirectory();
            string inputFilePath = path1 + "\\Templates\\TemplateFB.pdf";
            string outputFilePath = path1 + "\\Templates\\ImageFB$.pdf";

           
            PdfReader pdfReader = new PdfReader(inputFilePath);
            // The PdfStamper is opened only to reach AcroFields; it writes a throwaway copy to
            // ImageFB$.pdf, which each call overwrites.
            PdfStamper pdfWriter = new PdfStamper(pdfReader, new FileStream(outputFilePath, FileMode.Create));

            // Uses the field's first widget. Rect holds lower-left x, lower-left y, upper-right x
            // and upper-right y in that order, which matches the Rectangle constructor.
            PdfArray array = pdfWriter.AcroFields.GetFieldItem(fld).GetWidget(0).GetAsArray(PdfName.Rect);
            var rectangleAll =
                    new Rectangle(array.GetAsNumber(0).FloatValue,
                              array.GetAsNumber(1).FloatValue,
                              array.GetAsNumber(2).FloatValue,
                              array.GetAsNumber(3).FloatValue);
            // The stamper must close before the reader, because closing it writes the copy from
            // the reader's content.
            pdfWriter.Close();
            pdfReader.Close();
            return rectangleAll;
        }

        /// <summary>
        /// Linear search that returns the first grade name whose Id equals cod, or an empty string
        /// when none matches, so an unknown id leaves the name cell blank.
        /// </summary>
        string FindGradeDict(int cod)
        {
            foreach (var r in _GradeNames)
            {
                if (r.Id == cod)
                {
                    return r.Name;
                }
            }
            return "";
        }

        /// <summary>
        /// Same lookup over the course names, with an empty string for an unknown id.
        /// </summary>
        string FindCourseDict(int cod)
        {
            foreach (var r in _CourseNames)
            {
                if (r.Id == cod)
                {
                    return r.Name;
                }
            }
            return "";
        }

        /// <summary>
        /// Splits on single spaces and emits each non-empty word followed by a newline, e.g. "A  B
        /// C" gives "A\nB\nC\n". Repeated spaces produce empty tokens, and those are skipped; null
        /// input returns null.
        /// </summary>
        private string TokenizeFio(string fio)
        {
            char[] delimiterChars = { ' ' };
            string s = "";
            if (fio != null)
            {
                string[] toks = fio.Split(delimiterChars);
                foreach (var r in toks)
                {
                    if ((r != " ") && (r != ""))
                    {
                        s = s + r + "\n";
                    }
                }
                return s;
            }
            else
            {
                return null;
            }

        }
        /// <summary>
        /// Same as TokenizeFio but with a blank line after each word, e.g. "A B" gives
        /// "A\n\nB\n\n".
        /// </summary>
        private string Tokenize2Fio(string fio)
        {
            char[] delimiterChars = { ' ' };
            string s = "";
            if (fio != null)
            {
                string[] toks = fio.Split(delimiterChars);
                foreach (var r in toks)
                {
                    if ((r != " ") && (r != ""))
                    {
                        s = s + r + "\n\n";
                    }
                }
                return s;
            }
            else
            {
                return null;
            }

        }
        /// <summary>
        /// Splits on newlines and drops lines that are empty or exactly one space. Each kept line
        /// is followed by a blank line; null gives null.
        /// </summary>
        private string TokenizeString(string fld)
        {
            char[] delimiterChars = { '\n' };
            string s = "";
            if (fld != null)
            {
                string[] toks = fld.Split(delimiterChars);
                foreach (var r in toks)
                {
                    if ((r != " ") && (r != ""))
                    {
                        s = s + r + "\n\n";
                    }
                }
                return s;
            }
            return null;
        }

        /// <summary>
        /// Maps a font family name to a TrueType file in the system Fonts folder, and unknown names
        /// fall back to times.ttf. IDENTITY_H encoding lets Cyrillic text render. If the file
        /// cannot be loaded, an 8-point Helvetica font is returned instead.
        /// </summary>
        private iTextSharp.text.Font CreateFontFromTTF(string fndttf)
        {
            iTextSharp.text.Font fns = null;
            string rtf = null;

            switch (fndttf)
            {
                case "Arial": rtf = "arial.ttf"; break;
                case "Times New Roman": rtf = "times.ttf"; break;
                case "Courier New": rtf = "cour.ttf"; break;
                default: rtf = "times.ttf"; break;
            }

            try
            {
                fns = new iTextSharp.text.Font(BaseFont.CreateFont(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), rtf),
                        BaseFont.IDENTITY_H, false),
                            12, iTextSharp.text.Font.NORMAL);
            }
            catch
            {
                fns = iTextSharp.text.FontFactory.GetFont("Helvetica", 8);
            }
            return fns;
        }

        public void FillFields(PdfStamper stamper, int indtab)
        {
            // FillFields writes into the stamper's form and at the end flattens and closes it, so
            // the caller must not use the stamper afterwards; closing the PdfReader is left to the
            // caller.
            AcroFields pdfFormFields = stamper.AcroFields;
            float fnsize = 0;
            // All four fonts are created up front; the loop below only chooses among them.
            iTextSharp.text.Font fnts = CreateFontFromTTF(_settings.FntTitle.ToString());
            iTextSharp.text.Font fntd = CreateFontFromTTF(_settings.FntData.ToString());
            iTextSharp.text.Font fnt = CreateFontFromTTF(_settings.FntText.ToString());
            iTextSharp.text.Font fntf = CreateFontFromTTF(_settings.FntFIO.ToString());
            // Holds the font of the field handled most recently. After the loop, the tables below
            // draw with whatever font and size the last field selected.
            iTextSharp.text.Font bfont = null;
            if (pdfFormFields != null && pdfFormFields.Fields != null && pdfFormFields.Fields.Count > 0)
            {
                foreach (string fldName in pdfFormFields.Fields.Keys)
                {
                    int ifnt = DefineFontField(fldName);
                    if (ifnt == 0)
                    {
                        bfont = fnts;
                        fnsize = (float)_settings.FntTitleSize;
                    };
                    if (ifnt == 1)
                    {
                        bfont = fntd;
                        fnsize = (float)_settings.FntDataSize;
                    }
                    if (ifnt == 2)
                    {
                        bfont = fnt;
                        fnsize = (float)_settings.FntTextSize;
                    };
                    if (ifnt == 3)
                    {
                        bfont = fntf;
                        fnsize = (float)_settings.FntFIOSize;
                    };
                    // The field's BaseFont and size are set before any SetField call below, so the
                    // values are drawn with them.
                    pdfFormFields.SetFieldProperty(fldName, "textfont", bfont.BaseFont, null);
                    pdfFormFields.SetFieldProperty(fldName, "textsize", fnsize, null);

                    // Rect is [llx, lly, urx, ury]. For fields starting with D, F or B, both
                    // corners move by the same offsets, so the box keeps its size and shifts left
                    // by Left and down by Top. For example DLeft 2 and DTop 3 turn [100, 200, 300,
                    // 220] into [98, 197, 298, 217]. Fields with any other prefix stay in place.
                    PdfArray array = pdfFormFields.GetFieldItem(fldName).GetWidget(0).GetAsArray(PdfName.Rect);
                    switch (fldName[0])
                    {
                        case 'D':
                            {
                                array[1] = new PdfNumber(array.GetAsNumber(1).FloatValue - _settings.DTop);
                                array[0] = new PdfNumber(array.GetAsNumber(0).FloatValue - _settings.DLeft);
                                array[3] = new PdfNumber(array.GetAsNumber(3).FloatValue - _settings.DTop);
                                array[2] = new PdfNumber(array.GetAsNumber(2).FloatValue - _settings.DLeft);
                            };
                            break;
                        case 'F':
                            {
                                array[1] = new PdfNumber(array.GetAsNumber(1).FloatValue - _settings.FTop);
                                array[0] = new PdfNumber(array.GetAsNumber(0).FloatValue - _settings.FLeft);
                                array[3] = new PdfNumber(array.GetAsNumber(3).FloatValue - _settings.FTop);
                                array[2] = new PdfNumber(array.GetAsNumber(2).FloatValue - _settings.FLeft);
                            }
                            break;
                        case 'B':
                            {
                                array[1] = new PdfNumber(array.GetAsNumber(1).FloatValue - _settings.BTop);
                                array[0] = new PdfNumber(array.GetAsNumber(0).FloatValue - _settings.BLeft);
                                array[3] = new PdfNumber(array.GetAsNumber(3).FloatValue - _settings.BTop);
                                array[2] = new PdfNumber(array.GetAsNumber(2).FloatValue - _settings.BLeft);
                            }
                            break;
                        default: break;
                    }
                }
            }

            // On the title form, dates D3 and D6 are written as a two-digit day, the month word,
            // the year and "года", e.g. day 5 of month 3 gives "05 марта <year> года". D4 is
            // written one word per line.
            if (indtab == 0) //Титул Диплома
            {
                pdfFormFields.SetField("D0", _settings.Caption);
                pdfFormFields.SetField("D1", _dip.D1);
                pdfFormFields.SetField("D2", _dip.D2);
                string strday;
                string strmonth;
                string stryear;
                if (_dip.D3.Day <= 9)
                {
                    strday = "0" + _dip.D3.Day.ToString();
                }
                else
                {
                    strday = _dip.D3.Day.ToString();
                }
                strmonth = months[_dip.D3.Month - 1];
                stryear = _dip.D3.Year.ToString();
                pdfFormFields.SetField("D3", strday + " " + strmonth + " " + stryear + " года");
                pdfFormFields.SetField("D4", TokenizeFio(_dip.D4));
                pdfFormFields.SetField("D5", _dip.D5);
                if (_dip.D6.Day <= 9)
                {
                    strday = "0" + _dip.D6.Day.ToString();
                }
                else
                {
                    strday = _dip.D6.Day.ToString();
                }

                strmonth = months[_dip.D6.Month - 1];
                stryear = _dip.D6.Year.ToString();
                pdfFormFields.SetField("D6", strday + " " + strmonth + " " + stryear + " года");
                pdfFormFields.SetField("D7", _dip.D7);
                pdfFormFields.SetField("D8", _dip.D8);
            }
            else
            {
                // On the two-page form, page 1 gets the course table and front fields and page 2
                // the grade table. Values of indtab other than 0, 1 and 2 fill nothing, but the
                // form is still flattened and closed.
                if (indtab == 1 || indtab == 2)
                {
                    char[] delimiterChars = { '\n' };
                    string[] toks = null;
                    PdfContentByte pdfcb;
                    Rectangle rct1;
                    Rectangle rct2;
                    float[] widths;
                    float widthAll;
                    // The tables are drawn on the over-content of page 1, above the existing form
                    // layer.
                    pdfcb = stamper.GetOverContent(1);
                    // Column widths come from the F0 and F1 field boxes in the template file, so
                    // the table lines up with those two columns.
                    rct1 = GetRectangleInsert("F0");

                    rct2 = GetRectangleInsert("F1");
                    widths = new float[2];
                    widthAll = rct1.Width + rct2.Width;
                    widths[0] = rct1.Width;
                    widths[1] = rct2.Width;
                    PdfPTable table1 = new PdfPTable(2);
                    table1.TotalWidth = widthAll;
                    table1.DefaultCell.Border = Rectangle.NO_BORDER;
                    table1.SetWidths(widths);
                    //1 Цикл прочитки купленных курсов
                    int ir = 0;
                    // Each course adds a name cell and a mark cell; ir counts the rows so that
                    // WriteSelectedRows outputs all of them.
                    foreach (var r in _dip.Courses)
                    {
                        string cnms = FindCourseDict(r.NameId);
                        string cmrk = "";
                        int bmrk = r.MarkId;
                        // A MarkId of 0 means no mark and leaves the cell empty; other ids print
                        // as the MarkType member name.
                        MarkType m1 = (MarkType)bmrk;
                        if (bmrk != 0)
                        {
                            cmrk = m1.ToString();                         
                        }
                        // The size of the shared font is reset each row to the fnsize left by the
                        // field loop.
                        bfont.Size = fnsize;
                        // вставляем название
                        PdfPCell cell = new PdfPCell(new Phrase(cnms, bfont));
                        cell.HorizontalAlignment = Element.ALIGN_LEFT;
                        cell.BorderWidth = 0f;
                        table1.AddCell(cell);
                        // вставляем отметку
                        cell = new PdfPCell(new Phrase(cmrk,bfont));
                        cell.HorizontalAlignment = Element.ALIGN_CENTER;
                        cell.BorderWidth = 0f;
                        table1.AddCell(cell);
                        ir += 1;
                    }
                    // Rows 0..ir-1 are drawn with their top-left at the F0 box's top-left; no
                    // height limit is applied here.
                    table1.WriteSelectedRows(0,ir, 
                                             rct1.Left,           
                                             rct1.Top, 
                                             pdfcb);

                    pdfFormFields.SetField("F2", _dip.F2);
                    // F3 repeats the diploma's D8 value.
                    pdfFormFields.SetField("F3", _dip.D8);
                    //пишем ФИО
                    var ss = TokenizeFio(_dip.D4);
                    if (ss != null)
                    {
                        toks = ss.Split(delimiterChars);
                        if (toks.Count() > 0)
                        {
                            pdfFormFields.SetField("F5", toks[0]);
                        }
                        if (toks.Count() > 1)
                        {
                            pdfFormFields.SetField("F6", toks[1]);
                        }
                        if (toks.Count() > 2)
                        {
                            pdfFormFields.SetField("F7", toks[2]);
                        }
                    }
                    string strday;
                    if (_dip.F8.Day <= 9)
                    {
                        strday = "0" + _dip.F8.Day.ToString();
                    }
                    else
                    {
                        strday = _dip.F8.Day.ToString();
                    }
                    string strmonth1 = months[_dip.F8.Month - 1];
                    string stryear1 = _dip.F8.Year.ToString();
                    pdfFormFields.SetField("F8", strday + " " + strmonth1 + " " + stryear1 + " года");

                    pdfFormFields.SetField("F9", _dip.F9);
                    pdfFormFields.SetField("F11", _dip.F11);
                    // D1 is padded with leading spaces before it goes into F13.
                    pdfFormFields.SetField("F13", "                        " + _dip.D1);
                    // F15 is D5 with its first "по" removed, found case-insensitively through a
                    // lowered copy and cut at the same index, then prefixed by four spaces; e.g.
                    // "По X" becomes "     X". A null D5 leaves s3 empty, so nothing is removed
                    // and F15 becomes four spaces.
                    string s2 = _dip.D5;
                    string s3 = "";
                    if (s2 != null)
                    {
                        s3 = s2.ToLower();
                    }
                    
                    int inds = s3.IndexOf("по",0);
                    if (inds >= 0)
                    {
                        s2=s2.Remove(inds, 2);
                    }
                    s2 = "    "+s2;
                    pdfFormFields.SetField("F15", s2);
                    if (_dip.D3.Day <= 9)
                    {
                        strday = "0" + _dip.D3.Day.ToString();
                    }
                    else
                    {
                        strday = _dip.D3.Day.ToString();
                    }

                    string strmonth2 = months[_dip.D3.Month - 1];
                    string stryear2 = _dip.D3.Year.ToString();

                    // F14 repeats the title-page date D3 in the same day, month, year format.
                    pdfFormFields.SetField("F14", strday + " " + strmonth2 + " " + stryear2 + " года");

                    pdfFormFields.SetField("F10", _dip.F10);
                    pdfFormFields.SetField("F12", _dip.D2);
                    pdfFormFields.SetField("F4", _settings.Caption);
                    // F16, F17, F18, B6 and B7 always receive these fixed strings.
                    pdfFormFields.SetField("F17", "04");
                    pdfFormFields.SetField("F16", "01");
                    pdfFormFields.SetField("F18", "04");

                    //3 Второй ЛИСТ
                    //3.2. Дисциплины и виды учебных занятий

                    pdfcb = stamper.GetOverContent(2);
                    // Page 2 grade table: the columns are sized from B0, B1 and B2. Rows fill the
                    // B0 box first and then continue from the top-left of the B3 box.
                    rct1 = GetRectangleInsert("B0");                         // Второй Лист
                    rct2 = GetRectangleInsert("B1");
                    Rectangle rct3 = GetRectangleInsert("B2");
                    Rectangle rct4 = GetRectangleInsert("B3");
                    widths = new float[3];
                    widthAll = rct1.Width + rct2.Width + rct3.Width;
                    // The height of the B0 box is the space the table has before it moves on to
                    // the B3 position.
                    float vertH = rct1.Height;
                    widths[0] = rct1.Width;
                    widths[1] = rct2.Width;
                    widths[2] = rct3.Width;
                    PdfPTable table2 = new PdfPTable(3);
                    table2.TotalWidth = widthAll;
                    table2.DefaultCell.Border = Rectangle.NO_BORDER;
                    table2.SetWidths(widths);
                    // ib is the index of the row just added, and cheight the summed height of rows
                    // since the last split. inib is the first row of the second block, and bpage
                    // stays true until a split has happened.
                    int ib = 0;
                    int inib = 0;
                    float cheight = 0.0f;
                    bool bpage = true;

                    foreach (var r in _dip.Grades)
                    {
                        string gnms = FindGradeDict(r.NameId);
                        string gnbh = r.NbHours;
                        string gmrk = "";
                        int bmrk = r.MarkId;
                        MarkType m1 = (MarkType)bmrk;
                        if (bmrk != 0)
                        {
                            gmrk = m1.ToString();
                        }
                        bfont.Size = fnsize;
                        // вставляем название
                        PdfPCell cell = new PdfPCell(new Phrase(gnms, bfont));
                        cell.HorizontalAlignment = Element.ALIGN_LEFT;
                        cell.BorderWidth = 0f;
                        table2.AddCell(cell);
                        // вставляем часы
                        cell = new PdfPCell(new Phrase(gnbh,bfont));
                        cell.HorizontalAlignment = Element.ALIGN_CENTER;
                        cell.BorderWidth = 0f;
                        table2.AddCell(cell);
                        // вставляем отметку
                        cell = new PdfPCell(new Phrase(gmrk, bfont));
                        cell.HorizontalAlignment = Element.ALIGN_CENTER;
                        cell.BorderWidth = 0f;
                        table2.AddCell(cell);

                        // GetRowHeight(ib) reads the height of the row that its third cell has
                        // just completed.
                        cheight += table2.GetRowHeight(ib);
                        // On the first overflow, rows 0..ib-1 go into the B0 box (ib - inib is 0
                        // here). Row ib, which crossed the limit, becomes the first row of the
                        // second block. For example, with row heights of 20 and vertH 50, the
                        // third row makes cheight 60, so rows 0 and 1 are written and rows from 2
                        // onward go to B3. Only one split is made.
                        if((bpage)&&(cheight >= vertH))
                        {
                            inib = ib;
                            table2.WriteSelectedRows(ib - inib, inib, rct1.Left, rct1.Top, pdfcb);
                            bpage = false;
                            ib = inib;
                            cheight = 0.0f;
                        }
                        ib += 1;
                    }

                    // Without a split, all ib rows go into the B0 box; otherwise the rows from
                    // inib to the end go at B3.
                    if (bpage)
                        table2.WriteSelectedRows(0, ib, rct1.Left, rct1.Top, pdfcb);
                    else
                    {
                        table2.WriteSelectedRows(inib, ib, rct4.Left, rct4.Top, pdfcb);
                    }

                    pdfFormFields.SetField("B6", "02");
                    pdfFormFields.SetField("B7", "03");
                }
            }
            // Flattening turns the fields into static page content, and closing the stamper writes
            // the output file.
            stamper.FormFlattening = true;
            stamper.Close();
        }

        /// <summary>
        /// Builds a preview: fills the template into a $ copy, lays it over the matching blank form
        /// and opens the merged file. An indtab of 0 uses the D files; any other value uses the
        /// two-page FB files.
        /// </summary>
        public void Check(int indtab)
        {

            string inputFile = null;
            string inputFile1;
            string inputFile2;
            string outputFile = null;
            string path1 = Directory.GetCurrentDirectory();
            if (indtab == 0)
            {
                inputFile = path1 + "\\Templates\\BlankD.pdf";
                inputFile1 = path1 + "\\Templates\\TemplateD.pdf";
                inputFile2 = path1 + "\\Templates\\TemplateD$.pdf";
                outputFile = path1 + "\\Templates\\CheckD$.pdf";
            }
            else
            {
                inputFile = path1 + "\\Templates\\BlankFB.pdf";
                inputFile1 = path1 + "\\Templates\\TemplateFB.pdf";
                inputFile2 = path1 + "\\Templates\\TemplateFB$.pdf";
                outputFile = path1 + "\\Templates\\CheckFB$.pdf";
            }

            // The lock checks run only when the output already exists. A locked output or template
            // shows a message and returns before any file is written.
            if (File.Exists(outputFile))
            {
                FileInfo fif = new FileInfo(outputFile);
                if (IsFileLocked(fif))
                {
                    System.Windows.MessageBox.Show("Завершите программу просмотра(печати) документа!!!");
                    return;
                }
                fif = new FileInfo(inputFile1);
                if (IsFileLocked(fif))
                {
                    System.Windows.MessageBox.Show("Завершите программу просмотра(печати) документа!!!");
                    return;
                }
            }

            // FillFields closes the stamper, so inputFile2 is complete before the reader is closed
            // and the merge reads it.
            PdfReader pdfReader = new PdfReader(inputFile1);
            PdfStamper pdfStamper = new PdfStamper(pdfReader, new FileStream(inputFile2, FileMode.Create));
            FillFields(pdfStamper, indtab);
            pdfReader.Close();

            if (indtab == 0)
            {
                // The title form merges one page and the FB form two, so the FB blank and template
                // must each have at least two pages.
                MergeTwoPdfsToSingle(inputFile, inputFile2, outputFile, false);
            }
            else
            {
                MergeTwoPdfsToSingle(inputFile, inputFile2, outputFile, true);
            }

            // The merged file is started as a process by its path, relying on the shell to open it
            // in the program registered for PDF files.
            Process process = new Process();
            ProcessStartInfo info = new ProcessStartInfo();
            info.WindowStyle = ProcessWindowStyle.Normal;
            info.FileName = outputFile;
            process.StartInfo = info;
            process.Start();

        }

        /// <summary>
        /// Draws page 1 of inputFile2 over page 1 of inputFile1, both at the origin and unscaled,
        /// so the second file's content lies on top. With twop set, it does the same for page 2 on
        /// a new output page. The output uses the size of the first file's page 1.
        /// </summary>
        public static void MergeTwoPdfsToSingle(string inputFile1, string inputFile2, string outputFile, bool twop)
        {
            PdfReader inputReader1 = new PdfReader(inputFile1);
            PdfReader inputReader2 = new PdfReader(inputFile2);
            Document doc = new Document();

            try
            {
                PdfWriter wr = PdfWriter.GetInstance(doc, new FileStream(outputFile, FileMode.Create));
                doc.Open();

                PdfContentByte cb = wr.DirectContent;

                // The size is set before NewPage so that it applies to the page being started.
                doc.SetPageSize(inputReader1.GetPageSize(1));
                doc.NewPage();
                PdfImportedPage page = wr.GetImportedPage(inputReader1, 1);
                PdfImportedPage page1;
                PdfImportedPage page2 = wr.GetImportedPage(inputReader2, 1);
                cb.AddTemplate(page, 0f, 0f);
                cb.AddTemplate(page2, 0f, 0f);

                if (twop)
                {
                    page1 = wr.GetImportedPage(inputReader1, 2);
                    PdfImportedPage page3 = wr.GetImportedPage(inputReader2, 2);
                    doc.NewPage();
                    cb.AddTemplate(page1, 0f, 0f);
                    cb.AddTemplate(page3, 0f, 0f);
                }


            }
            catch (Exception Ex)
            {
                // The exception is rethrown. The finally block still closes the document and both
                // readers, and closing the document finishes writing outputFile.
                throw Ex;
            }
            finally
            {
                doc.Close();
                inputReader1.Close();
                inputReader2.Close();
            }
        }

        /// <summary>
        /// Fills the template straight into the Print output and opens it, with no blank form
        /// merged under it; the same lock checks as in Check apply.
        /// </summary>
        public void Print(int indtab)
        {

            string inputFile;
            string outputFile;
            string path1 = Directory.GetCurrentDirectory();
            if (indtab == 0)
            {
                inputFile = path1 + "\\Templates\\TemplateD.pdf";
                outputFile = path1 + "\\Templates\\PrintD$.pdf";
            }
            else
            {
                inputFile = path1 + "\\Templates\\TemplateFB.pdf";
                outputFile = path1 + "\\Templates\\PrintFB$.pdf";
            }

            if (File.Exists(outputFile))
            {
                FileInfo fif = new FileInfo(outputFile);
                if (IsFileLocked(fif))
                {
                    System.Windows.MessageBox.Show("Завершите программу просмотра(печати) документа!!!");
                    return;
                }
                fif = new FileInfo(inputFile);
                if (IsFileLocked(fif))
                {
                    System.Windows.MessageBox.Show("Завершите программу просмотра(печати) документа!!!");
                    return;
                }
            }


            PdfReader pdfReader = new PdfReader(inputFile);
            PdfStamper pdfStamper = new PdfStamper(pdfReader, new FileStream(outputFile, FileMode.Create));
            // FillFields also closes pdfStamper, which writes outputFile before it is opened
            // below.
            FillFields(pdfStamper, indtab);
            pdfReader.Close();

            Process process = new Process();
            ProcessStartInfo info = new ProcessStartInfo();
            info.WindowStyle = ProcessWindowStyle.Normal;
            info.FileName = outputFile;
            process.StartInfo = info;
            process.Start();

        }


    }
}
