/*
 * Exposes one general gesture setting, the two-finger settling count, as a byte property. The
 * getter reads the Gestures_TwoFingerSettlingCount entry from the inherited parameter set, and the
 * setter stores a new value only when the C_TWO_FINGER_SETTLING_COUNT range check accepts it.
 */
namespace CapSense_CSD_P4_v2_40
{
    using NorleNo.Extensions.Common;
    using NorleNo.Extensions.Gde;
    using System;
    using System.ComponentModel;

    [Serializable]
    public class CyGeneralGesturesProperties : CyParamInteraction, ICyPropertiesWrapper
    {
        #region Properties

        /// <summary> Settling count for two finger gestures
        /// to be calculated. </summary>
         [DisplayName("Two finger settling count")]
         [Description("This parameter sets a delay threshold must be met before two finger gestures are computed.")]
         [Category("\t\t\t\t\t\t\tGeneral Gesture Parameters")]
        public byte TwoFingerSettlingCount
        {
            get
            {
                return this.GetValue<byte>("Gestures_TwoFingerSettlingCount");
            }
            set
            {
                if (CyCsConst.C_TWO_FINGER_SETTLING_COUNT.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_TwoFingerSettlingCount", value);
                }
            }
        }

        #endregion

        /// <summary> Constructor. </summary>
        public CyGeneralGesturesProperties() { }

        /// <summary> Constructor. </summary>
        public CyGeneralGesturesProperties(CyCSParameters parameters)
            : base(parameters) { }

        /// <summary> Get's additional custom properties. </summary>
        public object[] GetAdditionalProperties()
        {
            // CyGestures always puts this wrapper first in its enabled-gesture list, whatever
            // flags are set, and this method hands back the wrapper itself in a new one-element
            // array.
            return new object[] { this };
        }

    }
}
