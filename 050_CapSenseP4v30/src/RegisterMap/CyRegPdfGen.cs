/*
 * Builds a MigraDoc register-map document for one component instance from a CyRegPdfMap. The
 * document has a title page, a table-of-contents section, then a RAM chapter and a FLASH chapter.
 * Each chapter opens with a flat table of leaf registers and then walks the register tree
 * recursively. All heading methods share one set of counters that produce dotted numbers such as
 * 1.2.3, and each adds a matching entry to the stored contents section, so GenerateTableOfContents
 * must run before any chapter is defined. The logo is written to a temporary file in the
 * constructor, every header loads it from that path, and Dispose deletes it together with the
 * temporary DDL file.
 */
using NorleNo.Extensions.Common;
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Principal;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.DocumentObjectModel.IO;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;
using ColorNameTable = MigraDocCore.DocumentObjectModel.Colors;

namespace CapSense_P4_v3_0.RegisterMap
{
    /// <summary>
    /// Holds numbering state across calls, so each instance is meant to produce one document
    /// through GenerateDocument; a second call would carry the chapter counter forward.
    /// </summary>
    public class CyRegPdfGen : IDisposable
    {
        #region private members ...
        /// <summary>
        /// Chapter counter, incremented by DefineContentChapter; it is the first number in every
        /// heading tag, so RAM becomes 1 and FLASH 2.
        /// </summary>
        private int m_chapterNum;
        /// <summary>
        /// Second-level counter; DefineContentChapter resets it to 0, and each deeper counter below
        /// is reset in the same way by every level above it.
        /// </summary>
        private int m_sectionNum;
        private int m_subSectionNum;
        private int m_subSubSectionNum;
        private int m_subSubSubSectionNum;
        private int m_subSubSubSubSectionNum;
        /// <summary>
        /// Deepest counter; every tree depth from 5 down shares it, so headings below that depth
        /// keep counting at the same level instead of nesting further.
        /// </summary>
        private int m_subSubSubSubSubSectionNum;
        /// <summary>
        /// Current depth in the register tree during GenerateRegisterMap; it picks the heading
        /// level and is set back to 0 before each chapter's walk.
        /// </summary>
        private int m_dsDepth;
        /// <summary>
        /// Captured once at construction, so the title page shows when the generator was created,
        /// not when the document was rendered.
        /// </summary>
        private readonly DateTime m_genTime;
        /// <summary>
        /// Contents section created by GenerateTableOfContents; every Define* heading method
        /// appends its entry here, so it must be set before the first chapter.
        /// </summary>
        private Section m_tocSection;
        /// <summary>
        /// Temporary file holding the logo bytes; null if writing failed, and SafeDelete skips it
        /// in that case.
        /// </summary>
        private readonly string m_cyLogoPath;
        private readonly CyRegPdfMap m_map;
        /// <summary>
        /// Path built by taking a fresh temporary file name and replacing its extension;
        /// GenerateDocument writes the DDL form of the document here and Dispose removes it.
        /// </summary>
        private readonly string m_mdddlPath = Path.ChangeExtension(Path.GetTempFileName(), "mdddl");
        #endregion

        #region constructors ...
        /// <summary>
        /// The map supplies the instance name for titles and footers, and the RAM and FLASH item
        /// trees that are walked.
        /// </summary>
        public CyRegPdfGen(CyRegPdfMap map)
        {
            m_map = map;
            m_genTime = DateTime.Now;
            // MigraDoc/PdfSharpCore needs an image backend before ImageSource.FromFile is used;
            // one is installed only if none has been set, so an existing process-wide choice is
            // kept.
            if (ImageSource.ImageSourceImpl == null)
                ImageSource.ImageSourceImpl = new ImageSharpImageSource<Rgba32>();
            // A failure to write the logo does not stop construction; the path is left null and
            // headers are built from that path later.
            try
            {
                m_cyLogoPath = Path.GetTempFileName();
                File.WriteAllBytes(m_cyLogoPath, ResourceGen.GaldeniaLogo);
            }
            catch (Exception)
            {
                m_cyLogoPath = null;
            }
        }
        #endregion

        #region High-level document generation & settings ...
        private static string GetUserName()
        {
            return WindowsIdentity.GetCurrent().Name;
        }

        private string GetDocumentTitle()
        {
            return string.Format("{0} Register Map", m_map.InstanceName);
        }

        private string GetDocumentSubject()
        {
            return string.Format("CapSense Register Map generated for {0} instance", m_map.InstanceName);
        }

        /// <summary>
        /// Always returns CyCustErr.OK in this code; doc stays null until every generation step has
        /// finished, so an exception leaves the out value null.
        /// </summary>
        public CyCustErr GenerateDocument(out Document doc)
        {
            CyCustErr err = CyCustErr.OK;
            doc = null;

            Document document = new Document();
            document.Info.Title = GetDocumentTitle();
            document.Info.Subject = GetDocumentSubject();
            document.Info.Author = GetUserName();

            // The DDL file is written at this point, before styles and content are added, so it
            // reflects only the document info set above.
            DdlWriter.WriteToFile(document, m_mdddlPath);
            // Styles must exist before content, because headings refer to Heading1–Heading3 by
            // name and the table generator gets its default font size here.
            DefineStyles(document);

            // Order matters: the title page and contents become the first two sections, and the
            // contents section must exist before the chapters add entries to it.
            GenerateTitlePage(document);
            GenerateTableOfContents(document);
            GenerateRamRegisterMap(document);
            GenerateFlashRegisterMap(document);

            // Assign
            doc = document;

            return err;
        }
        #endregion

        #region high-level common utilities
        private void GeneratePageBreak(Section sect)
        {
            sect.AddPageBreak();
        }

        private void GenerateExtraSpace(Section sect)
        {
            GenerateExtraSpace(sect, 1);
        }

        /// <summary>
        /// Adds count paragraphs that each hold a newline; a count of zero or less adds nothing.
        /// </summary>
        private void GenerateExtraSpace(Section sect, int count)
        {
            while (count > 0)
            {
                sect.AddParagraph(Environment.NewLine);
                count--;
            }
        }

        /// <summary>
        /// Only the first-page header and footer are set, each to an empty paragraph, so the title
        /// page has no running header or footer text.
        /// </summary>
        private void DefineEmptyHeaderFooter(Document document)
        {
            Section lastSection = document.LastSection;

            HeaderFooter header = lastSection.Headers.FirstPage;
            header.AddParagraph("");

            HeaderFooter footer = lastSection.Footers.FirstPage;
            footer.AddParagraph("");
        }

        /// <summary>
        /// Builds mirrored headers for the section most recently added: odd (primary) pages put the
        /// title on the left and the logo on the right, and even pages reverse that. Both footers
        /// carry the instance name, and a right-aligned page number is added when requested.
        /// </summary>
        private void DefineHeaderFooter(Document document, string sectionTitle, bool includePageNumber)
        {
            Section lastSection = document.LastSection;
            // Without this flag the EvenPage header and footer set below would not be used, and
            // every page would show the primary layout.
            lastSection.PageSetup.OddAndEvenPagesHeaderFooter = true;

            HeaderFooter header = lastSection.Headers.Primary;
            Paragraph paraHeaderQ1 = header.AddParagraph(sectionTitle);
            paraHeaderQ1.Format.Alignment = ParagraphAlignment.Left;

            // Add logo on the right side of the page.
            Image imgCyLogoP = lastSection.Headers.Primary.AddImage(ImageSource.FromFile(m_cyLogoPath));
            imgCyLogoP.Height = "0.7cm";
            imgCyLogoP.LockAspectRatio = true;
            imgCyLogoP.RelativeVertical = RelativeVertical.Line;
            imgCyLogoP.RelativeHorizontal = RelativeHorizontal.Margin;
            imgCyLogoP.Top = ShapePosition.Top;
            imgCyLogoP.Left = ShapePosition.Right;
            imgCyLogoP.WrapFormat.Style = WrapStyle.Through;

            HeaderFooter headerF2 = lastSection.Headers.EvenPage;

            // Insert the logo.
            Image imgCyLogoE = headerF2.AddImage(ImageSource.FromFile(m_cyLogoPath));
            imgCyLogoE.Height = "0.7cm";
            imgCyLogoE.LockAspectRatio = true;
            imgCyLogoE.RelativeVertical = RelativeVertical.Line;
            imgCyLogoE.RelativeHorizontal = RelativeHorizontal.Margin;
            imgCyLogoE.Top = ShapePosition.Top;
            imgCyLogoE.Left = ShapePosition.Left;
            imgCyLogoE.WrapFormat.Style = WrapStyle.Through;

            // And the header text.
            Paragraph paraHeaderQEven = headerF2.AddParagraph(sectionTitle);
            paraHeaderQEven.Format.Alignment = ParagraphAlignment.Right;

            // foot even&odd page
            string strFooter = string.Format("{0} Register Map", m_map.InstanceName);
            HeaderFooter footer = lastSection.Footers.Primary;
            Paragraph footer1 = footer.AddParagraph(strFooter);
            footer1.Format.Alignment = ParagraphAlignment.Left;

            HeaderFooter footerE = lastSection.Footers.EvenPage;
            Paragraph footerQE = footerE.AddParagraph(strFooter);
            footerQE.Format.Alignment = ParagraphAlignment.Left;

            if (includePageNumber)
            {
                Paragraph paragraph3 = new Paragraph();
                // The tab moves the page field to a tab stop of the Footer style (centred at 8
                // cm); right alignment then places the paragraph on the right.
                paragraph3.AddTab();
                paragraph3.AddPageField();
                paragraph3.Format.Alignment = ParagraphAlignment.Right;

                 // even&odd page
                lastSection.Footers.Primary.Add(paragraph3);
                // Clone gives the even-page footer its own copy rather than one paragraph object
                // shared by two footers.
                lastSection.Footers.EvenPage.Add(paragraph3.Clone());
            }
        }

        /// <summary>
        /// Starts a chapter: it increments the chapter counter, zeroes every deeper counter, opens
        /// a new MigraDoc section with its own header and footer, and writes a Heading1 paragraph
        /// whose style forces a page break.
        /// </summary>
        private void DefineContentChapter(Document document, string sectionTitle, bool numberPages)
        {
            m_chapterNum++;
            m_sectionNum = 0;
            m_subSectionNum = 0;
            m_subSubSectionNum = 0;
            m_subSubSubSectionNum = 0;
            m_subSubSubSubSectionNum = 0;
            m_subSubSubSubSubSectionNum = 0;

            //start new section
            Section section = document.AddSection();
            section.Comment = sectionTitle;
            // The tag is the chapter number, a space and the title, e.g. "1 Foo RAM register map";
            // it is used as the section tag, the header text and the heading text.
            string tag = m_chapterNum + " " + sectionTitle;
            section.Tag = tag;

            // Must follow AddSection, because DefineHeaderFooter writes to document.LastSection.
            DefineHeaderFooter(document, tag, true);

            if (numberPages)
            {
                // Only the RAM chapter passes true, so page numbers restart at 1 there and
                // continue through the FLASH chapter.
                section.PageSetup.StartingNumber = 1;
            }

            // Register the chapter heading for the page breaks
            Paragraph paragraph = document.LastSection.AddParagraph(tag, "Heading1");
            // The bookmark uses the bare title, not the numbered tag, so two headings with the
            // same name get the same bookmark name.
            paragraph.AddBookmark(sectionTitle);
            paragraph.Format.SpaceBefore = "0.5cm";
            paragraph.Format.SpaceAfter = "0.5cm";

            // All deeper counters are zero at this point, which leaves AddTOCEntry with only the
            // chapter number to show.
            CyRegPdfUtils.AddTOCEntry(m_tocSection, sectionTitle, m_chapterNum, m_sectionNum, m_subSectionNum,
                m_subSubSectionNum, m_subSubSubSectionNum, m_subSubSubSubSectionNum, m_subSubSubSubSubSectionNum);
        }

        /// <summary>
        /// Second-level heading inside the current chapter section; it adds no MigraDoc section,
        /// only a Heading2 paragraph to the last one.
        /// </summary>
        private void DefineContentSection(Document document, string sectionTitle)
        {
            m_sectionNum++;
            m_subSectionNum = 0;
            m_subSubSectionNum = 0;
            m_subSubSubSectionNum = 0;
            m_subSubSubSubSectionNum = 0;
            m_subSubSubSubSubSectionNum = 0;

            Section lastSection = document.LastSection;

            // E.g. chapter 1, section 2 gives "1.2 RAM register list".
            string tag = m_chapterNum + "." + m_sectionNum + " " + sectionTitle;

            // Register the chapter heading for the page breaks
            Paragraph paragraph = document.LastSection.AddParagraph(tag, "Heading2");
            paragraph.Tag = tag;
            paragraph.Format.SpaceBefore = "0.5cm";
            paragraph.Format.SpaceAfter = "0.5cm";
            paragraph.AddBookmark(sectionTitle);

            CyRegPdfUtils.AddTOCEntry(m_tocSection, sectionTitle, m_chapterNum, m_sectionNum, m_subSectionNum,
                m_subSubSectionNum, m_subSubSubSectionNum, m_subSubSubSubSectionNum, m_subSubSubSubSubSectionNum);
        }

        /// <summary>
        /// Third level; this and all deeper levels use the Heading3 style and differ only in how
        /// many counters appear in the tag.
        /// </summary>
        private void DefineContentSubSection(Document document, string sectionTitle)
        {
            m_subSectionNum++;
            m_subSubSectionNum = 0;
            m_subSubSubSectionNum = 0;
            m_subSubSubSubSectionNum = 0;
            m_subSubSubSubSubSectionNum = 0;

            Section lastSection = document.LastSection;

            // E.g. counters 1, 2, 3 give "1.2.3 Title".
            string tag = m_chapterNum + "." + m_sectionNum + "."  + m_subSectionNum + " " + sectionTitle;

            // Register the chapter heading for the page breaks
            Paragraph paragraph = document.LastSection.AddParagraph(tag, "Heading3");
            paragraph.Tag = tag;
            paragraph.Format.SpaceBefore = "0.5cm";
            paragraph.Format.SpaceAfter = "0.5cm";
            paragraph.AddBookmark(sectionTitle);

            CyRegPdfUtils.AddTOCEntry(m_tocSection, sectionTitle, m_chapterNum, m_sectionNum, m_subSectionNum,
                m_subSubSectionNum, m_subSubSubSectionNum, m_subSubSubSubSectionNum, m_subSubSubSubSubSectionNum);
        }

        /// <summary>
        /// Fourth level: increments its counter and resets the three below it before building the
        /// tag.
        /// </summary>
        private void DefineContentSubSubSection(Document document, string sectionTitle)
        {
            m_subSubSectionNum++;
            m_subSubSubSectionNum = 0;
            m_subSubSubSubSectionNum = 0;
            m_subSubSubSubSubSectionNum = 0;

            Section lastSection = document.LastSection;

            string tag = m_chapterNum + "." + m_sectionNum + "."  + m_subSectionNum + "." + m_subSubSectionNum + " " + sectionTitle;

            // Register the chapter heading for the page breaks
            Paragraph paragraph = document.LastSection.AddParagraph(tag, "Heading3");
            paragraph.Tag = tag;
            paragraph.Format.SpaceBefore = "0.5cm";
            paragraph.Format.SpaceAfter = "0.5cm";
            paragraph.AddBookmark(sectionTitle);

            CyRegPdfUtils.AddTOCEntry(m_tocSection, sectionTitle, m_chapterNum, m_sectionNum, m_subSectionNum,
                m_subSubSectionNum, m_subSubSubSectionNum, m_subSubSubSubSectionNum, m_subSubSubSubSubSectionNum);
        }

        /// <summary>
        /// Fifth level: increments its counter and resets the two below it.
        /// </summary>
        private void DefineContentSubSubSubSection(Document document, string sectionTitle)
        {
            m_subSubSubSectionNum++;
            m_subSubSubSubSectionNum = 0;
            m_subSubSubSubSubSectionNum = 0;

            Section lastSection = document.LastSection;

            string tag = m_chapterNum + "." + m_sectionNum + "."  + m_subSectionNum + "." + m_subSubSectionNum + "."
                + m_subSubSubSectionNum + " " + sectionTitle;

            // Register the chapter heading for the page breaks
            Paragraph paragraph = document.LastSection.AddParagraph(tag, "Heading3");
            paragraph.Tag = tag;
            paragraph.Format.SpaceBefore = "0.5cm";
            paragraph.Format.SpaceAfter = "0.5cm";
            paragraph.AddBookmark(sectionTitle);

            CyRegPdfUtils.AddTOCEntry(m_tocSection, sectionTitle, m_chapterNum, m_sectionNum, m_subSectionNum,
                m_subSubSectionNum, m_subSubSubSectionNum, m_subSubSubSubSectionNum, m_subSubSubSubSubSectionNum);
        }

        /// <summary>
        /// Sixth level: increments its counter and resets only the deepest one.
        /// </summary>
        private void DefineContentSubSubSubSubSection(Document document, string sectionTitle)
        {
            m_subSubSubSubSectionNum++;
            m_subSubSubSubSubSectionNum = 0;

            Section lastSection = document.LastSection;

            string tag = m_chapterNum + "." + m_sectionNum + "."  + m_subSectionNum + "." + m_subSubSectionNum + "."
                + m_subSubSubSectionNum + "." + m_subSubSubSubSectionNum + " " + sectionTitle;

            // Register the chapter heading for the page breaks
            Paragraph paragraph = document.LastSection.AddParagraph(tag, "Heading3");
            paragraph.Tag = tag;
            paragraph.Format.SpaceBefore = "0.5cm";
            paragraph.Format.SpaceAfter = "0.5cm";
            paragraph.AddBookmark(sectionTitle);

            CyRegPdfUtils.AddTOCEntry(m_tocSection, sectionTitle, m_chapterNum, m_sectionNum, m_subSectionNum,
                m_subSubSectionNum, m_subSubSubSectionNum, m_subSubSubSubSectionNum, m_subSubSubSubSubSectionNum);
        }

        /// <summary>
        /// Deepest level: nothing is reset, so repeated calls at any depth of 5 or more just count
        /// up, e.g. 1.2.1.1.1.1.1 then 1.2.1.1.1.1.2.
        /// </summary>
        private void DefineContentSubSubSubSubSubSection(Document document, string sectionTitle)
        {
            m_subSubSubSubSubSectionNum++;

            Section lastSection = document.LastSection;

            string tag = m_chapterNum + "." + m_sectionNum + "."  + m_subSectionNum + "." + m_subSubSectionNum + "."
                + m_subSubSubSectionNum + "." + m_subSubSubSubSectionNum + "." + m_subSubSubSubSubSectionNum + " " + sectionTitle;

            // Register the chapter heading for the page breaks
            Paragraph paragraph = document.LastSection.AddParagraph(tag, "Heading3");
            paragraph.Tag = tag;
            paragraph.Format.SpaceBefore = "0.5cm";
            paragraph.Format.SpaceAfter = "0.5cm";
            paragraph.AddBookmark(sectionTitle);

            CyRegPdfUtils.AddTOCEntry(m_tocSection, sectionTitle, m_chapterNum, m_sectionNum, m_subSectionNum,
                m_subSubSectionNum, m_subSubSubSectionNum, m_subSubSubSubSectionNum, m_subSubSubSubSubSectionNum);
        }

        /// <summary>
        /// Sets the fonts for body and headings, the tab stops for header and footer, and adds
        /// seven TOC styles. Each TOC style has a right tab with dot leader at 16 cm, and each
        /// indent style moves its left tab 0.4 cm further in (0.4 to 2.4 cm).
        /// </summary>
        public void DefineStyles(Document document)
        {
            // Get the predefined style Normal.
            Style style = document.Styles["Normal"];
            // Because all styles are derived from Normal, the next line changes the 
            // font of the whole document.
            style.Font.Name = "Arial";
            style.Font.Size = 10;

            // Reads back the size just set (10 pt) and passes it to CyRegPdfTableGen, so tables
            // use the same body size.
            double defaultBodyFontSize = style.Font.Size.Point;
            CyRegPdfTableGen.SetDefaultFontSize(defaultBodyFontSize);

            // Heading1 (New page section header line)
            style = document.Styles["Heading1"];
            style.Font.Name = "Arial";
            style.Font.Size = 14;
            style.Font.Bold = true;
            // Every Heading1 paragraph starts on a new page; DefineContentChapter relies on this
            // to place each chapter on its own page.
            style.ParagraphFormat.PageBreakBefore = true;
            style.ParagraphFormat.SpaceAfter = 6;

            // Heading2 (BoldHeader or Same page section header)
            style = document.Styles["Heading2"];
            style.Font.Name = "Arial";
            style.Font.Size = 12;
            style.Font.Bold = true;
            style.ParagraphFormat.PageBreakBefore = false;
            style.ParagraphFormat.SpaceBefore = 6;
            style.ParagraphFormat.SpaceAfter = 6;

            // Heading3
            style = document.Styles["Heading3"];
            style.Font.Name = "Arial";
            style.Font.Size = 10;
            style.Font.Bold = true;
            style.Font.Italic = true;
            style.ParagraphFormat.SpaceBefore = 6;
            style.ParagraphFormat.SpaceAfter = 3;


            //define the Header and Footer Styles
            // Header Style
            style = document.Styles["Header"];
            style.ParagraphFormat.AddTabStop("16.0cm", TabAlignment.Right);

            // Footer Style
            style = document.Styles["Footer"];
            style.ParagraphFormat.AddTabStop("8.0cm", TabAlignment.Center);

            //Define styles for the Table of Contents
            style = document.Styles.AddStyle("TOC", "Normal");
            style.ParagraphFormat.AddTabStop("16.0cm", TabAlignment.Right, TabLeader.Dots);
            style.ParagraphFormat.Font.Color = ColorNameTable.Blue;

            style = document.Styles.AddStyle("TOCIndent1", "Normal");
            style.ParagraphFormat.AddTabStop("0.4cm", TabAlignment.Left);
            style.ParagraphFormat.AddTabStop("16.0cm", TabAlignment.Right, TabLeader.Dots);
            style.ParagraphFormat.Font.Color = ColorNameTable.Blue;

            style = document.Styles.AddStyle("TOCIndent2", "Normal");
            style.ParagraphFormat.AddTabStop("0.8cm", TabAlignment.Left);
            style.ParagraphFormat.AddTabStop("16.0cm", TabAlignment.Right, TabLeader.Dots);
            style.ParagraphFormat.Font.Color = ColorNameTable.Blue;

            style = document.Styles.AddStyle("TOCIndent3", "Normal");
            style.ParagraphFormat.AddTabStop("1.2cm", TabAlignment.Left);
            style.ParagraphFormat.AddTabStop("16.0cm", TabAlignment.Right, TabLeader.Dots);
            style.ParagraphFormat.Font.Color = ColorNameTable.Blue;

            style = document.Styles.AddStyle("TOCIndent4", "Normal");
            style.ParagraphFormat.AddTabStop("1.6cm", TabAlignment.Left);
            style.ParagraphFormat.AddTabStop("16.0cm", TabAlignment.Right, TabLeader.Dots);
            style.ParagraphFormat.Font.Color = ColorNameTable.Blue;

            style = document.Styles.AddStyle("TOCIndent5", "Normal");
            style.ParagraphFormat.AddTabStop("2.0cm", TabAlignment.Left);
            style.ParagraphFormat.AddTabStop("16.0cm", TabAlignment.Right, TabLeader.Dots);
            style.ParagraphFormat.Font.Color = ColorNameTable.Blue;

            style = document.Styles.AddStyle("TOCIndent6", "Normal");
            style.ParagraphFormat.AddTabStop("2.4cm", TabAlignment.Left);
            style.ParagraphFormat.AddTabStop("16.0cm", TabAlignment.Right, TabLeader.Dots);
            style.ParagraphFormat.Font.Color = ColorNameTable.Blue;
        }
        #endregion

        #region Content generators ...
        /// <summary>
        /// Builds the cover section: a large logo in the primary header, about 34 blank lines to
        /// push the text down, two right-aligned title lines in bold 22 pt, creation time and user,
        /// then a block of contact lines.
        /// </summary>
        private void GenerateTitlePage(Document document)
        {
            Section section = document.AddSection();

            // Must follow AddSection, because it works on document.LastSection.
            DefineEmptyHeaderFooter(document);

            GenerateExtraSpace(document.LastSection);

            // Add logo on the right side of the page.
            Image imgCyLogo1 = section.Headers.Primary.AddImage(ImageSource.FromFile(m_cyLogoPath));
            imgCyLogo1.Height = "3.0cm";
            imgCyLogo1.LockAspectRatio = true;
            imgCyLogo1.RelativeHorizontal = RelativeHorizontal.Margin;
            imgCyLogo1.Left = ShapePosition.Right;
            imgCyLogo1.WrapFormat.Style = WrapStyle.Through;

            GenerateExtraSpace(document.LastSection, 33);

            // Cover page
            Style heading1Style = document.Styles.AddStyle("ArialBigBold", "Normal");
            heading1Style.Font.Name = "ArialBold";
            heading1Style.Font.Size = 22;
            heading1Style.Font.Bold = true;

            Style normalStyle = document.Styles.AddStyle("ArialSmall", "Normal");
            normalStyle.Font.Name = "Arial";
            normalStyle.Font.Size = 10;
            normalStyle.Font.Bold = false;

            // Title, Project Name.
            Paragraph paragraph = section.AddParagraph("PSoC® Creator™ CapSense_P4 Component");
            paragraph.Format.Alignment = ParagraphAlignment.Right;
            paragraph.Style = heading1Style.Name;
            paragraph.Format.Font.Name = "Arial";
            paragraph.Format.Font.Size = 22;
            paragraph.Format.Font.Bold = true;
            paragraph.Format.SpaceAfter = 3;
            paragraph.Format.SpaceBefore = 3;

            paragraph = section.AddParagraph(GetDocumentTitle());
            paragraph.Format.Alignment = ParagraphAlignment.Right;
            paragraph.Style = heading1Style.Name;
            paragraph.Format.Font.Name = "Arial";
            paragraph.Format.Font.Size = 22;
            paragraph.Format.Font.Bold = true;
            paragraph.Format.SpaceAfter = 3;
            paragraph.Format.SpaceBefore = 3;

            GenerateExtraSpace(section);

            // m_genTime is turned into text with the current culture's default DateTime format.
            AddTitlePageDocInfoLine(section, "Creation Time: " + m_genTime, normalStyle.Name);
            AddTitlePageDocInfoLine(section, "User: " + GetUserName(), normalStyle.Name);

            GenerateExtraSpace(document.LastSection, 5);

            // Add Galdenia addressing information.
            AddTitlePageAddressLine(section, "Galdenia Semiconductor");
            AddTitlePageAddressLine(section, "100 Example Street");
            AddTitlePageAddressLine(section, "Example City, EX 00000-0000");
            AddTitlePageAddressLine(section, "Phone (USA): 555.010.0100");
            AddTitlePageAddressLine(section, "Phone (Intl): 555.010.0199");
            AddTitlePageAddressLine(section, "http://www.vendor.example");
        }

        /// <summary>
        /// Right-aligned bold 12 pt line; the direct font settings override those of the style
        /// passed in.
        /// </summary>
        private static void AddTitlePageDocInfoLine(Section sect, string line, string styleName)
        {
            Paragraph paragraph = sect.AddParagraph(line);

            paragraph.Style = styleName;
            paragraph.Format.Alignment = ParagraphAlignment.Right;
            paragraph.Format.Font.Name = "Arial";
            paragraph.Format.Font.Size = 12;
            paragraph.Format.Font.Bold = true;
            paragraph.Format.SpaceAfter = 3;
            paragraph.Format.SpaceBefore = 3;
        }

        /// <summary>
        /// Right-aligned regular 11 pt line without a named style, so it inherits from Normal.
        /// </summary>
        private static void AddTitlePageAddressLine(Section sect, string line)
        {
            Paragraph paragraph = sect.AddParagraph(line);
            paragraph.Format.Alignment = ParagraphAlignment.Right;
            paragraph.Format.Font.Name = "Arial";
            paragraph.Format.Font.Size = 11;
            paragraph.Format.Font.Bold = false;
            paragraph.Format.SpaceBefore = 2;
            paragraph.Format.SpaceAfter = 2;
        }

        /// <summary>
        /// Creates the section that later receives every heading's contents entry; only its title
        /// is written here, and the entries are appended as chapters are generated.
        /// </summary>
        private void GenerateTableOfContents(Document document)
        {
            Section section = document.AddSection();
            m_tocSection = section;
            section.Comment = "Table of Contents";

            // Contents pages get the mirrored headers and footers but no page number.
            DefineHeaderFooter(document, "Contents", false);

            // Create the item table
            Paragraph paragraphTocTitle = section.AddParagraph("Table of Contents");
            paragraphTocTitle.Format.Font.Size = 14;
            paragraphTocTitle.Format.Font.Bold = true;
            paragraphTocTitle.Format.SpaceAfter = 24;
            paragraphTocTitle.Format.OutlineLevel = OutlineLevel.Level1;
        }

        /// <summary>
        /// The RAM chapter: section 1 is the flat register list, and the root of the RAM tree then
        /// becomes section 2, its children 1.2.1, 1.2.2 and so on.
        /// </summary>
        private void GenerateRamRegisterMap(Document document)
        {
            string designWideComponentName = CyParameters.GetComponentName();
            string title = string.Format("{0} RAM register map", designWideComponentName);
            DefineContentChapter(document, title, true);

            DefineContentSection(document, "RAM register list");
            Table table = GenerateFlatTable(document, m_map.Ram);
            document.LastSection.Add(table);
            GenerateExtraSpace(document.LastSection);

            // Reset so the tree root maps to the Heading2 level (DefineContentSection) in the
            // switch in GenerateRegisterMap.
            m_dsDepth = 0;
            GenerateRegisterMap(m_map.Ram, document);
        }

        /// <summary>
        /// Same layout as the RAM chapter, without restarting the page numbers, and with four
        /// columns in the flat table instead of six.
        /// </summary>
        private void GenerateFlashRegisterMap(Document document)
        {
            string designWideComponentName = CyParameters.GetComponentName();
            string title = string.Format("{0} FLASH register map", designWideComponentName);
            DefineContentChapter(document, title, false);

            DefineContentSection(document, "FLASH register list");
            Table table = GenerateFlatTable(document, m_map.Flash);
            document.LastSection.Add(table);
            GenerateExtraSpace(document.LastSection);

            m_dsDepth = 0;
            GenerateRegisterMap(m_map.Flash, document);
        }

        /// <summary>
        /// The name column takes whatever width the fixed 50-pt columns leave: page width minus 150
        /// for Flash's three, minus a further 100 for RAM's two extra, e.g. 450 pt gives 300
        /// (Flash) or 200 (RAM).
        /// </summary>
        private Table GenerateFlatTable(Document document, CyRegPdfItem root)
        {
            // The column set depends on the root's location while each row depends on its own
            // item's location, so every leaf must share the root's location or rows and columns
            // will not line up.
            bool isRam = (root.Location == CyERegLocation.Ram);
            int nameColumnWidth = (int)CyRegPdfTableGen.GetPagePointWidth(document);
            nameColumnWidth -= 150;

            if (isRam)
            {
                nameColumnWidth -= 100;
            }

            List<CyRegPdfColumnHeaderData> columnsData = new List<CyRegPdfColumnHeaderData>(6);
            columnsData.Add(new CyRegPdfColumnHeaderData("Register Name", nameColumnWidth));
            columnsData.Add(new CyRegPdfColumnHeaderData("Address (Hex.)", 50));
            columnsData.Add(new CyRegPdfColumnHeaderData("Address (Dec.)", 50));
            columnsData.Add(new CyRegPdfColumnHeaderData("Size", 50));
            if (isRam)
            {
                columnsData.Add(new CyRegPdfColumnHeaderData("Host Access", 50));
                columnsData.Add(new CyRegPdfColumnHeaderData("Re-init required?", 50));
            }


            // Cells are filled row by row into one flat list; GenerateTable receives the column
            // list alongside it.
            List<string> tableData = new List<string>();
            GenerateFlatTableRowRecursive(root, tableData);

            return CyRegPdfTableGen.GenerateTable(document, columnsData, tableData);
        }

        /// <summary>
        /// Adds one row of cells for a leaf: 4 for Flash, 6 for RAM, matching the header built in
        /// GenerateFlatTable.
        /// </summary>
        private void GenerateFlatTableRow(CyRegPdfItem item, List<string> tableData)
        {
            bool isRam = (item.Location == CyERegLocation.Ram);

            // The name cell is the name written twice and joined by a vertical bar, the same form
            // used for sub-item rows in GenerateRegisterMap.
            tableData.Add(string.Format("{0}|{1}", item.Name, item.Name));
            // X2 sets a minimum of two hex digits, e.g. 10 gives 0x0A and 300 gives 0x12C.
            tableData.Add(string.Format("0x{0:X2}", item.Address));
            tableData.Add(item.Address.ToString());
            tableData.Add(item.Size.ToString());
            if (isRam)
            {
                tableData.Add(CyRegUtils.GetHostAccessString(item.Access));
                // Y or N here, while the detail section writes Yes or No for the same flag.
                tableData.Add(item.ReInitRequired ? "Y" : "N");
            }
        }

        /// <summary>
        /// Depth-first walk that adds rows for leaves only, in tree order; an item with children
        /// contributes no row of its own.
        /// </summary>
        private void GenerateFlatTableRowRecursive(CyRegPdfItem item, List<string> tableData)
        {
            if (item.SubItems.Count == 0)
            {
                GenerateFlatTableRow(item, tableData);
            }

            foreach (CyRegPdfItem subItem in item.SubItems)
            {
                GenerateFlatTableRowRecursive(subItem, tableData);
            }
        }

        /// <summary>
        /// Writes one item and then recurses into its children. It adds a numbered heading at the
        /// level given by m_dsDepth, and for registers a type line and a macro table. A
        /// description, a bit-field table and a sub-item summary follow when present.
        /// </summary>
        private void GenerateRegisterMap(CyRegPdfItem item, Document document)
        {
            // Add hierarchical titles
            switch (m_dsDepth)
            {
                // Depth 0 (the tree root) is a section, depth 1 a subsection, and so on down to
                // depth 5.
                case 0:
                    DefineContentSection(document, item.Name);
                    break;
                case 1:
                    DefineContentSubSection(document, item.Name);
                    break;
                case 2:
                    DefineContentSubSubSection(document, item.Name);
                    break;
                case 3:
                    DefineContentSubSubSubSection(document, item.Name);
                    break;
                case 4:
                    DefineContentSubSubSubSubSection(document, item.Name);
                    break;
                case 5:
                    DefineContentSubSubSubSubSubSection(document, item.Name);
                    break;
                // Depths above 5 reuse the deepest heading, so they are numbered as siblings at
                // that level rather than nested further.
                default:
                    // Put more levels if necessary
                    DefineContentSubSubSubSubSubSection(document, item.Name);
                    break;
            }

            // Add register details
            if (item.IsRegister == true)
            {
                string strDescr = string.Format("Type: {0}", item.Type);
                document.LastSection.AddParagraph(strDescr);

                if (item.Location == CyERegLocation.Ram)
                {
                    strDescr = string.Format("Host access: {0}", item.Access);
                    document.LastSection.AddParagraph(strDescr);

                    strDescr = string.Format("Re-init required: {0}", item.ReInitRequired ? "Yes" : "No");
                    document.LastSection.AddParagraph(strDescr);
                }

                GenerateExtraSpace(document.LastSection);

                // Table header.
                List<CyRegPdfColumnHeaderData> columnsData = new List<CyRegPdfColumnHeaderData>(3);
                columnsData.Add(new CyRegPdfColumnHeaderData(" ", 60));
                columnsData.Add(new CyRegPdfColumnHeaderData("Macro", 200));
                columnsData.Add(new CyRegPdfColumnHeaderData("Value", 200));

                string instName = m_map.InstanceName;
                // Table data.
                List<string> tableData = new List<string>();
                tableData.Add("Value");
                tableData.Add(string.Format("{0}_{1}_VALUE", instName, item.Name));
                tableData.Add(item.ApiAddress);
                tableData.Add("Offset");
                tableData.Add(string.Format("{0}_{1}_OFFSET", instName, item.Name));
                tableData.Add(item.Address.ToString());
                tableData.Add("Param ID");
                tableData.Add(string.Format("{0}_{1}_PARAM_ID", instName, item.Name));
                // X8 always pads to eight hex digits, e.g. 0x0000001A.
                tableData.Add(string.Format("0x{0:X8}", item.ParamId));

                Table table = CyRegPdfTableGen.GenerateTable(document, columnsData, tableData);
                document.LastSection.Add(table);
            }

            // Add register description.
            if (string.IsNullOrEmpty(item.Description) == false)
            {
                GenerateExtraSpace(document.LastSection);
                document.LastSection.AddParagraph(item.Description);
                GenerateExtraSpace(document.LastSection);
            }

            // Add bit fields
            if (item.BitFieldList != null && item.BitFieldList.Count > 0)
            {
                // Table header.
                List<CyRegPdfColumnHeaderData> columnsData = new List<CyRegPdfColumnHeaderData>(3);
                columnsData.Add(new CyRegPdfColumnHeaderData("Bit field name", 200));
                columnsData.Add(new CyRegPdfColumnHeaderData("Bits", 70));
                columnsData.Add(new CyRegPdfColumnHeaderData("Description", 100));

                // Table data.
                List<string> tableData = new List<string>();
                foreach (CyRegPdfBitField bitField in item.BitFieldList)
                {
                    tableData.Add(bitField.Name);
                    tableData.Add(bitField.Bits);
                    tableData.Add(bitField.Description);
                }

                //Generate a table.
                Table table = CyRegPdfTableGen.GenerateTable(document, columnsData, tableData);
                document.LastSection.Add(table);
                GenerateExtraSpace(document.LastSection);
            }

            // Add sub-items
            if (item.SubItems.Count > 0)
            {
                // Table header.
                List<CyRegPdfColumnHeaderData> columnsData = new List<CyRegPdfColumnHeaderData>(4);
                columnsData.Add(new CyRegPdfColumnHeaderData("Register/struct name", 180));
                columnsData.Add(new CyRegPdfColumnHeaderData("Type", 180));
                columnsData.Add(new CyRegPdfColumnHeaderData("Offset", 50));
                columnsData.Add(new CyRegPdfColumnHeaderData("Size", 50));

                // Table data.
                List<string> tableData = new List<string>();
                foreach (CyRegPdfItem subItem in item.SubItems)
                {
                    tableData.Add(string.Format("{0}|{1}", subItem.Name, subItem.Name));
                    tableData.Add(subItem.Type);
                    tableData.Add(subItem.Address.ToString());
                    tableData.Add(subItem.Size.ToString());
                }

                // Make a table.
                Table table = CyRegPdfTableGen.GenerateTable(document, columnsData, tableData);

                document.LastSection.Add(table);
                GenerateExtraSpace(document.LastSection);
                GenerateExtraSpace(document.LastSection);
            }

            // Recursive generation for sub-items.
            {
                // The depth goes up around the children and comes back down afterwards, so
                // siblings of this item keep its heading level; for a leaf the loop does nothing.
                m_dsDepth++;
                foreach (CyRegPdfItem subItem in item.SubItems)
                {
                    GenerateRegisterMap(subItem, document);
                }
                m_dsDepth--;
            }
        }

        /// <summary>
        /// Adds a left-aligned caption such as "Table 3. Title".
        /// </summary>
        private static Paragraph GenerateTableTitle(Section section, int number, string title)
        {
            Paragraph par = section.AddParagraph("Table " + number + ". " + title);
            par.Format.Alignment = ParagraphAlignment.Left;
            par.Format.SpaceBefore = "0.5cm";
            par.Format.SpaceAfter = 2;
            return par;
        }

        /// <summary>
        /// Adds a centred caption such as "Figure 2. Title", with 0.5 cm of space above and below.
        /// </summary>
        private Paragraph GenerateFigureTitle(Section section, int number, string title)
        {
            Paragraph par = section.AddParagraph("Figure " + number + ". " + title);
            par.Format.Alignment = ParagraphAlignment.Center;
            par.Format.SpaceBefore = "0.5cm";
            par.Format.SpaceAfter = "0.5cm";
            return par;
        }
        #endregion

        #region Low-level document generation utilities ...
        /// <summary>
        /// Ignores a null path and deletes the file only if it exists; any other I/O error passes
        /// to the caller.
        /// </summary>
        private void SafeDelete(string filePath)
        {
            if (filePath != null)
            {
                lock (filePath)
                {
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                }
            }
        }
        #endregion

        #region Disposable interface ...
        /// <summary>
        /// Errors from either delete are swallowed so Dispose never throws; if the logo delete
        /// throws, the DDL file is not attempted.
        /// </summary>
        public void Dispose()
        {
            try
            {
                SafeDelete(m_cyLogoPath);
                SafeDelete(m_mdddlPath);
            }
            catch { }
        }
        #endregion
    }
}
