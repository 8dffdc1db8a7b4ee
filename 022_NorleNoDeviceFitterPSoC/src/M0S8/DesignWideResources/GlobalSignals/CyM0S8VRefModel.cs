/*
 * Reference-voltage model for M0S8 devices. The VREFS table of ID-to-name entries is filled in the
 * constructor only when the device has at least one "m0s8pass4b" IP block, and the ID, name and
 * default queries all read that table. On a device without the block, no IDs are listed, names
 * come back empty and the default ID is empty. GetReferences and GetTapPoints forward to the
 * systems resource model's PRB lookups, under a fresh check of the same block count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.GlobalSignals;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Systems;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.GlobalSignals
{
    internal class CyM0S8VRefModel : CyPkVRefModel, IGarreTecPRefQuery
    {
        public const string VREF_ID_VDDA = "B74D6918-8667-4120-BC06-4E4570AA7C06"; //VDDA
        public const string VREF_ID_PREF_GBL = "8033E1AF-BF3E-4071-8785-2960FD1E3424";
        public const string VREF_ID_VSSA_KELVIN = "27E55207-D708-4E0A-9CA9-208BEFB90B23";

        public const string VREF_NAME_VDDA = "VDDA";
        public const string VREF_NAME_PREF_GBL = "System wide reference";
        public const string VREF_NAME_VSSA_KELVIN = "CY_INTERNAL_VSSA_KELVIN";

        /// <summary>
        /// Starts empty and is only filled by the constructor, so its contents depend solely on
        /// HasPrb at construction time.
        /// </summary>
        private readonly CyDictionary<string, string> VREFS = new CyDictionary<string, string>();

        public CyM0S8VRefModel(ICyResourceModelMgr mgr, NorleNoFramework fwk)
            : base(mgr, fwk)
        {
            if (HasPrb)
            {
                VREFS.Add(VREF_ID_VDDA, VREF_NAME_VDDA);
                VREFS.Add(VREF_ID_PREF_GBL, VREF_NAME_PREF_GBL);
                VREFS.Add(VREF_ID_VSSA_KELVIN, VREF_NAME_VSSA_KELVIN);
            }
        }

        private bool HasPrb
        {
            get
            {
                return DWRMgr.SelectedDevice.IpBlocks.GetIPBlockInfo("m0s8pass4b").HwCount > 0;
            }
        }

        public override IEnumerable<string> VRefIDs
        {
            get 
            {
                var ids = new[] { VREF_ID_VDDA, VREF_ID_PREF_GBL };

                // Intersect leaves out VREF_ID_VSSA_KELVIN, so that ID is never listed here,
                // although GetVRefName still returns its name. With an empty table the result is
                // empty.
                return VREFS.Keys.Intersect(ids);
            }
        }

        public override string GetVRefName(string vrefID)
        {
            string name;

            if (!VREFS.TryGetValue(vrefID, out name))
                name = string.Empty;

            return name;
        }

        public override string VRefDefaultID
        {
            get
            {
                // VDDA is added together with the other entries, so a non-empty table always
                // contains the default returned here.
                return VREFS.Count > 0 ? VREF_ID_VDDA : string.Empty;
            }
        }

        public IEnumerable<Tuple<int, string>> GetReferences()
        {
            if (!HasPrb)
                return new Tuple<int, string>[0];

            return DWRMgr.GetResourceModel<CyM0S8SystemModel>(CyResourceType.SYSTEMS).GetPrbReferences();
        }

        public IEnumerable<Tuple<int, string>> GetTapPoints(int reference)
        {
            if (!HasPrb)
                return new Tuple<int, string>[0];

            return DWRMgr.GetResourceModel<CyM0S8SystemModel>(CyResourceType.SYSTEMS).GetPrbReferenceTaps(reference); 
        }

        /// <summary>
        /// Only raises the model-changed event and then the errors-changed event; no individual
        /// connection is examined.
        /// </summary>
        protected override void CheckIndividualVrefConnections()
        {
            OnModelChanged(EventArgs.Empty);
            OnErrorsChanged(EventArgs.Empty);
        }

        protected override void CheckVrefVersionAndConflicts()
        {
        }
    }
}
