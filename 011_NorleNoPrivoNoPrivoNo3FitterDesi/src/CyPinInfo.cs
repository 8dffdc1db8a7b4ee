/*
 * Keeps per-pin text values in an XML document whose root has one child element per pin, named
 * "pin" plus the number, holding the value as its first text node. LoadInfo is the only way to
 * build an instance and always supplies the root; GetPinInfo and SetPinInfo then read and write
 * pin elements, stripping or adding a backtick-equals wrapper when addExpressionWrapper was set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using NorleNo.Extensions.Common;
using System.Xml;

namespace NorleNo.PrivoNo.PrivoNo3.Fitter.DesignWideResources
{
    [DebuggerDisplay("*Value={m_doc.InnerXml}")]
    public class CyPinInfo
    {
        #region attribute constants

        private const string m_versionAtt = "Version";

        #endregion

        #region Constructor
        private CyPinInfo(bool addExpressionWrapper)
        {
            m_doc = new XmlDocument();
            m_addExpressionWrapper = addExpressionWrapper;
        }

        /// <param name="addExpressionWrapper">pin numbering extension assumes that it needs to store the 
        /// expression string with a wrapper in it like this `=value`.  This method lets that know that it doesn't have to.</param>
        public static CyCustErr LoadInfo(string text, string paramName, int version, bool addExpressionWrapper, out CyPinInfo info)
        {
            // When text parses, the document is kept as loaded and its own Version attribute is
            // left untouched; the version argument is written only when a fresh empty root is
            // built.
            info = new CyPinInfo(addExpressionWrapper);
            if (!string.IsNullOrEmpty(text))
            {
                try
                {
                    info.m_doc.LoadXml(text);
                }
                catch (Exception e)
                {
                    // A parse failure still leaves info usable with an empty root, so callers get
                    // both the error and a working object.
                    info.m_doc.LoadXml(String.Format("<?xml version='1.0' ?><{0}></{0}>", paramName));
                    info.Version = version;
                    return new CyCustErr(e, String.Format("Invalid XML format. '{0}'", e.Message));
                }
            }
            else
            {
                info.m_doc.LoadXml(String.Format("<?xml version='1.0' ?><{0}></{0}>", paramName));
                info.Version = version;
            }
            return CyCustErr.Ok;
        }

        #endregion

        public int Version
        {
            get
            {
                String versionStr = m_doc.DocumentElement.GetAttribute(m_versionAtt);
                if (String.IsNullOrEmpty(versionStr))
                {
                    // -1 marks a document without a Version attribute, such as loaded text that
                    // never had one.
                    return -1;
                }
                return int.Parse(versionStr);
            }
            private set
            {
                m_doc.DocumentElement.SetAttribute(m_versionAtt, value.ToString());
            }
        }

         

        public string Text { get { return m_doc.InnerXml; } }

        public string GetPinInfo(int pinNum)
        {
            string pinNode = "pin" + pinNum;
            XmlNode node = m_doc.DocumentElement.SelectSingleNode(pinNode);
            if (node != null)
            {
                if (node.ChildNodes.Count == 0)
                {
                    return string.Empty;
                }

                string nodeString = node.ChildNodes[0].Value;

                // Only the two leading characters and the last character are removed, so "`=5`"
                // becomes "5"; without the wrapper flag the text is returned unchanged.
                if (m_addExpressionWrapper && nodeString.StartsWith("`=")) //indicating that it's a string parameter expression
                {
                    nodeString = nodeString.Remove(0, 2);
                    nodeString = nodeString.Remove(nodeString.Length - 1, 1);
                }

                return nodeString;
            }
            //doesn't exist
            return string.Empty;
        }

        public void SetPinInfo(int pinNum, string value)
        {
            string pinNode = "pin" + pinNum;
            // With the wrapper, a value of "abc" is stored as "`=abc`", the form GetPinInfo strips
            // back.
            string newNodeString = m_addExpressionWrapper ? String.Format("`={0}`", value) : value;
            XmlNode node = m_doc.DocumentElement.SelectSingleNode(pinNode);
            // A missing pin gets a new element appended to the end of the root, holding a single
            // text node.
            if (node == null)
            {
                XmlNode newDoc = m_doc.CreateNode(XmlNodeType.Element, pinNode, null);
                XmlNode newNode = m_doc.CreateNode(XmlNodeType.Text, pinNode, null);
                newNode.Value = newNodeString;
                newDoc.AppendChild(newNode);
                m_doc.DocumentElement.AppendChild(newDoc);
                return;
            }

            // An existing but empty pin element gets a text node added; otherwise only its first
            // child is overwritten below.
            if (node.ChildNodes.Count == 0)
            {
                XmlNode newNode = m_doc.CreateNode(XmlNodeType.Text, pinNode, null);
                newNode.Value = newNodeString;
                node.AppendChild(newNode);
                return;
            }

            //Existing, modify
            node.ChildNodes[0].Value = newNodeString;
        }

        public bool ContainsPinInfo(int pinNum)
        {
            string pinNode = "pin" + pinNum;
            XmlNode node = m_doc.DocumentElement.SelectSingleNode(pinNode);
            // True even for an empty pin element, for which GetPinInfo returns an empty string.
            return node != null;
        }

        XmlDocument m_doc;
        bool m_addExpressionWrapper;  
    }
}
