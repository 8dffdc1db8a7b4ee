/*
 * Builds the clock and reset configuration of one UDB's clock/reset box and wires the box's four
 * inputs to the UDB bus. Initialize connects each jack to a consecutive bus wire.
 * GeneratePhysicalBitstream collects the reset signals of the owning UDB's status, control,
 * datapath and two LAB rows, then calls the three SetConfiguration helpers. Each helper writes one
 * row control word and hands back a clock select, a reset select and any external clock. Those
 * results fill the clock-select words and CFG30/CFG31 of an eight-word section based at the UDB's
 * CFG24 register, plus a shadow copy of the row words when a reset select is non-zero.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    [CyTypeMapper]
    [Guid("30E01221-ADDA-4c22-9FAD-4B8ED6BA2530")]
    [CySerializable]
    [DebuggerDisplay("Name={Name}")]
    class CyPkClkReset : CyBox, ICyPhysicalBitstreamGenerator
    {
        /// <summary>
        /// There are four inputs, in_0..in_3. Every enable, reset and external-clock field picks
        /// one of them by index 0-3, so each of those fields is two bits wide.
        /// </summary>
        internal const int IN_WIDTH = 4;
        internal const int MAX_NUM_INPUTS = IN_WIDTH;
        internal const int WIDTH = IN_WIDTH;
        /// <summary>Clock selects past the global clocks 0-7: the external clock, the bus clock.</summary>
        internal const int CSEL_EXTCK = 8;
        internal const int CSEL_BUSCK = 9;
        // The enable modes as a clock/reset row writes them (EnableSetting in bits 2-3) and the
        // bitstream verifier reads them back.
        internal const byte ENMODE_CONSTZERO = (byte)EnableSetting.OFF;
        internal const byte ENMODE_CONSTONE = (byte)EnableSetting.ON;
        internal const byte ENMODE_SYNCHRONIZED = (byte)EnableSetting.POSEDGE;
        /// <summary>
        /// This is the suffix of the register named "&lt;udb&gt;_CFG24" that GetBaseCfgElement
        /// looks up as the base of the eight-word section.
        /// </summary>
        protected const int FIRST_REGISTER = 24;

        /// <summary>
        /// These are word offsets inside the section. Words 0-3 are the row controls (PLD row 0,
        /// PLD row 1, datapath, status/control). Words 4 and 5 each pack two 4-bit clock selects,
        /// and words 6 and 7 are CFG30 and CFG31.
        /// </summary>
        protected const int REG_OFF_PLD0_RC  = 0;
        protected const int REG_OFF_PLD1_RC  = 1;
        protected const int REG_OFF_DP_RC    = 2;
        protected const int REG_OFF_SC_RC    = 3;
        protected const int REG_OFF_PLD_CK   = 4;
        protected const int REG_OFF_DP_SC_CK = 5;
        protected const int REG_OFF_CFG30    = 6;
        protected const int REG_OFF_CFG31    = 7;

        /// <summary>
        /// The member order gives the values 0-3 of the 2-bit enable-mode field at bits 2-3 of
        /// every row word: OFF=0, ON=1, POSEDGE=2, LEVEL=3.
        /// </summary>
        [CyTypeMapper]
        [Guid("A807DD73-8BA6-495c-B9A5-DB6854041255")]
        public enum EnableSetting
        {
            OFF,
            ON,
            POSEDGE,
            LEVEL
        }


        /// <summary>
        /// Initialize later casts the owner to CyPkUdb, so the owner given here has to be a UDB for
        /// bus wiring and bitstream generation to work.
        /// </summary>
        public CyPkClkReset( CyHod owner, CyPkCRLocation loc, string boxName ) : base( owner, loc, boxName )
        {
        }

        protected CyPkClkReset(CyArchiver ar ) : base( ar )
        {
        }

        /// <summary>
        /// Base initialization runs before the jacks are tied to bus wires.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // If the owner is not a CyPkUdb, udb is null and reading UdbBus throws.
            CyPkUdb udb = Owner as CyPkUdb;
            CyPkUdbBus bus = udb.UdbBus;

            // Jacks take consecutive bus wires in enumeration order, each with second argument 0.
            // With the four inputs from CreateJacks, in_0..in_3 land on aliases 60, 61, 62 and 63.
            int baseAlias    = 60;
            int clkAliasCount = 0;

            foreach(CyJack jack in this)
            {
                CyWire wire = bus.GetOwnedWireAt( baseAlias + clkAliasCount++, 0 );
                // Only an OUT jack would make its wire dedicated; the inputs created by
                // CreateJacks leave Dedicated false.
                wire.Dedicated = jack.Direction == CyDirection.OUT;
                jack.ConnectToWire( wire );
            }

        }

        public CyPkCRLocation Location
        {
            get { return (CyPkCRLocation)m_location; }
        }

        /// <summary>
        /// Creates in_0..in_3 with indices 0-3. RCInIndex finds them again through GetOwnedJackAt
        /// with those same indices, so index order here defines the meaning of every select field.
        /// </summary>
        protected override void CreateJacks()
        {
            int index = 0;
            for( int i = 0; i < IN_WIDTH; ++i )
            {
                new CyJack( this, CyDirection.IN, index++, "in_" + i );
            }
        }
 
        /// <summary>
        /// Writes the control word for one PLD row at offset reg from the LAB's carried block. It
        /// also reports the row's clock select, the index of the reset input, and, through
        /// extClkSig, the clock when the block uses an external clock.
        /// </summary>
        private void SetConfigurationPld( CyBox box, CySignal reset, CyConfigBits bitstream, int reg, ref CySignal extClkSig, out int clkSel, out int resSel )
        {
            uint value = 0;
            clkSel = 0;

            // When the LAB carries no block, value stays 0 and clkSel stays 0, so the row word is
            // written as zero.
            if( box.IsCarryingBlock )
            {
                CyPolarity clkPol;

                CySignal enable    = (box.CarriedAsBlock as CyPkLabBlock).ClkEnable;
                CySignal clock     = (box.CarriedAsBlock as CyPkLabBlock).GetClock( out clkPol );
                bool     realClock = (box.CarriedAsBlock as CyPkLabBlock).ExtClkUsed;

                // The Dp and Sc helpers also overwrite extClkSig. Whichever row last reports
                // ExtClkUsed decides the external clock that CFG31 encodes.
                if( realClock ) extClkSig = clock;

                // The clock counts as routed only if it is external or global. An unrouted clock
                // never gets its polarity bit set.
                bool routeClock = clock != null && ( realClock || clock.IsGlobalClock ); 

                // Determine enable modes
                EnableSetting eMode = EnableSetting.OFF;
                uint clkPolarity       = 0;
    
                // If enable is zero, turn off
                if( enable != null && enable.IsZero )
                {
                    eMode = EnableSetting.OFF;
                }
                    // Could be null or one
                else if( enable == null || enable.IsOne )
                {
                    eMode = EnableSetting.ON;
                }
                    // Something else connected - let's see what it's like
                else
                {
                    eMode = EnableSetting.LEVEL;
                    if( (box.CarriedAsBlock as CyPkLabBlock).EnableMode == CyEnableType.POSITIVE_EDGE )
                    {
                        eMode = EnableSetting.POSEDGE;
                    }
                    clkPolarity = (uint)(((box.CarriedAsBlock as CyPkLabBlock).ClkEnablePolarity == CyPolarity.DONT_CARE) ? 0 : 1);
                }

                // Assemble the bitstream setting
                int rightSide = (int)RCInIndex( enable ) | ((int)eMode << 2) | ((int)clkPolarity << 4);
                int leftSide;

                if( clkPol == CyPolarity.DONT_CARE || !routeClock )
                {
                    leftSide = 0;
                }
                else
                {
                    leftSide = 1;
                }

                // rightSide never exceeds 31, so adding leftSide << 5 equals an OR. With a routed
                // clock that has a set polarity, 26 becomes 58.
                value = (uint)(rightSide + (leftSide << 5));

                // Clock selection
                if( clock != null )
                {
                    // The select is 9 (bus clock) unless the clock is a global clock other than
                    // the design's ClkBus, which uses its ClockId 0-7. An external clock uses 8.
                    // For example, global clock 3 gives 3, while ClkBus without an external clock
                    // gives 9.
                    clkSel = 9;
                    if( clock.IsGlobalClock && clock != ( DB.MappedDesign as CyPkDesignMapped ).ClkBus )
                    {
                        clkSel = clock.ClockId;
                    }
                    else if( realClock )
                    {
                        clkSel = 8;
                    }
                }
            }

            // The word is written even for an empty row, so all four row words always exist before
            // GeneratePhysicalBitstream copies them into the shadow section.
            bitstream.GetSectionAt( 0 ).SetWord( reg, value );

            // Settings for the reset control
            resSel = (int)RCInIndex( reset );
        }

        /// <summary>
        /// Same encoding as the PLD helper, but for the datapath cell, always writing word
        /// REG_OFF_DP_RC. Only a carried cell is read, not a block.
        /// </summary>
        private void SetConfigurationDp( CyBox box, CySignal reset, CyConfigBits bitstream, ref CySignal extClkSig, out int clkSel, out int resSel )
        {
            uint value = 0;
            clkSel = 0;

            if( box.IsCarryingCell )
            {
                CyPolarity clkPol;

                CySignal enable    = ( box.CarriedAsCell as CyPkDatapathCell ).ClkEnable;
                CySignal clock     = ( box.CarriedAsCell as CyPkDatapathCell ).GetClock( out clkPol );
                bool     realClock = ( box.CarriedAsCell as CyPkDatapathCell ).ExtClkUsed;

                if( realClock ) extClkSig = clock;

                bool routeClock = clock != null && ( realClock || clock.IsGlobalClock ); 

                // Determine enable modes
                EnableSetting eMode = EnableSetting.OFF;
                uint clkPolarity    = 0;
    
                // If enable is zero, turn off
                if( enable != null && enable.IsZero )
                {
                    eMode = EnableSetting.OFF;
                }
                    // Could be null or one
                else if( enable == null || enable.IsOne )
                {
                    eMode = EnableSetting.ON;
                }
                    // Something else connected - let's see what it's like
                else
                {
                    eMode = EnableSetting.LEVEL;
                    if( (box.CarriedAsCell as CyPkDatapathCell).EnableMode == CyEnableType.POSITIVE_EDGE )
                    {
                        eMode = EnableSetting.POSEDGE;
                    }
                    clkPolarity = (uint)(((box.CarriedAsCell as ICyPkUdbContent).ClkEnablePolarity == CyPolarity.DONT_CARE) ? 0 : 1);
                }

                // Assemble the bitstream setting
                int rightSide = (int)RCInIndex( enable ) | ((int)eMode << 2) | ((int)clkPolarity << 4);
                int leftSide;

                if( clkPol == CyPolarity.DONT_CARE || !routeClock )
                {
                    leftSide = 0;
                }
                else
                {
                    leftSide = 1;
                }

                value = (uint)(rightSide + (leftSide << 5));

                // Clock selection
                if( clock != null )
                {
                    clkSel = 9;
                    if( clock.IsGlobalClock && clock != ( DB.MappedDesign as CyPkDesignMapped ).ClkBus )
                    {
                        clkSel = clock.ClockId;
                    }
                    else if( realClock )
                    {
                        clkSel = 8;
                    }
                }
            }

            bitstream.GetSectionAt( 0 ).SetWord( REG_OFF_DP_RC, value );

            // Settings for the reset control
            resSel = (int)RCInIndex( reset );
        }

        /// <summary>
        /// Configures the shared status/control row (word 3). Clock, enable, polarity and mode come
        /// from whichever status or control element supplies a clock first.
        /// </summary>
        private void SetConfigurationSc( CyPkUdb udb, CySignal reset, CyConfigBits bitstream, ref CySignal extClkSig, out int clkSel, out int resSel )
        {
            uint value = 0;
            CySignal clock      = null;
            bool realClock      = false;
            clkSel              = 0;
            CyPkStatus status   = udb.Status;
            CyPkControl control = udb.Control;

            // If neither the status nor the control carries anything, the row word is 0 and clkSel
            // is 0.
            if( status.IsCarryingCell || status.IsCarryingBlock || control.IsCarryingCell )
            {
                CySignal enable       = null;
                EnableSetting eMode   = EnableSetting.OFF;
                CyEnableType eModeOut = CyEnableType.PULSE;
                CyPolarity pol        = CyPolarity.DONT_CARE;
                CyPolarity clkPol     = CyPolarity.DONT_CARE;
                
                // Priority among the status carriers is a plain status cell, then a status ICell,
                // then a sync block.
                if( status.IsCarryingCell && status.CarriedAsCell is CyPkStatusCell )
                {
                    clock    = (status.CarriedAsCell as CyPkStatusCell).GetClock( out clkPol );
                    enable   = (status.CarriedAsCell as CyPkStatusCell).ClkEnable;
                    pol      = (status.CarriedAsCell as CyPkStatusCell).ClkEnablePolarity;
                    realClock = (status.CarriedAsCell as CyPkStatusCell).ExtClkUsed;
                    eModeOut  = (status.CarriedAsCell as CyPkStatusCell).EnableMode;
                }
                else if( status.IsCarryingCell && status.CarriedAsCell is CyPkStatusICell )
                {
                    clock    = (status.CarriedAsCell as CyPkStatusICell).GetClock( out clkPol );
                    enable   = (status.CarriedAsCell as CyPkStatusICell).ClkEnable;
                    pol      = (status.CarriedAsCell as CyPkStatusICell).ClkEnablePolarity;
                    realClock = (status.CarriedAsCell as CyPkStatusICell).ExtClkUsed;
                    eModeOut  = (status.CarriedAsCell as CyPkStatusICell).EnableMode;
                }
                else if( status.IsCarryingBlock && status.CarriedAsBlock is CyPkSyncBlock )
                {
                    // Only the first cell found in the sync block supplies the settings.
                    foreach( CyLogObject log in status.CarriedAsBlock )
                    {
                        if( log.IsCell )
                        {
                            clock    = (log as CyPkSyncCell).GetClock( out clkPol );
                            enable   = (log as CyPkSyncCell).ClkEnable;
                            pol      = (log as CyPkSyncCell).ClkEnablePolarity;
                            realClock = (log as CyPkSyncCell).ExtClkUsed;
                            eModeOut  = (log as CyPkSyncCell).EnableMode;
                            break;
                        }
                    }
                }
                // The control is consulted only when the status gave no clock. It then replaces
                // every field the status may have set, including the enable.
                if( clock == null )
                {
                    if( control.IsCarryingCell && control.CarriedAsCell is CyPkCount7Cell )
                    {
                        clock    = (control.CarriedAsCell as CyPkCount7Cell).GetClock( out clkPol );
                        enable   = (control.CarriedAsCell as CyPkCount7Cell).ClkEnable;
                        pol      = (control.CarriedAsCell as CyPkCount7Cell).ClkEnablePolarity;
                        realClock = (control.CarriedAsCell as CyPkCount7Cell).ExtClkUsed;
                        eModeOut  = (control.CarriedAsCell as CyPkCount7Cell).EnableMode;
                    }
                    else if( control.IsCarryingCell && control.CarriedAsCell is CyPkControlCell )
                    {
                        clock    = (control.CarriedAsCell as CyPkControlCell).GetClock( out clkPol );
                        enable   = (control.CarriedAsCell as CyPkControlCell).ClkEnable;
                        pol      = (control.CarriedAsCell as CyPkControlCell).ClkEnablePolarity;
                        realClock = (control.CarriedAsCell as CyPkControlCell).ExtClkUsed;
                        eModeOut  = (control.CarriedAsCell as CyPkControlCell).EnableMode;
                    }
                }

                if( realClock ) extClkSig = clock;

                // For example, with no status element and a control cell that is neither Count7
                // nor a control cell, everything stays at its default. The enable is null, so the
                // mode is ON and the word is 0 | (1 << 2) = 4.
                bool routeClock = clock != null && ( realClock || clock.IsGlobalClock ); 

                // Determine enable modes
                uint clkPolarity = 0;

                // If enable is zero, turn off
                if( enable != null && enable.IsZero )
                {
                    eMode = EnableSetting.OFF;
                }
                    // Could be null or one
                else if( enable == null || enable.IsOne )
                {
                    eMode = EnableSetting.ON;
                }
                    // Something else connected - let's see what it's like
                else
                {
                    // The mode read from the cell defaults to PULSE. Anything other than
                    // POSITIVE_EDGE, PULSE included, encodes as LEVEL.
                    eMode = (eModeOut == CyEnableType.POSITIVE_EDGE) ? EnableSetting.POSEDGE : EnableSetting.LEVEL;
                    clkPolarity = (uint)((pol == CyPolarity.DONT_CARE) ? 0 : 1);
                }

                // Assemble the bitstream setting
                int rightSide = (int)RCInIndex( enable ) | ((int)eMode << 2) | ((int)clkPolarity << 4);
                int leftSide;

                if( clkPol == CyPolarity.DONT_CARE || !routeClock )
                {
                    leftSide = 0;
                }
                else
                {
                    leftSide = 1;
                }

                value = (uint)(rightSide + (leftSide << 5));

                // Clock selection
                if( clock != null )
                {
                    clkSel = 9;
                    if( clock.IsGlobalClock && clock != ( DB.MappedDesign as CyPkDesignMapped ).ClkBus )
                    {
                        clkSel = clock.ClockId;
                    }
                    else if( realClock )
                    {
                        clkSel = 8;
                    }
                }
            }

            bitstream.GetSectionAt( 0 ).SetWord( REG_OFF_SC_RC, value );

            // Settings for the reset control
            resSel = (int)RCInIndex( reset );
        }

        /// <summary>
        /// Returns the index 0-3 of the first input jack whose signal is exactly sig. A null or
        /// unmatched signal returns 0, indistinguishable from in_0.
        /// </summary>
        private uint RCInIndex( CySignal sig )
        {
            if( sig != null )
            {
                for( int i = 0; i < IN_WIDTH; i++ )
                {
                    CyJack jack = GetOwnedJackAt( i );
                    if( sig == jack.Signal ) return (uint)i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Always false, so CFG30 bit 4 is always 0.
        /// </summary>
        private bool GlobalUDBWrite
        {
            get { return false; }
        }

        /// <summary>
        /// True when the UDB's status, control or datapath carries a cell, or either LAB carries a
        /// block. This sets CFG31 bit 0.
        /// </summary>
        private bool AltResNeeded()
        {
            return ( (Owner as CyPkUdb).Status.IsCarryingCell || (Owner as CyPkUdb).Control.IsCarryingCell || (Owner as CyPkUdb).Dp.IsCarryingCell || 
                     (Owner as CyPkUdb).GetLabAt(0).IsCarryingBlock || (Owner as CyPkUdb).GetLabAt(1).IsCarryingBlock );
        }

        /// <summary>
        /// The status cell's reset wins when it exists and is non-null. Otherwise the control
        /// cell's reset is returned, even if that is null. Without a resettable cell in either, the
        /// result is null with DONT_CARE.
        /// </summary>
        public CySignal StatCtlReset( out CyPolarity pol )
        {
            // Try the status register first
            if( (Owner as CyPkUdb).Status.IsCarryingCell )
            {
                ICyPkResetableCell cell = (Owner as CyPkUdb).Status.CarriedAsCell as ICyPkResetableCell;
                if( cell != null && cell.GetReset( out pol ) != null )
                {
                    // GetReset is called a second time here, and the polarity from this second
                    // call is the one returned.
                    return cell.GetReset( out pol );
                }
            }

            // Then the control register
            if( (Owner as CyPkUdb).Control.IsCarryingCell )
            {
                ICyPkResetableCell cell = (Owner as CyPkUdb).Control.CarriedAsCell as ICyPkResetableCell;
                if( cell != null )
                {
                    return cell.GetReset( out pol );
                }
            }

            pol = CyPolarity.DONT_CARE;
            return null;
        }

        /// <summary>
        /// Reads only the status cell's reset; the control register is ignored here, unlike
        /// StatCtlReset.
        /// </summary>
        public CySignal StatReset( out CyPolarity pol )
        {
            if( (Owner as CyPkUdb).Status.IsCarryingCell )
            {
                ICyPkResetableCell cell = (Owner as CyPkUdb).Status.CarriedAsCell as ICyPkResetableCell;
                if( cell != null )
                {
                    return cell.GetReset( out pol );
                }
            }
            pol = CyPolarity.DONT_CARE;
            return null;
        }

        /// <summary>
        /// Returns the reset of the datapath cell, or null with DONT_CARE when the datapath carries
        /// no CyPkDatapathCell.
        /// </summary>
        public CySignal DPReset( out CyPolarity pol )
        {
            if( (Owner as CyPkUdb).Dp.IsCarryingCell )
            {
                CyPkDatapathCell cell = (Owner as CyPkUdb).Dp.CarriedAsCell as CyPkDatapathCell;
                if( cell != null )
                {
                    return cell.GetReset( out pol );
                }
            }
            pol = CyPolarity.DONT_CARE;
            return null;
        }

        /// <summary>
        /// Scans LAB 0 then LAB 1. Within a LAB the reset comes before the preset, and the first
        /// non-null signal is returned with its polarity.
        /// </summary>
        public CySignal PLDReset( out CyPolarity pol )
        {
            CySignal sig = null;
            for( int i = 0; i < 2; ++i )
            {
                if( (Owner as CyPkUdb).GetLabAt( i ).IsCarryingBlock )
                {
                    CyPkLabBlock labBlock = (Owner as CyPkUdb).GetLabAt( i ).CarriedAsBlock as CyPkLabBlock;

                    sig = labBlock.GetReset( out pol );
                    if( sig != null )
                    {
                        return sig;
                    }

                    sig = labBlock.GetPreset( out pol );
                    if( sig != null )
                    {
                        return sig;
                    }
                }
            }
            pol = CyPolarity.DONT_CARE;
            return null;
        }

        /// <summary>
        /// A Count7 control cell's reset is taken only if it has a Source. Otherwise the same LAB
        /// scan as PLDReset applies.
        /// </summary>
        public CySignal RoutedReset( out CyPolarity pol )
        {
            CySignal badval = null;

            if( (Owner as CyPkUdb).Control.IsCarryingCell )
            {
                CyCell cell = (Owner as CyPkUdb).Control.CarriedAsCell as CyCell;
                if( cell != null && cell is CyPkCount7Cell)
                {
                    CyPkCount7Cell c7 = cell as CyPkCount7Cell;
                    badval = c7.GetReset( out pol );
                    if( badval != null && badval.Source != null )
                    {
                        return badval;
                    }
                }
            }
            for( int i = 0; i < 2; ++i )
            {
                if( (Owner as CyPkUdb).GetLabAt( i ).IsCarryingBlock )
                {
                    CyPkLabBlock labBlock = (Owner as CyPkUdb).GetLabAt( i ).CarriedAsBlock as CyPkLabBlock;

                    badval = labBlock.GetReset( out pol );
                    if( badval != null )
                    {
                        return badval;
                    }

                    badval = labBlock.GetPreset( out pol );
                    if( badval != null )
                    {
                        return badval;
                    }
                }
            }
            pol = CyPolarity.DONT_CARE;
            return null;
        }

        /// <summary>
        /// Always false, so CFG31 bit 1 is always 0.
        /// </summary>
        private bool ExternalSync
        {
            get { return false; }
        }

        /// <summary>
        /// Resolves "&lt;UDB hardware name&gt;_CFG24" in the device register map. This element is
        /// the base address for both the main and the shadow sections; a subclass can override it.
        /// </summary>
        protected virtual CyBlockElement GetBaseCfgElement()
        {
            string name = ( Owner as CyPkUdb ).GetUDBNameForHW();
            return Chip.DeviceNode.RegisterMap.GetElementByFullName( String.Format("{0}_CFG{1}", name, FIRST_REGISTER ));
        }

        #region ICyPhysicalBitstreamGenerator Members

        /// <summary>
        /// Generates the box's bitstream. The order of steps matters: row words 0-3 must be written
        /// before the shadow section copies them, and all three helpers must run before CFG31 reads
        /// the external clock in sig.
        /// </summary>
        public CyConfigBits GeneratePhysicalBitstream()
        {
            CyConfigBits bitstream = new CyConfigBits();

            CyBlockElement baseElement = GetBaseCfgElement();

            // Eight words, offsets 0-7 as given by the REG_OFF constants, owned by this box.
            CyConfigBitsSection cfg = new CyConfigBitsSection( Name, baseElement, CyDevSection.PLD_CLK,
                                                                ConfigBitsWordSize.DEFAULT, 8, this );

            bitstream.Append( cfg );

            uint cfg30       = 0;

            int resSel0, resSel1, resSelDp, resSelCount;
            int clkSel0, clkSel1, clkSelDp, clkSelCount;

            CyPkUdb udb = Owner as CyPkUdb;

            CyPolarity pldPol, dpPol, statPol;
            // Both PLD rows receive this same reset, taken from the first LAB with a reset or
            // preset.
            CySignal routedReset = PLDReset( out pldPol );
            CySignal dpReset     = DPReset( out dpPol );
            CySignal statCtl     = StatCtlReset( out statPol );
            CyPkControl control   = udb.Control;

            // External clock signal, if any
            CySignal sig = null;

            // PLD rows
            SetConfigurationPld( udb.GetLabAt( 0 ), routedReset, bitstream, REG_OFF_PLD0_RC, ref sig, out clkSel0, out resSel0 );
            // sig starts null and each helper may replace it, so the datapath and then the
            // status/control row override the LAB rows.
            SetConfigurationPld( udb.GetLabAt( 1 ), routedReset, bitstream, REG_OFF_PLD1_RC, ref sig, out clkSel1, out resSel1 );

            // Datapath
            SetConfigurationDp( udb.Dp, dpReset, bitstream, ref sig, out clkSelDp, out resSelDp );

            // Status and Count7
            SetConfigurationSc( udb, statCtl, bitstream, ref sig, out clkSelCount, out resSelCount );

            // Now we set up the row clock sel registers for the various blocks
            cfg.SetWord( REG_OFF_PLD_CK, (uint)(clkSel0 + (clkSel1 << 4)) );
            // Each word packs two 4-bit selects, low nibble first. For example, datapath on global
            // clock 3 and status/control on the bus clock give 3 + (9 << 4) = 147.
            cfg.SetWord( REG_OFF_DP_SC_CK, (uint)(clkSelDp + (clkSelCount << 4)) );

            // Cfg30
            cfg30 = 0;
            CyPolarity pol;
            // The alternate reset comes only from a resettable control cell. It is null if the
            // control carries nothing or its cell is not resettable.
            CySignal altRes = control.IsCarryingCell ? (control.CarriedAsCell as ICyPkResetableCell)?.GetReset( out pol ) : null;
            // CFG30 bit 3 is set when a non-zero alternate reset exists. Bit 4 is GlobalUDBWrite,
            // bit 6 is a negative datapath reset and bit 7 is a negative status/control reset.
            cfg30 |= ( ( altRes == null || altRes.IsZero ) ? (uint)0 : (uint)1 ) << 3;
            cfg30 |= (uint)( ( GlobalUDBWrite ? 1 : 0 ) << 4 );
            cfg30 |= (uint)( dpPol != CyPolarity.NEGATIVE ? 0 : 1 ) << 6;
            cfg30 |= (uint)( statPol != CyPolarity.NEGATIVE ? 0 : 1 ) << 7;
            cfg.SetWord( REG_OFF_CFG30, cfg30 );

            // Cfg31
            cfg30 = 0;
            // The same variable now builds CFG31. Bit 0 is AltResNeeded, bit 2 a non-zero status
            // reset, bit 3 a non-zero datapath reset and bit 6 a negative PLD reset.
            if( AltResNeeded() )
            {
                // Set resetMode to use the HW resets too
                cfg30 |= (uint)1;
            }
            CySignal res = StatReset( out pol );
            cfg30 |= (uint)( ( res == null || res.IsZero ) ? 0 : 1 ) << 2;
            cfg30 |= (uint)( ( dpReset == null || dpReset.IsZero ) ? 0 : 1 ) << 3;
            cfg30 |= (uint)( ( pldPol != CyPolarity.NEGATIVE ) ? 0 : 1 ) << 6;
            cfg30 |= (uint)( ExternalSync ? 1 : 0 ) << 1;
            // Bits 4-5 hold the input index of the external clock. With no external clock this is
            // 0, the same as in_0.
            cfg30 |= RCInIndex( sig ) << 4;
            cfg.SetWord( REG_OFF_CFG31, cfg30 );

            // Shadow copies of the row control words carrying the reset selections
            if( ( resSel0 != 0 ) || ( resSel1 != 0 ) || ( resSelDp != 0 ) || ( resSelCount != 0 ) )
            {
                // This four-word section at the same base element mirrors the row words and is
                // owned by the UDB rather than this box.
                CyConfigBitsSection bsSec = new CyConfigBitsSection( baseElement.AddressShortName, baseElement, CyDevSection.PLD_CLK,
                                                                      ConfigBitsWordSize.DEFAULT, 4, Owner );

                bsSec.InitializationType = CyConfigBitsSection.InitType.SHADOW;

                // The reset select goes into bits 6-7 of each copy. For example, datapath word 58
                // with resSelDp 3 becomes 58 | 192 = 250.
                bsSec.SetWord( 0, (uint)(cfg.GetWord( 0 ) | (resSel0 << 6)) );
                bsSec.SetWord( 1, (uint)(cfg.GetWord( 1 ) | (resSel1 << 6)) );

                bsSec.SetWord( 2, (uint)(cfg.GetWord( 2 ) | (resSelDp << 6)) );
                bsSec.SetWord( 3, (uint)(cfg.GetWord( 3 ) | (resSelCount << 6)) );

                bitstream.Append( bsSec );
            }

            return bitstream;
        }

        #endregion

        #region ICyWireDestination Members

        /// <summary>
        /// A new empty list is returned on every call, so no port maps to any of this box's jacks.
        /// </summary>
        public override ICollection<CyJack> GetOwnedJacksForPort( CyPort port )
        {
            return new List<CyJack>();
        }

        #endregion
    }
}
