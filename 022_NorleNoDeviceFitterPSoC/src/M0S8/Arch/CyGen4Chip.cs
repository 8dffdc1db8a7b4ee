/*
 * Computes the 32-bit value for the GPIO_IOMATRIX register and returns it as one
 * configuration-bits section. GetIOMatrixResults starts from zero and sets one field at a time
 * from four sources. The sources are the pins of a placed touch-sense cell's external sync and
 * reject signals, the pin of an enabled external clock in the clock model, the system model's
 * debug setting combined with the pin package, and the mode of a placed serial block. Any field
 * none of these sets stays 0.
 */
using System;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Router;

namespace NorleNo.Device.FitterPSoC.M0S8.Arch
{
	#region Gen4CypDesign args

	[System.Diagnostics.DebuggerDisplay("Name={Name}")]
	class CyGen4Chip : CyM0S8Chip
	{
	    /// <summary>
	    /// Name of the register field that selects the debug pins, looked up like the other fields
	    /// by name.
	    /// </summary>
	    private const string SWDSEL_CM0 = "SWD_SEL";

        #region constructor

        protected internal CyGen4Chip(DralaLix design, CyLocation loc, CyPkChipParams chipParams, ICyDcDevice devNode)
            : base("cygen4chip", design, loc, chipParams, devNode)
		{
		}

		#endregion

        protected override CyConfigBits GetIOMatrixResults()
        {
            CyDWRMgr dwrmgr = ((CyPkDB)DB).DWRMgr;        

            CyRegister reg = m_params.Device.RegisterMap.GetElementByFullName("GPIO_IOMATRIX") as CyRegister;

            CyRegField commcfgField = reg.GetFieldByName("COMMCFG");
            CyRegField extsyncField = reg.GetFieldByName("EXTSYNC");
            CyRegField extclkField = reg.GetFieldByName("EXTCLK");
            CyRegField extrejectField = reg.GetFieldByName("EXTREJECT");
            CyRegField swdselField = reg.GetFieldByName(SWDSEL_CM0);

            var bits = new CyConfigBits();
            // One section over the register, made of 4 byte-wide words and using the Replace
            // initialization type.
            var section = new CyConfigBitsSection("IOMATRIX", reg, CyDevSection.PADetails, ConfigBitsWordSize.Byte, 4);
            section.InitializationType = CyConfigBitsSection.InitType.Replace;
            bits.Append(section);
            
            
            // Accumulator for every field; fields not set below remain 0.
            UInt32 commCfgInputValue = 0;
            // Only the first CommsMod block is examined; if it carries no cell, or the cell is not
            // a CyM0S8TssCell, EXTSYNC and EXTREJECT are left 0.
            CyPkFixedFunctionBlockBox ffbBox = GetFFBAt(CyPkFFBLocation.FFBType.CommsMod, 0);
            if (ffbBox.IsCarryingCell)
            {
                CyM0S8TssCell m0s8TssCell = ffbBox.CarriedAsCell as CyM0S8TssCell;
                if (m0s8TssCell != null)
                {
                    // The pin's port and IO id choose the code: port 0 pin 2 gives 3, port 1 pin 4
                    // gives 2, any other IO pin gives 0; a non-IO source leaves the field
                    // untouched.
                    if (m0s8TssCell.ExtSync != null && m0s8TssCell.ExtSync.Source.Comp is CyPkIOCell)
                    {
                        var l = ((CyPkIOCell)m0s8TssCell.ExtSync.Source.Comp).Carrier.Location as CyPkIOBoxLocation;
                        int ioid = l.IoId;
                        if (l.PortId == 0 && ioid == 2)
                        {
                            commCfgInputValue = reg.SetField(commCfgInputValue, extsyncField, 3);
                        }
                        else if (l.PortId == 1 && ioid == 4)
                        {
                            commCfgInputValue = reg.SetField(commCfgInputValue, extsyncField, 2);
                        }
                        else
                        {
                            commCfgInputValue = reg.SetField(commCfgInputValue, extsyncField, 0);
                        }
                    }

                    // Same scheme for EXTREJECT but with pin 3 on both ports: port 0 pin 3 gives
                    // 3, port 1 pin 3 gives 2, anything else 0.
                    if (m0s8TssCell.ExtReject != null && m0s8TssCell.ExtReject.Source.Comp is CyPkIOCell)
                    {
                        var l = ((CyPkIOCell)m0s8TssCell.ExtReject.Source.Comp).Carrier.Location as CyPkIOBoxLocation;                    
                        int ioid = l.IoId;
                        if (l.PortId == 0 && ioid == 3)
                        {
                            commCfgInputValue = reg.SetField(commCfgInputValue, extrejectField, 3);
                        }
                        else if (l.PortId == 1 && ioid == 3)
                        {
                            commCfgInputValue = reg.SetField(commCfgInputValue, extrejectField, 2);
                        }
                        else
                        {
                            commCfgInputValue = reg.SetField(commCfgInputValue, extrejectField, 0);
                        }
                    }
                }
            }

            var clockModel = dwrmgr.GetResourceModel<CyM0S8ClockModel>(CyResourceType.Clk) as CyM0S8ClockModel;
            if (clockModel != null)
            {
                // EXTCLK is written as 0 first, so it stays 0 when the clock is disabled or sits
                // on a pin other than port 0 offset 5 (code 2) or offset 3 (code 3).
                commCfgInputValue = reg.SetField(commCfgInputValue, extclkField, 0);

                if (clockModel.GetClockEnabled("1EB9C57A-B1AC-449a-92B8-1EB82F7A8FE5"))
                {
                    var clk = clockModel.GetClockInfo<CyM0S8ClockInfoEXTCLK>("1EB9C57A-B1AC-449a-92B8-1EB82F7A8FE5");
                    if (clk.PortNumber == 0 && clk.PortOffset == 5)
                    {
                        commCfgInputValue = reg.SetField(commCfgInputValue, extclkField, 2);
                    }
                    else if (clk.PortNumber == 0 && clk.PortOffset == 3)
                    {
                        commCfgInputValue = reg.SetField(commCfgInputValue, extclkField, 3);
                    }
                }
            }
            var systemModel = dwrmgr.GetResourceModel<CyM0S8SystemModel>(CyResourceType.System) as CyM0S8SystemModel;

            bool debugEnabled;
            string debugSelectionStr;
            CyPinPackage ppp = PinPackage;

            // If this call reports an error, both SWD_SEL and COMMCFG are left 0, since both
            // depend on err.IsOk.
            CyErr err = systemModel.GetDebugEnabled(out debugEnabled, out debugSelectionStr);

            if (err.IsOk)
            {
                // SWD_SEL is 2 for the default debug pins and 3 when the package uses alternate
                // debug pins; with debug disabled it keeps 0.
                if (debugEnabled && !ppp.Gen4DeviceUsesAlternateDebug())
                {
                    commCfgInputValue = reg.SetField(commCfgInputValue, swdselField, 2);
                }
                else if(debugEnabled && ppp.Gen4DeviceUsesAlternateDebug())
                {
                    commCfgInputValue = reg.SetField(commCfgInputValue, swdselField, 3);
                }


                // COMMCFG comes from the first SpiSlave block's cell: I2C mode is tested before
                // SPI mode, giving 1 or 2, otherwise 0.
                var spiSlaveFfb = GetFFBAt(CyPkFFBLocation.FFBType.SpiSlave, 0);
                if (spiSlaveFfb.IsCarryingCell)
                {
                    CyM0S8SscCell sscCell = spiSlaveFfb.CarriedAsCell as CyM0S8SscCell;
                    if (sscCell != null)
                    {
                        if (sscCell.I2CMode)
                        {
                            commCfgInputValue = reg.SetField(commCfgInputValue, commcfgField, 1);
                        }
                        else if (sscCell.SPIMode)
                        {
                            commCfgInputValue = reg.SetField(commCfgInputValue, commcfgField, 2);
                        }

                        else
                        {
                            commCfgInputValue = reg.SetField(commCfgInputValue, commcfgField, 0);
                        }
                    }
                }
            }
            // The whole accumulated value is written starting at word 0 with ByteLong width.
            section.SetWords(0, commCfgInputValue, ConfigBitsWordSize.ByteLong);
            return bits;
        }        

	}

    #endregion
}
