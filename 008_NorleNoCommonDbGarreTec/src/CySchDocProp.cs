/*
 * Holds a list of strings as a document property and supplies the property-grid pieces that edit
 * and show it. CySchDocProp keeps the list as its typed value and carries a CySchMacro reference
 * that is set outside the archiver path, and it presents itself to expressions as a string. Its
 * TypeEditor hands the property to CySchCatalogPlacementTypeEditor, which opens a modal dialog
 * built from that macro and the current list. CySchCatalogPlacementConverter renders a list as
 * indented XML text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using NorleNo.Common.Base;
using System.Xml;
using System.Runtime.InteropServices;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// A property whose typed value is a CyVector&lt;string&gt;. The public constructor creates it
    /// empty, and the editor dialog fills it.
    /// </summary>
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("FADFAE8F-9F6D-407a-A48B-470D682C6EA8")]
    public class CySchDocProp : CyDocProp<CyVector<string>>
    {
        /// <summary>
        /// The archiver constructor does not set this field, so a loaded property has a null macro
        /// until SchMacro is assigned. The type editor passes it straight to the dialog.
        /// </summary>
        [CyNonSerializable]
        private CySchMacro m_schMacro;

        public CySchMacro SchMacro
        {
            get
            {
                return m_schMacro;
            }
            set
            {
                m_schMacro = value;
            }
        }

        protected CySchDocProp(CyArchiver ar)
            : base(ar)
        { }

        public CySchDocProp(CySchDocProp src)
            : base(src)
        {
            // Builds a new vector sized to the source count and copies each entry, so the copy
            // gets its own list rather than the source's.
            CyVector<string> newValue = new CyVector<string>(((List<string>)src.TypeSpecificValue).Count);
            foreach (string entry in (List<string>)src.TypeSpecificValue)
            {
                ((List<string>)newValue).Add(entry);
            }
            SetValueFromConstructor(newValue);
        }

        public CySchDocProp(string name, string description, bool readOnly, string catagory, CySchMacro macro)
            : base(name, description, new CyVector<string>(), readOnly, catagory)
        {
            m_schMacro = macro;
        }

        protected CySchDocProp(CySchDocProp src, ICyCloneHelper helper)
            : base(src, helper)
        {
        }

        /// <summary>
        /// Helper-driven clone path. Unlike Clone(), it goes through the helper-based base
        /// constructor and does no list copying of its own.
        /// </summary>
        [CyClonerV2]
        private CySchDocProp Cloner(ICyCloneHelper helper)
        {
            CySchDocProp retVal = new CySchDocProp(this, helper);
            return retVal;
        }

        public override ICyDocProp Clone()
        {
            return new CySchDocProp(this);
        }

        public override System.Drawing.Design.UITypeEditor TypeEditor
        {
            get
            {
                // A new editor is built on every read, each bound to this property so it can reach
                // SchMacro at edit time.
                return new CySchCatalogPlacementTypeEditor(this);
            }
        }

        public override CyExprType GetExpressionType(CyExprTypeMgr mgr)
        {
            return mgr.StringType;
        }

        public override object ExpressionValue
        {
            get
            {
                // Expressions see the vector's ToString() text, not the XML form that
                // CySchCatalogPlacementConverter produces.
                return Value.ToString();
            }
        }
    }

    public class CySchCatalogPlacementTypeEditor : System.Drawing.Design.UITypeEditor
    {
        CySchDocProp m_prop;
        public CySchCatalogPlacementTypeEditor(CySchDocProp prop)
            : base()
        {
            m_prop = prop;
        }

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A value that is not a CyVector<string> becomes null here and reaches the dialog as
            // null.
            CyVector<string> schValue = value as CyVector<string>;
            CySchMacroCatalogPlacementEditor editor = new CySchMacroCatalogPlacementEditor(m_prop.SchMacro, schValue);
            IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                
            // Only OK takes the dialog's Data. Any other result returns the incoming value, so
            // cancelling leaves the property as it was.
            if (editorService.ShowDialog(editor) == DialogResult.OK)
            {
                return editor.Data;
            }

            return value;
        }
    }

    public class CySchCatalogPlacementConverter : System.ComponentModel.TypeConverter
    {
        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Direct cast, so a value of another type throws InvalidCastException.
                CyVector<string> schValue = (CyVector<string>)value;
                StringBuilder sb = new StringBuilder();

                // Indent puts each element on its own line. Because the writer targets a
                // StringBuilder, the XML declaration names utf-16.
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;

                using (XmlWriter w = XmlWriter.Create(sb, settings))
                {
                    w.WriteStartDocument();
                    w.WriteStartElement("CatalogPlacements");
                    // Writes one Placement element per entry, in list order. For entries a and b
                    // the result is a CatalogPlacements root with two Placement children. An empty
                    // list gives just the root.
                    foreach (string entry in (List<string>)schValue)
                    {
                        CyDescriptionFileWriter.WriteElementWithValueAttribute(w, "Placement", entry);
                    }
                    w.WriteEndElement();
                    w.WriteEndDocument();
                }

                return sb.ToString();
            }
            
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
