/*
 * Reads one comma-separated record from a text reader, joining several physical lines when a
 * quoted field contains line breaks. Each line is split on every comma, and while a quoted field
 * stays open the pieces are glued back together with the comma. Returns null at end of input, and
 * throws FormatException if input ends inside a quoted field.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CapSense_P4_v3_0
{
    public static class CyCsvFile
    {
        private const Char SEPARATOR = ',';
        private const Char QUOTE = '"';
        private const String QUOTE_STR = "\"";
        private const String DOUBLE_QUOTE = "\"\"";

        public static IList<String> GetNextRecord(TextReader stream)
        {
            List<String> strings = new List<String>();
            String accumulator = String.Empty;
            Boolean haveOpenQuote = false;

            do
            {
                String line = stream.ReadLine();
                if (line == null)
                {
                    if (haveOpenQuote)
                        throw new FormatException("Expected '\"' before end of file");

                    return null;
                }

                foreach (String str in line.Split(SEPARATOR))
                {
                    if (haveOpenQuote)
                    {
                        // A piece that starts a new line joins without a comma because the line
                        // break was already appended.
                        accumulator = accumulator.EndsWith(Environment.NewLine)
                            ? accumulator + str
                            : accumulator + SEPARATOR + str;
                    }
                    else if (str.Length > 0 && str[0] == QUOTE)
                    {
                        haveOpenQuote = true;
                        accumulator = str.Substring(1);
                    }

                    if (haveOpenQuote)
                    {
                        // Example: a,"b,c",d splits into a, "b, c" and d; the piece c" closes the
                        // quote, giving the fields a, b,c and d.
                        if (EndsWithNonEscapedQuote(accumulator))
                        {
                            accumulator = accumulator.Substring(0, accumulator.Length - 1);
                            // Quoted fields are not trimmed, unlike unquoted ones.
                            accumulator = accumulator.Replace(DOUBLE_QUOTE, QUOTE_STR);
                            strings.Add(accumulator);
                            accumulator = String.Empty;
                            haveOpenQuote = false;
                        }
                     }
                    else
                        strings.Add(str.Trim());
                }

                if (haveOpenQuote)
                    accumulator += Environment.NewLine;
            } while (haveOpenQuote);

            return strings;
        }

        private static Boolean EndsWithNonEscapedQuote(String str)
        {
            Int32 num = 0;
            // An odd count of trailing quotes means the last one closes the field: x"" keeps
            // reading, while x""" closes and becomes x"; an empty quoted field leaves one quote
            // and closes.
            for (Int32 i = str.Length - 1; i >= 0 && str[i] == QUOTE; i--)
                num++;

            return IsOdd(num);
        }

        private static Boolean ContainsNonEscapedQuote(String str)
        {
            Int32 num = 0;
            for (Int32 i = 0; i < str.Length; i++)
            {
                if (str[i] == QUOTE)
                    num++;
                else
                {
                    // True once a run of quotes of odd length is followed by another character; a
                    // run at the very end is not checked.
                    if (IsOdd(num))
                        return true;
                    num = 0;
                }
            }

            return false;
        }

        private static Boolean IsOdd(Int32 num)
        {
            return !((num % 2) == 0);
        }
    }
}
