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

        /// <summary>A set of count bits, each set when value is not 0 (capacity is only a hint).</summary>
        public CyBitSet(int capacity, int count, int value)
        {
            m_bits = new BitArray(count, value != 0);
        }

        /// <summary>A copy of the set.</summary>
        public CyBitSet(CyBitSet other)
        {
            m_bits = new BitArray(other.m_bits);
        }

        /// <summary>How many bits are set (a PLD's inputs, a lab's product terms, as the placer counts them).</summary>
        public int Count
        {
            get { int count = 0; foreach (int index in this) count++; return count; }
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

        public void SetAt(int index, bool value)
        {
            if (value)
                SetAt(index);
            else if (index < m_bits.Length)
                m_bits[index] = false;
        }

        /// <summary>The bit (false past the end of the set).</summary>
        public bool GetAt(int index)
        {
            return index < m_bits.Length && m_bits[index];
        }

        /// <summary>Sets every bit that is set in other (growing to its length).</summary>
        public void Or(CyBitSet other)
        {
            foreach (int index in other)
                SetAt(index);
        }

        /// <summary>Keeps only the bits that are set in other too.</summary>
        public void And(CyBitSet other)
        {
            for (int i = 0; i < m_bits.Length; i++)
                m_bits[i] = m_bits[i] && other.GetAt(i);
        }

        /// <summary>How many bits are set in this set or in other.</summary>
        public int UnionWeight(CyBitSet other)
        {
            int weight = 0;
            for (int i = 0; i < Math.Max(m_bits.Length, other.m_bits.Length); i++)
                if (GetAt(i) || other.GetAt(i))
                    weight++;
            return weight;
        }

        /// <summary>How many bits are set in both sets.</summary>
        public int IntersectionWeight(CyBitSet other)
        {
            int weight = 0;
            foreach (int index in this)
                if (other.GetAt(index))
                    weight++;
            return weight;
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
    /// Numbers the items given to it 0, 1, 2, ... in the order they are added (an item added again keeps its
    /// number); MaxId is the count, so a bit set of that size holds every number.
    /// </summary>
    public class CyIdMap<T>
    {
        private readonly Dictionary<T, int> m_ids = new Dictionary<T, int>();
        private readonly List<T> m_keys = new List<T>();

        /// <summary>The item's number, numbering it when it has none.</summary>
        public int Add(T key)
        {
            int id;
            if (!m_ids.TryGetValue(key, out id))
            {
                id = m_keys.Count;
                m_ids[key] = id;
                m_keys.Add(key);
            }
            return id;
        }

        public int this[T key] { get { return m_ids[key]; } }
        public T GetKeyById(int id) { return m_keys[id]; }
        public bool ContainsKey(T key) { return m_ids.ContainsKey(key); }
        public IEnumerable<T> Keys { get { return m_keys; } }
        public int MaxId { get { return m_keys.Count; } }
    }

    /// <summary>The random numbers of a seed: the same seed gives the same numbers.</summary>
    public class CyRandom : ICyRandom
    {
        private readonly Random m_random;

        public CyRandom(uint seed)
        {
            m_random = new Random(unchecked((int)seed));
        }

        public int Next() { return m_random.Next(); }
        public int Next(int max) { return m_random.Next(max); }
        public int Next(int min, int max) { return m_random.Next(min, max); }
        public double NextDouble() { return m_random.NextDouble(); }

        /// <summary>Numbers of a seed taken from the clock (each run differs).</summary>
        public static CyRandom CreateRandomWithTimeSeed()
        {
            return new CyRandom(unchecked((uint)DateTime.Now.Ticks));
        }
    }

    /// <summary>The random numbers of a 64-bit seed: the same seed gives the same numbers.</summary>
    public class CyRandomLong : ICyRandom
    {
        private readonly Random m_random;

        public CyRandomLong(ulong seed)
        {
            m_random = new Random(unchecked((int)(seed ^ (seed >> 32))));
        }

        /// <summary>Numbers of a seed taken from the clock; seed is that seed, to repeat the run.</summary>
        public static CyRandomLong CreateRandomWithTimeSeed(out ulong seed)
        {
            seed = unchecked((ulong)DateTime.Now.Ticks);
            return new CyRandomLong(seed);
        }

        public int Next() { return m_random.Next(); }
        public int Next(int max) { return m_random.Next(max); }
        public int Next(int min, int max) { return m_random.Next(min, max); }
        public double NextDouble() { return m_random.NextDouble(); }
    }

    /// <summary>
    /// Written from its callers (022's analog and timing readers): opens a file of the install's
    /// device data (an analog routing graph, a timing library or template, a route graph) to read.
    /// </summary>
    public static class GarbeRiaFile
    {
        /// <summary>The file's stream, or null with the error when it cannot be opened.</summary>
        public static Stream ReadFile(string path, out CyErr err)
        {
            try
            {
                err = CyErr.Ok;
                return File.OpenRead(path);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                err = new CyErr("Unable to read the file '{0}': {1}", path, e.Message);
                return null;
            }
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
                    if (typeof(IXmlSerializable).IsAssignableFrom(typeof(T)))
                    {
                        // The class reads the element it writes itself (its type's GUID tag and version).
                        reader.MoveToContent();
                        T read = (T)Activator.CreateInstance(typeof(T), true);
                        ((IXmlSerializable)read).ReadXml(reader);
                        value = read;
                    }
                    else
                    {
                        value = (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                    }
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
