/*
 * Turns NCF source text into a CyNcfInfo object graph. ParseNCFFile runs the string through
 * CyNCFGrammarLexer and NCFGrammarParser, then takes the AST from the script rule. It passes that
 * root to WalkedTree together with an empty CyNcfInfo and returns the errors the parser collected.
 * WalkedTree matches each child node's text against the DescriptionAttribute of the target's
 * public fields, ignoring case, and fills the matched field by its type. It recurses into newly
 * created info objects and collection elements, and numbers go through ConvertStringToInt, which
 * yields null instead of throwing.
 */
using System;
using System.Collections.Generic;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using System.Collections.ObjectModel;
using System.Reflection;
using System.ComponentModel;

namespace LIN_v1_30
{
    public class CyNCFFileParser
    {
        /// <summary>
        /// Only direct children of baseTree are matched here; deeper levels are reached through the
        /// recursive calls made for nested info types and collection elements. For each child, the
        /// field scan stops at the first field whose Description matches, so if two fields share a
        /// Description only the first one GetFields returns is set.
        /// </summary>
        private void WalkedTree(BaseTree baseTree, object obj)
        {
            Type type = obj.GetType();
            // A leaf has nothing to map, so the object passed in keeps its current field values.
            if (baseTree.Children == null) return;
            foreach (BaseTree node in baseTree.Children)
            {
                foreach (FieldInfo field in type.GetFields())
                {
                    DescriptionAttribute descriptionAttribute =
                    (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                    // Both sides are lowered and compared whole, so a node 'Frames' matches a
                    // Description of 'frames' but 'frames2' does not.
                    if (node.Text.ToLower() == descriptionAttribute.Description.ToLower())
                    {
                        if (field.FieldType == typeof(Collection<CyNcfNodeInfo>))
                        {
                            // A matching node with no children leaves the field as it was rather
                            // than storing an empty collection; the same holds in the other
                            // collection and value branches below.
                            if (node.Children == null) break;
                            Collection<CyNcfNodeInfo> nodeList = new Collection<CyNcfNodeInfo>();
                            foreach (BaseTree item in node.Children)
                            {
                                CyNcfNodeInfo nodeInfo = new CyNcfNodeInfo();
                                nodeInfo.Name = item.Text;
                                WalkedTree(item, nodeInfo);
                                nodeList.Add(nodeInfo);
                            }
                            // The new collection replaces any earlier one, so if the same name
                            // appears twice among siblings, the last occurrence wins.
                            field.SetValue(obj, nodeList);
                            break;
                        }
                        if (field.FieldType == typeof(CyNcfGeneralInfo))
                        {
                            // The info object is created even when the node has no children; the
                            // recursive call then returns at once and the field gets a fresh,
                            // unfilled object.
                            CyNcfGeneralInfo info = new CyNcfGeneralInfo();
                            WalkedTree(node, info);
                            field.SetValue(obj, info);
                            break;
                        } 
                        if (field.FieldType == typeof(CyNcfDiagnosticInfo))
                        {
                            CyNcfDiagnosticInfo info = new CyNcfDiagnosticInfo();
                            WalkedTree(node, info);
                            field.SetValue(obj, info);
                            break;
                        }
                        if (field.FieldType == typeof(CyNcfStatusManagementInfo))
                        {
                            CyNcfStatusManagementInfo info = new CyNcfStatusManagementInfo();
                            WalkedTree(node, info);
                            field.SetValue(obj, info);
                            break;
                        }
                        if (field.FieldType == typeof(Collection<CyNcfFrameInfo>))
                        {
                            if (node.Children == null) break;
                            Collection<CyNcfFrameInfo> frameList = new Collection<CyNcfFrameInfo>();
                            foreach (BaseTree item in node.Children)
                            {
                                CyNcfFrameInfo frameInfo = new CyNcfFrameInfo();
                                // Each child becomes one element: its text is the element's name
                                // and its own children fill the element's fields. For example, a
                                // 'frames' node with children 'f1' and 'f2' yields two
                                // CyNcfFrameInfo entries named f1 and f2.
                                frameInfo.Name = item.Text;
                                WalkedTree(item, frameInfo);
                                frameList.Add(frameInfo);
                            }
                            field.SetValue(obj, frameList);
                            break;
                        }
                        if (field.FieldType == typeof(Collection<CyNcfSignalInfo>))
                        {
                            if (node.Children == null) break;
                            Collection<CyNcfSignalInfo> signalList = new Collection<CyNcfSignalInfo>();
                            foreach (BaseTree item in node.Children)
                            {
                                CyNcfSignalInfo signalInfo = new CyNcfSignalInfo();
                                signalInfo.Name = item.Text;
                                WalkedTree(item, signalInfo);

                                signalList.Add(signalInfo);
                            }
                            field.SetValue(obj, signalList);
                            break;
                        }
                        if (field.FieldType == typeof(Collection<CyNcfEncodingInfo>))
                        {
                            if (node.Children == null) break;
                            Collection<CyNcfEncodingInfo> encodingList = new Collection<CyNcfEncodingInfo>();
                            foreach (BaseTree item in node.Children)
                            {
                                CyNcfEncodingInfo encodingInfo = new CyNcfEncodingInfo();
                                encodingInfo.Name = item.Text;
                                WalkedTree(item, encodingInfo);
                                encodingList.Add(encodingInfo);
                            }
                            field.SetValue(obj, encodingList);
                            break;
                        }
                        if (field.FieldType == typeof(Collection<int>))
                        {
                            if (node.Children == null) break;
                            Collection<int> signalInitValueList = new Collection<int>();
                            foreach (BaseTree item in node.Children)
                            {
                                string value = item.Text;
                                int? signalInitValue = ConvertStringToInt(value);
                                // Entries that fail to convert are dropped, so the list can be
                                // shorter than the child count: children '1', 'zz' and '0x10' give
                                // [1, 16].
                                if (signalInitValue.HasValue) signalInitValueList.Add(signalInitValue.Value);
                            }

                            field.SetValue(obj, signalInitValueList);
                            break;
                        }
                        if (field.FieldType == typeof(Collection<string>))
                        {
                            if (node.Children == null) break;
                            Collection<string> nodeList = new Collection<string>();
                            foreach (BaseTree item in node.Children)
                            {
                                nodeList.Add(item.Text);
                            }
                            field.SetValue(obj, nodeList);
                            break;
                        }
                        if (field.FieldType == typeof(CyNcfBitrateInfo))
                        {
                            CyNcfBitrateInfo info = new CyNcfBitrateInfo();
                            WalkedTree(node, info);
                            field.SetValue(obj, info);
                            break;
                        }
                        if (field.FieldType == typeof(CyNcfInitValueInfo))
                        {
                            CyNcfInitValueInfo info = new CyNcfInitValueInfo();
                            WalkedTree(node, info);
                            field.SetValue(obj, info);
                            break;
                        }
                        if (field.FieldType == typeof(int?))
                        {
                            if (node.Children == null) break;
                            // Only the first child is read; text that does not convert stores
                            // null, replacing any earlier number in the field.
                            string value = ((BaseTree)node.Children[0]).Text;
                            field.SetValue(obj, ConvertStringToInt(value));
                            break;
                        }
                        if (field.FieldType == typeof(CyFrameDirection))
                        {
                            if (node.Children == null) break;
                            // This match is case-sensitive, unlike the Description match above;
                            // any other text, such as 'Publish', leaves the field unchanged.
                            switch (((BaseTree)node.Children[0]).Text)
                            {
                                case "publish":
                                    field.SetValue(obj, CyFrameDirection.PUBLISH);
                                    break;
                                case "subscribe":
                                    field.SetValue(obj, CyFrameDirection.SUBSCRIBE);
                                    break;
                            }
                            // The break inside the switch only leaves the switch; this one ends
                            // the field scan.
                            break;
                        }
                        if (field.FieldType == typeof(CyInitValueType?))
                        {
                            if (node.Children == null) break;
                            switch (((BaseTree)node.Children[0]).Text)
                            {
                                case "SCALAR":
                                    field.SetValue(obj, CyInitValueType.SCALAR);
                                    break;
                                case "ARRAY":
                                    field.SetValue(obj, CyInitValueType.ARRAY);
                                    break;
                            }
                            break;
                        }
                        if (node.Children == null) break;
                        string tempValue = string.Empty;
                        foreach (BaseTree item in node.Children)
                        {
                            // A space is added only once something has been collected, so children
                            // 'a' and 'b' produce 'a b' with no leading space.
                            if (!string.IsNullOrEmpty(tempValue)) tempValue += " ";
                            // Concatenation uses each item's ToString result, not item.Text.
                            tempValue += item;
                        }
                        field.SetValue(obj, tempValue);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Returns null instead of throwing for text that is not a valid number in the chosen base,
        /// including overflow and a null value.
        /// </summary>
        private static int? ConvertStringToInt(string value )
        {
            try
            {
                // A lowercase 'x' anywhere selects base 16, and base-16 conversion accepts a 0x
                // prefix: '0x1F' gives 31 and '25' gives 25, while '0X1F' and 'FF' are read as
                // decimal and fail. Base 16 reads eight hex digits as two's complement, so
                // '0xFFFFFFFF' gives -1.
                int numberValue = Convert.ToInt32(value, value.Contains("x") ? 16 : 10);
                return numberValue;
            }
            catch
            {
                return null;
            }   
        }
        /// <summary>
        /// fileSrc is wrapped in an ANTLRStringStream as the text to parse; it is not opened as a
        /// path. Errors the parser records are returned through errorsList.
        /// </summary>
        public void ParseNCFFile(string fileSrc, out CyNcfInfo info, out List<GarlaBexFileError> errorsList)
        {
            var input = new ANTLRStringStream(fileSrc);
            CyNCFGrammarLexer lex = new CyNCFGrammarLexer(input);
            CommonTokenStream tokens = new CommonTokenStream(lex);
            NCFGrammarParser parser = new NCFGrammarParser(tokens);
            NCFGrammarParser.script_return tree = parser.script();
            // The node stream's TreeSource is the script rule's root, cast to BaseTree so that
            // WalkedTree can read Children and Text.
            var nodes = new CommonTreeNodeStream(tree.Tree);
            var t = nodes.TreeSource as BaseTree;
            info = new CyNcfInfo();
            // The walk starts from an empty CyNcfInfo, so any section missing from the tree leaves
            // its field at the default.
            WalkedTree(t, info);
            // Read after script() has finished, so the list holds every error the parser recorded
            // during the parse.
            errorsList = parser.ErrorsList;
        }

    }
}
