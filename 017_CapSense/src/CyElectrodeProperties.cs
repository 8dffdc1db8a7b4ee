/*
 * Holds one electrode's sensor settings for a property grid: a compensation IDAC, an array of
 * per-row CSX IDACs, and the pin selection made of the electrode's own (dedicated) pin plus ganged
 * pins. FilterProperties uses widget kind and the inherited m_settings and m_parameters to hide
 * properties or make them read-only, and GetPropertyError checks the values against ranges.
 * UpdateIdacs sizes and names the IDAC array from the widget's row count, and UpdateSelectedPins
 * rebuilds the cached list that SelectedPins returns. The checked-list provider methods translate
 * between stored pin names and an editor list, where the dedicated pin appears under a resource
 * caption instead of the electrode name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;
using NorleNo.Extensions.Common;

namespace CapSense
{
    [Serializable]
    public class CyElectrodeProperties : CyProperties, ICyCheckedListProvider
    {
        /// <summary>
        /// Readonly: the IdacComp setter copies values into this same instance with SetValue, so
        /// the reference never changes.
        /// </summary>
        private readonly CyIdac m_idacComp = new CyIdac("Compensation IDAC");
        /// <summary>
        /// Empty until UpdateCsxIdacs resizes it to the widget's row count; SetIdacs treats the
        /// empty state specially.
        /// </summary>
        private CyIdac[     ] m_csxIdacs   = new CyIdac[0];

        /// <summary>
        /// Cache returned by the SelectedPins getter; only UpdateSelectedPins refills it, so the
        /// setter does not change what the getter returns.
        /// </summary>
        private List<string> m_selectedPins = new List<string>();
		/// <summary>
		/// Kept the same length as m_csxIdacs and passed as the default value of the Idacs
		/// descriptor.
		/// </summary>
		private CyIdac[] m_defaultCsxIdacs  = new CyIdac[0];

        private CyElectrodeProperties()
        {
            // By default an electrode uses its own pin and has no ganged pins.
            UseDedicatedPin = true;
            GangedPins      = new List<string>();
        }

        public CyElectrodeProperties(CyElectrode eltd)
            : this()
        {
            Electrode = eltd;
        }

        [XmlIgnore]
        [Browsable(false)]
        public CyElectrode Electrode
        {
            get;
            set;
        }

        [XmlIgnore]
        [Browsable(false)]
        public int PinCount
        {
            // Example: dedicated pin plus two ganged pins gives 3; no dedicated pin and no ganged
            // pins gives 0, the case GetPropertyError reports.
            get { return (UseDedicatedPin ? 1 : 0) + GangedPins.Count; }
        }

        [XmlElement("IdacComp")]
        [DisplayName(@"Compensation IDAC")]
        [CyCategory("Sensor Parameters", 17)]
        [CyPropertyId(CyEPropertyId.IdacComp)]
        public CyIdac IdacComp 
        { 
            get { return m_idacComp; } 
            set {  m_idacComp.SetValue(value);  }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasIdacComp  
        { 
            // Reads Electrode.Widget, so Electrode must already be set.
            get { return Electrode.Widget.IsCsd && m_settings.CsdIdacCompEnable; } 
        }

        [XmlArray("Idacs")]
        [XmlArrayItem("Idac")]
        [DisplayName(@"IDAC values")]
        [CyCategory("Sensor Parameters", 17)]
        [Editor(typeof(CyFallbackUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(CyIdacsConverter))]
        [CyPropertyId(CyEPropertyId.Idacs)]    
        public CyIdac[] Idacs
        { 
            get { return m_csxIdacs; } 
            set {  SetIdacs(value); }
        }
        
        [XmlIgnore]
        [Browsable(false)]
        public bool HasIdacs
        {
            // Only column electrodes of CSX widgets carry per-row IDACs.
            get { return Electrode.Widget.IsCsx && (Electrode.Kind == CyEElectrodeKind.Column); }
        }

        [XmlElement("UseDedicatedPin")]
        [Browsable(false)]
        public bool UseDedicatedPin { get; set; }

        [XmlArray("GangedPins")]
        [XmlArrayItem("Pin")]
        [Browsable(false)]
        public List<string> GangedPins { get; set; }

        [XmlIgnore]
        [CyCategory("Sensor Connections / Ganging", 16)]
        [DisplayName(@"Selected pins")]
        [Editor(typeof(CyCheckedListEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(CyCheckedListConverter))]
        [CyPropertyId(CyEPropertyId.SelectedPins)]
        public IEnumerable<string> SelectedPins
        {
            get { return m_selectedPins; }
            set
            {
                // Rebuilds the selection from scratch: a pin equal to the electrode name turns the
                // dedicated flag on, and every other pin, including repeats, is appended to
                // GangedPins.
                GangedPins.Clear();
                UseDedicatedPin = false;

                foreach (string pin in value)
                    if (pin == Electrode.Name)
                        UseDedicatedPin = true;
                    else
                        GangedPins.Add(pin);

                // Lets the shared pin list pick up the new ganging.
                m_parameters.Pins.Reinitialize();
            }
        }

        /// <summary>
        /// Follows the ComponentModel ShouldSerialize naming convention, so the value counts as
        /// changed only when it differs from the default of the dedicated pin alone.
        /// </summary>
        public bool ShouldSerializeSelectedPins()
        {
            return !UseDedicatedPin || (GangedPins.Count > 0);
        }

        protected override System.ComponentModel.PropertyDescriptorCollection FilterProperties(System.ComponentModel.PropertyDescriptorCollection input)
        {
            // Without an electrode the widget-dependent checks cannot run, so the descriptors pass
            // through unchanged.
            if (Electrode == null) 
                return input;

            PropertyDescriptorCollection filter = new PropertyDescriptorCollection(null);

            foreach (PropertyDescriptor pd in input)
            {
                bool readOnly     = false;
                object readOnlyCaption = null;
				object defaultValue	   = null;
                // Properties that match no case below stay writable with no caption or default.
                CyEPropertyId propId   = CyPropertyIdAttribute.GetPropertyId(pd);

                switch (propId)
                { 
                    case CyEPropertyId.IdacComp:
                        {
                            // Continue skips filter.Add, which removes the property from the grid.
                            if (!HasIdacComp)
                                continue; // hidden property

                            // The order decides which caption is shown: SmartSense wins over
                            // auto-calibration, which wins over a CSD v2 tool without a dedicated
                            // compensation IDAC.
                            if (m_settings.IsSmartSenseEnabled)
                            {
                                readOnly  = true;
                                readOnlyCaption = Resources.SetBySmartSense;
                            }
                            else if (m_settings.CsdIdacAutoCalibrateEnable)
                            {
                                readOnly  = true;
                                readOnlyCaption = Resources.IdacAutoCalibrated;
                            }
                            else if (m_parameters.ToolQuery.IsCsdV2 && !m_settings.CsdDedicatedIdacCompEnable)
                            {
                                readOnly  = true;
                                readOnlyCaption = Resources.CsdDedicatedIdacCompDisabled;
                            }
							defaultValue = CyConst.C_IDAC_DEF;
                            break;
                        }

                    case CyEPropertyId.Idacs:
                        {
                            if (!HasIdacs)
                                continue; // hidden property

                            if (m_settings.CsxIdacAutoCalibrateEnable && Electrode.Widget.IsCsx)
                            {
                                readOnly  = true;
                                readOnlyCaption = Resources.IdacAutoCalibrated;
                            }
							defaultValue = m_defaultCsxIdacs;
                            break;
                        }

                    case CyEPropertyId.SelectedPins:
                        // Stays visible but locked when the widget cannot gang sensors.
                        if (!Electrode.Widget.SupportsGangedSensors)
                            readOnly = true;
                        break;
                }

                // Every visible descriptor is rewrapped, even when nothing about it changed.
                PropertyDescriptor newpd = ApplyAttributes(pd, readOnly, readOnlyCaption, defaultValue, null);
                filter.Add(newpd);
            }

            return filter;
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
                    // Stays null while every IDAC is in range, so no list is built in the common
                    // case.
                    List<string> badIdacs = null;
                    // The allowed range depends on whether the tool is CSD v2.
                    CyRange range = CyConst.R_IDAC_CSX(m_parameters.ToolQuery.IsCsdV2);
                    foreach (CyIdac idac in Idacs)
                    {
                        if (idac.CheckValidValue(range).IsNotOk)
                        {
                            if (badIdacs == null)
                                badIdacs = new List<string>();
                            badIdacs.Add(idac.Name);
                        }
                    }

                    if (badIdacs != null)
                    {
                        StringBuilder badIdacsSb = new StringBuilder();

                        // Example: if IDACs named A_Tx0_IDAC and A_Tx2_IDAC fail, the plural
                        // prefix is followed by "A_Tx0_IDAC, A_Tx2_IDAC" and then the suffix
                        // filled with the range minimum and maximum.
                        if (badIdacs.Count >= 2)
                            badIdacsSb.Append(Resources.IdacValuesErrorPrefix);
                        else
                            badIdacsSb.Append(Resources.IdacValueErrorPrefix);

                        for (int i = 0; i < badIdacs.Count; i++)
                        {
                            if (i > 0)
                                badIdacsSb.Append(@", ");

                            badIdacsSb.Append(badIdacs[i]);
                        }

                        badIdacsSb.AppendFormat(Resources.IdacValuesErrorSuffixFmt, range.Min, range.Max);

                        err = new CyCustErr(badIdacsSb.ToString());
                    }
                    break;

                case CyEPropertyId.SelectedPins:
                    // An electrode with no pin at all has nothing to sense with.
                    if (!UseDedicatedPin && GangedPins.Count == 0)
                        err = new CyCustErr(Resources.DedicatedPinDisabled);
                    break;
            }

            return err;
        }

        public override IEnumerable<CyDiffItem> GetDiffItems(CyProperties srcObj)
        {
            // Electrode properties add no items to a comparison.
            yield break;
        }

        #region Private Setters

        // Support for assigning arrays of various sizes...
        private void SetIdacs(CyIdac[] idacs)
        {
            // Null is ignored. An empty current array adopts the incoming array by reference. A
            // one-element input is broadcast, so [x] assigned to three IDACs sets all three to x.
            // Otherwise values are copied pairwise up to the shorter length, extra inputs are
            // dropped and unmatched IDACs keep their values.
            if (idacs != null)
            {
                if (m_csxIdacs.Length == 0)
                    m_csxIdacs = idacs;

                else if (idacs.Length == 1)
                {
                    for (int i = 0; i < m_csxIdacs.Length; i++)
                        m_csxIdacs[i].SetValue(idacs[0]);
                }
                else
                {
                    for (int i = 0; i < m_csxIdacs.Length && i < idacs.Length; i++)
                        m_csxIdacs[i].SetValue(idacs[i]);
                }
            }
        }

        #endregion Private Setters

        #region Private Update Methods
        public void UpdateIdacs()
        {
            UpdateCsdIdacComp();
            UpdateCsxIdacs();
        }

        private void UpdateCsdIdacComp()
        {
            if (!HasIdacComp)
                return;

            // Auto-calibration makes the value read-only in the editor.
            IdacComp.IsReadonly     = m_settings.CsdIdacAutoCalibrateEnable;
            IdacComp.IsMultiFreqScan = m_settings.MultiFreqScanEnable;
        }

        private void UpdateCsxIdacs()
        {
            if (!HasIdacs)
                return;

            bool isReadOnly     = m_settings.CsxIdacAutoCalibrateEnable;
            bool isMultiFreqScan = m_settings.MultiFreqScanEnable;

            // One IDAC per widget row.
            int     rowCount = Electrode.Widget.RowCount;

            // resize arrays...
            Array.Resize(ref m_csxIdacs ,        rowCount);
            Array.Resize(ref m_defaultCsxIdacs, rowCount);

            // Slots added by Array.Resize are null and created here, while existing ones keep
            // their values; names are reassigned each time so they follow the electrode and row
            // index.
            for (int i = 0; i < rowCount; i++)
            {
                if (m_csxIdacs[i] == null)
                    m_csxIdacs[i] = new CyIdac();
                m_csxIdacs[i].Name       = GetIdacName(Electrode, i);
                m_csxIdacs[i].IsReadonly = isReadOnly;
                m_csxIdacs[i].IsMultiFreqScan = isMultiFreqScan;

                if (m_defaultCsxIdacs[i] == null)
                    m_defaultCsxIdacs[i] = new CyIdac();
            }
        }

        /// <summary>
        /// Example with short name C1 and index 2: buttons give C1_IDAC and ignore the index, ISX
        /// widgets give C1_Lx2_IDAC, and all others give C1_Tx2_IDAC.
        /// </summary>
        private static string GetIdacName(CyElectrode rxEltd, int txIndex)
        {
            if (rxEltd.Widget.IsButton)
                return string.Format("{0}_IDAC", rxEltd.ShortName);
            else if (rxEltd.Widget.IsIsx)
                return string.Format("{0}_Lx{1}_IDAC", rxEltd.ShortName, txIndex);
            else
                return string.Format("{0}_Tx{1}_IDAC", rxEltd.ShortName, txIndex);
        }

        public void UpdateSelectedPins()
        {
            // The electrode name comes first when the dedicated pin is used, then the ganged pins
            // in stored order.
            m_selectedPins.Clear();
            if (UseDedicatedPin)
                m_selectedPins.Add(Electrode.Name);
            m_selectedPins.AddRange(GangedPins);
        }
        #endregion Private Update Methods

        #region ICyCheckedListProvider Members

        public IEnumerable<string> GetAllItems(CyEPropertyId propId)
        {
            if (propId == CyEPropertyId.SelectedPins)
                return GetAvailablePinNames();
            // Any other property gets null, as do the two methods below.
            return null;
        }

        public IEnumerable<string> GetCheckedItems(CyEPropertyId propId)
        {
            if (propId == CyEPropertyId.SelectedPins)
                return GetCheckedPinNames();
            return null;
        }

        public object ConvertCheckedItems(CyEPropertyId propId, IEnumerable<string> checkedItems)
        {
            if (propId == CyEPropertyId.SelectedPins)
                return ConvertCheckedPins(checkedItems);
            return null;
        }

        #endregion ICyCheckedListProvider Members

        #region Private Checked List Helpers

        private IEnumerable<string> GetAvailablePinNames()
        {
            // The electrode's own pin is offered under a caption, so it is left out of the loop
            // along with pins of ISX widget electrodes.
            yield return Resources.DedicatedPin;

            foreach (CyPin pin in m_parameters.Pins)
                if ((pin.Name != Electrode.Name) && (!pin.Eltd.Widget.IsIsx))
                    yield return pin.Name;

            yield break;
        }

        private IEnumerable<string> GetCheckedPinNames()
        {
            // Uses the same caption as GetAvailablePinNames so the editor can match checked items
            // to available ones.
            if (UseDedicatedPin)
                yield return Resources.DedicatedPin;

            foreach (string pin in GangedPins)
                yield return pin;

            yield break;
        }

        private IEnumerable<string> ConvertCheckedPins(IEnumerable<string> checkedItems)
        {
            // Maps the caption back to the electrode name, ignoring case, so the SelectedPins
            // setter recognises the dedicated pin; the mapping runs lazily as the caller
            // enumerates.
            foreach (string pin in checkedItems)
                if (String.Equals(pin, Resources.DedicatedPin, StringComparison.OrdinalIgnoreCase))
                    yield return Electrode.Name;
                else
                    yield return pin;
            yield break;
        }
        #endregion Private Checked List Helpers
    }
}
