/*
 * Builds MigraDoc paragraph content for the register map PDF: padded, underlined
 * "Hyperlink"-styled text for web links and in-document bookmarks, and table-of-contents entries.
 * Each helper appends to a paragraph or section the caller supplies. Bookmark links and page
 * references are matched by name, so the link or title strings must name bookmarks defined in the
 * document.
 */
using MigraDoc.DocumentObjectModel;
using System;

namespace CapSense.RegisterMap
{
    public static class CyRegPdfUtils
    {
        private const string HYPERLINK_PAD = " ";
        public static Hyperlink GenerateHyperlink(Paragraph p, string link, string linkText)
        {
            Hyperlink result = null;

            // With no link, the text is still styled and underlined but is not clickable or blue,
            // and null is returned, so callers must check the result.
            if (!String.IsNullOrEmpty(link))
            {
                result = p.AddHyperlink(link, HyperlinkType.Web);
                FormattedText text = result.AddFormattedText(HYPERLINK_PAD + linkText + HYPERLINK_PAD);
                text.Style = "Hyperlink";
                text.Color = Colors.Blue;
                text.Underline = Underline.Single;
            }
            else
            {
                FormattedText text = p.AddFormattedText(HYPERLINK_PAD + linkText + HYPERLINK_PAD);
                text.Style = "Hyperlink";
                text.Underline = Underline.Single;
            }

            return result;
        }

        /// <summary>
        /// Always makes a Bookmark link. GenerateTableRow uses it for cells whose text carries a
        /// '|'-separated link target.
        /// </summary>
        public static Hyperlink GenerateBookmark(Paragraph p, string link, string linkText)
        {
            Hyperlink result = p.AddHyperlink(link, HyperlinkType.Bookmark);
            FormattedText text = result.AddFormattedText(HYPERLINK_PAD + linkText + HYPERLINK_PAD);
            text.Style = "Hyperlink";
            text.Color = Colors.Blue;
            text.Underline = Underline.Single;

            return result;
        }
        
        public static void AddTOCEntry(Section tocSection, string title, int depth)
        {
            Paragraph tocEntry = tocSection.AddParagraph();
            string tocStyle;
            // The trailing tab separates the title from the page number added below.
            string paraText = title + "\t";

            // Any depth above 2, and any negative depth, gets TOCIndent3.
            switch (depth)
            {
                case 0:
                    tocStyle = "TOC";
                    break;
                case 1:
                    tocStyle = "TOCIndent1";
                    break;
                case 2:  
                    tocStyle = "TOCIndent2";
                    break;
                default:
                    tocStyle = "TOCIndent3";
                    break;
            }

            tocEntry.Style = tocStyle;
            tocEntry.Format.SpaceBefore = "0.5cm";
            tocEntry.Format.SpaceAfter = "0.5cm";

            Hyperlink h = tocEntry.AddHyperlink(title, HyperlinkType.Bookmark);
            h.AddText(HYPERLINK_PAD + paraText);

            // Shows the page number of the bookmark named by title.
            h.AddPageRefField(title);
            h.AddText(HYPERLINK_PAD);
        }
    }
}
