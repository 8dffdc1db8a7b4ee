/*
 * Keeps the Signals tab's signal container and the stored LIN signal and frame properties in step,
 * in both directions. Reading from properties rebuilds the container's data frames from the frame
 * infos, then places each signal info into its frame or into the signal pocket. Writing back
 * flattens pocket and frame signals into a CySignalInfo array, stores it with the opacity, and
 * hands the same array to the frames tab grid. Change events from the container, its pocket and
 * its frame set, and leaving the tab, trigger the write-back. Becoming visible makes the frames
 * tab save first and then refreshes this tab.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NorleNo.Extensions.Gde;
using NorleNo.Common.Base;

#endregion

namespace LIN_v5_0
{
    public partial class CySignalsTab : CyParamEditTemplate
    {
        #region Constructors
        public CySignalsTab()
        {
            InitializeComponent();
        }

        public CySignalsTab(GarlaBexParameters parameters)
            : this()
        {
            m_parameters = parameters;
            m_linProperties = m_parameters.m_linProperties;

            // Registers this tab on the shared parameters object, so other tabs can reach it
            // through m_parameters.m_signalsTab.
            m_parameters.m_signalsTab = this;

            // All three sources route their change notifications to UpdateProperties, so any edit
            // in the container, pocket or frame set is written back at once.
            m_signalContainer.PropertyChanged += new PropertyChangedEventHandler(m_signal_PropertyChanged);
            m_signalContainer.SignalPocket.PropertyChanged += new PropertyChangedEventHandler(m_signal_PropertyChanged);
            m_signalContainer.DataFramesSet.PropertyChanged += new PropertyChangedEventHandler(m_signal_PropertyChanged);
        }
        #endregion

        #region Implementation of CyEditingTabTemplate class
        public override string TabName
        {
            get
            {
                return "Signals";
            }
        }

        /// <summary>
        /// Returns early while properties are loading, or while the legend's AllowOnSignalChanged
        /// flag is false. UpdateSignalsGui clears that flag while it rebuilds, so a half-rebuilt
        /// signal set is never stored.
        /// </summary>
        public override void UpdateProperties()
        {
            if (m_parameters.m_propertiesLoading == true)
                return;

            if (m_signalContainer.Legend.AllowOnSignalChanged == false)
                return;

            // The cast to byte keeps only the low eight bits; the designer default of 80 fits
            // unchanged.
            m_linProperties.m_propertiesSignals.Opacity = (byte)m_signalContainer.SignalsOpacity;
            m_linProperties.m_propertiesSignals.Signals = FillSignalInfoFromSignals();
            // The frames grid gets the same array instance that is stored in the properties, not a
            // separate copy.
            m_parameters.m_framesTab.framesDataGrid.GetSetSignalsSet = m_linProperties.m_propertiesSignals.Signals;
        }

        public override void UpdateFromProperties()
        {
            // Frames are filled before signals because signal placement finds each signal's frame
            // with FindFrameByID. When the signal array is null, the current signals and opacity
            // are left as they are.
            if (m_linProperties.m_propertiesFrames.Frames != null) 
                FillDataFramesFromFrameInfos(m_linProperties.m_propertiesFrames.Frames);

            if (m_linProperties.m_propertiesSignals.Signals != null)
            {
                m_signalContainer.SignalsOpacity = m_linProperties.m_propertiesSignals.Opacity;
                FillSignalsFromSignalInfos(m_linProperties.m_propertiesSignals.Signals);
            }
        }
        #endregion

        #region GUI updates
        private void m_signal_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateProperties();
        }

        /// <summary>
        /// Rebuilds the frames and signals from properties with legend callbacks off. It then
        /// applies the general tab's check boxes: auto response error deletes the J2602 signals and
        /// adds the RE signal. J2602 compliance then adds or deletes the J2602 signals. If both
        /// boxes are checked, the J2602 signals are deleted and then added back.
        /// </summary>
        public void UpdateSignalsGui()
        {
            m_signalContainer.Legend.AllowOnSignalChanged = false;

            FillDataFramesFromFrameInfos(m_linProperties.m_propertiesFrames.Frames); 
            FillSignalsFromSignalInfos(m_linProperties.m_propertiesSignals.Signals);

            if (m_parameters.m_generalTab.checkBoxAutoRespError.Checked == true)
            {
                m_signalContainer.DeleteJ2602Signals();
                m_signalContainer.AddRESignal();
            }
            else
            {
                m_signalContainer.DeleteRESignal();
            }
            
            if (m_parameters.m_generalTab.checkBoxJ2602Compliance.Checked == true)
            {
                m_signalContainer.AddJ2602Signals();
            }
            else
            {
                m_signalContainer.DeleteJ2602Signals();
            }

            // Stored directly, because UpdateProperties would return early while
            // AllowOnSignalChanged is false; opacity and the frames grid are not touched here.
            m_linProperties.m_propertiesSignals.Signals = FillSignalInfoFromSignals();

            m_signalContainer.Legend.AllowOnSignalChanged = true;
            m_signalContainer.Legend.UpdateLegendFull();
        }
        #endregion

        #region Gui->Properties conversion
        private void FillDataFramesFromFrameInfos(CyFrameInfo[] frameInfoArray)
        {
            // Frames are cleared before the null check, so a null array leaves the frame set empty
            // rather than unchanged.
            m_signalContainer.DataFramesSet.DeleteAll();
            if (frameInfoArray == null)
                return;
            
            foreach (CyFrameInfo frameInfo in frameInfoArray)
            {
                m_signalContainer.DataFramesSet.AddDataFrame(ConvertFrameInfoToGui(frameInfo));
            }
            m_signalContainer.DataFramesSet.RenumberAllSignalsIDs();
        }

        /// <summary>
        /// Clears the signals from both the frames and the pocket, then rebuilds each signal from
        /// its info. A null array leaves no signals, after which the next signal ID is
        /// recalculated.
        /// </summary>
        private void FillSignalsFromSignalInfos(CySignalInfo[] signalInfoArray)
        {
            m_signalContainer.DataFramesSet.DeleteAllSignals(true);
            m_signalContainer.SignalPocket.DeleteAllSignals(true);

            if (signalInfoArray != null)
            {
                foreach (CySignalInfo signalInfo in signalInfoArray)
                {
                    CySignal newSignal = new CySignal(signalInfo.m_signalName,
                        signalInfo.m_length);
                    // An index of -1 marks a signal that has no matching frame; it is replaced by
                    // the starting index only when the frame is found.
                    newSignal.Index = -1;
                    newSignal.Type = (SignalTypes)signalInfo.m_type;
                    newSignal.Attribute = signalInfo.m_attribute;
                    newSignal.Locked = signalInfo.m_locked;
                    newSignal.Description = signalInfo.m_description;

                    // A null or empty stored default keeps whatever initial value the CySignal
                    // constructor set.
                    if (signalInfo.m_defaultValue != null
                        && signalInfo.m_defaultValue.Length > 0)
                    {
                        newSignal.InitialValue = signalInfo.m_defaultValue;
                    }

                    CySignalAppearance newSignalApp = ConvertSignalInfoAppToGui(signalInfo.m_appearance);
                    if (newSignalApp != null)
                        newSignal.Appearance = newSignalApp;

                    GarbeRiaFrame myFrame = m_signalContainer.DataFramesSet.FindFrameByID(
                        signalInfo.m_frameID);
                    if (myFrame != null)
                    {
                        newSignal.Index = signalInfo.m_startingIndex;
                        // A signal its frame refuses goes to the pocket and keeps the starting
                        // index it was given.
                        if (myFrame.AddSignal(newSignal) == false)
                        {
                            m_signalContainer.SignalPocket.AddSignal(newSignal);
                        }
                    }
                    else
                    {
                        // J2602_STATUS signals whose frame is missing are dropped, not placed in
                        // the pocket.
                        if (newSignal.Attribute != CySignalAttribute.J2602_STATUS)
                            m_signalContainer.SignalPocket.AddSignal(newSignal);
                    }
                }
            }

            m_signalContainer.DataFramesSet.CalculateNextSignalID();

        }

        /// <summary>
        /// Pocket signals come first in pocket order, then each frame's signals in frame-list
        /// order. For example, 2 pocket signals and a frame with 3 signals give an array of 5, with
        /// the pocket signals at positions 0 and 1.
        /// </summary>
        private CySignalInfo[] FillSignalInfoFromSignals()
        {
            List<CySignal> signalsList = new List<CySignal>(m_signalContainer.SignalPocket.SignalList);

            foreach (GarbeRiaFrame frame in m_signalContainer.DataFramesSet.DataFrameList)
            {
                // Sorts the frame's own SignalList in place by Index, so the frame's order changes
                // too.
                frame.SignalList.Sort(CySignalComparator.ByIndex);
                signalsList.AddRange(frame.SignalList);
            }

            CySignalInfo[] signalInfoArray = new CySignalInfo[signalsList.Count];

            for (int i = 0; i < signalInfoArray.Length; i++)
            {
                signalInfoArray[i] = ConvertSignalToSignalInfo(signalsList[i]);
            }

            return signalInfoArray;
        }
        #endregion

        #region Data conversion: NET->GUI
        private static CySignalInfo ConvertSignalToSignalInfo(CySignal signal)
        {
            CySignalInfo signalInfo = new CySignalInfo(
                signal.Name, signal.Length, (CySignalType)signal.Type, signal.FrameID, signal.Index);
            signalInfo.m_attribute = signal.Attribute;
            signalInfo.m_locked = signal.Locked;
            signalInfo.m_description = signal.Description;

            // An empty default is replaced: a BYTE_ARRAY signal of length 4 gets {0,0,0,0}, and
            // any other type gets {0}.
            if (signal.InitialValue != null && signal.InitialValue.Length > 0)
            {
                signalInfo.m_defaultValue = signal.InitialValue;
            }
            else
            {
                signalInfo.m_defaultValue = signalInfo.m_type == CySignalType.BYTE_ARRAY ? new int[signal.Length] : new int[] { 0 };
            }

            signalInfo.m_appearance = new CySignalInfoApp();
            // Colors are saved as ARGB ints and the font as a string through the Font
            // TypeConverter; ConvertSignalInfoAppToGui reverses both steps.
            signalInfo.m_appearance.m_fillColor = signal.Appearance.FillBrush.Color.ToArgb();
            signalInfo.m_appearance.m_nameColor = signal.Appearance.NameBrush.Color.ToArgb();
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
            signalInfo.m_appearance.m_nameFont = converter.ConvertToString(signal.Appearance.NameFont);

            return signalInfo;
        }

        private GarbeRiaFrame ConvertFrameInfoToGui(CyFrameInfo frameInfo)
        {
            // The frame is created with the container's DataFramesSet as its owner; direction and
            // type are stored as numbers and cast to the GUI enums.
            GarbeRiaFrame garbeRiaFrame = new GarbeRiaFrame(frameInfo.m_name, frameInfo.m_length,
                frameInfo.m_defaultID, m_signalContainer.DataFramesSet);
            garbeRiaFrame.Direction = (DataFrameDirection)frameInfo.m_direction;
            garbeRiaFrame.Type = (DataFrameTypes)frameInfo.m_type;
            garbeRiaFrame.Association = frameInfo.m_association;
            garbeRiaFrame.Index = frameInfo.m_index;

            return garbeRiaFrame;
        }

        private static CySignalAppearance ConvertSignalInfoAppToGui(CySignalInfoApp signalInfoApp)
        {
            // A null appearance yields null, so the caller keeps the new signal's default
            // appearance.
            if (signalInfoApp != null)
            {
                CySignalAppearance signalApp = new CySignalAppearance();
                signalApp.FillBrush = new SolidBrush(Color.FromArgb(
                    signalInfoApp.m_fillColor));
                signalApp.NameBrush = new SolidBrush(Color.FromArgb(
                    signalInfoApp.m_nameColor));

                TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
                try
                {
                    signalApp.NameFont = (Font)converter.ConvertFromString(
                        signalInfoApp.m_nameFont);
                }
                catch
                {
                    signalApp.NameFont = SystemFonts.DefaultFont;
                }

                return signalApp;
            }

            return null;
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Counts the frame infos whose m_type equals type; the array must not be null, since the
        /// foreach over it would throw.
        /// </summary>
        private static int CalcFramesCountByType(CyFrameInfo[] frameInfoArray, CyFrameType type)
        {
            int result = 0;
            foreach (CyFrameInfo frameInfo in frameInfoArray)
            {
                if (frameInfo.m_type == type)
                    result++;
            }
            return result;
        }
        #endregion

        #region GUI events handlers
        private void CySignalsTab_Leave(object sender, EventArgs e)
        {
            UpdateProperties();
        }

        private void CySignalsTab_VisibleChanged(object sender, EventArgs e)
        {
            // Only the change to visible acts. The frames tab saves its edits first, so the frame
            // infos this tab rebuilds from are current.
            if (this.Visible)
            {
                m_parameters.m_framesTab.UpdateProperties();

                UpdateSignalsGui();
            }
        }
        #endregion
    }
}
