/*
 * Holds the threshold values of one widget in two parallel sets, live and faded, and converts
 * between stored values and chart positions. Hysteresis is stored as one distance, so the plus and
 * minus lines sit at FingerTh + Hysteresis and FingerTh − Hysteresis. Setting either position
 * recomputes Hysteresis as the absolute distance from FingerTh, which moves both lines
 * symmetrically. For example, with FingerTh 100 and Hysteresis 10 the lines are at 110 and 90;
 * moving the minus line to 85 sets Hysteresis to 15 and the plus line jumps to 115. The name and
 * the proximity flag are fixed at construction.
 */
using System;

namespace CapSense.Tuner.Controls.Charts
{
    public class CyThresholdData
    {
        #region Private fields

        private readonly string m_widgetName;
        private readonly bool m_isProximity;

        #endregion

        #region Constructor

        public CyThresholdData(string widgetName, bool isProx)
        {
            m_widgetName = widgetName;
            m_isProximity = isProx;
        }

        #endregion

        #region Public properties

        public string WidgetName
        {
            get { return m_widgetName; }
        }

        public bool IsProximity
        {
            get { return m_isProximity; }
        }

        public int FingerTh { get; set; }
        public int NoiseTh { get; set; }
        public int ProxTouchTh { get; set; }
        public int Hysteresis { get; set; }

        public int FadedFingerTh { get; set; }
        public int FadedNoiseTh { get; set; }
        public int FadedProxTouchTh { get; set; }
        public int FadedHysteresis { get; set; }

        /// <summary>
        /// Because the setter takes Math.Abs, moving the plus line below FingerTh still yields a
        /// positive hysteresis. For example, with FingerTh 100, a value of 95 gives Hysteresis 5,
        /// and the getter then returns 105.
        /// </summary>
        public int PlusHysteresisPos
        {
            get { return FingerTh + Hysteresis; }
            set { Hysteresis = Math.Abs(FingerTh - value); }
        }

        /// <summary>
        /// Mirror of PlusHysteresisPos: with FingerTh 100, setting 105 gives Hysteresis 5, and the
        /// line reads back as 95.
        /// </summary>
        public int MinusHysteresisPos
        {
            get { return FingerTh - Hysteresis; }
            set { Hysteresis = Math.Abs(FingerTh - value); }
        }

        /// <summary>
        /// Same arithmetic applied to the faded set, using FadedFingerTh and FadedHysteresis.
        /// </summary>
        public int PlusFadedHysteresisPos
        {
            get { return FadedFingerTh + FadedHysteresis; }
            set { FadedHysteresis = Math.Abs(FadedFingerTh - value); }
        }

        public int MinusFadedHysteresisPos
        {
            get { return FadedFingerTh - FadedHysteresis; }
            set { FadedHysteresis = Math.Abs(FadedFingerTh - value); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// For either hysteresis type this returns the hysteresis distance, not the line's
        /// position; GetPosition gives the position. Unknown types return 0.
        /// </summary>
        public int GetValue(CyEThresholdLineType type, bool isFaded = false)
        {
            switch (type)
            {
                case CyEThresholdLineType.FingerThreshold:
                    return isFaded ? FadedFingerTh : FingerTh;
                case CyEThresholdLineType.NoiseThreshold:
                    return isFaded ? FadedNoiseTh : NoiseTh;
                case CyEThresholdLineType.ProxTouchThreshold:
                    return isFaded ? FadedProxTouchTh : ProxTouchTh;
                case CyEThresholdLineType.PlusHysteresis:
                case CyEThresholdLineType.MinusHysteresis:
                    return isFaded ? FadedHysteresis : Hysteresis;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Shorthand for GetValue with isFaded set to true.
        /// </summary>
        public int GetFadedValue(CyEThresholdLineType type)
        {
            return GetValue(type, true);
        }

        /// <summary>
        /// Writes only the live set. Both hysteresis types set the shared distance directly, and
        /// unknown types are ignored.
        /// </summary>
        public void SetValue(CyEThresholdLineType type, int value)
        {
            switch (type)
            {
                case CyEThresholdLineType.FingerThreshold:
                    FingerTh = value;
                    break;
                case CyEThresholdLineType.NoiseThreshold:
                    NoiseTh = value;
                    break;
                case CyEThresholdLineType.ProxTouchThreshold:
                    ProxTouchTh = value;
                    break;
                case CyEThresholdLineType.PlusHysteresis:
                case CyEThresholdLineType.MinusHysteresis:
                    Hysteresis = value;
                    break;
            }
        }

        /// <summary>
        /// Converts a line type into the vertical coordinate the line is drawn at. Only the
        /// hysteresis types differ from GetValue, since they are offsets from the finger threshold.
        /// </summary>
        public int GetPosition(CyEThresholdLineType type, bool isFaded)
        {
            switch (type)
            {
                case CyEThresholdLineType.MinusHysteresis:
                    return isFaded ? MinusFadedHysteresisPos : MinusHysteresisPos;
                case CyEThresholdLineType.PlusHysteresis:
                    return isFaded ? PlusFadedHysteresisPos : PlusHysteresisPos;
                default:
                    return GetValue(type, isFaded);
            }
        }

        /// <summary>
        /// Accepts a dragged position and stores it in the live set only. For hysteresis lines it
        /// goes through the position setters, so the distance is recomputed as in the example
        /// above.
        /// </summary>
        public void SetPosition(CyEThresholdLineType type, int value)
        {
            switch (type)
            {
                case CyEThresholdLineType.MinusHysteresis:
                    MinusHysteresisPos = value;
                    break;
                case CyEThresholdLineType.PlusHysteresis:
                    PlusHysteresisPos = value;
                    break;
                default:
                    SetValue(type, value);
                    break;
            }
        }

        /// <summary>
        /// The finger line is labelled PT on proximity widgets and FT otherwise. For example, a
        /// proximity widget named "Prox0" gives "Prox0 PT". Unknown types give an empty name.
        /// </summary>
        public string GetLineName(CyEThresholdLineType type)
        {
            switch (type)
            {
                case CyEThresholdLineType.FingerThreshold:
                    return string.Format("{0} {1}", m_widgetName, (m_isProximity ? "PT" : "FT"));
                case CyEThresholdLineType.ProxTouchThreshold:
                    return string.Format("{0} TT", m_widgetName);
                case CyEThresholdLineType.NoiseThreshold:
                    return string.Format("{0} NT", m_widgetName);
                case CyEThresholdLineType.PlusHysteresis:
                    return string.Format("{0} +H", m_widgetName);
                case CyEThresholdLineType.MinusHysteresis:
                    return string.Format("{0} -H", m_widgetName);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The two leading spaces are part of the text. Both hysteresis lines show the distance ("
        /// H=10") rather than their own positions.
        /// </summary>
        public string GetAnnotationText(CyEThresholdLineType type, bool isFaded)
        {
            switch (type)
            {
                case CyEThresholdLineType.FingerThreshold:
                    return string.Format("  {0}={1}", m_isProximity ? "PT" : "FT", isFaded ? FadedFingerTh : FingerTh);
                case CyEThresholdLineType.ProxTouchThreshold:
                    return string.Format("  TT={0}", isFaded ? FadedProxTouchTh : ProxTouchTh);
                case CyEThresholdLineType.NoiseThreshold:
                    return string.Format("  NT={0}", isFaded ? FadedNoiseTh : NoiseTh);
                case CyEThresholdLineType.PlusHysteresis:
                case CyEThresholdLineType.MinusHysteresis:
                    return string.Format("  H={0}", isFaded ? FadedHysteresis : Hysteresis);
                default:
                    return string.Empty;
            }
        }

        #endregion
    }
}
