using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace NorleNo.Common.Base
{
    /// <summary>A fixed-size set of bits addressed by index.</summary>
    public class CyBitSet : IEnumerable<int>
    {
        private readonly BitArray m_bits;

        public CyBitSet(int size)
        {
            m_bits = new BitArray(size);
        }

        public int Count
        {
            get { return m_bits.Length; }
        }

        public bool this[int index]
        {
            get { return m_bits[index]; }
            set { m_bits[index] = value; }
        }

        public void Clear()
        {
            m_bits.SetAll(false);
        }

        /// <summary>Sets the bit, growing the set when the index is past its end.</summary>
        public void SetAt(int index)
        {
            if (index >= m_bits.Length)
            {
                m_bits.Length = index + 1;
            }
            m_bits[index] = true;
        }

        /// <summary>The indexes of the set bits, lowest first.</summary>
        public IEnumerator<int> GetEnumerator()
        {
            for (int i = 0; i < m_bits.Length; i++)
            {
                if (m_bits[i])
                {
                    yield return i;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Marks the end of an element's content while its children are read: done when the reader
    /// reaches the element's end tag (or the end of input).
    /// </summary>
    public class CyXmlSubtreeMarker
    {
        private readonly XmlReader m_reader;
        private readonly int m_depth;

        public CyXmlSubtreeMarker(XmlReader reader)
        {
            m_reader = reader;
            m_depth = reader.NodeType == XmlNodeType.EndElement ? reader.Depth + 1 : reader.Depth;
        }

        public bool IsDone()
        {
            return m_reader.EOF || (m_reader.NodeType == XmlNodeType.EndElement && m_reader.Depth < m_depth) || m_reader.Depth < m_depth;
        }
    }

    /// <summary>Resolves schema references relative to the install's dtd folder, and nothing from the network.</summary>
    public class CyXmlResolver : XmlUrlResolver
    {
        public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
        {
            if (!absoluteUri.IsFile)
            {
                throw new XmlException(string.Format("'{0}' is not a local schema.", absoluteUri));
            }
            return base.GetEntity(absoluteUri, role, ofObjectToReturn);
        }
    }

    /// <summary>Reads and writes IXmlSerializable objects to files, reporting failure as a CyErr.</summary>
    public static class CyXmlSerializer
    {
        public static CyErr Deserialize<T>(string file, out T value) where T : class
        {
            value = null;
            try
            {
                using (XmlReader reader = XmlReader.Create(file))
                {
                    value = (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                }
                return CyErr.Ok;
            }
            catch (Exception e)
            {
                Exception inner = e is InvalidOperationException && e.InnerException != null ? e.InnerException : e;
                return new CyErr(inner, "Unable to read '{0}': {1}", file, inner.Message);
            }
        }

        public static CyErr Serialize<T>(string file, T value)
        {
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                using (XmlWriter writer = XmlWriter.Create(file, settings))
                {
                    new XmlSerializer(typeof(T)).Serialize(writer, value);
                }
                return CyErr.Ok;
            }
            catch (Exception e)
            {
                return new CyErr(e, "Unable to write '{0}': {1}", file, e.Message);
            }
        }
    }

    /// <summary>A tree node that can say it must stay expanded.</summary>
    public interface ICyTreeNode
    {
        bool IsCollapsible { get; }
    }

    /// <summary>Marks a dictionary type whose keys may refer back to the dictionary.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public class CySortedDictionaryCyclesAreOkay : Attribute
    {
        public static bool HasAttribute(object dict)
        {
            return dict != null && Attribute.IsDefined(dict.GetType(), typeof(CySortedDictionaryCyclesAreOkay));
        }
    }

    /// <summary>
    /// Checks, while a dictionary is stored, that no key is the dictionary itself (a cycle the
    /// stored form cannot hold), unless cycles are allowed for it.
    /// </summary>
    public class CyDictCycleCheckHelper<TKey>
    {
        private readonly object m_dict;

        private CyDictCycleCheckHelper(object dict)
        {
            m_dict = dict;
        }

        public static CyDictCycleCheckHelper<TKey> Create(CyArchiver ar, Func<object, bool> cyclesOk, object dict)
        {
            return cyclesOk(dict) ? null : new CyDictCycleCheckHelper<TKey>(dict);
        }

        public void DoCheck(TKey key)
        {
            if (ReferenceEquals(key, m_dict))
            {
                throw new InvalidOperationException("A dictionary key refers to the dictionary itself.");
            }
        }
    }
}

namespace NorleNo.Common.Base.Controls
{
    /// <summary>Folder picker with the project's defaults.</summary>
    public class CyFolderBrowserDialog : IDisposable
    {
        private readonly FolderBrowserDialog m_dialog = new FolderBrowserDialog();

        public string SelectedPath
        {
            get { return m_dialog.SelectedPath; }
            set { m_dialog.SelectedPath = value ?? string.Empty; }
        }

        public string Description
        {
            get { return m_dialog.Description; }
            set { m_dialog.Description = value ?? string.Empty; }
        }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            return m_dialog.ShowDialog(owner);
        }

        public void Dispose()
        {
            m_dialog.Dispose();
        }
    }
}

namespace NorleNo.Common.Base
{
    /// <summary>System.IO.Path operations that report failure as a CyErr.</summary>
    public static class CyBasicPath
    {
        public static CyErr Combine(string path1, string path2, out string combined)
        {
            try
            {
                combined = System.IO.Path.Combine(path1, path2);
                return CyErr.Ok;
            }
            catch (Exception e)
            {
                combined = string.Empty;
                return new CyErr(e, "Unable to combine '{0}' and '{1}': {2}", path1, path2, e.Message);
            }
        }

        public static CyErr GetFullPath(string path, out string fullPath)
        {
            try
            {
                fullPath = System.IO.Path.GetFullPath(path);
                return CyErr.Ok;
            }
            catch (Exception e)
            {
                fullPath = string.Empty;
                return new CyErr(e, "Invalid path '{0}': {1}", path, e.Message);
            }
        }
    }
}
