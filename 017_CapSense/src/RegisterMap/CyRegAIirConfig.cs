/*
 * Maps a widget's adaptive IIR filter settings onto a read-only group of six one-byte registers
 * and copies values between those registers and the widget's properties. Collect creates the
 * registers and appends them. SetValues copies each widget property into its register. GetValues
 * copies each register back into the same property. Both depend on Collect having run first,
 * because they use the register properties it assigns.
 */
using System.Linq;

namespace CapSense.RegisterMap
{
    public class CyRegAIirConfig : CyRegWidgetBase
    {
        #region Construction
        public CyRegAIirConfig(CyParameters parameters, CyWidget widget)
            : base(parameters, widget)
        {
            // The instance prefix carries the widget's Macro so each widget gets its own register
            // names, while the generic prefix stays the same for every widget.
            m_regNamePrefix = this.Macro + "_AIIR_CONFIG";
            m_regGenericNamePrefix = "AIIR_CONFIG";
            BaseName = "AIIR_CONFIG";
            FieldName = "aiirConfig";
            Name = this.Macro + "_AIIR_CONFIG";
            ApiType = "ADAPTIVE_FILTER_CONFIG_STRUCT";
            HostAccess = CyEAccess.RO;

            // Initialize runs last, after the names, ApiType and HostAccess have all been
            // assigned.
            Initialize();
        }
        #endregion

        #region Properties
        public CyRegister MaxK { get; private set; }
        public CyRegister MinK { get; private set; }
        public CyRegister NoMoveTh { get; private set; }
        public CyRegister LittleMovTh { get; private set; }
        public CyRegister LargeMovTh { get; private set; }
        public CyRegister DivVal { get; private set; }
        #endregion

        #region Methods
        protected override void Collect()
        {
            // The appended order is maxK, minK, the three movement thresholds and then divVal. The
            // threshold registers' C field names (posMoveTh, posSlowMoveTh, posFastMoveTh) differ
            // from their register names.
            MaxK = new CyRegister(CyERegSize.UInt8, "AIIR_MAXK", "maxK");
            this.Append(MaxK);

            MinK = new CyRegister(CyERegSize.UInt8, "AIIR_MINK", "minK");
            this.Append(MinK);

            NoMoveTh = new CyRegister(CyERegSize.UInt8, "AIIR_NO_MOV_TH", "posMoveTh");
            this.Append(NoMoveTh);

            LittleMovTh = new CyRegister(CyERegSize.UInt8, "AIIR_LITTLE_MOV_TH", "posSlowMoveTh");
            this.Append(LittleMovTh);

            LargeMovTh = new CyRegister(CyERegSize.UInt8, "AIIR_LARGE_MOV_TH", "posFastMoveTh");
            this.Append(LargeMovTh);

            DivVal = new CyRegister(CyERegSize.UInt8, "AIIR_DIV_VAL", "divVal");
            this.Append(DivVal);
        }
        protected override void SetValues(bool recursive)
        {
            CyWidgetProperties prop = Widget.Properties;

            // Each widget property goes to the register built for it in Collect, so any register
            // left null there would throw here.
            this.MaxK.SetValue<int>(prop.AIirCoeffMaxLimit);
            this.MinK.SetValue<int>(prop.AIirCoeffMinLimit);
            this.NoMoveTh.SetValue<int>(prop.AIirPositionMoveTh);
            this.LittleMovTh.SetValue<int>(prop.AIirPositionSlowMoveTh);
            this.LargeMovTh.SetValue<int>(prop.AIirPositionFastMoveTh);
            this.DivVal.SetValue<int>(prop.AIirCoeffDivisor);
        }
        protected override void GetValues(bool recursive)
        {
            CyWidgetProperties prop = Widget.Properties;

            // Each property is overwritten with its register's value, and the current property
            // value is passed into GetValue. The six pairs match SetValues one for one.
            prop.AIirCoeffMaxLimit = this.MaxK.GetValue<int>(prop.AIirCoeffMaxLimit);
            prop.AIirCoeffMinLimit = this.MinK.GetValue<int>(prop.AIirCoeffMinLimit);
            prop.AIirPositionMoveTh = this.NoMoveTh.GetValue<int>(prop.AIirPositionMoveTh);
            prop.AIirPositionSlowMoveTh = this.LittleMovTh.GetValue<int>(prop.AIirPositionSlowMoveTh);
            prop.AIirPositionFastMoveTh = this.LargeMovTh.GetValue<int>(prop.AIirPositionFastMoveTh);
            prop.AIirCoeffDivisor = this.DivVal.GetValue<int>(prop.AIirCoeffDivisor);
        }
        #endregion
    }
}
