// Written from their callers (absent from the first commit): the parts of a symbol and of the
// other documents that the first commit uses but does not hold.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>A tabbed parameter editor the IDE hosts itself.</summary>
    public interface ICyExtendedTabbedParamEditor : NorleNo.Extensions.Common.ICyTabbedParamEditor, ICyExtendedParamEditor
    {
    }

    /// <summary>A schematic macro: a schematic fragment placed from the component catalog.</summary>
    [CyTypeMapper]
    [Guid("2CAE8B4B-7D9F-4B1A-9E6C-9A8B0C2D3EFB")]
    [CySerializable(Version = 1)]
    public class CySchMacro : CySchematic
    {
        /// <summary>
        /// Creates a macro for the named component in the given project and file; all setup happens
        /// in the CySchematic constructor.
        /// </summary>
        public CySchMacro(string compName, ICyComponentManager project, string canonicalFileName)
            : base(compName, project, canonicalFileName)
        {
        }

        /// <summary>
        /// Used when a macro is read from an archive; like the other archive constructors in this
        /// file, it only hands the archiver on.
        /// </summary>
        protected CySchMacro(CyArchiver ar) : base(ar)
        {
        }

        /// <summary>The macro's drawing as one shape (copies of its items' shapes); null, with the error, when the macro can't be read.</summary>
        public static NorleNo.Common.GdeGfxlib.CyShape CreateMacroShape(string fileName, CyInstBindContext bindContext, out CyErr err)
        {
            // The macro comes from the application's shared macro cache by file name, as a
            // result-or-error rather than an exception.
            CyRsltOrErr<CySchMacro> macro = GarreTecFactory.GetAppPlugin().SchMacroFactory.AcquireSharedModel(fileName);
            if (macro.IsNotOk)
            {
                // On failure, the cache's error goes back to the caller unchanged.
                err = macro.Error;
                return null;
            }
            err = CyErr.OK;
            // Each carton's shape is cloned, so the composite never holds the cached macro's own
            // shape objects. Children keep the Cartons order: a macro with three cartons yields a
            // composite of three shapes.
            return new CyGdeCompositeShape(macro.Value.Cartons.Select(c => (NorleNo.Common.GdeGfxlib.CyShape)c.Shape.Clone()).ToArray());
        }
    }

    /// <summary>
    /// Adds nothing to the model header; it exists so macros have a header type of their own.
    /// </summary>
    public class CySchMacroHeader : CySsModelHeader
    {
        public CySchMacroHeader(CySchMacro macro) : base(macro)
        {
        }
    }

    /// <summary>
    /// Adds nothing to the model header; it exists so symbols have a header type of their own.
    /// </summary>
    public class CySymbolHeader : CySsModelHeader
    {
        public CySymbolHeader(CySymbol symbol) : base(symbol)
        {
        }
    }

    /// <summary>The data of a sheet template that an undo step swaps: size, place, names.</summary>
    [CyTypeMapper]
    [Guid("3DBF9C5C-8EAA-4C2B-8F7D-AB9C1D3E4F0C")]
    [CySerializable(Version = 1)]
    public class CySheetTemplateData : CyUndoObjImpl
    {
        /// <summary>
        /// Public fields. The copy constructor takes each one over, so a field added here must also
        /// be copied there or undo will lose it.
        /// </summary>
        public CyPointF Location;
        public CySheetSize SheetSize;
        public CyRectangleF DrawingBounds;
        public string DisplayName;
        public string ShortFilename;
        public string CanonicalFilename;

        public CySheetTemplateData()
        {
        }

        protected CySheetTemplateData(CyArchiver ar) : base(ar)
        {
        }

        /// <summary>
        /// Builds the snapshot behind CopyForUndo. SheetSize gets its own CySheetSize, so later
        /// edits to the live size leave the snapshot alone; a null size stays null.
        /// </summary>
        private CySheetTemplateData(CySheetTemplateData src) : base(src)
        {
            Location = src.Location;
            SheetSize = src.SheetSize == null ? null : new CySheetSize(src.SheetSize);
            DrawingBounds = src.DrawingBounds;
            DisplayName = src.DisplayName;
            ShortFilename = src.ShortFilename;
            CanonicalFilename = src.CanonicalFilename;
        }

        public override ICyUndoObj UndoInsert(ICyUndoHost host)
        {
            // The host must implement ICyUndoHost<CySheetTemplateData>; the cast throws
            // InvalidCastException for any other host. UndoRemove and UndoModify follow the same
            // pattern.
            return ((ICyUndoHost<CySheetTemplateData>)host).UndoInsert(this);
        }

        public override ICyUndoObj UndoRemove(ICyUndoHost host)
        {
            return ((ICyUndoHost<CySheetTemplateData>)host).UndoRemove(this);
        }

        public override ICyUndoObj UndoModify(ICyUndoHost host)
        {
            return ((ICyUndoHost<CySheetTemplateData>)host).UndoModify(this);
        }

        public override ICyUndoObj CopyForUndo()
        {
            // Each undo step gets a fresh copy taken through the private copy constructor.
            return new CySheetTemplateData(this);
        }

        /// <summary>
        /// Deliberately empty: removing template data from a host needs no work here.
        /// </summary>
        public override void RemoveFromHost(ICyUndoHost host)
        {
        }
    }

    /// <summary>The sheet of a sheet template; its name is the template's.</summary>
    public class CySheetTemplateUndoProxy : CySheet
    {
        /// <summary>
        /// Takes the sheet name from template.DisplayName once, at construction; Template keeps the
        /// link to the template.
        /// </summary>
        public CySheetTemplateUndoProxy(CySheetTemplate template) : base(template.DisplayName)
        {
            Template = template;
        }

        public CySheetTemplate Template { get; private set; }
    }

    /// <summary>The design rule checks of a symbol: its terminals must have names and shapes.</summary>
    public class CySymbolDRC : IDisposable
    {
        private readonly CySymbol m_symbol;
        /// <summary>
        /// A private object per checker, passed as the agent to NoticeSet.Purge in both Check and
        /// Dispose.
        /// </summary>
        private readonly object m_agent = new object();

        public CySymbolDRC(CySymbol symbol)
        {
            m_symbol = symbol;
        }

        /// <summary>Replaces the symbol's notices from the last check with those of this one.</summary>
        public void Check()
        {
            // With no current message manager, nothing is checked and the symbol's existing
            // notices stay as they are.
            if (CyApp.CurrentMsgMgr == null)
            {
                return;
            }
            // Purging before the loop makes each Check replace, not add to, the notices left by
            // the previous run.
            m_symbol.NoticeSet.Purge(null, m_agent, null);
            foreach (CySymbolTerminal term in m_symbol.Terminals)
            {
                // Each terminal missing a name or a shape gets its own notice with the same text.
                // Two such terminals give two identical design-error notices.
                if (string.IsNullOrEmpty(term.UserGivenName) || term.TermShape == null)
                {
                    m_symbol.NoticeSet.Insert(new CyStsMsg("sdb", "D0001", "A terminal has no name or shape.",
                        string.Format("A terminal of symbol '{0}' has no name or no shape.", m_symbol.CompName),
                        string.Empty, CyStsMsgLevel.LEVEL_0, CyStsMsgType.DesignError, CyStsMsgResult.OK, null));
                }
            }
        }

        public void Dispose()
        {
            // Uses the same guard as Check, so without a message manager disposing changes
            // nothing.
            if (CyApp.CurrentMsgMgr != null)
            {
                m_symbol.NoticeSet.Purge(null, m_agent, null);
            }
        }
    }

    /// <summary>An item a component adds to its instances' right-click menu.</summary>
    [CyTypeMapper]
    [Guid("4EC0AD6D-9FBB-4D3C-9A8E-BCAD2E4F5A1D")]
    [CySerializable(Version = 1)]
    public class CySymContextMenuItem : IEquatable<CySymContextMenuItem>
    {
        private string m_text;

        /// <summary>
        /// Archive constructor; it sets nothing, so m_text stays null.
        /// </summary>
        protected CySymContextMenuItem(CyArchiver ar)
        {
        }

        public CySymContextMenuItem(string text)
        {
            m_text = text;
        }

        public string Text
        {
            get { return m_text; }
        }

        public bool Equals(CySymContextMenuItem other)
        {
            // A null other never matches. Otherwise the texts are compared with string ==, which
            // is ordinal and case-sensitive, so "Open" differs from "open".
            return other != null && other.m_text == m_text;
        }
    }

    /// <summary>The custom right-click menu items of a symbol.</summary>
    [CyTypeMapper]
    [Guid("5FD1BE7E-A0CC-4E4D-8B9F-CDBE3F5A6B2E")]
    [CySerializable(Version = 1)]
    public class CySymContextMenuItems : IEquatable<CySymContextMenuItems>
    {
        private CyVector<CySymContextMenuItem> m_items;

        /// <summary>
        /// Archive constructor; it sets nothing, so m_items stays null.
        /// </summary>
        protected CySymContextMenuItems(CyArchiver ar)
        {
        }

        public CySymContextMenuItems(IEnumerable<CySymContextMenuItem> items)
        {
            // Copies the given items into a vector of their own, so later changes to the source
            // sequence have no effect here.
            m_items = new CyVector<CySymContextMenuItem>(items);
        }

        public IEnumerable<CySymContextMenuItem> Items
        {
            get { return m_items; }
        }

        /// <summary>The items as automation gives them.</summary>
        public List<NorleNo.CyAutomation.CyAutoGdeCustomContextMenuInfo> Convert()
        {
            // One automation info per item, in item order, carrying only the text.
            var infos = new List<NorleNo.CyAutomation.CyAutoGdeCustomContextMenuInfo>();
            foreach (CySymContextMenuItem item in m_items)
            {
                infos.Add(new NorleNo.CyAutomation.CyAutoGdeCustomContextMenuInfo(item.Text));
            }
            return infos;
        }

        /// <summary>The items automation gives.</summary>
        public static IEnumerable<CySymContextMenuItem> Convert(IEnumerable<NorleNo.CyAutomation.CyAutoGdeCustomContextMenuInfo> infos)
        {
            // The reverse of the instance Convert: one item per info, in order, built from its
            // text.
            var items = new List<CySymContextMenuItem>();
            foreach (NorleNo.CyAutomation.CyAutoGdeCustomContextMenuInfo info in infos)
            {
                items.Add(new CySymContextMenuItem(info.Text));
            }
            return items;
        }

        public bool Equals(CySymContextMenuItems other)
        {
            // A null other never matches; otherwise CyVector.Equals decides.
            return other != null && m_items.Equals(other.m_items);
        }

        public override string ToString()
        {
            var texts = new List<string>();
            foreach (CySymContextMenuItem item in m_items)
            {
                texts.Add(item.Text);
            }
            // Joins the item texts with ", ": items "Open" and "Close" give "Open, Close", and no
            // items give an empty string. The type converter shows this text.
            return string.Join(", ", texts.ToArray());
        }
    }

    /// <summary>The document property holding a symbol's custom menu items.</summary>
    [CyTypeMapper]
    [Guid("60E2CF8F-B1DD-4F5E-9CA0-DECF4A6B7C3F")]
    [CySerializable(Version = 1)]
    public class CySymContextMenuDocProp : CyDocProp<CySymContextMenuItems>
    {
        /// <summary>
        /// Not written to the archive, so after reading the property back the symbol is null until
        /// it is set through Symbol.
        /// </summary>
        [CyNonSerializable]
        private CySymbol m_symbol;

        protected CySymContextMenuDocProp(CyArchiver ar) : base(ar)
        {
        }

        public CySymContextMenuDocProp(CySymbol symbol, string name, string description, CySymContextMenuItems value, bool readOnly, string category)
            : base(name, description, value, readOnly, category)
        {
            m_symbol = symbol;
        }

        protected CySymContextMenuDocProp(CySymContextMenuDocProp src) : base(src)
        {
            // The copy refers to the same symbol as its source.
            m_symbol = src.m_symbol;
        }

        public CySymbol Symbol
        {
            get { return m_symbol; }
            set { m_symbol = value; }
        }

        public override ICyDocProp Clone()
        {
            // Cloning goes through the copy constructor, so the clone keeps the source's symbol
            // link.
            return new CySymContextMenuDocProp(this);
        }
    }

    /// <summary>Shows a symbol's custom menu items as one line of text.</summary>
    public class CySymContextMenuTypeConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only a CySymContextMenuItems value going to string uses ToString here. Every other
            // conversion is left to TypeConverter.
            if (destinationType == typeof(string) && value is CySymContextMenuItems)
            {
                return value.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>Evaluates a symbol's parameter expressions: the symbol stands in for an instance.</summary>
    public class CySymExprEvalBindContext : CyInstBindContext
    {
        private readonly CySymbol m_symbol;

        public CySymExprEvalBindContext(CySymbol symbol)
        {
            m_symbol = symbol;
        }

        /// <summary>
        /// Null when the symbol belongs to no project; AggTypeMgr below follows the same rule.
        /// </summary>
        public override CyLibrary Library
        {
            get { return m_symbol.Project == null ? null : m_symbol.Project.Library; }
        }

        public override DralaZaelector ComponentSelector
        {
            get { return m_symbol.ComponentSelector; }
        }

        public override CyExprTypeMgr AggTypeMgr
        {
            get { return m_symbol.Project == null ? null : m_symbol.Project.AggTypeMgr; }
        }

        public override ICyComponentManager ComponentManager
        {
            // The symbol's project acts as the component manager and may be null.
            get { return m_symbol.Project; }
        }

        /// <summary>A symbol is no elaborated instance: it has no path (no instance name to jam).</summary>
        public override string[] ElabInstNamePath
        {
            // A new empty array is returned on each call.
            get { return new string[0]; }
        }
    }
}
