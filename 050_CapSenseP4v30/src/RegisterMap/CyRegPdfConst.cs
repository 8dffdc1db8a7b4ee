/*
 * Holds the fixed layout values for building the register map PDF with MigraDocCore: font names
 * and sizes, spacings, indents, tab stops and table styling. Lengths are written as unit strings
 * such as "0.5cm" and numeric values as plain numbers.
 */
using MigraDocCore.DocumentObjectModel;

////////////////////////////////////////////////////////////////////////////////////////////////////
///// \file CyRegPdfConst.cs
///// \brief PDF Generation constant values
////////////////////////////////////////////////////////////////////////////////////////////////////
namespace CapSense_P4_v3_0.RegisterMap
{
    ////////////////////////////////////////////////////////////////////////////////////////////////
    /// \class CyRegPdfConst
    /// \brief Generation constant values
    ////////////////////////////////////////////////////////////////////////////////////////////////
    public static class CyRegPdfConst
    {
        public const string PARAGRAPH_SPACER = "0.5cm";
        /// <summary>
        /// Number of decimal digits kept when double values are rounded for output.
        /// </summary>
        public const int DOUBLE_ROUNDING_DIGIT_LENGTH = 3;

        public const string NORMAL_TEXT_FONT_NAME = "Arial";
        public const string TITLE_PAGE_FONT_NAME = "Arial";

        public const int TITLE_PAGE_LARGE_FONT_SIZE = 22;
        public const int TITLE_PAGE_SMALL_FONT_SIZE = 10;
        public const int TITLE_PAGE_ADDR_LINE_FONT_SIZE = 11;
        public const int TITLE_PAGE_DOCINFO_LINE_FONT_SIZE = 12;

        public const int CHAPTER_HEADING_FONT_SIZE = 14;
        public const int SECTION_HEADING_FONT_SIZE = 12;
        public const int SUBSECTION_HEADING_FONT_SIZE = 10;

        public const int NORMAL_TEXT_FONT_SIZE = 10;

        public const int COPYRIGHTS_PAGE_FONT_SIZE = 9;
        public const int COPYRIGHTS_PAGE_PARA_SPACE_BEFORE = 5;
        public const int COPYRIGHTS_PAGE_PARA_SPACE_AFTER = 5;

        public const int TOC_HEADING_FONT_SIZE = 14;
        public const int TOC_HEADING_SPACE_AFTER = 24;
        /// <summary>
        /// TOC entries indent in steps of 0.4cm per level, from 0.4cm at level 1 to 2.4cm at level
        /// 6.
        /// </summary>
        public const string TOC_LEVEL1_INDENT = "0.4cm";
        public const string TOC_LEVEL2_INDENT = "0.8cm";
        public const string TOC_LEVEL3_INDENT = "1.2cm";
        public const string TOC_LEVEL4_INDENT = "1.6cm";
        public const string TOC_LEVEL5_INDENT = "2.0cm";
        public const string TOC_LEVEL6_INDENT = "2.4cm";
        public const string TOC_RIGHTMOST_TAB_STOP = "16.0cm";

        public const string HEADER_FOOTER_MIDDLE_TAB_STOP = "8.0cm";
        public const string HEADER_FOOTER_RIGHTMOST_TAB_STOP = "16.0cm";

        public const string BULLET_LIST_LEVEL1_INDENT = "1.0cm";
        public const string BULLET_LIST_LEVEL2_INDENT = "1.5cm";
        public const string BULLET_LIST_LEVEL3_INDENT = "2.0cm";
        public const string BULLET_LIST_FIRST_LINE_INDENT = "-0.5cm";

        public const int PARAGRAPH_MEDIUM_SPACING = 6;
        public const int PARAGRAPH_SMALL_SPACING = 3;
        public const int PARAGRAPH_VERY_SMALL_SPACING = 2;
        public const int PARAGRAPH_UNDERSCORE_SPACING = 1;


        public const double TABLE_BORDER_WIDTH = 0.5;
        /// <summary>
        /// Declared static rather than const because a Color struct cannot be a C# constant.
        /// </summary>
        public static Color TABLE_COLUMN_HEADER_BACKGROUND = Colors.LightGray;

    }
}
