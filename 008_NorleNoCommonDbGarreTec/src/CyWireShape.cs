/*
 * Models one straight schematic wire segment between two points. It keeps the two endpoints, an
 * optional label annotation it bosses, a user name and a terminal type, and it reports itself to
 * the schematic's connectivity engine as a LINE connectable. Endpoint writes go through JamPoints,
 * which rebuilds the connectivity box, and then NormalizeWirePoints, which orders the points and
 * marks the connection node dirty so the schematic re-merges neighbours. Renames flow from
 * SetUserName into signal release and acquire on the model, while the effective name set by the
 * engine decides bus styling. Lazily built context commands use the nested WireNetFinder
 * breadth-first searches to select connected wires.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using ActiproSoftware.UIStudio.Bar;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec.EditorSupport;
using NorleNo.Common.Db.GarreTec.Properties;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Framework;

using Resource = NorleNo.Common.Db.GarreTec.GarreTecResource;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// CySerializable Version 4 pairs with DeserFixup, which forces the type to DIGITAL for
    /// archives older than version 4. Fields marked CyNonSerializable are runtime state that is
    /// rebuilt after loading or on demand.
    /// </summary>
    [CyTypeMapper()]
    [CySerializable(Version = 4)]
    [System.Runtime.InteropServices.Guid("DC68768D-EA6F-4982-8650-6224B7FBF896")]
    [DebuggerDisplay("WS: Name={ShapeName} Pt1={Point1} Pt2={Point2}")]
    public class CyWireShape : CyShape, ICyConnectable, ICyBossShape, ICyPropEdit, ICyCommandTarget, ICyTextFashionConsultant, ICyModelHighlightShape, ICyGdeShape,
        ICyGdeShapeWithToolTip
    {
				/// <summary>
				/// After NormalizeWirePoints, m_point1 is the end with the smaller X on a
				/// horizontal wire and the end with the smaller Y otherwise.
				/// </summary>
				private CyPointF m_point1;
				private CyPointF m_point2;
				/// <summary>
				/// Created as a NETNAME. Its canonical name selects the signal segment in
				/// MaybeAcquireSignal, and its base name being null skips acquisition.
				/// </summary>
				private GarreTecName m_userName;
				/// <summary>
				/// Label shape bossed by this wire. It can be null, so most members test it before
				/// use.
				/// </summary>
				private CyAttachedAnnotation m_annotation;
				/// <summary>
				/// Cloning gives the copy a new CyDirective for each item rather than sharing the
				/// vector.
				/// </summary>
				private CyVector<CyDirective> m_directives;
				private string m_stickyAutoName;
				/// <summary>
				/// Selects the style family in GetWireStyles. The constructor sets it to DIGITAL.
				/// </summary>
				private CyTermType m_type;
				[CyNonSerializable]
				private CyBox m_box;
				[CyNonSerializable]
				private CySigSeg m_sigSeg;
				[CyNonSerializable]
				private string m_effectiveName;
				[CyNonSerializable]
				private bool m_isDot1;
				[CyNonSerializable]
				private bool m_isDot2;
				[CyNonSerializable]
				private PointF m_editPoint1;
				[CyNonSerializable]
				private PointF m_editPoint2;
				[CyNonSerializable]
				private CyConnNode m_connNode;
				[CyNonSerializable]
				private SizeF m_solderDotSize;
				[CyNonSerializable]
				private float m_solderDotRadius;
				[CyNonSerializable]
				private bool m_hasHighlight;
				[CyNonSerializable]
				private NorleNoFramework m_framework;
				[CyNonSerializable]
				private IDrateZaupporter m_editorSupporter;
				/// <summary>
				/// Built once by CommandLinks and then reused.
				/// </summary>
				[CyNonSerializable]
        private BarCommandLink[] m_links;

        #region Commands

        /// <summary>
        /// Command IDs are obtained once per type from the shape category resource. IsValid and the
        /// handler registrations compare against these statics.
        /// </summary>
        [CyNonSerializable]
        public static readonly CyCommandID ShowHideLabelId = CyCommandID.ObtainID(Resource.ShapeCategory, Resource.ShowHideLabel);
        [CyNonSerializable]
        public static readonly CyCommandID EditWireLabelId = CyCommandID.ObtainID(Resource.ShapeCategory, Resource.EditWireLabelCmdName);
        [CyNonSerializable]
        public static readonly CyCommandID FindTraceId = CyCommandID.ObtainID(Resource.ShapeCategory, Resource.FindWireTrace);
        [CyNonSerializable]
        public static readonly CyCommandID SelectSegmentId = CyCommandID.ObtainID(Resource.ShapeCategory, Resource.SelectWireSegment);

        #endregion

        /// <summary>
        /// Breadth-first searches over wires. Iterating a wire yields the connectables directly
        /// connected to it through its connection node, and each search keeps only those that are
        /// CyWireShape, so terminals are never crossed.
        /// </summary>
        internal static class WireNetFinder
        {
            /// <summary>
            /// Find a path of wires (a wire trace) that should be highlighted when the
            /// selected wire's Select Path command is executed. This method does a breadth
            /// first search so that the returned path has the shortest distance from start
            /// wire to the end segments of the path.
            /// </summary>
            /// <param name="startWire"> The selected wire. </param>
            /// <returns> A wire path. </returns>
            public static List<CyWireShape> FindWirePath(CyWireShape startWire)
            {
                // The path list also serves as the visited set. A wire can be queued more than
                // once but is added only once, because of the Contains test.
                List<CyWireShape> path = new List<CyWireShape>();
                Queue<CyWireShape> queue = new Queue<CyWireShape>();
                queue.Enqueue(startWire);
                while (queue.Count > 0)
                {
                    CyWireShape current = queue.Dequeue();
                    if (!path.Contains(current))
                    {
                        path.Add(current);
                        foreach (ICyConnectable neighbor in current)
                        {
                            // A neighbour wire is followed only when one of its endpoints falls
                            // within current's hit bounds (edit bounds grown by 2) and that
                            // endpoint has no dot. Example: if the neighbour's Point1 touches
                            // current with IsDot1 false, it is queued; if that end has a dot and
                            // Point2 does not touch, it is skipped.
                            if (neighbor is CyWireShape)
                            {
                                // check if this neighbor wire makes a connection through a dot.
                                // if not, then add it to the queue.
                                if ((current.IsHitting(neighbor.Point1) && !neighbor.IsDot1) || (current.IsHitting(neighbor.Point2) && !neighbor.IsDot2))
                                {
                                    queue.Enqueue((CyWireShape)neighbor);
                                }
                            }
                        }
                    }
                }
                // The start wire is always first. Later entries follow breadth-first order from
                // it.
                return path;
            }

            /// <summary>
            /// Find a trace of wires (a wire trace) that should be highlighted when the
            /// selected wire's Select Trace command is executed. This method does a breadth
            /// first search so that the returned trace has the shortest distance from start
            /// wire to the end segments of the trace.
            /// </summary>
            /// <param name="startWire"> The selected wire. </param>
            /// <returns> A wire trace. </returns>
            public static List<CyWireShape> FindWireTrace(CyWireShape startWire)
            {
                // Unlike FindWirePath, dots are ignored here. Every wire reachable through
                // wire-to-wire connections is collected.
                List<CyWireShape> path = new List<CyWireShape>();
                Queue<CyWireShape> queue = new Queue<CyWireShape>();
                queue.Enqueue(startWire);
                while (queue.Count > 0)
                {
                    CyWireShape current = queue.Dequeue();
                    if (!path.Contains(current))
                    {
                        path.Add(current);
                        foreach (ICyConnectable neighbor in current)
                        {
                            // add all wire neighbors and push them on the queue
                            if (neighbor is CyWireShape)
                            {
                                queue.Enqueue((CyWireShape)neighbor);
                            }
                        }
                    }
                }
                return path;
            }

            /// <summary>
            /// Find the neighbors of the wire. The neighbors consists of all the wires that intersect the
            /// given wire.
            /// </summary>
            /// <param name="startWire"> The wire whose neighbors are being searched for. </param>
            /// <returns> The list of neighbor wires. This list is empty when the given wire has no neighbors. </returns>
            public static List<CyWireShape> FindNeighbors(CyWireShape startWire)
            {
                // Looks only one level deep: direct wire connections, with no dot test and no
                // recursion.
                List<CyWireShape> neighbors = new List<CyWireShape>();
                foreach (ICyConnectable neighbor in startWire)
                {
                    // add all wire neighbors
                    if (neighbor is CyWireShape)
                    {
                        neighbors.Add((CyWireShape)neighbor);
                    }
                }
                return neighbors;
            }
        }

        /// <summary>
        /// Builds the wire from two points, orders them and creates its box. A supplied annotation
        /// becomes this wire's editable label, with a signal-name editor, placed at the snapped
        /// midpoint. Styles come last because they depend on the type and the effective name.
        /// </summary>
        public CyWireShape(PointF point1, PointF point2, CyAttachedAnnotation ann)
				{
            m_point1 = new CyPointF(point1);
            m_point2 = new CyPointF(point2);
            m_box = new CyBox(Point1.X, Point1.Y, Point2.X, Point2.Y);

            // Swaps the points if needed so Point1 has the smaller X (horizontal) or the smaller Y
            // (otherwise).
            NormalizeWirePoints();

            m_userName = new GarreTecName(GarreTecNameType.NETNAME);

            m_annotation = ann;
            if (m_annotation != null)
            {
                m_annotation.Boss = this;
                m_annotation.Editable = true;
                m_annotation.CustomEditor = new CySignalNameEditor();
                // GetWireMidPoint works on the already normalized points and snaps the result to
                // the grid.
                m_annotation.MoveTo(GetWireMidPoint());
            }

            // Directives start empty. Only the clone constructor fills them, from a source wire.
            m_directives = new CyVector<CyDirective>();

            m_type = CyTermType.DIGITAL;

            // The constructor never sets m_editorSupporter, so this first style pass reads
            // GarreTecShapePreferences.ShapePreference.
            SetupWireStyles();
        }

				/// <summary>
				/// Does no setup of its own. Styles, the box, the label editor and bounds are
				/// restored afterwards in DeserFixup.
				/// </summary>
				protected CyWireShape(CyArchiver ar) : base(ar)
				{
				}

        /// <summary>
        /// Copies the points, a new GarreTecName from the source name, the clone helper's copy of
        /// the annotation, new directive copies, the sticky auto-name and the type. Runtime-only
        /// fields such as the box, effective name and dot flags are left at their defaults here.
        /// </summary>
        private CyWireShape(CyWireShape src, ICyCloneHelper helper) : base(src, helper)
        {
            m_point1 = src.m_point1;
            m_point2 = src.m_point2;
            m_userName = new GarreTecName(src.m_userName);
            m_annotation = (CyAttachedAnnotation)helper.GetClonedItem(src.m_annotation);
            m_directives = new CyVector<CyDirective>(src.m_directives.Count);
            foreach (CyDirective item in src.m_directives)
            {
                m_directives.Add(new CyDirective(item));
            }
            m_stickyAutoName = src.m_stickyAutoName;
            m_type = src.m_type;
        }

        /// <summary>
        /// Clone entry point marked with CyClonerV2. It delegates to the private copy constructor.
        /// </summary>
        [CyClonerV2()]
        private CyWireShape Cloner(ICyCloneHelper helper)
        {
            CyWireShape clone = new CyWireShape(this, helper);
            return clone;
        }

			  /// <summary>
			  /// Emits a "Wire" description. The delegate adds the effective name, the display name
			  /// of the type, and Point1 and Point2 elements.
			  /// </summary>
			  public void WriteDescription(XmlWriter writer)
			  {
    			  CyDescriptionFileWriter.WriteDescription(writer, this, "Wire", delegate
    			  {
      			  writer.WriteAttributeString("effectiveName", EffectiveName);
      			  writer.WriteAttributeString("type", CyTerminal.GetTermTypeDisplayName(m_type));

      			  CyDescriptionFileWriter.WritePointElement(writer, "Point1", Point1);
      			  CyDescriptionFileWriter.WritePointElement(writer, "Point2", Point2);
    			  });
			  }

        #region Properties

        /// <summary>
        /// Zero-thickness rectangle along the wire. For (0,10)-(30,10) it is X 0, Y 10, width 30,
        /// height 0. Normalized points keep the extent non-negative.
        /// </summary>
        public override RectangleF AlignBounds
        {
            get
            {
                return IsHorizontal ?
                    new RectangleF(Point1.X, Point1.Y, Point2.X - Point1.X, 0) :
                    new RectangleF(Point1.X, Point1.Y, 0, Point2.Y - Point1.Y);
            }
        }

        /// <summary>
        /// Is this wire horizontal.
        /// </summary>
        public bool IsHorizontal
        {
            get
            {
                // Exact float equality of Y. Everything else, including any diagonal, counts as
                // vertical through IsVertical, and a zero-length wire counts as horizontal.
                return (m_point1.Y == m_point2.Y);
            }
        }

        /// <summary>
        /// Is this wire vertical.
        /// </summary>
        public bool IsVertical
        {
            get
            {
                return !(IsHorizontal);
            }
        }

        /// <summary>
        /// The location is used for sorting the shapes in the CyGdeShapeSorter class.
        /// We use Point1 to guarantee that the wire shapes are sorted by wire order.
        /// </summary>
        public override PointF Location
        {
            get
            {
                return Point1;
            }
        }

        public PointF Point1
        {
            get
            {
                return m_point1.PointF;
            }
            set
            {
                // Writing one point rebuilds the box and renormalizes, which can swap the ends.
                // Example: setting Point1 of (0,0)-(10,0) to (20,0) leaves Point1 (10,0) and
                // Point2 (20,0). Connectivity is also marked changed.
                m_point1.PointF = value;
                m_box = new CyBox(Point1.X, Point1.Y, Point2.X, Point2.Y);

                NormalizeWirePoints();
            }
        }

        public PointF Point2
        {
            get
            {
                return m_point2.PointF;
            }
            set
            {
                // Same rebuild, swap and dirty sequence as the Point1 setter.
                m_point2.PointF = value;
                m_box = new CyBox(Point1.X, Point1.Y, Point2.X, Point2.Y);

                NormalizeWirePoints();
            }
        }

        public CyTermType Type
        {
            get
            {
                return m_type;
            }
            set
            {
                // A new type selects a different style family, so the styles are rebuilt at once.
                m_type = value;
                SetupWireStyles();
            }
        }

        public GarreTecName UserName
        {
            get
            {
                return m_userName;
            }
        }

        public CyAttachedAnnotation Label
        {
            get
            {
                return m_annotation;
            }
            set
            {
                // Only replaces the reference. It does not set Boss, the custom editor or the
                // position the way the constructor does.
                m_annotation = value;
            }
        }

        public IEnumerable<CyDirective> Directives
        {
            get
            {
                return m_directives;
            }
        }

        public int DirectiveCount
        {
            get
            {
                return m_directives.Count;
            }
        }

        public string EffectiveName
        {
            get
            {
                return m_effectiveName;
            }
        }

        /// <summary>
        /// Is this wire a bus wire.
        /// </summary>
        public bool IsBus
        {
            get
            {
                // Parses the cached effective name on every call. A width above 1 counts as a bus,
                // which picks the bus styles in GetWireStyles.
                GarreTecName etName = new GarreTecName(EffectiveName, GarreTecNameType.NETNAME);
                return (etName.Width > 1);
            }
        }

        public string StickyAutoName
        {
            get
            {
                return m_stickyAutoName;
            }
            set
            {
                m_stickyAutoName = value;
            }
        }

        public bool IsDot1
        {
            get
            {
                return m_isDot1;
            }
            set
            {
                m_isDot1 = value;
            }
        }

        public bool IsDot2
        {
            get
            {
                return m_isDot2;
            }
            set
            {
                m_isDot2 = value;
            }
        }

        public bool IsConnected
        {
            get
            {
                return false;
            }
            set { }
        }

        public CyCarton Carton
        {
            // The owning carton lives in Tag. Wire, SsModel, Schematic and ShapeName all derive
            // from it by casts, so Tag must hold a carton whose model is a CySchematic for those
            // to work.
            get { return (CyCarton)Tag; }
        }

        public CyWire Wire
        {
            get { return (CyWire)Carton; }
        }

        public CySsModel SsModel
        {
            get
            {
                // No carton means no model, and Schematic then casts null.
                if (Carton != null) return Carton.SsModel;
                return null;
            }
        }

        public CySchematic Schematic
        {
            get { return (CySchematic)SsModel; }
        }

        ///<summary>
        ///	See ICyBossShape::peonEdit.
        ///</summary>
        public CyErr PeonEdit(IDrateZaupporter editorSupporter)
        {
            // Performs no action and reports success.
            return CyErr.Ok;
        }

        public string ShapeName
        {
            get { return Carton.ShapeName; }
        }

        #endregion

        #region ICyConnectableMembers (Methods)

        /// <summary>
        /// The connectivity engine sees a wire as a LINE that is connectable only while visible,
        /// with no direction and an undefined terminal type.
        /// </summary>
        CyConnType ICyConnectable.ConnType
        {
            get { return CyConnType.LINE; }
        }

        bool ICyConnectable.IsConnectable
        {
            get { return Visible; }
        }

        CyTermDir ICyConnectable.TermDir
        {
            get { return CyTermDir.NEVER; }
        }

        CyTermType ICyConnectable.TermType
        {
            get { return CyTermType.UNDEFINED; }
        }

        #endregion

        #region ICyConnectableMembers (Properties)

        CySheet ICyConnectable.Sheet
        {
            // Dereferences Carton without a test, so the carton must be set.
            get { return Carton.Sheet; }
        }

        bool ICyConnectable.IsTerminal
        {
            get { return false; }
        }

        bool ICyConnectable.IsWire
        {
            get { return true; }
        }

        bool ICyConnectable.IsSheetConn
        {
            get { return false; }
        }

        bool ICyConnectable.IsInstTerm
        {
            get { return false; }
        }

        bool ICyConnectable.IsSchematicTerm
        {
            get { return false; }
        }

        CyTerminal ICyConnectable.AsTerminal
        {
            get { return null; }
        }

        CyBox ICyConnectable.Box
        {
            // Rebuilt on every point write, so it matches the endpoints as they stand.
            get { return m_box; }
        }

        GarreTecName ICyConnectable.UserName
        {
            get { return m_userName; }
        }

        #endregion

        #region ICyPropEdit Members

        public IDrateZaupporter EditorSupporter
        {
            get
            {
                return m_editorSupporter;
            }
            set
            {
                m_editorSupporter = value;
            }
        }

        /// <summary>
        /// Implements ICyPropEd.Export.
        /// </summary>
        /// <returns></returns>
        public CyPropBag Export()
        {
            // Property export goes through a CyWireProperties wrapper around this wire.
            CyWireProperties wireProperties = new CyWireProperties(this);
            return wireProperties.PropertyBag;
        }

        /// <summary>
        /// Implements ICyPropEd.Import
        /// </summary>
        /// <param name="propBag"></param>
        public void Import(CyPropBag propBag)
        {
        }

        #endregion

        /// <summary>
        /// This array holds all the command links defined for a single selection of the wire.
        /// </summary>
        public BarCommandLink[] CommandLinks
        {
            // Built the first time this is read while a framework is present; before that it
            // returns null. The show/hide link is created with true and the others with defaults.
            // Handlers for the three commands are registered against this wire as target.
            get
            {
                // create command links
                if (m_links == null && Framework != null)
                {
                    // The show/hide command is labelled with the edit-name-and-width text rather
                    // than the show/hide name used for its ID.
                    CyButtonCommand showHideCommand = CyButtonCommand.Obtain(m_framework, ShowHideLabelId, GarreTecResource.EditNameAndWidthCmdText);
                    CyButtonCommand findTraceCommand = CyButtonCommand.Obtain(m_framework, FindTraceId, GarreTecResource.FindWireTrace);
                    CyButtonCommand selectSegmentCommand = CyButtonCommand.Obtain(m_framework, SelectSegmentId, Resource.SelectWireSegment);

                    m_links = new [] { showHideCommand.CreateCommandLink(true), findTraceCommand.CreateCommandLink(), 
                                          selectSegmentCommand.CreateCommandLink()};

                    // connect commands to handlers
                    m_framework.RegisterCommandHandler(ShowHideLabelId, this, ShowHideLabelClicked);
                    m_framework.RegisterCommandHandler(FindTraceId, this, FindTraceClicked);
                    m_framework.RegisterCommandHandler(SelectSegmentId, this, SelectSegmentClicked);
                }
                return m_links;
            }
        }

        public NorleNoFramework Framework
        {
            get
            {
                return m_framework;
            }
            set
            {
                // Handlers are registered per wire, so they are removed from the old framework
                // before the new one is stored. Setting null, as Dispose does, only unregisters.
                if (m_framework != null)
                {
                    m_framework.UnregisterAllCommandHandlers(this);
                }
                m_framework = value;
            }
        }

				#region ICyGdeShape Members

				/// <summary>
				/// Under the ICyGdeShape view the wire is its own shape, is not a basic shape, and
				/// does not control its fill or line styles.
				/// </summary>
				public CyShape Shape
        {
            get { return this; }
				}

				public bool IsBasicShape
				{
					get { return false; }
				}

				// GarreTec does not have its own style editors.
				public bool EditorControlsFillStyle
				{
					get { return false; }
				}

				// GarreTec does not have its own style editors.
				public bool EditorControlsLineStyle
				{
					get { return false; }
				}

				#endregion

				#region Methods

				/// <summary>
				/// Global settings used for dot size and fonts whenever EditorSupporter is null.
				/// </summary>
				GarreTecSettings S3DbSettings
				{
					get { return CyApp.AquireSettings<GarreTecSettings>(); }
				}

				/// <summary>
				/// While true, pvt_Draw returns at once and draws nothing, not even the label.
				/// </summary>
				public bool RubberBanding { get; set; }

				/// <summary>
				/// Halves along the wire's axis, then snaps with a grid value of 6. Example:
				/// (0,12)-(36,12) gives (18,12) before snapping. The other coordinate comes from
				/// Point1.
				/// </summary>
				public PointF GetWireMidPoint()
				{
					PointF midPoint;

					if (IsHorizontal)
					{
							midPoint = new PointF(m_point1.X + (m_point2.X - m_point1.X) / 2, m_point1.Y);
					}
					else
					{
							midPoint = new PointF(m_point1.X, m_point1.Y + (m_point2.Y - m_point1.Y) / 2);
					}

          midPoint = CyGfxMethods.GetNearestGridPoint(6f, midPoint);
					return midPoint;
				}

				/// <summary>
				/// Determines if the wire is perpendicular to the given wire
				/// </summary>
				/// <param name="otherWire">the wire to check for perpendicularity</param>
				/// <returns>true if the wires are perpendicular; otherwise false</returns>
				public bool IsPerpendicular(CyWireShape otherWire)
				{
					// Uses only the horizontal/vertical split. Two non-horizontal wires are never
					// perpendicular, and a zero-length wire counts as horizontal.
					bool perpendicular = true;

					if ((IsHorizontal && otherWire.IsHorizontal) || (IsVertical && otherWire.IsVertical))
					{
						perpendicular = false;
					}

					return perpendicular;
				}

				/// <summary>
        /// Determines if the wire area overlaps with an area on the same axis as this wire.
        /// </summary>
        /// <param name="otherWire">the other wire whose axis and area are to be compared with this wire</param>
        /// <returns>true if the wire area overlaps with other wire's area; otherwise false</returns>
        public bool Overlaps(CyWireShape otherWire)
        {
            // Both wires must lie on the same axis line, and then some endpoint of one must fall
            // within the other's range. The two inequality tests exclude wires that only meet end
            // to end. Example: (0,0)-(10,0) against (10,0)-(20,0) is false, while against
            // (5,0)-(20,0) it is true.
            bool overlaps = false;
            // horizontal check
            if (IsHorizontal && otherWire.IsHorizontal &&
                (Point1.Y == otherWire.Point1.Y) &&
                Point1.X != otherWire.Point2.X && Point2.X != otherWire.Point1.X &&  /* coming to the end points not considered as overlap */
                ((Point1.X <= otherWire.Point1.X && otherWire.Point1.X <= Point2.X) ||
                 (Point1.X <= otherWire.Point2.X && otherWire.Point2.X <= Point2.X) ||
                 (otherWire.Point1.X <= Point1.X && Point1.X <= otherWire.Point2.X) ||
                 (otherWire.Point1.X <= Point2.X && Point2.X <= otherWire.Point2.X)))
            {
                overlaps = true;
            }
            // vertical check
            if (IsVertical && otherWire.IsVertical &&
                (Point1.X == otherWire.Point1.X) &&
                Point1.Y != otherWire.Point2.Y && Point2.Y != otherWire.Point1.Y &&  /* coming to the end points not considered as overlap */
                ((Point1.Y <= otherWire.Point1.Y && otherWire.Point1.Y <= Point2.Y) ||
                 (Point1.Y <= otherWire.Point2.Y && otherWire.Point2.Y <= Point2.Y) ||
                 (otherWire.Point1.Y <= Point1.Y && Point1.Y <= otherWire.Point2.Y) ||
                 (otherWire.Point1.Y <= Point2.Y && Point2.Y <= otherWire.Point2.Y)))
            {
                overlaps = true;
            }
            return overlaps;
        }

				/// <summary>
				/// Determines if the wire is a "ZLUW"-type wire, i.e. both of its points are the same.
				/// </summary>
				/// <returns>true if this wire is a ZLUW wire, false otherwise</returns>
				public bool IsZluw()
				{
          // Exact float comparison on both coordinates.
          return Point1.X == Point2.X && Point1.Y == Point2.Y;
				}

				/// <summary>
				/// nilToNil treats a null or empty current name and an empty new value as no
				/// change. Otherwise a differing value releases any held signal, stores the name,
				/// updates the label and restyles. A normal rename also marks connectivity changed
				/// and re-acquires a signal, while the enabling-sheet path skips both and keeps the
				/// existing suffix.
				/// </summary>
				public void SetUserName(String value, bool enablingSheet)
				{
						bool nilToNil =
								((m_userName == null || string.IsNullOrEmpty(m_userName.UserGivenName)) &&
								string.IsNullOrEmpty(value));
						if (!nilToNil && m_userName.UserGivenName != value)
						{
								// Released before the name changes, so the old name's segment
								// drops this wire.
								MaybeReleaseSignal();
							  CySsModel sm = SsModel;
							  if (enablingSheet)
                {
                  // The new value is stored with the suffix the name already carries appended to
                  // it.
                  m_userName.UserGivenName = value + m_userName.Suffix;
                  
                } else
                {
                  m_userName.UserGivenName = value;
                }

							  if (m_annotation != null)
							  {
                    // The label shows an empty string instead of null when the name is cleared.
                    m_annotation.JamDisplayText(m_userName.UserGivenName ?? "");
                }

							  if (!enablingSheet)
							  {
                    // Queues this wire and its neighbours as merge candidates and marks its node
                    // dirty before the signal is taken for the new name.
                    ChangedConnectable();
                    MaybeAcquireSignal();
							  }

							  SetupWireStyles();
						}
				}

				public void SetUserName(String value)
				{
          SetUserName(value, false);
				}

        public void SetUserNameForEnablingSheet(String value)
        {
            SetUserName(value, true);
        }

				// precondition: Weak auto-name resolution is complete.
				internal void MaybeAcquireSignal()
				{
    				// Does nothing without a model or when the name has no base name. Otherwise it
    				// grabs the segment for the canonical name, inserts this wire and acquires the
    				// signal as a wire-by-user-name creator. MaybeReleaseSignal undoes these steps
    				// in reverse order.
    				if (SsModel != null && m_userName.BaseName != null)
    				{
        				m_sigSeg = SsModel.GrabSigSeg(m_userName.CanonicalName);
        				m_sigSeg.pvt_InsertConnectable(this);
        				m_sigSeg.Signal.pvt_Acquire(CySignalCreator.WIRE_BY_USER_NAME);
    				}
				}

				internal void MaybeReleaseSignal()
				{
    				// Clearing m_sigSeg afterwards makes a second call do nothing.
    				if (SsModel != null && m_sigSeg != null)
    				{
        				m_sigSeg.Signal.Release(CySignalCreator.WIRE_BY_USER_NAME);
        				m_sigSeg.pvt_RemoveConnectable(this);
        				m_sigSeg = null;
    				}
				}

				/// <summary>
				/// One CyWireEditHandles object covers the whole wire.
				/// </summary>
				public override IEnumerable<ICyEditHandle> GetEditHandles()
				{
					return new ICyEditHandle[] { new CyWireEditHandles(this) };
				}


        /// <summary>
        /// Set the cached effective name.
        /// </summary>
        /// <param name="value"></param>
        void ICyConnectable.pvt_SetEffectiveName(string value)
        {
            // Restyles because the effective name decides IsBus and therefore bus versus wire
            // styles.
            m_effectiveName = value;
            SetupWireStyles();
        }

        /// <summary>
        /// Edit bounds grown by 2 on every side, used by IsHitting. Example: (0,0)-(10,0) gives a
        /// rectangle from (-2,-2) to (12,2), so a point within 2 of the line counts as a hit.
        /// </summary>
        public override RectangleF pvt_CalcMaxHitTestBounds()
        {
            RectangleF r = pvt_CalcEditBounds();
          const int slop = 2;
            r.Inflate(new SizeF(slop, slop));
            return r;
        }

        /// <summary>
        /// Calculate the non-oriented non-annotation area for the wire.
        /// </summary>
        /// <returns></returns>
        public override RectangleF pvt_CalcEditBounds()
        {
            // Anchored at Point1 with absolute extents. This matches the wire because
            // normalization keeps Point1 at the lower coordinate end.
            RectangleF r = new RectangleF(m_point1.X, m_point1.Y, Math.Abs(m_point1.X - m_point2.X), Math.Abs(m_point1.Y - m_point2.Y));
            return r;
        }

        /// <summary>
        /// Calculate a bounds that is guaranteed to include the entire display area.
        /// This may be bigger than the display area to allow for false sharing, but must never returns a smaller area.
        /// </summary>
        /// <returns></returns>
        public override RectangleF pvt_CalcMaxDisplayBounds()
        {
            // Grows the edit bounds by the larger of the dot size and the widest style outline.
            // When selected or active it also takes in the label centre, because the owner line is
            // drawn to it in those states.
            RectangleF r = pvt_CalcEditBounds();

            float stretch = EditorSupporter != null ?
                EditorSupporter.ShapePreference.WireDotSize : S3DbSettings.WireDotSize;
            CyStyle widestStyle = GetWidestStyle();
            float outlineWidth = widestStyle != null ? widestStyle.OutlineWidth : 0.0f;
            float stretch2 = Math.Max(stretch, outlineWidth);
            r.Inflate(stretch2, stretch2);

            if (Selected || Active)
            {
                if (m_annotation.Visible)
                {

                    r = CyRectangleF.Union(r, m_annotation.Center);
                }
            }

            return r;
        }

        void ICyConnectable.AcceptConnectable()
        {
            // The node is assigned before the neighbour pass. Then this wire's shape and each
            // directly connected neighbour are queued as merge candidates.
            m_connNode = Schematic.GetConnNode(this);
    		Schematic.AddMergeCandidate(Wire.WireShape);
    		AddNeighbors(Wire);
        }

        /// <summary>
        /// Removes this shape from merge candidates and queues its neighbours so they re-merge
        /// without it. It then clears the highlight and returns the node to the schematic before
        /// dropping the reference.
        /// </summary>
        void ICyConnectable.RejectConnectable()
        {
            if (Schematic != null)
            {
                Schematic.RemoveMergeCandidate(Wire.WireShape);
                AddNeighbors(Wire);
            }
            HasHighlight = false;
            CySchematic.PutConnNode(m_connNode);
            m_connNode = null;
        }

        /// <summary>
        /// Queues merges when a schematic is reachable and marks the node DIRTY.
        /// pvt_CleanConnectInfo later resets it to CLEAN.
        /// </summary>
        public void ChangedConnectable()
        {
            if (Schematic != null)
            {
    			Schematic.AddMergeCandidate(Wire.WireShape);
    			AddNeighbors(Wire);
            }
            // This null test is only needed for cached clipboards.
            if (m_connNode != null)
            {
                m_connNode.State = CyConnState.DIRTY;
            }
        }

        /// <summary>
        /// Sets the node back to CLEAN, undoing the DIRTY mark from ChangedConnectable.
        /// </summary>
        public void pvt_CleanConnectInfo()
        {
            // This null test is only needed for cached clipboards.
            if (m_connNode != null)
            {
                m_connNode.State = CyConnState.CLEAN;
            }
        }

        /// <summary>
        /// Passes the clean request to the node's own neighbour data.
        /// </summary>
        public void pvt_CleanNeighbors()
        {
            // This null test is only needed for cached clipboards.
            if (m_connNode != null)
            {
                m_connNode.pvt_CleanNeighbors();
            }
        }

        object ICyConnectable.pvt_ConnNode
        {
            get { return m_connNode; }
        }

        /// <summary>
        /// Returns an enumerator to enumerate all of the connectables that are connected to us,
        /// directly or indirectly.  NOTE:  Our dot1, our dot2 and any peon are NOT included.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<ICyConnectable> GetScrumEnumerator()
        {
            // Both enumerators read m_connNode, so they need a node from AcceptConnectable.
            return m_connNode.GetScrumEnumerator();
        }

        /// <summary>
        /// Returns an enumerator to enumerate all of the connectables that are directly connected to us.
        /// Note:  Our dot1, our dot2 and any peon are NOT included.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<ICyConnectable> GetEnumerator()
        {
            return m_connNode.pvt_GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Writes both points before normalizing, so the box and any swap see the final pair.
        /// Setting Point1 and then Point2 would normalize in between, which can swap ends mid-way.
        /// </summary>
        public void SetPoints(PointF pt1, PointF pt2)
        {
            JamPoints(pt1, pt2);
            NormalizeWirePoints();
        }

				/// <summary>
				/// Invalidates the staged segment grown by the dot size, plus the label centre. The
				/// axis comes from the committed points, and the rectangle starts at the staged
				/// point with the lower coordinate. Example: horizontal edit points (30,0) and
				/// (10,0) give X 10 and width 20.
				/// </summary>
				private void RefreshForEdit()
				{
					CyCanvas canvas;
					if (GetReadyToRefresh(out canvas))
					{
            float dotSize = EditorSupporter != null ?
                EditorSupporter.ShapePreference.WireDotSize : S3DbSettings.WireDotSize;

            // Fix dirty rect editing the endpoint of a wire
            // up and to the left of the stationary endpoint.
					  RectangleF r = new RectangleF();
					  if ((IsHorizontal && m_editPoint1.X > m_editPoint2.X) 
                || (IsVertical && m_editPoint1.Y > m_editPoint2.Y))
					  {
              r.X = m_editPoint2.X;
              r.Y = m_editPoint2.Y;
              r.Width = Math.Abs(m_editPoint2.X - m_editPoint1.X);
              r.Height = Math.Abs(m_editPoint2.Y - m_editPoint1.Y);
					  }
            else
					  {
              r.X = m_editPoint1.X;
              r.Y = m_editPoint1.Y;
              r.Width = Math.Abs(m_editPoint1.X - m_editPoint2.X);
              r.Height = Math.Abs(m_editPoint1.Y - m_editPoint2.Y);
            }

            // Growing by the dot size keeps the solder dots at either end inside the invalidated
            // area.
            r.Inflate(new SizeF(dotSize, dotSize));

            r = CyRectangleF.Union(r, m_annotation.Center);
					  // The world rectangle is converted to client coordinates and expanded before
					  // the refresh.
					  pvt_Refresh(CyGfxMethods.ExpandForRefresh(canvas.WorldToClient(r)));
					}
				}

				public override void pvt_Draw(PaintEventArgs e, CyStyle style)
				{
          // Rubber-banding suppresses the whole drawing, label included.
          if (RubberBanding) return;                  
          
					// Draw the wire itself.
					e.Graphics.DrawLine(style.Outline, Point1, Point2);

					// Draw the dots, if present.
					if (m_isDot1)
					{
						// Each dot is a filled circle centred on the endpoint. Example: dot size 4
						// gives radius 2 and a 4x4 rectangle starting at (x-2, y-2).
						PointF topLeft = new PointF(Point1.X - m_solderDotRadius, Point1.Y - m_solderDotRadius);
						RectangleF rect = new RectangleF(topLeft, m_solderDotSize);
						e.Graphics.FillEllipse(style.Outline.Brush, rect);
					}

					if (m_isDot2)
					{
						PointF topLeft = new PointF(Point2.X - m_solderDotRadius, Point2.Y - m_solderDotRadius);
						RectangleF rect = new RectangleF(topLeft, m_solderDotSize);
						e.Graphics.FillEllipse(style.Outline.Brush, rect);
					}

          // The label is drawn after the wire and dots, so it paints over them.
          DrawAnnotation(e);
				}

        public override bool pvt_DrawOverlayNeeded
        {
            get
            {
                // The overlay pass is also needed while highlighted, not only in the cases the
                // base asks for.
                return m_hasHighlight || base.pvt_DrawOverlayNeeded;
            }
        }

				public override void pvt_DrawOverlay(bool showShadowSelection, PaintEventArgs e)
				{
					base.pvt_DrawOverlay(showShadowSelection, e);
					if (m_hasHighlight)
					{
					  // Half-transparent red fill over the edit bounds grown by the selection
					  // margin.
					  CySolidBrush solidRedTransAlpha = new CySolidBrush(Color.FromArgb(128, Color.Red));
					  RectangleF rect = EditBounds;
					  rect.Inflate(SelectionMarginSize, SelectionMarginSize);
            e.Graphics.FillRectangle(solidRedTransAlpha.Brush, rect);
					}
				}

        public override bool ContainedIn(RectangleF rect)
        {
            // Both endpoints must lie inside. RectangleF.Contains excludes the right and bottom
            // edges.
            if (rect.Contains(Point1) && rect.Contains(Point2)) return true;
            return false;
        }

        public override bool IntersectsWith(RectangleF rect)
        {
            return EditBounds.IntersectsWith(rect);
        }

        /// <summary>
        /// Uses the hit bounds that reach 2 beyond the wire. WireNetFinder relies on this for
        /// endpoint contact.
        /// </summary>
        public override bool IsHitting(PointF pt_world)
        {
            return MaxHitTestBounds.Contains(pt_world);
        }

        public void Evaluate(CySsModel model)
        {
        }

        public override void pvt_OnStatusChanged(CyStatusChangedEventArgs e)
        {
					CyStatus changedStatus = e.ChangedStatus;

          // Active and selected change the display bounds, which take in the label centre in those
          // states.
          if((e.ChangedStatus == CyStatus.ACTIVE) || (e.ChangedStatus == CyStatus.SELECTED))
          {
              pvt_SetBoundsAndRefresh();
          }
          // If the wire becomes selected while its label is also selected, the canvas selection is
          // set to the label with NORMAL type.
          if (m_annotation != null && Canvas != null && e.ChangedStatus == CyStatus.SELECTED && Selected && m_annotation.Selected)
            Canvas.SetSelectedItems(CySelectionTypes.NORMAL, m_annotation);
            base.pvt_OnStatusChanged(e);
        }

        public void FixupAfterPasteOrUndo()
        {
            // Rebuilds styles from the current preferences, type and effective name.
            SetupWireStyles();
        }

        public override void UpdateFromPreferences()
        {
            // Base preferences first, then the wire styles, then the label's own preferences.
            base.UpdateFromPreferences();
            SetupWireStyles();
            if (m_annotation != null)
            {
                m_annotation.UpdateFromPreferences();
        }
    }

        /// <summary>
        /// Builds an unpositioned label at the origin with the settings' wire font. It returns,
        /// through the out parameter, a style built with a solid brush of the wire font colour.
        /// </summary>
        public static CyAttachedAnnotation CreateAnnotation(string text, [Out] out CyStyle defaultStyle)
        {
            defaultStyle = new CyStyle(null, new SolidBrush(CyApp.AquireSettings<GarreTecSettings>().WireFontColor));

            CyAttachedAnnotation aa = new CyAttachedAnnotation(text, PointF.Empty, CyApp.AquireSettings<GarreTecSettings>().WireFont,
                new StringFormat());

            return aa;
        }

				public override void pvt_SingleMoveBy(float deltaX, float deltaY)
				{
					// The offset is snapped with BALANCED mode first, and the label moves by the
					// same snapped offset so it stays in step with the wire.
					PointF offset = new PointF(deltaX, deltaY);

				  offset = CyGfxMethods.SnapToGrid(offset, 6f, CySnapMode.BALANCED);
					Matrix delta = GetMatrixMoveBy(offset);
					// Both points go through one matrix, then JamPoints and normalization, then
					// bounds refresh and a shape-changed notice.
					PointF[] points = new PointF[] { Point1, Point2 };
					delta.TransformPoints(points);
					JamPoints(points[0], points[1]);

					NormalizeWirePoints();

          if (m_annotation != null) m_annotation.pvt_SingleMoveBy(offset.X, offset.Y);
          pvt_SetBoundsAndRefresh();
					pvt_OnShapeChanged();
				}

        public override void pvt_SingleFlipHorizontalAt(PointF pt)
        {
            // The flip point is snapped with NEGATIVE mode. A flip can reverse the endpoint order,
            // which NormalizeWirePoints restores.
            pt = CyGfxMethods.SnapToGrid(pt, 6f, CySnapMode.NEGATIVE);
            Matrix flip = GetMatrixFlipHorizontalAt(pt);
            PointF[] points = new PointF[] { Point1, Point2 };
            flip.TransformPoints(points);
            JamPoints(points[0], points[1]);

            NormalizeWirePoints();

            if (m_annotation != null) m_annotation.pvt_SingleFlipHorizontalAt(pt);
            pvt_SetBoundsAndRefresh();
            pvt_OnShapeChanged();
        }

        public override void pvt_SingleFlipVerticalAt(PointF pt)
        {
            // Same sequence as the horizontal flip, with the label flipped about the same snapped
            // point.
            pt = CyGfxMethods.SnapToGrid(pt, 6f, CySnapMode.NEGATIVE);
            Matrix flip = GetMatrixFlipVerticalAt(pt);
            PointF[] points = new PointF[] { Point1, Point2 };
            flip.TransformPoints(points);
            JamPoints(points[0], points[1]);

            NormalizeWirePoints();

            if (m_annotation != null) m_annotation.pvt_SingleFlipVerticalAt(pt);
            pvt_SetBoundsAndRefresh();
            pvt_OnShapeChanged();
        }

        public override void pvt_SingleRotateAt(float degrees, PointF pt)
        {
            // The rotation centre is snapped with POSITIVE mode. A rotation can turn a horizontal
            // wire vertical, and normalization then orders its points by Y.
            pt = CyGfxMethods.SnapToGrid(pt, 6f, CySnapMode.POSITIVE);
            Matrix rotation = GetMatrixRotateAt(degrees, pt);
            PointF[] points = new PointF[] { Point1, Point2 };
            rotation.TransformPoints(points);
            JamPoints(points[0], points[1]);

            NormalizeWirePoints();

            if (m_annotation != null) m_annotation.pvt_SingleRotateAt(degrees, pt);
            pvt_SetBoundsAndRefresh();
            pvt_OnShapeChanged();
        }

        public override void pvt_SingleScaleAt(float scaleX, float scaleY, PointF center)
        {
        }

        #endregion

        #region ICyConnectableMembers (EditMode Methods)

				/// <summary>
				/// Compares base names ignoring case. Only a different base is checked with the
				/// schematic, so renaming clk to CLK returns OK without a check. Without a
				/// schematic the result stays OK.
				/// </summary>
				public CyErr Validate(string wireName)
				{
					CyErr err = CyErr.OK;
					string effTermName = (new GarreTecName(EffectiveName)).BaseName;
					string wireTermName = (new GarreTecName(wireName)).BaseName;
					if (!effTermName.Equals(wireTermName, StringComparison.OrdinalIgnoreCase))
					{
							CySchematic schem = Schematic;
							if (schem != null)
							{
									schem.IsAssignableWireName(wireName, out err);
							}
					}
					return err;
				}

				/// <summary>
				/// Text from the label editor takes the normal rename path.
				/// </summary>
				public void SetText(String text)
				{
						SetUserName(text);
				}

        public string DisplayKind
        {
            get { return "wire"; }

        }

        /// <summary>
        /// The label is this boss's peon. DetachPeon clears it.
        /// </summary>
        public CyShape Peon
        {
            get { return m_annotation; }
				}

				public void DetachPeon()
				{    
					// Requires an attached annotation. The field is cleared before DetachBoss is
					// called, and the bounds are refreshed afterwards.
					CyAttachedAnnotation annotation = m_annotation;
					m_annotation = null;
					if (annotation.Boss != null)
					{
							annotation.DetachBoss();
					}

          pvt_SetBoundsAndRefresh();
          pvt_OnShapeChanged();    
				}

				/// <summary>
				/// Does nothing without a label. Otherwise a non-empty edit text that differs from
				/// the display text is first reset to the display text. On show, a hidden label
				/// gets empty display text and is put in edit mode when a supporter exists. If a
				/// custom editor exists and the edit text is empty, the label is selected, its edit
				/// text cleared, and Visible ends false. On hide, the label is selected, cleared
				/// and hidden.
				/// </summary>
				public void ShowHidePeon(bool show)
				{
					bool enterEdit = show;

					if (m_annotation != null)
					{
            if (m_annotation.DisplayText != null && m_annotation.EditText != "" && m_annotation.DisplayText != m_annotation.EditText)
            {
              m_annotation.JamEditText(m_annotation.DisplayText);
            }

						if (show)
						{
							// (Re)initialize the peon text.
							if (!m_annotation.Visible)
							{
								m_annotation.JamDisplayText(string.Empty);
							}
					    
                        // If the parent does not have an editor support (I.e. "Export as Image"), we do not do edit mode functionality.
                        if (m_editorSupporter != null)
                        {
                            m_editorSupporter.PutAnnotationInEditMode(m_annotation);
                        }

                        if (m_annotation.CustomEditor != null
                            && m_annotation.EditText == string.Empty)
                        {
                            Canvas.SetSelectedItems(CySelectionTypes.NORMAL, Peon);
                            m_annotation.JamEditText(string.Empty);
                            enterEdit = false;
                        }
						}
                    else
                    {
                        Canvas.SetSelectedItems(CySelectionTypes.NORMAL, Peon);
                        m_annotation.JamEditText(string.Empty);
                    }

					m_annotation.Visible = enterEdit;

					// Bounds refresh, shape-changed and the supporter's undoable-modify notice run
					// on both branches.
					pvt_SetBoundsAndRefresh();
          pvt_OnShapeChanged();
					if (m_editorSupporter != null) m_editorSupporter.FinishedUndoableModify();
				}
			}

			PointF ICyBossShape.OwnerLineCentroid
			{
				get
				{
					// While editing, returns where the centre will be under the staged edit, so
					// the label's owner line follows the preview. That is the edit points'
					// midpoint for point drags, the translated centre for moves and peon edits,
					// the rotated centre for rotation, and the scale matrix applied for scaling.
					// Otherwise it returns the committed centre.
					if (Editing)
					{
						if (m_editMode == EditMode.EDIT_POINTS)
						{
							// Example: edit points (0,0) and (20,0) give (10,0).
							return new PointF((m_editPoint1.X + m_editPoint2.X) / 2, 
                                (m_editPoint1.Y + m_editPoint2.Y) / 2);
						}
						else if (m_editMode == EditMode.EDIT_MOVE || m_editMode == EditMode.EDIT_PEON)
						{
							return new PointF(Center.X + m_editTranslation.X, 
                                Center.Y + m_editTranslation.Y);
						}
						else if (m_editMode == EditMode.EDIT_ROTATE)
						{
							Matrix rotation = GetMatrixRotateAt(m_editRotation, m_editFixedPt);
							return CyGfxMethods.ApplyTransform(rotation, Center);
						}
						else if (m_editMode == EditMode.EDIT_SCALE || m_editMode == EditMode.EDIT_SCALE_AT)
						{
							return CyGfxMethods.ApplyTransform(m_editScaleMatrix, Center);
						}
					}
					return Center;
				}
			}

			/// <summary>
			/// These explicit members expose inherited shape state under the boss and connectable
			/// interfaces.
			/// </summary>
			bool ICyBossShape.Selected
			{
				get { return Selected; }
			}

			CyCanvas ICyBossShape.Canvas
			{
				get { return Canvas; }
			}

			CyShape ICyBossShape.Parent
			{
				get { return Parent; }
			}

			bool ICyBossShape.Editing
			{
				get { return Editing; }
			}

			bool ICyConnectable.Visible
			{
				get { return Visible; }
			}

			public bool HandlesEdits
			{
				get { return false; }
			}

			RectangleF ICyBossShape.EditPreviewEditBounds()
			{
				return EditPreviewEditBounds();
			}

			/// <summary>
			/// From: ICyCanEdit
			/// </summary>
			/// <param name="creation"></param>
			public override void EditStart(bool creation)
			{
				// The label enters edit first. The staged points start equal to the committed
				// ones, so an edit that never moves a point commits nothing in EditCommit.
				if (m_annotation != null) m_annotation.EditStart(creation);
				m_editPoint1 = Point1;
				m_editPoint2 = Point2;

				base.EditStart(creation);
			}

			/// <summary>
			/// From: ICyCanEdit
			/// </summary>
			public override void EditCancel()
			{
				if (m_annotation != null) m_annotation.EditCancel();	
				base.EditCancel();
				pvt_SetBoundsAndRefresh();
			}

			/// <summary>
			/// From: ICyCanEdit
			/// </summary>
			public override void EditCommit()
			{
				if (m_annotation != null) m_annotation.EditCancel();	// Force peon to pop out of edit mode.

				// For point edits only one end is written back: Point1 if it changed, else Point2.
				// Each setter rebuilds the box and renormalizes. Other modes defer to the base.
				if (m_editMode == EditMode.EDIT_POINTS)
				{
					if (Point1 != m_editPoint1)
					{
						Point1 = m_editPoint1;
					}
					else if (Point2 != m_editPoint2)
					{
            Point2 = m_editPoint2;
					}
				}
				else
				{
					base.EditCommit();
				}
			}

			public void EditPoint1(PointF newPoint)
			{
				// Refreshing before and after the change invalidates both the old and the new
				// staged segment.
				RefreshForEdit();
				m_editMode = EditMode.EDIT_POINTS;
				m_editPoint1 = newPoint;
        RefreshForEdit();
			}

			public void EditPoint2(PointF newPoint)
			{
				// Same pattern as EditPoint1, for the second end.
				RefreshForEdit();
				m_editMode = EditMode.EDIT_POINTS;
				m_editPoint2 = newPoint;
        RefreshForEdit();
			}

			public override void EditDraw(PaintEventArgs e)
			{
				// The label draws its preview first. During point edits the line is drawn between
				// the staged points with the current style; other modes use the base preview.
				if (m_annotation != null) m_annotation.EditDraw(e);

				if (m_editMode == EditMode.EDIT_POINTS)
				{
					CyStyle style = GetCurrentStyle();

					e.Graphics.DrawLine(style.Outline, m_editPoint1, m_editPoint2);
				}
				else
				{
					base.EditDraw(e);
				}
			}

			public override void EditScaleAt(float deltaX, float deltaY, PointF location)
			{
				// Scale edits reach the label before the wire's own base handling.
				if (m_annotation != null) m_annotation.EditScaleAt(deltaX, deltaY, location);
				base.EditScaleAt(deltaX, deltaY, location);
			}

			public override void EditScaleTo(float deltaX, float deltaY, PointF location)
			{
				if (m_annotation != null) m_annotation.EditScaleTo(deltaX, deltaY, location);
				base.EditScaleTo(deltaX, deltaY, location);
			}

			public override void EditMoveBy(float deltaX, float deltaY)
			{
				// After both move, the label refreshes its move preview.
				if (m_annotation != null) m_annotation.EditMoveBy(deltaX, deltaY);
				base.EditMoveBy(deltaX, deltaY);
        if (m_annotation != null)
        {
            m_annotation.pvt_RefreshForMoveEdit();
        }
            }

			public override void EditMoveTo(float deltaX, float deltaY)
			{
				// Same order as EditMoveBy, for absolute moves.
				if (m_annotation != null) m_annotation.EditMoveTo(deltaX, deltaY);
				base.EditMoveTo(deltaX, deltaY);
        if (m_annotation != null)
        {
            m_annotation.pvt_RefreshForMoveEdit();
        }
    }

			public override void EditRotateAt(float degrees, PointF center)
			{
				// Rotation preview is passed to the label about the same centre.
				if (m_annotation != null) m_annotation.EditRotateAt(degrees, center);
				base.EditRotateAt(degrees, center);
			}

			public override bool CanEditGlobally
			{
				get { return false; }
			}

			/// <summary>
			/// Wires take part only in local editing.
			/// </summary>
			public override bool CanEditLocally
			{
				get { return true; }
			}

			public CyAttachedAnnotation Annotation
			{
				get { return m_annotation; }
			}

			/// <summary>
			/// Keeps the label on the wire's canvas. A null layer removes the label when
			/// propagation is requested. A real layer adds the label one step above the wire's
			/// Z-order unless it is already on a canvas.
			/// </summary>
			public override void pvt_SetLayer(CyLayer layer, bool propogateToPeon)
			{
				if (m_annotation != null)
				{
					if (layer == null)
					{
						if (m_annotation.Canvas != null)
						{
							if (propogateToPeon)
								Annotation.Canvas.Remove(Annotation);
						}
					}
					else
					{
						// The isOnCanvas test is to avoid the infinite recursion braid.
						if (!Annotation.IsOnCanvas)
						{
							layer.Canvas.AddAt(Annotation, Zorder + 1, layer);
						}
					}
				}
				base.pvt_SetLayer(layer, propogateToPeon);
			}

			public override void pvt_InformClearZorder()
			{
				if (m_annotation != null)
				{
					// Clearing Z-order is passed on to the label.
					m_annotation.ClearZorder();
				}
			}

      /// <summary>
      /// Ties the boss's peons editable status to the boss's editable status.
      /// </summary>
      /// <param name="value">whether the boss is editable</param>
      protected override void pvt_InformEditable(bool value)
      {
        if (m_annotation != null)
        {
          m_annotation.Editable = value;
        }
      }

      /// <summary>
      /// Ties the boss's peons selectable status to the boss's selectable status.
      /// </summary>
      /// <param name="value">whether the boss is selectable</param>
      protected override void pvt_InformSelectable(bool value)
      {
        if (m_annotation != null)
        {
          m_annotation.Selectable = value;
        }
      }

			protected override void pvt_InformTag(object newTag)
			{
				if (m_annotation != null)
				{
					// The label gets the same tag, and so the same carton, as the wire.
					m_annotation.Tag = newTag;
				}
			}

        #endregion

        #region ICyCommandTarget

        public void Execute(System.EventHandler<CyCommandClickedEventArgs> handler, object sender,
            CyCommandClickedEventArgs e)
        {
            // Runs the handler directly with the given sender and arguments.
            handler(sender, e);
        }

        public bool IsValid(CyCommandID commandId)
        {
            // Without a supporter no command is valid. Show/hide and edit-label also need a
            // selected wire, while trace and segment selection need only the supporter's approval.
            if (EditorSupporter == null) return false;

            if (commandId == ShowHideLabelId && EditorSupporter.IsCommandValid(this) && Selected) 
                return true;

            if (commandId == EditWireLabelId && EditorSupporter.IsCommandValid(this) && Selected)
                return true;

            if (commandId == FindTraceId)
                return EditorSupporter.IsCommandValid(this);

            if (commandId == SelectSegmentId)
                return EditorSupporter.IsCommandValid(this);
            
            return false;
        }

        #endregion


        Font ICyTextFashionConsultant.GetFont()
        {
            // Supporter preferences take priority over global settings. GetFontColor follows the
            // same rule.
            if (EditorSupporter != null)
            {
                return EditorSupporter.ShapePreference.WireFont;
            }
            else
            {
                return S3DbSettings.WireFont;
            }
        }

        Color ICyTextFashionConsultant.GetFontColor()
        {
            if (EditorSupporter != null)
            {
                return EditorSupporter.ShapePreference.WireFontColor;
            }
            else
            {
                return S3DbSettings.WireFontColor;
            }
        }

        public bool HasHighlight
        {
            get { 
              return m_hasHighlight;
            }
            set {
              // Initiate a refresh if we are changing highlightedness.
              bool refreshNeeded = (m_hasHighlight != value);
              // The flag is stored before the refresh, so the repaint sees the new value.
              m_hasHighlight = value;
              if (refreshNeeded)
              {
                pvt_SetBoundsAndRefresh();
              }
            }
        }

        private void SetupWireStyles()
		{
			// Reads the supporter's preferences or the global shape preferences, and passes canvas
			// art supplies only while on a canvas. Example: dot size 5 caches a 5x5 size and
			// radius 2.5. Styles are replaced only when some are returned; otherwise the old ones
			// stay.
			ICyShapePreferences ssPreference = EditorSupporter != null ?
                EditorSupporter.ShapePreference : GarreTecShapePreferences.ShapePreference;
			CyArtSupplies artSupplies = IsOnCanvas ? Canvas.ArtSupplies : null;

			m_solderDotSize = new SizeF(ssPreference.WireDotSize, ssPreference.WireDotSize);
			m_solderDotRadius = ssPreference.WireDotSize / 2;

			CyStyle[] wireStyles = GetWireStyles(ssPreference, artSupplies, Type, IsBus);
            
            if (wireStyles != null)
            {
                SetAllStyles(wireStyles);
			}
		}

        public static CyStyle[] GetWireStyles(ICyShapePreferences prefs, CyArtSupplies supplies, CyTermType termType, bool isBus)
        {
            // Types other than ANALOG, ANNOTATION and DIGITAL yield null, which SetupWireStyles
            // treats as keeping the current styles.
            CyStyle[] newStyles = null;
            switch (termType)
            {
                case CyTermType.ANALOG:
                    newStyles =
                        isBus ? prefs.GetAnalogBusStyles(supplies) : prefs.GetAnalogWireStyles(supplies);
                    break;
                case CyTermType.ANNOTATION:
                    newStyles =
                        isBus ? prefs.GetAnnotationBusStyles(supplies) : prefs.GetAnnotationWireStyles(supplies);
                    break;
                case CyTermType.DIGITAL:
                    newStyles =
                        isBus ? prefs.GetDigitalBusStyles(supplies) : prefs.GetDigitalWireStyles(supplies);
                    break;
            }
            return newStyles;
        }

		[CyOnDeserializationFixup]
        protected void DeserFixup(CyInstanceDesc oldID, CyClassDesc oldCD)
        {
            // Restyles first. For archives older than version 4, setting Type restyles again as
            // DIGITAL. Then the label gets its signal-name editor, and the box and bounds are
            // rebuilt.
            SetupWireStyles();
            if (oldCD.Version < 4)
            {
                Type = CyTermType.DIGITAL;
            }
            m_annotation.CustomEditor = new CySignalNameEditor();

            m_box = new CyBox(Point1.X, Point1.Y, Point2.X, Point2.Y);
            pvt_SetBoundsAndRefresh();
        }

		private void JamPoints(PointF pt1, PointF pt2)
		{
			// Raw write of both points plus a box rebuild, with no ordering and no connectivity
			// notice. Callers in this class follow it with NormalizeWirePoints.
			m_point1.PointF = pt1;
			m_point2.PointF = pt2;

			m_box = new CyBox(Point1.X, Point1.Y, Point2.X, Point2.Y);
		}

        /// <summary>
        /// Swaps the ends so Point1 has the smaller X when horizontal and the smaller Y otherwise,
        /// diagonals included. Example: (5,20)-(5,0) becomes (5,0)-(5,20). It always ends by
        /// marking connectivity changed, even when nothing swapped.
        /// </summary>
        private void NormalizeWirePoints()
        {
          // this test uses old horizontal/vertical rules we now have non-forward wires
            if ((IsHorizontal && m_point1.X > m_point2.X) || (IsVertical && m_point1.Y > m_point2.Y))
            {
              JamPoints(Point2, Point1);
            }
            
            ChangedConnectable();
        }

        private void AddNeighbors(CyWire wire)
        {
            // Queues each connectable directly connected to the wire's shape as a merge candidate,
            // through that shape's connection-node enumerator.
            foreach (ICyConnectable neighbor in Wire.WireShape)
            {
                Schematic.AddMergeCandidate(neighbor);
            }
        }

        protected void DrawAnnotation(PaintEventArgs e)
        {
            if (m_annotation != null)
            {
                CyStyle annotationStyle;
                // The first matching state picks the style, in the order disabled, editing,
                // active, selected, normal. Example: a selected wire being edited uses the editing
                // style.
                if (!Enabled)
                {
                    annotationStyle = m_annotation.StyleDisabled;
                }
                else if (Editing)
                {
                    annotationStyle = m_annotation.StyleEditing;
                }
                else if (Active)
                {
                    annotationStyle = m_annotation.StyleActive;
                }
                else if (Selected)
                {
                    annotationStyle = m_annotation.StyleSelected;
                }
                else
                {
                    annotationStyle = m_annotation.StyleNormal;
                }

                if (Selected || Active)
                {
                    // The owner line from the label to the wire appears only when selected or
                    // active and not editing.
                    if (!Editing)
                    {
                        m_annotation.pvt_DrawOwnerLine(e);
                    }
                }
                m_annotation.pvt_Draw(e, annotationStyle);
            }
        }

        #region Command Handlers

        /// <summary>
        /// Command handler for show/hide text
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowHideLabelClicked(object sender, CyCommandClickedEventArgs e)
        {
            // Always requests show. ShowHidePeon decides whether the label ends up visible.
            ShowHidePeon(true);
        }

        private void FindTraceClicked(object sender, CyCommandClickedEventArgs e)
        {
            // Replaces the selection with every wire the dot-blind trace search reaches, adding
            // them one at a time.
            List<CyWireShape> wireTrace = WireNetFinder.FindWireTrace(this);
            Canvas.ClearSelectedItems();
            foreach (CyWireShape wireShape in wireTrace)
            {
                Canvas.SetSelectedItems(CySelectionTypes.ADD, wireShape);
            }
        }

        private void SelectSegmentClicked(object sender, CyCommandClickedEventArgs e)
        {
            // Same as FindTraceClicked but with the dot-aware segment search, so it stops at
            // dotted junctions.
            List<CyWireShape> wirePath = WireNetFinder.FindWirePath(this);
            Canvas.ClearSelectedItems();
            foreach (CyWireShape wireShape in wirePath)
            {
                Canvas.SetSelectedItems(CySelectionTypes.ADD, wireShape);
            }
        }

        #endregion

        public override string UserFriendlyIdentification
        {
            // Example: effective name n1 on (0,0)-(10,0) gives Wire [n1, {X=0, Y=0}, {X=10, Y=0}].
            get { return string.Format("Wire [{0}, {1}, {2}]", EffectiveName, Point1.ToString(), Point2.ToString()); }
        }

        protected override void Dispose(bool wasUser)
        {
            // On an explicit dispose the label is disposed and Framework is set to null, which
            // unregisters this wire's command handlers.
            if (wasUser)
            {
	            if (m_annotation != null) m_annotation.Dispose();
                Framework = null;
            }

            base.Dispose(wasUser);
      	}

        #region ICyGdeShapeWithToolTip Members

        void ICyGdeShapeWithToolTip.UpdateToolTipText()
        {
            // Two lines, each a resource label, a colon and a value: the effective name, then the
            // type's display name.
            StringBuilder builder = new StringBuilder();
            builder.Append(Resource.EffectiveName).Append(": ").AppendLine(EffectiveName);
            builder.Append(Resource.Type).Append(": ").AppendLine(CyTerminal.GetTermTypeDisplayName(Type));
            ToolTipText = builder.ToString();
        }

        #endregion

        #region ICyGdeShape Members

        public GarreTecClipboardFormat RequiredFormat
        {
            get { return GarreTecClipboardFormat.SCHEMATIC; }
        }

        /// <summary>
        /// Gets the list of strings that can be searched for. Schematic shapes can have hidden text which may or may not include searchable text
        /// </summary>
        /// <param name="includeHiddenText">Indicates if hidden text should be returned</param>
        /// <returns>One or more strings that are searchable</returns>
        IEnumerable<string> ICyGdeShape.GetSearchableText(bool includeHiddenText)
        {
            // Only the effective name is searchable, whatever includeHiddenText says.
            return new[] { EffectiveName };
        }

        string ICyGdeShape.GetHumanReadableDocLocName(string shapeName)
        {
            // Example: effective name n1 gives Wire:n1.
            return "Wire:" + EffectiveName;
        }

        #endregion
    }
}
