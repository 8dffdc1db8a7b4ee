using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace NorleNo.Common.Base
{
    /// <summary>Lookup by key without throwing.</summary>
    public interface ICyTryGet<TKey, TVal>
    {
        bool TryGetValue(TKey key, out TVal value);
    }

    /// <summary>The project's growable array.</summary>
    [CySerializable(Version = 1)]
    /// <summary>A bag: items counted with their repeats; UniqueCount is the number of different items.</summary>
    public class CyBag<T>
    {
        private readonly Dictionary<T, int> m_counts = new Dictionary<T, int>();

        public CyBag() { }

        /// <summary>A copy of the bag.</summary>
        public CyBag(CyBag<T> other)
        {
            m_counts = new Dictionary<T, int>(other.m_counts);
        }

        /// <summary>Adds every item of the other bag, with its repeats.</summary>
        public void Add(CyBag<T> other)
        {
            foreach (KeyValuePair<T, int> item in other.m_counts)
                for (int i = 0; i < item.Value; i++)
                    Add(item.Key);
        }

        /// <summary>Takes out every item of the other bag, with its repeats.</summary>
        public void Remove(CyBag<T> other)
        {
            foreach (KeyValuePair<T, int> item in other.m_counts)
                for (int i = 0; i < item.Value; i++)
                    Remove(item.Key);
        }

        public void Add(T item)
        {
            int n;
            m_counts.TryGetValue(item, out n);
            m_counts[item] = n + 1;
        }

        /// <summary>Whether the item is in the bag.</summary>
        public bool Contains(T item)
        {
            return m_counts.ContainsKey(item);
        }

        /// <summary>Takes one repeat of the item out (false when it is not in the bag).</summary>
        public bool Remove(T item)
        {
            int n;
            if (!m_counts.TryGetValue(item, out n))
                return false;
            if (n == 1)
                m_counts.Remove(item);
            else
                m_counts[item] = n - 1;
            return true;
        }

        public int UniqueCount { get { return m_counts.Count; } }
        public int Count(T item) { int n; return m_counts.TryGetValue(item, out n) ? n : 0; }
    }

    /// <summary>A GUID as the design database keeps it.</summary>
    [CySerializable]
    public class CyGuid : IEquatable<CyGuid>
    {
        public CyGuid(Guid guid) { Guid = guid; }

        public Guid Guid { get; private set; }

        public bool Equals(CyGuid other) { return other != null && other.Guid == Guid; }
        public override bool Equals(object obj) { return Equals(obj as CyGuid); }
        public override int GetHashCode() { return Guid.GetHashCode(); }
        public override string ToString() { return Guid.ToString("B").ToUpperInvariant(); }
    }

    public class CyVector<T> : List<T>, ICyEnumerable<T>, IEquatable<CyVector<T>>
    {
        public CyVector() { }

        /// <summary>The items that are not null.</summary>
        public IEnumerable<T> NonNull { get { return this.Where(x => x != null); } }
        public CyVector(int capacity) : base(capacity) { }
        public CyVector(IEnumerable<T> items) : base(items) { }

        /// <summary>The index of the last item (-1 when empty).</summary>
        public int MaxIndex { get { return Count - 1; } }

        public void SwapAt(int i, int j)
        {
            T item = this[i];
            this[i] = this[j];
            this[j] = item;
        }

        /// <summary>Shuffles the items in place, each order equally likely for the random numbers given.</summary>
        public void Permute(ICyRandom random)
        {
            for (int i = Count - 1; i > 0; i--)
                SwapAt(i, random.Next(i + 1));
        }

        /// <summary>Grows the vector with default items, or cuts it, to the count.</summary>
        public void SetSize(int count)
        {
            if (count < Count)
                RemoveRange(count, Count - count);
            while (Count < count)
                Add(default(T));
        }

        /// <summary>A copy of src whose items are copies too where they can copy themselves.</summary>
        /// <summary>Removes every item equal to the value; whether there was one.</summary>
        public bool RemoveValue(T value)
        {
            return RemoveAll(item => Equals(item, value)) > 0;
        }

        public static CyVector<T> Clone(CyVector<T> src)
        {
            if (src == null)
            {
                return null;
            }
            CyVector<T> copy = new CyVector<T>(src.Count);
            foreach (T item in src)
            {
                ICloneable cloneable = item as ICloneable;
                copy.Add(cloneable != null ? (T)cloneable.Clone() : item);
            }
            return copy;
        }

        /// <summary>Equal when both hold equal items in the same order.</summary>
        public bool Equals(CyVector<T> other)
        {
            return other != null && System.Linq.Enumerable.SequenceEqual(this, other);
        }
    }

    /// <summary>The project's hash dictionary.</summary>
    [CySerializable(Version = 1)]
    public class CyDictionary<TKey, TVal> : Dictionary<TKey, TVal>, ICyTryGet<TKey, TVal>
    {
        public CyDictionary() { }
        public CyDictionary(IEqualityComparer<TKey> comparer) : base(comparer) { }
        public CyDictionary(int capacity) : base(capacity) { }
        public CyDictionary(IDictionary<TKey, TVal> items) : base(items) { }

        /// <summary>Adds the other dictionary's entries (a key already here is an error, as in Add).</summary>
        public void Append(IDictionary<TKey, TVal> other)
        {
            foreach (KeyValuePair<TKey, TVal> kv in other)
            {
                Add(kv.Key, kv.Value);
            }
        }

        public void AddOrReplace(TKey key, TVal value)
        {
            this[key] = value;
        }

        /// <summary>A copy of the dictionary (same comparer); the values are shared, not copied.</summary>
        public CyDictionary<TKey, TVal> ShallowClone()
        {
            var result = new CyDictionary<TKey, TVal>(Comparer);
            foreach (KeyValuePair<TKey, TVal> kv in this)
            {
                result.Add(kv.Key, kv.Value);
            }
            return result;
        }
    }

    /// <summary>The project's hash set.</summary>
    [CySerializable(Version = 1)]
    /// <summary>A hash set (with the comparer given).</summary>
    public class CyHashSet<T> : HashSet<T>
    {
        public CyHashSet()
        {
        }

        public CyHashSet(IEqualityComparer<T> comparer) : base(comparer)
        {
        }
    }

    public class CySet<T> : HashSet<T>
    {
        public CySet() { }
        public CySet(IEnumerable<T> items) : base(items) { }
        public CySet(IEqualityComparer<T> comparer) : base(comparer) { }

        public void AddRange(IEnumerable<T> items)
        {
            UnionWith(items);
        }

        /// <summary>The item at this place in the set's order (its items sorted; items that do not compare, in the set's own order).
        /// Setting it puts the value in place of the item there.</summary>
        public T this[int index]
        {
            get { return Ordered().ElementAt(index); }
            set
            {
                Remove(this[index]);
                Add(value);
            }
        }

        /// <summary>The place of the item in the set's order (-1 when the set does not hold it).</summary>
        public int IndexOf(T item)
        {
            int i = 0;
            foreach (T x in Ordered())
            {
                if (Comparer.Equals(x, item))
                    return i;
                i++;
            }
            return -1;
        }

        private IEnumerable<T> Ordered()
        {
            bool comparable = typeof(IComparable<T>).IsAssignableFrom(typeof(T)) || typeof(IComparable).IsAssignableFrom(typeof(T));
            return comparable ? this.OrderBy(x => x, Comparer<T>.Default) : (IEnumerable<T>)this;
        }

        public void RemoveAt(int index)
        {
            Remove(this[index]);
        }

        /// <summary>The items as a vector, in the set's order.</summary>
        public CyVector<T> GetInternalVectorRepresentation()
        {
            return new CyVector<T>(this.OrderBy(x => x, Comparer<T>.Default));
        }
    }

    public static class CySet
    {
        /// <summary>A set of copies of the set's items (each its own Clone), in the same order.</summary>
        public static CySet<T> Clone<T>(CySet<T> set) where T : ICyCloneable<T>
        {
            return new CySet<T>(set.Select(x => x.Clone()));
        }
    }

    public static class CyDictionaryExtensions
    {
        /// <summary>Adds value to the list kept under key, making the list on first use.</summary>
        public static void AddToList<TKey, TVal>(this IDictionary<TKey, List<TVal>> dict, TKey key, TVal value)
        {
            List<TVal> list;
            if (!dict.TryGetValue(key, out list))
            {
                list = new List<TVal>();
                dict[key] = list;
            }
            list.Add(value);
        }

        /// <summary>The value under key, made by create (and kept) when there is none.</summary>
        public static TVal GetOrCreateEntry<TKey, TVal>(this IDictionary<TKey, TVal> dict, TKey key, Func<TVal> create)
        {
            TVal value;
            if (!dict.TryGetValue(key, out value))
            {
                value = create();
                dict[key] = value;
            }
            return value;
        }

        public static TVal GetOrCreateEntry<TKey, TVal>(this IDictionary<TKey, TVal> dict, TKey key) where TVal : new()
        {
            return dict.GetOrCreateEntry(key, () => new TVal());
        }

        /// <summary>Adds value to the set kept under key, making the set on first use.</summary>
        public static void AddToList<TKey, TVal>(this IDictionary<TKey, HashSet<TVal>> dict, TKey key, TVal value)
        {
            dict.GetOrCreateEntry(key).Add(value);
        }

        public static void AddRangeToList<TKey, TVal>(this IDictionary<TKey, HashSet<TVal>> dict, TKey key, IEnumerable<TVal> values)
        {
            dict.GetOrCreateEntry(key).UnionWith(values);
        }

        /// <summary>Removes value from the list kept under key, and the key once its list is empty.</summary>
        public static void RemoveFromList<TKey, TVal>(this IDictionary<TKey, List<TVal>> dict, TKey key, TVal value)
        {
            List<TVal> list;
            if (dict.TryGetValue(key, out list) && list.Remove(value) && list.Count == 0)
            {
                dict.Remove(key);
            }
        }

        /// <summary>Adds value to the vector kept under key, making the vector on first use.</summary>
        public static void AddToList<TKey, TVal>(this IDictionary<TKey, CyVector<TVal>> dict, TKey key, TVal value)
        {
            CyVector<TVal> list;
            if (!dict.TryGetValue(key, out list))
            {
                list = new CyVector<TVal>();
                dict[key] = list;
            }
            list.Add(value);
        }
    }

    /// <summary>Value comparison of two object graphs, remembering the pairs already compared.</summary>
    public interface ICyValueEquals
    {
        bool ValueEquals(object other, CyValueEqualsState state);
    }

    public class CyValueEqualsState
    {
        private readonly HashSet<KeyValuePair<object, object>> m_compared = new HashSet<KeyValuePair<object, object>>();

        /// <summary>False when the pair was already being compared (a cycle counts as equal).</summary>
        public bool Enter(object a, object b)
        {
            return m_compared.Add(new KeyValuePair<object, object>(a, b));
        }
    }

    /// <summary>A node or an edge of a graph (a route holds both).</summary>
    public abstract class CyGraphComponent
    {
    }

    /// <summary>A node of a hyper-graph: its id (0..n-1) and the hyper-edges it is on.</summary>
    public class CyHGraphNode<N, E> : CyGraphComponent
    {
        internal CyHGraphNode(int id, N data)
        {
            Id = id;
            Data = data;
            Edges = new List<CyHGraphEdge<N, E>>();
        }

        public int Id { get; internal set; }
        public N Data { get; set; }
        public List<CyHGraphEdge<N, E>> Edges { get; private set; }
    }

    /// <summary>A hyper-edge: joins any number of nodes.</summary>
    public class CyHGraphEdge<N, E> : CyGraphComponent
    {
        internal CyHGraphEdge(E data)
        {
            Data = data;
            Nodes = new List<CyHGraphNode<N, E>>();
        }

        public E Data { get; set; }
        public List<CyHGraphNode<N, E>> Nodes { get; private set; }
        /// <summary>The edge's number in its graph.</summary>
        public int Id { get; internal set; }
        /// <summary>How much cutting the edge costs (0 counts as 1 for the partitioners).</summary>
        public int Weight { get; set; }
    }

    public class CyHyperGraph<N, E>
    {
        public CyHyperGraph()
        {
            Nodes = new CyVector<CyHGraphNode<N, E>>();
            Edges = new CyVector<CyHGraphEdge<N, E>>();
        }

        public CyVector<CyHGraphNode<N, E>> Nodes { get; private set; }
        public CyVector<CyHGraphEdge<N, E>> Edges { get; private set; }

        public CyHGraphNode<N, E> AddNode(N data)
        {
            CyHGraphNode<N, E> node = new CyHGraphNode<N, E>(Nodes.Count, data);
            Nodes.Add(node);
            return node;
        }

        public CyHGraphEdge<N, E> AddEdge(E data, params CyHGraphNode<N, E>[] nodes)
        {
            CyHGraphEdge<N, E> edge = new CyHGraphEdge<N, E>(data) { Id = Edges.Count };
            foreach (CyHGraphNode<N, E> node in nodes)
            {
                edge.Nodes.Add(node);
                node.Edges.Add(edge);
            }
            Edges.Add(edge);
            return edge;
        }

        public CyHGraphEdge<N, E> AddEdge(E data, IEnumerable<CyHGraphNode<N, E>> nodes)
        {
            return AddEdge(data, nodes.ToArray());
        }

        /// <summary>Node and edge data that Print writes (by their ToString).</summary>
        public abstract class PrintData
        {
        }

        /// <summary>
        /// Writes each node with its data and each edge with its data and its nodes' names
        /// (nodeName's, or the node's data when null).
        /// </summary>
        public void Print(TextWriter output, Func<CyHGraphNode<N, E>, string> nodeName)
        {
            Func<CyHGraphNode<N, E>, string> name = nodeName ?? (n => string.Format("{0}", n.Data));
            output.WriteLine("Nodes: {0}", Nodes.Count);
            foreach (CyHGraphNode<N, E> node in Nodes)
            {
                output.WriteLine("  {0}: {1}", node.Id, name(node));
            }
            output.WriteLine("Edges: {0}", Edges.Count);
            foreach (CyHGraphEdge<N, E> edge in Edges)
            {
                output.WriteLine("  {0}: {1} -> {2}", edge.Id, edge.Data, string.Join(" ", edge.Nodes.Select(name)));
            }
        }

        /// <summary>
        /// Sorts the edges and the nodes (the graph's lists and each node's and edge's own) by the
        /// comparisons, and numbers them again in that order, so that walks over the graph do not
        /// depend on the order it was built in.
        /// </summary>
        public void OrderNodesEdges(Comparison<CyHGraphEdge<N, E>> compareEdges, Comparison<CyHGraphNode<N, E>> compareNodes)
        {
            Edges.Sort(compareEdges);
            Nodes.Sort(compareNodes);
            for (int i = 0; i < Nodes.Count; i++)
            {
                Nodes[i].Id = i;
                Nodes[i].Edges.Sort(compareEdges);
            }
            for (int i = 0; i < Edges.Count; i++)
            {
                Edges[i].Id = i;
                Edges[i].Nodes.Sort(compareNodes);
            }
        }

        /// <summary>An edge joining the nodes whose numbers are set in the bit set.</summary>
        public CyHGraphEdge<N, E> AddEdge(E data, CyBitSet nodeIds)
        {
            return AddEdge(data, nodeIds.Select(id => Nodes[id]).ToArray());
        }
    }

    /// <summary>An object whose changes can be undone through its host.</summary>
    public interface ICyUndoObj
    {
        ICyUndoObj UndoInsert(ICyUndoHost host);
        ICyUndoObj UndoRemove(ICyUndoHost host);
        ICyUndoObj UndoModify(ICyUndoHost host);
        ICyUndoObj CopyForUndo();
        void RemoveFromHost(ICyUndoHost host);
        int UndoObjId { get; set; }
        ICyUndoHost UndoHost { get; set; }
        void SetIsModified();
    }

    /// <summary>Holds undoable objects and records their changes.</summary>
    public interface ICyUndoHost
    {
        void SetIsModified(ICyUndoObj obj);
    }

    /// <summary>A host that puts back (UndoInsert) or takes out (UndoRemove) objects of type T.</summary>
    public interface ICyUndoHost<T> : ICyUndoHost
    {
        T UndoInsert(T obj);
        T UndoRemove(T obj);
        /// <summary>Makes obj the live copy and hands back the one it replaces.</summary>
        T UndoModify(T obj);
    }

    /// <summary>Data an undo step keeps; it copies itself, since the live data changes in place.</summary>
    public interface ICyUndoData
    {
        ICyUndoData CopyForUndo();
    }

    /// <summary>What undoing and redoing a step does with its data in the data's owner.</summary>
    public interface ICyUndoAction<Tdata, Ttag> where Tdata : ICyUndoData
    {
        void RemoveItem(Tdata data, Ttag tag);
        void InsertItem(Tdata data, Ttag tag);
        void UpdateItem(Tdata activeData, Tdata data, Ttag tag);
    }

    /// <summary>
    /// Undo and redo of modifications: AboutToModify keeps a copy of the live data before it
    /// changes; Undo hands that copy back through the action's UpdateItem (it becomes the live
    /// data) and keeps a copy of what was live for Redo. A new modification clears the redo steps.
    /// </summary>
    public class CyUndoMgr<T> where T : ICyUndoData
    {
        private readonly Stack<CyUndoItem<T, object>> m_undo = new Stack<CyUndoItem<T, object>>();
        private readonly Stack<CyUndoItem<T, object>> m_redo = new Stack<CyUndoItem<T, object>>();
        private T m_active;

        public void AboutToModify(ICyUndoAction<T, object> action, T data)
        {
            m_undo.Push(new CyUndoItem<T, object>(CyUndoOperation.Modify, action, (T)data.CopyForUndo(), null, true));
            m_redo.Clear();
            m_active = data;
        }

        public bool CanUndo()
        {
            return m_undo.Count > 0;
        }

        public bool CanRedo()
        {
            return m_redo.Count > 0;
        }

        public void Undo()
        {
            Move(m_undo, m_redo);
        }

        public void Redo()
        {
            Move(m_redo, m_undo);
        }

        private void Move(Stack<CyUndoItem<T, object>> from, Stack<CyUndoItem<T, object>> to)
        {
            if (from.Count == 0)
            {
                return;
            }
            CyUndoItem<T, object> step = from.Pop();
            to.Push(new CyUndoItem<T, object>(step.Op, step.Action, (T)m_active.CopyForUndo(), step.Tag, step.IsModified));
            step.Action.UpdateItem(m_active, step.Data, step.Tag);
            m_active = step.Data;
        }

        public void Clear()
        {
            m_undo.Clear();
            m_redo.Clear();
            m_active = default(T);
        }
    }

    /// <summary>A project, as a marker that refresh tickets and messages can carry.</summary>
    public interface IBrileVikMarker
    {
    }

    /// <summary>A named property value set exported from and imported into an editor.</summary>
    /// <summary>
    /// The properties of several objects' bags taken together: a meta property stands for the
    /// properties of one name that every bag has.
    /// </summary>
    public class CyMetaPropBag : System.ComponentModel.CustomTypeDescriptor
    {
        private readonly List<CyPropBag> m_bags = new List<CyPropBag>();

        public void Add(CyPropBag bag)
        {
            m_bags.Add(bag);
        }

        /// <summary>How many bags are taken together.</summary>
        public int Count
        {
            get { return m_bags.Count; }
        }

        /// <summary>The category the properties of several bags are shown under (each bag's own category when null).</summary>
        public string MultipleCatetgoriesText { get; set; }

        /// <summary>How many property names all the bags have.</summary>
        public int MetaPropCount
        {
            get { return GetMetaProps().Count; }
        }

        /// <summary>The properties of every name that each bag has, the properties of one name together.</summary>
        private List<List<CyPropDescriptor>> GetMetaProps()
        {
            var metaProps = new List<List<CyPropDescriptor>>();
            if (m_bags.Count > 0)
            {
                foreach (CyPropDescriptor prop in m_bags[0])
                {
                    List<CyPropDescriptor> props = m_bags.ConvertAll(bag => bag.Find(prop.InsensitiveName));
                    if (!props.Contains(null))
                    {
                        metaProps.Add(props);
                    }
                }
            }
            return metaProps;
        }

        /// <summary>One bag's properties as they are; of several, a meta property for each name they all have.</summary>
        public override System.ComponentModel.PropertyDescriptorCollection GetProperties()
        {
            if (m_bags.Count == 1)
            {
                return m_bags[0].GetProperties();
            }
            return new System.ComponentModel.PropertyDescriptorCollection(
                GetMetaProps().ConvertAll(props => (System.ComponentModel.PropertyDescriptor)new CyMetaPropDescriptor(props, MultipleCatetgoriesText)).ToArray());
        }

        public override System.ComponentModel.PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }

        public override object GetPropertyOwner(System.ComponentModel.PropertyDescriptor pd)
        {
            return this;
        }

        /// <summary>The properties of one name in several bags: their value when they agree (else none), a new value set in each.</summary>
        private class CyMetaPropDescriptor : System.ComponentModel.PropertyDescriptor
        {
            private readonly List<CyPropDescriptor> m_props;
            private readonly string m_category;

            public CyMetaPropDescriptor(List<CyPropDescriptor> props, string category) : base(props[0].Name, null)
            {
                m_props = props;
                m_category = category;
            }

            public override string Category { get { return m_category ?? m_props[0].Category; } }
            public override string Description { get { return m_props[0].Description; } }
            public override System.ComponentModel.TypeConverter Converter { get { return m_props[0].Converter; } }
            public override object GetEditor(Type editorBaseType) { return m_props[0].GetEditor(editorBaseType); }
            public override Type ComponentType { get { return typeof(CyMetaPropBag); } }
            public override Type PropertyType { get { return m_props[0].PropertyType; } }
            public override bool IsReadOnly { get { return m_props.Exists(p => p.IsReadOnly); } }
            public override bool CanResetValue(object component) { return false; }
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) { return false; }

            public override object GetValue(object component)
            {
                object value = m_props[0].GetValue(null);
                return m_props.TrueForAll(p => Equals(p.GetValue(null), value)) ? value : null;
            }

            public override void SetValue(object component, object value)
            {
                m_props.ForEach(p => p.SetValue(null, value));
                OnValueChanged(component, EventArgs.Empty);
            }
        }
    }

    /// <summary>Named properties; a property grid shows the bag as an object with these properties.</summary>
    public class CyPropBag : System.ComponentModel.CustomTypeDescriptor, IEnumerable<CyPropDescriptor>
    {
        private readonly List<CyPropDescriptor> m_props = new List<CyPropDescriptor>();

        public CyPropBag()
        {
        }

        public CyPropBag(string localizedName)
        {
            LocalizedName = localizedName;
        }

        /// <summary>The property of that (case-insensitive) name, or null.</summary>
        public CyPropDescriptor this[string name]
        {
            get { return Find(name); }
        }

        public IEnumerable<CyPropDescriptor> Properties
        {
            get { return m_props; }
        }

        public override System.ComponentModel.PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }

        public override object GetPropertyOwner(System.ComponentModel.PropertyDescriptor pd)
        {
            return this;
        }

        /// <summary>The name the bag is shown under.</summary>
        public string LocalizedName { get; set; }

        public int Count { get { return m_props.Count; } }

        /// <summary>Whether any property's value was changed.</summary>
        public bool HaveAnyValuesChanged()
        {
            return m_props.Exists(p => p.ValueChanged());
        }

        public void AddProp(CyPropDescriptor prop)
        {
            m_props.Add(prop);
        }

        /// <summary>A copy of the bag, each property with its own value: editing one bag leaves the other as it is.</summary>
        public CyPropBag Clone()
        {
            CyPropBag copy = new CyPropBag(LocalizedName);
            foreach (CyPropDescriptor prop in m_props)
            {
                copy.AddProp(prop.CopyProp());
            }
            return copy;
        }

        /// <summary>The property of that (case-insensitive) name, or null.</summary>
        public CyPropDescriptor Find(string name)
        {
            return m_props.Find(p => string.Equals(p.InsensitiveName, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public void SetPropertyValue(string name, object value)
        {
            CyPropDescriptor prop = Find(name);
            if (prop != null)
            {
                prop.SetValue(null, value);
            }
        }

        public string GetPropertyAsString(string name)
        {
            CyPropDescriptor prop = Find(name);
            object value = prop == null ? null : prop.GetValue(null);
            return value == null ? null : value.ToString();
        }

        public override System.ComponentModel.PropertyDescriptorCollection GetProperties()
        {
            return new System.ComponentModel.PropertyDescriptorCollection(m_props.ToArray());
        }

        public IEnumerator<CyPropDescriptor> GetEnumerator()
        {
            return m_props.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>Describes one editable property.</summary>
    public class CyPropDescriptor : System.ComponentModel.PropertyDescriptor, ICyPropDescriptorValidate
    {
        protected object m_value;
        private readonly Type m_type;
        private readonly string m_description;
        private readonly string m_category;
        private readonly System.Drawing.Design.UITypeEditor m_editor;
        private readonly System.ComponentModel.TypeConverter m_converter;
        private readonly CyPropValidator m_validator;
        private readonly CySerializationMode m_serialMode;
        private bool m_readOnly;

        /// <summary>A copy of the property and its value.</summary>
        internal CyPropDescriptor CopyProp()
        {
            return (CyPropDescriptor)MemberwiseClone();
        }

        public CyPropDescriptor(string name, Type type) : base(name, null)
        {
            m_type = type;
            InsensitiveName = name;
        }

        public CyPropDescriptor(string name, object value, string descr, string category, string insenName)
            : this(value.GetType(), name, value, descr, category, null, null, null, false, null, CySerializationMode.STANDARD, insenName)
        {
        }

        public CyPropDescriptor(string name, object value, string descr, string category, string insenName, bool readOnly)
            : this(value.GetType(), name, value, descr, category, null, null, null, readOnly, null, CySerializationMode.STANDARD, insenName)
        {
        }

        public CyPropDescriptor(Type type, string name, object value, string descr, string category, string insenName)
            : this(type, name, value, descr, category, null, null, null, false, null, CySerializationMode.STANDARD, insenName)
        {
        }

        public CyPropDescriptor(string name, object value, string descr, string category,
            System.Drawing.Design.UITypeEditor editor, System.ComponentModel.TypeConverter converter, string insenName)
            : this(value.GetType(), name, value, descr, category, editor, converter, null, false, null, CySerializationMode.STANDARD, insenName)
        {
        }

        public CyPropDescriptor(string name, object value, string descr, string category, CyPropValidator validator, string insenName)
            : this(value.GetType(), name, value, descr, category, null, null, validator, false, null, CySerializationMode.STANDARD, insenName)
        {
        }

        /// <summary>A property whose value is one of the choices (offered in the grid's list).</summary>
        public CyPropDescriptor(string name, object value, string descr, string category,
            System.Drawing.Design.UITypeEditor editor, bool readOnly, string[] choices, string insenName)
            : this(value.GetType(), name, value, descr, category, editor, choices == null ? null : new CyChoiceConverter(choices),
                  null, readOnly, null, CySerializationMode.STANDARD, insenName)
        {
        }

        /// <summary>The full form with the editor the grid opens given as any object (used when it is a UITypeEditor).</summary>
        public CyPropDescriptor(Type type, string name, object value, string descr, string category,
            object editor, System.ComponentModel.TypeConverter converter, CyPropValidator validator, bool readOnly,
            Attribute[] attributes, CySerializationMode mode, string insenName, bool changed)
            : this(type, name, value, descr, category, editor as System.Drawing.Design.UITypeEditor, converter, validator, readOnly, attributes, mode, insenName)
        {
            m_valueSet = changed;
        }

        private class CyChoiceConverter : System.ComponentModel.StringConverter
        {
            private readonly string[] m_choices;

            public CyChoiceConverter(string[] choices)
            {
                m_choices = choices;
            }

            public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context) { return true; }

            public override StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
            {
                return new StandardValuesCollection(m_choices);
            }
        }

        /// <summary>The value as text (a bool as True or False); false when the property holds no value.</summary>
        public bool GetValueAsString(ref string value)
        {
            value = m_value == null ? string.Empty : Converter.ConvertToInvariantString(m_value);
            return m_value != null;
        }

        /// <summary>
        /// A property whose value is one of the allowed values (offered in the grid's list, nothing else when
        /// exclusive); any value when none are given.
        /// </summary>
        public CyPropDescriptor(Type type, string name, object value, string descr, string category,
            System.Drawing.Design.UITypeEditor editor = null, System.ComponentModel.TypeConverter typeConverter = null,
            CyPropValidator validator = null, bool exclusive = true, System.Collections.IEnumerable allowedVals = null,
            CySerializationMode mode = CySerializationMode.STANDARD, string insensitiveName = null)
            : this(type, name, value, descr, category, editor, typeConverter, validator, false, null, mode, insensitiveName)
        {
            ValueSet = allowedVals;
            Exclusive = exclusive;
        }

        /// <summary>The values the property may take; null when any value of its type may be given.</summary>
        public System.Collections.IEnumerable ValueSet { get; private set; }

        /// <summary>Whether only the allowed values may be given.</summary>
        public bool Exclusive { get; private set; }

        /// <summary>
        /// Sets the value from its text, converted to the property's type; as the initial value (not
        /// counted as a change) when initial.
        /// </summary>
        public CyErr SetValueFromString(string text, bool initial)
        {
            object value;
            try
            {
                value = m_type == typeof(string) ? text : Converter.ConvertFromInvariantString(text ?? string.Empty);
            }
            catch (Exception e)
            {
                return new CyErr(e.Message);
            }
            if (initial)
            {
                m_value = value;
            }
            else
            {
                SetValue(null, value);
            }
            return CyErr.OK;
        }

        public CyPropDescriptor(string name, object value, string descr, string category, CyPropValidator validator, string insenName, bool readOnly)
            : this(value.GetType(), name, value, descr, category, null, null, validator, readOnly, null, CySerializationMode.STANDARD, insenName)
        {
        }

        public CyPropDescriptor(Type type, string name, object value, string descr, string category,
            System.Drawing.Design.UITypeEditor editor, System.ComponentModel.TypeConverter converter, string insenName)
            : this(type, name, value, descr, category, editor, converter, null, false, null, CySerializationMode.STANDARD, insenName)
        {
        }

        /// <summary>
        /// The full form: the value's type, the name shown, its value, description and category,
        /// the editor and converter the property grid uses (null for the type's own), the check a
        /// new value must pass, whether it is read-only, extra attributes, how it is saved and the
        /// case-insensitive name it is looked up by.
        /// </summary>
        public CyPropDescriptor(Type type, string name, object value, string descr, string category,
            System.Drawing.Design.UITypeEditor editor, System.ComponentModel.TypeConverter converter,
            CyPropValidator validator, bool readOnly, Attribute[] attributes, CySerializationMode mode, string insenName)
            : base(name, attributes)
        {
            m_type = type;
            m_value = value;
            m_description = descr;
            m_category = category;
            m_editor = editor;
            m_converter = converter;
            m_validator = validator;
            m_readOnly = readOnly;
            m_serialMode = mode;
            InsensitiveName = insenName ?? name;
        }

        /// <summary>The name the property is looked up by, whatever its display name.</summary>
        public string InsensitiveName { get; private set; }

        /// <summary>Compares an edited value with the old one; null for Equals.</summary>
        public System.Collections.IEqualityComparer EqualityComparer { get; set; }

        public CySerializationMode SerializationMode { get { return m_serialMode; } }

        public void SetReadOnly(bool readOnly)
        {
            m_readOnly = readOnly;
        }

        public override string Description { get { return m_description ?? base.Description; } }
        public override string Category { get { return m_category ?? base.Category; } }
        public override System.ComponentModel.TypeConverter Converter { get { return m_converter ?? base.Converter; } }

        public override object GetEditor(Type editorBaseType)
        {
            if (m_editor != null && editorBaseType.IsInstanceOfType(m_editor))
            {
                return m_editor;
            }
            return base.GetEditor(editorBaseType);
        }

        public override Type PropertyType { get { return m_type; } }
        public override Type ComponentType { get { return typeof(object); } }
        public override bool IsReadOnly { get { return m_readOnly; } }
        public override bool CanResetValue(object component) { return false; }
        public override void ResetValue(object component) { }
        public override bool ShouldSerializeValue(object component) { return false; }
        public override object GetValue(object component) { return m_value; }
        public override void SetValue(object component, object value)
        {
            if (!m_valueSet)
            {
                m_originalValue = m_value;
                m_valueSet = true;
            }
            m_value = value;
            OnValueChanged(component, EventArgs.Empty);
        }

        private object m_originalValue;
        private bool m_valueSet;

        /// <summary>Whether a value set since the descriptor was made differs from the value it was made with.</summary>
        public bool ValueChanged()
        {
            if (!m_valueSet)
            {
                return false;
            }
            return EqualityComparer != null ? !EqualityComparer.Equals(m_originalValue, m_value) : !Equals(m_originalValue, m_value);
        }

        /// <summary>Passes when there is no validator, else as the validator says.</summary>
        public bool ValidateValue(System.ComponentModel.PropertyDescriptor pd, object value, out string msg)
        {
            msg = string.Empty;
            return m_validator == null || m_validator(pd, value, out msg);
        }
    }

    /// <summary>
    /// Simulated annealing over a solution. At each temperature the inner move limit's number of
    /// random moves is tried: one that does not raise the cost is kept, one that raises it is kept
    /// with the probability the probability function gives for its cost change; then the schedule
    /// gives the next temperature and the solution is told. It stops after the given number of
    /// temperature changes, at the freezing point, when the solution has no move to give (a null
    /// move), or when aborted. A solution is either one that prices a move (Cost(move) is the cost
    /// the move would give; ApplyMove keeps it) or a stateful one (TryMove makes the move and
    /// gives its cost change; Accept or Reject follows).
    /// </summary>
    public class CySimAnnealer<MoveType>
    {
        public delegate int InnerMoveLimitDel(CySimAnnealer<MoveType> annealer);
        public delegate double ProbDistDel(CySimAnnealer<MoveType> annealer, double costChange);
        public delegate double Schedule(CySimAnnealer<MoveType> annealer);
        public delegate void StatsDel(CySimAnnealer<MoveType> annealer);

        private readonly int m_maxTempChanges;
        private readonly ICySimAnnealSoln<MoveType> m_soln;
        private readonly ICySimAnnealStatefulSoln<MoveType> m_statefulSoln;
        private readonly InnerMoveLimitDel m_innerMoveLimit;
        private readonly ProbDistDel m_probDist;
        private readonly Schedule m_schedule;
        private readonly ICyRandom m_random;
        private bool m_aborted;

        public CySimAnnealer(int maxTempChanges, double initialTemp, double freezingPoint,
            ICySimAnnealSoln<MoveType> soln, InnerMoveLimitDel innerMoveLimit, ProbDistDel probDist,
            Schedule schedule, uint seed = 0)
            : this(maxTempChanges, initialTemp, freezingPoint, innerMoveLimit, probDist, schedule, seed)
        {
            m_soln = soln;
        }

        public CySimAnnealer(int maxTempChanges, double initialTemp, double freezingPoint,
            ICySimAnnealStatefulSoln<MoveType> soln, InnerMoveLimitDel innerMoveLimit, ProbDistDel probDist,
            Schedule schedule, uint seed = 0)
            : this(maxTempChanges, initialTemp, freezingPoint, innerMoveLimit, probDist, schedule, seed)
        {
            m_statefulSoln = soln;
            soln.Annealer = this;
        }

        private CySimAnnealer(int maxTempChanges, double initialTemp, double freezingPoint,
            InnerMoveLimitDel innerMoveLimit, ProbDistDel probDist, Schedule schedule, uint seed)
        {
            m_maxTempChanges = maxTempChanges;
            InitialTemp = initialTemp;
            FreezingPoint = freezingPoint;
            Temperature = initialTemp;
            m_innerMoveLimit = innerMoveLimit;
            m_probDist = probDist;
            m_schedule = schedule;
            SeedUsed = seed;
            m_random = new CyRandom(seed);
        }

        public double InitialTemp { get; private set; }
        public double FreezingPoint { get; private set; }
        public double Temperature { get; private set; }
        public uint SeedUsed { get; private set; }
        /// <summary>Called with the annealer after each temperature's moves.</summary>
        public StatsDel StatsMethod { get; set; }
        public bool IsAborted { get { return m_aborted; } }

        /// <summary>The temperature step (0, 1, ...) and the move within it.</summary>
        public int Pass { get; private set; }
        public int Step { get; private set; }
        /// <summary>Of this step's moves: those that did not raise the cost, those that did, and those of them kept.</summary>
        public int GoodMoves { get; private set; }
        public int BadMoves { get; private set; }
        public int BadMovesAccepted { get; private set; }
        /// <summary>The moves kept of the moves tried in this step (0 when none was tried).</summary>
        public double SuccessRatio { get; private set; }
        /// <summary>The acceptance probabilities this step gave to the moves that raised the cost.</summary>
        public double MinProbability { get; private set; }
        public double MeanProbability { get; private set; }
        public double MaxProbability { get; private set; }
        public double CurrentCost { get; private set; }
        public double BestStepCost { get; private set; }
        public double BestEverCost { get; private set; }
        /// <summary>The last temperature step and its temperature.</summary>
        public int FinalStep { get; private set; }
        public double FinalTemp { get; private set; }

        public void Abort()
        {
            m_aborted = true;
        }

        public void Anneal()
        {
            m_aborted = false;
            Temperature = InitialTemp;
            CurrentCost = SolnCost();
            BestEverCost = CurrentCost;
            bool noMove = false;
            for (Pass = 0; Pass < m_maxTempChanges && Temperature > FreezingPoint && !m_aborted && !noMove; Pass++)
            {
                int limit = m_innerMoveLimit(this);
                GoodMoves = BadMoves = BadMovesAccepted = 0;
                MinProbability = MaxProbability = MeanProbability = 0.0;
                double sumProbability = 0.0;
                BestStepCost = CurrentCost;
                for (Step = 0; Step < limit && !m_aborted; Step++)
                {
                    MoveType move = (m_statefulSoln != null)
                        ? m_statefulSoln.GenerateRandomMove((Pass + (double)Step / limit) / m_maxTempChanges, Temperature)
                        : m_soln.GenerateRandomMove((Pass + (double)Step / limit) / m_maxTempChanges, Temperature);
                    if (move == null)
                    {
                        noMove = true;
                        break;
                    }
                    double change = (m_statefulSoln != null) ? m_statefulSoln.TryMove(move) : m_soln.Cost(move) - CurrentCost;
                    bool keep = true;
                    if (change > 0)
                    {
                        double probability = m_probDist(this, change);
                        MinProbability = (BadMoves == 0) ? probability : Math.Min(MinProbability, probability);
                        MaxProbability = Math.Max(MaxProbability, probability);
                        sumProbability += probability;
                        BadMoves++;
                        keep = m_random.NextDouble() < probability;
                        if (keep)
                        {
                            BadMovesAccepted++;
                        }
                    }
                    else
                    {
                        GoodMoves++;
                    }
                    if (m_statefulSoln != null)
                    {
                        if (keep) m_statefulSoln.Accept(); else m_statefulSoln.Reject();
                    }
                    else if (keep)
                    {
                        m_soln.ApplyMove(move);
                    }
                    CurrentCost = SolnCost();
                    BestStepCost = Math.Min(BestStepCost, CurrentCost);
                    BestEverCost = Math.Min(BestEverCost, CurrentCost);
                }
                int tried = GoodMoves + BadMoves;
                SuccessRatio = (tried == 0) ? 0.0 : (double)(GoodMoves + BadMovesAccepted) / tried;
                MeanProbability = (BadMoves == 0) ? 0.0 : sumProbability / BadMoves;
                if (StatsMethod != null)
                {
                    StatsMethod(this);
                }
                FinalStep = Pass;
                FinalTemp = Temperature;
                if (noMove || m_aborted)
                {
                    break;
                }
                Temperature = m_schedule(this);
                if (m_statefulSoln != null) m_statefulSoln.TemperatureChanged(); else m_soln.TemperatureChanged();
            }
        }

        private double SolnCost()
        {
            return (m_statefulSoln != null) ? m_statefulSoln.Cost() : m_soln.Cost();
        }
    }

    /// <summary>
    /// A child process with redirected standard streams: started, written to, read from,
    /// interrupted and ended by its owner.
    /// </summary>
    public class CySpawner
    {
        private readonly Process m_proc = new Process();

        public CySpawner(string program, string args, string name)
        {
            Name = name;
            m_proc.StartInfo.FileName = program;
            m_proc.StartInfo.Arguments = args;
            m_proc.StartInfo.UseShellExecute = false;
            m_proc.StartInfo.RedirectStandardInput = true;
            m_proc.StartInfo.RedirectStandardOutput = true;
            m_proc.StartInfo.RedirectStandardError = true;
            m_proc.StartInfo.CreateNoWindow = true;
        }

        public string Name { get; private set; }
        public bool HasStarted { get; private set; }

        public bool HasExited
        {
            get { return !HasStarted || m_proc.HasExited; }
        }

        public int ExitCode
        {
            get { return m_proc.ExitCode; }
        }

        /// <summary>The process's standard streams, as byte streams (its owner reads and writes raw lines).</summary>
        public Stream StandardInput { get { return m_proc.StandardInput.BaseStream; } }
        public Stream StandardOutput { get { return m_proc.StandardOutput.BaseStream; } }
        public Stream StandardError { get { return m_proc.StandardError.BaseStream; } }

        /// <summary>Starts the process; logFile, when given, records the command line.</summary>
        public CyErr Start(string logFile)
        {
            try
            {
                if (!string.IsNullOrEmpty(logFile))
                {
                    File.AppendAllText(logFile, string.Format("{0} {1}{2}", m_proc.StartInfo.FileName, m_proc.StartInfo.Arguments, Environment.NewLine));
                }
                m_proc.Start();
                HasStarted = true;
                return CyErr.Ok;
            }
            catch (Exception e)
            {
                return new CyErr(e, "Unable to start {0} ({1}): {2}", Name, m_proc.StartInfo.FileName, e.Message);
            }
        }

        public CyErr Start()
        {
            return Start(null);
        }

        /// <summary>Interrupts the process the way Ctrl+C on its console would: SIGINT.</summary>
        public void SendCtrlC()
        {
            if (HasStarted && !m_proc.HasExited)
            {
                kill(m_proc.Id, SIGINT);
            }
        }

        private const int SIGINT = 2;

        [System.Runtime.InteropServices.DllImport("libc", SetLastError = true)]
        private static extern int kill(int pid, int sig);

        public void Terminate()
        {
            Kill();
        }

        public void Kill()
        {
            try
            {
                if (HasStarted && !m_proc.HasExited)
                {
                    m_proc.Kill();
                }
            }
            catch (InvalidOperationException)
            {
                // Already gone.
            }
        }

        public bool WaitForExit(int milliseconds)
        {
            return m_proc.WaitForExit(milliseconds);
        }
    }
}

namespace NorleNo.CyAutomation
{
    /// <summary>Result of an automation call: success, or the failure's message (it crosses application domains by value).</summary>
    [Serializable]
    public class CyAutoErr
    {
        public CyAutoErr(string message)
        {
            Message = message;
        }

        /// <summary>A failure whose message is the format filled with the arguments.</summary>
        public CyAutoErr(string format, params object[] args)
        {
            Message = string.Format(format, args);
        }

        /// <summary>An automation error with its code, whether it is an exception's and that exception.</summary>
        public CyAutoErr(int code, string message) : this(message)
        {
            Code = code;
        }

        /// <summary>The failure an exception caused, with the format's message.</summary>
        public CyAutoErr(Exception exception, string format, params object[] args) : this(format, args)
        {
            Exception = exception;
        }

        public CyAutoErr(int code, bool isException, Exception exception, string message) : this(code, message)
        {
            Exception = exception;
        }

        public static readonly CyAutoErr Ok = new CyAutoErr(null);
        public static readonly CyAutoErr OK = Ok;

        /// <summary>The automation error of a CyErr's parts: Ok for its Ok id (0), else its id, exception and message.</summary>
        public static CyAutoErr CreateFromCyErr(int errorId, System.Diagnostics.StackTrace stackTrace, Exception wrappedException, string message)
        {
            return errorId == 0 ? Ok : new CyAutoErr(errorId, wrappedException != null, wrappedException, message ?? string.Empty);
        }

        public int Code { get; private set; }
        public Exception Exception { get; private set; }

        public string Message { get; private set; }

        public bool IsOk
        {
            get { return Message == null; }
        }

        public bool IsNotOk
        {
            get { return !IsOk; }
        }

        public bool IsNotOK
        {
            get { return !IsOk; }
        }
    }

    /// <summary>What a document's "save as" needs: the new name and folder.</summary>
    public class CyAutoFwkSaveAsInfo
    {
        public string CanonicalName { get; set; }
        public string NewName { get; set; }
        public string Folder { get; set; }
        public string FileName { get; set; }
    }

    /// <summary>An automation proxy of an open document.</summary>
    public interface ICyAutoFwkDoc
    {
        string CanonicalName { get; }
    }
}

namespace NorleNo.Common.Utils
{
    /// <summary>The blocks of a component's files a message can point at.</summary>
    public class CyCompDevParam_v0
    {
        public enum CyLocBlockTypes
        {
            /// <summary>No block: the message is the program's.</summary>
            LBLK_NOTSPEC,
            /// <summary>A schematic.</summary>
            LBLK_SCHEMATIC,
            /// <summary>A schematic document.</summary>
            LBLK_SCHDOC,
        }
    }
}
