/*
 * Models the path muxes, up to sixteen of them, each identified by an index that picks its GUID
 * from GUIDS and its name, "PathMux" plus the index, with IMO as the default source. Each instance
 * keeps the clock model it was created with, so its tooltip can look up the FLL or PLL on the same
 * path. Solving, design-rule checks and editor comparison come from the mux base.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40ClockInfoPathMux : CyMxS40ClockInfoMux
    {
        #region Constants

        public const int MAX_PATHMUXES = 16;

        internal const string BASENAME = "PathMux";

        private const string SRC_GUID = "0A08FE05-F885-497B-A02E-BF29CD90D1E9";
        private const string SRC_NAME = "IMO";

        /// <summary>
        /// The array position is the path index; constructors read GUIDS[idx], so idx must be 0 to
        /// 15 or an IndexOutOfRangeException is thrown.
        /// </summary>
        internal static readonly string[] GUIDS = new string[MAX_PATHMUXES]
                                                      {
                                                          "90A0AFF0-F028-4772-9ECA-35D832B188BB",
                                                          "2A8967C4-B635-4C8A-8C91-90EE65E329AC",
                                                          "88997D52-6DD5-4C9C-92CA-966A10C3C276",
                                                          "DA284A0E-4F7B-459E-94F0-90A7FE6053BD",
                                                          "D75D74B8-A7D4-4EDE-81F8-A16DF63D7E1D",
                                                          "C67ED15E-AE06-496B-ACBE-73248A800FA7",
                                                          "E605FCEA-DC4C-49FC-8813-0ECBAB5F17DD",
                                                          "5608185C-7A50-43EC-9050-2544A944372B",
                                                          "C6C54A44-2AAF-4AC9-BCB7-1171138C9E5B",
                                                          "958E5B82-6C35-419F-BB14-CD529A2FCDCB",
                                                          "6EE76807-0C04-4369-9B94-3208E127A8BB",
                                                          "98DFB89F-1382-4922-8B09-D44552BDAE94",
                                                          "4F186BF5-A37B-49EA-B808-49D0DDCAFA8F",
                                                          "6ADA0739-4068-4814-B881-2B8F0AA59771",
                                                          "F8F0C7BF-642C-4467-AF41-895701DDFFD1",
                                                          "8A1811E0-7632-46D0-A1C1-A7960AB16856"
                                                      };

        #endregion

        #region Properties

        /// <summary>
        /// Passed on to clones by the copy constructor, so an editor copy queries the same model.
        /// </summary>
        private CyMxS40ClockModel m_model;

        #endregion

        #region Functions

        /// <summary>
        /// Example: index 3 gives "PathMux3"; the constructors use the same string as both name and
        /// netlist name.
        /// </summary>
        internal static string GetName(int idx)
        {
            return BASENAME + idx;
        }

        #endregion

        #region Constructor

        public CyMxS40ClockInfoPathMux(CyMxS40ClockModel model, int idx)
            : base(GUIDS[idx], GetName(idx), GetName(idx), 
                   SRC_GUID, SRC_NAME)
        {
            m_model = model;
        }

        public CyMxS40ClockInfoPathMux(CyMxS40ClockModel model, int idx, CyDictionary<string, CyResourceEntry> config)
            : base(GUIDS[idx], GetName(idx), GetName(idx), 
                   SRC_GUID, SRC_NAME, config)
        {
            m_model = model;
        }

        protected CyMxS40ClockInfoPathMux(CyMxS40ClockInfoPathMux src)
            : base(src)
        {
            m_model = src.m_model;
        }

        #endregion

        public override CyClockInfo CloneForEditor()
        {
            return new CyMxS40ClockInfoPathMux(this);
        }

        #region Tooltip

        public override string GetToolTip()
        {
            // The index is not kept in a field; it is recovered by passing BASENAME and the stored
            // name to CyMxS40ClockModel.GetIndex.
            int idx = CyMxS40ClockModel.GetIndex(BASENAME, m_name.Value);
            string rootName = CyMxS40ClockInfoHFCLK.GetRootPathName(idx);

            // When there is no FLL or PLL on this path, the tooltip names only the root path.
            ICyClockInfoQuery clkInfo = m_model.GetFLLPLL(idx);
            if (clkInfo != null)
                rootName = clkInfo.DisplayName == "FLL" ?
                    string.Format("the FLL or {0}", rootName):
                    string.Format("PLL{0} or {1}", idx - 1, rootName);

            return string.Format(cyp3fit.MxS40ClockToolTipPathMux, rootName);
        }

        #endregion
    }
}
