/*
 * Models a voltage-reference cell with a single analog output. The kind of reference is identified
 * by a CyGuid. ApplyPropSet first reads that id from the cell's "guid" property. The auto-enable
 * and SAR flag setters can then overwrite the id with one of the fixed IDs in the region below.
 * The cell also holds auto-enable and ignore-sleep options, a list of extra user component names
 * and an optional dedicated comparator. When a comparator is assigned, those names are forwarded
 * to it. The cell is valid for analog place and route only when its output is connected.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;

using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [
    CySerializable(Version = 1),
    Guid("41E47101-7E98-4cc1-A72A-13A7CAACBD7E"),
	CyTypeMapper
    ]
    internal class CyPkVrefCell : CyPkFFBCell, ICyPkAnalogRoutingInfo, ICyPkCellDevViewerHelper
    {
        #region NEVER_CHANGE IDS
        /// <summary>
        /// These fixed IDs are compared only by their Guid. Is1024Vref and the IsAutoEnableVrefCell
        /// setter test the stored id against them, so changing a value changes which stored ids are
        /// recognised.
        /// </summary>
        public static readonly CyGuid VREF_VSSA = new CyGuid(new Guid("15B3DB15-B7B3-4d62-A2DF-25EA392A7161"));
        public static readonly CyGuid VREF_0256 = new CyGuid(new Guid("4CD2DB22-E42B-4f83-A6F4-FD66E0253DE0"));
        public static readonly CyGuid VREF_1024 = new CyGuid(new Guid("89B398AD-36A8-4627-9212-707F2986319E"));
        public static readonly CyGuid VREF_1200 = new CyGuid(new Guid("11D6095F-C205-490d-BE92-81F4BD22E05E"));

        //VDDA dividers
        public static readonly CyGuid VREF_VDA2 = new CyGuid(new Guid("4720866E-BC14-478d-B8A0-3E44F38CADAC"));
        public static readonly CyGuid VREF_VDDA = new CyGuid(new Guid("206B3D12-10C8-4e0c-A050-DDD8AA31CF27"));
        public static readonly CyGuid VREF_VCCD = new CyGuid(new Guid("817FE833-8E9C-4913-A993-4CBE25101301")); 
        public static readonly CyGuid VREF_VDDD = new CyGuid(new Guid("5499430B-31B8-44f1-80BA-E089CFA660C7"));

        //VBAT divider
        public static readonly CyGuid VREF_VBAT = new CyGuid(new Guid("7B64BCFB-E94F-4b2c-95B9-9E808C61D117"));

        //Auto enable vrefs
        public static readonly CyGuid VREF_1024_AUTO = new CyGuid(new Guid("3A0B17A7-787D-447e-BAB2-C24F2BF5F247"));
        public static readonly CyGuid VREF_0256_AUTO = new CyGuid(new Guid("B4C7AC62-78FE-4f72-B70A-F72F7B8A9EAF"));

        //SAR appropriate vrefs
        public static readonly CyGuid VREF_SAR_VDA = new CyGuid(new Guid("FA67F697-21C2-4bf4-9A16-932022815517"));
        public static readonly CyGuid VREF_SAR_VDA2 = new CyGuid(new Guid("15FED52E-5E66-4516-B66B-91D284CBD136"));
        #endregion
        protected CyPkVrefCell(CyArchiver ar) : base(ar) { }
        /// <summary>
        /// The id is not set here. It is assigned later by ApplyPropSet or by one of the flag
        /// setters.
        /// </summary>
        public CyPkVrefCell(DralaLix design, CyName name, bool autoEnable, bool IgnoreSleep)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefVrefCell.RawName), name) 
        {
            m_autoEnable = autoEnable;
            m_ignoreSleep = IgnoreSleep;
        }

        public CyPkCompDefVrefCell MyCompDef { get { return (CyPkCompDefVrefCell)CompDef; } }

        //Saved as props
        private CyGuid m_id;
        private String m_dwrId;
        private bool m_ignoreSleep;
        private bool m_autoEnable;

        //Saved as serialized elements
        private bool m_isAutoEnableCell;
        private bool m_isSarVdda;
        private bool m_isSarHalfVdda;

        /// <summary>
        /// These extra names are reported after the cell's own name by UserCompNames, in the order
        /// they were added.
        /// </summary>
        private CyVector<string> m_userCompNames = new CyVector<string>();

        //Routing
        private CyPkComparatorCell m_comparator;

        public CySignal Out { get { return GetSignal(MyCompDef.Out); } set { SetSignal(value, MyCompDef.Out); } }

        public CyGuid Id { get { return m_id; } }
        public bool AutoEnable { get { return m_autoEnable; } }
        public bool IgnoreSleep { get { return m_ignoreSleep; } }

        /// <summary>
        /// Setting true replaces the id: VREF_1024 becomes VREF_1024_AUTO, and any other id becomes
        /// VREF_0256_AUTO. Setting false leaves the id unchanged. The current id is read here, so
        /// ApplyPropSet must run first for the 1024 case to be recognised. A later ApplyPropSet
        /// would overwrite the result.
        /// </summary>
        public bool IsAutoEnableVrefCell 
        { 
            get { return m_isAutoEnableCell; } 
            set 
            { 
                m_isAutoEnableCell = value;
                if (value)
                {
                    //This is designed for internal cells only
                    m_id = (m_id.Guid == VREF_1024.Guid) ? VREF_1024_AUTO : VREF_0256_AUTO;
                }
            } 
        }

        /// <summary>
        /// Setting true forces the id to VREF_SAR_VDA; setting false keeps the current id.
        /// </summary>
        public bool IsSarVdda
        {
            get { return m_isSarVdda; }
            set
            {
                m_isSarVdda = value;
                if (value)
                {
                    //This is designed for internal cells only
                    m_id = VREF_SAR_VDA;
                }
            }
        }
        /// <summary>
        /// Setting true forces the id to VREF_SAR_VDA2; setting false keeps the current id.
        /// </summary>
        public bool IsSarHalfVdda
        {
            get { return m_isSarHalfVdda; }
            set
            {
                m_isSarHalfVdda = value;
                if (value)
                {
                    //This is designed for internal cells only
                    m_id = VREF_SAR_VDA2;
                }
            }
        }

        /// <summary>
        /// Both the plain and the auto-enable 1024 ids count as a 1024 reference.
        /// </summary>
        public bool Is1024Vref { get { return m_id.Guid == VREF_1024.Guid || m_id.Guid == VREF_1024_AUTO.Guid; } }

        /// <summary>
        /// Assigning a comparator immediately passes this cell's UserCompNames sequence to it. The
        /// value is dereferenced, so null cannot be assigned.
        /// </summary>
        public CyPkComparatorCell DedicatedComparator 
        {
            get { return m_comparator; }
            set 
            { 
                m_comparator = value;
                m_comparator.SetUserCompNames(UserCompNames);
            }
        }

        /// <summary>
        /// Reads the "guid" property and parses its string into the id, keeping the raw string in
        /// m_dwrId. A string that is not a valid GUID makes the Guid constructor throw. With no
        /// property, the id becomes Guid.Empty and the string becomes empty. This overwrites any id
        /// that the flag setters assigned earlier.
        /// </summary>
        public void ApplyPropSet()
        {
            CyName idTypeName = Design.NameMgr.FindName("guid");
            CyProp idProp = GetProp(idTypeName);
            if (idProp != null)
            {
                m_id = new CyGuid(new Guid(idProp.GetAs<String>()));
                m_dwrId = idProp.GetAs<String>();
            }
            else
            {
                m_id = new CyGuid(Guid.Empty);
                m_dwrId = String.Empty;
            }
        }

        public void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
        {
            CyPkRoutingUtils.AddSignalToSet(outputs, Out);
        }




        /// <summary>
        /// Inputs are never added by GatherRoutableAnalogSignals, so in practice the cell is valid
        /// exactly when Out is connected.
        /// </summary>
        public bool IsValidForAnalogPlaceAndRoute
        {
            get 
            {
                //Only valid if we're not empty
                CySet<CySignal> inputs = new CySet<CySignal>();
                CySet<CySignal> outputs = new CySet<CySignal>();
                GatherRoutableAnalogSignals(inputs, outputs);
                return inputs.Count > 0 || outputs.Count > 0;
            }
        }

        /// <summary>
        /// The cell's own Name comes first, then each added name. Duplicates are not filtered.
        /// </summary>
        public IEnumerable<string> UserCompNames
        {
            get
            {
                yield return Name;
                foreach (string name in m_userCompNames)
                {
                    yield return name;
                }
            }
        }

        /// <summary>
        /// Names added here are appended in order and are never checked for duplicates.
        /// </summary>
        internal void AddUserCompName(string userCompName)
        {
            m_userCompNames.Add(userCompName);
        }

        CyName ICyPkCellDevViewerHelper.Name
        {
            get { return Name; }
        }
    }
}
