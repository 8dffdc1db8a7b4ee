/*
 * Builds a tree of RAM and flash register data for a report and writes it as a PDF or RTF file.
 * CyRegPdfMap creates both register maps from the parameters, applies resources to them and wraps
 * each root in a CyRegPdfItem. That item recursively wraps child items and turns a register's bit
 * fields into CyRegPdfBitField entries with a formatted bit range. Both save paths pass the map to
 * CyRegPdfGen to build a MigraDoc document, then render it and write the file. Errors, including
 * file exceptions, come back as CyCustErr values.
 */
using System;
using System.Collections.Generic;
using NorleNo.Extensions.Common;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.Rendering;
using MigraDocCore.RtfRendering;
using PdfSharpCore.Pdf;


namespace CapSense_P4_v3_0.RegisterMap
{
    /// <summary>
    ///     Represents a register and/or its sub-items as an item in the MigraDoc document
    /// </summary>
    public class CyRegPdfItem
    {
        private readonly CyRegItem m_regItem;
        /// <summary>
        /// Stays 0 for items that are not registers.
        /// </summary>
        private readonly UInt32 m_paramId;
        private readonly List<CyRegPdfItem> m_subItems;
        /// <summary>
        /// Null unless the item is a register with a non-null bit field list, so readers must check
        /// for null.
        /// </summary>
        private readonly List<CyRegPdfBitField> m_bitFieldList;

        // Constructor
        public CyRegPdfItem(CyRegItem regItem)
        {
            m_regItem = regItem;
            m_subItems = new List<CyRegPdfItem>();

            // Only registers get bit fields and a parameter ID; other items get only sub-items.
            CyRegister reg = regItem as CyRegister;
            if (reg != null)
            {
                if (reg.BitFieldList != null)
                {
                    m_bitFieldList = new List<CyRegPdfBitField>();
                    foreach (CyRegBitField b in reg.BitFieldList)
                    {
                        m_bitFieldList.Add(new CyRegPdfBitField(b));
                    }
                }

                m_paramId = CyRegParamID.GetParamID(reg);
            }

            // Wraps the whole subtree recursively, depth first. Sub-items and bit fields are
            // captured once here, while Name, Address and the other properties read the wrapped
            // item on each access.
            foreach (CyRegItem item in regItem.GetChildItems())
            {
                CyRegPdfItem regPdfItem = new CyRegPdfItem(item);
                m_subItems.Add(regPdfItem);
            }
        }

        public string Name
        {
            get { return m_regItem.Name; }
        }

        public string Type
        {
            get { return m_regItem.ApiType; }
        }

        public string Description
        {
            // A null description becomes an empty string so document code can use it directly.
            get { return m_regItem.Description ?? string.Empty; }
        }

        public int Address
        {
            get { return m_regItem.Address; }
        }

        public int Size
        {
            get { return m_regItem.Size; }
        }

        public CyERegLocation Location
        {
            get { return m_regItem.Location; }
        }

        public CyEAccess Access
        {
            get { return m_regItem.HostAccess; }
        }

        public bool ReInitRequired
        {
            get { return m_regItem.ReInitRequired; }
        }

        public UInt32 ParamId
        {
            get { return m_paramId; }
        }

        public string ApiAddress
        {
            get { return m_regItem.ApiAddress; }
        }

        public bool IsRegister
        {
            get { return m_regItem is CyRegister; }
        }

        public List<CyRegPdfItem> SubItems
        {
            get { return m_subItems; }
        }

        public List<CyRegPdfBitField> BitFieldList
        {
            get { return m_bitFieldList; }
        }
    }

    /// <summary>
    ///     Represents a register bit as an item in the MigraDoc document
    /// </summary>
    public class CyRegPdfBitField
    {
        private readonly string m_name;
        private readonly string m_bits;
        private readonly string m_description;

        // Constructor
        public CyRegPdfBitField(CyRegBitField bf)
        {
            m_name = bf.Name;
            m_bits = FormatBits(bf.StartBit, bf.EndBit);
            m_description = bf.Description;
        }

        public string Name
        {
            get { return m_name; }
        }

        public string Bits
        {
            get { return m_bits; }
        }

        public string Description
        {
            get { return m_description; }
        }

        private static string FormatBits(int startBit, int endBit)
        {
            // The end bit is exclusive: start 3 and end 4 give "3", while start 0 and end 8 give
            // "0:7".
            if (startBit + 1 == endBit)
            {
                return startBit.ToString();
            }
            else
            {
                // Written as lowest bit, then highest inclusive bit.
                return String.Format("{0}:{1}", startBit, endBit - 1);
            }
        }
    }

    public class CyRegPdfMap
    {
        private readonly CyParameters m_parameters;
        private readonly CyRegRam m_ram;
        private readonly CyRegFlash m_flash;
        private readonly CyRegPdfItem m_pdfRam;
        private readonly CyRegPdfItem m_pdfFlash;

        // Constructor
        public CyRegPdfMap(CyParameters parameters)
        {
            m_parameters = parameters;
            m_ram = new CyRegRam(m_parameters);
            m_flash = new CyRegFlash(m_parameters);

            // Resources are applied before the wrappers are built, because bit field names and
            // descriptions are copied when the wrappers are made.
            m_parameters.Resources.ApplyToRegRam(m_ram);
            m_parameters.Resources.ApplyToRegFlash(m_flash);

            m_pdfRam = new CyRegPdfItem(m_ram);
            m_pdfFlash = new CyRegPdfItem(m_flash);
        }

        public string InstanceName
        {
            get { return m_parameters.Settings.InstanceName; }
        }

        public CyRegPdfItem Ram
        {
            get { return m_pdfRam; }
        }

        public CyRegPdfItem Flash
        {
            get { return m_pdfFlash; }
        }

        //////////////////////////////////////////////////////////////////////////
        // File save
        //////////////////////////////////////////////////////////////////////////
        public CyCustErr SaveToPdf(string fileName)
        {
            // The generator is disposed on every return, including the early error return.
            using (CyRegPdfGen pdfGen = new CyRegPdfGen(this))
            {
                Document document;
                CyCustErr err = pdfGen.GenerateDocument(out document);
                // If generation fails, no file is created or overwritten.
                if (err.IsNotOk)
                {
                    return err;
                }

                // The rendered PDF is disposed once it is saved, and the save result is returned.
                using (PdfDocument pdfDocument = RenderPdfDocument(document))
                {
                    err = SavePdfDocument(pdfDocument, fileName);
                }
                return err;

            }
        }
		
		public CyCustErr SaveToRtf(string fileName)
        {
            using (CyRegPdfGen pdfGen = new CyRegPdfGen(this))
            {
                Document document;
                CyCustErr err = pdfGen.GenerateDocument(out document);
                if (err.IsNotOk)
                {
                    return err;
                }
                
				// RTF rendering and writing happen in a single step, so any rendering error is
				// caught together with file errors.
				err = RenderAndSaveRtfDocument(document, fileName);	
				
                return err;

            }
        }

        //////////////////////////////////////////////////////////////////////////
        // File render
        //////////////////////////////////////////////////////////////////////////
        private PdfDocument RenderPdfDocument(Document document)
        {
            // The argument asks for Unicode text output.
            PdfDocumentRenderer renderer = new PdfDocumentRenderer(true);
            renderer.Document = document;
            // Lays out the MigraDoc document into PdfSharpCore pages, which PdfDocument then
            // returns.
            renderer.RenderDocument();
            return renderer.PdfDocument;
        }

        //////////////////////////////////////////////////////////////////////////
        // File save
        //////////////////////////////////////////////////////////////////////////
        private CyCustErr SavePdfDocument(PdfDocument pdfDocument, string fileName)
        {
            try
            {
                // save the file
                using (var stream = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    pdfDocument.Save(stream);
                    return CyCustErr.Ok;
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a denied or locked path, is returned as an error value
                // instead of being thrown.
                return new CyCustErr(ex);
            }
        }
		
		private CyCustErr RenderAndSaveRtfDocument(Document document, string fileName)
        {
            try
            {	
                var renderer = new RtfDocumentRenderer();
				// The target file's folder is passed to the renderer as its working directory.
				var folder = System.IO.Path.GetDirectoryName(fileName);
                using (var stream = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {		
					renderer.Render(document, stream, folder);
					return CyCustErr.Ok;
                }
            }
            catch (Exception ex)
            {
                return new CyCustErr(ex);
            }
        }
    }
}
