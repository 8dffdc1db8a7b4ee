/*
 * Links the analog device editor's diagram shapes, fitter instances and table rows to package
 * locations, names and property-grid info objects. CyAnalogDeviceAdaptor reads an instance's named
 * parameters to decide whether it is a fixed-function block or a port pin. It then builds the
 * matching CyPkFFBLocation or CyPkIOBoxLocation on chip 0, whose long value becomes the string key
 * kept in instance rows. CallMethod sends a clicked shape to one of three caller-supplied
 * delegates: by rats-nest net name, by advanced name, or by instance. The CyAdvRow* classes ride
 * in table row tags and are read back by their Type. The CyADV*Info hierarchy builds read-only
 * property-grid objects whose ToString, Equals and GetHashCode each extend the parent's with the
 * fields the subclass adds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    /// <summary>
    /// Stateless helpers: every method is static and reads only its arguments and the constants
    /// below.
    /// </summary>
    static class CyAnalogDeviceAdaptor
    {
        /// <summary>
        /// Chip number given to every location this class builds, both FFB and IO-box.
        /// </summary>
        public const byte CHIP_ID = 0;

        /// <summary>
        /// Instance parameter names read by IsFFB, IsPin, IsPortPin and GetSwitchResistance; each
        /// lookup needs both parameters of its pair present before either value is read.
        /// </summary>
        private const string FFBTYPE_PARAM_NAME = "FFBType";
        private const string INDEX_PARAM_NAME = "Index";
        private const string PORT_NUM_PARAM_NAME = "PortNumber";
        private const string PORT_INDEX_PARAM_NAME = "PortIndex";
        private const string SWITCH_RESISTANCE_PARAM_NAME = "Resistance";

        /// <summary>
        /// The aliases share values with Instance and Wire, so comparing against Inst, Interconnect
        /// or Peripheral matches the same shapes; Basic marks a shape with no advanced name.
        /// </summary>
        public enum CyShapeType { Instance, Wire, Basic, Inst = Instance, Interconnect = Instance, Peripheral = Wire }; // route editing: a switch's shape, a wire's
        public enum CyLockedState { NotLocked, FullyLocked, PartiallyLocked };
        /// <summary>
        /// DEG shares the value of Internal, so it gets the same lock label in CyADVItemInfo.
        /// </summary>
        public enum CyLockedSource { Internal, External, DEG = Internal }; // internal means inside of this editor, external means outside of this editor
        /// <summary>
        /// The three delegate types below are the handlers CallMethod picks among; isSwitch tells
        /// the advanced-name handler whether the name came from a switch instance.
        /// </summary>
        public delegate T CyInstDelegate<T>(CyInst inst);
        public delegate T CyAdvNameDelegate<T>(string advName, bool isSwitch);
        public delegate T CyNetNameDelegate<T>(string netName);
        /// <summary>
        /// Same signature as GetInstPkLocation, so that method can be passed wherever this delegate
        /// is expected.
        /// </summary>
        public delegate CyPkLocation GetInstLocation(CyPkChip chip, ICyResourceModelMgr mgr, CyInst inst);
        internal delegate void CyCallback(CyErr err);

        /// <summary>
        /// Overload that discards the shape type; it returns null for a shape that is neither a
        /// wire nor an instance and has no wire keyword.
        /// </summary>
        public static string GetAdvName(CyShape shape)
        {
            CyShapeType type;
            return GetAdvName(shape, out type);
        }

        /// <summary>
        /// Checks in a fixed order: a wire shape gives its effective name, an instance shape gives
        /// the instance's user-given name, and any other shape is searched through its keywords.
        /// </summary>
        public static string GetAdvName(CyShape shape, out CyShapeType type)
        {
            if (shape is CyWireShape)
            {
                type = CyShapeType.Wire;
                return GetWireAdvName(shape as CyWireShape);
            }
            else if (shape is CyInstShape)
            {
                type = CyShapeType.Instance;
                return GetInstAdvName(shape as CyInstShape);
            }
            else
            {
                foreach (string keyword in shape.Keywords)
                {
                    // For example a keyword "wire:abc" yields "abc" with type Wire; the first
                    // keyword with the prefix wins.
                    if (keyword.StartsWith("wire:"))
                    {
                        string wireName = keyword.Remove(0, "wire:".Length);
                        type = CyShapeType.Wire;
                        return wireName;
                    }
                }

                // No keyword matched, so the shape has no advanced name.
                type = CyShapeType.Basic;
                return null;
            }
        }

        /// <summary>
        /// A wire's advanced name is its effective name.
        /// </summary>
        public static string GetWireAdvName(CyWireShape wireShape)
        {
            return wireShape.EffectiveName;
        }

        public static string GetInstAdvName(CyInstShape instShape)
        {
            return GetInstAdvName(instShape.Instance);
        }

        /// <summary>
        /// An instance's advanced name is its user-given name; both instance overloads end here.
        /// </summary>
        public static string GetInstAdvName(CyInst inst)
        {
            return inst.GetUserGivenName();
        }
 
        /// <summary>
        /// The key is the decimal text of the location's long value, so two locations with the same
        /// long value share a key; rows expose it as CyAdvRowInstEntry.LocationKey.
        /// </summary>
        public static string GetLocKey(CyPkLocation loc)
        {
            return loc.GetLocationAsLong().ToString();
        }

        /// <summary>
        /// Tries FFB first, so an instance carrying both the FFB parameters and the port parameters
        /// is placed as an FFB. Returns null when the instance is neither an FFB nor a port pin, so
        /// callers must handle a missing location.
        /// </summary>
        public static CyPkLocation GetInstPkLocation(CyPkChip chip, ICyResourceModelMgr mgr, CyInst inst)
        {
            CyPkLocation loc = null;

            CyPkFFBLocation.FFBType ffbType;
            int ffbIndex;
            if (IsFFB(inst, out ffbType, out ffbIndex))
            {
                loc = new CyPkFFBLocation(CHIP_ID, ffbType, ffbIndex);
            }
            else
            {
                int portNum;
                if (IsPortPin(mgr, inst, out portNum, out ffbIndex))
                {
                    // The pin index is narrowed to a byte here; the internal port id comes from
                    // the chip, while portNum is passed as read.
                    loc = new CyPkIOBoxLocation(CHIP_ID, chip.GetInternalPortId(portNum), portNum, (byte)ffbIndex);
                }
            }

            return loc;
        }

        /// <summary>
        /// Prefers the Resistance parameter text as it stands and falls back to the cost parameter
        /// only when Resistance is absent. If Resistance exists but cannot be read, null is
        /// returned without trying cost.
        /// </summary>
        public static string GetSwitchResistance(CyInst inst)
        {
            if (inst.ContainsParam(SWITCH_RESISTANCE_PARAM_NAME))
            {
                var rslt = inst.GetParamValue<string>(SWITCH_RESISTANCE_PARAM_NAME);
                if(rslt.IsOk)
                {
                    return rslt.Value;
                }
            }
            else if (inst.ContainsParam("cost"))
            {
                var rslt = inst.GetParamValue<string>("cost");
                if (rslt.IsOk)
                {
                    string cost = rslt.Value;
                    int ohms;
                    // Cost must parse as an int; text such as "12.5" or an empty string yields
                    // null.
                    if (int.TryParse(cost, out ohms))
                    {
                        // A cost of -1 is replaced by 50 before scaling, so it prints as "600 Ω";
                        // a cost of 4 prints as "48 Ω".
                        if (ohms == -1)
                        {
                            ohms = 50;
                        }
                        return ( ohms * 12 ).ToString() + " " + 'Ω';
                    }
                }
            }
            // Reached when neither parameter yields a usable value.
            return null;
        }

        /// <summary>
        /// Reports whether the instance carries both port parameters with readable int values,
        /// without asking the package; on any failure both outputs are -1.
        /// </summary>
        public static bool IsPin(CyInst inst, out int port, out int index)
        {
            if (inst.ContainsParam(PORT_INDEX_PARAM_NAME) && inst.ContainsParam(PORT_NUM_PARAM_NAME))
            {
                var rslt = inst.GetParamValue<int>(PORT_NUM_PARAM_NAME);
                if (rslt.IsOk)
                {
                    port = rslt.Value;

                    rslt = inst.GetParamValue<int>(PORT_INDEX_PARAM_NAME);
                    if (rslt.IsOk)
                    {
                        index = rslt.Value;
                        return true;
                    }
                }
            }

            port = index = -1;
            return false;
        }

        /// <summary>
        /// Same as IsPin, but also asks the manufacturing-package pin model whether a pad exists at
        /// that port and index, is a port pin and has at least one pin. When only that package
        /// check fails, the method returns false while port and index keep the values read rather
        /// than -1.
        /// </summary>
        public static bool IsPortPin(ICyResourceModelMgr mgr, CyInst inst, out int port, out int index)
        {
            if (inst.ContainsParam(PORT_INDEX_PARAM_NAME) && inst.ContainsParam(PORT_NUM_PARAM_NAME))
            {
                var rslt = inst.GetParamValue<int>(PORT_NUM_PARAM_NAME);
                if (rslt.IsOk)
                {
                    port = rslt.Value;

                    rslt = inst.GetParamValue<int>(PORT_INDEX_PARAM_NAME);
                    if (rslt.IsOk)
                    {
                        index = rslt.Value;

                        // The pin model comes from the resource manager under the MfgPkg resource
                        // type, so mgr must hold that model.
                        CyPkPinModel pkPinModel = mgr.GetResourceModel<CyPkPinModel>(CyResourceType.MfgPkg);
                        CyPad pad = pkPinModel.PinPackage.GetPad(port, index);
                        ICollection<CyPin> pins = pkPinModel.PinPackage.GetPins(pad);
                        return pad != null && pad.IsPortPin && pins.Count > 0;
                    }
                }
            }

            // Reached only when a parameter is missing or unreadable.
            port = index = -1;
            return false;
        }

        /// <summary>
        /// Needs both the FFB type text and the index; the type text must be the exact name of an
        /// FFBType member.
        /// </summary>
        public static bool IsFFB(CyInst inst, out CyPkFFBLocation.FFBType type, out int index)
        {
            if (inst.ContainsParam(FFBTYPE_PARAM_NAME) && inst.ContainsParam(INDEX_PARAM_NAME))
            {
                string ffbType;
                var rslt = inst.GetParamValue<string>(FFBTYPE_PARAM_NAME);
                if (rslt.IsOk)
                {
                    ffbType = rslt.Value;

                    var indexRslt = inst.GetParamValue<int>(INDEX_PARAM_NAME);
                    if (indexRslt.IsOk)
                    {
                        index = indexRslt.Value;

                        // Enum.Parse throws ArgumentException when the text names no member, so a
                        // bad type name raises an exception instead of returning false.
                        type = (CyPkFFBLocation.FFBType)Enum.Parse( typeof(CyPkFFBLocation.FFBType), ffbType);
                        return true;
                    }
                }
            }

            // An out parameter must be assigned, so ARM is only a placeholder here; callers should
            // go by the return value and the -1 index.
            type = CyPkFFBLocation.FFBType.ARM;
            index = -1;
            return false;
        }

        /// <summary>
        /// Reads the entry stored in the row's Tag, which must be a CyAdvRowEntry; only Net and
        /// MuxNet rows, both built as CyAdvRowFitterSignalEntry, yield a name, and other rows give
        /// null.
        /// </summary>
        public static string GetFitterSignalName(CyTableViewRow row)
        {
            CyAdvRowEntry entry = row.Tag as CyAdvRowEntry;
            switch (entry.Type)
            {
                case CyAdvRowEntryType.Net:
                case CyAdvRowEntryType.MuxNet:
                    CyAdvRowFitterSignalEntry fse = (CyAdvRowFitterSignalEntry)entry;
                    return fse.FitterSignalName;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only FFB and Pin rows yield a key; mux rows, whose entry has no location, fall to the
        /// default and return null.
        /// </summary>
        public static string GetInstBoxLocation(CyTableViewRow row)
        {
            CyAdvRowEntry entry = row.Tag as CyAdvRowEntry;
            switch (entry.Type)
            {
                case CyAdvRowEntryType.FFB:
                case CyAdvRowEntryType.Pin:
                    CyAdvRowInstEntry ffbe = (CyAdvRowInstEntry)entry;
                    return ffbe.LocationKey;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Sends a shape to one handler in a fixed order: rats-nest net name first, then wire
        /// shape, then instance shape, then a "wire:" keyword. A null shape, or one that matches
        /// none of these, gives defaultResult.
        /// </summary>
        public static T CallMethod<T>(CyAnalogDeviceModel model, CyShape shape, CyInstDelegate<T> fromInst,
            CyAdvNameDelegate<T> fromAdvName, CyNetNameDelegate<T> fromNetName, T defaultResult)
        {
            if (shape != null)
            {
                // Checked before the shape's own type, so a shape the model maps to a net always
                // goes to fromNetName, even if it is also a wire or instance shape.
                string netName = model.GetNetNameFromRatsNestShape(shape);
                if (!string.IsNullOrEmpty(netName))
                {
                    return fromNetName(netName);
                }

                // A wire's name goes to fromAdvName with isSwitch false.
                CyWireShape wireShape = shape as CyWireShape;
                if (wireShape != null)
                {
                    string name = CyAnalogDeviceAdaptor.GetWireAdvName(wireShape);
                    return fromAdvName(name, false);
                }

                CyInstShape instShape = shape as CyInstShape;
                if (instShape != null)
                {
                    // The model identifies switch instances by component name; they go to
                    // fromAdvName with isSwitch true, and all other instances go to fromInst.
                    bool swtch = model.IsSwitch(instShape.Instance.ComponentName);
                    if(swtch)
                    {
                        string name = CyAnalogDeviceAdaptor.GetInstAdvName(instShape);
                        return fromAdvName(name, true);
                    }
                    else
                    {
                        CyInst inst = instShape.Instance;
                        return fromInst(inst);
                    }
                }

                // Wire and instance shapes have already returned, so GetAdvName can only succeed
                // here through the keyword search.
                string advName = GetAdvName(shape);
                if (!string.IsNullOrEmpty(advName))
                {
                    return fromAdvName(advName, false);
                }
            }

            return defaultResult;
        }
    }

    /// <summary>
    /// Base of the objects stored in table row Tag properties; the Type value tells readers which
    /// subclass to cast to.
    /// </summary>
    abstract class CyAdvRowEntry
    {
        public abstract CyAdvRowEntryType Type { get; }
    }

    /// <summary>
    /// Rows for a placed instance, holding its package location, instance path and RtlName.
    /// </summary>
    abstract class CyAdvRowInstEntry : CyAdvRowEntry
    {
        private List<string> m_instPath;
        private CyPkLocation m_location;

        public readonly string RtlName;

        public CyAdvRowInstEntry(CyPkLocation loc, IEnumerable<string> instPath, string rtlName)
        {
            m_location = loc;
            // The path is copied into a new list, so later changes to the caller's collection do
            // not show in InstPath.
            this.m_instPath = new List<string>(instPath);
            RtlName = rtlName;
        }

        /// <summary>
        /// Recomputed on each read from the stored location through GetLocKey.
        /// </summary>
        public string LocationKey
        {
            get { return CyAnalogDeviceAdaptor.GetLocKey(m_location); }
        }

        public CyPkLocation Location { get { return m_location; } }

        public IEnumerable<string> InstPath { get { return m_instPath; } }
    }

    class CyAdvRowFFBEntry : CyAdvRowInstEntry
    {
        public CyAdvRowFFBEntry(CyPkFFBLocation loc, IEnumerable<string> instPath, string rtlName)
            : base(loc, instPath, rtlName)
        {

        }

        public override CyAdvRowEntryType Type
        {
            get { return CyAdvRowEntryType.FFB; }
        }
    }

    /// <summary>
    /// Index is kept apart from the IO-box location passed to the base.
    /// </summary>
    class CyAdvRowPinEntry : CyAdvRowInstEntry
    {
        public CyAdvRowPinEntry(CyPkIOBoxLocation loc, IEnumerable<string> instPath, int index, string rtlName)
            : base(loc, instPath, rtlName)
        {
            this.Index = index;
        }

        public override CyAdvRowEntryType Type
        {
            get { return CyAdvRowEntryType.Pin; }
        }

        public int Index { get; private set; }
    }

    /// <summary>
    /// Rows for a routed signal; one class serves both plain and mux nets, which IsMuxSignal tells
    /// apart through Type.
    /// </summary>
    class CyAdvRowFitterSignalEntry : CyAdvRowEntry
    {
        public CyAdvRowFitterSignalEntry(bool isMuxSignal, string fitterSignalName)
        {
            FitterSignalName = fitterSignalName;
            IsMuxSignal = isMuxSignal;
        }

        public override CyAdvRowEntryType Type
        {
            get { return IsMuxSignal ? CyAdvRowEntryType.MuxNet : CyAdvRowEntryType.Net; }
        }

        public string FitterSignalName { get; private set; }

        private bool IsMuxSignal { get; set; }
    }

    /// <summary>
    /// Mux rows pass a null location to the base, so Location is null for them; their identity is
    /// carried by InstName and the path.
    /// </summary>
    class CyAdvRowMuxEntry : CyAdvRowInstEntry
    {
        public CyAdvRowMuxEntry(IEnumerable<string> instPath, string rtlName, string instName)
            : base(null, instPath, rtlName)
        {
            this.InstName = instName;
        }

        public override CyAdvRowEntryType Type
        {
            get { return CyAdvRowEntryType.Mux; }
        }

        public string InstName { get; private set; }
    }

    /// <summary>
    /// Base of the read-only objects shown in the property grid; the attributes on each property
    /// set its category, label and help text.
    /// </summary>
    abstract class CyADVItemInfo : IEquatable<CyADVItemInfo>
    {
        [ReadOnly(true)]
        [Category("Misc")]
        [DisplayName("Locked")]
        [Description("If locked, the placement/routing is guaranteed not change as the result of a build. In the case of nets, this property will only be true if the entire route is locked. Note: if the Locked column in the table displays as not locked and this value shows as locked, this means that the resource has been locked by a source external to this editor (i.e. MARS components, control file entries, etc.).")]
        public string LockedString { get; private set; }

        /// <summary>
        /// Used for equality and hashing; the lock source only shapes LockedString and takes no
        /// part in Equals.
        /// </summary>
        private bool Locked { get; set; }

        protected CyADVItemInfo(bool locked, CyAnalogDeviceAdaptor.CyLockedSource source)
        {
            Locked = locked;
            // For example a locked Internal item reads "True (from DWR-Analog)", and any unlocked
            // item reads "False" whatever its source.
            LockedString = (locked ? "True (" + ToString(source) + ")" : "False");
        }

        /// <summary>
        /// Joins with a comma and space, so ["U1", "U2"] gives "U1, U2" and an empty sequence gives
        /// an empty string.
        /// </summary>
        protected static string CreateCommaSeperatedString(IEnumerable<string> strings)
        {
            return string.Join(", ", new List<string>(strings).ToArray());
        }

        /// <summary>
        /// Internal and External get fixed labels; any other value falls back to the enum's own
        /// name.
        /// </summary>
        static string ToString(CyAnalogDeviceAdaptor.CyLockedSource source)
        {
            switch (source)
            {
                case CyAnalogDeviceAdaptor.CyLockedSource.Internal:
                    return "from DWR-Analog";
                case CyAnalogDeviceAdaptor.CyLockedSource.External:
                    return "from outside source: MARs, Control file, Directive, etc.";
                default:
                    return source.ToString();
            }
        }

        /// <summary>
        /// Entry point of IEquatable&lt;CyADVItemInfo&gt;. Each subclass overrides it to cast the
        /// argument to its own type, so a comparison made through the base type reaches the most
        /// derived check and is false when the other object is not of that type or a subtype.
        /// </summary>
        public virtual bool Equals(CyADVItemInfo other)
        {
            if (other == null)
            {
                return false;
            }

            return Locked == other.Locked;
        }

        /// <summary>
        /// Subclasses XOR their own field hashes onto this one.
        /// </summary>
        public override int GetHashCode()
        {
            return Locked.GetHashCode();
        }
    }

    /// <summary>
    /// Property-grid info for a fixed-function block location; the IO info builds on it.
    /// </summary>
    class CyADVFFBItemInfo : CyADVItemInfo, IEquatable<CyADVFFBItemInfo>
    {
        [Category("Component")]
        [Description("A comma separated list of the components that were placed at the specified location.")]
        [DisplayName("Instance Name(s)")]
        [ReadOnly(true)]
        public string InstanceNames { get; private set; }

        /// <summary>
        /// Hidden from the grid; true when the joined instance names are not empty, and it gates
        /// the extra lines in ToString.
        /// </summary>
        [Browsable(false)]
        protected bool HasCell { get; private set; }
        [Category("Component")]
        [ReadOnly(true)]
        [DisplayName("Component Name")]
        [Description("The type of the component that is placed at the specified location.")]
        public string ComponentName { get; private set; }
        [Category("Component")]
        [Description("The location on the chip (in the format of a directive).")]
        [ReadOnly(true)]
        public string Location { get; private set; }


        /// <summary>
        /// Location takes the LocationForCtl text; usedBy is joined into InstanceNames before
        /// HasCell is derived from it.
        /// </summary>
        public CyADVFFBItemInfo(CyPkLocation loc, bool locked, CyAnalogDeviceAdaptor.CyLockedSource source, IEnumerable<string> usedBy, string blockName)
            : base(locked, source)
        {
            Location = loc.LocationForCtl;
            InstanceNames = CreateCommaSeperatedString(usedBy);
            HasCell = !string.IsNullOrEmpty(InstanceNames);
            ComponentName = blockName;
        }

        /// <summary>
        /// An empty location prints only its Location line; an occupied one adds lock state,
        /// component name and instance names.
        /// </summary>
        public override string ToString()
        {
            StringBuilder infoStr = new StringBuilder();

            infoStr.AppendLine(string.Format("Location: {0}", Location));
            if (HasCell)
            {
                infoStr.AppendLine(string.Format("Locked: {0}", LockedString));
                infoStr.AppendLine(string.Format("Component Name: {0}", ComponentName));
                infoStr.AppendLine(string.Format("Instance Name(s): {0}", InstanceNames));
            }

            return infoStr.ToString();
        }

        /// <summary>
        /// The as cast turns an object of another type into null, which the typed overload rejects.
        /// </summary>
        public override bool Equals(CyADVItemInfo other)
        {
            return this.Equals(other as CyADVFFBItemInfo);
        }

        public bool Equals(CyADVFFBItemInfo other)
        {
            if (other == null)
            {
                return false;
            }

            // Compares every field this class adds, then the base lock flag.
            return this.HasCell == other.HasCell && this.InstanceNames == other.InstanceNames
                && this.Location == other.Location && ComponentName == other.ComponentName
                && base.Equals(other);
        }

        public override int GetHashCode()
        {
            int code = base.GetHashCode();
            code ^= this.HasCell.GetHashCode();
            code ^= this.InstanceNames.GetHashCode();
            code ^= this.Location.GetHashCode();
            code ^= ComponentName.GetHashCode();
            return code;
        }
    }

    /// <summary>
    /// IO info adds the drive mode to the FFB info; the IO-box location passes through the FFB
    /// constructor like any other location.
    /// </summary>
    class CyADVIOItemInfo : CyADVFFBItemInfo, IEquatable<CyADVIOItemInfo>
    {
        [Category("IO")]
        [ReadOnly(true)]
        [Description("The drive mode of the selected IO. See the device DS for more details on each drive mode.")]
        public string DriveMode { get; private set; }

        public CyADVIOItemInfo(CyPkIOBoxLocation boxLocation, string driveMode, 
            bool locked, CyAnalogDeviceAdaptor.CyLockedSource source, IEnumerable<string> usedBy, string blockName)
            : base(boxLocation, locked, source, usedBy, blockName)
        {
            DriveMode = driveMode;
        }

        public override string ToString()
        {
            StringBuilder infoStr = new StringBuilder(base.ToString());

            // Drive mode is printed only for an occupied location, after the base lines.
            if (HasCell)
            {
                infoStr.AppendLine(string.Format("Drive Mode: {0}", DriveMode));
            }

            return infoStr.ToString();
        }

        public override bool Equals(CyADVItemInfo other)
        {
            return this.Equals(other as CyADVIOItemInfo);
        }

        public bool Equals(CyADVIOItemInfo other)
        {
            if (other == null)
            {
                return false;
            }

            // A drive mode mismatch alone makes two IO infos unequal, even when all FFB fields
            // match.
            return this.DriveMode == other.DriveMode && base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ this.DriveMode.GetHashCode();
        }
    }
    
    /// <summary>
    /// Property-grid info for a routed net; Signal holds the comma-joined names of the signals
    /// using the route.
    /// </summary>
    class CyADVSignalInfo : CyADVItemInfo, IEquatable<CyADVSignalInfo>
    {
        [ReadOnly(true)]
        [Category("Net")]
        [Description("The signal that has been routed through the currently highlighted route in the diagram.")]
        public string Signal { get; private set; }

        public CyADVSignalInfo(bool locked, CyAnalogDeviceAdaptor.CyLockedSource source, IEnumerable<string> usedBy)
            : base(locked, source)
        {
            Signal = CreateCommaSeperatedString(usedBy);
        }

        public override string ToString()
        {
            StringBuilder infoStr = new StringBuilder();
            // With no signal nothing is printed, not even the lock state.
            if (!string.IsNullOrEmpty(Signal))
            {
                infoStr.AppendLine(string.Format("Signal: {0}", Signal));
                infoStr.AppendLine(string.Format("Locked: {0}", LockedString));
            }
            return infoStr.ToString();
        }

        public override bool Equals(CyADVItemInfo other)
        {
            return this.Equals(other as CyADVSignalInfo);
        }

        public bool Equals(CyADVSignalInfo other)
        {
            if (other == null)
            {
                return false;
            }

            return this.Signal == other.Signal && base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ this.Signal.GetHashCode();
        }
    }

    /// <summary>
    /// Shared part of every switch info: register name, register address and resistance; subclasses
    /// add the mask fields they need.
    /// </summary>
    abstract class CyADVSwitchInfo : CyADVSignalInfo, IEquatable<CyADVSwitchInfo>
    {
        [Category("Switch")]
        [DisplayName("Register name")]
        [Description("The name of the register that the switch is associated with.")]
        [ReadOnly(true)]
        public string RegisterName { get; private set; }
        [Category("Switch")]
        [DisplayName("Register address")]
        [Description("The address of the register that the switch is associated with.")]
        [ReadOnly(true)]
        public string RegisterAddress { get; private set; }
        [Category("Switch")]
        [Description("The approximate resistance of the switch (at room temperature with analog boost pumps enabled).")]
        [ReadOnly(true)]
        public string Resistance { get; private set; }

        /// <summary>
        /// info may be null when no register is known; the derived classes apply the same "?" rule
        /// to their own fields.
        /// </summary>
        protected CyADVSwitchInfo(bool locked, CyAnalogDeviceAdaptor.CyLockedSource source, IEnumerable<string> usedBy,
            string resistance, CyADVSwitchRegisterInfo info)
            : base(locked, source, usedBy)
        {
            Resistance = resistance;
            // Missing register info shows "?" in both fields; otherwise the address prints as
            // uppercase hex with a 0x prefix, so 4096 gives "0x1000".
            RegisterAddress = ( info == null ? "?" : "0x" + info.SetAddress.ToString("X") );
            RegisterName = ( info == null ? "?" : info.SetName );
        }

        public override string ToString()
        {
            StringBuilder infoStr = new StringBuilder(base.ToString());
            // Register lines appear only when both texts are non-empty, and the resistance line
            // only when resistance is neither null nor empty.
            if (!string.IsNullOrEmpty(RegisterAddress) && !string.IsNullOrEmpty(RegisterName))
            {
                infoStr.AppendLine(string.Format("Register address: {0}", RegisterAddress));
                infoStr.AppendLine(string.Format("Register name: {0}", RegisterName));
            }

            if (!string.IsNullOrEmpty(Resistance))
            {
                infoStr.AppendLine(string.Format("Resistance: {0}", Resistance));
            }

            return infoStr.ToString();
        }

        public override bool Equals(CyADVItemInfo other)
        {
            return this.Equals(other as CyADVSwitchInfo);
        }

        public bool Equals(CyADVSwitchInfo other)
        {
            if (other == null)
            {
                return false;
            }

            return this.Resistance == other.Resistance && this.RegisterAddress == other.RegisterAddress
                && this.RegisterName == other.RegisterName && base.Equals(other);
        }

        public override int GetHashCode()
        {
            int code = base.GetHashCode() ^ this.RegisterAddress.GetHashCode() ^ this.RegisterName.GetHashCode();
            // Resistance may be null, so its hash is mixed in only when present.
            if (Resistance != null)
            {
                code ^= Resistance.GetHashCode();
            }
            return code;
        }
    }

    /// <summary>
    /// Switch info that adds a register mask, taken from the register info's SetCode.
    /// </summary>
    class CyADVSimpleSwitchInfo : CyADVSwitchInfo, IEquatable<CyADVSimpleSwitchInfo>
    {
        [Category("Switch")]
        [DisplayName("Register mask")]
        [Description("The mask to apply to the value at the register address to get the state of the switch.")]
        [ReadOnly(true)]
        public string RegisterMask { get; private set; }

        public CyADVSimpleSwitchInfo(bool locked, CyAnalogDeviceAdaptor.CyLockedSource source, IEnumerable<string> usedBy,
            string resistance, CyADVSwitchRegisterInfo info)
            : base(locked, source, usedBy, resistance, info)
        {
            // Uses the same "?" fallback and hex format as the address, so a SetCode of 12 gives
            // "0xC".
            RegisterMask = (info == null ? "?" : "0x" + info.SetCode.ToString("X"));
        }

        public override string ToString()
        {
            StringBuilder infoStr = new StringBuilder(base.ToString());
            // Printed unconditionally, so missing register info still shows "Register mask: ?".
            infoStr.AppendLine(string.Format("Register mask: {0}", RegisterMask));
            return infoStr.ToString();
        }

        public override bool Equals(CyADVItemInfo other)
        {
            return this.Equals(other as CyADVSimpleSwitchInfo);
        }

        public bool Equals(CyADVSimpleSwitchInfo other)
        {
            if (other == null)
            {
                return false;
            }

            return this.RegisterMask == other.RegisterMask && base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ this.RegisterMask.GetHashCode();
        }
    }

    /// <summary>
    /// Switch info for a mux switch: MuxMask comes from the register info's StatusMask and MuxCode
    /// from its SetCode.
    /// </summary>
    class CyADVMuxSwitchInfo : CyADVSwitchInfo, IEquatable<CyADVMuxSwitchInfo>
    {
        [Category("Switch")]
        [DisplayName("Mux mask")]
        [Description("Used to read/write the state of the switch.\r\n" +
            "To open the switch: register value && ~Mux code\r\n" +
            "To close the switch: (register value && ~Mux mask) | Mux code\r\n" +
            "To read if the switch is closed: (register value && Mux mask) == Mux code")]
        [ReadOnly(true)]
        public string MuxMask { get; private set; }
        [Category("Switch")]
        [DisplayName("Mux code")]
        [Description("Used to read/write the state of the switch.\r\n" +
            "To open the switch: register value && ~Mux code\r\n" +
            "To close the switch: (register value && ~Mux mask) | Mux code\r\n" +
            "To read if the switch is closed: (register value && Mux mask) == Mux code")]
        [ReadOnly(true)]
        public string MuxCode { get; private set; }

        public CyADVMuxSwitchInfo(bool locked, CyAnalogDeviceAdaptor.CyLockedSource source, IEnumerable<string> usedBy,
            string resistance, CyADVSwitchRegisterInfo info)
            : base(locked, source, usedBy, resistance, info)
        {
            MuxMask = (info == null ? "?" : "0x" + info.StatusMask.ToString("X"));
            MuxCode = (info == null ? "?" : "0x" + info.SetCode.ToString("X"));
        }

        public override string ToString()
        {
            StringBuilder infoStr = new StringBuilder(base.ToString());
            // Both mux lines are always printed, after the signal, register and resistance lines
            // from the base.
            infoStr.AppendLine(string.Format("Mux mask: {0}", MuxMask));
            infoStr.AppendLine(string.Format("Mux code: {0}", MuxCode));
            return infoStr.ToString();
        }

        public override bool Equals(CyADVItemInfo other)
        {
            return this.Equals(other as CyADVMuxSwitchInfo);
        }

        public bool Equals(CyADVMuxSwitchInfo other)
        {
            if (other == null)
            {
                return false;
            }

            return this.MuxMask == other.MuxMask && this.MuxCode == other.MuxCode
                && base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ this.MuxMask.GetHashCode() ^ this.MuxCode.GetHashCode();
        }
    }

    /// <summary>
    /// Simple switch info that also names a control signal; the name takes part in equality,
    /// hashing and the printed text.
    /// </summary>
    class CyADVSimpleDsiControlledSwitchInfo : CyADVSimpleSwitchInfo, IEquatable<CyADVSimpleDsiControlledSwitchInfo>
    {
        [Category("Switch")]
        [DisplayName("Control signal")]
        [ReadOnly(true)]
        [Description("When the register entry for this switch specifies that the switch should be on, its state is actually controlled by this signal.")]
        public string DsiControlSigName { get; private set; }

        public CyADVSimpleDsiControlledSwitchInfo(bool locked, CyAnalogDeviceAdaptor.CyLockedSource source, IEnumerable<string> usedBy,
            string resistance, CyADVSwitchRegisterInfo info, string dsiControlSigName)
            : base(locked, source, usedBy, resistance, info)
        {
            DsiControlSigName = dsiControlSigName;
        }

        public override string ToString()
        {
            StringBuilder infoStr = new StringBuilder(base.ToString());
            infoStr.AppendLine(string.Format("Control signal: {0}", DsiControlSigName));
            return infoStr.ToString();
        }

        public override bool Equals(CyADVItemInfo other)
        {
            return this.Equals(other as CyADVSimpleDsiControlledSwitchInfo);
        }

        public bool Equals(CyADVSimpleDsiControlledSwitchInfo other)
        {
            if (other == null)
            {
                return false;
            }

            return this.DsiControlSigName == other.DsiControlSigName && base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ this.DsiControlSigName.GetHashCode();
        }
    }

    /// <summary>
    /// Mux counterpart of the simple control-signal info; it prints the name under the "DSI control
    /// signal" label instead of "Control signal".
    /// </summary>
    class CyADVMuxDsiControlledSwitchInfo : CyADVMuxSwitchInfo, IEquatable<CyADVMuxDsiControlledSwitchInfo>
    {
        [Category("Switch")]
        [DisplayName("Control signal")]
        [ReadOnly(true)]
        [Description("When the register entry for this switch specifies that the switch should be on, its state is actually controlled by this signal.")]
        public string DsiControlSigName { get; private set; }

        public CyADVMuxDsiControlledSwitchInfo(bool locked, CyAnalogDeviceAdaptor.CyLockedSource source, IEnumerable<string> usedBy,
            string resistance, CyADVSwitchRegisterInfo info, string dsiControlSigName)
            : base(locked, source, usedBy, resistance, info)
        {
            DsiControlSigName = dsiControlSigName;
        }

        public override string ToString()
        {
            StringBuilder infoStr = new StringBuilder(base.ToString());
            infoStr.AppendLine(string.Format("DSI control signal: {0}", DsiControlSigName));
            return infoStr.ToString();
        }

        public override bool Equals(CyADVItemInfo other)
        {
            return this.Equals(other as CyADVMuxDsiControlledSwitchInfo);
        }

        public bool Equals(CyADVMuxDsiControlledSwitchInfo other)
        {
            if (other == null)
            {
                return false;
            }

            return this.DsiControlSigName == other.DsiControlSigName && base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ this.DsiControlSigName.GetHashCode();
        }
    }

    /// <summary>
    /// Pairs a schematic item with the name shown for it; both fields are fixed at construction.
    /// </summary>
    class CyAdvGotoInfo
    {
        public readonly ICySchematicItem Item;
        public readonly string DisplayName;

        public CyAdvGotoInfo(ICySchematicItem item, string displayName)
        {
            this.Item = item;
            this.DisplayName = displayName;
        }
    }
}
