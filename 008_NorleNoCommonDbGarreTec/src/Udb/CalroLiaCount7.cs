/*
 * Defines editor model items for a 7-bit counter, a control register with its bits, and status
 * registers with their bits. Each item holds an HDL instance name and settings that are copied
 * onto its linked Shape. Setters change a field and call OnDataChanged, which runs PushConfig
 * against the Shape. For the counter this call goes through m_onDataChanged, which paste suspends.
 * PullConfig copies another instance's settings into this item through the same setters and then
 * pushes again. CopyForUndo relies on the copy constructors, and paste runs PostDeserializeFixup
 * before adding the item to the model.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.ProjMgmt;
using NorleNo.Common.ProjMgmt.Library;

#pragma warning disable 1591

namespace NorleNo.Common.Db.GarreTec.Udb
{
	/// <summary>
	/// Counter item whose reset, enable and load are Verilog expression objects. Its period is kept
	/// as user text and resolved to a 7-bit value when needed; the resolved value is stored for
	/// serialization, and version 1 archives are upgraded in DeserializationFixup.
	/// </summary>
	[CyTypeMapper]
	[Guid("086b3559-37a1-4554-a8c7-3b6f40ff437c")]
	[CySerializable(Version=2)]
	public class CalroLiaCount7 : CalroLiaItem<CalroLiaCount7>, ICalroLiaComponentItem, ICalroLiaNamedEntity, ICyDocLocCreator, ICalroLiaCount7
	{
		public const string DEFAULT_NAME_PREFIX = "Count7_";
		/// <summary>
		/// Width forced onto the resolved period and used when normalizing the period text; the
		/// default period of 127 is the largest 7-bit value (2^7 - 1).
		/// </summary>
		public const int NUM_STATUS_BITS = 7;

		/// <summary>
		/// Resolved once per process from the system component set; new counters use it to look up
		/// the latest component name.
		/// </summary>
		public static readonly string COMPONENT_TYPE = CySystemComponents.GetMaxComponentVersion(CySystemComponents.Set.Count7);

		// These don't get cloned for undo like most things, because none of them actually get changed in place.
		GarreTecName m_name;
		string m_componentName;  // The name of the component as it appears in IPM.
		/// <summary>
		/// The three expression fields are replaced wholesale by their setters, never edited, so
		/// copies can share the same objects.
		/// </summary>
		CalroLiaExpr m_resetExpression;
		CalroLiaExpr m_enableExpression;
		CalroLiaExpr m_loadExpression;
		/// <summary>
		/// Readonly, but OnBeforeSerialize overwrites its width and value from the resolved period,
		/// so the archive holds a number as well as the text.
		/// </summary>
		readonly CyVerilogInt m_periodValue;

		// This is the verilog expression for the period as the user typed it into the property page.
		string m_periodValueExpr;
		/// <summary>
		/// 7-bit initial value, created as zero for new counters and copied by the copy
		/// constructor.
		/// </summary>
		readonly CyVerilogInt m_initialValue;
		/// <summary>
		/// New counters default this alias to the instance name followed by "_tc".
		/// </summary>
		GarreTecName m_tcAlias;
		/// <summary>
		/// Not serialized, so every constructor, including the archive one, must create it.
		/// </summary>
		[CyNonSerializable]
		readonly CySuspendResumeMethod m_onDataChanged;
		object m_breakCreator30;

		//==============================================================
		//=================== CalroLiaCount7 interface ====================
		//==============================================================

		protected CalroLiaCount7(CyArchiver ar) : base(ar)
		{
			// The archive does not restore this helper, so it is built here before any setter can
			// call OnDataChanged.
			m_onDataChanged = new CySuspendResumeMethod();
		}

		/// <summary>
		/// Defaults are reset "1'b0" (inactive), enable "1'b1" (always counting), load "1'b0",
		/// period 127 and initial value 0.
		/// </summary>
		public CalroLiaCount7(CalroLiaModel model, string name, CalroLiaCount7Shape shape)
			: base(shape, model)
		{
			ShapeName = model.GetAvailableShapeName();
			m_name = new GarreTecName(name);
			m_componentName = model.GetLatestComponentName(CalroLiaCount7.COMPONENT_TYPE);
			m_resetExpression = new CalroLiaExpr(this, "1'b0", CalroLiaNameSrc.Count7);
			m_enableExpression = new CalroLiaExpr(this, "1'b1", CalroLiaNameSrc.Count7);
			m_loadExpression = new CalroLiaExpr(this, "1'b0", CalroLiaNameSrc.Count7);
			m_periodValue = new CyVerilogInt(7, 127);
			m_periodValueExpr = m_periodValue.ToString();
			m_initialValue = new CyVerilogInt(7, 0);
			m_tcAlias = new GarreTecName(name + "_tc");
			m_onDataChanged = new CySuspendResumeMethod();
		}

		/// <summary>
		/// Expression objects are shared with src rather than cloned, which holds because setters
		/// swap in new objects instead of editing them.
		/// </summary>
		public CalroLiaCount7(CalroLiaCount7 src)
			: base(src)
		{
			m_name = new GarreTecName(src.m_name);
			m_componentName = src.m_componentName;
			m_resetExpression = src.m_resetExpression;
			m_enableExpression = src.m_enableExpression;
			m_loadExpression = src.m_loadExpression;
			m_periodValueExpr = src.m_periodValueExpr;
			m_initialValue = new CyVerilogInt(src.m_initialValue);
			m_tcAlias = new GarreTecName(src.m_tcAlias);
			m_onDataChanged = new CySuspendResumeMethod();
		}

		/// <summary>
		/// Yields reset, enable, then load, in that fixed order.
		/// </summary>
		public IEnumerable<CalroLiaExpr> Exprs
		{
			get
			{
				yield return m_resetExpression;
				yield return m_enableExpression;
				yield return m_loadExpression;
			}
		}

		public CalroLiaExpr Reset { get { return m_resetExpression; } }
		public string ResetExpression
		{
			get { return m_resetExpression.Expression; }
			set
			{
				// Building a new expression bound to this item, rather than editing the old one,
				// keeps any undo copy that shares the old object unchanged.
				m_resetExpression = new CalroLiaExpr(this, value, CalroLiaNameSrc.Count7);
				OnDataChanged();
			}
		}

		public CalroLiaExpr Enable { get { return m_enableExpression; } }
		public string EnableExpression
		{
			get { return m_enableExpression.Expression; }
			set
			{
				m_enableExpression = new CalroLiaExpr(this, value, CalroLiaNameSrc.Count7);
				OnDataChanged();
			}
		}

		public CalroLiaExpr Load { get { return m_loadExpression; } }
		public string LoadExpression
		{
			get { return m_loadExpression.Expression; }
			set
			{
				m_loadExpression = new CalroLiaExpr(this, value, CalroLiaNameSrc.Count7);
				OnDataChanged();
			}
		}

		/// <summary>
		/// Re-resolves the stored text on every read through InterpolateAndCreateInt, then forces
		/// the width to 7 bits whatever the text produced.
		/// </summary>
		CyVerilogInt PeriodValue
		{
			get
			{
				var result = InterpolateAndCreateInt(m_periodValueExpr);
				result.Width = NUM_STATUS_BITS;
				return result;
			}
		}

		public string PeriodValueExpr
		{
			// Returns the text normalized to 7 bits, while the setter stores the raw text, so a
			// value read back can differ in form from the value written.
			get { return CyVerilogInt.NormalizeVerilogInt(m_periodValueExpr, NUM_STATUS_BITS); }
			set
			{
				m_periodValueExpr = value;
				OnDataChanged();
			}
		}

		public GarreTecName TcAlias { get { return m_tcAlias; } }
		/// <summary>
		/// Replaces only the base name of the existing alias object, then pushes the change to the
		/// shape.
		/// </summary>
		public void SetTcAlias(string name)
		{
			m_tcAlias = GarreTecName.CreateWithNewBaseName(m_tcAlias, name);
			OnDataChanged();
		}

		//==========================================================
		//==================== ICalroLiaCount7 interface ==============
		//==========================================================

		public void PushConfig(ICalroLiaCount7 dst)
		{
			// Copies name, the three expressions, period text and alias in that order, then calls
			// PushComplete on the target to end the update.
			dst.SetInstName(InstName.CanonicalName);
			dst.ResetExpression = ResetExpression;
			dst.EnableExpression = EnableExpression;
			dst.LoadExpression = LoadExpression;
			dst.PeriodValueExpr = PeriodValueExpr;
			dst.SetTcAlias(TcAlias.CanonicalName);
			dst.PushComplete();
		}

		/// <summary>
		/// Each setter here triggers its own push unless pushes are suspended; the final PushConfig
		/// sends the complete state to the shape once more.
		/// </summary>
		public void PullConfig(ICalroLiaCount7 src)
		{
			SetInstName(src.InstName.CanonicalName);
			ResetExpression = src.ResetExpression;
			EnableExpression = src.EnableExpression;
			LoadExpression = src.LoadExpression;
			PeriodValueExpr = src.PeriodValueExpr;
			SetTcAlias(src.TcAlias.CanonicalName);
			PushConfig(Shape);
		}

		protected void OnDataChanged()
		{
			// Pushes the whole configuration to Shape; paste suspends this helper so the call runs
			// through CallOrDeferMethod instead of directly.
			m_onDataChanged.CallOrDeferMethod<CalroLiaCount7Shape>(PushConfig, Shape);
		}

		//==========================================================
		//================== ICalroLiaComponentItem interface =========
		//==========================================================

		public CalroLiaCount7Shape Shape
		{
			// The "as" cast yields null when the graphic's shape is not a counter shape.
			get { return GdeShape.Shape as CalroLiaCount7Shape; }
		}

		//==========================================================
		//================== GarreTecItem interface ==================
		//==========================================================

		public GarreTecName InstName
		{
			get { return m_name; }
		}

		public void SetInstName(string name)
		{
			// Keeps the other parts of the existing name object and swaps only its base name.
			m_name = GarreTecName.CreateWithNewBaseName(m_name, name);
			OnDataChanged();
		}

		/// <summary>
		/// Nothing to finish when this item is the target of a push.
		/// </summary>
		public void PushComplete()
		{
		}

		public override ICyUndoObj CopyForUndo()
		{
			// The undo snapshot is a full copy made by the copy constructor.
			return new CalroLiaCount7(this);
		}

		public override void RemoveFromHost(ICyUndoHost host)
		{
			var model = host as CalroLiaModel;
			// Removal goes through the host cast to the model.
			model.RemoveCount7(this);
		}

		protected override CyErr _pasteIntoTarget(ICyPasteTarget tgt, CyNameChangeMap nameMap, CyPasteType type)
		{
			// Pushes raised during paste and fixup run under this suspension, which ends when the
			// using block exits.
			using(m_onDataChanged.Suspend("Count7 Paste"))
			{
				var error = base._pasteIntoTarget(tgt, nameMap, type);

				if(error.IsOK)
				{
					// The fixup must run before the item joins the model, so the shape already
					// matches when the model sees it.
					PostDeserializeFixup();
					UdbModel.AddCount7(this);
				}

				return error;
			}
		}

		internal void PostDeserializeFixup()
		{
			PushConfig(Shape);
		}

		[CyOnBeforeSerializationV2]
		void OnBeforeSerialize(CyArchiver ar)
		{
			// With a model attached, the period text can be resolved, so the stored number is
			// refreshed; without one, the marker object is always created.
			if(UdbModel != null)
			{
				// Both width and value come from separate reads of PeriodValue, each of which
				// resolves the text again.
				m_periodValue.Width = PeriodValue.Width;
				m_periodValue.Value = PeriodValue.Value;

				// The marker is kept only when the period text uses interpolation and is cleared
				// otherwise.
				if(InterpolationUsed(m_periodValueExpr))
				{
					m_breakCreator30 = new CyBreakCreator30();
					CyDebug.SuppressUnusedForDebug(m_breakCreator30);
				}
				else
					m_breakCreator30 = null;
			}
			else
			{
				m_breakCreator30 = new CyBreakCreator30();
			}
		}

		[CyOnDeserializationFixupV2]
		void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
		{
			// Archives older than version 2 carried only the numeric period, so the text is
			// rebuilt from that number.
			if(oldCD.Version < 2)
				m_periodValueExpr = m_periodValue.ToString();
		}

		//==========================================================
		///////////////// ICalroLiaNamedEntity /////////////////////
		//==========================================================

		void ICalroLiaNamedEntity.CreateLegalHdlNames(CalroLiaModel model)
		{
			// Keeps the old name so the code can tell whether the alias was derived from it and
			// should follow a rename.
			var savedName = InstName;
			if(string.IsNullOrEmpty(InstName.CanonicalName))
				SetInstName(DEFAULT_NAME_PREFIX);
			if(!model.IsAvailableHdlName(InstName.BaseName))
				SetInstName(model.GetAvailableHdlName(CySsModel.GetPrefix(InstName.BaseName)));
			// && binds tighter than ||, so the alias is rebuilt when it is empty, or when the old
			// name was non-empty and the alias starts with it, ignoring case. For example,
			// "Count7_1_tc" follows a rename of "Count7_1".
			if(string.IsNullOrEmpty(TcAlias.CanonicalName) || !string.IsNullOrEmpty(savedName.CanonicalName) &&
				TcAlias.CanonicalName.StartsWith(savedName.CanonicalName, StringComparison.OrdinalIgnoreCase))
				SetTcAlias(InstName + "_tc");
			// Runs after the rebuild so that a derived alias also gets a unique HDL name.
			if(!model.IsAvailableHdlName(TcAlias.BaseName))
				SetTcAlias(model.GetAvailableHdlName(CySsModel.GetPrefix(TcAlias.BaseName)));
		}

		IEnumerable<CalroLiaHdlName> ICalroLiaNamedEntity.GetHdlNames()
		{
			// The instance name is flagged false and the tc alias true in the third argument.
			yield return new CalroLiaHdlName(InstName, CalroLiaNameSrc.Count7, false);
			yield return new CalroLiaHdlName(TcAlias, CalroLiaNameSrc.Count7, true);
		}

		bool ICalroLiaNamedEntity.IsSelected
		{
			get { return Shape.Selected; }
		}

		public string ComponentName
		{
			get { return m_componentName; }
			set { m_componentName = value; }
		}

		/// <summary>
		/// A new dictionary is built on every read; the three signal flags are always "1".
		/// </summary>
		public Dictionary<string, string> Params
		{
			get{
				return new Dictionary<string, string>{
				{"EnableSignal", "1"},
				{"LoadSignal", "1"},
				{"ResetSignal", "1"},
				// The period value may be an expression (e.g. a parameter value), so we have to resolve the parameter values first.
				{"Period", PeriodValue.Value.ToString(CultureInfo.InvariantCulture)}
				};
			}
		}
	}

	/// <summary>
	/// One control-register output bit. Only its alias can change after construction, and
	/// CreateLegalHdlNames rewrites that alias in place.
	/// </summary>
	[CySerializable(Version = 1)]
	[Guid("5CCE4378-DA56-4c5b-86F9-E86ABE7F71C1")]
	[CyTypeMapper]
	public class CalroLiaControlBit
	{
		GarreTecName m_alias;
		readonly bool m_initValueIs0;
		readonly CalroLiaControlMode m_mode;

		/// <summary>
		/// Archive constructor; the fields are left for the archiver to fill.
		/// </summary>
		protected CalroLiaControlBit(CyArchiver ar)
		{
		}

		public CalroLiaControlBit(string name, bool initValueIs0, CalroLiaControlMode mode)
		{
			m_alias = new GarreTecName(name);
			m_initValueIs0 = initValueIs0;
			m_mode = mode;
		}

		/// <summary>
		/// Deep-copies the alias so the copy's name object is separate from the source's.
		/// </summary>
		public CalroLiaControlBit(CalroLiaControlBit src)
		{
			m_alias = new GarreTecName(src.m_alias);
			m_initValueIs0 = src.m_initValueIs0;
			m_mode = src.m_mode;
		}

		public GarreTecName Alias
		{
			get { return m_alias; }
			set { m_alias = value; }
		}

		public bool InitValueIs0 { get { return m_initValueIs0; } }

		public CalroLiaControlMode Mode { get { return m_mode; } }
	}

	[CySerializable(Version=1)]
	[Guid("288F9A37-8BE2-4ce7-9855-81AAB043503C")]
	[CyTypeMapper]
	public class CalroLiaControlReg : CalroLiaItem<CalroLiaControlReg>, ICalroLiaComponentItem, ICalroLiaNamedEntity, ICyDocLocCreator, ICalroLiaControlReg, ICalroLiaCtrlStatReg<CalroLiaControlBit>
	{
		public const string DEFAULT_BIT_PREFIX = "ctrl_";
		public const string DEFAULT_NAME_PREFIX = "CtrlReg_";
		public const int MAX_CONTROL_BITS = 8;
		/// <summary>
		/// The constructor creates exactly this many bits, which is 8.
		/// </summary>
		public const int MAX_BITS = 8;
		public const CalroLiaControlMode DEFAULT_MODE = CalroLiaControlMode.Sync;
		public const bool DEFAULT_INIT_VAL_IS_0 = true;

		/// <summary>
		/// Resolved once per process, like the counter's component type.
		/// </summary>
		public static readonly string COMPONENT_TYPE = CySystemComponents.GetMaxComponentVersion(CySystemComponents.Set.ControlReg);

		// These don't get cloned for undo like most things, because none of them actually get changed in place.
		GarreTecName m_name;
		string m_componentName;  // The name of the component as it appears in IPM.
		/// <summary>
		/// The list object is readonly, but SetAllBits clears and refills its contents.
		/// </summary>
		protected readonly CyVector<CalroLiaControlBit> m_bits;

		//==============================================================
		//=================== CalroLiaControlReg interface ================
		//==============================================================

		protected CalroLiaControlReg(CyArchiver ar) : base(ar)
		{}

		public CalroLiaControlReg(CalroLiaModel model, string name, CalroLiaControlRegShape shape)
			: base(shape, model)
		{
			ShapeName = model.GetAvailableShapeName();
			m_name = new GarreTecName(name);
			m_componentName = model.GetLatestComponentName(CalroLiaControlReg.COMPONENT_TYPE);
			m_bits = new CyVector<CalroLiaControlBit>(CalroLiaControlReg.MAX_BITS);
			// Tracks names handed out in this loop, so each of the 8 bits gets a distinct "ctrl_"
			// name before any of them is registered with the model.
			var namesSoFarBits = new CyExtraNameProvider(model);
			for(int i = 0; i < MAX_BITS; i++)
			{
				m_bits.Add(new CalroLiaControlBit(model.GetAvailableHdlName(namesSoFarBits, CalroLiaControlReg.DEFAULT_BIT_PREFIX), DEFAULT_INIT_VAL_IS_0, CalroLiaControlReg.DEFAULT_MODE));
				namesSoFarBits.Add(m_bits[i].Alias.CanonicalName);
			}
		}

		/// <summary>
		/// Bits are deep-copied, so undo snapshots do not share bit objects with the live item.
		/// </summary>
		public CalroLiaControlReg(CalroLiaControlReg src)
			: base(src)
		{
			m_name = new GarreTecName(src.m_name);
			m_componentName = src.m_componentName;
			m_bits = new CyVector<CalroLiaControlBit>(src.BitCount);
			for(int i = 0; i < src.m_bits.Count; i++)
				m_bits.Add(new CalroLiaControlBit(src.m_bits[i]));
		}

		//==========================================================
		//==================== ICalroLiaControlReg interface ============
		//==========================================================

		public void PushConfig(ICalroLiaControlReg dst)
		{
			// Sends the name, then the bit list with its count, then PushComplete.
			dst.SetInstName(InstName.CanonicalName);

			dst.SetAllBits(Bits, (int)BitCount);
			
			dst.PushComplete();
		}

		/// <summary>
		/// SetInstName and SetAllBits each push to the shape, and the explicit PushConfig pushes a
		/// third time.
		/// </summary>
		public void PullConfig(ICalroLiaControlReg src)
		{
			SetInstName(src.InstName.CanonicalName);
			SetAllBits(src.Bits, (int)src.BitCount);
			PushConfig(Shape);
		}

		public int BitCount { get { return m_bits.Count; } }
		public IEnumerable<CalroLiaControlBit> Bits { get { return m_bits; } }
		public CalroLiaControlBit GetBit(int index)
		{
			return m_bits[index];
		}
		/// <summary>
		/// Clears the list and stores a copy of each incoming bit, so this register never holds the
		/// caller's bit objects.
		/// </summary>
		public void SetAllBits(IEnumerable<CalroLiaControlBit> bits, int count)
		{
			m_bits.Clear();
			foreach(var bit in bits)
				m_bits.Add(new CalroLiaControlBit(bit));
			OnDataChanged();
		}

		/// <summary>
		/// Pushes at once; unlike the counter, there is no suspend or defer step.
		/// </summary>
		protected void OnDataChanged()
		{
			PushConfig(Shape);
		}

		//==========================================================
		//================== ICalroLiaComponentItem interface =========
		//==========================================================

		public CalroLiaControlRegShape Shape
		{
			// Null when the graphic's shape is not a control-register shape.
			get { return GdeShape.Shape as CalroLiaControlRegShape; }
		}

		//==========================================================
		//================== GarreTecItem interface ==================
		//==========================================================

		public GarreTecName InstName
		{
			get { return m_name; }
		}

		public void SetInstName(string name)
		{
			m_name = GarreTecName.CreateWithNewBaseName(m_name, name);
			OnDataChanged();
		}

		public void PushComplete()
		{
		}

		public override ICyUndoObj CopyForUndo()
		{
			return new CalroLiaControlReg(this);
		}

		public override void RemoveFromHost(ICyUndoHost host)
		{
			var model = host as CalroLiaModel;
			model.RemoveControlReg(this);
		}

		/// <summary>
		/// Same paste sequence as the counter, but without suspending pushes.
		/// </summary>
		protected override CyErr _pasteIntoTarget(ICyPasteTarget tgt, CyNameChangeMap nameMap, CyPasteType type)
		{
			var error = base._pasteIntoTarget(tgt, nameMap, type);
			if(error.IsOK)
			{
				PostDeserializeFixup();
				UdbModel.AddControlReg(this);
			}
			return error;
		}

		internal void PostDeserializeFixup()
		{
			PushConfig(Shape);
		}

		//==========================================================
		///////////////// ICalroLiaNamedEntity /////////////////////
		//==========================================================

		void ICalroLiaNamedEntity.CreateLegalHdlNames(CalroLiaModel model)
		{
			// Collects names assigned during this call so the instance name and the bit aliases
			// cannot collide with one another.
			var namesSoFar = new CyExtraNameProvider(model);
			if(InstName == null || string.IsNullOrEmpty(InstName.CanonicalName))
				SetInstName(CalroLiaControlReg.DEFAULT_NAME_PREFIX);
			// Checks the canonical name here, whereas the counter and status registers check the
			// base name.
			if(!model.IsAvailableHdlName(InstName.CanonicalName))
			{
				SetInstName(model.GetAvailableHdlName(namesSoFar, CySsModel.GetPrefix(InstName.CanonicalName)));
				namesSoFar.Add(InstName.CanonicalName);
			}
			// Every bit is renamed with the "ctrl_" prefix, whatever alias it had before.
			foreach(var bit in m_bits)
			{
				bit.Alias = new GarreTecName(model.GetAvailableHdlName(namesSoFar, CalroLiaControlReg.DEFAULT_BIT_PREFIX));
				namesSoFar.Add(bit.Alias.CanonicalName);
			}
		}

		IEnumerable<CalroLiaHdlName> ICalroLiaNamedEntity.GetHdlNames()
		{
			yield return new CalroLiaHdlName(InstName, CalroLiaNameSrc.CtrlReg, false);
			foreach(CalroLiaControlBit bit in m_bits)
				yield return new CalroLiaHdlName(bit.Alias, CalroLiaNameSrc.CtrlReg, true);
		}

		bool ICalroLiaNamedEntity.IsSelected
		{
			get { return Shape.Selected; }
		}

		public string ComponentName
		{
			get { return m_componentName; }
			set { m_componentName = value; }
		}

		/// <summary>
		/// Mode values are the enum's integers. BitValue packs the bits that start at 1: if bits 0
		/// and 3 start at 1, then 1 + 8 = 9.
		/// </summary>
		public Dictionary<string, string> Params
		{
			get
			{
				var ret = new Dictionary<string, string>();
				int bitVal = 0;
				for(int i = 0; i < m_bits.Count; i++)
				{
					var b = m_bits[i];
					ret.Add("Bit" + i + "Mode", ((int)b.Mode).ToString(CultureInfo.InvariantCulture));
					if(!b.InitValueIs0)
						bitVal += (1 << i);
				}
				ret.Add("ExtrReset", "0");
				ret.Add("BusDisplay", "0");
				ret.Add("NumOutputs", BitCount.ToString(CultureInfo.InvariantCulture));
				ret.Add("BitValue", bitVal.ToString(CultureInfo.InvariantCulture));
				return ret;
			}
		}
	}

	/// <summary>
	/// One status-register input: an output expression plus a sticky flag, both fixed after
	/// construction.
	/// </summary>
	[CySerializable(Version = 1)]
	[Guid("FC34D710-B7B4-45d7-809A-6C16B12AED0B")]
	[CyTypeMapper]
	public class CalroLiaStatusBit
	{
		readonly CalroLiaExpr m_output;
		readonly bool m_isSticky;

		protected CalroLiaStatusBit(CyArchiver ar)
		{
		}

		public CalroLiaStatusBit(ICyDocLocCreator host, string expr, bool isSticky)
		{
			// The expression is bound to the host item with the Register name source.
			m_output = new CalroLiaExpr(host, expr, CalroLiaNameSrc.Register);
			m_isSticky = isSticky;
		}

		public CalroLiaStatusBit(CalroLiaStatusBit src, ICyDocLocCreator newHost)
		{
			// Builds a new expression from the source's expression and the new host, so the copied
			// bit belongs to the new register.
			m_output = new CalroLiaExpr(src.m_output, newHost);
			m_isSticky = src.m_isSticky;
		}

		public CalroLiaExpr Output { get { return m_output; } }
		public bool IsSticky { get { return m_isSticky; } }
	}

	/// <summary>
	/// Shared base for status-style registers. Derived classes supply the name source, selection
	/// state, default prefix, the push behaviour in OnDataChanged and how a bit is cloned.
	/// </summary>
	[CyTypeMapper]
	[CySerializable(Version = 1)]
	[Guid("B3555197-4318-40bf-8313-E9D217DE6F6C")]
	public abstract class CalroLiaStatusOrStatusIntReg<TBit, TClass> : CalroLiaItem<TClass>, ICalroLiaComponentItem, ICalroLiaNamedEntity, ICyDocLocCreator, ICalroLiaCtrlStatReg<TBit>
		where TBit : CalroLiaStatusBit
		where TClass : CalroLiaStatusOrStatusIntReg<TBit, TClass>
	{
		/// <summary>
		/// Default reset expression for new registers: a 1-bit zero.
		/// </summary>
		public const string DEFAULT_EXPR = "1'b0";
		public const bool DEFAULT_STICKY = true;

		// These don't get cloned for undo like most things, because none of them actually get changed in place.
		protected GarreTecName m_name;
		protected string m_componentName;  // The name of the component as it appears in IPM.
		/// <summary>
		/// The model constructor leaves this null and the copy constructor starts it empty, so it
		/// must be filled before BitCount, Params, Bits or SetAllBits run.
		/// </summary>
		protected CyVector<TBit> m_bits;
		protected string m_resetExpression;
		/// <summary>
		/// Not serialized.
		/// </summary>
		[CyNonSerializable]
		protected string m_busWire;

		//==============================================================
		//============= CalroLiaStatusOrStatusIntReg<T> interface =========
		//==============================================================

		protected abstract CalroLiaNameSrc NameSrc { get; }
		public abstract bool IsSelected { get; }
		public abstract string DefaultNamePrefix { get; }
		protected abstract void OnDataChanged();
		/// <summary>
		/// SetAllBits calls this for each incoming bit, so a derived class decides how a bit is
		/// copied.
		/// </summary>
		protected abstract TBit CloneBit(TBit bit);

		protected CalroLiaStatusOrStatusIntReg(CyArchiver ar) : base(ar)
		{
		}

		//==========================================================
		//============= CalroLiaStatusOrStatusIntReg interface ==========
		//==========================================================

		protected CalroLiaStatusOrStatusIntReg(CalroLiaModel model, string name, ICyGdeShape shape, string componentType)
			: base(shape, model)
		{
			ShapeName = model.GetAvailableShapeName();
			m_name = new GarreTecName(name);
			m_componentName = model.GetLatestComponentName(componentType);
			m_resetExpression = DEFAULT_EXPR;
		}

		/// <summary>
		/// Bits start as an empty vector here rather than as copies of src's bits.
		/// </summary>
		protected CalroLiaStatusOrStatusIntReg(CalroLiaStatusOrStatusIntReg<TBit, TClass> src)
			: base(src)
		{
			m_name = new GarreTecName(src.m_name);
			m_componentName = src.m_componentName;
			m_bits = new CyVector<TBit>();
		}

		//==========================================================
		///////////////// ICalroLiaNamedEntity /////////////////////
		//==========================================================

		public virtual IEnumerable<CalroLiaHdlName> GetHdlNames()
		{
			// The base yields only the instance name; overrides can add more.
			yield return new CalroLiaHdlName(InstName, NameSrc, false);
		}

		/// <summary>
		/// An empty name becomes the derived class's prefix, then is replaced by an available name
		/// built from its prefix if already taken.
		/// </summary>
		public virtual void CreateLegalHdlNames(CalroLiaModel model)
		{
			if(string.IsNullOrEmpty(InstName.CanonicalName))
				SetInstName(DefaultNamePrefix);
			if(!model.IsAvailableHdlName(InstName.BaseName))
				SetInstName(model.GetAvailableHdlName(CySsModel.GetPrefix(InstName.BaseName)));
		}

		//==========================================================
		//==================== CalroLiaStatusOrStatusIntReg interface ============
		//==========================================================

		public virtual void PushConfig(ICalroLiaCtrlStatReg<TBit> dst)
		{
			// Sends the name, then the bits with their count, then PushComplete.
			dst.SetInstName(InstName.CanonicalName);
			dst.SetAllBits(Bits, (int)BitCount);
			dst.PushComplete();
		}

		/// <summary>
		/// The name and bit setters each call OnDataChanged, and it is called once more at the end.
		/// </summary>
		public virtual void PullConfig(ICalroLiaCtrlStatReg<TBit> src)
		{
			SetInstName(src.InstName.CanonicalName);
			SetAllBits(src.Bits, (int)src.BitCount);
			OnDataChanged();
		}

		//==========================================================
		//================== ICalroLiaComponentItem interface =========
		//==========================================================

		public string ComponentName
		{
			get { return m_componentName; }
			set { m_componentName = value; }
		}

		/// <summary>
		/// Sticky bits map to mode 1 and others to 0; for example, three bits of which only the
		/// first is sticky give Bit0Mode=1, Bit1Mode=0, Bit2Mode=0 and NumInputs=3.
		/// </summary>
		public virtual Dictionary<string, string> Params
		{
			get
			{
				var ret = new Dictionary<string, string>();

				for(int i = 0; i < m_bits.Count; i++)
				{
					var b = m_bits[i];
					ret.Add("Bit" + i + "Mode", (b.IsSticky ? 1 : 0).ToString(CultureInfo.InvariantCulture));
				}
				ret.Add("BusDisplay", "0");
				ret.Add("NumInputs", m_bits.Count.ToString(CultureInfo.InvariantCulture));
				return ret;
			}
		}

		//==========================================================
		//=============== CalroLiaStatusOrStatusIntRegPull interface ================
		//==========================================================

		public TBit GetStatusBit(int index)
		{
			// Throws for an index outside the current bit count.
			return m_bits[index];
		}

		//==========================================================
		//================== GarreTecItem interface ==================
		//==========================================================

		public GarreTecName InstName
		{
			get { return m_name; }
		}

		public void SetInstName(string name)
		{
			m_name = GarreTecName.CreateWithNewBaseName(m_name, name);
			OnDataChanged();
		}

		public int BitCount { get { return m_bits.Count; } }
		public IEnumerable<TBit> Bits { get { return m_bits; } }
		/// <summary>
		/// Clones each incoming bit through CloneBit, then calls OnDataChanged once.
		/// </summary>
		public void SetAllBits(IEnumerable<TBit> bits, int count)
		{
			m_bits.Clear();
			foreach(TBit bit in bits)
				m_bits.Add(CloneBit(bit));

			OnDataChanged();
		}

		/// <summary>
		/// Nothing to finish when this register is the target of a push.
		/// </summary>
		public void PushComplete()
		{
		}
	}
}
