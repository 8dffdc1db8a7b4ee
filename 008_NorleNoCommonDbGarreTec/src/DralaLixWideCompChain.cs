/*
 * Provides a project-wide context made up only of a device link and a reentrancy link, both built
 * from the project's selected device. It has no symbol, instance or document links. The project is
 * not checked for null and is first dereferenced when the chain is built.
 */
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
    public class DralaLixWideCompChain : CyContextChainBase
    {
        public DralaLixWideCompChain(LanlaToProjectPSoCExe proj)
        {
            m_project = proj;
        }

        protected override CyVector<CyContextChainLink> BuildChain()
        {
            // Create a evalutation list for this
            CyVector<CyContextChainLink> list = new CyVector<CyContextChainLink>();

            // The selected device is read when the chain is first built on first lookup, not at
            // construction, and the built chain keeps that device afterwards.
            CyDeviceLink deviceLink = new CyDeviceLink(m_project.SelectedDevice);
            CyKeilReentrantLink reentrantLink = new CyKeilReentrantDesignWideLink(m_project, m_project.SelectedDevice);
            list.Add(deviceLink);
            list.Add(reentrantLink);

            return list;
        }

        private LanlaToProjectPSoCExe m_project;
    }
}
