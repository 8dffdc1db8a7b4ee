// Written from its callers (absent from the first commit): the timing data files read during one
// fitter run, which the run hands to every timing model (placer, router, timing analysis) so that
// each file is read once. 022's PSoC 6 timing netlists read their files through it.
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitLib.Tools.TimingAnalyzer
{
    public class CyStaFileCache
    {
        private readonly Dictionary<string, object> m_files = new Dictionary<string, object>();

        /// <summary>What the reader made of the file the first time it was asked for; a failed read is not kept.</summary>
        public CyRsltOrErr<T> Read<T>(string file, Func<string, CyRsltOrErr<T>> read)
        {
            object data;
            if (m_files.TryGetValue(file, out data))
            {
                return new CyRsltOrErr<T>((T)data);
            }
            CyRsltOrErr<T> rslt = read(file);
            if (rslt.IsOk)
            {
                m_files[file] = rslt.Value;
            }
            return rslt;
        }
    }
}
