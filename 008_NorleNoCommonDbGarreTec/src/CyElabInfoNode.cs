/*
 * A serializable tree of instance nodes, each keeping an instance name, a block name and a GUID
 * path, with child nodes held in a dictionary keyed by string. Nodes built by the internal
 * constructor start with an empty child dictionary, and Clear walks the tree depth-first, emptying
 * every descendant's children before its own.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    [Guid("666C351A-6026-4bf9-B2B8-2113BAA3B572")]
    [CySerializable]
    [CyTypeMapper]
    public class CyElabInfoNode
    {
        private readonly string m_instName;
        private readonly string m_blockName;
        private readonly string m_guidPath;
        private CyDictionary<string, CyElabInfoNode> m_subInstances;

        #region LifeCycle

        internal CyElabInfoNode(string instName, string blockName, string guidPath)
        {
            m_instName = instName;
            m_blockName = blockName;
            m_guidPath = guidPath;
            m_subInstances = new CyDictionary<string, CyElabInfoNode>();
        }

        /// <summary>
        /// Construction path taking a CyArchiver; unlike the internal constructor, its body assigns
        /// none of the fields, including the child dictionary.
        /// </summary>
        protected CyElabInfoNode(CyArchiver ar)
        {
        }

        #endregion

        #region Accessors
        public string InstName
        {
            get
            {
                return m_instName;
            }
        }
        public string BlockName
        {
            get
            {
                return m_blockName;
            }
        }
        public string GuidPath
        {
            get
            {
                return m_guidPath;
            }
        }
        public CyDictionary<string, CyElabInfoNode> SubInstances
        {
            get
            {
                return m_subInstances;
            }
        }
        #endregion

        public void Clear()
        {
            foreach (var subInst in SubInstances.Values)
            {
                subInst.Clear();
            }
            SubInstances.Clear();
        }
    }
}
