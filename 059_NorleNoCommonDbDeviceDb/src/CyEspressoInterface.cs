// Written from its callers (part 022's mapper): the mapper's link to the two-level logic minimizer
// espresso (espresso.exe in the install's warp/bin folder). An equation goes to it as a PLA file (one
// output, the equation's signals as inputs, a line a product term) and comes back as the PLA it prints:
// the same function with fewer or smaller terms, or its complement with -epos.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace NorleNo.Common.Db.DeviceDb.Arch
{
    public class CyEspressoInterface
    {
        /// <summary>How long one run may take before it counts as failed.</summary>
        private const int TIMEOUT_MS = 60000;

        private readonly string m_dir;
        private string m_tempDir;

        public CyEspressoInterface(string dir) { m_dir = dir; }

        public string ExePath { get { return Path.Combine(m_dir, "espresso.exe"); } }

        /// <summary>Opens a session: the PLA files of its runs go to a folder of their own.</summary>
        public void StartConnection()
        {
            m_tempDir = Path.Combine(Path.GetTempPath(), "cyespresso_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_tempDir);
        }

        /// <summary>Ends the session and deletes its files.</summary>
        public void EndConnection()
        {
            if (m_tempDir != null && Directory.Exists(m_tempDir))
                Directory.Delete(m_tempDir, true);
            m_tempDir = null;
        }

        /// <summary>The equation minimized; null when espresso fails.</summary>
        public CyEqn OptimizeEqn(CyEqn eqn) { return Run(eqn, false); }

        /// <summary>The complement of the equation, minimized; null when espresso fails.</summary>
        public CyEqn InvertEqn(CyEqn eqn) { return Run(eqn, true); }

        private CyEqn Run(CyEqn eqn, bool invert)
        {
            if (eqn.IsConstant)
                return invert ? eqn.EqnMgr.Create(eqn.IsOne ? eqn.EqnMgr.Zero : eqn.EqnMgr.One) : eqn;
            List<CySignal> signals = new List<CySignal>();
            eqn.GatherSignals(signals);
            signals = signals.Distinct().ToList();
            bool ownSession = m_tempDir == null;
            if (ownSession)
                StartConnection();
            try
            {
                string pla = Path.Combine(m_tempDir, "eqn.pla");
                File.WriteAllText(pla, ToPla(eqn, signals));
                using (Process proc = new Process())
                {
                    proc.StartInfo.FileName = ExePath;
                    proc.StartInfo.Arguments = (invert ? "-epos " : string.Empty) + "\"" + pla + "\"";
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.RedirectStandardOutput = true;
                    proc.StartInfo.RedirectStandardInput = true;
                    proc.Start();
                    proc.StandardInput.Close();
                    var output = proc.StandardOutput.ReadToEndAsync();
                    if (!proc.WaitForExit(TIMEOUT_MS))
                    {
                        proc.Kill();
                        return null;
                    }
                    return proc.ExitCode == 0 ? FromPla(eqn.EqnMgr, output.Result, signals) : null;
                }
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                if (ownSession)
                    EndConnection();
            }
        }

        private static string ToPla(CyEqn eqn, List<CySignal> signals)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(".i {0}\n.o 1\n.p {1}\n", signals.Count, eqn.PtermCount);
            foreach (CyPterm p in eqn.Pterms.Where(t => !t.IsZero))
            {
                foreach (CySignal s in signals)
                    sb.Append(!p.Exists(s) ? '-' : p.GetPolarity(s) == CyPolarity.NEGATIVE ? '0' : '1');
                sb.Append(" 1\n");
            }
            return sb.Append(".e\n").ToString();
        }

        /// <summary>The equation of the PLA's terms (lines of input columns and an output column).</summary>
        private static CyEqn FromPla(CyEqnMgr mgr, string pla, List<CySignal> signals)
        {
            CyEqn result = mgr.Create();
            foreach (string raw in pla.Split('\n'))
            {
                string[] cols = raw.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (cols.Length == 0 || cols[0].StartsWith(".") || cols[0].StartsWith("#"))
                    continue;
                string inputs = signals.Count == 0 ? string.Empty : cols[0];
                string output = cols[cols.Length - 1];
                if (inputs.Length != signals.Count || output != "1")
                    continue;
                CyPterm term = mgr.PtermMgr.Create();
                for (int i = 0; i < signals.Count; i++)
                {
                    if (inputs[i] == '1')
                        term.Insert(signals[i], CyPolarity.POSITIVE);
                    else if (inputs[i] == '0')
                        term.Insert(signals[i], CyPolarity.NEGATIVE);
                }
                result.Insert(term.Freeze());
            }
            return result;
        }
    }
}
