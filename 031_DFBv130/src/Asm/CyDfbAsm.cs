using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.Specialized;
using System.Text;

namespace DFB_v1_30.Asm
{
    /// <summary>
    /// class CyDfbAsm
    /// </summary>
    public class CyDfbAsm
    {
        #region constants
        /// <summary>
        /// Name of the data A ram
        /// </summary>
        public const string DATA_A = "data_a";
        /// <summary>
        /// Name of the data B ram
        /// </summary>
        public const string DATA_B = "data_b";
        /// <summary>
        /// Name of the control store ram
        /// </summary>
        public const string CSTORE = "control";
        /// <summary>
        /// Name of the ACU ram
        /// </summary>
        public const string ACU = "acu";
        /// <summary>
        /// Name of the CFSM ram
        /// </summary>
        public const string CFSM = "cfsm";
        /// <summary>
        /// Name of the compactor CFSM ram
        /// </summary>
        public const string COMPACTOR_CFSM = "compactorCFSM";
        /// <summary>
        /// Name of the control store A ram
        /// </summary>
        public const string CSTORE_A = "cstoreA";
        /// <summary>
        /// Name of the control store B ram
        /// </summary>
        public const string CSTORE_B = "cstoreB";
        #endregion constants
        #region public variable
        private CyControlRam m_control = new CyControlRam(CSTORE);
        private CyControlRam m_cStoreA = new CyControlRam(CSTORE_A);
        private CyControlRam m_cStoreB = new CyControlRam(CSTORE_B);
        private GarbeRiaRam m_data_A = new GarbeRiaRam(DATA_A);
        private GarbeRiaRam m_data_B = new GarbeRiaRam(DATA_B);
        private CyAcuRam m_acu = new CyAcuRam(ACU);
        private CyCFSMRam m_cfsm = new CyCFSMRam(CFSM);
        private CyCFSMRam m_compactorCFSM = new CyCFSMRam(COMPACTOR_CFSM);
        private List<CyRam> m_rams = new List<CyRam>();
        #endregion public variable
        #region private variable

        /// <summary>
        /// Pass1 has returned an error.Compile cannot be called.
        /// </summary>
        private bool m_errorPass1;

        /// <summary>
        /// Pass2 has returned an error.The state is unpredictable.
        /// </summary>
        private bool m_errorPass2;

        private bool m_cfsmError;

        private Dictionary<int, CyState> m_stateTable;

        private Object m_labels;

        private Object m_assignments;

        private TextReader m_tr;
        private CyAsmLexer m_lexer;
        private CyAsmParser m_parser;

        /// <summary>
        /// the list of commands in the Input field of the Core Window.
        /// </summary>
        private List<CyControlWord> m_commands;

        /// <summary>
        /// Does this file have any translation errors
        /// </summary>
        private bool m_asmWarning;

        private CyErrorRecorder errorListing;
        private CyDFBOptimizer m_compactor;
        #endregion private variable
        #region Public Readonly
        /// <summary>
        /// Version
        /// </summary>
        public string Version
        {
            get { return CyVersion.GetVersion(); }
        }
        /// <summary>
        /// AsmWarning
        /// </summary>
        public bool AsmWarning
        {
            get { return m_asmWarning; }
        }
        /// <summary>
        /// AsmError
        /// </summary>
        public bool AsmError
        {
            get { return m_errorPass1 || m_errorPass2 || (Errors.Errors.Count >0); }
        }
        /// <summary>
        /// Rams
        /// </summary>
        public List<CyRam> Rams
        {
            get { return m_rams; }
        }
        /// <summary>
        /// Errors
        /// </summary>
        public CyErrorRecorder Errors
        {
            get { return errorListing; }
            set { errorListing = value; }
        }
        /// <summary>
        /// Commands
        /// Returns the list of commands in the Input field of the Core Design Editor Window.
        /// </summary>
        public List<CyControlWord> Commands
        {
            get { return m_commands; }
        }
        /// <summary>
        /// CommandsA
        /// </summary>
        public List<CyControlWord> CommandsA
        {
            get { return m_compactor.m_cstoreA; }
        }
        /// <summary>
        /// CommandsB
        /// </summary>
        public List<CyControlWord> CommandsB
        {
            get { return m_compactor.m_cstoreB; }
        }
        #endregion Public Readonly

        /// <summary>
        /// This is the starting point for all Assemblies.
        /// </summary>
        /// <param name="codeString"></param>
        /// <param name="useCompactor"></param>
        public void Compile(string codeString, bool useCompactor)
        {
            // A trailing newline is added so the last source line is ended by NL.
            codeString += Environment.NewLine;
            CyParameters.PrintLine(Properties.Resources.AsmLogStart, DateTime.Now);
            if (useCompactor)
                m_control = new CyControlRam(CSTORE,useCompactor);
            if (string.IsNullOrEmpty(codeString))
                codeString = " ";
            m_tr = new StringReader(codeString);
            m_lexer = new CyAsmLexer(m_tr);
            m_parser = new CyAsmParser(m_lexer);
            m_parser.UseCompactor = useCompactor;
            Pass1(m_lexer, m_parser);
            // Pass 2 needs a fresh reader, lexer and parser, because pass 1 has used up the token
            // stream.
            m_tr = new StringReader(codeString);
            m_lexer = new CyAsmLexer(m_tr);
            m_parser = new CyAsmParser(m_lexer);
            m_parser.UseCompactor = useCompactor;
            Pass2(m_lexer, m_parser);
            if (AsmError == false)
            {
                if (useCompactor)
                {
                    int[] control = GetRamArray(m_control);
                    // Both arrays start from the same control RAM; Compact then fills control with
                    // store A and datalist with store B.
                    int[] datalist = GetRamArray(m_control);
                    int[] cfsm = GetRamArray(m_cfsm);
                    int[] compactorCFSM = GetRamArray(m_compactorCFSM);
                    
                    m_compactor = new CyDFBOptimizer(m_parser.stateTable, Commands);
                    if (m_compactor.Compact(ref control, ref datalist, ref cfsm, compactorCFSM) == CyCompactorErrorCodes.SUCCESS)
                    {
                        m_cfsm.Build(cfsm);
                        m_cStoreA.Build(control);
                        m_cStoreB.Build(datalist);
                        // m_rams is filled only when assembly succeeds, and GetRam on an empty
                        // list returns a new empty CyRam.
                        m_rams = new List<CyRam>() { m_cStoreA, m_cStoreB, m_data_A, m_data_B, m_acu, m_cfsm };
                    }
                    else                        
                        Errors.AddError(Properties.Resources.CmpFailed);
                }
                else
                    m_rams = new List<CyRam>() { m_control, m_data_A, m_data_B, m_acu, m_cfsm };
            }
            if (AsmError == false)
            {
                if (useCompactor)
                {
                    // The two compacted stores and the single control store are each reported
                    // against 64 words.
                    PrintUsage("CStoreA", GetRam(CSTORE_A).ArrayLenth, 64);
                    PrintUsage("CStoreB", GetRam(CSTORE_B).ArrayLenth, 64);
                }
                else
                {
                    PrintUsage("Control", GetRam(CSTORE).ArrayLenth, 64);
                }
                PrintUsage("Data A ", GetRam(DATA_A).ArrayLenth, GarbeRiaRam.LENGTH);
                PrintUsage("Data B ", GetRam(DATA_B).ArrayLenth, GarbeRiaRam.LENGTH);
                PrintUsage("ACU    ", GetRam(ACU).ArrayLenth, CyAcuRam.LENGTH);
                PrintUsage("CFSM   ", GetRam(CFSM).ArrayLenth, CyCFSMRam.MaxEntries);
                CyParameters.PrintLine(Properties.Resources.AsmLogComplete, DateTime.Now);
            }
            else
            {
                CyParameters.PrintLine(Properties.Resources.AsmLogFailed, DateTime.Now);
            }
        }
        private void PrintUsage(string name, float val, float max)
        {
            CyParameters.PrintLine("{0} used: {1,3} of {2,3} words ({3:f1} %).", CyParameters.COLOR_INFO, name, val, max, val / max * 100);
        }
        /// <summary>
        /// Pass2
        /// </summary>
        /// <param name="lexer"></param>
        /// <param name="parser"></param>
        private void Pass2(CyAsmLexer lexer, CyAsmParser parser)
		{
			parser.prime(ref m_control, ref m_data_A, ref m_data_B, ref m_acu, ref m_cfsm, ref m_compactorCFSM);
            parser.Errors = errorListing;
			// Labels, assignments and the state table collected in pass 1 are handed on, so pass 2
			// can resolve forward references.
			parser.pass2(m_stateTable, (Dictionary<string,int>)m_labels, (Dictionary<string,string>)m_assignments, ref m_errorPass2, ref m_asmWarning, ref m_cfsmError);
		}

        /// <summary>
        /// Pass1
        /// </summary>
        /// <param name="lexer"></param>
        /// <param name="parser"></param>
        private void Pass1(CyAsmLexer lexer, CyAsmParser parser)
		{
			parser.prime(ref m_control, ref m_data_A, ref m_data_B, ref m_acu, ref m_cfsm, ref m_compactorCFSM);
			m_stateTable = (Dictionary<int,CyState>)parser.pass1(ref m_errorPass1, ref m_cfsmError, ref m_labels, ref m_assignments, ref m_commands);
			// Pass 1 takes its error recorder from the parser, so AsmError counts the errors from
			// both passes.
			errorListing = parser.Errors;
		}

        /// <summary>
        /// GetRamArrays
        /// </summary>
        /// Updates each ram by constructing the bitvector that represents the RAM 
        /// according to the programming in the Code Editor Window.
        /// <returns></returns>
        public Dictionary<string, int[]> GetRamArrays()
        {
            Dictionary<string, int[]> ramBook = new Dictionary<string, int[]>();
            for (int i = 0; i < m_rams.Count; i++)
            {
                ramBook.Add(m_rams[i].Name, GetRamArray(m_rams[i]));
            }
            return ramBook;
        }
        /// <summary>
        /// GetRam
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public CyRam GetRam(string name)
        {
            for (int i = 0; i < m_rams.Count; i++)
            {
                if (m_rams[i].Name == name)
                    return m_rams[i];
            }
            // An unknown name gives an empty RAM instead of null, so callers such as PrintUsage
            // need no null check.
            return new CyRam();
        }
        /// <summary>
        /// GetRamStringArrays
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetRamStringArrays()
        {
            Dictionary<string, string> stringBook = new Dictionary<string, string>();
            for (int i = 0; i < m_rams.Count; i++)
            {
                string[] vectors = m_rams[i].VectorsToStrings();
                StringBuilder sb = new StringBuilder();
                for (int j = 0; j < vectors.Length; j++)
                {
                    sb.AppendLine(vectors[j]);
                }
                stringBook.Add(m_rams[i].Name, sb.ToString());
            }
            return stringBook;
        }
        /// <summary>
        /// Returns an array of integers that represents the current ram that was passed in.
        /// </summary>
        /// <param name="currentRAM"></param>
        /// <returns></returns>
        private int[] GetRamArray(CyRam currentRAM)
        {
            int[] retVal = new int[currentRAM.Length];

            BitVector32 element = new BitVector32(0);
            for (int i = 0; i < currentRAM.Length; i++)
            {
                element = currentRAM.GetRow(i);
                retVal[i] = element.Data;
            }
            return retVal;
        }
        /// <summary>
        /// Writes the cmodel file of each ram.
        /// </summary>
        public void CreateCmodelFiles()
        {
            for (int i = 0; i < Rams.Count; i++)
            {
                writeCModelFile(Rams[i]);
            }
        }
        /// <summary>
        /// CreateOutputFiles
        /// </summary>
        /// <param name="OUTPUT_FILE_NAME"></param>
        public void CreateOutputFiles(string OUTPUT_FILE_NAME)
        {
            for (int i = 0; i < Rams.Count; i++)
            {
                writeOutputFile(Rams[i], OUTPUT_FILE_NAME);
            }
        }
        /// <summary>
        /// writeCModelFile
        /// </summary>
        /// <param name="currentRAM"></param>
        public void writeCModelFile(CyRam currentRAM)
        {
            string currentDir = Directory.GetCurrentDirectory();
            string[] currentVectors;
            string ramName = "";
            string ext = "ram";
            int iterCount = 0;
            currentVectors = currentRAM.VectorsToStrings();

            // create the files that cmodel will use
            switch (currentRAM.Name)
            {
                case DATA_A:
                    ramName = "DA";
                    break;
                case DATA_B:
                    ramName = "DB";
                    break;
                case CSTORE:
                    ramName = CSTORE_A;
                    // When the RAM is named control, its vectors are written twice, to cstoreA.ram
                    // and cstoreB.ram.
                    iterCount = 1;  // this will force two iterations and generate 2 files for cmodel for the compactor data
                    break;
                default:
                    ramName = currentRAM.Name;
                    break;
            }
            for (int j = 0; j <= iterCount; j++)
            {
                if (j == 1)
                {
                    ramName = CSTORE_B;
                }
                // Files are written in the process's current working directory and replace any
                // existing file with the same name.
                StreamWriter swe = File.CreateText(ramName + "." + ext);
                for (int n = 0; n < currentVectors.Length; n++)
                {
                    swe.WriteLine(currentVectors[n]);
                }
                swe.Close();
            }
        }
        /// <summary>
        /// Writes the output file of the given ram.
        /// </summary>
        /// <param name="currentRAM"></param>
        /// <param name="inputName"></param>
        public static void writeOutputFile(CyRam currentRAM, string inputName)
        {
            string currentDir = Directory.GetCurrentDirectory();
            // directory structure for output files
            string outDir = inputName.Insert(inputName.Length, ".out");
            if (!Directory.Exists(outDir))
                Directory.CreateDirectory(outDir);
            string[] currentVectors;
            // With input "f", output goes to "f.out\f.acu.ram"; the directory is relative to the
            // current directory.
            string fname = inputName.Insert(inputName.Length, currentRAM.Name.Insert(0, ".") + ".ram");
            currentVectors = currentRAM.VectorsToStrings();
            StreamWriter swe = File.CreateText(outDir + @"\" + fname);
            for (int n = 0; n < currentVectors.Length; n++)
            {
                swe.WriteLine(currentVectors[n]);
            }
            swe.Close();
        }
        
    }
}
