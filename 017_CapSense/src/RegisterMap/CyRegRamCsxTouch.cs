/*
 * Models the read-only RAM touch records of a CSX touchpad. CyRegCsxTouchList creates one
 * CyRegCsxTouch per finger, up to the settings' CsxMaxFingers. Each record holds a 16-bit X, a
 * 16-bit Y, an 8-bit Z and an 8-bit Id, appended in that order. Every record starts with X and Y
 * at 0xFFFF, Z at 0xFF and Id at 128, and nothing is read back. Each record addresses itself as an
 * index into its parent's API address.
 */
using System;

namespace CapSense.RegisterMap
{
    public class CyRegCsxTouch : CyRegWidgetBase
    {
        #region Fields

        private readonly int m_index;

        #endregion

        #region Constructors

        public CyRegCsxTouch(CyParameters parameters, CyWidget widget, int index) : base(parameters, widget)
        {
            m_index = index;
            // The index makes register names unique per record. For example, widget macro PAD with
            // index 1 gives the prefix PAD_TOUCH1.
            m_regNamePrefix = string.Format("{0}_TOUCH{1}", Macro, m_index);
            m_regGenericNamePrefix = "WD_TOUCH";
            FieldName = "touch";
            Name = string.Format("{0}_TOUCH", Macro);
            ApiType = string.Format("{0}_{1}", m_instanceName, "CSX_TOUCHPAD_TOUCH_STRUCT");
            HostAccess = CyEAccess.RO;
            Initialize();
        }

        #endregion

        #region Methods

        protected override void Collect()
        {
            X = new CyRegister(CyERegSize.UInt16, "X", "x");
            X.ValueFormat = "(0x{0:X4}u)";
            Append(X);

            Y = new CyRegister(CyERegSize.UInt16, "Y", "y");
            Y.ValueFormat = "(0x{0:X4}u)";
            Append(Y);

            Z = new CyRegister(CyERegSize.UInt8, "Z", "z");
            Z.ValueFormat = "(0x{0:X2}u)";
            Append(Z);

            Id = new CyRegister(CyERegSize.UInt8, "ID", "id");
            // Id gets a fixed undefined-touch macro as its text rather than a hex format like the
            // other three registers.
            Id.ValueString = string.Format("({0}_{1})", m_instanceName, "CSX_TOUCHPAD_UNDEFINED");
            Append(Id);
        }

        protected override void SetValues(bool recursive)
        {
            X.SetValue((ushort)0xFFFF);
            Y.SetValue((ushort)0xFFFF);
            Z.SetValue((byte)0xFF);
            Id.SetValue(128);
        }

        protected override void GetValues(bool recursive)
        {
        }

        #endregion

        #region Properties

        public CyRegister X
        {
            get;
            private set;
        }

        public CyRegister Y
        {
            get;
            private set;
        }

        public CyRegister Z
        {
            get;
            private set;
        }

        public CyRegister Id
        {
            get;
            private set;
        }

        public override string ApiAddress
        {
            get
            {
                // Example: a parent address of x.touch with index 2 gives x.touch[2u]. Parent must
                // be set before this is read.
                return string.Format("{0}[{1}u]", Parent.ApiAddress, m_index);
            }
        }

        #endregion
    }

    public class CyRegCsxTouchList : CyRegGroupList<CyRegCsxTouch>
    {
        #region Constructors

        public CyRegCsxTouchList(CyParameters parameters, CyWidget widget)
            : base(parameters)
        {
            Widget = widget;
            BaseName = "TOUCH";
            FieldName = "touch";
            ApiType = string.Format("{0}_{1}", m_instanceName, "CSX_TOUCHPAD_TOUCH_STRUCT");
            HostAccess = CyEAccess.RO;
            Initialize();
        }

        #endregion

        #region Methods

        protected override void Collect()
        {
            // A CsxMaxFingers of zero gives an empty array and no records. The i passed to each
            // record is the index used in its ApiAddress.
            int len = m_settings.CsxMaxFingers;
            m_regGroups = new CyRegCsxTouch[len];
            for (int i = 0; i < len; ++i)
            {
                m_regGroups[i] = new CyRegCsxTouch(m_parameters, Widget, i);
                Append(m_regGroups[i]);
            }
        }

        #endregion

        #region Properties

        public CyWidget Widget
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the name of the field with its size macro included
        /// This is useful for generating code for the widget config structure which contains a list object.
        /// </summary>
        public override string FullFieldName
        {
            get
            {
                // The array size is written as a macro rather than a number. Example: instance
                // name CS gives "touch [CS_CSX_MAX_FINGERS]".
                return string.Format("{0} [{1}_{2}]", FieldName, m_instanceName, "CSX_MAX_FINGERS");
            }
        }
        #endregion
    }
}
