using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.IO;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;

namespace CapSense.RegisterMap
{
    public class CyRegPdfGen : IDisposable
    {
        /// <summary>
        /// Source of every instance name, configuration ID and item tree written into the document.
        /// </summary>
        private readonly CyRegPdfMap m_map;
        private readonly DateTime m_genTime;
        /// <summary>
        /// Only the path is computed here; GetTempFileName created a different ".tmp" file, and
        /// this ".mdddl" name comes into being when GenerateDocument writes to it.
        /// </summary>
        private readonly string m_mdddlPath;
        /// <summary>
        /// Temporary file that holds the logo bytes; it is null when creating or writing the file
        /// failed.
        /// </summary>
        private readonly string m_cyLogoPath;

        /// <summary>
        /// Set by GenerateTableOfContents and used as the target of every AddTOCEntry call, so it
        /// is null until that method has run.
        /// </summary>
        private Section m_tocSection;
        /// <summary>
        /// Nesting level that DefineContentSection passes to AddTOCEntry; GenerateSection raises it
        /// before visiting children and lowers it afterwards, so each call leaves it at its
        /// starting value.
        /// </summary>
        private int m_dsDepth;

        public CyRegPdfGen(CyRegPdfMap map)
        {
            m_map = map;
            m_genTime = DateTime.Now;
            // ImageSourceImpl is static and shared by every instance, so an implementation that is
            // already installed is kept and only a missing one is supplied.
            if (ImageSource.ImageSourceImpl == null)
                ImageSource.ImageSourceImpl = new ImageSharpImageSource<Rgba32>();
            m_mdddlPath = Path.ChangeExtension(Path.GetTempFileName(), "mdddl");

            // Try creating a temporary image file:
            try
            {
                // The logo is written to disk because the headers and the title page load it
                // through ImageSource.FromFile by path.
                m_cyLogoPath = Path.GetTempFileName();
                File.WriteAllBytes(m_cyLogoPath, Images.GaldeniaLogo);
            }
            catch (Exception)
            {
                // With a null path, SafeDelete in Dispose skips this file.
                m_cyLogoPath = null;
            }
        }

        private static string GetUserName()
        {
            return WindowsIdentity.GetCurrent().Name;
        }

        private string GetCreatorSection()
        {
            return string.Format("PSoC® Creator™ {0} Component",
                m_map.ComponentDisplayName);
        }

        private string GetDocumentTitle()
        {
            return string.Format("{0} Register Map", m_map.InstanceName);
        }

        private string GetDocumentSubject()
        {
            // The component part comes from CyParameters and the instance part from the map.
            return string.Format("{0} Register Map generated for {1} instance", CyParameters.GetComponentName(),
                m_map.InstanceName);
        }

        private void GeneratePageBreak(Section sect)
        {
            sect.AddPageBreak();
        }

        private void GenerateExtraSpace(Section sect)
        {
            GenerateExtraSpace(sect, 1);
        }

        /// <summary>
        /// Adds one newline paragraph per count, so a zero or negative count adds nothing; the
        /// title page uses 23 of them to push its title block down the page.
        /// </summary>
        private void GenerateExtraSpace(Section sect, int count)
        {
            for (; count > 0; count--)
            {
                sect.AddParagraph(Environment.NewLine);
            }
        }

        /// <summary>
        /// Touches only the first-page header and footer of the most recently added section.
        /// </summary>
        private void DefineEmptyHeaderFooter(Document document)
        {
            var sect = document.LastSection;
            sect.Headers.FirstPage.AddParagraph("");
            sect.Footers.FirstPage.AddParagraph("");
        }

        /// <summary>
        /// Works on document.LastSection, so callers invoke it right after AddSection. The layout
        /// is mirrored: odd pages show the title on the left and the logo on the right, and even
        /// pages show the logo on the left and the title on the right.
        /// </summary>
        private void DefineHeaderFooter(Document document, string sectionTitle, bool includePageNumber)
        {
            var sect = document.LastSection;
            // Without this flag the EvenPage header and footer filled below would not be used.
            sect.PageSetup.OddAndEvenPagesHeaderFooter = true;

            sect.Headers.Primary.AddParagraph(sectionTitle).Format.Alignment = ParagraphAlignment.Left;

            var img = sect.Headers.Primary.AddImage(ImageSource.FromFile(m_cyLogoPath));
            img.Height = "1.0cm";
            img.LockAspectRatio = true;
            img.RelativeVertical = RelativeVertical.Line;
            img.RelativeHorizontal = RelativeHorizontal.Margin;
            img.Top = ShapePosition.Top;
            img.Left = ShapePosition.Right;
            img.WrapFormat.Style = WrapStyle.Through;

            var hfEven = sect.Headers.EvenPage;
            img = hfEven.AddImage(ImageSource.FromFile(m_cyLogoPath));
            img.Height = "1.0cm";
            img.LockAspectRatio = true;
            img.RelativeVertical = RelativeVertical.Line;
            img.RelativeHorizontal = RelativeHorizontal.Margin;
            img.Top = ShapePosition.Top;
            img.Left = ShapePosition.Left;
            img.WrapFormat.Style = WrapStyle.Through;

            hfEven.AddParagraph(sectionTitle).Format.Alignment = ParagraphAlignment.Right;

            // Same text as GetDocumentTitle, placed on the left of both footers.
            var documentTitle = string.Format("{0} Register Map", m_map.InstanceName);
            sect.Footers.Primary.AddParagraph(documentTitle).Format.Alignment = ParagraphAlignment.Left;
            sect.Footers.EvenPage.AddParagraph(documentTitle).Format.Alignment = ParagraphAlignment.Left;

            if (includePageNumber)
            {
                // A tab followed by the page field, right-aligned, so the number sits to the right
                // of the footer title.
                var paraNumber = new Paragraph();
                paraNumber.AddTab();
                paraNumber.AddPageField();
                paraNumber.Format.Alignment = ParagraphAlignment.Right;
                sect.Footers.Primary.Add(paraNumber);
                // A clone is added so that the even-page footer owns a separate paragraph instead
                // of the one already placed in the primary footer.
                sect.Footers.EvenPage.Add(paraNumber.Clone());
            }
        }

        /// <summary>
        /// Starts a new section, and Heading1 also forces a page break. The title serves as the
        /// section comment and tag, the header text, the heading text and the bookmark name.
        /// Headers here always include page numbers.
        /// </summary>
        private void DefineContentChapter(Document document, string sectionTitle, bool numberPages, bool addTocEntry)
        {
            var sect = document.AddSection();
            sect.Comment = sectionTitle;
            var tag = sectionTitle;
            sect.Tag = tag;
            DefineHeaderFooter(document, tag, true);
            if (numberPages)
            {
                // The RAM chapter passes true and restarts numbering at 1; the FLASH chapter
                // passes false, so its pages continue from the RAM count.
                sect.PageSetup.StartingNumber = 1;
            }
            var itemTitle = document.LastSection.AddParagraph(tag, "Heading1");
            itemTitle.AddBookmark(sectionTitle);
            itemTitle.Format.SpaceBefore = "0.5cm";
            itemTitle.Format.SpaceAfter = "0.5cm";

            if (addTocEntry)
            {
                // Chapter entries are always added at level 0, whatever m_dsDepth holds.
                CyRegPdfUtils.AddTOCEntry(m_tocSection, sectionTitle, 0);
            }
        }

        /// <summary>
        /// Adds a Heading2 paragraph to the current last section without starting a new one, and
        /// headings of every depth use Heading2. The bookmark name equals the title, which for
        /// items is item.Name.
        /// </summary>
        private void DefineContentSection(Document document, string sectionTitle, bool addTocEntry)
        {
            var tag = sectionTitle;
            var itemTitle = document.LastSection.AddParagraph(tag, "Heading2");
            itemTitle.Tag = tag;
            itemTitle.Format.SpaceBefore = "0.5cm";
            itemTitle.Format.SpaceAfter = "0.5cm";
            itemTitle.AddBookmark(sectionTitle);

            if (addTocEntry)
            {
                // Level comes from m_dsDepth. For example, the register-list heading and the root
                // item are at 0, the root's children at 1 and their children at 2.
                CyRegPdfUtils.AddTOCEntry(m_tocSection, sectionTitle, m_dsDepth);
            }
        }


        /// <summary>
        /// Public and needed before any generation step, because later steps refer to these style
        /// names and add further styles based on "Normal".
        /// </summary>
        public void DefineStyles(Document document)
        {
            // An integer Unit here means 100 points.
            document.DefaultPageSetup.TopMargin = 100;

            Style style = document.Styles["Normal"];
            style.Font.Name = "Arial";
            style.Font.Size = 10;
            // Hands the 10-point body size to the table generator so that table text matches
            // normal text.
            CyRegPdfTableGen.SetDefaultFontSize(style.Font.Size.Point);
            
            style = document.Styles["Heading1"];
            style.Font.Name = "Arial";
            style.Font.Size = 14;
            style.Font.Bold = true;
            // Every chapter heading starts on a new page.
            style.ParagraphFormat.PageBreakBefore = true;
            style.ParagraphFormat.SpaceAfter = 6;

            style = document.Styles["Heading2"];
            style.Font.Name = "Arial";
            style.Font.Size = 12;
            style.Font.Bold = true;
            style.ParagraphFormat.PageBreakBefore = false;
            style.ParagraphFormat.SpaceBefore = 6;
            style.ParagraphFormat.SpaceAfter = 6;

            style = document.Styles["Heading3"];
            style.Font.Name = "Arial";
            style.Font.Size = 10;
            style.Font.Bold = true;
            style.Font.Italic = true;
            style.ParagraphFormat.SpaceBefore = 6;
            style.ParagraphFormat.SpaceAfter = 3;

            // A right tab at 16 cm in headers, and below a centered tab at 8 cm in footers.
            document.Styles["Header"].ParagraphFormat.AddTabStop("16.0cm", TabAlignment.Right);

            document.Styles["Footer"].ParagraphFormat.AddTabStop("8.0cm", TabAlignment.Center);

            // TOC style definition
            style = document.Styles.AddStyle("TOC", "Normal");
            // The four TOC styles share a dotted right tab at 16 cm and blue text; the indent
            // variants only add a left stop at 0.4, 0.8 or 1.2 cm.
            style.ParagraphFormat.AddTabStop("16.0cm", TabAlignment.Right, TabLeader.Dots);
            style.ParagraphFormat.Font.Color = Colors.Blue;

            // TOC indent1 (for non-first level)
            style = document.Styles.AddStyle("TOCIndent1", "Normal");
            style.ParagraphFormat.AddTabStop("0.4cm", TabAlignment.Left);
            style.ParagraphFormat.AddTabStop("16.0cm", TabAlignment.Right, TabLeader.Dots);
            style.ParagraphFormat.Font.Color = Colors.Blue;

            // TOC indent 2 (for hierarchy)
            style = document.Styles.AddStyle("TOCIndent2", "Normal");
            style.ParagraphFormat.AddTabStop("0.8cm", TabAlignment.Left);
            style.ParagraphFormat.AddTabStop("16.0cm", TabAlignment.Right, TabLeader.Dots);
            style.ParagraphFormat.Font.Color = Colors.Blue;

            // TOC indent 3 (for hierarchy)
            style = document.Styles.AddStyle("TOCIndent3", "Normal");
            style.ParagraphFormat.AddTabStop("1.2cm", TabAlignment.Left);
            style.ParagraphFormat.AddTabStop("16.0cm", TabAlignment.Right, TabLeader.Dots);
            style.ParagraphFormat.Font.Color = Colors.Blue;

        }

        /// <summary>
        /// Builds the first section. The two styles it creates are used only on this page.
        /// </summary>
        private void GenerateTitlePage(Document document)
        {
            var titleSection = document.AddSection();
            DefineEmptyHeaderFooter(document);
            GenerateExtraSpace(document.LastSection);

            // The large logo goes into the primary header of the title section at 3 cm high,
            // aligned to the right margin.
            var imgCyLogo = titleSection.Headers.Primary.AddImage(ImageSource.FromFile(m_cyLogoPath));
            imgCyLogo.Height = "3.0cm";
            imgCyLogo.LockAspectRatio = true;
            imgCyLogo.RelativeHorizontal = RelativeHorizontal.Margin;
            imgCyLogo.Left = ShapePosition.Right;
            imgCyLogo.WrapFormat.Style = WrapStyle.Through;

            // Twenty-three blank paragraphs place the title block low on the page.
            GenerateExtraSpace(document.LastSection, 23);
            var styleTitle = document.Styles.AddStyle("ArialBigBold", "Normal");
            styleTitle.Font.Name = "ArialBold";
            styleTitle.Font.Size = 20;
            styleTitle.Font.Bold = true;

            var styleSmall = document.Styles.AddStyle("ArialSmall", "Normal");
            styleSmall.Font.Name = "Arial";
            styleSmall.Font.Size = 10;
            styleSmall.Font.Bold = false;

            // Direct paragraph formatting replaces the style's "ArialBold" font name with Arial,
            // while size 20 and bold match the style.
            var mainTitle1 = titleSection.AddParagraph(GetCreatorSection());
            mainTitle1.Format.Alignment = ParagraphAlignment.Right;
            mainTitle1.Style = styleTitle.Name;
            mainTitle1.Format.Font.Name = "Arial";
            mainTitle1.Format.Font.Size = 20;
            mainTitle1.Format.Font.Bold = true;
            mainTitle1.Format.SpaceAfter = 3;
            mainTitle1.Format.SpaceBefore = 3;

            var mainTitle2 = titleSection.AddParagraph(GetDocumentTitle());
            mainTitle2.Format.Alignment = ParagraphAlignment.Right;
            mainTitle2.Style = styleTitle.Name;
            mainTitle2.Format.Font.Name = "Arial";
            mainTitle2.Format.Font.Size = 20;
            mainTitle2.Format.Font.Bold = true;
            mainTitle2.Format.SpaceAfter = 3;
            mainTitle2.Format.SpaceBefore = 3;

            GenerateExtraSpace(titleSection);
            // The generation time is turned into text by string concatenation, so its format
            // follows the current culture.
            AddTitlePageDocInfoLine(titleSection, "Creation Time: " + m_genTime, styleSmall.Name);
            AddTitlePageDocInfoLine(titleSection, "User: " + GetUserName(), styleSmall.Name);
            AddTitlePageDocInfoLine(titleSection, "Component version: " + CyParameters.GetComponentVersion(), styleSmall.Name);
            AddTitlePageDocInfoLine(titleSection, "Configuration ID: " + m_map.ConfigID, styleSmall.Name);

            // Five blank paragraphs separate the info lines from the six fixed right-aligned lines
            // below.
            GenerateExtraSpace(document.LastSection, 5);
            AddTitlePageAddressLine(titleSection, "Sample Devices Inc.");
            AddTitlePageAddressLine(titleSection, "100 Example Street");
            AddTitlePageAddressLine(titleSection, "Springfield, ST 00000");
            AddTitlePageAddressLine(titleSection, "Phone (USA): 555.010.0100");
            AddTitlePageAddressLine(titleSection, "Phone (Intl): 555.010.0101");
            AddTitlePageAddressLine(titleSection, "http://www.vendor.example");
        }

        /// <summary>
        /// The direct format overrides the ArialSmall style's 10-point non-bold font with 12-point
        /// bold.
        /// </summary>
        private static void AddTitlePageDocInfoLine(Section sect, string line, string styleName)
        {
            var p = sect.AddParagraph(line);
            p.Style = styleName;
            p.Format.Alignment = ParagraphAlignment.Right;
            p.Format.Font.Name = "Arial";
            p.Format.Font.Size = 12;
            p.Format.Font.Bold = true;
            p.Format.SpaceAfter = 3;
            p.Format.SpaceBefore = 3;
        }

        /// <summary>
        /// Same layout as an info line but 11-point, not bold and with no style set.
        /// </summary>
        private static void AddTitlePageAddressLine(Section sect, string line)
        {
            var p = sect.AddParagraph(line);
            p.Format.Alignment = ParagraphAlignment.Right;
            p.Format.Font.Name = "Arial";
            p.Format.Font.Size = 11;
            p.Format.Font.Bold = false;
            p.Format.SpaceBefore = 2;
            p.Format.SpaceAfter = 2;
        }

        /// <summary>
        /// Makes its own section with three bold 9-point headings, each followed by a 9-point
        /// resource paragraph. The header and footer omit page numbers.
        /// </summary>
        private void GenerateCopyrightPage(Document document)
        {
            // Copyright section
            var sect = document.AddSection();
            sect.Comment = Resources.PdfCopyrightPageCopyrightSectionTitle;
            // Header and footer
            DefineHeaderFooter(document, Resources.PdfHeaderCopyrightsTitle, false);
            var h1 = document.LastSection.AddParagraph(Resources.PdfCopyrightPageCopyrightSectionTitle);
            h1.Format.Font.Bold = true;
            h1.Format.Font.Size = 9;
            // PdfCopyrightPagePara1 is a format string, and the generation year fills its first
            // placeholder.
            var copyText = string.Format(Resources.PdfCopyrightPagePara1, m_genTime.Year.ToString());
            var paragraph = document.LastSection.AddParagraph(copyText);
            paragraph.Format.SpaceBefore = 5;
            paragraph.Format.SpaceAfter = 5;
            paragraph.Format.Font.Size = 9;

            GenerateExtraSpace(document.LastSection);
            var h2 = document.LastSection.AddParagraph(Resources.PdfCopyrightPageTrademarkSectionTitle);
            h2.Format.Font.Bold = true;
            h2.Format.Font.Size = 9;
            paragraph = document.LastSection.AddParagraph(Resources.PdfCopyrightPagePara2);
            paragraph.Format.SpaceBefore = 5;
            paragraph.Format.SpaceAfter = 5;
            paragraph.Format.Font.Size = 9;

            GenerateExtraSpace(document.LastSection);
            var h3 = document.LastSection.AddParagraph(Resources.PdfCopyrightPageDisclaimerSectionTitle);
            h3.Format.Font.Bold = true;
            h3.Format.Font.Size = 9;
            paragraph = document.LastSection.AddParagraph(Resources.PdfCopyrightPageDisclaimerPara);
            paragraph.Format.SpaceBefore = 5;
            paragraph.Format.SpaceAfter = 5;
            paragraph.Format.Font.Size = 9;
        }

        /// <summary>
        /// Only the heading is written here. Entries are appended to this section later as the
        /// chapters are generated, so they appear in generation order.
        /// </summary>
        private void GenerateTableOfContents(Document document)
        {
            var sect = document.AddSection();
            // Must be assigned before DefineContentChapter or DefineContentSection request a TOC
            // entry.
            m_tocSection = sect;
            sect.Comment = "Table of Contents";
            // Header and footer
            DefineHeaderFooter(document, "Contents", false);
            var paragraph = sect.AddParagraph("Table of Contents");
            paragraph.Format.Font.Size = 14;
            paragraph.Format.Font.Bold = true;
            paragraph.Format.SpaceAfter = 24;
            // The outline level is set directly because this heading uses Normal with overrides
            // rather than a Heading style.
            paragraph.Format.OutlineLevel = OutlineLevel.Level1;
        }

        /// <summary>
        /// RAM chapter: page numbering restarts at 1, then come a list heading, the flat table of
        /// leaf registers and the detail sections for the whole RAM tree.
        /// </summary>
        private void GenerateRamRegisterMap(Document document)
        {
            DefineContentChapter(document, $"{m_map.InstanceName} RAM register map", true, true);
            DefineContentSection(document, "RAM register list", true);
            var table = GenerateFlatTable(document, m_map.Ram);
            document.LastSection.Add(table);
            GenerateExtraSpace(document.LastSection);
            // The depth is reset so that the root's section is entered at level 0.
            m_dsDepth = 0;
            GenerateSection(m_map.Ram, document);
        }

        private void GenerateFlashRegisterMap(Document document)
        {
            // Page numbering is not restarted here, so FLASH pages continue after the RAM pages.
            DefineContentChapter(document, $"{m_map.InstanceName} FLASH register map", false, true);
            DefineContentSection(document, "FLASH register list", true);
            var table = GenerateFlatTable(document, m_map.Flash);
            document.LastSection.Add(table);
            GenerateExtraSpace(document.LastSection);
            m_dsDepth = 0;
            GenerateSection(m_map.Flash, document);
        }

        /// <summary>
        /// Builds the columns for name, hex address, decimal address and size, plus host access and
        /// re-init when the root is in RAM, and fills them with the leaf rows.
        /// </summary>
        private Table GenerateFlatTable(Document document, CyRegPdfItem root)
        {
            bool wide = root.Location == CyERegLocation.Ram;
            // The RAM register table has two extra columns, so the register name
            // column gets less of the page width there.
            int regNameWidth = (int) CyRegPdfTableGen.GetPagePointWidth(document);
            // The subtractions reserve exactly the fixed 50-point columns: three columns for 150,
            // two more for 100. For example, a 450-point page gives a name column of 300 points,
            // or 200 points for RAM.
            regNameWidth -= 2 * 75;
            if (wide) regNameWidth -= 2 * 50;

            // Column definitions
            var columnDefinitions = new List<CyRegPdfColumnHeaderData>(6);
            columnDefinitions.Add(new CyRegPdfColumnHeaderData("Register Name", regNameWidth));
            columnDefinitions.Add(new CyRegPdfColumnHeaderData("Address (Hex.)", 50));
            columnDefinitions.Add(new CyRegPdfColumnHeaderData("Address (Dec.)", 50));
            columnDefinitions.Add(new CyRegPdfColumnHeaderData("Size", 50));
            if (wide)
            {
                columnDefinitions.Add(new CyRegPdfColumnHeaderData("Host Access", 50));
                columnDefinitions.Add(new CyRegPdfColumnHeaderData("Re-init required?", 50));
            }

            // Table content definitions
            var tableData = new List<string>();
            // Cells are collected row by row in one flat list, so each row must add exactly as
            // many strings as there are columns.
            GenerateFlatTableRowRecursive(root, tableData);

            return CyRegPdfTableGen.GenerateTable(document, columnDefinitions, tableData);
        }

        /// <summary>
        /// Adds four cells, or six for RAM items, which matches the column set GenerateFlatTable
        /// builds for a RAM root.
        /// </summary>
        private void GenerateFlatTableRow(CyRegPdfItem item, List<string> tableData)
        {
            bool ram = item.Location == CyERegLocation.Ram;
            // The name is passed twice joined by "|", for CyRegPdfTableGen to interpret; the same
            // name is the bookmark that DefineContentSection adds.
            tableData.Add($"{item.Name}|{item.Name}");
            // X2 sets only a minimum width, so 5 becomes "0x05" and 300 becomes "0x12C".
            tableData.Add($"0x{item.Address:X2}");
            tableData.Add($"{item.Address}");
            tableData.Add($"{item.Size}");
            if (ram)
            {
                tableData.Add(CyRegUtils.GetHostAccessString(item.Access));
                tableData.Add(item.ReInitRequired ? "Y" : "N");
            }
        }

        /// <summary>
        /// Walks the tree depth-first and adds rows only for leaves. An item with children adds no
        /// row of its own, and a root with no children adds one row for itself.
        /// </summary>
        private void GenerateFlatTableRowRecursive(CyRegPdfItem item, List<string> tableData)
        {
            if (item.SubItems.Count == 0)
            {
                GenerateFlatTableRow(item, tableData);
            }
            foreach (var subItem in item.SubItems)
            {
                GenerateFlatTableRowRecursive(subItem, tableData);
            }
        }

        /// <summary>
        /// Writes a heading and details for one item, then recurses, so every node in the tree gets
        /// its own section in depth-first order.
        /// </summary>
        private void GenerateSection(CyRegPdfItem item, Document document)
        {
            DefineContentSection(document, item.Name, item.AddToToc);
            if (item.IsRegister)
            {
                var strKind = $"Type: {item.Type}";
                document.LastSection.AddParagraph(strKind);

                if (item.Location == CyERegLocation.Ram)
                {
                    // CyEAccess.RW prints "R/W", and any other access value prints "R".
                    var strAccess = $"Host access: {(item.Access == CyEAccess.RW ? "R/W" : "R")}";
                    document.LastSection.AddParagraph(strAccess);

                    var strReInit = $"Re-init required: {(item.ReInitRequired ? "Yes" : "No")}";
                    document.LastSection.AddParagraph(strReInit);
                }

                GenerateExtraSpace(document.LastSection);
                // Table with register access information
                var regAccColumns = new List<CyRegPdfColumnHeaderData>(3);
                regAccColumns.Add(new CyRegPdfColumnHeaderData(" ", 60));
                regAccColumns.Add(new CyRegPdfColumnHeaderData("Macro", 200));
                regAccColumns.Add(new CyRegPdfColumnHeaderData("Value", 200));

                // Three rows of three cells: a label, the macro name built from instance and item
                // names, and its value.
                var regAccInfo = new List<string>();
                regAccInfo.Add("Value");
                regAccInfo.Add($"{m_map.InstanceName}_{item.Name}_VALUE");
                regAccInfo.Add(item.ApiAddress);
                regAccInfo.Add("Offset");
                regAccInfo.Add($"{m_map.InstanceName}_{item.Name}_OFFSET");
                regAccInfo.Add(item.Address.ToString());
                regAccInfo.Add("Param ID");
                regAccInfo.Add($"{m_map.InstanceName}_{item.Name}_PARAM_ID");
                // X8 pads to eight hex digits, so a ParamId of 26 prints as "0x0000001A".
                regAccInfo.Add($"0x{item.ParamId:X8}");
                var regAccTable = CyRegPdfTableGen.GenerateTable(document, regAccColumns, regAccInfo);
                document.LastSection.Add(regAccTable);
            }

            if (!string.IsNullOrEmpty(item.Description))
            {
                GenerateExtraSpace(document.LastSection);
                document.LastSection.AddParagraph(item.Description);
                GenerateExtraSpace(document.LastSection);
            }

            // Bit field descriptions
            if (item.BitFieldList != null && item.BitFieldList.Count > 0)
            {
                // Reached only for a non-null, non-empty list, and each bit field adds exactly
                // three cells.
                var bitColumnDefinitions = new List<CyRegPdfColumnHeaderData>(3);
                bitColumnDefinitions.Add(new CyRegPdfColumnHeaderData("Bit field name", 200));
                bitColumnDefinitions.Add(new CyRegPdfColumnHeaderData("Bits", 70));
                bitColumnDefinitions.Add(new CyRegPdfColumnHeaderData("Description", 100));

                var bitsTableData = new List<string>();
                foreach (var bit in item.BitFieldList)
                {
                    bitsTableData.Add(bit.Name);
                    bitsTableData.Add(bit.Bits);
                    bitsTableData.Add(bit.Description);
                }
                var bitsTable = CyRegPdfTableGen.GenerateTable(document, bitColumnDefinitions, bitsTableData);
                document.LastSection.Add(bitsTable);
                GenerateExtraSpace(document.LastSection);
            }

            // Table with structure fields
            if (item.SubItems.Count > 0)
            {
                // Lists only direct children, using each child's Address as its offset; deeper
                // descendants appear in their own sections.
                var fieldColumnDefinitions = new List<CyRegPdfColumnHeaderData>(4);
                fieldColumnDefinitions.Add(new CyRegPdfColumnHeaderData("Register/struct name", 180));
                fieldColumnDefinitions.Add(new CyRegPdfColumnHeaderData("Type", 180));
                fieldColumnDefinitions.Add(new CyRegPdfColumnHeaderData("Offset", 50));
                fieldColumnDefinitions.Add(new CyRegPdfColumnHeaderData("Size", 50));

                var fieldsTableData = new List<string>();
                foreach (var field in item.SubItems)
                {
                    fieldsTableData.Add($"{field.Name}|{field.Name}");
                    fieldsTableData.Add(field.Type);
                    fieldsTableData.Add($"{field.Address}");
                    fieldsTableData.Add($"{field.Size}");
                }

                var fieldsTable = CyRegPdfTableGen.GenerateTable(document, fieldColumnDefinitions, fieldsTableData);
                document.LastSection.Add(fieldsTable);
                GenerateExtraSpace(document.LastSection);
                GenerateExtraSpace(document.LastSection);
            }

            // Children are one TOC level deeper than this item, and the decrement after the loop
            // restores the caller's depth.
            m_dsDepth++;
            foreach (var subItem in item.SubItems)
            {
                GenerateSection(subItem, document);
            }
            m_dsDepth--;
        }

        /// <summary>
        /// A null path is skipped, and the existence check keeps a repeated Dispose from failing on
        /// a missing file.
        /// </summary>
        private void SafeDelete(string filePath)
        {
            if (filePath == null) return;
            lock (filePath)
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
        }

        /// <summary>
        /// Exceptions are swallowed. Both deletes share one try block, so a failure deleting the
        /// logo file skips deleting the DDL file.
        /// </summary>
        public void Dispose()
        {
            try
            {
                SafeDelete(m_cyLogoPath);
                SafeDelete(m_mdddlPath);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Every shown path returns OK, and doc is assigned only after all steps finish; an
        /// exception from any step propagates with doc still null.
        /// </summary>
        public NorleNo.Extensions.Common.CyCustErr GenerateDocument(out Document doc)
        {
            var result = NorleNo.Extensions.Common.CyCustErr.OK;

            doc = null;
            var document = new Document();

            document.Info.Title = GetDocumentTitle();
            document.Info.Subject = GetDocumentSubject();
            document.Info.Author = GetUserName();

            // Written before styles and content are added, so the file captures the document with
            // only its Info fields set.
            DdlWriter.WriteToFile(document, m_mdddlPath);

            DefineStyles(document);

            // Page order follows the call order, since each step adds sections at the end of the
            // document.
            GenerateTitlePage(document);

            GenerateCopyrightPage(document);

            // Must precede both chapters, because they add entries to the section created here.
            GenerateTableOfContents(document);

            GenerateRamRegisterMap(document);

            GenerateFlashRegisterMap(document);

            doc = document;

            return result;
        }
    }
}
