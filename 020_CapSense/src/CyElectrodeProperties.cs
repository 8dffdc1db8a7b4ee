/*
 * Holds the per-electrode settings that the property grid edits: a compensation IDAC for CSD
 * widgets, a per-row IDAC array for CSX column electrodes, and the pin selection made of a
 * dedicated pin plus ganged pins. FilterProperties hides or locks each property based on the
 * widget kind and the shared settings, and GetPropertyError checks the current values against
 * their ranges. The checked-list provider methods feed the pin editor, swapping the electrode's
 * own pin for a dedicated-pin label and back again. The SelectedPins setter then splits the chosen
 * names into UseDedicatedPin and GangedPins. UpdateIdacs and UpdateSelectedPins must be called to
 * resize and rename the IDAC arrays and to rebuild the cached pin list, because nothing else in
 * this class refreshes them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Diagnostics.CodeAnalysis;       // For SuppressMessage
using System.Drawing.Design;
using System.Xml.Serialization;              // For serialization.
using NorleNo.Extensions.Common;          // For GetErrorsEventArgs
using NorleNo.Extensions.Gde;             // For IDesignData

namespace CapSense
{
	/// <summary>
    /// These are the properties of the electrode node of CapSense.
    /// </summary>
    /// <remarks>Users will be prompted to edit widget properties
    /// via a property dialog in PSoC 4 device family.</remarks>
    public class CyElectrodeProperties : CyProperties, ICyCheckedListProvider
    {
        #region Constructor
        /// <summary>
        /// Readonly, so the IdacComp setter copies values into this one instance instead of
        /// replacing it.
        /// </summary>
        private readonly CyIdac m_idacComp = new CyIdac("Compensation IDAC"); // IDAC for CSD.
        /// <summary>
        /// Starts empty and is resized to the widget's row count by UpdateCsxIdacs, giving one
        /// entry per row.
        /// </summary>
        private CyIdac[] m_csxIdacs = new CyIdac[0];     // IDACs for CSX.
        /// <summary>
        /// Cache returned by the SelectedPins getter; only UpdateSelectedPins rebuilds it, the
        /// SelectedPins setter does not.
        /// </summary>
        private List<string> m_selectedPins = new List<string>(); // All selected ganged pins.
        /// <summary>
        /// Resized together with m_csxIdacs and handed to FilterProperties as the default value for
        /// Idacs.
        /// </summary>
        private CyIdac[] m_defaultCsxIdacs = new CyIdac[0];     // It keeps the default CSX values.

        /// <summary>
        /// Sets the defaults that the public constructor also gets: the electrode's own pin is used
        /// and nothing is ganged.
        /// </summary>
        private CyElectrodeProperties()
        {
            UseDedicatedPin = true; // Element is checked by default.
            GangedPins = new List<string>(); // No ganged pins by default.
        }

        public CyElectrodeProperties(CyElectrode eltd)
            : this()
        {
            // FilterProperties returns its input unfiltered while Electrode is still null, because
            // the Has* checks dereference it.
            Electrode = eltd;
        }
        #endregion

        #region CyCE.CyElectrodeProperties
        [XmlIgnore]
        [Browsable(false)]
        public CyElectrode Electrode { get; set; }
        #endregion

        #region Connections / Ganging
        [Browsable(false)]
        [XmlIgnore]
        public int PinCount
        {
            // Example: dedicated pin plus two ganged pins gives 3; with neither the count is 0,
            // the case GetPropertyError reports.
            get { return (UseDedicatedPin ? 1 : 0) + GangedPins.Count; }
        }
        #endregion

        #region Sensor Parameters
        /// <summary>
        /// Compensation IDAC Attributes
        /// </summary>
        [DisplayName("Compensation IDAC")]
        [CyCategory("Sensor Parameters", 17)]
        [XmlElement("IdacComp")]
        [CyPropertyId(CyEPropertyId.IdacComp)]
        public CyIdac IdacComp
        {
            get { return m_idacComp; }
            set { m_idacComp.SetValue(value); }
        }
        
        [XmlIgnore]
        [Browsable(false)]
        public bool HasIdacComp
        {
            // Needs Electrode and its Widget to be set, otherwise this throws.
            get { return Electrode.Widget.IsCsd && m_settings.CsdIdacCompEnable; }
        }

        /// <summary>
        /// IDAC attributes
        /// </summary>
        [XmlArrayItem("Idac")]
        [CyCategory("Sensor Parameters", 17)]
        [DisplayName("IDAC values")]
        [XmlArray("Idacs")]
        [TypeConverter(typeof(CyIdacsConverter))]
        [Editor(typeof(CyFallbackUIEditor), typeof(UITypeEditor))]
        [CyPropertyId(CyEPropertyId.Idacs)]
        public CyIdac[] Idacs
        {
            get { return m_csxIdacs; }
            set { SetIdacs(value); }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasIdacs
        {
            // Only column electrodes of CSX widgets qualify, and each holds one IDAC per widget
            // row.
            get { return Electrode.Widget.IsCsx && Electrode.Kind == CyEElectrodeKind.Column; }
        }
        #endregion

        #region Connections / Ganging
        [Browsable(false)]
        [XmlElement("UseDedicatedPin")]
        public bool UseDedicatedPin { get; set; }

        [XmlArrayItem("Pin")]
        [Browsable(false)]
        [XmlArray("GangedPins")]
        public List<string> GangedPins { get; set; }

        [DisplayName("Selected pins")]
        [XmlIgnore]
        [CyCategory("Sensor Connections / Ganging", 16)]
        [CyPropertyId(CyEPropertyId.SelectedPins)]
        [TypeConverter(typeof(CyCheckedListConverter))]
        [Editor(typeof(CyCheckedListEditor), typeof(UITypeEditor))]
        [SuppressMessage("Microsoft.Design", "CA1819:PropertiesShouldNotReturnArrays")]
        public IEnumerable<string> SelectedPins
        {
            get { return m_selectedPins; }
            set
            {
                // Rebuilds both fields from scratch, and the electrode's own name marks the
                // dedicated pin. Example: names {"E0","P1","P2"} with Electrode.Name "E0" give
                // UseDedicatedPin true and GangedPins [P1, P2]. Repeated names are added again.
                GangedPins.Clear();
                UseDedicatedPin = false;

                foreach (string pinName in value)
                {
                    if (pinName == Electrode.Name)
                    {
                        UseDedicatedPin = true;
                    }
                    else
                    {
                        GangedPins.Add(pinName);
                    }
                }
                // Reinitialize the pins.
                m_parameters.Pins.Reinitialize();
            }
        }

        public bool ShouldSerializeSelectedPins()
        {
            // Follows the ShouldSerialize naming pattern and returns true for any selection other
            // than the constructor default of dedicated pin only with no ganged pins.
            return !UseDedicatedPin || 0 < GangedPins.Count;
        }
        #endregion

        #region CyProperties
        protected override PropertyDescriptorCollection
            FilterProperties(PropertyDescriptorCollection input)
        {
            if (Electrode == null)
                return input; // yet to initialize

            var output = new PropertyDescriptorCollection(null);

            foreach (PropertyDescriptor p in input)
            {
                bool readOnly = false;
                object readOnlyDescr = null;            // The description of readonly property.
                object defaultValue = null;             // The default value of property.
                CyEPropertyId id = CyPropertyIdAttribute.GetPropertyId(p);

                // A continue in this switch drops the property from the output, hiding it from the
                // grid.
                switch (id)
                {
                    case CyEPropertyId.IdacComp:
                        if (!HasIdacComp) continue;
                        // The checks run in order and the first match supplies the read-only
                        // description, so SmartSense outranks auto-calibration, which outranks the
                        // dedicated-IDAC setting.
                        if (m_settings.IsSmartSenseEnabled)
                        {
                            readOnly = true;
                            readOnlyDescr = Resources.SetBySmartSense;
                        }
                        else if (m_settings.CsdIdacAutoCalibrateEnable)
                        {
                            readOnly = true;
                            readOnlyDescr = Resources.IdacAutoCalibrated;
                        }
                        else if (m_parameters.ToolQuery.IsCsdV2 && !m_settings.CsdDedicatedIdacCompEnable)
                        {
                            readOnly = true;
                            readOnlyDescr = Resources.CsdDedicatedIdacCompDisabled;
                        }

                        // The default value is set even when the property is read-only.
                        defaultValue = CyConst.C_IDAC_DEF;
                        break;

                    case CyEPropertyId.Idacs:
                        if (!HasIdacs) continue;
                        if (m_settings.CsxIdacAutoCalibrateEnable && Electrode.Widget.IsCsx)
                        {
                            readOnly = true;
                            readOnlyDescr = Resources.IdacAutoCalibrated;
                        }

                        // Set the default IDAC values.
                        defaultValue = m_defaultCsxIdacs;
                        break;

                    case CyEPropertyId.SelectedPins:
                        if (!Electrode.Widget.SupportsGangedSensors)
                        {
                            // Unlike the IDAC cases, the pin list stays visible and is only
                            // locked.
                            readOnly = true;
                        }
                        break;
                }

                // Apply the read-only and default value attributes
                PropertyDescriptor newProp =
                    ApplyAttributes(p, readOnly, readOnlyDescr, defaultValue, null);
                // Each property that is not skipped is rebuilt here; properties with an id outside
                // the switch pass through with readOnly false and no default.
                output.Add(newProp);
            }
            return output;
        }

        protected override CyCustErr GetPropertyError(CyEPropertyId propId)
        {
            CyCustErr err = CyCustErr.Ok;
            switch (propId)
            {
                case CyEPropertyId.IdacComp:
                    err = IdacComp.CheckValidValue(CyConst.R_IDAC_COMP);
                    break;

                case CyEPropertyId.Idacs:
                    List<string> badIdacs = null;
                    // The valid range depends on whether the tool reports CSD v2.
                    CyRange range = CyConst.R_IDAC_CSX(m_parameters.ToolQuery.IsCsdV2);
                    foreach (CyIdac iDAC in Idacs)
                    {
                        CyCustErr localErr = iDAC.CheckValidValue(range);
                        if (localErr.IsNotOk)
                        {
                            // The list is created lazily, so null afterwards means every IDAC
                            // passed.
                            if (badIdacs == null) badIdacs = new List<string>();
                            badIdacs.Add(iDAC.Name);
                        }
                    }

                    if (badIdacs != null)
                    {
                        StringBuilder msg = new StringBuilder();
                        // Example: if "B0_Tx0_IDAC" and "B0_Tx2_IDAC" fail, the plural prefix is
                        // used, the names are joined by ", ", and the suffix adds range.Min and
                        // range.Max.
                        if (2 <= badIdacs.Count)
                            msg.Append(Resources.IdacValuesErrorPrefix);
                        else
                            msg.Append(Resources.IdacValueErrorPrefix);

                        for (int i = 0; i < badIdacs.Count; i++)
                        {
                            if (0 < i) msg.Append(", ");
                            msg.Append(badIdacs[i]);
                        }

                        msg.AppendFormat(Resources.IdacValuesErrorSuffixFmt, range.Min, range.Max);
                        err = new CyCustErr(msg.ToString());
                    }
                    break;

                case CyEPropertyId.SelectedPins:
                    // Same condition as PinCount being zero.
                    if (!UseDedicatedPin && GangedPins.Count == 0)
                        err = new CyCustErr(Resources.DedicatedPinDisabled);
                    break;
            }
            return err;
        }

        public override IEnumerable<CyDiffItem> GetDiffItems(CyProperties srcObj)
        {
            // Always yields an empty sequence.
            yield break;
        }
        #endregion

        #region Setters
        /// <summary>
        /// SetIdacs
        /// </summary>
        /// <param name="idacs">IDAC value</param>
        private void SetIdacs(CyIdac[] idacs)
        {
            // A null array is ignored and leaves the current values untouched.
            if (idacs != null)
            {
                // The first assignment adopts the caller's array itself; later ones copy values
                // into the existing IDAC objects.
                if (m_csxIdacs.Length == 0)
                    m_csxIdacs = idacs;
                //If one idac value is sent then all idac values are set to same value
                else if (idacs.Length == 1)
                {
                    // Example: three existing IDACs and a one-element input, so all three take
                    // idacs[0]'s value.
                    for (int i = 0; i < m_csxIdacs.Length; i++)
                    {
                        m_csxIdacs[i].SetValue(idacs[0]);
                    }
                }
                else
                {
                    // Extra entries on either side are ignored; with four existing and two given,
                    // only the first two change.
                    for (int i = 0; i < m_csxIdacs.Length && i < idacs.Length; i++)
                    {
                        m_csxIdacs[i].SetValue(idacs[i]);
                    }
                }
            }
        }
        #endregion

        #region Updater
        public void UpdateIdacs()
        {
            UpdateCsdIdacComp();
            UpdateCsxIdacs();
        }

        private void UpdateCsdIdacComp()
        {
            if (!HasIdacComp) return;
            // The compensation IDAC is read-only exactly when CSD auto-calibration is on.
            IdacComp.IsReadonly = m_settings.CsdIdacAutoCalibrateEnable;
            IdacComp.IsMultiFreqScan = m_settings.MultiFreqScanEnable;
        }

        private void UpdateCsxIdacs()
        {
            if (!HasIdacs) return;
            bool isReadOnly = m_settings.CsxIdacAutoCalibrateEnable;
            bool isMultiFreqScan = m_settings.MultiFreqScanEnable;

            int iCount = Electrode.Widget.RowCount;
            // Array.Resize keeps existing entries, so RowCount 4 after 3 keeps three values and
            // adds one null slot, filled below. Shrinking drops trailing IDACs and their values.
            Array.Resize(ref m_csxIdacs, iCount);
            Array.Resize(ref m_defaultCsxIdacs, iCount);
            for (int i = 0; i < iCount; ++i)
            {
                if (m_csxIdacs[i] == null)
                    m_csxIdacs[i] = new CyIdac();
                // Names are rewritten on every call, so a changed short name or row count shows up
                // at once.
                m_csxIdacs[i].Name = GetIdacName(Electrode, i);
                m_csxIdacs[i].IsReadonly = isReadOnly;
                m_csxIdacs[i].IsMultiFreqScan = isMultiFreqScan;
                if (m_defaultCsxIdacs[i] == null)
                    m_defaultCsxIdacs[i] = new CyIdac();
            }
        }

        private static string GetIdacName(CyElectrode rxEltd, int txIndex)
        {
            // Buttons ignore the index; ISX widgets use Lx and all others use Tx. Example:
            // ShortName "R0", index 2 gives "R0_Tx2_IDAC".
            if (rxEltd.Widget.IsButton)
                return string.Format("{0}_IDAC", rxEltd.ShortName);
            if (rxEltd.Widget.IsIsx)
                return string.Format("{0}_Lx{1}_IDAC", rxEltd.ShortName, txIndex);
            else
                return string.Format("{0}_Tx{1}_IDAC", rxEltd.ShortName, txIndex);
        }

        public void UpdateSelectedPins()
        {
            // The order matches GetCheckedPinNames: the electrode's own name first when the
            // dedicated pin is used, then the ganged pins.
            m_selectedPins.Clear();
            if (UseDedicatedPin)
            {
                m_selectedPins.Add(Electrode.Name);
            }
            m_selectedPins.AddRange(GangedPins);
        }
        #endregion

        #region ICyCheckedListProvider Members
        public IEnumerable<string> GetAllItems(CyEPropertyId propId)
        {
            switch (propId)
            {
                case CyEPropertyId.SelectedPins:
                    return GetAvailablePinNames();
            }
            // Property ids other than SelectedPins have no list and return null.
            return null;
        }

        public IEnumerable<string> GetCheckedItems(CyEPropertyId propId)
        {
            switch (propId)
            {
                case CyEPropertyId.SelectedPins:
                    return GetCheckedPinNames();
            }
            return null;
        }

        public object ConvertCheckedItems(
                CyEPropertyId propId, IEnumerable<string> checkedItems)
        {
            switch (propId)
            {
                case CyEPropertyId.SelectedPins:
                    return ConvertCheckedPins(checkedItems);
            }
            return null;
        }

        private IEnumerable<string> GetAvailablePinNames()
        {
            // The dedicated pin appears under its label first, and the loop skips the electrode's
            // own pin so it is not listed twice.
            yield return Resources.DedicatedPin;
            foreach (CyPin pin in m_parameters.Pins)
            {
                if (pin.Name != this.Electrode.Name)
                    yield return pin.Name;
            }
        }

        private IEnumerable<string> GetCheckedPinNames()
        {
            // Mirrors GetAvailablePinNames, using the label in place of the electrode's own name.
            if (UseDedicatedPin)
                yield return Resources.DedicatedPin;
            foreach (string pin in GangedPins)
            {
                yield return pin;
            }
        }

        private IEnumerable<string> ConvertCheckedPins(IEnumerable<string> checkedItems)
        {
            foreach (string pinName in checkedItems)
            {
                // The label is matched case-insensitively and turned back into the electrode's
                // name, which the SelectedPins setter reads as the dedicated pin.
                if (String.Equals(pinName, Resources.DedicatedPin,
                        StringComparison.OrdinalIgnoreCase))
                {
                    yield return this.Electrode.Name;
                }
                else
                {
                    yield return pinName;
                }
            }
        }
        #endregion
    }
}
