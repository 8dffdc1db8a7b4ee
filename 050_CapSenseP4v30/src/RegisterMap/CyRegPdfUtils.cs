/*
 * Adds link-styled text and table-of-contents lines to MigraDoc paragraphs for the PDF register
 * map. Link text is padded with HYPERLINK_PAD on both sides, styled "Hyperlink", and underlined.
 * Table-of-contents entries link to a bookmark named after the title and show its page number
 * through a page-reference field.
 */
using System;
using MigraDocCore.DocumentObjectModel;

namespace CapSense_P4_v3_0.RegisterMap
{
    public static class CyRegPdfUtils
    {
        public const string HYPERLINK_PAD = " ";
        
        /// <summary>
        /// With an empty link, no hyperlink is created: the text is underlined without blue color
        /// and the method returns null, so callers must allow a null result.
        /// </summary>
        public static Hyperlink GenerateHyperlink(Paragraph p, string link, string linkText)
        {
            Hyperlink ret = null;

            if (!String.IsNullOrEmpty(link))
            {
                ret = p.AddHyperlink(link, HyperlinkType.Web);
                FormattedText st = ret.AddFormattedText(HYPERLINK_PAD + linkText + HYPERLINK_PAD);
                st.Style = "Hyperlink";
                st.Color = Colors.Blue;
                st.Underline = Underline.Single;
            }
            else
            {
                FormattedText st = p.AddFormattedText(HYPERLINK_PAD + linkText + HYPERLINK_PAD);
                st.Style = "Hyperlink";
                st.Underline = Underline.Single;
            }

            return ret;
        }

        /// <summary>
        /// Unlike GenerateHyperlink, this always creates a link; its target is an in-document
        /// bookmark named by link.
        /// </summary>
        public static Hyperlink GenerateBookmark(Paragraph p, string link, string linkText)
        {
            Hyperlink ret = p.AddHyperlink(link, HyperlinkType.Bookmark);
            FormattedText st = ret.AddFormattedText(HYPERLINK_PAD + linkText + HYPERLINK_PAD);
            st.Style = "Hyperlink";
            st.Color = Colors.Blue;
            st.Underline = Underline.Single;

            return ret;
        }

        /// <summary>
        /// The depth is set by the first section number that is 0 or less, and deeper numbers after
        /// it are ignored. E.g. chapter 2, section 3, subsection 0 gives the style "TOCIndent1" and
        /// the text "\t2.3 Title\t". If sectNum is not positive, only the chapter number is shown,
        /// with the "TOC" style and no leading tab.
        /// </summary>
        public static void AddTOCEntry(Section tocSection, string title,
            int chapNum, 
            int sectNum, 
            int subSectNum, 
            int subSubSectNum, 
            int subSubSubSectNum, 
            int subSubSubSubSectionNum,
            int subSubSubSubSubSectionNum)
        {
            Paragraph para = tocSection.AddParagraph();

            string style;
            string strPageRef;
            if (sectNum > 0)
            {
                if (subSectNum > 0)
                {
                    if (subSubSectNum > 0)
                    {
                        if (subSubSubSectNum > 0)
                        {
                            if (subSubSubSubSectionNum > 0)
                            {
                                if (subSubSubSubSubSectionNum > 0)
                                {
                                    style = "TOCIndent6";
                                    strPageRef = string.Format("\t{0}.{1}.{2}.{3}.{4}.{5}.{6} {7}\t", 
                                        chapNum, 
                                        sectNum, 
                                        subSectNum, 
                                        subSubSectNum, 
                                        subSubSubSectNum, 
                                        subSubSubSubSectionNum,
                                        subSubSubSubSubSectionNum,
                                        title);
                                }
                                else
                                {
                                    style = "TOCIndent5";
                                    strPageRef = string.Format("\t{0}.{1}.{2}.{3}.{4}.{5} {6}\t", 
                                        chapNum, 
                                        sectNum,
                                        subSectNum, 
                                        subSubSectNum, 
                                        subSubSubSectNum, 
                                        subSubSubSubSectionNum, 
                                        title);
                                }
                            }
                            else
                            {
                                style = "TOCIndent4";
                                strPageRef = string.Format("\t{0}.{1}.{2}.{3}.{4} {5}\t",
                                  chapNum, sectNum, subSectNum, subSubSectNum, subSubSubSectNum, title);
                            }
                        }
                        else
                        {
                            style = "TOCIndent3";
                            strPageRef = string.Format("\t{0}.{1}.{2}.{3} {4}\t", chapNum, sectNum, subSectNum, subSubSectNum, title);
                        }
                    }
                    else
                    {
                        style = "TOCIndent2";
                        strPageRef = string.Format("\t{0}.{1}.{2} {3}\t", chapNum, sectNum, subSectNum, title);
                    }
                }
                else
                {
                    style = "TOCIndent1";
                    strPageRef = string.Format("\t{0}.{1} {2}\t", chapNum, sectNum, title);
                }
            }
            else
            {
                style = "TOC";
                strPageRef = string.Format("{0} {1}\t", chapNum, title);
            }

            para.Style = style;

            // The bookmark name and the page-reference target are both the title, so the heading
            // bookmark must use exactly the same title text.
            Hyperlink link = para.AddHyperlink(title, HyperlinkType.Bookmark);
            link.AddText(" " + strPageRef);
            link.AddPageRefField(title);
            link.AddText(" ");
        }
    }
}
