/*
 * Gives each lexical token a fixed integer code: 0 marks end of input, named Verilog tokens use
 * codes from 501 upward, and punctuation plus ERROR and VL_LOWEST_PREC use 696 to 712.
 */
namespace NorleNo.Common.Db.GarreTec.Udb
{
    public enum yytokentype
    {
        EOF = 0,
        VL_IDENTIFIER = 501,
        VL_ESC_IDENTIFIER = 502,
        VL_INTEGER_NUM = 507,
        VL_BIT_STRING = 509,
        VL_MODULE = 514,
        VL_MACROMODULE = 515,
        VL_ENDMODULE = 516,
        VL_SIGNAL_NAME = 617,
        VL_VARIABLE_NAME = 618,
        VL_CONSTANT_NAME = 619,
        VL_PORT_NAME = 669,
        VL_GENERIC_NAME = 670,
        VL_FUNCTION_NAME = 671,
        /// <summary>
        /// Members are not declared in numeric order, for example 620 follows 671 here, so any code
        /// that depends on these numbers must use the explicit values and not the declaration
        /// position.
        /// </summary>
        VL_BIT_NOT = 620,
        VL_BIT_RED_AND = 621,
        VL_BIT_RED_OR = 622,
        VL_BIT_RED_XOR = 623,
        VL_BIT_RED_XNOR = 624,
        VL_RED_NOR = 625,
        VL_RED_NAND = 626,
        VL_UNDEFINED_NAME = 672,
        VL_MODULE_NAME = 632,
        VL_LOGICAL_NOT = 640,
        VL_LOGICAL_EQUAL = 641,
        VL_LOGICAL_NOT_EQUAL = 642,
        VL_CASE_EQUAL = 643,
        VL_CASE_NOT_EQUAL = 644,
        VL_LOGICAL_AND = 645,
        VL_LOGICAL_OR = 646,
        VL_LT = 647,
        VL_LEFT_ARROW = 648,
        VL_GT = 649,
        VL_GREATER_THAN_OR_EQUALS = 650,
        VL_RIGHT_SHIFT = 651,
        VL_LEFT_SHIFT = 652,
        VL_UNARY = 664,
        VL_TASK_NAME = 675,
        VL_ATTRIBUTE_NAME = 677,
        VL_TYPE_NAME = 678,
        VL_SUBTYPE_NAME = 679,
        VL_ENUMERATION_LITERAL = 680,
        VL_LABEL_NAME = 694,
        /// <summary>
        /// Punctuation codes run without a gap, so LBRACKET at 696 through COMMA at 710 are fifteen
        /// consecutive values.
        /// </summary>
        LBRACKET = 696,
        RBRACKET = 697,
        COLON = 698,
        PLUS = 699,
        MINUS = 700,
        STAR = 701,
        FSLASH = 702,
        PERCENT = 703,
        QUESTION = 704,
        EQUALS = 705,
        LBRACE = 706,
        RBRACE = 707,
        LPAREN = 708,
        RPAREN = 709,
        COMMA = 710,
        ERROR = 711,
        VL_LOWEST_PREC = 712,
    }
}
