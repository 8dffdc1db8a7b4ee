using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NorleNo.Extensions.Common;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing.Design;

namespace CapSense_P4_v3_0
{
    /// <summary>
    /// Contains the CapSense electrode settings that are stored in component instance symbol.
    /// </summary>
    public class CyElectrodeProperties : CyProperties, ICyCheckedListProvider
    {
        /// <summary>
        /// The compensation IDAC.
        /// </summary>
        private readonly CyIdac m_idacComp = new CyIdac("Compensation IDAC");

        /// <summary>
        /// The IDAC array.
        /// </summary>
        private CyIdac[] m_idacs = new CyIdac[0];

        /// <summary>
        /// The selected ("dedicated" + "ganged") pins.
        /// </summary>
        private List<string> m_selectedPins = new List<string>();

        /// <summary>
        /// The default IDAC array, used only to determine VIRTUAL/real defaults.
        /// NOTE: DON'T EVER SERIALIZE THIS!!! EVEN BY ACCIDENT!!!
        /// </summary>
        private CyIdac[] m_defaultIdacs = new CyIdac[0];
        #region Constructors.
        /// <summary>
        /// Initializes a new instance of the <see cref="CyElectrodeProperties"/> class.
        /// For serialization.
        /// </summary>
        private CyElectrodeProperties()
        {
            // set default values because that these properties are not mapped to GUIs
            UseDedicatedPin = true;
            // A serializer-created instance starts with a dedicated pin and an empty ganged list;
            // stored values overwrite these.
            GangedPins = new List<string>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CyElectrodeProperties"/> class.
        /// For non-serialization.
        /// </summary>
        /// <param name="eltd">The eltd.</param>
        public CyElectrodeProperties(CyElectrode eltd)
            : this()
        {
            Electrode = eltd;
        }
        #endregion
        #region CapSense sensor settings.
        #region General Sensor Settings
        /// <summary>
        /// Gets or sets the parent electrode.
        /// This is used only within GUI, it is irrelevant to serialization/deserialization.
        /// </summary>
        /// <value>
        /// The electrode.
        /// </value>
        [XmlIgnore]
        [Browsable(false)]
        public CyElectrode Electrode { get; set; }

        /// <summary>
        /// Gets the pin count for this electrode.
        /// This is read-only.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public int PinCount
        {
            // Counts the dedicated pin plus ganged pins, e.g. a dedicated pin and 2 ganged pins
            // gives 3; 0 means no pin is selected.
            get { return (UseDedicatedPin ? 1 : 0) + GangedPins.Count; }
        }
        #endregion
        #region CSD Sensor Parameters
        /// <summary>
        /// Gets or sets the compensation IDAC value.
        /// </summary>
        [CyPropertyId(CyEPropertyId.IdacComp)]
        [XmlElement("IdacComp")]
        [DisplayName("Compensation IDAC")]
        [Category("\tSensor Parameters")]
        public CyIdac IdacComp
        {
            get
            { return m_idacComp; }
            set
            { m_idacComp.SetValue(value); }
        }
        /// <summary>
        /// Whether this electrode has <see cref="IdacComp"/> property.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public bool HasIdacComp
        {
            // Electrode must be set here, or this dereferences null; it is set after
            // deserialization.
            get { return Electrode.Widget.IsCsd && m_settings.CsdIdacCompEnable; }
        }
        #endregion
        #region CSX Sensor Parameters
        /// <summary>
        /// Gets or sets the IDAC array.
        /// </summary>
        [CyPropertyId(CyEPropertyId.Idacs)]
        [XmlArray("Idacs")]
        [XmlArrayItem("Idac")]
        [DisplayName("IDAC values")]
        [Editor(typeof(CyFallbackUIEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(CyIdacsConverter))]
        [Category("\tSensor Parameters")]
        public CyIdac[] Idacs
        {
            get
            { return m_idacs; }
            set
            { SetIdacs(value); }
        }
        [Browsable(false)]
        [XmlIgnore]
        public bool HasIdacs
        {
            // CSX IDACs belong only to Column (Rx) electrodes; Row (Tx) electrodes have none.
            get { return Electrode.Widget.IsCsx && Electrode.Kind == CyEElectrodeKind.Column; }
        }
        #endregion
        #region Pin Mappings
        /// <summary>
        /// Gets or sets a value indicating whether this electrode has a dedicated pin.
        /// This only needs separate storage because selected pins need to be sorted and mapped for ordering.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this electrode has a dedicated pin; otherwise, <c>false</c>.
        /// </value>
        [Browsable(false)]
        [XmlElement("UseDedicatedPin")]
        public bool UseDedicatedPin { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the ganged pins of this electrode.
        /// This only needs separate storage because selected pins need to be sorted and mapped for ordering.
        /// </summary>
        [Browsable(false)]
        [XmlArray("GangedPins")]
        [XmlArrayItem("Pin")]
        public List<string> GangedPins { get; set; }
        #endregion
        #endregion
        #region ICustomTypeDescriptor
        /// <summary>
        /// Gets or sets a value indicating the selected ("dedicated" + "ganged") pins.
        /// The value represents display names (friendlier) instead of actual pin names,
        /// because we have to show a special "Dedicated Pin" string instead of electrode name.
        /// </summary>
        [CyPropertyId(CyEPropertyId.SelectedPins)]
        [XmlIgnore]
        [Category("Sensor Connections / Ganging")]
        [DisplayName("Selected pins")]
        [Editor(typeof(CyCheckedListEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(CyCheckedListConverter))]
        public IEnumerable<string> SelectedPins
        {
            get
            {
                return m_selectedPins;
            }
            set
            {
                // NOTE: The actual ganged pin list has to be updated before IO pin list,
                // so that that GangedPins of other electrode properties can update (see above).
                GangedPins.Clear();
                // Starts from false so the dedicated pin is used only when the electrode's own
                // name is among the values.
                UseDedicatedPin = false;
                foreach (string pinName in value)
                {
                    // The name is compared exactly, so the display string must be converted back
                    // through ConvertCheckedPins first.
                    if (pinName == Electrode.Name)
                        UseDedicatedPin = true;
                    else
                        GangedPins.Add(pinName);
                }

                // Rebuilds all pins without fixup, so FirstPinIndex and the selected pins of every
                // electrode follow this edit.
                m_parameters.Pins.Reinitialize();
            }
        }

        /// <summary>
        /// This is used to keep certain values in templates, templates need this for checking expression validity.
        /// The actual <see cref="m_selectedPins"/> are pure GUI stuff.
        /// </summary>
        public bool ShouldSerializeSelectedPins()
        {
            // This value is merely a string alternative of GangedPins + UseDedicatedPin.
            // Any time value is non-default (that is, non-ganged, ie. when UseDedicatedPin is false),
            // then we store it so that templates can know that it is different.
            return !UseDedicatedPin || GangedPins.Count > 0;
        }
        #endregion
        #region CyProperties
        /// <summary>
        /// Gets the name of the object that owns this set of properties.
        /// </summary>
        public override string ObjectName
        {
            get { return Electrode.Name; }
        }
        /// <summary>
        /// This is a virtual method that derived classes can override to determine which properties to show
        /// in the Visual Studio property grid.
        /// </summary>
        /// <param name="input">The input property description.</param>
        /// <returns></returns>
        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            // Without an owning electrode, the Has* checks would throw, so the properties are
            // returned unfiltered.
            if (Electrode == null)
                return input;

            PropertyDescriptorCollection output = new PropertyDescriptorCollection(null);

            foreach (PropertyDescriptor desc in input)
            {
                bool readOnly = false;
                object readOnlyValue = null;
                object defaultValue = null;

                // Override some UI defaults.
                switch (CyPropertyIdAttribute.GetPropertyId(desc))
                {
                    case CyEPropertyId.IdacComp:
                        // Skipping the descriptor hides the property completely when the electrode
                        // does not have a compensation IDAC.
                        if (!HasIdacComp) // doesn't BOLD what is NOT important!
                            continue;

                        // The order sets which read-only label wins: SmartSense first, then
                        // auto-calibration, then a disabled dedicated compensation IDAC.
                        if (m_settings.IsSmartSenseEnabled)
                        {
                            readOnly = true;
                            readOnlyValue = ResourceGen.SetBySmartSense;
                        }
                        else if (m_settings.CsdIdacAutoCalibrateEnable)
                        {
                            readOnly = true;
                            readOnlyValue = ResourceGen.IdacAutoCalibrated;
                        }
                        else if (m_parameters.ToolQuery.IsCsdV2 && !m_settings.CsdDedicatedIdacCompEnable)
                        {
                            readOnly = true;
                            readOnlyValue = ResourceGen.CsdDedicatedIdacCompDisabled;
                        }
                        defaultValue = CyConst.C_IDAC_DEF;
                        break;

                    case CyEPropertyId.Idacs:
                        if (!HasIdacs)
                            continue;

                        if (m_settings.CsxIdacAutoCalibrateEnable)
                        {
                            readOnly = true;
                            readOnlyValue = ResourceGen.IdacAutoCalibrated;
                        }
                        // The default array is only for comparing against; it is never written or
                        // serialized.
                        defaultValue = m_defaultIdacs;
                        break;

                    case CyEPropertyId.SelectedPins:
                        // The pin list stays visible but can't be edited on widgets that don't
                        // support ganged sensors.
                        if (!Electrode.Widget.SupportsGangedSensors)
                        {
                            readOnly = true;
                        }
                        break;
                }

                // Set read-only and such...
                PropertyDescriptor filteredDesc = ApplyAttributes(desc, readOnly, readOnlyValue, defaultValue, null);
                output.Add(filteredDesc);
            }

            return output;
        }

        /// <summary>
        /// Derived classes should override this to provide a property-specific error checking logic. 
        /// This is called by <see cref="GetPropertyErrors"/> for sub classes.
        /// </summary>
        /// <param name="propId">The property id.</param>
        /// <returns>The result.</returns>
        protected override CyCustErr GetPropertyError(CyEPropertyId propId)
        {
            CyCustErr result = CyCustErr.Ok;
            switch (propId)
            {
                case CyEPropertyId.IdacComp:
                    result = IdacComp.CheckValidValue(CyConst.R_IDAC_COMP);
                    break;
                case CyEPropertyId.Idacs:
                    List<string> invalidIdacs = null;
                    // The valid range depends on the CSD hardware version.
                    CyRange range = CyConst.R_IDAC_CSX(m_parameters.ToolQuery.IsCsdV2);
                    foreach (CyIdac idac in Idacs)
                    {
                        CyCustErr idacErr = idac.CheckValidValue(range);
                        if (idacErr.IsNotOk)
                        {
                            if (invalidIdacs == null)
                                invalidIdacs = new List<string>();
                            invalidIdacs.Add(idac.Name);
                        }
                    }
                    // Every out-of-range IDAC is listed in a single message, and the plural prefix
                    // is used when there are two or more.
                    if (invalidIdacs != null)
                    {
                        StringBuilder message = new StringBuilder();
                        message.Append(invalidIdacs.Count >= 2 ? ResourceGen.IdacValuesErrorPrefix : ResourceGen.IdacValueErrorPrefix);
                        for (int i = 0; i < invalidIdacs.Count; i++)
                        {
                            if (i > 0)
                                message.Append(", ");
                            message.Append(invalidIdacs[i]);
                        }
                        message.AppendFormat(ResourceGen.IdacValuesErrorSuffixFmt, range.Min, range.Max);
                        result = new CyCustErr(message.ToString());
                    }
                    break;
                case CyEPropertyId.SelectedPins:
                    // An electrode with no dedicated pin and no ganged pins would have no pin at
                    // all.
                    if (!UseDedicatedPin && GangedPins.Count == 0)
                        result = new CyCustErr(ResourceGen.DedicatedPinDisabled);
                    break;
            }
            return result;
        }
        
        /// <summary>
        /// Gets the merge candidates with the same property descriptor.
        /// NOTE: If custom types (non-primitives) are involved, one must make sure that onlyif mergeCandidate object references
        /// are used, then we can suppress object cloning logic (since copy ctor may not exist).
        /// </summary>
        /// <param name="strategy"></param>
        /// <returns></returns>
        public override IEnumerable<PropertyDescriptor> GetMergeCandidates(CyEMergeStrategy strategy)
        {
            yield break;
        }
        #endregion
        #region Update Properties.
        /// <summary>
        /// Sets the idac array.
        /// </summary>
        /// <param name="idacs">The idacs.</param>
        private void SetIdacs(CyIdac[] idacs)
        {
            if (idacs != null)
            {
                // On first assignment, such as deserialization, the array is adopted by reference;
                // later calls copy values into the existing objects.
                if (m_idacs.Length == 0)
                {
                    m_idacs = idacs;
                    return;
                }

                // A one-element array copies its value into every existing IDAC.
                if (idacs.Length == 1)
                {
                    // Value copy case, for "Idacs" <-> "Ch* Idacs".
                    for (int i = 0; i < m_idacs.Length; i++)
                        m_idacs[i].SetValue(idacs[0]);
                    return;
                }
                // Direct mapping of Ch* Idacs -> Ch* Idacs, which is invoked by mergeCandidates mechanism.
                for (int i = 0; i < m_idacs.Length && i < idacs.Length; i++)
                    m_idacs[i].SetValue(idacs[i]);
            }
        }
        #region .Update().
        /// <summary>
        /// Updates properties according to the settings.
        /// </summary>
        public void UpdateIdacs()
        {
            UpdateCsdIdacComp();
            UpdateCsxIdacs();
        }

        /// <summary>
        /// Updates the compensation IDAC settings.
        /// </summary>
        private void UpdateCsdIdacComp()
        {
            if (!HasIdacComp)
                return;

            IdacComp.IsReadonly = m_settings.CsdIdacAutoCalibrateEnable;
            IdacComp.IsMultiFreqScan = m_settings.MultiFreqScanEnable;
        }

        /// <summary>
        /// Updates the CSX IDAC settings.
        /// </summary>
        private void UpdateCsxIdacs()
        {
            if (!HasIdacs)
                return;

            bool isIdacAutoCalibrateEnable = m_settings.CsxIdacAutoCalibrateEnable;
            bool isMultiFreqScanEnable = m_settings.MultiFreqScanEnable;

            // There is one IDAC per row (Tx) of the widget, and Array.Resize keeps the existing
            // values when the row count changes.
            int idacCount = Electrode.Widget.RowCount;
            Array.Resize(ref m_idacs, idacCount);
            Array.Resize(ref m_defaultIdacs, idacCount);
            for (int i = 0; i < idacCount; i++)
            {
                if (m_idacs[i] == null)
                    m_idacs[i] = new CyIdac();
                m_idacs[i].Name = GetIdacName(Electrode, i);
                m_idacs[i].IsReadonly = isIdacAutoCalibrateEnable;
                m_idacs[i].IsMultiFreqScan = isMultiFreqScanEnable;

                // This is to determine IDAC default values; don't ever SET any value.
                if (m_defaultIdacs[i] == null)
                    m_defaultIdacs[i] = new CyIdac();
            }
        }

        /// <summary>
        /// Gets the CSX IDAC name.
        /// </summary>
        /// <param name="rxEltd">The RX electrode.</param>
        /// <param name="txIndex">The selected TX index.</param>
        private static string GetIdacName(CyElectrode rxEltd, int txIndex)
        {
            if (rxEltd.Widget.IsButton)
                return string.Format("{0}_IDAC", rxEltd.ShortName);		// Single ended
            else
                return string.Format("{0}_Tx{1}_IDAC", rxEltd.ShortName, txIndex);
        }

        /// <summary>
        /// Updates the selected pins.
        /// </summary>
        public void UpdateSelectedPins()
        {
            m_selectedPins.Clear();
            // The selected list uses the real electrode name; the GUI shows the DedicatedPin
            // string in its place through GetCheckedPinNames.
            if (UseDedicatedPin)
                m_selectedPins.Add(Electrode.Name); // Use real electrode name here.
            m_selectedPins.AddRange(GangedPins);
        }
        #endregion
        #region ICyCheckedListProvider implementation.
        /// <summary>
        /// Gets all items of the specified property id.  
        /// </summary>
        /// <param name="propId">The property id.</param>
        public IEnumerable<string> GetAllItems(CyEPropertyId propId)
        {
            switch (propId)
            {
                case CyEPropertyId.SelectedPins:
                    return GetAvailablePinNames();
            }
            return null;
        }

        /// <summary>
        /// Gets the checked items of the specified property id.
        /// </summary>
        /// <param name="propId">The property id.</param>
        public IEnumerable<string> GetCheckedItems(CyEPropertyId propId)
        {
            switch (propId)
            {
                case CyEPropertyId.SelectedPins:
                    return GetCheckedPinNames();
            }
            return null;
        }

        /// <summary>
        /// Converts the checked items to pin names of the specified property id.
        /// </summary>
        /// <param name="propId">The property id.</param>
        /// <param name="checkedItems">The checked items.</param>
        public object ConvertCheckedItems(CyEPropertyId propId, IEnumerable<string> checkedItems)
        {
            switch (propId)
            {
                case CyEPropertyId.SelectedPins:
                    return ConvertCheckedPins(checkedItems);
            }
            return null;
        }

        /// <summary>
        /// Gets the available pin names - includes dedicated pin and GPIO pins.
        /// </summary>
        private IEnumerable<string> GetAvailablePinNames()
        {
            // Special viewer-provided string if we are showing a dedicated pin (that has the same name as the electrode itself).
            yield return ResourceGen.DedicatedPin;
            // The electrode's own pin is left out because it is already offered as the
            // DedicatedPin entry above.
            foreach (CyPin pin in m_parameters.Pins)
                if (pin.Name != Electrode.Name)
                    yield return pin.Name;
        }

        /// <summary>
        /// Gets the checked pin names of this electrode.
        /// </summary>
        private IEnumerable<string> GetCheckedPinNames()
        {   // for GPIO pins.
            if (UseDedicatedPin)
                yield return ResourceGen.DedicatedPin;          // Special viewer-provided string if we are showing a dedicated pin.
            foreach (string pin in GangedPins)
                yield return pin;
        }

        /// <summary>
        /// Converts the selected pins to pin names.
        /// </summary>
        /// <param name="checkedItems">The selected pins.</param>
        private IEnumerable<string> ConvertCheckedPins(IEnumerable<string> checkedItems)
        {
            foreach (string pinName in checkedItems)
            {
                // Matching is case-insensitive, so any casing of the DedicatedPin string maps back
                // to this electrode's name.
                if (string.Equals(pinName, ResourceGen.DedicatedPin, StringComparison.OrdinalIgnoreCase))
                    yield return Electrode.Name; 	// Substitute display name back to actual pin name.
                else
                    yield return pinName;
            }
        }
        #endregion
        #endregion
    }
}
