/*
 * Turns NCF text into a CyNcfInfo object graph. ParseNCFFile builds the ANTLR lexer, token stream
 * and parser, parses from the script rule, and passes the tree to WalkedTree. WalkedTree copies
 * the tree into the object by reflection: it pairs each child node with the field whose
 * Description matches its text and converts the child according to the field's type. Numeric text
 * goes through ConvertStringToInt, which yields null instead of throwing for text it can't read.
 * Collections are created only when their section node has children. The walk has no guard, so an
 * exception thrown in it reaches the caller before errorsList is assigned.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace LIN_v5_0
{
    #region NCF FILE PARSE
    public class CyNCFFileParser
    {
        #region private methods

        /// <summary>
        /// Uses no instance state. Each child's text is lowered once and compared with every
        /// field's description, and the break after an assignment stops the scan at the first field
        /// that accepts the child. Later children with the same text overwrite earlier values.
        /// </summary>
        private void WalkedTree(BaseTree baseTree, object obj)
        {
            Type type = obj.GetType();

            // Leaf nodes end the recursion here.
            if (baseTree.Children == null)
                return;

            foreach (BaseTree child in baseTree.Children)
            {
                var childText = child.Text.ToLower();
                
                foreach (FieldInfo info in type.GetFields())
                {
                    Type fieldType = info.FieldType;

                    DescriptionAttribute attr = (DescriptionAttribute)Attribute.GetCustomAttribute(info, typeof(DescriptionAttribute));

                    if (childText == attr.Description.ToLower() || childText == "error_response")
                    {
                        if (fieldType == typeof(Collection<CyNcfNodeInfo>))
                        {
                            // A section without children leaves the field as it was instead of
                            // storing an empty collection.
                            if (child.Children != null)
                            {
                                Collection<CyNcfNodeInfo> nodes = new Collection<CyNcfNodeInfo>();

                                // Each child is one named item: its text is the name, and its
                                // subtree fills the item through a recursive walk.
                                foreach (BaseTree child2 in child.Children)
                                {
                                    CyNcfNodeInfo info2 = new CyNcfNodeInfo();
                                    info2.Name = child2.Text;
                                    WalkedTree(child2, info2);
                                    nodes.Add(info2);
                                }

                                info.SetValue(obj, nodes);
                            }
                        }
                        else if (fieldType == typeof(CyNcfGeneralInfo))
                        {
                            // Single nested objects are created even when the node has no
                            // children. WalkedTree then returns at once, and an instance with
                            // default fields is stored.
                            CyNcfGeneralInfo info2 = new CyNcfGeneralInfo();
                            WalkedTree(child, info2);
                            info.SetValue(obj, info2);
                        }
                        else if (fieldType == typeof(CyNcfDiagnosticInfo))
                        {
                            CyNcfDiagnosticInfo info2 = new CyNcfDiagnosticInfo();
                            WalkedTree(child, info2);
                            info.SetValue(obj, info2);
                        }
                        else if (fieldType == typeof(CyNcfStatusManagementInfo))
                        {
                            CyNcfStatusManagementInfo info2 = new CyNcfStatusManagementInfo();
                            WalkedTree(child, info2);
                            info.SetValue(obj, info2);
                        }
                        else if (fieldType == typeof(Collection<CyNcfFrameInfo>))
                        {
                            if (child.Children != null)
                            {
                                Collection<CyNcfFrameInfo> frames = new Collection<CyNcfFrameInfo>();
                                foreach (BaseTree child2 in child.Children)
                                {
                                    CyNcfFrameInfo info2 = new CyNcfFrameInfo();
                                    info2.Name = child2.Text;
                                    WalkedTree(child2, info2);
                                    frames.Add(info2);
                                }

                                info.SetValue(obj, frames);
                            }
                        }
                        else if (fieldType == typeof(Collection<CyNcfSignalInfo>))
                        {
                            if (child.Children != null)
                            {
                                Collection<CyNcfSignalInfo> signals = new Collection<CyNcfSignalInfo>();
                                foreach (BaseTree child2 in child.Children)
                                {
                                    CyNcfSignalInfo info2 = new CyNcfSignalInfo();
                                    info2.Name = child2.Text;
                                    WalkedTree(child2, info2);
                                    signals.Add(info2);
                                }

                                info.SetValue(obj, signals);
                            }
                        }
                        else if (fieldType == typeof(Collection<CyNcfEncodingInfo>))
                        {
                            if (child.Children != null)
                            {
                                Collection<CyNcfEncodingInfo> types = new Collection<CyNcfEncodingInfo>();
                                foreach (BaseTree child2 in child.Children)
                                {
                                    CyNcfEncodingInfo info2 = new CyNcfEncodingInfo();
                                    info2.Name = child2.Text;
                                    WalkedTree(child2, info2);
                                    types.Add(info2);
                                }

                                info.SetValue(obj, types);
                            }
                        }
                        else if (fieldType == typeof(Collection<int>))
                        {
                            if (child.Children != null)
                            {
                                Collection<int> ints = new Collection<int>();
                                foreach (BaseTree child2 in child.Children)
                                {
                                    string value = child2.Text;
                                    // Values that ConvertStringToInt can't read are dropped, so
                                    // the collection can be shorter than the child list: "1",
                                    // "zz", "3" give 1 and 3.
                                    int? intValue = ConvertStringToInt(value);
                                    if (intValue.HasValue)
                                        ints.Add(intValue.Value);
                                }

                                info.SetValue(obj, ints);
                            }
                        }
                        else if (fieldType == typeof(Collection<string>))
                        {
                            if (child.Children != null)
                            {
                                Collection<string> values = new Collection<string>();
                                // The raw child texts are kept in tree order.
                                foreach (BaseTree child2 in child.Children)
                                    values.Add(child2.Text);

                                info.SetValue(obj, values);
                            }
                        }
                        else if (fieldType == typeof(CyNcfBitrateInfo))
                        {
                            CyNcfBitrateInfo bit = new CyNcfBitrateInfo();
                            WalkedTree(child, bit);
                            info.SetValue(obj, bit);
                        }
                        else if (fieldType == typeof(CyNcfInitValueInfo))
                        {
                            CyNcfInitValueInfo init = new CyNcfInitValueInfo();
                            WalkedTree(child, init);
                            info.SetValue(obj, init);
                        }
                        else if (fieldType == typeof(int?))
                        {
                            if (child.Children != null)
                            {
                                string value = ((BaseTree)child.Children[0]).Text;
                                // Because the field is int?, text that isn't a number stores null.
                                info.SetValue(obj, ConvertStringToInt(value));
                            }
                        }
                        else if (fieldType == typeof(decimal?))
                        {
                            if (child.Children != null)
                            {
                                string value = ((BaseTree)child.Children[0]).Text;
                                decimal result;
                                // The en-US culture fixes the dot as the decimal separator. A
                                // failed parse stores 0.
                                decimal.TryParse(value, NumberStyles.Number, new CultureInfo("en-US"), out result);
                                info.SetValue(obj, result);
                            }
                        }
                        else if (info.FieldType == typeof(bool))
                        {
                            // A flag becomes true only when its keyword has nothing under it.
                            if (child.Children == null)
                            {
                                info.SetValue(obj, true);
                            }
                        }
                        else if (fieldType == typeof(CyFrameDirection))
                        {
                            if (child.Children != null)
                            {
                                // Only the exact lowercase words publish and subscribe set the
                                // direction; other text leaves it unchanged.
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
                        }
                        else if (fieldType == typeof(CyInitValueType?))
                        {

                            if (child.Children != null)
                            {
                                // Only SCALAR and ARRAY, in uppercase, set the value; other text
                                // leaves the nullable field unchanged.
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
                        }
                        else
                        {
                            if (child.Children != null)
                            {
                                // Other field types receive the children's ToString values joined
                                // with single spaces, so children A and B give "A B".
                                StringBuilder value = new StringBuilder();
                                foreach (BaseTree child2 in child.Children)
                                {
                                    if (!string.IsNullOrEmpty(value.ToString()))
                                        value.Append(" ");
                                    value.Append(child2);
                                }

                                info.SetValue(obj, value.ToString());
                            }
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Convert a string to an integer. If the string is not a valid integer representation, null.
        /// </summary>
        /// <param name="value">String representation of a integer number to be converted.</param>
        /// <returns>The integer that corresponds to string.</returns>
        static int? ConvertStringToInt(string value)
        {
            // Any exception from Substring or Convert, whether from a null value, bad digits or
            // overflow, turns into a null result.
            try
            {
                // The text from the last dot onward is cut, so "10.5" gives 10.
                if (value.Contains("."))
                    value = value.Substring(0, value.LastIndexOf("."));
                // Only a lowercase x selects base 16: "0x3C" gives 60, while "0X3C" is read as
                // base 10, fails and gives null.
                return Convert.ToInt32(value, value.Contains("x") ? 16 : 10);
            }
            catch
            {
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Check the NCF file content and return the information in the NCF structure.
        /// </summary>
        /// <param name="fileSrc">NCF file content.</param>
        /// <param name="info">Return CyNcfInfo with the basic sintax of the file (Return information only the frame that belong to node).</param>
        /// <param name="errorsList">Return one list information with all error that occur in check NCF file.</param>
        public void ParseNCFFile(string fileSrc, out CyNcfInfo info, out List<GarlaBexFileError> errorsList)
        {
            // fileSrc is lexed as text, not opened as a file, and goes through characters, tokens
            // and a tree built from the script rule.
            ANTLRStringStream input = new ANTLRStringStream(fileSrc);
            CyNCFGrammarLexer lexer = new CyNCFGrammarLexer(input);
            CommonTokenStream tokens = new CommonTokenStream(lexer);
            CyNCFGrammarParser ldfGrammarParser = new CyNCFGrammarParser(tokens);
            CyNCFGrammarParser.script_return langDescription = ldfGrammarParser.script();

            //Get AST Tree of NCF
            CommonTreeNodeStream nodes = new CommonTreeNodeStream(langDescription.Tree);
            // The tree source is cast to BaseTree so that WalkedTree can read Children and Text.
            BaseTree baseTree = nodes.TreeSource as BaseTree;

            info = new CyNcfInfo();
            // The object is filled before the errors are read, so parse errors are returned
            // together with whatever the tree produced.
            WalkedTree(baseTree, info);

            errorsList = ldfGrammarParser.ErrorsList;
        }
    }
    #endregion
}
