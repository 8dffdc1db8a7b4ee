/*
 * Builds the single flat table that maps every assembler operand mnemonic to its numeric field
 * code; CyControlWord keeps one static copy for encoding. Because all groups share one dictionary,
 * each mnemonic must be unique, and Dictionary.Add throws ArgumentException on a duplicate key, so
 * identically named operations need distinct names such as holdalu and holdmac.
 */
using System.Collections.Generic;

namespace DFB_v1_30.Asm
{
    /// <summary>
    /// DictBuilder
    /// </summary>
    abstract class DictBuilder
    {
        /// <summary>
        /// BuildDictionary
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, int> BuildDictionary()
        {
            Dictionary<string, int> d = new Dictionary<string, int>();
            // ACU operations use codes 0..15, which fill the 4-bit ACU fields exactly.
            d.Add("hold", 0);
            d.Add("incr", 1);
            d.Add("decr", 2);
            d.Add("read", 3);
            d.Add("write", 4);
            d.Add("loadf", 5);
            d.Add("loadl", 6);
            d.Add("loadm", 7);
            d.Add("writel", 8);
            d.Add("setmod", 9);
            d.Add("unsetmod", 10);
            d.Add("clear", 11);
            d.Add("addf", 12);
            d.Add("subf", 13);
            d.Add("writem", 14);
            d.Add("writef", 15);

            // Mux codes are 0..7 for the 3-bit bus fields. The aba and bba channel forms share the
            // code of the plain ba form, because the channel is carried by the address bit.
            d.Add("ba", 0);
            d.Add("aba", 0);
            d.Add("bba", 0);
            d.Add("sa", 1);
            d.Add("bra", 2);
            d.Add("abra", 2);
            d.Add("bbra", 2);
            d.Add("sra", 3);
            d.Add("bm", 4);
            d.Add("abm", 4);
            d.Add("bbm", 4);
            d.Add("sm", 5);
            d.Add("brm", 6);
            d.Add("abrm", 6);
            d.Add("bbrm", 6);
            d.Add("srm", 7);

            // ALU codes run from 0 to 28 in the 5-bit ALU field; englobals and ensatrnd both map
            // to 17.
            d.Add("set0", 0);
            d.Add("set1", 1);
            d.Add("seta", 2);
            d.Add("setb", 3);
            d.Add("nega", 4);
            d.Add("negb", 5);
            d.Add("passrama", 6);
            d.Add("passramb", 7);
            d.Add("add", 8);
            d.Add("tdeca", 9);
            d.Add("suba", 10);
            d.Add("subb", 11);
            d.Add("absa", 12);
            d.Add("absb", 13);
            d.Add("addabsa", 14);
            d.Add("addabsb", 15);
            d.Add("holdalu", 16);
            d.Add("englobals", 17);
            d.Add("ensatrnd", 17);
            d.Add("ensem", 18);
            d.Add("setsem", 19);
            d.Add("clearsem", 20);
            d.Add("tsuba", 21);
            d.Add("tsubb", 22);
            d.Add("taddabsa", 23);
            d.Add("taddabsb", 24);
            d.Add("sqlcmp", 25);
            d.Add("sqlcnt", 26);
            d.Add("sqa", 27);
            d.Add("sqb", 28);

            // MAC codes 0..3 fill the 2-bit MAC field.
            d.Add("loadalu", 0);
            d.Add("clra", 1);
            d.Add("holdmac", 2);
            d.Add("macc", 3);

            d.Add("left", 0);
            d.Add("right", 0);
            d.Add("eob", 1);

            // These names, like the bus and da/db entries below, map to 1 and act as single-bit
            // flags.
            d.Add("dpsign", 1);
            d.Add("dpthresh", 1);
            d.Add("dpeq", 1);
            d.Add("acuaeq", 1);
            d.Add("acebeq", 1);
            d.Add("g1", 1);
            d.Add("g2", 1);
            d.Add("sat", 1);

            d.Add("da", 1);
            d.Add("db", 1);
            d.Add("bus", 1);
            d.Add("abus", 1);
            d.Add("bbus", 1);
            return d;
        }
    }
}
