/*
 * Loads a component instance's DMA capability description: it locates the instance's capability
 * XML file, runs template substitution on the text, validates it against an XSD under the install
 * location, and deserializes it with XmlSerializer into categories and locations. FromInst drives
 * the whole path. The public FromXML overload starts from XML text already in hand and then stamps
 * the memory-type flags. Validation always runs before deserialization, and a failure in either
 * step is passed on with noticeSet and yields null instead of an exception. All three types
 * compare by value, member by member.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.Db.GarreTec;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Text;
using System.Xml.Schema;

namespace NorleNo.Device.FitterPSoC.P35.DMAWizard
{
    // NOTE: these classes and their constituents must serialize with .NET's XmlSerializer.
    //       don't change names b/c that will break backward compatibility, 
    //       mark those items that have special requirements for serialization

    [Serializable()]
    [XmlRoot("DMACapability")]
    public class CyDMACapability: IEquatable<CyDMACapability>, IComparable
    {
        #region Constants

        /// <summary>
        /// Relative path, combined with the application install location when the schema is added.
        /// </summary>
        const string SCHEMA = @"dtd/cydmacapability.xsd";
        /// <summary>
        /// Set as the default xmlns on the validation copy only; the text given to XmlSerializer
        /// keeps no namespace, matching the un-namespaced XmlRoot.
        /// </summary>
        const string NAMESPACE_URI = @"http://schemas.example/xsd/cydmacapability.xsd";

        #endregion


        #region Fields

        /// <summary>
        /// None of these four fields comes from XML. XmlSerializer reads only public members, and
        /// their properties have getters only. FromXML fills them after deserializing.
        /// </summary>
        [NonSerialized()]
        private string m_itemName;

        [NonSerialized()]
        private bool m_isSRAM;

        [NonSerialized()]
        private bool m_isFlash;

        [NonSerialized()]
        private bool m_isEEPROM;

        #endregion


        #region Properties

        public string   ItemName    { get { return m_itemName; } }
        public bool     IsSRAM      { get { return m_isSRAM;   } }
        public bool     IsFlash     { get { return m_isFlash;  } }
        public bool     IsEEPROM    { get { return m_isEEPROM; } }

        /// <summary>
        /// The only data read from XML. Each Category child of the root becomes one element, in
        /// document order, and Equals depends on that order.
        /// </summary>
        [XmlElement("Category")]
        public CyDMACategory[] Categories { get; set; }

        #endregion


        #region Methods

        /// <summary>
        /// Returns null without any notice when the component master names no DMA file. Otherwise
        /// the file's path becomes docPath, so notices point into that file.
        /// </summary>
        public static CyDMACapability FromInst(NorleNo.Common.Db.GarreTec.CyInst inst, CyStsMsgNoticeSet noticeSet, object agent)
        {
            string dmaPath = _getDMACapabilitiesPath(inst);
            if (String.IsNullOrEmpty(dmaPath))
            {
                return null;
            }

            string xml = _generateTemplateSubtitutedFileContents(inst, dmaPath);
            return FromXML(inst.HierName, xml, dmaPath, agent, noticeSet, CyInst.GetProjectId(inst.Host));
        }

        /// <summary>
        /// Passes an empty docPath, so notice locations carry no file name. The flags are set only
        /// when parsing succeeded.
        /// </summary>
        public static CyDMACapability FromXML(string itemName, string xml, object agent, bool isSRAM, bool isFlash, bool isEEPROM, CyStsMsgNoticeSet noticeSet, Guid? prjId)
        {
            CyDMACapability cap = CyDMACapability.FromXML(itemName, xml, String.Empty, agent, noticeSet, prjId);
            if (cap != null)
            {
                cap.m_isSRAM = isSRAM;
                cap.m_isFlash = isFlash;
                cap.m_isEEPROM = isEEPROM;
            }

            return cap;
        }

        /// <summary>
        /// Deserialization runs only if validation raised no error. It reads the original xml
        /// string, not the namespaced copy that was validated.
        /// </summary>
        private static CyDMACapability FromXML(string itemName, string xml, string docPath, object agent, CyStsMsgNoticeSet noticeSet, Guid? prjId)
        {
            if (!_validateXMLWithSchema(xml, noticeSet, agent, docPath, prjId))
            {
                return null;
            }
            
            XmlSerializer serializer = new XmlSerializer(typeof(CyDMACapability));
            using (StringReader reader = new StringReader(xml))
            {
                CyDMACapability cap = null;
                try
                {
                   cap = (CyDMACapability) serializer.Deserialize(reader);
                }
                catch(Exception e)
                {
                    // The location is given -1 for line and column, and only the exception message
                    // is passed on.
                    CyDocLoc docLoc = CyDocLoc.CreateFileEditorDocLoc(new CyFileLocation0(docPath, -1, -1));
                    pft.DMACapabilityDeserError(noticeSet, prjId, agent, new CyDocLoc[] {docLoc}, e.Message);
                    return null;
                }

                // The item name is not in the XML, so it is attached here.
                cap.m_itemName = itemName;
                return cap;
            }
        }

        /// <summary>
        /// A binding context built from the instance's project and name path selects the component
        /// master, which is asked for its file of the PSOC3_DMA representation type.
        /// </summary>
        private static string _getDMACapabilitiesPath(CyInst inst)
        {
            var bindingContext = new CyElabInstBindContext(inst.TopElabHost.Project.Project as LanlaToProjectPSoCExe, inst.InstNamePath);
            var library = bindingContext.Library;
            const NorleNo.Common.ProjMgmt.Library.CyComponentRepTypeEnums repType = NorleNo.Common.ProjMgmt.Library.CyComponentRepTypeEnums.PSOC3_DMA;
            var componentMaster = library.GetComponentMaster(inst.ComponentName, bindingContext.ComponentSelector);
            var path = componentMaster.GetFileName(repType);
            return path;
        }

        /// <summary>
        /// AppendLine ends every line, the last included, with Environment.NewLine. The joined text
        /// goes through the instance's template processing, and the result is what gets validated
        /// and parsed.
        /// </summary>
        private static string _generateTemplateSubtitutedFileContents(CyInst inst, string dmaPath)
        {
            StringBuilder builder = new StringBuilder();
            using (StreamReader reader = new StreamReader(dmaPath))
            {
                string line = null;
                while ((line = reader.ReadLine()) != null)
                {
                    builder.AppendLine(line);
                }

            }
            var bindingContext = new CyElabInstBindContext(inst.TopElabHost.Project.Project as LanlaToProjectPSoCExe, inst.InstNamePath);

            String xml = builder.ToString();
            string templateSubstitutedXML = inst.TemplateProcessInstanceFile(bindingContext, xml);
            return templateSubstitutedXML;
        }

        /// <summary>
        /// Warnings are reported but still return true; only errors set containsErrs. Any exception
        /// from parsing, loading the schema or validating is reported once at -1,-1 and returns
        /// false.
        /// </summary>
        private static bool _validateXMLWithSchema(string xmlContents, CyStsMsgNoticeSet noticeSet, object agent, string docPath, Guid? prjId)
        {
            bool containsErrs = false;

            ValidationEventHandler eventHandler = delegate(object sender, ValidationEventArgs e)
            {
                // XmlSchemaException gives 1-based line and position, so the location is built
                // 1-based and converted to base 0.
                CyFileLocation1 filLoc = new CyFileLocation1(docPath, (uint) e.Exception.LineNumber, (uint)e.Exception.LinePosition);
                CyDocLoc docLoc = CyDocLoc.CreateFileEditorDocLoc(filLoc.ConvertToBase0());
                switch (e.Severity)
                {
                    case XmlSeverityType.Error:
                        containsErrs = true;
                        pft.DMACapabilityXMLError(noticeSet, prjId, agent, new CyDocLoc[] {docLoc}, docPath, e.Message);
                        break;
                    case XmlSeverityType.Warning:
                        pft.DMACapabilityXMLWarning(noticeSet, prjId, agent, new CyDocLoc[] { docLoc }, docPath, e.Message);
                        break;
                }
            };

            try
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.LoadXml(xmlContents);

                //add xmlns attribute
                System.Xml.XmlAttribute xmlnsAttrib = document.CreateAttribute("xmlns");
                xmlnsAttrib.Value = NAMESPACE_URI;
                document.DocumentElement.SetAttributeNode(xmlnsAttrib);
                // Adding xmlns to a loaded DOM does not move its existing elements into that
                // namespace. Re-parsing the serialized text does, so the elements match the
                // schema's target namespace.
                document.LoadXml(document.InnerXml);


                // A null target namespace takes the one declared in the schema file.
                document.Schemas.Add(null, Path.Combine(CyApp.GetCurrentApp().InstallLocation, SCHEMA));
                document.Validate(eventHandler);

                return !containsErrs;
            }
            catch (Exception e)
            {
                CyDocLoc docLoc = CyDocLoc.CreateFileEditorDocLoc(new CyFileLocation0(docPath, -1, -1));
                pft.DMACapabilityXMLError(noticeSet, prjId, agent, new CyDocLoc[] {docLoc}, docPath, e.Message);
                return false;
            }
        }
        
        #endregion

        #region IEquatable<CyDMACapability>

        /// <summary>
        /// Compares the item name, then Categories pairwise by position, so the same categories in
        /// a different order are unequal. The memory-type flags are not compared.
        /// </summary>
        public bool Equals(CyDMACapability other)
        {
            if (m_itemName != other.ItemName)
            {
                return false;
            }

            if (this.Categories.Length != other.Categories.Length)
            {
                return false;
            }

            for (int i = 0; i < this.Categories.Length; i++)
            {
                if (!this.Categories[i].Equals(other.Categories[i]))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion


        #region IComparable Members

        /// <summary>
        /// Anything that is not a CyDMACapability, null included, sorts before this instance.
        /// Otherwise instances order by ItemName with culture-sensitive string comparison.
        /// </summary>
        public int CompareTo(object obj)
        {
            CyDMACapability other = obj as CyDMACapability;
            if (other == null)
            {
                return 1;
            }

            return this.ItemName.CompareTo(other.ItemName);
        }

        #endregion
    }


    [Serializable()]
    public class CyDMACategory : IEquatable<CyDMACategory>
    {
        [XmlAttribute(@"name")]
        public string Name { get; set; }

        /// <summary>
        /// When serializing, XmlSerializer omits this attribute for a true value.
        /// </summary>
        [XmlAttribute(@"enabled")]
        [System.ComponentModel.DefaultValue(true)]
        public bool Enabled { get; set; }

        [XmlAttribute("bytes_in_burst")]
        public int BytesInBurst { get; set; }

        [XmlAttribute("bytes_in_burst_is_strict")]
        public bool BytesInBurstIsStrict { get; set; }

        [XmlAttribute("spoke_width")]
        public int SpokeWidth { get; set; }

        [XmlAttribute("inc_addr")]
        public bool IncrementAddress { get; set; }

        [XmlAttribute("each_burst_req_request")]
        public bool EachBurstRequiresRequest { get; set; }

        [XmlElement("Location")]
        public CyDMALocation[] Locations { get; set; }


        #region IEquatable<CyDMACategory>

        /// <summary>
        /// Checks every attribute property, then Locations pairwise in order, so reordering alone
        /// makes two categories unequal.
        /// </summary>
        public bool Equals(CyDMACategory other)
        {
			if (this.EachBurstRequiresRequest != other.EachBurstRequiresRequest)
			{
				return false;
			}

			if (this.Enabled != other.Enabled)
			{
				return false;
			}

    		if (this.IncrementAddress != other.IncrementAddress)
			{
				return false;
			}

			if (this.BytesInBurst != other.BytesInBurst)
			{
				return false;
			}

			if (this.BytesInBurstIsStrict != other.BytesInBurstIsStrict)
			{
				return false;
			}

			if (this.Name != other.Name)
			{
				return false;
			}

			if (this.SpokeWidth != other.SpokeWidth)
			{
				return false;
			}

			if (this.Locations.Length != other.Locations.Length)
			{
				return false;
			}

			for (int i = 0; i < this.Locations.Length; i++)
			{
				if (!this.Locations[i].Equals(other.Locations[i]))
				{
					return false;
				}
			}

			return true;
        }

        #endregion
    }


    [Serializable()]
	public class CyDMALocation : IEquatable<CyDMALocation>
    {
		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlAttribute("enabled")]
		[System.ComponentModel.DefaultValue(true)]
		public bool Enabled { get; set; }

		/// <summary>
		/// The source and destination filters in CyDMASpecificationControl test this value.
		/// </summary>
		[XmlAttribute("direction")]
		public CyDMADirection Direction { get; set; }
        

        #region IEquatable<CyDMALocation>

        public bool Equals(CyDMALocation other)
        {
			if (this.Name != other.Name)
			{
				return false;
			}

			if (this.Enabled != other.Enabled)
			{
				return false;
			}

			if (this.Direction != other.Direction)
			{
				return false;
			}

            return true;
        }

        #endregion
    }
}
