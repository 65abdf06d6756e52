/*
 * Writes a device's parameter set to an XML file, then draws an A4 commissioning or maintenance
 * report with PDFsharp, saves it and opens it. Callers first fill ElementList through
 * AddParameterListElement and then call CreateProtocollPdfAndDataset. That method draws a cover
 * page from the ParameterInbetriebnahmeAbschluss data, then settings pages from the groups with
 * BaseGroupId 4, then actual-value pages from those with BaseGroupId 3. All drawing methods share
 * the current page, its XGraphics and the cursor fields TextPosTop and TextPosLine. Each method
 * moves the cursor on, and CheckPageLengthAndCreateNewIfNessecary resets it when it starts a new
 * page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using PdfSharp.Pdf;
using HERMES.Interface;
using PdfSharp.Drawing;
using Rectangle = PdfSharp.Drawing.XRect;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;
using ValdeMex.Model;
using static ValdeMex.Generic.ScreenDimensions_e;

namespace ValdeMex.Generic
{
    class ProtocollGenerator
    {
        /// <summary>
        /// Horizontal cursor in points. Each row resets it to MY_LINE_START, and it moves right by
        /// one column width before the right cell is drawn.
        /// </summary>
        private int TextPosLine = 0;
        /// <summary>
        /// Vertical cursor in points from the page top. Rows, headings and blocks add to it, and a
        /// page break happens once it reaches 780.
        /// </summary>
        private int TextPosTop = 0;
        private int Counter = 0;
        private int Seitenzahl = 0;
        /// <summary>
        /// Folder for both output files; it is joined to the base name with a backslash.
        /// </summary>
        private string StoreDirectory = "";
        /// <summary>
        /// After CreateProtocollPdfAndDataset has built it, this holds the full path without an
        /// extension, shared by the XML and PDF outputs.
        /// </summary>
        private string FileName = "";
        private string FussZeilenText = "";

        Device ConnectedDevice;
        PdfDocument MyDocument;
        PdfPage MyPage;
        /// <summary>
        /// Graphics for the current page only. Each new page disposes the old one and creates a
        /// fresh one from MyPage.
        /// </summary>
        XGraphics MyGfx;
        Rectangle MyLineRectangle;
        private ParameterInbetriebnahmeAbschluss pAbschlussInfo;
        /// <summary>
        /// Flat list of parameters and groups. The page builders find a group's members with Where,
        /// which keeps list order, so the order of insertion is the order rows appear in the
        /// report.
        /// </summary>
        public List<ParameterBase> ElementList;
        /// <summary>
        /// Read by position (MyFonts[n]), so the order in CreateFontList must match every index
        /// used when drawing.
        /// </summary>
        List<XFont> MyFonts;
        List<XPen> MyPens;

        public ProtocollGenerator(Device dev, String FolderPath, ParameterInbetriebnahmeAbschluss pAbschluss)
        {
            ConnectedDevice = dev;
            StoreDirectory = FolderPath;
            ElementList = new List<ParameterBase>();
            TextPosLine = (int)MY_LINE_START;
            MyDocument = new PdfDocument();
            pAbschlussInfo = pAbschluss;
            // PDFsharp 6 nimmt die Windows-Schriften nur auf ausdrücklichen Wunsch.
            PdfSharp.Fonts.GlobalFontSettings.UseWindowsFontsUnderWindows = true;
            // The fonts are built here right away, so the global font setting above has to come
            // first.
            MyFonts = CreateFontList();
            MyPens = CreatePenList();
        }
        public void AddParameterListElement(ParameterBase p)
        {
            ElementList.Add(p);
        }
        /// <summary>
        /// Refreshes the device values, builds the base file name, writes the XML dataset, draws
        /// cover, settings and actual-value pages, then saves. Each page builder leaves or replaces
        /// MyGfx for the next step, so the steps must run in this order.
        /// </summary>
        public void CreateProtocollPdfAndDataset()
        {
            ConnectedDevice.ReadAllParameterValues(true);
            // The raw value of parameter 94 goes into the file name and is passed to the cover
            // page as SNR.
            Parameter par = ConnectedDevice.Parameters[94];
            FileName = "KWL - ";

            // With value V this gives "KWL - V - Inbetriebnahme " or "KWL - V - Wartung ",
            // followed by the date.
            FileName = FileName + par.RawValue(0) + " - ";
            if (pAbschlussInfo.IstInbetriebnahme)
                FileName += "Inbetriebnahme ";
            else
                FileName += "Wartung ";
            // The date in the name is dd.MM.yyyy on every system, as a short date with slashes
            // would split the path into folders.
            FileName += DateTime.Now.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture);
            // Bare file name with .pdf, without the folder.
            FussZeilenText = FileName + ".pdf";
            // No extension yet: CreateDatasetFile appends .xml and SavePdfFile appends .pdf, so
            // both files share one base name.
            FileName = StoreDirectory + "\\" + FileName;
            CreateDatasetFile(ConnectedDevice, FileName);
            if (pAbschlussInfo.IstInbetriebnahme)
            {
                MyDocument.Info.Title = "Inbetriebnahmeprotokoll KWL";
                CreateProjectDocumentationPage(par.RawValue(0), "KWL", "Inbetriebnahme");
            }
            else
            {
                MyDocument.Info.Title = "Wartungsprotokoll KWL";
                CreateProjectDocumentationPage(par.RawValue(0), "KWL", "Wartung");
            }
            CreateProjectSettingsPages();
            CreateProjectActualValuesPages();
            // Disposes the last actual-values page's graphics so its content is complete before
            // the document is saved.
            MyGfx.Dispose();
            SavePdfFile(FileName);
        }
        private void CreateDatasetFile(HERMES.Interface.Device dev, string FilenameWithoutExtension)
        {
            dev.WriteToFile(FilenameWithoutExtension + ".xml");
        }
        /// <summary>
        /// Index 0 (Arial 12 bold) is used for headings and labels, index 4 (16 bold) for the
        /// report type, and index 5 (10 regular) for cell text.
        /// </summary>
        private List<XFont> CreateFontList()
        {
            List<XFont> fontlist = new List<XFont>();
            fontlist.Add(new XFont("Arial", 12, XFontStyle.Bold));
            fontlist.Add(new XFont("Arial", 10, XFontStyle.Bold));
            fontlist.Add(new XFont("Arial", 8));
            fontlist.Add(new XFont("Arial", 8, XFontStyle.Bold));
            fontlist.Add(new XFont("Arial", 16, XFontStyle.Bold));
            fontlist.Add(new XFont("Arial", 10));
            fontlist.Add(new XFont("Arial", 10, XFontStyle.Bold | XFontStyle.Underline));
            return fontlist;
        }
        /// <summary>
        /// Index 1, a 1-point black pen, draws every box in the report.
        /// </summary>
        private List<XPen> CreatePenList()
        {
            List<XPen> penlist = new List<XPen>();
            penlist.Add(new XPen(XColors.Black, 0.5));
            penlist.Add(new XPen(XColors.Black, 1));
            return penlist;
        }
        /// <summary>
        /// Draws the cover page: a header row with report type, device name and today's date, then
        /// project, planner, installer and customer blocks, device type and serial number, and a
        /// notes box. The page has no page-break checks, so everything must fit on one page.
        /// </summary>
        private void CreateProjectDocumentationPage(string SNR, string DeviceName, string InbetriebnahmeTyp)
        {
            CreateNewPage();
            CreateGraphic();

            // Stays "unbekannt" when the factory dataset cannot be read or SNR is not known in it.
            String Devicetyp = "unbekannt";

            //Gerätetyp aus Datensatz bestimmen
            KwlDataset Datenstruktur = new KwlDataset();
            // The path is relative, so it is resolved against the process's current directory.
            if (Datenstruktur.ReadDatasetFromFile("KWL_Werkseinstellungen.Dataset") == true)
            {
                if (Datenstruktur.CheckSerialForKnownDataset(SNR) == KwlDatasetError_e.ERROR_NONE)
                {
                    KwlDataset.ExportDataStructure ds = Datenstruktur.GetDatasetFromSerial(SNR);
                    Devicetyp = ds.GeraeteName;
                }
            }

            // The three header boxes sit side by side; TextPosLine moves right by each width so
            // the next box starts where the previous one ends.
            Rectangle frInbetriebnahmeTyp = new Rectangle(TextPosLine, TextPosTop, (int)MY_RECT_UPPER_LEFT_WIDTH, (int)MY_RECT_UPPER_LEFT_HEIGHT);
            TextPosLine += (int)MY_RECT_UPPER_LEFT_WIDTH;
            Rectangle frDeviceName = new Rectangle(TextPosLine, TextPosTop, (int)MY_RECT_UPPER_MIDDLE_WIDTH, (int)MY_RECT_UPPER_MIDDLE_HEIGHT);
            TextPosLine += (int)MY_RECT_UPPER_MIDDLE_WIDTH;
            Rectangle frDatum = new Rectangle(TextPosLine, TextPosTop, (int)MY_RECT_UPPER_RIGHT_WIDTH, (int)MY_RECT_UPPER_RIGHT_HEIGHT);
            TextPosLine += (int)MY_RECT_UPPER_RIGHT_WIDTH;
            MyGfx.DrawRectangle(MyPens[1], frInbetriebnahmeTyp);
            MyGfx.DrawRectangle(MyPens[1], frDeviceName);
            MyGfx.DrawRectangle(MyPens[1], frDatum);
            // Text is placed at the fixed x positions 135 and 435, not from TextPosLine. The
            // report type sits in the first line, and the device name is drawn one MY_LINE_SPACE
            // lower at the same x.
            MyGfx.DrawString(InbetriebnahmeTyp, MyFonts[4], XBrushes.Black, new XRect(135, TextPosTop, (int)MY_RECT_UPPER_MIDDLE_WIDTH, 25), XStringFormats.BottomCenter);
            TextPosTop += (int)MY_LINE_SPACE;
            MyGfx.DrawString(DeviceName, MyFonts[0], XBrushes.Black, new XRect(135, TextPosTop, (int)MY_RECT_UPPER_MIDDLE_WIDTH, 25), XStringFormats.BottomCenter);
            // "Datum" is top-aligned and the date bottom-aligned in the same 25-point box, so the
            // two stack as two lines.
            MyGfx.DrawString("Datum", MyFonts[0], XBrushes.Black, new XRect(435, TextPosTop, (int)MY_RECT_UPPER_RIGHT_WIDTH, 25), XStringFormats.TopCenter);
            MyGfx.DrawString(DateTime.Now.ToShortDateString(), MyFonts[0], XBrushes.Black, new XRect(435, TextPosTop, (int)MY_RECT_UPPER_RIGHT_WIDTH, 25), XStringFormats.BottomCenter);
            TextPosTop += (int)MY_BLOCK_SPACE;
            TextPosLine = (int)MY_LINE_START;
            MyGfx.DrawString("Projektdaten:", MyFonts[0], XBrushes.Black, new XRect((int)MY_LINE_START, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            TextPosTop += (int)MY_HEADING_SPACE;
            // This two-cell row pattern is reused throughout: a left box at MY_LINE_START and a
            // right box one MY_RECT_HALF_LINE further. Left text is inset to x 12, right text by
            // MY_LETTER_SPACE, and both sit 5 points down.
            Rectangle fr = new Rectangle(TextPosLine, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT);
            MyGfx.DrawRectangle(MyPens[1], fr);
            MyGfx.DrawString("Bezeichnung: " + pAbschlussInfo.Projekt.Bezeichnung, MyFonts[5], XBrushes.Black, new XRect(12, TextPosTop + 5, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            TextPosLine += (int)MY_RECT_HALF_LINE;
            fr = new Rectangle(TextPosLine, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT);
            MyGfx.DrawRectangle(MyPens[1], fr);
            MyGfx.DrawString("Nummer: " + pAbschlussInfo.Projekt.Nummer, MyFonts[5], XBrushes.Black, new XRect(TextPosLine + (int)MY_LETTER_SPACE, TextPosTop + 5, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            // Each call adds a block gap, a heading and four two-cell rows, leaving TextPosTop
            // below the last row.
            AddProjectInfo("Planer", pAbschlussInfo.Planer);
            AddProjectInfo("Installateur", pAbschlussInfo.Installateur);
            AddProjectInfo("Kunde", pAbschlussInfo.Kunde);
            TextPosTop += (int)MY_BLOCK_SPACE;
            TextPosLine = (int)MY_LINE_START;
            MyGfx.DrawString("Gerätedaten:", MyFonts[0], XBrushes.Black, new XRect((int)MY_LINE_START, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            TextPosTop += (int)MY_HEADING_SPACE;
            fr = new Rectangle(TextPosLine, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT);
            MyGfx.DrawRectangle(MyPens[1], fr);
            MyGfx.DrawString("Typ: " + Devicetyp, MyFonts[5], XBrushes.Black, new XRect(12, TextPosTop + 5, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            TextPosLine += (int)MY_RECT_HALF_LINE;
            fr = new Rectangle(TextPosLine, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT);
            MyGfx.DrawRectangle(MyPens[1], fr);
            MyGfx.DrawString("Seriennummer: " + SNR, MyFonts[5], XBrushes.Black, new XRect(TextPosLine + (int)MY_LETTER_SPACE, TextPosTop + 5, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            TextPosTop += (int)MY_LINE_SPACE;
            TextPosTop += (int)MY_BLOCK_SPACE;
            TextPosLine = (int)MY_LINE_START;
            MyGfx.DrawString("Notizen:", MyFonts[0], XBrushes.Black, new XRect((int)MY_LINE_START, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            TextPosTop += (int)MY_HEADING_SPACE;
            fr = new Rectangle(TextPosLine, TextPosTop, (int)MY_NOTES_WIDTH, (int)MY_NOTES_HEIGHT);
            MyGfx.DrawRectangle(MyPens[1], fr);
            // XTextFormatter wraps the text inside the given rectangle, which plain DrawString
            // does not.
            PdfSharp.Drawing.Layout.XTextFormatter tf = new PdfSharp.Drawing.Layout.XTextFormatter(MyGfx);
            tf.Alignment = PdfSharp.Drawing.Layout.XParagraphAlignment.Left;
            if (pAbschlussInfo.Notizen != null)
            {
                // Line breaks become spaces so the notes are drawn as one wrapped paragraph. A
                // CRLF pair first turns into two spaces, which the Replace below collapses to one.
                string s = pAbschlussInfo.Notizen.Replace('\n', ' ');
                s = s.Replace('\r', ' ');
                s = s.Replace("  "," ");
                tf.DrawString(s, MyFonts[5], XBrushes.Black, new XRect(TextPosLine + (int)MY_LETTER_SPACE, TextPosTop + 5, 568, (int)MY_NOTES_HEIGHT), XStringFormats.TopLeft);
                int linesCount = pAbschlussInfo.Notizen.Length;
                TextPosTop += (int)MY_LINE_SPACE;
            }

            // Ends the cover page; CreateProjectSettingsPages makes its own page and graphics
            // next.
            MyGfx.Dispose();
        }
        /// <summary>
        /// For each top-level settings group (BaseGroupId 4) this writes a heading and one row per
        /// member, then a separate section for each member that is itself a group. A member is any
        /// entry whose GroupId or BaseGroupId equals the group's GroupId. Only these two levels get
        /// their own headings.
        /// </summary>
        private void CreateProjectSettingsPages()
        {
            CreateNewPage();
            CreateGraphic();

            foreach (ParameterBase pb in ElementList.Where(x => x.BaseGroupId == 4))
            {
                List<ParameterBase> subgrouplist = new List<ParameterBase>();

                // Checked before the heading with IsFirstElement true, so a break here starts the
                // group on a fresh page without a continuation heading.
                CheckPageLengthAndCreateNewIfNessecary(true, pb.Name);
                WriteHeading(pb);
                foreach (ParameterBase e in ElementList.Where(x => x.GroupId == pb.GroupId || x.BaseGroupId == pb.GroupId))
                {
                    // The group's own entry also matches its GroupId. When it carries the same
                    // name and is one of these group types, it is skipped because the heading
                    // already shows it.
                    if (e.Name == pb.Name)
                    {
                        if (e.GetType() == typeof(ParameterGroup) ||
                            e.GetType() == typeof(ParameterGroupWithEnterMsgIfDisabled) ||
                            e.GetType() == typeof(ParameterGroupWithAction) ||
                            e.GetType() == typeof(ParameterGroupWithMsgAndAction))
                            continue;
                    }
                    // Nested groups are written as a row here too, before they get their own
                    // section below.
                    WriteConfigElement(e);
                    // Checked after each row with IsFirstElement false, so a break inside a group
                    // puts "<group name> Fortsetzung" at the top of the new page.
                    CheckPageLengthAndCreateNewIfNessecary(false, pb.Name);
                    // Entries that matched only through BaseGroupId are nested groups; they are
                    // kept so each gets its own section after this group's rows.
                    if (e.GroupId != pb.GroupId)
                        subgrouplist.Add(e);
                }
                if (subgrouplist.Count > 0)
                {
                    foreach (ParameterBase sgp in subgrouplist)
                    {
                        CheckPageLengthAndCreateNewIfNessecary(true, sgp.Name);
                        WriteHeading(sgp);
                        // Members of a nested group are found the same way, but they are written
                        // as rows only and never expanded further.
                        foreach (ParameterBase e in ElementList.Where(x => x.GroupId == sgp.GroupId || x.BaseGroupId == sgp.GroupId))
                        {
                            if (e.Name == sgp.Name)
                            {
                                // This list of skipped group types is longer than the one for
                                // top-level groups and also covers the virtual group types.
                                if (e.GetType() == typeof(ParameterGroup) ||
                                    e.GetType() == typeof(ParameterGroupWithEnterMsgIfDisabled) ||
                                    e.GetType() == typeof(ParameterGroupWithMsgAndAction) ||
                                    e.GetType() == typeof(ParameterGroupWithAction) ||
                                    e.GetType() == typeof(ParameterVirtualGroupWithAction) ||
                                    e.GetType() == typeof(ParameterVirtualGroup))
                                    continue;
                            }
                            WriteConfigElement(e);
                            CheckPageLengthAndCreateNewIfNessecary(false, sgp.Name);
                        }

                    }
                }
                subgrouplist.Clear();
            }
        }
        /// <summary>
        /// Same layout as the settings pages, for groups with BaseGroupId 3, drawn with
        /// WriteActualValueElement.
        /// </summary>
        private void CreateProjectActualValuesPages()
        {
            // Closes the last settings page's graphics before the actual values start on a new
            // page.
            MyGfx.Dispose();
            CreateNewPage();
            CreateGraphic();

            foreach (ParameterBase pb in ElementList.Where(x => x.BaseGroupId == 3))
            {
                List<ParameterBase> subgrouplist = new List<ParameterBase>();

                CheckPageLengthAndCreateNewIfNessecary(true, pb.Name);
                WriteHeading(pb);
                foreach (ParameterBase e in ElementList.Where(x => x.GroupId == pb.GroupId || x.BaseGroupId == pb.GroupId))
                {
                    if (e.Name == pb.Name)
                    {
                        if (e.GetType() == typeof(ParameterGroup) ||
                            e.GetType() == typeof(ParameterGroupWithEnterMsgIfDisabled) ||
                            e.GetType() == typeof(ParameterGroupWithMsgAndAction))
                            continue;
                    }
                    WriteActualValueElement(e);
                    CheckPageLengthAndCreateNewIfNessecary(false, pb.Name);
                    // Members of this type are still written as rows but never get a section of
                    // their own.
                    if (e.GroupId != pb.GroupId)
                        if (e.GetType() != typeof(ReadOnlyParameterEnOceanDeviceStatus)) // Aussortieren in Istwerte
                            subgrouplist.Add(e);
                }
                if (subgrouplist.Count > 0)
                {
                    foreach (ParameterBase sgp in subgrouplist)
                    {
                        CheckPageLengthAndCreateNewIfNessecary(true, sgp.Name);
                        WriteHeading(sgp);
                        foreach (ParameterBase e in ElementList.Where(x => x.GroupId == sgp.GroupId || x.BaseGroupId == sgp.GroupId))
                        {
                            if (e.Name == sgp.Name)
                            {
                                if (e.GetType() == typeof(ParameterGroup) ||
                                    e.GetType() == typeof(ParameterGroupWithEnterMsgIfDisabled) ||
                                    e.GetType() == typeof(ParameterGroupWithMsgAndAction) ||
                                    e.GetType() == typeof(ParameterVirtualGroup))
                                    continue;
                            }
                            WriteActualValueElement(e);
                            CheckPageLengthAndCreateNewIfNessecary(false, sgp.Name);
                        }


                    }
                }
                subgrouplist.Clear();
            }
        }
        /// <summary>
        /// Draws a labelled block with four two-cell rows: company/name, street/first name,
        /// postcode-city/phone and country/e-mail. Info must not be null, since its fields are read
        /// directly.
        /// </summary>
        private void AddProjectInfo(String InfoString, InbetriebnameInfo Info)
        {
            TextPosTop += (int)MY_BLOCK_SPACE;
            TextPosLine = (int)MY_LINE_START;
            MyGfx.DrawString(InfoString + ":", MyFonts[0], XBrushes.Black, new XRect((int)MY_LINE_START, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            TextPosTop += (int)MY_HEADING_SPACE;
            Rectangle fr = new Rectangle(TextPosLine, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT);
            MyGfx.DrawRectangle(MyPens[1], fr);
            MyGfx.DrawString("Firma: " + Info.Firma, MyFonts[5], XBrushes.Black, new XRect(12, TextPosTop + 5, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            TextPosLine += (int)MY_RECT_HALF_LINE;
            fr = new Rectangle(TextPosLine, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT);
            MyGfx.DrawRectangle(MyPens[1], fr);
            MyGfx.DrawString("Name: " + Info.Name, MyFonts[5], XBrushes.Black, new XRect(TextPosLine + (int)MY_LETTER_SPACE, TextPosTop + 5, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            TextPosTop += (int)MY_LINE_SPACE;
            TextPosLine = (int)MY_LINE_START;
            fr = new Rectangle(TextPosLine, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT);
            MyGfx.DrawRectangle(MyPens[1], fr);
            MyGfx.DrawString("Straße: " + Info.Straße, MyFonts[5], XBrushes.Black, new XRect(12, TextPosTop + 5, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            TextPosLine += (int)MY_RECT_HALF_LINE;
            fr = new Rectangle(TextPosLine, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT);
            MyGfx.DrawRectangle(MyPens[1], fr);
            MyGfx.DrawString("Vorname: " + Info.Vorname, MyFonts[5], XBrushes.Black, new XRect(TextPosLine + (int)MY_LETTER_SPACE, TextPosTop + 5, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            TextPosTop += (int)MY_LINE_SPACE;
            TextPosLine = (int)MY_LINE_START;
            fr = new Rectangle(TextPosLine, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT);
            MyGfx.DrawRectangle(MyPens[1], fr);
            MyGfx.DrawString("PLZ/Ort: " + Info.PlzOrt, MyFonts[5], XBrushes.Black, new XRect(12, TextPosTop + 5, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            TextPosLine += (int)MY_RECT_HALF_LINE;
            fr = new Rectangle(TextPosLine, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT);
            MyGfx.DrawRectangle(MyPens[1], fr);
            MyGfx.DrawString("Telefon: " + Info.Telefon, MyFonts[5], XBrushes.Black, new XRect(TextPosLine + (int)MY_LETTER_SPACE, TextPosTop + 5, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            TextPosTop += (int)MY_LINE_SPACE;
            TextPosLine = (int)MY_LINE_START;
            fr = new Rectangle(TextPosLine, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT);
            MyGfx.DrawRectangle(MyPens[1], fr);
            MyGfx.DrawString("Land: " + Info.Land, MyFonts[5], XBrushes.Black, new XRect(12, TextPosTop + 5, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            TextPosLine += (int)MY_RECT_HALF_LINE;
            fr = new Rectangle(TextPosLine, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT);
            MyGfx.DrawRectangle(MyPens[1], fr);
            MyGfx.DrawString("E-mail: " + Info.eMail, MyFonts[5], XBrushes.Black, new XRect(TextPosLine + (int)MY_LETTER_SPACE, TextPosTop + 5, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            TextPosTop += (int)MY_LINE_SPACE;
        }
        /// <summary>
        /// Adds an A4 page and moves both cursors to its top-left. It creates no graphics, so
        /// CreateGraphic must follow before any drawing.
        /// </summary>
        private void CreateNewPage()
        {
            MyPage = MyDocument.AddPage();
            MyPage.Size = PdfSharp.PageSize.A4;
            TextPosLine = (int)MY_LINE_START;
            TextPosTop = 0;
        }
        private void CreateGraphic()
        {
            // Call this only after the previous page's XGraphics has been disposed.
            MyGfx = XGraphics.FromPdfPage(MyPage);
        }
        /// <summary>
        /// Excluded entries return before the cursor moves, so they leave no gap. Otherwise this
        /// adds a block gap above the heading and heading space below it.
        /// </summary>
        private void WriteHeading(ParameterBase p)
        {
            if (p.ExcludedFromProtocoll == true)
                return;
            TextPosTop += (int)MY_BLOCK_SPACE;
            MyGfx.DrawString(p.Name, MyFonts[0], XBrushes.Black, new XRect((int)MY_LINE_START, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            TextPosTop += (int)MY_HEADING_SPACE;
        }
        /// <summary>
        /// Draws one row with the name in the left box and the value in the right box.
        /// </summary>
        private void WriteConfigElement(ParameterBase p)
        {
            if (p.ExcludedFromProtocoll == true)
                return;
            TextPosLine = (int)MY_LINE_START;
            MyLineRectangle = new Rectangle(TextPosLine, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT);
            MyGfx.DrawRectangle(MyPens[1], MyLineRectangle);
            MyGfx.DrawString(p.Name, MyFonts[5], XBrushes.Black, new XRect(12, TextPosTop + 5, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);

            TextPosLine += (int)MY_RECT_HALF_LINE;
            MyLineRectangle = new Rectangle(TextPosLine, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT);
            MyGfx.DrawRectangle(MyPens[1], MyLineRectangle);
            // A disabled entry, or one with no value, shows "-" instead.
            if ((p.IsElementEnabled || p.IsElementEnabledStyle) && p.Value != null)
                MyGfx.DrawString(p.Value, MyFonts[5], XBrushes.Black, new XRect(TextPosLine + (int)MY_LETTER_SPACE, TextPosTop + 5, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            else
                MyGfx.DrawString("-", MyFonts[5], XBrushes.Black, new XRect(TextPosLine + (int)MY_LETTER_SPACE, TextPosTop + 5, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            TextPosTop += (int)MY_LINE_SPACE;
        }
        /// <summary>
        /// Draws rows the same way as WriteConfigElement; this variant is used for the actual-value
        /// pages.
        /// </summary>
        private void WriteActualValueElement(ParameterBase p)
        {
            if (p.ExcludedFromProtocoll == true)
                return;
            TextPosLine = (int)MY_LINE_START;
            MyLineRectangle = new Rectangle(TextPosLine, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT);
            MyGfx.DrawRectangle(MyPens[1], MyLineRectangle);
            MyGfx.DrawString(p.Name, MyFonts[5], XBrushes.Black, new XRect(12, TextPosTop + 5, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            TextPosLine += (int)MY_RECT_HALF_LINE;
            MyLineRectangle = new Rectangle(TextPosLine, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT);
            MyGfx.DrawRectangle(MyPens[1], MyLineRectangle);
            if ((p.IsElementEnabled || p.IsElementEnabledStyle) && p.Value != null)
                MyGfx.DrawString(p.Value, MyFonts[5], XBrushes.Black, new XRect(TextPosLine + (int)MY_LETTER_SPACE, TextPosTop + 5, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            else
                MyGfx.DrawString("-", MyFonts[5], XBrushes.Black, new XRect(TextPosLine + (int)MY_LETTER_SPACE, TextPosTop + 5, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
            TextPosTop += (int)MY_LINE_SPACE;
        }
        /// <summary>
        /// Starts a new page once TextPosTop reaches 780 points. For example, if a row inside group
        /// "X" leaves TextPosTop at 790, a new page gets the heading "X Fortsetzung" at
        /// MY_BLOCK_SPACE, and the next row follows MY_HEADING_SPACE lower.
        /// </summary>
        private void CheckPageLengthAndCreateNewIfNessecary(bool IsFirstElement, string ActualElementName)
        {
            if (TextPosTop >= 780)
            {
                // The old page's graphics are disposed before the new page gets its own.
                if (MyGfx != null)
                    MyGfx.Dispose();    // Garphik ist voll - neue muß erstellt werden.
                CreateNewPage();
                CreateGraphic();
                TextPosTop = (int)MY_BLOCK_SPACE;
                TextPosLine = (int)MY_LINE_START;
                // At the start of a group the cursor goes back to 0, because WriteHeading adds the
                // block gap itself.
                if (IsFirstElement == true)
                {
                    TextPosLine = (int)MY_LINE_START;
                    TextPosTop = 0;
                }
                else
                {
                    MyGfx.DrawString(ActualElementName + " Fortsetzung", MyFonts[0], XBrushes.Black, new XRect((int)MY_LINE_START, TextPosTop, (int)MY_RECT_HALF_LINE, (int)MY_RECT_TEXT_LINE_HIGHT), XStringFormats.TopLeft);
                    TextPosTop += (int)MY_HEADING_SPACE;
                }
            }
        }
        /// <summary>
        /// Checks the target by opening it for writing. While that throws IOException, the user
        /// picks Retry or Cancel, and Cancel returns without saving or closing the document. After
        /// that the method saves, closes the document and opens the PDF with its associated
        /// program.
        /// </summary>
        private void SavePdfFile(string Filename)
        {
            FileStream fs;
            System.Windows.Forms.DialogResult res = System.Windows.Forms.DialogResult.OK;
            do
            {
                try
                {
                    // OpenWrite creates the file if it is missing, so a successful check can leave
                    // an empty file, which the Save below replaces.
                    fs = System.IO.File.OpenWrite(FileName + ".pdf");
                    fs.Close();
                    res = System.Windows.Forms.DialogResult.OK;
                }
                catch (System.IO.IOException)
                {
                    res =
                    System.Windows.Forms.MessageBox.Show("Datei konnte nicht gespeichert werden. Eventuell wird die Datei von einem anderen Programm genutzt.", "Fehler",
                    System.Windows.Forms.MessageBoxButtons.RetryCancel,
                    System.Windows.Forms.MessageBoxIcon.Hand);
                    if (res == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return;
                    }
                    else
                        continue;
                }
                // Only reached after a successful check; this break, not the while condition, ends
                // the loop.
                break;
            } while (res == System.Windows.Forms.DialogResult.Retry || res == System.Windows.Forms.DialogResult.OK);

            try
            {
                // Any exception while saving only shows a message; the method still closes the
                // document and tries to open the file.
                MyDocument.Save(FileName + ".pdf");
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Datei konnte nicht gespeichert werden", "Fehler");
            }
            MyDocument.Close();

            try
            {
                // Opening the PDF in the default viewer is best effort, and any failure is
                // ignored.
                System.Diagnostics.Process.Start(FileName + ".pdf");
            }
            catch { }
        }
    }
}
