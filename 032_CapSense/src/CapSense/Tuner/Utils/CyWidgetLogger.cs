/*
 * Supplies one widget's log columns and values through ICyLogger: the widget status bit first,
 * then the position fields the widget's register block actually has. GetColumnNames and GetValues
 * test the same Log flags in the same order, and the private GetPositionNames mirrors the public
 * GetPositionValues branch for branch, so each name sits above its value. The status comes from a
 * shared bit array indexed by this widget's position, and the positions are read from the register
 * block's current values on each enumeration.
 */
using System.Collections.Generic;
using CapSense.RegisterMap;

namespace CapSense.Tuner.Utils
{
    /// <summary>
    /// CapSense widget data logger.
    /// </summary>
    public class CyWidgetLogger : ICyLogger
    {
        /// <summary>
        /// Widget.
        /// </summary>
        private readonly CyWidget m_widget;

        /// <summary>
        /// Widget register block.
        /// </summary>
        private readonly CyRegRamWidget m_regWidget;

        /// <summary>
        /// WdgtStatus array.
        /// </summary>
        private readonly CyRegBitArray m_wdgtStatus;

        /// <summary>
        /// Widget index in register arrays.
        /// </summary>
        private readonly int m_wdgtIndex;

        /// <summary>
        /// Initializes a CyWidgetLogger instance.
        /// </summary>
        /// <param name="widget">Widget.</param>
        /// <param name="regWidget">Widget register block.</param>
        /// <param name="wdgtStatus">WdgtStatus array.</param>
        /// <param name="wdgtIndex">Widget index in register arrays.</param>
        public CyWidgetLogger(CyWidget widget, CyRegRamWidget regWidget, CyRegBitArray wdgtStatus, int wdgtIndex)
        {
            m_widget = widget;
            m_regWidget = regWidget;
            m_wdgtStatus = wdgtStatus;
            // The index selects this widget's bit in the shared status array, so it must match the
            // widget's place in the register arrays.
            m_wdgtIndex = wdgtIndex;
        }

        /// <summary>
        /// Gets widget.
        /// </summary>
        public CyWidget Widget
        {
            get { return m_widget; }
        }

        #region Interface implementation

        /// <summary>
        /// Gets log column names.
        /// </summary>
        /// <returns>Widget log column names.</returns>
        public IEnumerable<string> GetColumnNames()
        {
            if (m_widget.Properties.Log.WdgtStatus)
            {
                yield return
                    string.Format("{0}_{1}", "WdgtStatus", m_widget.Name);
            }

            if (m_widget.Properties.Log.Position)
            {
                foreach (string name in GetPositionNames())
                {
                    yield return string.Format("{0}_{1}", name, m_widget.Name);
                }
            }
        }

        /// <summary>
        /// Gets widget values.
        /// </summary>
        /// <returns>Widget values.</returns>
        public IEnumerable<uint> GetValues()
        {
            if (m_widget.Properties.Log.WdgtStatus)
            {
                // The status bit is logged as 1 when set and 0 when clear.
                yield return (m_wdgtStatus[m_wdgtIndex]) ? 1U : 0;
            }

            // The position block adds zero or more values depending on which position registers
            // the widget has.
            if (m_widget.Properties.Log.Position)
            {
                foreach (uint value in GetPositionValues())
                {
                    yield return value;
                }
            }
        }

        #endregion

        #region Utils

        /// <summary>
        /// Returns an enumerator that iterates through a collection for touch position.
        /// </summary>
        /// <returns>An System.Collections.Generic.IEnumerable{string} that contains position column names.</returns>
        private IEnumerable<string> GetPositionNames()
        {
            if (m_regWidget.HasPosition)
            {
                // A single position element gets the bare name "Pos", while several get numbered
                // names; for example, three elements give Pos0, Pos1 and Pos2.
                if (m_regWidget.Position.Count > 1)
                {
                    for (int i = 0; i < m_regWidget.Position.Count; i++)
                    {
                        yield return string.Format("Pos{0}", i);
                    }
                }
                else
                {
                    yield return "Pos";
                }
            }

            if (m_regWidget.HasPosCol)
            {
                yield return "PosCol";
            }

            if (m_regWidget.HasPosRow)
            {
                yield return "PosRow";
            }

            // Advanced positions replace the plain PosX and PosY registers: each advanced entry
            // adds an X and Y pair, and PosX and PosY are checked only when advanced positions are
            // absent.
            if (m_regWidget.HasAdvPosition)
            {
                for (int i = 0; i < m_regWidget.AdvPosition.Pos.Count; i++)
                {
                    yield return string.Format("PosX{0}", i);
                    yield return string.Format("PosY{0}", i);
                }
            }
            else
            {
                if (m_regWidget.HasPosX)
                {
                    yield return "PosX";
                }

                if (m_regWidget.HasPosY)
                {
                    yield return "PosY";
                }
            }

            // Each CSX touch adds four columns in X, Y, Z, ID order; for example, two touches give
            // PosX0, PosY0, PosZ0, PosID0, PosX1, PosY1, PosZ1 and PosID1.
            if (m_regWidget.HasTouch)
            {
                for (int i = 0; i < m_regWidget.CsxTouch.Count; i++)
                {
                    yield return string.Format("PosX{0}", i);
                    yield return string.Format("PosY{0}", i);
                    yield return string.Format("PosZ{0}", i);
                    yield return string.Format("PosID{0}", i);
                }
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection for touch position.
        /// </summary>
        /// <returns>An System.Collections.Generic.IEnumerable{uint} that contains position values.</returns>
        public IEnumerable<uint> GetPositionValues()
        {
            // The branches and their order must stay identical to GetPositionNames, because the
            // log pairs the nth name with the nth value.
            if (m_regWidget.HasPosition)
            {
                for (int i = 0; i < m_regWidget.Position.Count; i++)
                {
                    yield return m_regWidget.Position[i].Value;
                }
            }

            if (m_regWidget.HasPosCol)
            {
                yield return m_regWidget.PosCol.Value;
            }

            if (m_regWidget.HasPosRow)
            {
                yield return m_regWidget.PosRow.Value;
            }

            // Each advanced position emits its X and then its Y value, matching the PosX and PosY
            // name pairs.
            if (m_regWidget.HasAdvPosition)
            {
                for (int i = 0; i < m_regWidget.AdvPosition.Pos.Count; i++)
                {
                    yield return m_regWidget.AdvPosition.Pos[i].X.Value;
                    yield return m_regWidget.AdvPosition.Pos[i].Y.Value;
                }
            }
            else
            {
                if (m_regWidget.HasPosX)
                {
                    yield return m_regWidget.PosX.Value;
                }

                if (m_regWidget.HasPosY)
                {
                    yield return m_regWidget.PosY.Value;
                }
            }

            // Each touch record emits four values in X, Y, Z, Id order, matching its four column
            // names.
            if (m_regWidget.HasTouch)
            {
                for (int i = 0; i < m_regWidget.CsxTouch.Count; i++)
                {
                    yield return m_regWidget.CsxTouch[i].X.Value;
                    yield return m_regWidget.CsxTouch[i].Y.Value;
                    yield return m_regWidget.CsxTouch[i].Z.Value;
                    yield return m_regWidget.CsxTouch[i].Id.Value;
                }
            }
        }

        #endregion
    }
}
