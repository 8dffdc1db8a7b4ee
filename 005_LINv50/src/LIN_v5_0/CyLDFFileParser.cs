/*
 * Turns LDF text into a CyLdfLANInfo object graph. ParseLDFFile runs the ANTLR-generated lexer and
 * parser over the text and hands the root of the resulting syntax tree to WalkedTree. WalkedTree
 * fills the target object by reflection: it pairs each tree child with the public field whose
 * Description attribute matches the child's text, ignoring case, and the field's declared type
 * decides how that child's subtree is converted. Nested info objects and collections recurse into
 * WalkedTree with a fresh instance, so the fields and Description values of the Ldf classes decide
 * which tree nodes are read. Syntax errors come from the parser's ErrorsList, not from the walk.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace LIN_v5_0
{
    #region LDF FILE PARSER
    public class CyLDFFileParser
    {
        /// <summary>
        /// Fills obj's public fields from the children of baseTree. For each child the fields are
        /// scanned in GetFields order, and the break at the end stops the scan at the first field
        /// that matches, so a child sets at most one field. A child with no matching field is
        /// ignored, and a later child with the same text overwrites the value the earlier one set.
        /// </summary>
        private static void WalkedTree(BaseTree baseTree, object obj)
        {
            Type type = obj.GetType();

            // A leaf node has nothing to assign, and this return is also what ends the recursion.
            if (baseTree.Children == null)
                return;

            foreach (BaseTree child in baseTree.Children)
            {
                foreach (FieldInfo info in type.GetFields())
                {
                    DescriptionAttribute attr = (DescriptionAttribute)Attribute.GetCustomAttribute(info, typeof(DescriptionAttribute));

                    // Both sides are lowered, so a node "Nodes" pairs with a description "nodes".
                    if (child.Text.ToLower() == attr.Description.ToLower())
                    {
                        if (info.FieldType == typeof(CyLdfLANInfo))
                        {
                            // The nested object is filled before it is stored, so the field
                            // receives a fully walked instance.
                            CyLdfLANInfo lanInfo = new CyLdfLANInfo();
                            WalkedTree(child, lanInfo);
                            info.SetValue(obj, lanInfo);
                        }
                        else if (info.FieldType == typeof(Collection<CyLdfNodeInfo>))
                        {
                            Collection<CyLdfNodeInfo> nodes = new Collection<CyLdfNodeInfo>();

                            // Each child of the section node is one named item: its text becomes
                            // the name, and its own subtree fills the item's other fields.
                            foreach (BaseTree child2 in child.Children)
                            {
                                CyLdfNodeInfo info2 = new CyLdfNodeInfo();
                                info2.NodeName = child2.Text;
                                WalkedTree(child2, info2);
                                nodes.Add(info2);
                            }

                            info.SetValue(obj, nodes);
                        }
                        else if (info.FieldType == typeof(Collection<CyLdfSignalInfo>))
                        {
                            Collection<CyLdfSignalInfo> signals = new Collection<CyLdfSignalInfo>();
                            foreach (BaseTree child2 in child.Children)
                            {
                                CyLdfSignalInfo info2 = new CyLdfSignalInfo();
                                info2.SignalName = child2.Text;
                                WalkedTree(child2, info2);
                                signals.Add(info2);
                            }

                            info.SetValue(obj, signals);
                        }
                        else if (info.FieldType == typeof(Collection<CyLdfFrameInfo>))
                        {
                            Collection<CyLdfFrameInfo> frames = new Collection<CyLdfFrameInfo>();
                            foreach (BaseTree child2 in child.Children)
                            {
                                CyLdfFrameInfo info2 = new CyLdfFrameInfo();
                                info2.FrameName = child2.Text;
                                WalkedTree(child2, info2);
                                frames.Add(info2);
                            }

                            info.SetValue(obj, frames);
                        }
                        else if (info.FieldType == typeof(Collection<CyLdfConfigurableFrameInfo>))
                        {
                            Collection<CyLdfConfigurableFrameInfo> frames = new Collection<CyLdfConfigurableFrameInfo>();

                            foreach (BaseTree child2 in child.Children)
                            {
                                CyLdfConfigurableFrameInfo info2 = new CyLdfConfigurableFrameInfo();
                                info2.FrameName = child2.Text;

                                // Only the first child is read, as the message id. A frame without
                                // children keeps its default id.
                                if (child2.Children != null)
                                {
                                    string width = ((BaseTree)child2.Children[0]).Text;
                                    // Any fractional part is cut at the last dot before
                                    // conversion, so "19.2" gives 19. An x in either case selects
                                    // base 16, so "0x3C" gives 60.
                                    if (width.Contains("."))
                                        width = width.Substring(0, width.LastIndexOf("."));
                                    info2.MessageId = Convert.ToInt32(width, width.ToLower().Contains("x") ? 16 : 10);
                                }

                                frames.Add(info2);
                            }

                            info.SetValue(obj, frames);
                        }
                        else if (info.FieldType == typeof(CyLdfInitValueInfo))
                        {
                            CyLdfInitValueInfo info2 = new CyLdfInitValueInfo();
                            WalkedTree(child, info2);
                            info.SetValue(obj, info2);
                        }
                        else if (info.FieldType == typeof(CyInitValueType))
                        {
                            // Only the exact texts SCALAR and ARRAY set the field; any other text
                            // leaves it as it was.
                            switch (((BaseTree)child.Children[0]).Text)
                            {
                                case "SCALAR":
                                    info.SetValue(obj, CyInitValueType.SCALAR);
                                    break;

                                case "ARRAY":
                                    info.SetValue(obj, CyInitValueType.ARRAY);
                                    break;
                            }
                        }
                        else if (info.FieldType == typeof(CyLdfProductId))
                        {
                            CyLdfProductId id = new CyLdfProductId();
                            WalkedTree(child, id);
                            info.SetValue(obj, id);
                        }
                        else if (info.FieldType == typeof(Collection<CyLdfEventTriggeredFrameInfo>))
                        {
                            Collection<CyLdfEventTriggeredFrameInfo> frames = new Collection<CyLdfEventTriggeredFrameInfo>();

                            foreach (BaseTree child2 in child.Children)
                            {
                                CyLdfEventTriggeredFrameInfo info2 = new CyLdfEventTriggeredFrameInfo();
                                info2.Name = child2.Text;
                                WalkedTree(child2, info2);
                                frames.Add(info2);
                            }

                            info.SetValue(obj, frames);
                        }
                        else if (info.FieldType == typeof(Collection<int>))
                        {
                            // Each child is converted as a message id is, so children "0x3C" and
                            // "5.0" give 60 and 5. A node without children leaves the field
                            // untouched.
                            if (child.Children != null)
                            {
                                Collection<int> ints = new Collection<int>();
                                foreach (BaseTree child2 in child.Children)
                                {
                                    string width = child2.Text;
                                    if (width.Contains("."))
                                        width = width.Substring(0, width.LastIndexOf("."));
                                    ints.Add(Convert.ToInt32(width, width.ToLower().Contains("x") ? 16 : 10));
                                }

                                info.SetValue(obj, ints);
                            }
                        }
                        else if (info.FieldType == typeof(Collection<string>))
                        {
                            // The raw child texts are kept in tree order.
                            Collection<string> values = new Collection<string>();
                            foreach (BaseTree child2 in child.Children)
                                values.Add(child2.Text);

                            info.SetValue(obj, values);
                        }
                        else if (info.FieldType == typeof(int?))
                        {
                            // Only the first child is read, with the same dot-cutting and base
                            // choice as message ids.
                            string value = ((BaseTree)child.Children[0]).Text;
                            if (value.Contains("."))
                                value = value.Substring(0, value.LastIndexOf("."));
                            int width = Convert.ToInt32(value, value.ToLower().Contains("x") ? 16 : 10);
                            info.SetValue(obj, width);
                        }
                        else if (info.FieldType == typeof(decimal?))
                        {
                            if (child.Children != null)
                            {
                                string value = ((BaseTree)child.Children[0]).Text;
                                decimal result;
                                // The en-US culture makes the dot the decimal separator whatever
                                // the machine culture. If TryParse fails, result is 0, and 0 is
                                // stored.
                                decimal.TryParse(value, NumberStyles.Number, new CultureInfo("en-US"), out result);
                                info.SetValue(obj, result);
                            }
                        }
                        else if (info.FieldType == typeof(bool))
                        {
                            // A flag becomes true when its keyword appears with nothing under it;
                            // a keyword that has children leaves the flag as it was.
                            if (child.Children == null)
                            {
                                info.SetValue(obj, true);
                            }
                        }
                        else if (info.FieldType == typeof(CyFrameDirection))
                        {
                            // Only the exact lowercase words publish and subscribe set the
                            // direction.
                            switch (((BaseTree)child.Children[0]).Text)
                            {
                                case "publish":
                                    info.SetValue(obj, CyFrameDirection.PUBLISH);
                                    break;
                                case "subscribe":
                                    info.SetValue(obj, CyFrameDirection.SUBSCRIBE);
                                    break;
                            }
                        }
                        else
                        {
                            // Any other field type is taken as text: the children's ToString
                            // values are joined with single spaces, so children A and B give "A
                            // B".
                            if (child.Children != null)
                            {
                                string value = string.Empty;
                                foreach (BaseTree child2 in child.Children)
                                {
                                    if (value != string.Empty)
                                        value += " ";
                                    value += child2;
                                }

                                info.SetValue(obj, value);
                            }
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Check the LDF file content and return the information in the LDF structure.
        /// </summary>
        /// <param name="fileSrc">LDF file content.</param>
        /// <param name="lanInfo">Return LDF structure with None DB Consistence syntax parser (global info / diagnostic signals / signals / frames / status management.</param>
        /// <param name="errorsList">Return one list information with all error that occur in check LDF file.</param>
        public void ParseLDFFile(string fileSrc, out CyLdfLANInfo lanInfo, out List<GarlaBexFileError> errorsList)
        {
            // fileSrc is lexed as text, not opened as a file. Each stage feeds the next:
            // characters to tokens, then tokens to a tree built from the script rule.
            ANTLRStringStream input = new ANTLRStringStream(fileSrc);
            CyLDFGrammarLexer lexer = new CyLDFGrammarLexer(input);
            CommonTokenStream tokens = new CommonTokenStream(lexer);
            CyLDFGrammarParser ldfGrammarParser = new CyLDFGrammarParser(tokens);
            CyLDFGrammarParser.script_return langDescription = ldfGrammarParser.script();

            //Get AST Tree of LDF
            CommonTreeNodeStream nodes = new CommonTreeNodeStream(langDescription.Tree);
            // The tree source is cast to BaseTree so that WalkedTree can read Children and Text.
            BaseTree baseTree = nodes.TreeSource as BaseTree;


            // The parser's errors are taken before the walk, so they are returned even if the walk
            // stops early.
            errorsList = ldfGrammarParser.ErrorsList;
            lanInfo = new CyLdfLANInfo();

            // An exception during the walk is swallowed. lanInfo keeps whatever fields were set
            // before it, and no entry is added to errorsList for it.
            try
            {
                WalkedTree(baseTree, lanInfo);
            }
            catch(Exception)
            {
                //Index out of Range... 
            }
        }
    }
    #endregion
}
