/*
 * Describes one widget's flash configuration structure as an ordered list of registers, and
 * produces the C initializer text for each of them. Collect creates the registers in layout order
 * and attaches to each one a C macro expression or a value string. Each Has property decides
 * whether an optional register exists, and it reads only project-wide settings, widget lists,
 * parameters or the doxygen flag, never this widget. So every widget structure in a project gets
 * the same set of fields. A widget that does not use a field gets a zero or typed null expression
 * for it. SetValues then fills numeric values from the widget and the settings, and GetValues
 * reads nothing back.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace CapSense_P4_v3_0.RegisterMap
{
  public class CyRegFlashWidget : CyRegWidgetBase
  {
#region Constructors

      /// <summary>
      /// Derives the structure's names from the base Macro, the widget name and the instance name
      /// before Initialize runs. For example, with instance name X the C type becomes
      /// X_FLASH_WD_STRUCT.
      /// </summary>
      public CyRegFlashWidget(CyParameters parameters, CyWidget widget)
          : base(parameters, widget)
      {
          BaseName = string.Format("{0}_FLASH_STRUCT", this.Macro);
          Description = string.Format("{0} widget FLASH structure", this.Widget.Name);
          ApiType = string.Format("{0}_{1}", this.m_instanceName, "FLASH_WD_STRUCT");

          this.Initialize();
      }

#endregion

#region Properties 

      /// <summary>
      /// Like every register property here, only this class can assign it, and Collect is where it
      /// gets its value.
      /// </summary>
      public CyRegister Ptr2SnsFlash
      {
          get;
          private set;
      }


      public CyRegister Ptr2WdgtRam
      {
          get;
          private set;
      }


      public CyRegister Ptr2SnsRam
      {
          get;
          private set;
      }


      public CyRegister Ptr2FltrHistory
      {
          get;
          private set;
      }


      public CyRegister Ptr2DebounceArr
      {
          get;
          private set;
      }


      /// <summary>
      /// Holds nine 1-bit fields, from SnsFreq to MultiphaseTx, which Collect appends to it rather
      /// than to the widget structure.
      /// </summary>
      public CyRegister StaticConfig
      {
          get;
          private set;
      }
      

      public CyRegBitField Diplexing
      {
          get;
          private set;
      }
      

      public CyRegBitField SnsFreq
      {
          get;
          private set;
      }
      

      public CyRegBitField GangedSns
      {
          get;
          private set;
      }
      

      public CyRegBitField SharedIo
      {
          get;
          private set;
      }
      

      public CyRegBitField PosIirFilter
      {
          get;
          private set;
      }
      

      public CyRegBitField PosMedianFilter
      {
          get;
          private set;
      }
      

      public CyRegBitField PosAverageFilter
      {
          get;
          private set;
      }
      

      public CyRegBitField PosJitterFilter
      {
          get;
          private set;
      }
      
      
      public CyRegBitField MultiphaseTx
      {
          get;
          private set;
      }


      public CyRegister TotalNumSns
      {
          get;
          private set;
      }


      public CyRegister WdgtType
      {
          get;
          private set;
      }


      /// <summary>
      /// Created only when HasCsdBlk is true; for any other configuration the property keeps its
      /// default.
      /// </summary>
      public CyRegister Csdblk
      {
          get;
          private set;
      }


      public CyRegister SlotIndex
      {
          get;
          private set;
      }


      public CyRegister SenseMethod
      {
          get;
          private set;
      }


      public CyRegister NumCols
      {
          get;
          private set;
      }


      public CyRegister NumRows
      {
          get;
          private set;
      }


      public CyRegister RamObjectSize
      {
          get;
          private set;
      }


      public CyRegister XResolution
      {
          get;
          private set;
      }


      public CyRegister YResolution
      {
          get;
          private set;
      }


      public CyRegister XCentroidMultiplier
      {
          get;
          private set;
      }


      public CyRegister YCentroidMultiplier
      {
          get;
          private set;
      }


      public CyRegister Ptr2SnsCpArr
      {
          get;
          private set;
      }


      public CyRegister Ptr2NoiseEnvlp
      {
          get;
          private set;
      }


      public CyRegister Ptr2DiplexTable
      {
          get;
          private set;
      }


      public CyRegister Ptr2CsxTouchpad
      {
          get;
          private set;
      }
      

      public CyRegister Ptr2PosHistory
      {
          get;
          private set;
      }


      public CyRegister Ptr2TxMultiphaseCoeff 
      {
          get;
          private set;
      }


      public CyRegister TxMultiphaseSign
      {
          get;
          private set;
      }

#endregion

#region Visible properties

      /// <summary>
      /// Doxygen mode forces the field into the structure so that documentation covers every
      /// possible member, whatever the actual project uses.
      /// </summary>
      public bool HasCsdBlk
      {
          get
          {
              // Dual block only
              return (m_parameters.IsDualBlock() || m_doxygenMode);
          }
      }
      
      
      public bool HasSlotIndex
      {
          get
          {
              // Dual block only
              return (m_parameters.IsDualBlock() || m_doxygenMode);
          }
      }


      public bool HasSenseMethod
      {
          get
          {
              // True when the project mixes sensing methods; a single-method project has no
              // per-widget method field unless doxygen mode is on.
              return (m_widgets.HasMultipleSensingMethods() || m_doxygenMode);
          }
      }


      public bool HasNumRows
      {
          get
          {
              return (m_widgets.HasDualWidgets || m_doxygenMode);
          }
      }

      
      public bool HasSelfTestEnable
      {
          get
          {
              // Unlike most neighbours, this has no doxygen override, so RAM_OBJECT_SIZE appears
              // only when self-test is enabled.
              return (m_settings.SelfTestEnable);
          }
      }

      
      public bool HasXResolution
      {
          get
          {
              return (m_widgets.HasCentroids || m_doxygenMode);
          }
      }


      public bool HasYResolution
      {
          get
          {
              return (m_widgets.HasTouchpads || m_doxygenMode);
          }
      }


      public bool HasXCentroidMultiplier
      {
          get
          {
              return (m_widgets.HasCentroids || m_doxygenMode);
          }
      }


      public bool HasYCentroidMultiplier
      {
          get
          {
              return (m_widgets.HasTouchpads || m_doxygenMode);
          }
      }


      public bool HasTxMultiphaseSign
      {
          get
          {
              // This has no doxygen override either; the sign register exists only if some widget
              // in the project uses multiphase Tx.
              return (m_widgets.HasMultiphaseTxWidgets);
          }
      }


      public bool HasPtr2SnsCpArr
      {
          get
          {
              // The && binds tighter than ||, so this reads (CSD widgets and self-test) or the
              // SensorCp feature, and doxygen mode plays no part.
              return (m_settings.HasCsdWidgets && m_settings.SelfTestEnable || m_parameters.IsFeatureSupported(CyEFeature.SensorCp));
          }
      }


      public bool HasPtr2NoiseEnvlp
      {
          get
          {
              // It evaluates as (CSD widgets and SmartSense auto-tuning) or doxygen mode.
              return (m_settings.HasCsdWidgets && m_settings.IsSmartSenseAutoEnabled || m_doxygenMode);
          }
      }

      
      public bool HasPtr2DiplexTable
      {
          get
          {
              return (m_widgets.HasDiplexedWidgets || m_doxygenMode);
          }
      }

      
      public bool HasPtr2CsxTouchpad
      {
          get
          {
              // Depends only on whether any CSX touchpad exists in the project; there is no
              // doxygen override.
              return (m_widgets.HasCsxTouchpads);
          }
      }


      public bool HasPtr2PosHistory
      {
          get
          {
              return (m_widgets.HasCentroids || m_doxygenMode);
          }
      }


      public bool HasPtr2TxMultiphaseCoeff
      {
          get
          {
              return (m_widgets.HasMultiphaseTxWidgets);
          }
      }

#endregion
#region ICyBaseRegister Implementation

      /// <summary>
      /// The order of Append calls fixes the order of fields in the generated structure, so any
      /// reordering changes the layout that the C side must match. The pointer registers come
      /// first, then STATIC_CONFIG with its bit fields, then the counts and type, and after that
      /// the optional registers.
      /// </summary>
      protected override void Collect()
      {
          // PTR2SNS_FLASH (spans 4 bytes)
          this.Ptr2SnsFlash = new CyRegister(CyERegSize.UInt32, "PTR2SNS_FLASH", "ptr2SnsFlash");
          this.Ptr2SnsFlash.ApiType = "void const *";
          this.Ptr2SnsFlash.Macro = this.GetPtr2SnsFlashMacro();
          this.Ptr2SnsFlash.SkipMacro = true;
          this.Append(this.Ptr2SnsFlash);

          // PTR2WD_RAM (spans 4 bytes)
          this.Ptr2WdgtRam = new CyRegister(CyERegSize.UInt32, "PTR2WD_RAM", "ptr2WdgtRam");
          this.Ptr2WdgtRam.ApiType = "void *";
          this.Ptr2WdgtRam.Macro = this.GetPtr2WdgtRamMacro();
          this.Ptr2WdgtRam.SkipMacro = true;
          this.Append(this.Ptr2WdgtRam);

          // PTR2SNS_RAM (spans 4 bytes)
          this.Ptr2SnsRam = new CyRegister(CyERegSize.UInt32, "PTR2SNS_RAM", "ptr2SnsRam");
          this.Ptr2SnsRam.ApiType = string.Format("{0}_{1} *", this.m_instanceName, "RAM_SNS_STRUCT");
          this.Ptr2SnsRam.Macro = this.GetPtr2SnsRamMacro();
          this.Ptr2SnsRam.SkipMacro = true;
          this.Append(this.Ptr2SnsRam);

          // PTR2FTLR_HISTORY (spans 4 bytes)
          this.Ptr2FltrHistory = new CyRegister(CyERegSize.UInt32, "PTR2FLTR_HISTORY", "ptr2FltrHistory");
          this.Ptr2FltrHistory.ApiType = "void *";
          this.Ptr2FltrHistory.Macro = this.GetFilterHistoryMacro();
          this.Ptr2FltrHistory.SkipMacro = true;
          this.Append(this.Ptr2FltrHistory);

          // PTR2DEBOUNCE (spans 4 bytes)
          this.Ptr2DebounceArr = new CyRegister(CyERegSize.UInt32, "PTR2DEBOUNCE", "ptr2DebounceArr");
          this.Ptr2DebounceArr.ApiType = "uint8 *";
          this.Ptr2DebounceArr.Macro = this.GetDebounceArrMacro();
          this.Ptr2DebounceArr.SkipMacro = true;
          this.Append(this.Ptr2DebounceArr);          

          // STATIC_CONFIG (16-bit register)
          this.StaticConfig = new CyRegister(CyERegSize.UInt16, "STATIC_CONFIG", "staticConfig");
          this.Append(this.StaticConfig);

          // SNS_FREQ (1 bit)
          this.SnsFreq = new CyRegBitField(1, "SNS_FREQ");
          this.StaticConfig.Append(this.SnsFreq);

          // DIPLEXING (1 bit)
          this.Diplexing = new CyRegBitField(1, "DIPLEXING");
          this.StaticConfig.Append(this.Diplexing);

          // GANGED_SNS (1 bit)
          this.GangedSns = new CyRegBitField(1, "GANGED_SNS");
          this.StaticConfig.Append(this.GangedSns);

          // SHARED_IO (1 bit)
          this.SharedIo = new CyRegBitField(1, "SHARED_IO");
          this.StaticConfig.Append(this.SharedIo);

          // POS_IIR_FILTER (1 bit)
          this.PosIirFilter = new CyRegBitField(1, "POS_IIR_FILTER");
          this.StaticConfig.Append(this.PosIirFilter);

          // POS_MEDIAN_FILTER (1 bit)
          this.PosMedianFilter = new CyRegBitField(1, "POS_MEDIAN_FILTER");
          this.StaticConfig.Append(this.PosMedianFilter);

          // POS_AVERAGE_FILTER (1 bit)
          this.PosAverageFilter = new CyRegBitField(1, "POS_AVERAGE_FILTER");
          this.StaticConfig.Append(this.PosAverageFilter);

          // POS_JITTER_FILTER (1 bit)
          this.PosJitterFilter = new CyRegBitField(1, "POS_JITTER_FILTER");
          this.StaticConfig.Append(this.PosJitterFilter);

          // MULTIPHASE_TX (1 bit)
          this.MultiphaseTx = new CyRegBitField(1, "MULTIPHASE_TX");
          this.StaticConfig.Append(this.MultiphaseTx);

          // TOTAL_NUM_SNS (16-bit register)
          this.TotalNumSns = new CyRegister(CyERegSize.UInt16, "TOTAL_NUM_SNS", "totalNumSns");
          this.TotalNumSns.Macro = this.GetNumSensorsMacro();
          this.TotalNumSns.SkipMacro = true;
          this.Append(this.TotalNumSns);

          // WD_TYPE (8 bits)
          this.WdgtType = new CyRegister(CyERegSize.UInt8, "TYPE", "wdgtType");
          this.WdgtType.Macro = this.GetWidgetTypeMacro();
          this.WdgtType.SkipMacro = true;
          this.Append(this.WdgtType);

          // From here on, each register is appended only if its Has property is true. Those
          // properties are project-wide, so a widget that does not need a field still gets it,
          // with a zero or typed null macro.
          if (this.HasCsdBlk)
          {
              // CSD_BLOCK (8 bits)
              this.Csdblk = new CyRegister(CyERegSize.UInt8, "CSD_BLOCK", "csdblk");
              this.Append(this.Csdblk);
          }

          if (this.HasSlotIndex)
          {
              // SLOT_INDEX (16-bit register)
              this.SlotIndex = new CyRegister(CyERegSize.UInt16, "SLOT_INDEX", "slotIndex");
              this.Append(this.SlotIndex);
          }                

          if (this.HasSenseMethod)
          {
              // SENSE_METHOD (8 bits)
              this.SenseMethod = new CyRegister(CyERegSize.UInt8, "SENSE_METHOD", "senseMethod");
              this.SenseMethod.Macro = this.GetSenseMethodMacro();
              this.SenseMethod.SkipMacro = true;
              this.Append(this.SenseMethod);
          }

          // NUM_COLS (8 bits)
          this.NumCols = new CyRegister(CyERegSize.UInt8, "NUM_COLS", "numCols");
          this.NumCols.Macro = this.GetNumColsMacro();
          this.Append(this.NumCols);

          if (this.HasNumRows)
          {
              // NUM_ROWS (8 bits)
              this.NumRows = new CyRegister(CyERegSize.UInt8, "NUM_ROWS", "numRows");
              this.NumRows.Macro = this.GetNumRowsMacro();
              // SkipMacro follows whether this widget has a real row-count macro, instead of being
              // fixed to true as it is for the pointer registers.
              this.NumRows.SkipMacro = !this.HasNumRowsMacro;
              this.Append(this.NumRows);
          }

          if (this.HasSelfTestEnable)
          {
              // RAM_OBJECT_SIZE (8 bits)
              this.RamObjectSize = new CyRegister(CyERegSize.UInt8, "RAM_OBJECT_SIZE", "ramObjectSize");
              this.RamObjectSize.Macro = this.GetRamObjectSizeMacro();
              this.RamObjectSize.SkipMacro = true;
              this.Append(this.RamObjectSize);
          }

          if (this.HasXResolution)
          {
              // X_RESOLUTION (16-bit register)
              this.XResolution = new CyRegister(CyERegSize.UInt16, "X_RESOLUTION", "xResolution");
              this.XResolution.Macro = this.GetXResolutionMacro();
              this.XResolution.SkipMacro = !this.HasXResolutionMacro;
              this.Append(this.XResolution);
          }

          if (this.HasYResolution)
          {
              // Y_RESOLUTION (16-bit register)
              this.YResolution = new CyRegister(CyERegSize.UInt16, "Y_RESOLUTION", "yResolution");
              this.YResolution.Macro = this.GetYResolutionMacro();
              this.YResolution.SkipMacro = !this.HasYResolutionMacro;
              this.Append(this.YResolution);
          }

          if (this.HasXCentroidMultiplier)
          {
              // X_CENT_MULT (16-bit register)
              this.XCentroidMultiplier = new CyRegister(CyERegSize.UInt16, "X_CENT_MULT", "xCentroidMultiplier");
              this.XCentroidMultiplier.Macro = this.GetXCentroidMultiplierMacro();
              this.XCentroidMultiplier.SkipMacro = !this.HasXCentroidMultiplierMacro;
              // GetXCentroidMultiplierValueString reads GetXResolutionMacro and so the XResolution
              // register. That register exists here because HasXResolution and
              // HasXCentroidMultiplier test the same condition.
              this.XCentroidMultiplier.ValueString = this.GetXCentroidMultiplierValueString();
              this.Append(this.XCentroidMultiplier);
          }

          if (this.HasYCentroidMultiplier)
          {
              // Y_CENT_MULT (16-bit register)
              this.YCentroidMultiplier = new CyRegister(CyERegSize.UInt16, "Y_CENT_MULT", "yCentroidMultiplier");
              this.YCentroidMultiplier.Macro = this.GetYCentroidMultiplierMacro();
              this.YCentroidMultiplier.SkipMacro = !this.HasYCentroidMultiplierMacro;
              // The same pairing holds for Y: HasYResolution and HasYCentroidMultiplier share a
              // condition, so YResolution already exists when this value string is built.
              this.YCentroidMultiplier.ValueString = this.GetYCentroidMultiplierValueString();
              this.Append(this.YCentroidMultiplier);
          }

          if (this.HasPtr2SnsCpArr)
          {
              // PTR2SNS_CP (32-bit)
              this.Ptr2SnsCpArr = new CyRegister(CyERegSize.UInt32, "PTR2SNS_CP", "ptr2SnsCpArr");
              this.Ptr2SnsCpArr.ApiType = "uint8 *";
              this.Ptr2SnsCpArr.Macro = this.GetSnsCpMacro();
              this.Ptr2SnsCpArr.SkipMacro = true;
              this.Append(this.Ptr2SnsCpArr);
          }

          if (this.HasPtr2NoiseEnvlp)
          {
              // PTR2NOISE_ENVLP (32-bit register)
              this.Ptr2NoiseEnvlp = new CyRegister(CyERegSize.UInt32, "PTR2NOISE_ENVLP", "ptr2NoiseEnvlp");
              this.Ptr2NoiseEnvlp.ApiType = string.Format("{0} *", "SMARTSENSE_CSD_NOISE_ENVELOPE_STRUCT");
              this.Ptr2NoiseEnvlp.Macro = this.GetNoiseEnvelopeMacro();
              this.Ptr2NoiseEnvlp.SkipMacro = true;
              this.Append(this.Ptr2NoiseEnvlp);
          }

          if (this.HasPtr2DiplexTable)
          {
              // PTR2DIPLEX_TABLE (32-bit register)
              this.Ptr2DiplexTable = new CyRegister(CyERegSize.UInt32, "PTR2DIPLEX_TABLE", "ptr2DiplexTable");
              this.Ptr2DiplexTable.ApiType = "const uint8 *";
              this.Ptr2DiplexTable.Macro = this.GetDiplexTableMacro();
              this.Ptr2DiplexTable.SkipMacro = true;
              this.Append(this.Ptr2DiplexTable);
          }

          if (this.HasPtr2CsxTouchpad)
          {
              // PTR2CSX_TOUCHPAD (32-bit)
              this.Ptr2CsxTouchpad = new CyRegister(CyERegSize.UInt32, "PTR2CSX_TOUCHPAD", "ptr2CsxTouchpad");
              this.Ptr2CsxTouchpad.ApiType = string.Format("{0}_{1} *", this.m_instanceName, "CSX_TOUCHPAD_DATA_STRUCT");
              this.Ptr2CsxTouchpad.Macro = this.GetPtr2CsxTouchpadMacro();
              this.Ptr2CsxTouchpad.SkipMacro = true;
              this.Append(this.Ptr2CsxTouchpad);
          }

          if (this.HasPtr2PosHistory)
          {
              // PTR2POS_HISTORY (32-bit register)
              this.Ptr2PosHistory = new CyRegister(CyERegSize.UInt32, "PTR2POS_HISTORY", "ptr2PosHistory");
              this.Ptr2PosHistory.ApiType = "void *";
              this.Ptr2PosHistory.Macro = this.GetPtr2PosHistoryMacro();
              this.Ptr2PosHistory.SkipMacro = true;
              this.Append(this.Ptr2PosHistory);
          }

          if (this.HasPtr2TxMultiphaseCoeff)
          {
              // WD_PTR2MPTX_TABLE (32-bit register)
              this.Ptr2TxMultiphaseCoeff = new CyRegister(CyERegSize.UInt32, "WD_PTR2MPTX_TABLE", "ptr2TxMultiphaseCoeff");
              this.Ptr2TxMultiphaseCoeff.ApiType = "const int16 *";
              this.Ptr2TxMultiphaseCoeff.Macro = this.GetPtr2TxMultiphaseCoeffMacro();
              this.Ptr2TxMultiphaseCoeff.SkipMacro = true;
              this.Append(this.Ptr2TxMultiphaseCoeff);
          }

          if (this.HasTxMultiphaseSign)
          {
              // WD_MPTX_SIGN (32-bit register)
              this.TxMultiphaseSign = new CyRegister(CyERegSize.UInt32, "WD_MPTX_SIGN", "txMultiphaseSign");
              this.TxMultiphaseSign.Macro = this.GetTxMultiphaseSignMacro();
              this.TxMultiphaseSign.SkipMacro = !this.HasTxMultiphaseSignMacro;
              // The value string is the precomputed sign word in hex, so the C initializer does
              // not need to compute the Tx sequence.
              this.TxMultiphaseSign.ValueString = this.GetTxMultiphaseSignValueString();
              this.Append(this.TxMultiphaseSign);
          }
      }


      /// <summary>
      /// Fills the STATIC_CONFIG bits first and then the whole registers. Each value comes from
      /// this widget's properties, except SnsFreq, which uses the project clock settings.
      /// </summary>
      protected override void SetValues(bool recursive)
      {
          SnsFreq.SetValue(GetSnsFreqValue());
          Diplexing.SetValue(GetDiplexingValue());
          GangedSns.SetValue(GetGangedSnsValue());
          SharedIo.SetValue(GetSharedIoValue());
          PosIirFilter.SetValue(GetPosFilterValue(CyEPositionFilter.IirFilter));
          PosMedianFilter.SetValue(GetPosFilterValue(CyEPositionFilter.MedianFilter));
          PosAverageFilter.SetValue(GetPosFilterValue(CyEPositionFilter.AverageFilter));
          PosJitterFilter.SetValue(GetPosFilterValue(CyEPositionFilter.JitterFilter));
          MultiphaseTx.SetValue(GetMultiphaseTxValue());

          // Widget.Type and Widget.Mode are passed directly, so these registers hold the widget's
          // type and sensing method values.
          TotalNumSns.SetValue(Widget.SensorCount);
          WdgtType.SetValue(Widget.Type);
          Csdblk.SetValue(Widget.CsdBlock);
          SlotIndex.SetValue(Widget.SlotIndex);
          SenseMethod.SetValue(Widget.Mode);
          NumCols.SetValue(GetNumColsValue());
          NumRows.SetValue(GetNumRowsValue());
          RamObjectSize.SetValue(GetRamObjectSizeValue());
          XResolution.SetValue(GetXResolutionValue());
          YResolution.SetValue(GetYResolutionValue());
          TxMultiphaseSign.SetValue(GetTxMultiphaseSignValue());
      }


      /// <summary>
      /// Values only flow from the configuration into the registers; nothing is read back into the
      /// widget.
      /// </summary>
      protected override void GetValues(bool recursive)
      {
          // nothing to do here
      }

#endregion
 #region Get Values

      /// <summary>
      /// Yields 0 when the project-wide clock for the widget's sensing method is shared, and 1 when
      /// it is not. CSD reads the common sense clock flag and CSX reads the common Tx clock flag.
      /// </summary>
      private uint GetSnsFreqValue()
      {
          switch (Widget.Mode)
          {
              case CyESensingMode.CSD:
                  return (m_settings.CsdCommonSenseClockEnable ? 0u : 1u);

              case CyESensingMode.CSX:
                  return (m_settings.CsxCommonTxClockEnable ? 0u : 1u);

              default:
                  // Any sensing mode other than CSD or CSX stops value generation with an
                  // ArgumentException.
                  throw new ArgumentException("mode");
          }
      }

      private uint GetDiplexingValue()
      {
          return (Widget.Properties.Diplexing ? 1u : 0u);
      }

      private uint GetGangedSnsValue()
      {
          return (Widget.HasGangedSensors ? 1u : 0u);
      }

      /// <summary>
      /// Returns true if electrode has a shared pin connected with several widgets.
      /// </summary>
      bool EltdHasSharedIo(CyElectrode eltd)
      {
          // Electrodes that do not use a dedicated pin are reported as not shared straight away,
          // so only dedicated-pin electrodes go on to the scan below.
          if (!eltd.Properties.UseDedicatedPin)
              return false;

          // Scans every widget except the electrode's own one, matched by name, for an electrode
          // whose ganged-pin list holds this electrode's name. For example, electrode B0 of widget
          // A counts as shared if any electrode in widget C lists B0 among its ganged pins.
          foreach (CyWidget wdg in m_widgets)
          {
              if (eltd.Widget.Name == wdg.Name)
                  continue;

              foreach (CyElectrode eltd2 in wdg.Electrodes)
              {
                  if (eltd2.Properties.GangedPins.Contains(eltd.Name))
                      return true;
              }
          }

          return false;
      }

      private uint GetSharedIoValue()
      {
          // The flag is 1 as soon as any one electrode of the widget shares its IO. If none does,
          // Find returns null and the flag is 0.
          return (Widget.Electrodes.Find(eltd => EltdHasSharedIo(eltd)) != null ? 1u : 0u);
      }

      private uint GetPosFilterValue(CyEPositionFilter posFilter)
      {
          // PositionFilter is a single value compared by equality, so at most one of the four
          // filter bits is set per widget. A filter outside these four leaves all of them 0.
          return (Widget.Properties.PositionFilter == posFilter) ? 1u : 0u;
      }

      private uint GetMultiphaseTxValue()
      {
          return (Widget.IsMultiphaseTx ? 1u : 0u);
      }

#endregion
 #region Get Macro

      private string GetPtr2SnsFlashMacro()
      {
          // Ganged widgets point into the flash electrode list of the data structure, because
          // their sensors do not map to consecutive pins.
          if (Widget.HasGangedSensors)
              return string.Format("{0}_dsFlash.eltdList.{1}", this.m_instanceName, this.FieldName);

          // Just point to the first ioPin then move sequentially through the array (no gangs)
          return string.Format("&{0}_ioList[{1}u]", this.m_instanceName, Widget.FirstPinIndex);
      }


      private string GetPtr2WdgtRamMacro()
      {
          // Points at this widget's entry in the RAM widget list; the void* cast matches the
          // register's ApiType.
          return string.Format("(void *)&{0}_dsRam.wdgtList.{1}", this.m_instanceName, this.FieldName);
      }


      private string GetPtr2SnsRamMacro()
      {
          return string.Format("{0}_dsRam.snsList.{1}", this.m_instanceName, this.FieldName);
      }


      private string GetDebounceArrMacro()
      {
          // CSX touchpads get a null pointer instead of a per-widget debounce array.
          if (Widget.IsCsxTouchpad)
              return "(void *)0u";

          return string.Format("{0}_debounce{1}", this.m_instanceName, Widget.Name);
      }


      private string GetFilterHistoryMacro()
      {
          // Whether a filter history array exists depends on the settings for this widget's
          // proximity or non-proximity filters. Without one, the pointer is null.
          if (m_settings.IsAnyFilterEnabled(Widget.IsProximity))
              return string.Format("(void *){0}_fltrHistory{1}", this.m_instanceName, this.Widget.Name);
          
          return "(void *)0u";
      }


      private string GetWidgetTypeMacro()
      {
          // The enum name comes from CyApiConst and gets the instance prefix, then a uint8 cast to
          // fit the 8-bit TYPE field.
          string str = CyApiConst.WD_TYPE_E(Widget.Type);
          return string.Format("(uint8){0}_{1}", m_instanceName, str);
      }


      private string GetSenseMethodMacro()
      {
          string str = CyApiConst.SENSE_METHOD_E(Widget.Mode);
          return string.Format("(uint8){0}_{1}", m_instanceName, str);
      }


      private int GetRamObjectSizeValue()
      {
          // Uses this object's Size, while the macro lets the C compiler compute sizeof of the
          // widget's RAM entry.
          return Size;
      }


      private string GetRamObjectSizeMacro()
      {
          return string.Format("(uint8)sizeof({0}_dsRam.wdgtList.{1})", m_instanceName, FieldName);
      }


      private int GetXResolutionValue()
      {
          // Touchpads use their X maximum. Every other type, sliders included, uses the single
          // MaxPosition.
          return Widget.Type == CyEWidgetType.Touchpad ? Widget.Properties.MaxXPosition : Widget.Properties.MaxPosition;
      }


      private bool HasXResolutionMacro
      {
          get { return Widget.IsCentroid; }
      }


      private string GetXResolutionMacro()
      {
          // Only centroid widgets get a real resolution macro; any other widget fills the field
          // with 0u.
          return HasXResolutionMacro ? GetDefaultMacro(XResolution) : "0u";
      }


      private int GetYResolutionValue()
      {
          // Non-touchpads fall back to MaxPosition here too, although their Y resolution macro is
          // 0u.
          return Widget.Type == CyEWidgetType.Touchpad ? Widget.Properties.MaxYPosition : Widget.Properties.MaxPosition;
      }


      private bool HasYResolutionMacro
      {
          get { return Widget.IsTouchpad; }
      }


      private string GetYResolutionMacro()
      {
          return HasYResolutionMacro ? GetDefaultMacro(YResolution) : "0u";
      }


      private bool HasXCentroidMultiplierMacro
      {
          get { return Widget.IsCentroid; }
      }


      private string GetXCentroidMultiplierMacro()
      {
          return HasXCentroidMultiplierMacro ? GetDefaultMacro(XCentroidMultiplier) : "0u";
      }


      /// <summary>
      /// Produces a two-line C expression joined by a backslash continuation: resolution times 256,
      /// divided by the sensor count. The count is doubled for diplexed linear sliders, and 1 is
      /// subtracted for linear sliders and touchpads.
      /// </summary>
      private string GetXCentroidMultiplierValueString()
      {
          if (!HasXCentroidMultiplierMacro)
              return "(0u)";

          string xResolution = GetXResolutionMacro();
          string numSensors = GetNumColsMacro();
          StringBuilder sb = new StringBuilder();

          sb.AppendFormatLine("(({0} * 256u) / \\", xResolution);
          sb.AppendIndent(16 * 3, " (");

          // A diplexed linear slider counts each column twice. For example, resolution 100 with 5
          // columns gives (100 * 256) / ((2 * 5) - 1) = 25600 / 9 = 2844 in C integer division.
          bool hasDiplexedSensors = Widget.IsLinearSlider && Widget.IsDiplexed;
          // Without diplexing, the same slider gives (100 * 256) / (5 - 1) = 6400. A centroid
          // widget that is neither a linear slider nor a touchpad divides by the column count
          // alone.
          bool hasExternalCompensationSensor = Widget.IsLinearSlider || Widget.IsTouchpad;

          if (hasDiplexedSensors)
          {
              // Diplexed sliders add both sensors to a single column, doubling the result
              sb.Append("(2u * ");
          }

          sb.Append(numSensors);

          if (hasDiplexedSensors)
          {
              sb.Append(")");
          }

          if (hasExternalCompensationSensor)
          {
              // ELTDCFG_EXTERNAL_COMP is used for block/area and touchpads, subtract 1 here
              sb.Append(" - 1u");
          }

          // Closes the bracket opened on the continuation line and the outermost bracket from the
          // first line, so the expression stays balanced in every branch.
          sb.Append("))");

          return sb.ToString();
      }


      private bool HasYCentroidMultiplierMacro
      {
          get { return Widget.IsTouchpad; }
      }


      private string GetYCentroidMultiplierMacro()
      {
          return HasYCentroidMultiplierMacro ? GetDefaultMacro(YCentroidMultiplier) : "0u";
      }


      /// <summary>
      /// Always subtracts 1 from the row count, because only touchpads reach this point. For
      /// example, resolution 50 with 6 rows gives (50 * 256) / (6 - 1) = 2560.
      /// </summary>
      private string GetYCentroidMultiplierValueString()
      {
          if (!HasYCentroidMultiplierMacro)
              return "(0u)";

          string yResolution = GetYResolutionMacro();
          string numSensors = GetNumRowsMacro();
          StringBuilder sb = new StringBuilder();

          sb.AppendFormatLine("(({0} * 256u) / \\", yResolution);
          sb.AppendIndentFormat(16 * 3, " ({0} - 1u))", numSensors);

          return sb.ToString();
      }


      private string GetSnsCpMacro()
      {
          // Sensor Cp storage exists only for CSD widgets; the others get a typed null pointer.
          if (!Widget.IsCsd)
              return "(uint8 *)0u";

          return string.Format("{0}_dsRam.snsCp.{1}", this.m_instanceName, this.FieldName);
      }


      private string GetNoiseEnvelopeMacro()
      {
          // CSD widgets point to their own noise envelope object. Any other widget gets a null
          // pointer cast to the SmartSense structure type.
          if (Widget.IsCsd)
              return string.Format("{0}_noiseEnvlp{1}", this.m_instanceName, Widget.Name);

          return string.Format("({0} *)0u", "SMARTSENSE_CSD_NOISE_ENVELOPE_STRUCT");
      }


      private string GetDiplexTableMacro()
      {
          if (Widget.IsDiplexed)
              return string.Format("{0}_diplexTable{1}", this.m_instanceName, Widget.Name);

          return "(const uint8 *)0u";
      }


      private string GetPtr2CsxTouchpadMacro()
      {
          // A widget that is not a CSX touchpad gets a null pointer of the touchpad data type,
          // which matches the register's ApiType.
          if (!Widget.IsCsxTouchpad)
              return string.Format("({0}_{1} *)0u", this.m_instanceName, "CSX_TOUCHPAD_DATA_STRUCT");

          return string.Format("&{0}_csxTouchpadData_{1}", this.m_instanceName, Widget.Name);
      }


      private string GetPtr2PosHistoryMacro()
      {
          // Only centroid widgets have a position history object.
          if (Widget.IsCentroid)
              return string.Format("(void *)&{0}_posHistory{1}", this.m_instanceName, Widget.Name);

          return "(void *)0u";
      }


      private string GetPtr2TxMultiphaseCoeffMacro()
      {
          // Widgets without multiphase Tx get a typed null instead of a coefficient table.
          if (!Widget.IsMultiphaseTx)
              return "(int16 *)0u";

          return string.Format("{0}_txMpCoeff{1}", this.m_instanceName, Widget.Name);
      }


      private uint GetTxMultiphaseSignValue()
      {
          if (!Widget.IsMultiphaseTx)
              return 0u;

          // The sign word is derived from the preferred Tx sequence for this widget's row count,
          // and is 0 when multiphase Tx is off.
          int[] sequence = CyMultiPhase.GetPreferredTxSequence(Widget.RowCount);
          uint ret = CyMultiPhase.GetTxSignRegister(sequence);
          return ret;
      }


      private string GetTxMultiphaseSignValueString()
      {
          if (!Widget.IsMultiphaseTx)
              return "(0u)";

          uint signValue = GetTxMultiphaseSignValue();
          // Formats the word as eight uppercase hex digits with a u suffix, so a value of 0x1F
          // becomes (0x0000001Fu).
          return string.Format("(0x{0:X8}u)", signValue);
      }


      private bool HasTxMultiphaseSignMacro
      {
          get { return Widget.IsMultiphaseTx; }
      }


      private string GetTxMultiphaseSignMacro()
      {
          // Tests the same condition as HasTxMultiphaseSignMacro, so the macro and SkipMacro agree
          // for every widget.
          return Widget.IsMultiphaseTx ? GetDefaultMacro(TxMultiphaseSign) : "0u";
      }

#endregion
    }
}
