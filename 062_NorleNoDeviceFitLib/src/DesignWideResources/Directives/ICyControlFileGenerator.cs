// Written from its implementers (022's clock and analog device models): a design-wide resource model that gives
// the design's control file its own attribute lines, and a line of that file.
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;

namespace NorleNo.Device.FitLib.DesignWideResources.Directives
{
    /// <summary>A model that writes attribute lines into the control file (lower Priority first) and finds where one comes from.</summary>
    public interface ICyControlFileGenerator
    {
        int Priority { get; }
        string EditorName { get; }
        IEnumerable<CyControlFileAttributeLine> GenerateCtlFileEntries(CyElabInfoDB db);
        IEnumerable<CyDocLoc> GetDocLocsForControlFileAttribute(CyControlFileAttributeLine attribute);
    }

    /// <summary>An attribute line of the control file: an attribute of a class set on the targets its pattern matches, with its value.</summary>
    public class CyControlFileAttributeLine
    {
        /// <summary>How the target name is matched.</summary>
        public enum MatchType
        {
            /// <summary>The name, where one '*' stands for any text.</summary>
            SingleAsterisk,
        }

        public CyControlFileAttributeLine(uint index, MatchType match, string attributeName, string target, string className)
        {
            Index = index;
            Match = match;
            AttributeName = attributeName;
            Target = target;
            ClassName = className;
        }

        public uint Index { get; private set; }
        public MatchType Match { get; private set; }
        public string AttributeName { get; private set; }
        public string Target { get; private set; }
        public string ClassName { get; private set; }
        public string StringValue { get; set; }
    }
}
