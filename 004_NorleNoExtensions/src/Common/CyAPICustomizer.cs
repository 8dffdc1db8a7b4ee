using System.Collections.Generic;
using System.Text;

namespace NorleNo.Extensions.Common
{
    /// <summary>
    /// Class to hold the information about each file that is to pass through the
    /// API Customizer.
    /// This class also adds the actual string data of the item to be passed through.
    /// Done this way there is only ever one copy of the string data at any time.
    /// Passed around the API customizer extensions as required.
    /// </summary>
    public class CyAPICustomizer
    {
        private string m_originalName ;
        private string m_outputName ;
        private string m_originalContent ;
        private string m_outputContent ;
        private Dictionary<string, string> m_macroDictionary;
        private CyCustBuildTypeEnum m_buildType;

        /// <summary>
        /// Property to hold the original items filename
        /// </summary>
        public string OriginalName
        {
            get { return m_originalName; }
        }

        /// <summary>
        /// Property to hold the new items filename
        /// </summary>
        public string OutputName
        {
            get { return m_outputName; }
            set { m_outputName = value; }
        }

        /// <summary>
        /// Property to hold the original items contents
        /// </summary>
        public string OriginalContent
        {
            get { return m_originalContent; }
        }

        /// <summary>
        /// Property to hold the new items content
        /// </summary>
        public string OutputContent
        {
            get { return m_outputContent ; }
            set { m_outputContent = value; }
        }

        /// <summary>
        /// The property copies the dictionary both ways, so callers cannot change the stored macros
        /// through a returned or assigned instance. Assigning null makes the setter throw.
        /// </summary>
        public Dictionary<string, string> MacroDictionary
        {
            get { return new Dictionary<string, string>(m_macroDictionary); }
            set { m_macroDictionary = new Dictionary<string, string>(value); }
        }

        public CyCustBuildTypeEnum BuildType
        {
            get { return m_buildType; }
            set { m_buildType = value; }
        }

        public bool ExcludeFromProjectHeader { get; set; }

        public CyAPICustomizer(
            string originalName,
            string outputName,
            string originalContent,
            Dictionary<string, string> macroDictionary,
            CyCustBuildTypeEnum buildType)
        {
            this.m_originalName = originalName;
            this.m_outputName = outputName;
            // Output starts as the original content, so an item no extension changes passes
            // through unchanged.
            this.m_originalContent = this.m_outputContent = originalContent;
            // The constructor keeps the caller's dictionary itself, not a copy, so later changes
            // by the caller show through MacroDictionary.
            this.m_macroDictionary = macroDictionary;
            this.m_buildType = buildType;
        }

        /// <summary>A file the host generates itself (no template), written in the given encoding.</summary>
        public CyAPICustomizer(
            string originalName,
            string outputName,
            string originalContent,
            Encoding encoding,
            Dictionary<string, string> macroDictionary)
            : this(originalName, outputName, originalContent, macroDictionary, CyCustBuildTypeEnum.PROJ_SOURCE)
        {
            Encoding = encoding;
        }

        /// <summary>The encoding the file is written in; null: UTF-8 without a byte-order mark.</summary>
        public Encoding Encoding { get; private set; }
    }
}
