// Written from its callers (absent from the first commit): the writer of a Liberty timing library
// (groups of attributes), which the timing models write the design's cells with. 022's
// CyLibertyGenerator writes it as text.
using System.Collections.Generic;

namespace NorleNo.Device.FitLib.Tools.TimingAnalyzer
{
    public interface ICyLibertyGenerator
    {
        void BeginGroup(string type, string name);
        void EndGroup();
        void BeginLibrary(string name);
        /// <summary>Closes every group still open, the library's too.</summary>
        void EndLibrary();
        void IncludeFile(string filename);
        void AttrComplex(string name, string value);
        void AttrRaw(string name, string value);
        void AttrString(string name, string value);
        void AttrNum(string name, int value);
        void AttrNum(string name, decimal value);
        void AttrNum(string name, double value);
        void AttrDelay(string name, double value);
        void AttrBool(string name, bool value);
        void Members(IEnumerable<string> members);
    }
}
