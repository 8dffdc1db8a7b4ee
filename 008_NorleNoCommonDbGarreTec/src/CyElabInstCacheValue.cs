/*
 * Pairs a schematic with its elaborated counterpart; both references are fixed at construction and
 * are only read back through the two properties.
 */
namespace NorleNo.Common.Db.GarreTec
{
    internal class CyElabInstCacheValue
    {
        private readonly CySchematic m_origSch;
        private readonly CySchematic m_elabSch;

        public CyElabInstCacheValue(CySchematic sch, CySchematic elabSch)
        {
            m_origSch = sch; // original schematic
            m_elabSch = elabSch;
        }

        public CySchematic OriginalSchematic
        {
            get { return m_origSch; }
        }

        public CySchematic ElabbedSchematic
        {
            get { return m_elabSch; }
        }
        }
}
