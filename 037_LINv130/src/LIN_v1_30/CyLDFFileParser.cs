/*
 * Turns the text of an LDF file into a CyLdfLANInfo object graph. ParseLDFFile runs the ANTLR
 * lexer and parser over the text, keeps the parser's error list, and passes the resulting syntax
 * tree to WalkedTree. WalkedTree fills an object by reflection: each child node whose text matches
 * a field's Description attribute, ignoring case, is converted according to that field's type.
 * Nested objects and collection items are filled by recursive calls on their own subtrees. No
 * state is shared between calls, and each result lives only in the object passed down.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using NorleNo.Common.Base.Ifx;
using System.Collections.Generic;

namespace LIN_v1_30
{
    public class CyLDFFileParser
    {        
        /// <summary>
        /// Fills obj's public fields from the children of baseTree, and a node without children
        /// leaves obj unchanged. For each child, the field scan stops at the first field whose
        /// description matches, so at most one field is set per child, and a later child with the
        /// same text can overwrite an earlier value.
        /// </summary>
        private static void WalkedTree(BaseTree baseTree, object obj)
        {
            Type objType = obj.GetType();   

            if (baseTree.Children == null)
                return;

            foreach (BaseTree childTree in baseTree.Children)
            {
                foreach (var fieldInfo in objType.GetFields())
                {
                    var desc = (DescriptionAttribute)Attribute.GetCustomAttribute(fieldInfo, typeof(DescriptionAttribute));

                    // Both sides are lower-cased, so node text and description match regardless of
                    // letter case.
                    if (childTree.Text.ToLower() != desc.Description.ToLower()) continue;

                    if (fieldInfo.FieldType == typeof(CyLdfLANInfo))
                    {
                        CyLdfLANInfo lanInfo = new CyLdfLANInfo();
                        WalkedTree(childTree, lanInfo);
                        fieldInfo.SetValue(obj, lanInfo);
                        break;
                    }
                    else if (fieldInfo.FieldType == typeof(Collection<CyLdfNodeInfo>))
                    {
                        Collection<CyLdfNodeInfo> outList = new Collection<CyLdfNodeInfo>();
                        // Each child of the section node is one item: its text becomes the item's
                        // name, and its own children fill the rest of the item through recursion.
                        foreach (BaseTree nodeTree in childTree.Children)
                        {
                            var nodeInfo = new CyLdfNodeInfo
                            {
                                NodeName = nodeTree.Text
                            };
                            WalkedTree(nodeTree, nodeInfo);
                            outList.Add(nodeInfo);
                        }
                        
                        fieldInfo.SetValue(obj, outList);
                        break;
                    }
                    else if (fieldInfo.FieldType == typeof(Collection<CyLdfSignalInfo>))
                    {
                        Collection<CyLdfSignalInfo> outList = new Collection<CyLdfSignalInfo>();
                        foreach (BaseTree nodeTree in childTree.Children)
                        {
                            var sinalInfo = new CyLdfSignalInfo
                            {
                                SignalName = nodeTree.Text
                            };
                            WalkedTree(nodeTree, sinalInfo);
                            outList.Add(sinalInfo);
                        }
                        
                        fieldInfo.SetValue(obj, outList);
                        break;
                    }
                    else if (fieldInfo.FieldType == typeof(Collection<CyLdfFrameInfo>))
                    {
                        Collection<CyLdfFrameInfo> outList = new Collection<CyLdfFrameInfo>();
                        foreach (BaseTree nodeTree in childTree.Children)
                        {
                            var frameInfo = new CyLdfFrameInfo
                            {
                                FrameName = nodeTree.Text
                            };
                            WalkedTree(nodeTree, frameInfo);
                            outList.Add(frameInfo);
                        }
                        
                        fieldInfo.SetValue(obj, outList);
                        break;
                    }
                    else if (fieldInfo.FieldType == typeof(Collection<CyLdfConfigurableFrameInfo>))
                    {
                        Collection<CyLdfConfigurableFrameInfo> outList = new Collection<CyLdfConfigurableFrameInfo>();
                        foreach (BaseTree nodeTree in childTree.Children)
                        {
                            var cfgFrameInfo = new CyLdfConfigurableFrameInfo
                            {
                                FrameName = nodeTree.Text
                            };

                            // Configurable frames are not walked recursively: only the first child
                            // is read, as the message ID, and a frame without children keeps its
                            // default MessageId.
                            if (nodeTree.Children != null)
                            {
                                string sMessageId = ((BaseTree)nodeTree.Children[0]).Text;
                                // Text containing 'x' is parsed as hexadecimal, so '0x3C' gives 60
                                // while '60' gives 60 in decimal; Convert.ToInt32 with base 16
                                // accepts the 0x prefix.
                                cfgFrameInfo.MessageId =
                                    Convert.ToInt32(sMessageId, sMessageId.Contains("x") ? 16 : 10);
                            }
                            outList.Add(cfgFrameInfo);
                        }
                            
                        fieldInfo.SetValue(obj, outList);
                        break;
                    } 
                    else if (fieldInfo.FieldType == typeof(CyLdfInitValueInfo))
                    {
                        CyLdfInitValueInfo initValueInfo = new CyLdfInitValueInfo();
                        WalkedTree(childTree, initValueInfo);
                        fieldInfo.SetValue(obj, initValueInfo);
                        break;
                    }
                    else if (fieldInfo.FieldType == typeof(CyInitValueType))
                    {
                            // Only the exact upper-case texts SCALAR and ARRAY are recognised, and
                            // any other text leaves the field at its previous value.
                            switch (((BaseTree)childTree.Children[0]).Text)
                            {
                                case "SCALAR":
                                    fieldInfo.SetValue(obj, CyInitValueType.SCALAR);
                                    break;
                                              
                                case "ARRAY":
                                    fieldInfo.SetValue(obj, CyInitValueType.ARRAY);
                                    break;
                            }
                        break;
                    }
                    else if (fieldInfo.FieldType == typeof(CyLdfProductId))
                    {
                        CyLdfProductId productId = new CyLdfProductId();
                        WalkedTree(childTree, productId);
                        fieldInfo.SetValue(obj, productId);
                        break;
                    }
                    else if (fieldInfo.FieldType == typeof(Collection<CyLdfEventTriggeredFrameInfo>))
                    {
                        Collection<CyLdfEventTriggeredFrameInfo> outList = new Collection<CyLdfEventTriggeredFrameInfo>();
                        foreach (BaseTree eventFrameTree in childTree.Children)
                        {
                            var eventFrameInfo = new CyLdfEventTriggeredFrameInfo
                            {
                                Name = eventFrameTree.Text
                            };
                            WalkedTree(eventFrameTree, eventFrameInfo);
                            outList.Add(eventFrameInfo);
                        }

                        fieldInfo.SetValue(obj, outList);
                        break;
                    }
                    else if (fieldInfo.FieldType == typeof (Collection<int>))
                    {
                        // A section with no values leaves the list field unset rather than
                        // assigning an empty collection.
                        if (childTree.Children == null) break;
                        var outList = new Collection<int>();
                        // Each child is one integer under the same hex rule, so children '0x10'
                        // and '5' give the list 16, 5.
                        foreach (BaseTree int32Tree in childTree.Children)
                            outList.Add(Convert.ToInt32(int32Tree.Text, int32Tree.Text.Contains("x") ? 16 : 10));
                        fieldInfo.SetValue(obj, outList);          
                        break;
                    }
                    else if (fieldInfo.FieldType == typeof (Collection<string>))
                    {                  
                        var outList = new Collection<string>();
                        foreach (BaseTree strTree in childTree.Children)
                            outList.Add(strTree.Text);
                        fieldInfo.SetValue(obj, outList);
                        break;
                    }
                    else if (fieldInfo.FieldType == typeof (int?))
                    {
                        // Only the first child is read; if the node has no children, the indexing
                        // throws and the catch in ParseLDFFile ends the walk, keeping the fields
                        // set so far.
                        string sTransmitting = ((BaseTree)childTree.Children[0]).Text;
                        var num = Convert.ToInt32(sTransmitting,
                            sTransmitting.Contains("x") ? 16 : 10);
                        fieldInfo.SetValue(obj, num);
                        break;
                    }
                    else if (fieldInfo.FieldType == typeof (decimal?))
                    {
                        if (childTree.Children == null) break;                        
                        string sTransmitting = ((BaseTree)childTree.Children[0]).Text;
                        decimal num;
                        // The en-US culture makes '.' the decimal separator whatever the machine's
                        // culture, so '19.2' gives 19.2, and NumberStyles.Number also accepts
                        // '1,000.5'. If parsing fails, num is 0 and that 0 is still stored.
                        decimal.TryParse(sTransmitting, NumberStyles.Number, new CultureInfo("en-US"), out num);
                        fieldInfo.SetValue(obj, num);  
                        break;
                    }
                    else if (fieldInfo.FieldType == typeof(CyFrameDirection))
                    {
                        {
                            // Direction texts are matched case-sensitively in lower case, and an
                            // unrecognised text leaves the field unchanged.
                            switch (((BaseTree)childTree.Children[0]).Text)
                            {
                                case "publish":
                                    fieldInfo.SetValue(obj, CyFrameDirection.PUBLISH);
                                    break;

                                case "subscribe":
                                    fieldInfo.SetValue(obj, CyFrameDirection.SUBSCRIBE);
                                    break;
                            }
                        }
                        break;
                    }
                    // for character strings
                    else
                    {
                        // Every field type not handled above receives a string, and a section
                        // without children leaves the field unset.
                        if (childTree.Children == null) break;
                        string text = String.Empty;
                        foreach (BaseTree baseTreechild in childTree.Children)
                        {
                            // Children are joined with single spaces, the separator being added
                            // only once text holds something, so children A and B give 'A B'.
                            if (text != String.Empty) text += " ";
                            text += baseTreechild;
                        }
                        fieldInfo.SetValue(obj, text);
                        break;
                    }

                }
            }
        }

        /// <summary>
        /// Parser of LDF file.
        /// </summary>
        /// <param name="fileSrc">String with content of LDF file.</param>
        /// <param name="lanInfo">Structure in which LDF file info is stored.</param>
        /// <param name="errorsList">List of errors.</param>
        public void ParseLDFFile(string fileSrc, out CyLdfLANInfo lanInfo, out List<GarlaBexFileError> errorsList)
        {
            // ANTLR pipeline: character stream, lexer, token stream, then parser; script() parses
            // the input and returns the syntax tree in its Tree property.
            var inputStream = new ANTLRStringStream(fileSrc);
            var lexer = new CyLDFGrammarLexer(inputStream);
            var tokens = new CommonTokenStream(lexer);
            var parser = new CyLDFGrammarParser(tokens);

            CyLDFGrammarParser.script_return commentsTree = parser.script();           

            var nodes = new CommonTreeNodeStream(commentsTree.Tree);
            // The root's children are the top-level sections that WalkedTree matches against
            // CyLdfLANInfo fields.
            var baseTree = nodes.TreeSource as BaseTree;
            // Errors come only from the parser, and problems during the walk are never added to
            // this list.
            errorsList = parser.ErrorsList;
            lanInfo = new CyLdfLANInfo();
            // Any exception during the walk is caught and discarded, so lanInfo may be only partly
            // filled with nothing added to errorsList.
            try
            {
                WalkedTree(baseTree, lanInfo);
            }
            catch (Exception)
            {
            }
        }

    }
}
