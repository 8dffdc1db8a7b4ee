using System;

namespace NorleNo.Common.Base
{
	/// <summary>
	/// This class implements ordered pair map.
	/// </summary>
	/// <typeparam name="K">Key.</typeparam>
	/// <typeparam name="V">Value.</typeparam>
	public class CyPairMap<K, V>
	{
	    /// <summary>
	    /// Empty pair map.
	    /// </summary>
	    public CyPairMap()
            : this(0)
        {
        }

	    /// <summary>
	    /// Empty map with initial capacity indication.
	    /// </summary>
	    public CyPairMap(int size)
	    {
	        // Size is only a capacity hint; both vectors start empty.
	        m_key = new CyVector<K>(size);
            m_value = new CyVector<V>(size);
	    }

	    /// <summary>
	    /// Create a new assignment.
	    /// </summary>
	    public void Create(K key, V value)
	    {
	        m_key.Add(key);
	        m_value.Add(value);
	    }

	    /// <summary>
	    /// Create a new assignment if not occupied; otherwise update.
	    /// </summary>
	    public void Insert(K key, V value)
	    {
	        // Matching uses the vector's IndexOf, so key equality follows its comparison.
	        int index = m_key.IndexOf(key);
	        if (index >= 0)
	        {
	            m_value[index] = value;
	            return;
	        }
	        Create(key, value);
	    }

	    /// <summary>
	    /// Locate the value. If not found returns the default value.
	    /// </summary>
	    public V Locate(K key)
	    {
	        int index = m_key.IndexOf(key);
	        // A missing key and a stored default value both return default(V) and cannot be told
	        // apart.
	        if (index < 0)
	            return default(V);
	        return m_value[index];
	    }

	    /// <summary>
	    /// Remove the assignment. If not exists, no operation occurs.
	    /// </summary>
	    public void Remove(K key)
	    {
	        int index = m_key.IndexOf(key);
	        if (index >= 0)
	        {
	            // Both vectors are shifted together to keep key and value indices aligned.
	            m_key.RemoveAt(index);
	            m_value.RemoveAt(index);
	        }
	    }

	    /// <summary>
	    /// Map's size.
	    /// </summary>
	    public int Size
	    {
	        get { return m_key.Count; }
	    }

	    /// <summary>
	    /// Retrive the index-th key in the map.
	    /// </summary>
	    protected K GetAtKey(int index)
	    {
	        return m_key[index];
	    }

	    /// <summary>
	    /// Retrive the value associated with index-th key.
	    /// </summary>
	    protected V GetAtValue(int index)
	    {
	        return m_value[index];
	    }

	    /// <summary>
	    /// Store keys.
	    /// </summary>
	    private CyVector<K> m_key;

	    /// <summary>
	    /// Store values.
	    /// </summary>
	    private CyVector<V> m_value;
	}
}
