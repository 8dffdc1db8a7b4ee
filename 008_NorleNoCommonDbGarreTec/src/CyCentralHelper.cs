/*
 * Supplies the context chain that the central name and guid checks walk, and private lookups that
 * find or match a project's top schematic.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
    internal static class CyCentralHelper
    {
        /// <summary>
        /// Returns a new one-element list holding only context, so callers looping over the chain
        /// check just that one provider.
        /// </summary>
        public static IEnumerable<T> GetContextChain<T>(T context) where T : ICyHdlNameProvider
        {
            return new List<T>() { context };
        }
        private static bool IsTopSchematic(LanlaToProjectPSoCExe project, string canonicalName)
        {
            // A null project has no top schematic, so no name can match it.
            if (project == null) { return false; }
            string topSchRelPath = project.GetBestFitFileForTopComponent(CyComponentRepTypeEnum.SCHEMATIC);
            return CyBasic.StringEqual(topSchRelPath, canonicalName);
        }
        private static CySchematic GetTopSchematic(LanlaToProjectPSoCExe project)
        {
            // we cheat because so much client code is running in here
            return CySchematic.GetTopSchematic_READONLY(project);
        }
    }
}
