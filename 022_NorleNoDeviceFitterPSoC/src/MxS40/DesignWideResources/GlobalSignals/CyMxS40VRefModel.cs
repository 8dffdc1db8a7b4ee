/*
 * Supplies the MxS40 voltage-reference list to the shared CyPkVRefModel base. A table maps six
 * reference IDs to names, but only the bandgap reference is exposed as selectable and as the
 * default. The connection check does no checking and only raises change and error notifications,
 * and the version and conflict check is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.GlobalSignals;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.GlobalSignals;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.GlobalSignals
{
    internal class CyMxS40VRefModel : CyPkVRefModel
    {
        #region Guid Constants

        public const string VREF_ID_VDDA = "1E164CFE-B999-4516-9839-7C8BC427A6EC";
        public const string VREF_ID_VSSA_KELVIN = "27E55207-D708-4E0A-9CA9-208BEFB90B23";
        public const string VREF_ID_VBGR = "6E0C5DC9-D531-4D01-9B49-536487FE4A82";
        public const string VREF_ID_VSSA = "8408A747-4554-498C-ACA5-BB04E8D2C5E0";
        public const string VREF_ID_VDDA_DIV_2 = "2178F763-9747-4434-BF5C-2344D5E8431C";
        public const string VREF_ID_SAR_EXT_REF = "A74A229D-E18B-4A00-BEEC-CCDCB446AC07";
        
        #endregion

        #region Name Constants

        public const string VREF_NAME_VDDA = "CY_INTERNAL_VDDA";
        public const string VREF_NAME_VSSA_KELVIN = "CY_INTERNAL_VSSA_KELVIN";
        public const string VREF_NAME_VBGR = "Bandgap Reference";
        public const string VREF_NAME_VSSA = "CY_INTERNAL_VSSA";
        public const string VREF_NAME_VDDA_DIV_2 = "CY_INTERNAL_VDDA_DIV_2";
        public const string VREF_NAME_SAR_EXT_REF = "CY_INTERNAL_SAR_EXT_REF";

        #endregion

        /// <summary>
        /// Instance field despite its constant-style name; it backs both VRefIDs and GetVRefName.
        /// </summary>
        private readonly CyDictionary<string, string> VREFS = new CyDictionary<string, string>
        {
            {VREF_ID_VDDA, VREF_NAME_VDDA},
            {VREF_ID_VSSA_KELVIN, VREF_NAME_VSSA_KELVIN},
            {VREF_ID_VBGR, VREF_NAME_VBGR},
            {VREF_ID_VSSA, VREF_NAME_VSSA},
            {VREF_ID_VDDA_DIV_2, VREF_NAME_VDDA_DIV_2},
            {VREF_ID_SAR_EXT_REF, VREF_NAME_SAR_EXT_REF}
        };

        public CyMxS40VRefModel(ICyResourceModelMgr mgr, NorleNoFramework fwk) : base(mgr, fwk)
        {
        }

        public override IEnumerable<string> VRefIDs
        {
            get
            {
                // Intersect keeps only table keys also listed here, so the property yields just
                // VREF_ID_VBGR; an ID added to this array has no effect unless VREFS also holds
                // it.
                var supportedVrefs = new[] {VREF_ID_VBGR};

                return VREFS.Keys.Intersect(supportedVrefs);
            }
        }

        /// <summary>
        /// Resolves names for all six table IDs, including those VRefIDs does not list; an unknown
        /// ID yields an empty string instead of an error.
        /// </summary>
        public override string GetVRefName(string vrefID)
        {
            string name;
            if (!VREFS.TryGetValue(vrefID, out name))
            {
                name = string.Empty;
            }

            return name;
        }

        public override string VRefDefaultID
        {
            // VBGR is the one ID VRefIDs returns, so the default is always among the listed
            // references.
            get { return VREF_ID_VBGR; }
        }

        protected override void CheckIndividualVrefConnections()
        {
            // Inspects no connections; it raises the model-changed notification first, then
            // errors-changed.
            OnModelChanged(EventArgs.Empty);
            OnErrorsChanged(EventArgs.Empty);
        }

        protected override void CheckVrefVersionAndConflicts()
        {
            // do nothing
        }
    }
}
