using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Xml.XPath;
using System.ComponentModel.Design;
using NorleNo.CyAutomation;
using System.Reflection.Emit;

namespace NorleNo.Common.Base
{
	public class CyEdge : IEquatable<CyEdge>, IComparable<CyEdge>, IXmlSerializable
	{
		public readonly CyVertex From;
		public readonly CyVertex To;
		public readonly CyManhattanOrientation ManhattanOrientation;
		public bool IsHard
		{ get; set; }

		public CyEdge()
		{
			From = new CyVertex(0, 0);
			To = new CyVertex(0, 0);
			IsHard = false;
		}

		public CyEdge(CyVertex start, CyVertex end)
		{
			From = start;
			To = end;
			IsHard = false;
			// A zero-length edge has equal X values, so it is classed as VERTICAL and never
			// HORIZONTAL.
			if (start.X == end.X)
			{
				ManhattanOrientation = CyManhattanOrientation.VERTICAL;
			}
			else if (start.Y == end.Y)
			{
				ManhattanOrientation = CyManhattanOrientation.HORIZONTAL;
			}
			else
			{
				ManhattanOrientation = CyManhattanOrientation.NONE;
			}
		}

		public CyEdge(PointF start, PointF end)
			: this(new CyVertex(start), new CyVertex(end))
		{
		}

		public CyEdge(CyEdge e)
			: this(e.From.ToPointF(), e.To.ToPointF())
		{
			IsHard = e.IsHard;
			ManhattanOrientation = e.ManhattanOrientation;
		}

		public CyEdge(XmlReader reader)
		{
			reader.MoveToContent();
			// If the Orientation attribute is missing or unparsable, TryParse leaves the field at
			// its default, HORIZONTAL (value 0). The orientation is not recomputed from the
			// vertices.
			Enum.TryParse<CyManhattanOrientation>(reader.GetAttribute("Orientation"), out ManhattanOrientation);
			reader.ReadStartElement();
			// Child elements are read until the end element of the edge. From and To are matched
			// by name, so their order does not matter. If either one is absent, that field stays
			// null.
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				reader.Read();
				switch (reader.Name)
				{
					case "To":
						To = new CyVertex(reader);
						break;

					case "From":
						From = new CyVertex(reader);
						break;

					default:
						break;
				}
			}
			// This consumes the closing tag of the edge, which leaves the reader positioned after
			// it, as callers expect.
			reader.ReadEndElement();
		}

		public int SqrLength()
		{
			return (To.X - From.X) * (To.X - From.X) + (To.Y - From.Y) * (To.Y - From.Y);
		}

		public double Length
		{
			get
			{
				return CyMath.Distance(From.ToPointF(), To.ToPointF());
			}
		}

		/// <summary>
		/// This returns null when the vertex is neither end.
		/// </summary>
		public CyVertex GetOtherEnd(CyVertex vertex)
		{
			if (vertex.Equals(From)) { return To; }
			if (vertex.Equals(To)) { return From; }
			return null;
		}

		public CyVertex IntersectionWith(CyEdge other)
		{
			// Only a vertical edge paired with a non-vertical one can cross. The other edge is
			// then treated as horizontal, and its Y is read from From alone.
			if (IsVertical == other.IsVertical) { return null; }
			CyEdge v = IsVertical ? this : other;
			CyEdge h = IsVertical ? other : this;
			int hSmallerX = Math.Min(h.From.X, h.To.X);
			int hBiggerX = Math.Max(h.From.X, h.To.X);
			// The bounds are strict, so a crossing exactly at an end point, such as a T junction
			// or a shared corner, gives null.
			if (!(hSmallerX < v.From.X && v.From.X < hBiggerX)) { return null; }
			int vSmallerY = Math.Min(v.From.Y, v.To.Y);
			int vBiggerY = Math.Max(v.From.Y, v.To.Y);
			if (!(vSmallerY < h.From.Y && h.From.Y < vBiggerY)) { return null; }
			// The crossing takes X from the vertical edge and Y from the horizontal edge. For
			// example, x=5 spanning y 0..10 crossed with y=3 spanning x 0..8 gives (5,3).
			return new CyVertex(v.From.X, h.From.Y);
		}

		public Boolean ConnectedWith(CyEdge other)
		{
			return !(FindCommonEnd(other) == null);
		}

		public CyVertex FindCommonEnd(CyEdge other)
		{
			// When both ends are shared, meaning the edges are equal, the From vertex of the other
			// edge is returned.
			if (OneEndEquals(other.From)) { return other.From; }
			if (OneEndEquals(other.To)) { return other.To; }
			return null;
		}

		public Boolean OneEndEquals(CyVertex vertex)
		{
			return vertex.Equals(To) || vertex.Equals(From);
		}

		public Boolean IsTrivial
		{
			get
			{
				return From.Equals(To);
			}
		}

		public Boolean IsVertical
		{
			get
			{
				return From.X == To.X;
			}
		}

		public Boolean Equals(CyEdge other)
		{
			// Equality ignores direction: an edge from A to B equals the edge from B to A. IsHard
			// and ManhattanOrientation take no part in it.
			return (From.Equals(other.From) && To.Equals(other.To))
				|| (To.Equals(other.From) && From.Equals(other.To));
		}

		public override int GetHashCode()
		{
			// The hash is a sum of the two end hashes, so it does not depend on order and matches
			// the direction-blind Equals.
			return To.GetHashCode() + From.GetHashCode();
		}

		public int CompareTo(CyEdge other)
		{
			// Edges are ordered by squared length, so no square root is taken. An edge from (0,0)
			// to (3,4) has SqrLength 25.
			int comp = SqrLength().CompareTo(other.SqrLength());
			// Two unequal edges of the same length compare as -1 in both directions, so the order
			// is not antisymmetric. This keeps them apart in sorted collections, but a lookup by
			// an equal-length edge other than the stored one can miss it.
			if (comp == 0 && !Equals(other))
			{
				comp = -1;
			}
			return comp;
		}

		XmlSchema IXmlSerializable.GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Reading must go through the XmlReader constructor, because From and To are readonly
		/// fields that can only be set there.
		/// </summary>
		void IXmlSerializable.ReadXml(XmlReader reader) { throw new NotSupportedException(); }

		void IXmlSerializable.WriteXml(XmlWriter writer)
		{
			// Orientation is written as an attribute before any child element. XmlWriter allows
			// attributes only at this point.
			writer.WriteAttributeString("Orientation", ManhattanOrientation.ToString());
			writer.WriteStartElement("From");
			((IXmlSerializable)From).WriteXml(writer);
			writer.WriteEndElement();
			writer.WriteStartElement("To");
			((IXmlSerializable)To).WriteXml(writer);
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// This orders vertices by squared distance from the origin (0,0). Ties are broken by X, then
	/// by Y.
	/// </summary>
	public class CyVertexComparerQuadDistance : IComparer<CyVertex>
	{
		public int Compare(CyVertex v0, CyVertex v1)
		{
			int comp = Distance(v0).CompareTo(Distance(v1));
			if (comp == 0)
			{
				var tieBreaker = new CyVertexComparer(CyManhattanOrientation.HORIZONTAL);
				comp = tieBreaker.Compare(v0, v1);
			}
			return comp;
		}

		public int Distance(CyVertex p)
		{
			// For example, (3,4) gives 25. Large coordinates can overflow int.
			return p.X * p.X + p.Y * p.Y;
		}
	}

	/// <summary>
	/// This orders vertices by X+Y, which gives anti-diagonal sweeps, and breaks ties by X.
	/// Vertices that tie on both are the same point.
	/// </summary>
	public class CyVertexComparerOASG : IComparer<CyVertex>
	{
		public int Compare(CyVertex v0, CyVertex v1)
		{
			int oasg0 = v0.X + v0.Y;
			int oasg1 = v1.X + v1.Y;
			int comp = oasg0.CompareTo(oasg1);
			if (comp == 0) { comp = v0.X.CompareTo(v1.X); }
			return comp;
		}
	}

	/// <summary>
	/// This compares first by the coordinate of the given orientation, then by the other
	/// coordinate, so distinct points never compare equal. With NONE, both comparisons use the NONE
	/// coordinate.
	/// </summary>
	public class CyVertexComparer : IComparer<CyVertex>
	{
		private CyManhattanOrientation m_orientation;

		public CyVertexComparer(CyManhattanOrientation orientation)
		{
			m_orientation = orientation;
		}

		public int Compare(CyVertex v0, CyVertex v1)
		{
			CyManhattanOrientation inverseOrientation = CyRbrUtil.InvertOrientation(m_orientation);
			int comp;
			comp = v0.GetCoordinate(m_orientation).CompareTo(v1.GetCoordinate(m_orientation));
			if (comp == 0)
			{
				comp = v0.GetCoordinate(inverseOrientation).CompareTo(v1.GetCoordinate(inverseOrientation));
			}
			return comp;
		}
	}

	/// <summary>
	/// This orders vertices by descending X, then by ascending Y.
	/// </summary>
	public class CyVertexComparerXRev : IComparer<CyVertex>
	{
		public int Compare(CyVertex v0, CyVertex v1)
		{
			int comp = -1 * v0.X.CompareTo(v1.X);
			if (comp == 0) { comp = v0.Y.CompareTo(v1.Y); }
			return comp;
		}
	}

	/// <summary>
	/// This orders edges by From.X, then by From.Y. It never returns 0 for unequal edges, including
	/// edges that share a From vertex, so they stay distinct in sorted sets.
	/// </summary>
	public class CyEdgeComparerVertical : IComparer<CyEdge>
	{
		public int Compare(CyEdge e1, CyEdge e2)
		{
			if (e1.Equals(e2)) { return 0; }
			if (e1.From.X > e2.From.X) { return 1; }
			if (e1.From.X == e2.From.X && e1.From.Y > e2.From.Y) { return 1; }
			return -1;
		}
	}

	/// <summary>
	/// This orders edges by From.Y, then by From.X, and mirrors CyEdgeComparerVertical.
	/// </summary>
	public class CyEdgeComparerHorizontal : IComparer<CyEdge>
	{
		public int Compare(CyEdge e1, CyEdge e2)
		{
			if (e1.Equals(e2)) { return 0; }
			if (e1.From.Y > e2.From.Y) { return 1; }
			if (e1.From.Y == e2.From.Y && e1.From.X > e2.From.X) { return 1; }
			return -1;
		}
	}

	/// <summary>
	/// This is an undirected graph. Vertices are keyed by X then Y, so vertices at the same
	/// coordinates merge into one.
	/// </summary>
	public class CyObstacleAvoidanceGraph
	{
		private readonly SortedDictionary<CyVertex, bool> m_vertexSet;

		private readonly SortedDictionary<CyVertex, List<CyVertex>> m_adjList;

		public CyObstacleAvoidanceGraph()
		{
			m_vertexSet = new SortedDictionary<CyVertex, bool>(new CyVertexComparer(CyManhattanOrientation.HORIZONTAL));
			m_adjList = new SortedDictionary<CyVertex, List<CyVertex>>(new CyVertexComparer(CyManhattanOrientation.HORIZONTAL));
		}

		public void AddEdge(CyEdge e)
		{
			m_vertexSet[e.From] = true;
			m_vertexSet[e.To] = true;
			// The edge is stored in both directions so a path can be walked either way. Adding the
			// same edge twice adds duplicate neighbours.
			m_adjList.AddToList(e.From, e.To);
			m_adjList.AddToList(e.To, e.From);
		}

		/// <summary>
		/// This is a depth-first search that returns the first path found, not the shortest. It
		/// returns null when end cannot be reached. Visited vertices are recorded in the caller's
		/// collection, and they stay there even when the search fails.
		/// </summary>
		public List<CyVertex> ExtractPath(CyVertex start, CyVertex end, ICollection<CyVertex> visited)
		{
			// When start equals end, the result is the single-vertex path, even if start is not in
			// the graph.
			if (start.Equals(end)) { return new List<CyVertex>() { start }; }
			List<CyVertex> neighbors;
			// A vertex with no adjacency entry is a dead end. Checking visited prevents cycles.
			if (visited.Contains(start) || !m_adjList.TryGetValue(start, out neighbors)) { return null; }
			visited.Add(start);
			foreach (var neighbor in neighbors)
			{
				// Recursion depth grows with path length, so very long paths can overflow the
				// stack.
				List<CyVertex> remainingPath = ExtractPath(neighbor, end, visited);
				if (remainingPath != null)
				{
					// The path is built from the end backwards, so it runs from start to end.
					remainingPath.Insert(0, start);
					return remainingPath;
				}
			}
			return null;
		}
	}

	public static class CyRbrUtil
	{
		public static readonly BrileVikionDirection[] NontrivialDirections
			= new BrileVikionDirection[] { BrileVikionDirection.LEFT, BrileVikionDirection.RIGHT, BrileVikionDirection.UP, BrileVikionDirection.DOWN };

		public static readonly CyManhattanOrientation[] NontrivialOrientations
			= new CyManhattanOrientation[] { CyManhattanOrientation.HORIZONTAL, CyManhattanOrientation.VERTICAL };

		internal static CyManhattanOrientation InvertOrientation(CyManhattanOrientation orientation)
		{
			switch (orientation)
			{
				case CyManhattanOrientation.HORIZONTAL:
					return CyManhattanOrientation.VERTICAL;

				case CyManhattanOrientation.VERTICAL:
					return CyManhattanOrientation.HORIZONTAL;
			}
			// NONE, or any other value, maps to NONE.
			return CyManhattanOrientation.NONE;
		}

		/// <summary>
		/// awayFromOrigin means increasing the coordinate: right for X and down for Y, as in screen
		/// coordinates.
		/// </summary>
		internal static BrileVikionDirection GetDirectionForOrientation(CyManhattanOrientation orientation, bool awayFromOrigin)
		{
			switch (orientation)
			{
				case CyManhattanOrientation.VERTICAL:
					return awayFromOrigin ? BrileVikionDirection.DOWN : BrileVikionDirection.UP;
				case CyManhattanOrientation.HORIZONTAL:
					return awayFromOrigin ? BrileVikionDirection.RIGHT : BrileVikionDirection.LEFT;
				default:
					return BrileVikionDirection.NONE;
			}
		}

		internal static CyManhattanOrientation OrientationForDirection(BrileVikionDirection dir)
		{
			bool dummy;
			return OrientationForDirection(dir, out dummy);
		}

		/// <summary>
		/// This is the inverse of GetDirectionForOrientation. NONE, or any unlisted value, gives
		/// NONE with awayFromOrigin false.
		/// </summary>
		internal static CyManhattanOrientation OrientationForDirection(BrileVikionDirection dir, out bool awayFromOrigin)
		{
			switch (dir)
			{
				case BrileVikionDirection.LEFT:
					awayFromOrigin = false;
					return CyManhattanOrientation.HORIZONTAL;

				case BrileVikionDirection.RIGHT:
					awayFromOrigin = true;
					return CyManhattanOrientation.HORIZONTAL;

				case BrileVikionDirection.UP:
					awayFromOrigin = false;
					return CyManhattanOrientation.VERTICAL;

				case BrileVikionDirection.DOWN:
					awayFromOrigin = true;
					return CyManhattanOrientation.VERTICAL;

				default:
					awayFromOrigin = false;
					return CyManhattanOrientation.NONE;
			}
		}

		internal static BrileVikionDirection ReverseDirection(BrileVikionDirection direction)
		{
			switch (direction)
			{
				case BrileVikionDirection.UP:
					return BrileVikionDirection.DOWN;
				case BrileVikionDirection.DOWN:
					return BrileVikionDirection.UP;
				case BrileVikionDirection.LEFT:
					return BrileVikionDirection.RIGHT;
				case BrileVikionDirection.RIGHT:
					return BrileVikionDirection.LEFT;
			}
			// NONE maps to NONE.
			return BrileVikionDirection.NONE;
		}
	}

	public enum CyAppFeatureCfg
	{
		Creator__EnableAllDevices,
		Creator__EnableAllComponents,
		NoFeatures,
		AllDevices = Creator__EnableAllDevices,
	}

	public enum CyArchiveDbgLevel
	{
		None = 0,
		BasicStats,
		AdvancedStats,
		DbgTrace,
	}

	public enum CyArchiveType
	{
		XML,
		GZIP_XML,
		BINARY,
		BINARY_V2,
		NET_SERIALIZATION,
	}

	public enum CyCmdModifier
	{
		NONE,
		SILENT,
		IGNORE_ERR,
		ALL,
	}

	public enum CyCommentStyle
	{
		LEADING_SEMICOLON,
		LEADING_HASH,
		LEADING_DOUBLE_SLASH,
		C_STYLE,
		C = C_STYLE,
		UNKNOWN,
		VERILOG,
	}

	[Flags]
	public enum CyCopyFlags : uint
	{
		Preserve = 0x01,
		Replace = 0x02,
		Recursive = 0x04,
		Shallow = 0x08
	}
	[Flags]
	public enum CyCreateFlags : uint
	{
		Preserve = 0x01,
		Replace = 0x02
	}

	public enum CyExitCode
	{
		SUCCEEDED,              /* Build succeeded */
		/// <summary>
		/// SUCCEEDED is 0 and the later values follow from 2: EXCEPTION_THROWN is 3, APP_ABORTED 4
		/// and ASSERT 5. The value 1 is unused.
		/// </summary>
		MSG_MGR_ERRORS = 2,     /* Build failed due to Message Mgr errors */
		EXCEPTION_THROWN,       /* Build failed due to an exception */
		APP_ABORTED,            /* Build failed due to user cancellation */
		ASSERT,                 /* An assert has been fired */
	}

	[CyTypeMapperAttribute]
	[Guid("2B2080E4-85F1-4e8c-B8C2-A707460BAB09")]
	public enum CyExprKind
	{
		BOOL,           /* boolean-valued expression     */
		ENUM,           /* enumeration value, not type   */
		ERROR,          /* evaluation error              */
		FLOAT,          /* float or double expression    */
		INT8,
		UINT8,
		INT16,
		UINT16,
		INT,            /* integer value                 */
		INT32,
		UINT32,
		STRING,         /* string-valued expression      */
		INT64,           /* 64-bit integer*/
		UINT64           /* 64-bit unsigned integer*/
	}

	public enum CyExprStringType
	{
		BOOL,
		FLOAT,
		INT8,
		UINT8,
		INT16,
		UINT16,
		INT,
		INT32,
		UINT32,
		OTHER,
	}

	public enum CyFileType
	{
		HEADER,         /* Any type of header file */
		LIBRARY,        /* A compiled library, may be formatted like an object */
		OBJECT,         /* Any object code, .o, .hex, .i86, .386, etc */
		SOURCE_C,       /* Any text-based source with C syntax */
		SOURCE_ASM,     /* Any text-based source with assembly syntax */
		LINKER_SCRIPT,  /* This is used by the linker to control section placement */
		DOC,            /* Documentation, anything that is not derrived directly from source code. */
		OTHER,          /* Anything else */
		SharedSource,   /* A source the processors of a multi-processor device share (the fitter's cyfitter_cfg.c) */
	}

	public delegate TResult CyFunc<T, TResult>(T arg);

	internal delegate void CyHarnessWorkAction<TKey, TMisc>(TKey item, TMisc misc);

	public enum CyHexRecordType : byte
	{
		DATA = 0x00,           /* (HEX8) Contains data and a 16-bit starting address for the data. The byte count specifies number of data bytes in the record. */
		END_OF_FILE = 0x01,    /* Indicates the end of the hex file. The hex file must have one, and only one, end-of-file record, located as the last line of the file. */
		EXTENDED_SEGMENT_ADDRESS = 0x02,   /* Not supported */
		START_SEGMENT_ADDRESS = 0x03,      /* Not supported */
		EXTENDED_LINEAR_ADDRESS = 0x04,    /* (HEX32) The two data bytes (big endian) specify the upper 16 bits of the 32 bit absolute address for all subsequent type 00 records; these upper address bits apply until the next 04 record. The absolute address for a type 00 record is formed by combining the upper 16 address bits of the most recent 04 record with the low 16 address bits of the 00 record. */
		START_LINEAR_ADDRESS = 0x05,       /* (HEX32) The four data bytes represent the 32-bit value loaded into the EIP register of the 80386 and higher CPU. */
		Data = DATA,
		DataRecord = DATA,
		ExtendedLinearAddress = EXTENDED_LINEAR_ADDRESS,
	}

	public enum CyIncludeFileType
	{
		C,
		ASMKEIL,
		ASMGNU,
		ASMRV,
		ASMIAR,
		/// <summary>A C header of the peripheral driver library's own, included as a system header.</summary>
		System,
		C_FILE = C,
		Keil = ASMKEIL,
		KEIL_FILE = ASMKEIL,
		Gnu = ASMGNU,
		GNU_FILE = ASMGNU,
		Rv = ASMRV,
		RV_FILE = ASMRV,
		Iar = ASMIAR,
		IAR_FILE = ASMIAR,
	}

	public enum CyLogAction
	{
		TestLogMgrLvl0,
		TestLogMgrLvl3,
		TestLogMgrLoop,
		AppLaunch,
		CreateProject,
		WorkspaceLoad,
		DataSheetGeneration,
		Build,
		GenerateApi,
		Rebuild,
		Clean,
		FullDebug,
		DebugProgram,
		DebugPerspChange,
		PreviewMove,
		PreviewPaste,
		CommitMove,
		CommitPaste,
		GDECopy,
		GDEPaste,
		PasteIntoTarget,
		PushOntoUndo,
		DragEnterSymbol,
		SetupDragDropShape,
		CreateInstShape,
		InsertInst,
		DragDropSymbol,
		DoBindInst,
		CreateMaster,
		UndoStopSession,
		Undo,
		ConnMakeUpToDate,
		ConnProcessScrum,
		GetMergeCandidates,
		StoppingSession,
		MakeAllUpToDate,
		WireCleanup,
		MergeWires,
		ElabSchMgr,
		BGElab,
		DependencyCrawl,
		DeviceSelectorOpen,
		CLONING_COMPONENT,
		EndExampleProject,
		BeginProjsDotCywrk,
		EndProjsDotCywrk,
		BeginCompileProject,
		EndCompileProject,
		BeginSilentCompile,
		EndSilentCompile,
		BeginSilentBuild,
		EndSilentBuild,
		BeginSilentImport,
		EndSilentImport,
		BeginPCGenProjGivenFilename,
		BeginPCGenProjChipLevel,
		EndPCGenProjChipLevel,
		BeginRbrGetLatestConfiguration,
		EndRbrGetLatestConfiguration,
		BeginCdppFindDevice,
		EndCdppFindDevice,
		/// <summary>
		/// ZZZ must stay last. Its value marks the count of actions before it.
		/// </summary>
		ZZZ, /* MUST BE THE LAST ENUM ELEMENT */
		// The IDE's name for the launch it finishes once its main window is shown.
		Startup = AppLaunch,
		// The names the graphical editor uses for the same actions.
		EIMMove = PreviewMove,
		cyCanvasMouseMove = PreviewPaste,
		ShapeCommitMove = CommitMove,
		cyAcceptPastePreview = CommitPaste,
		GDE_Copy = GDECopy,
		PasteObject = GDEPaste,
		cySchemDocReposCmd = PasteIntoTarget,
		cyAfterEditDone = PushOntoUndo,
	}

	public enum CyManhattanOrientation
	{
		HORIZONTAL, VERTICAL, NONE
	}

	public enum CyMessageArbitrationOption
	{
		AllowOne,
		AllowMany,
		ExpectOne,
		ExpectAtLeastOne,
	}

	/// <summary>A message a run allows or expects (see CyStsMsgMgr.MessageArbitration).</summary>
	public class CyMessageArbitrationArg
	{
		public CyMessageArbitrationArg(CyMessageArbitrationOption option, string messageId)
		{
			Option = option;
			MessageID = messageId;
		}

		public CyMessageArbitrationOption Option { get; private set; }
		public string MessageID { get; private set; }
	}

	[Flags]
	public enum CyMoveFlags : uint
	{
		Preserve = 0x01,
		Replace = 0x02
	}
	[Flags]
	public enum CyPersistentFlags : uint
	{
		UseMacros = 0x01,      /* parse file into symbolic representation,
							  *  detect macros, etc.
							  */
		NoMacros = 0x02        /* do not parse file into symbolic representation,
							  *  do not detect macros, etc.
							  */
	}

	public enum CyPrintStyleLevel
	{
		BOTTOMLINE,
		TERSE = BOTTOMLINE,
		SUMMARIES,
		DETAILS,
		DETAIL = DETAILS,
		EVERYTHING,
		MORETHANTHAT,
		DEVICEVIEWERSTYLE,
		PRIVATE_PARAM = DEVICEVIEWERSTYLE,
	}

	public enum BrileVikionDirection
	{
		LEFT, RIGHT, UP, DOWN, NONE
	}

	public delegate void CyPropChangedEvent(CyPropDescriptor pd, Object newValue, Object oldValue);

	public delegate bool CyPropValidator(PropertyDescriptor pd, object value, out string msg);

	internal enum CyRBNodeColor
	{
		BLACK, RED
	}

	[CyTypeMapperAttribute]
	[Guid("0DA96E3B-0964-448c-8D0F-9F8CB16C76E0")]
	public enum CyRegisterAccess
	{
		R,
		W,
		RW,
		RCLR,
		RCLRW,
		RWCLR,
		RWOCLR,
		RWOSET,
		RWZCLR,
		NotAccessable,
		ReadOnly = R,
		WriteOnly = W,
		ReadWrite = RW,
	}

	public enum CyRfrMgrAction
	{
		AppRefresh,             // App should be refreshed
		PathRefresh,            // Path should be refreshed
		LibRefresh,             // Tree/Browser should be refreshed
		ComponentUpdated,       // Component was updated
		SymbolUpdated,          // notification sent to listener receiving widgets, when schematic symbol is updated
		LibQueryUpdated,        // notification sent to Library/Tree/Browser/file list when there is updates from DRCAD Library Query task
		PTCRefresh,             // Check for new sib files and update the device pin info cache
		InstsRequireRefresh,    // Instances were added or removed, or their source cy object changed. Receivers should check input
		// types from sch instance
		SchemUpdated,			// Notification is sent to GDE or Scheme Viewer after BGE successfully processes their data.
		DeviceChanged,          // notification is sent to the active GDE or Scheme Viewer after device is changed.
		PrjGlblSettingsUpdated,	// notification sent to listener receiving widgets, when a global parameter is updated on the graphical GPE.
		CyExplorerNodeStateChange,// notification sent to the boss to update various state for explorer node such as enable/disable
		BtldrDataUpdated,		// notification sent to creator gpe when new bootloaders are available from other components
		ProjectBuildComplete,	// notification sent to creator gde when component parameters have been built, and are available to GDE
		ToolChainContextUpdated,// notification for the tool chaning change of the project
		CompCatalgContextChanged,// notification for component catalog when device is changed
		SYMBOL_RENAMED,         // a component's symbol was renamed
		ACTION_CYSCH_REFRESH,   // the schematics of a project are to be refreshed
		ACTION_CYSCH_OPT_REFRESH,// the schematic options changed
		ACTION_CYSCH_MACRO_REFRESH,// the schematic macros changed
		ACTION_CYSCH_SHEET_TEMPLATE_REFRESH,// the sheet templates changed
		ACTION_RESAVE_ASSOCIATED_MODELS,// the project's models are to be saved again
		kActionSelect,          // a project was opened
		kActionUnSelect,        // a project was closed
		kActionCloseActiveProj, // the active project was closed
		kActionSymModified,     // a symbol was saved
		NAME,                   // a component's name changed
		// A project's settings a client may watch together (OR-ed: a bit of its own each, above the others' values).
		DesignerModeChanged = 1 << 16,   // the designer's mode changed (e.g. to or from the schematic-less mode)
		BuildVariationChanged = 1 << 17, // the kind of application the project builds changed
		ProjectSettingsChanged = 1 << 18,// the project's build settings changed
	}

	public enum CySerializationMode
	{
		STANDARD,
		USER,
		Parameter,
		ZZZ,
		NoSerialization,
		COMMON = STANDARD,
		// The forms 033's MFT blocks give their properties.
		Normal,
		Nested,
		H,
		CONFIG_HEADER,
	}

	[Flags]
	public enum CySsModelRefreshReason
	{
		/// <summary>
		/// Zero means that no reason flag is set.
		/// </summary>
		NO_ACTION_REQUIRED = 0,
		BGE_UPDATE = 1 << 0,
		POSSIBLE_SYMBOL_CHANGE = 1 << 1,
		DESIGN_TYPE_CACHE_CHANGE = 1 << 2,
		DWR_CHANGE = 1 << 3,
		DEVICE_CHANGE = 1 << 4,
		CUSTOMIZER_CHANGED = 1 << 5,
		SmrrPersistent = 1 << 6,
		SmrrSheetTemplate = 1 << 7,
	}

	public enum CyStsMsgFormat
	{
		/// <summary>
		/// This format follows the pattern: file(line-offset)
		/// </summary>
		FILE_LINE_OFFSET,
		/// <summary>
		/// This format follows the pattern: file(line)
		/// </summary>
		FILE_LINE,
		/// <summary>
		/// This format follows the pattern: file
		/// </summary>
		FILE,
		/// <summary>
		/// This format follows the pattern: application
		/// </summary>
		APPLICATION,
		/// <summary>
		/// This format follows the pattern: plain
		/// </summary>
		PLAIN,
		/// <summary>
		/// Invalid format
		/// </summary>
		NOT_VALID = -1,
		// Names other parts use for the same formats.
		FULL = FILE_LINE_OFFSET, DETAILED = FILE_LINE_OFFSET, MSG_FMT_LONG = FILE_LINE_OFFSET,
		FileLine = FILE_LINE, Both = FILE_LINE, File_Line_Text_Format = FILE_LINE,
		File = FILE, UseFile = FILE,
		AppNameMsg = APPLICATION, BUILD = APPLICATION, COMPONENTS_MSG2_BUILD = APPLICATION, USE_COLON_FORMAT = APPLICATION,
		UseSummary = PLAIN, SHORT = PLAIN, LOG = PLAIN, NONE = PLAIN, BASIC_TITEM_SPREF = PLAIN, SINGLE_LINE = PLAIN,
		TEXT = PLAIN, FMT_INFO_CODE = PLAIN, UTIL_INFO_LEVEL = PLAIN, LocalizedWithId = PLAIN, ADVISORY = PLAIN,
		REPLACE_STS_COMMENT = PLAIN, No_Location_Top_Design_Text = PLAIN, NO_FILE_LINE = PLAIN, PlainMsg = PLAIN,
		MSG_FMT_PRETTY = PLAIN, Dialog = PLAIN, FMT_FATAL_CODE = PLAIN, Cdf_3 = PLAIN,
	}

	public enum CyStsMsgLevel
	{
		/// <summary>
		/// Essential Messages Only: Display messages that are essential for a developer of the project
		/// </summary>
		LEVEL_0,
		/// <summary>
		/// Very Terse: Display only the main stages and results of the build process
		/// </summary>
		LEVEL_1,
		/// <summary>
		/// Terse: Display the main stages of the build process
		/// </summary>
		LEVEL_2,
		/// <summary>
		/// Somewhat Terse: This is the default setting. Show the main stages of the build process, and their duration.
		/// </summary>
		LEVEL_3,
		/// <summary>
		/// Verbose: Display the main stages of the build process, function calls, and their results.
		/// </summary>
		LEVEL_4,
		/// <summary>
		/// Slightly Verbose: Display the main stages of the build process, function calls, their results and the status of the database tables.
		/// </summary>
		LEVEL_5,
		/// <summary>
		/// More Verbose: Same of as LEVEL_5 with additional information. 
		/// </summary>
		LEVEL_6,
		/// <summary>
		/// Very verbose: Display the main stages of the build process, function calls, their results and the status of the database tables using a concise format.
		/// </summary>
		LEVEL_7,
		/// <summary>
		/// Almost more than needed: Same as LEVEL_7 with additional information. 
		/// </summary>
		LEVEL_8,
		/// <summary>
		/// Show me EVERYTHING: Display the main stages of the build process, function calls, their results and the status of the database tables using a verbose format.
		/// </summary>
		LEVEL_9,
		NOT_VALID = -1,
		// Names other parts use for the same levels.
		Error = LEVEL_0, ERROR = LEVEL_0, CM_ERROR = LEVEL_0, CyStsMsgLevel_Error = LEVEL_0, CYMSG_ERROR = LEVEL_0,
		URGENT = LEVEL_0, High = LEVEL_0, ATTENTION = LEVEL_0, Cml_0 = LEVEL_0,
		WARNING = LEVEL_1, Warning = LEVEL_1, WRN_FYI = LEVEL_1,
		NOTICE = LEVEL_3, STANDARD = LEVEL_3, Standard = LEVEL_3, StsMsgLevelNormal = LEVEL_3, INFO = LEVEL_3,
		INFORMATION = LEVEL_3, Information = LEVEL_3, INFO_LEVEL = LEVEL_3,
		LvlCustomCodegen = LEVEL_4,
		DEBUG = LEVEL_9, Debug = LEVEL_9, UI_TEST = LEVEL_9, C_All = LEVEL_9,
		LEVEL_NONE = NOT_VALID, INF_NONE = NOT_VALID,
	}

	[Flags]
	public enum CyStsMsgNoticeReason : int
	{
		GDE = 1,
		Build = 2,
		BGE = 4,
		DWR = 8,
		Flow = 16,
		AutoDevSel = 32,
		BGE_MGMT = 64,
		PinGuidance = 128,
		/// <summary>
		/// 191 is the sum of the flags 1, 2, 4, 8, 16, 32 and 128. It leaves out BGE_MGMT (64),
		/// which would make the full set 255.
		/// </summary>
		All = 191,
		// Names other parts use for the same reasons.
		AUTO_DEVICE_SELECTOR = AutoDevSel,
		Reanalyzed = PinGuidance,
		SIMPLE_MSGS = GDE,
	}

	public enum CyStsMsgStatus
	{
		ACTIVE,
		DEPRECATED,
		REMOVED,
		NOT_VALID = -1
	}

	public enum CyStsMsgType
	{
		NONE = 0x0,
		/// <summary>
		/// Error messages
		/// </summary>
		ERROR = 0x1,
		WARNING = 0x2,
		INFORMATION = 0x4,
		DEBUG = 0x8,
		LOG = 0x10,
		/// <summary>
		/// 0x1f combines ERROR through LOG.
		/// </summary>
		ALL = 0x1f,
		NOT_VALID = -1,
		/// <summary>Errors, warnings and information.</summary>
		STD = ERROR | WARNING | INFORMATION,
		// Names other parts use for the same types.
		Error = ERROR, Cmt_1 = ERROR, FAILURE_MODAL = ERROR, INTERNAL_ERROR = ERROR, DesignError = ERROR, Throw = ERROR,
		Warning = WARNING, CM_ST_WARNING = WARNING, BUILD_WARNING = WARNING, BUILD_WARNING_BOLD = WARNING,
		WARNING_OK_MODAL = WARNING, CAREFUL_TYPE = WARNING, VISUAL_ALERT_TYPE = WARNING, Cmt_2 = WARNING,
		Information = INFORMATION, Info = INFORMATION, INFO = INFORMATION, CYMSGTYPE_INFORMATION = INFORMATION, INFORMATIONAL = INFORMATION,
		Cmt_4 = INFORMATION, Notice = INFORMATION, Normal = INFORMATION, OK = INFORMATION, CYMSGTYPE_OK = INFORMATION,
		SilentSuccess = INFORMATION, SUMMARY = INFORMATION, BUILD_INFORMATION = INFORMATION, Modal = INFORMATION,
		Question = INFORMATION, CyStsMsgType_OKCancel = INFORMATION, MSG_PROGRESS = INFORMATION, FITTER = INFORMATION,
		COMPONENT = INFORMATION, APR = INFORMATION, ONCE = INFORMATION, MULTIPLE = INFORMATION, NO_DECISION = INFORMATION,
		DebugInfo = DEBUG, DetailedInfo = DEBUG, DETAILS = DEBUG, IN_DEPTH_INFORMATION_TYPE = DEBUG,
		CM_ST_CONSOLE_OUT = LOG, Cmt_16 = LOG,
		CM_ST_UNKNOWN = NONE,
	}

	public enum CyStsMsgVisibilty
	{
		PUB,
		INTERNAL,
		NOT_VALID = -1
	}

	public enum CyTestStatus
	{
		PASS,
		FAIL_CHECK,
		FAIL_EXCEPTION,
		FAIL_TIMEOUT,
		FAIL_NO_EXCEPTION,
		FAIL_NO_TIMEOUT,
		FAIL_WRONG_EXCEPTION
	}

	[Flags]
	public enum CyTestType : ulong
	{
		/// <summary>
		/// Any unit tests that does not require a program download to hardware or a custom hardware configuration are a shorttests.
		/// </summary>
		ShortTests = 0,
		/// <summary>
		/// Enable/Disable Long Unit Tests
		/// e.g. A test that verifies the ability to detect a kit
		/// or a test that exercises a program download.
		/// </summary>
		LongTests = 0x01,
		HarnessNegativeTests = 0x02,
		/// <summary>
		/// Enable/Disable Debugger-specific, long unit tests
		/// when true:  these unit tests are added to work list
		/// </summary>
		DebuggerLongTests = 0x04,
		/// <summary>
		/// This is set for tests which require user intervention
		/// The name of the test should contain user prompts, e.g. If NoDebugger, then exit
		/// </summary>
		DataToolManualTests = 0x08,
		/// <summary>
		/// Unit tests which require the Design tool to open a GUI window to run the tests
		/// as opposed to command-line scripts which run without the GUI window
		/// </summary>
		GraphicalTests = 0x10
	}

	public static class CyTextSymbol
	{
		public const string PLUS_MINUS = "±";
		public const string PLUS_MINUS_SIMPLE = "+/-";
		public const string DEGREES = "°";
		public const string MICRO = "µ";
		public const string BULLET = "•";
		public const char OMEGA = 'Ω';
		public const char ELLIPSIS = '…';
	}

	public enum CyUndoAction
	{
		INSERT, REMOVE, MODIFY, STARTSESSION, STOPSESSION, NOOP,
		// the names the editors (026) push with
		Add = INSERT, Do = INSERT, DO = INSERT, cyCreateNew = INSERT,
		Delete = REMOVE, DeleteObject = REMOVE, Modify = MODIFY
	}

	internal enum CyUndoOperation
	{
		Insert, Remove, Modify, StartSession, EndSession
	}

	public enum CyVisitResponse
	{
		Continue, Halt
	}
}
namespace NorleNo.Common.Base
{
	internal delegate object CreateHandlerDel(CyXmlParser p, XmlReader r, object parent);
	public delegate object DnyamicCloneDelegateV2(CyArchiver ar, Object dst, Object src);

	public delegate object DnyamicDeSerDelegateV2(CyArchiver ar, Object obj, CyInstanceDesc inst);

	public delegate object DnyamicFastCloneDelegateV2(ICyCloneHelper ar, Object src);

	public delegate void DnyamicSerDelegateV2(CyArchiver ar, Object obj);

	public interface ICyArchiverHooks
	{
		void BeforeSerializationHook(CyInstanceDesc inst, CyClassDesc cd); // may only change description of inst

		void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD); // may only change/replace inst.Value
	}

	public interface ICyArchiverHooksV2
	{
		void BeforeSerializationHookV2(CyArchiver ar);
		void AfterSerializationHookV2(CyArchiver ar);
		void DeserializationFixupV2(CyInstanceDesc inst, CyClassDesc oldCD); // may only change/replace inst.Value
	}

	public interface ICyBlockContainer
	{
		String FullName { get; }
		IEnumerable<CyBlockInst> Blocks { get; }
		CyErr AddSubBlock(CyBlockInst subBlock);
		CyBlockElement GetElementByFullName(String fullName);
	}

	public interface ICyBlockRegMapVisitable
	{
		void Visit(ICyBlockRegMapVisitor visitor);
	}

	public interface ICyBlockRegMapVisitor
	{
		void Visit(CyBlockRegMap blockRegMap);
		void Visit(CyBlockInst blockInst);
		void Visit(CyRegister register);
		void Visit(CyRegField regField);
		void Visit(CyRegFieldValue regFieldValue);
		void Visit(CyMemory memory);
	}

	public interface ICyChangeRecord
	{
		void Undo();
	}

	public interface ICyCloneHelper
	{
		void AddToMap(Object src, Object clonedObj);
		object GetClonedItem(object item);
	}

	public interface ICyCloneable<T> : ICloneable
	{
		new T Clone();
	}

	public interface ICyCustomData : System.Xml.Serialization.IXmlSerializable, ICyCloneable<ICyCustomData>
	{
		CySerializationMode DataType
		{ get; }

		/// <summary>
		/// Pass in canonical symbol name prior to deserialization of data
		/// </summary>
		String CanonicalAnchor
		{ set; }

		/// <summary>
		/// Perform clean up after deserialization, just before managers are
		/// informed of new data.
		/// </summary>
		/// <param name="canonicalAnchor">symbol anchor</param>
		/// <returns></returns>
		CyErr DeserializationCleanup(CyAbsPath canonicalAnchor);
	}

	public interface ICyDocument : ICyLoadedFile
	{
		/// <summary>
		/// This method is used by ICyPropEdit editor to suspend
		/// the document mouse down event subscription while our
		/// custom popup form has captured the mouse.
		/// </summary>
		void SuspendMouseDownHandling();

		/// <summary>
		/// This method is used by ICyPropEdit editor to resume
		/// the document mouse down event subscription when our
		/// custom popup form is closed.
		/// </summary>
		void ResumeMouseDownHandling();

		/// <summary>
		/// Brings the ICyDocument to the foreground. If the file does not exist in the current working directory open it
		/// from the repository.
		/// </summary>
		/// <param name="giveFocus"></param>
		void ShowDoc(Boolean giveFocus);

		void SetAsFocused();

		/// <summary>
		/// Rename the document view without actually renaming the underlying symbol.
		/// Done to isolate the document view serialization from the explorer.
		/// </summary>
		/// <param name="newName"></param>
		/// <param name="canonical"></param>
		void RenameDoc(string newName, bool canonical);

		/// <summary>
		/// Part of the ICyDocument interface is the ability to a do a save as, and this method should return
		/// true if current docItem supports Save As for the actively selected symbol file in the repository SCO.
		/// </summary>
		/// <returns></returns>
		bool IsSaveAsMenuItemCurrentlyValid { get; }

		/// <summary>
		/// Collects and returns the information needed from the document when the save as procedure is initiated.
		/// </summary>
		/// <returns></returns>
		CyAutoFwkSaveAsInfo GetSaveAsInfo();

		/// <summary>
		/// Collects and returns the information needed from the document when the save as procedure is initiated.
		/// </summary>
		/// <param name="canonicalName">the canonical name of the symbol being saved</param>
		/// <returns></returns> 
		CyAutoFwkSaveAsInfo GetSaveAsInfo(string canonicalName);

		/// <summary>
		/// Perform the save as procedure for a document by saving its contents to the specified document object.
		/// </summary>
		/// <param name="info"></param>
		/// <returns></returns>
		CyAutoErr SaveAs(CyAutoFwkSaveAsInfo info);

		/// <summary>
		/// Closes the ICyDocument and removes it from CyDocumentMgr's list of managed documents.
		/// </summary>
		void CloseDoc();

		/// <summary>
		/// Gets and sets the text of an item.
		/// </summary>
		string TabText { get; set; }

		/// <summary>
		/// The current state of the document.  (Edit, Simulate, Center) 
		/// </summary>
		string Mode { get; }

		/// <summary>
		/// Signals this document that a restriction has been changed.
		/// </summary>
		/// <param name="clearCache">Whether or not to clear restriction cache as well.</param>
		void RestrictionsUpdated(bool clearCache);

		/// <summary>
		/// Indicates whether this document has been safely opened up into the docMgr
		/// </summary>
		void OpenedInDocMgr();

		/// <summary>
		/// Creates an automation proxy object for this document
		/// </summary>
		ICyAutoFwkDoc CreateAutomationProxy();
	}

	public interface ICyEnumArchiver
	{
		Type ForType
		{ get; }

		UInt16 Version
		{ get; }

		string Serialize(object obj);

		object DeSerialize(string str, UInt16 version);
	}

	public interface ICyEnumerable<out T> : IEnumerable<T>
	{
		int Count { get; }
	}

	public interface ICyExprContext
	{
		CyExprItem Lookup(String name, CyExprTypeMgr typeMgr, out ICyExprContext newCtx);

		CyExprItem CallFunction(String name, CyExprTypeMgr typeMgr, params CyExprItem[] args);

		string GetEnumName(String enumType, int enumValue);
	}

	public interface ICyExprEval
	{
		string Interpolate(string value, ICyExprContext ctx, out CyErr err);

		string Interpolate(string value, ICyExprContext ctx);

		CyExprItem Evaluate(CyExprType type, string expr, ICyExprContext ctx);

		CyExprItem Evaluate(string expr, ICyExprContext ctx);

		void Evaluate(CyExprItem item, ICyExprContext ctx);

		CyExprTypeMgr TypeMgr
		{ get; }
	}

	public interface ICyFixtureInfo : ICySuiteInfo
	{
		String FixtureName { get; }

		Boolean GatherMemoryUsage { get; }
	}

	public interface ICyListViewItem
	{
		Icon DisplayIcon { get; }

		String IconCaption { get; }

		String NameTemplate { get; }

		String FileTemplate { get; }

		String Description { get; }

		String Group { get; }
	}

	public interface ICyLoadedFile
	{
		/// <summary>
		/// The canonical symbol name
		/// </summary>
		string CanonicalName { get; }

		/// <summary>
		/// Reloads the ICyLoadedFile if implemented and valid (IsReloadable). Primarily intended for use with external file editors when the alias, or type designators
		/// are invalid for the Design tool's internal documents.
		/// </summary>
		void ReloadFile();

		/// <summary>
		/// Returns the time stamp synced to the last save for this file. If the file does not exist returns the minimum possible timestamp.
		/// </summary>
		DateTime TimeStamp { get; }

		/// <summary>
		/// Returns whether content of this file has been modified since the last save or load.
		/// A boolean value of TRUE means the file HAS been modified, while a boolean value of
		/// FALSE means the file NOT modified (that is, its content matches its timeStamp).
		/// </summary>
		bool IsModified { get; }

		/// <summary>
		/// Returns whether this file can be reloaded or not (as told by a specific item).
		/// </summary>
		bool IsReloadable { get; }

		/// <summary>
		/// Util function which saves this ICyLoadedFile to the repository since all loaded documents are backed
		/// by xml data in the integrated repository.
		/// </summary>
		void Save();

		/// <summary>
		/// Returns the short name eg. Top.sym is the short name and C:\Program Files\Designs\Top.sym is the full name
		/// </summary>
		string ShortName { get; }

		/// <summary>
		/// Returns true when this loaded file is safe to be added to the recent docs list.
		/// </summary>
		/// <returns></returns>
		Boolean ValidAsRecentFile();
	}

	public interface ICyLocDocument : ICyDocument, ICyLoadedFile
	{
		void GoToLocs(IList<CyDocLoc> locations);

		void GoToLocRange(CyDocLoc begin, CyDocLoc end);

		void ShowLocs(IList<CyDocLoc> locations);

		void HideLocs(IList<CyDocLoc> locations);
	}

	internal interface ICyMetaPropDescriptorFriend
	{
		CyPropDescriptor GetRepresentitive();
	}

	public interface ICyMinQueue<K, V>
	{
		void Add(K key, V value);

		KeyValuePair<V, K> RemoveFirst();

		void Clear();

		bool IsEmpty();
	}

	internal interface ICyPropDescriptorValidate
	{
		bool ValidateValue(System.ComponentModel.PropertyDescriptor pd, object value, out string msg);
	}

	public interface ICyPropEdit
	{
		CyPropBag Export();

		void Import(CyPropBag propBag);
	}

	public interface ICyRandom
	{
		int Next();

		int Next(int max);

		int Next(int min, int max);

		double NextDouble();
	}

	public interface ICyRfrReceivingClient
	{
		void ProcessTkt(List<ICyRfrTkt> rfrInfos);
	}

	public interface ICyRfrTkt
	{
		CyRfrMgrAction RfrAction
		{ get; }

		IBrileVikMarker Project
		{ get; }

		/// <summary>
		/// if name == null, update all instances of component[s]
		/// </summary>
		String ComponentName
		{ get; }
	}

	public interface ICyScopedAction
	{
		IDisposable NewScope();

		void OpenScope();

		void CloseScope();

		bool TryExecute();

		void ForceExecute();
	}

	public interface ICySimAnnealSoln<MoveType>
	{
		MoveType GenerateRandomMove(double fracBudgetConsumed, double temperature);

		void TemperatureChanged();

		double Cost();

		double Cost(MoveType move);

		void ApplyMove(MoveType move);
	}

	public interface ICySimAnnealStatefulSoln<MoveType>
	{
		MoveType GenerateRandomMove(double fracBudgetConsumed, double temperature);

		void TemperatureChanged();

		double TryMove(MoveType move);

		void Accept();

		void Reject();

		double Cost();

		CySimAnnealer<MoveType> Annealer { get; set; }
	}

	public interface ICyStsMsgDisp
	{
		CyStsMsgDisp.CyDialogResult DisplayMsg(CyStsMsgMgr msgMgr, string module, CyStsMsg msg, string msgSummary, string msgDesc);

		void Write(String msg, CyStsMsgLevel level);

		CyStsMsgDisp.CyUserResponseMode ResponseMode
		{ get; set; }

		IEnumerable<ICyStsMsgDisp> Displays
		{ get; }

		void UpdateNotices(IEnumerable<CyStsMsg> add, IEnumerable<CyStsMsg> remove);

		void FocusDisplay();

		CyStsMsgMgr Owner
		{ get; set; }

		void RefreshDisplay();
	}

	public interface ICySuiteInfo
	{
		String SuiteName { get; }

		int TestsPassed { get; }

		int TestsFailed { get; }

		int TestsRan { get; }
	}
}
