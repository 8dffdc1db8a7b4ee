/*
 * Checks one config bit per interrupt mux of a given interrupt block against the design, logging
 * mismatches. For the INT_SELECT section, the bit is a mux select: it is compared with the select
 * of a carried cell and applied to the verifier mux when that mux has enough inputs. For any other
 * section, the bit is checked against the interrupt cell's type and nothing is applied. Errors are
 * only logged; the result is always Ok.
 */
namespace NorleNo.Device.FitterPSoC.M0S8.BitStreamVerifier
{
    using System;

    using NorleNo.Device.FitterPSoC.Common.BitStreamVerifier;
    using NorleNo.Device.FitterPSoC.Common.Arch;
    using NorleNo.Device.FitterPSoC.Common.Mapped;
    using NorleNo.Device.FitterPSoC.M0S8.Mapped;
    using NorleNo.Common.Db.DeviceDb.Catalog;
    using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Common.Base;

    class CyM0S8BVIntrController : CyPkBVIntrController
    {
        public CyM0S8BVIntrController(CyPkChip chip, CyPkIntrHodLocation location, string name, CyPkBVLog log)
            : base(chip, location, name, log)
        {
        }

        public override CyErr ProcessBitstream(CyConfigBitsSection section, byte hodId)
        {
            int muxbit = 0;
            int wordIndex = 0;

            CyPkIntrHod intr = m_chip.GetInterruptAt(hodId);
            CyVector<CyMuxBox> muxBoxes = intr.IrqMuxes;
            // Bits are taken least-significant first, 32 per word: mux j reads bit j%32 of word
            // j/32, so mux 33 reads bit 1 of word 1. muxBoxes must have at least as many entries
            // as m_irqMuxes.
            for (int j = 0; j < m_irqMuxes.Length; j++)
            {
                CyMuxBox muxBox = muxBoxes[j];

                int configVal = section.GetIntWord(wordIndex);
                if (section.Name == "INT_SELECT")
                {
                    // Mixing int with the uint mask widens the test to long, so bit 31 still tests
                    // as positive.
                    int newIntrSelect = (configVal & (1u << muxbit)) > 0 ? 1 : 0;
                    muxbit++;
                    if (muxBox.IsCarryingCell)
                    {
                        int intrSelect = muxBox.GetValue();
                        if (intrSelect != newIntrSelect)
                        {
                            string err = String.Format(CyPkBVResource.InvalidMuxSelect, m_irqMuxes[j].Name);
                            Log.WriteError(err);
                        }
                    }
                    if (newIntrSelect < m_irqMuxes[j].Inputs.Count)
                    {
                        m_irqMuxes[j].Select = newIntrSelect;
                    }
                }
                else
                {
                    int newBits = (configVal & (1u << muxbit)) > 0 ? 1 : 0;
                    muxbit++;
                    if (muxBox.IsCarryingCell)
                    {
                        CyPkInterruptCell intrCell = muxBox.CarriedAsCell as CyPkInterruptCell;
                        // DETECT cells require the bit to be 1. LEGACY cells require it too,
                        // unless the interrupt's source component is a CyPkFFBCell or
                        // CyPkLogicalPort. AUTODETECT cells pass through the same test but are
                        // never flagged.
                        if (intrCell.IntType == CyPkInterruptCell.InterruptType.DETECT)
                        {
                            if (newBits != 1)
                            {
                                string err = String.Format(CyPkBVResource.InvalidMuxConfig, m_irqMuxes[j].Name);
                                Log.WriteError(err);
                            }
                        }
                        else if (intrCell.IntType == CyPkInterruptCell.InterruptType.LEGACY
                                 || intrCell.IntType == CyPkInterruptCell.InterruptType.AUTODETECT)
                        {
                            if ( !((intrCell.Interrupt != null && intrCell.Interrupt.Source != null)
                                && (intrCell.Interrupt.Source.Comp is CyPkFFBCell
                                    || intrCell.Interrupt.Source.Comp is CyPkLogicalPort)) )
                            {
                                if (intrCell.IntType == CyPkInterruptCell.InterruptType.LEGACY)
                                {
                                    if (newBits != 1)
                                    {
                                        string err = String.Format(CyPkBVResource.InvalidMuxConfig, m_irqMuxes[j].Name);
                                        Log.WriteError(err);
                                    }
                                }
                            }
                        }
                    }
                }

                if (muxbit == 32)
                {
                    wordIndex++;
                    muxbit = 0;
                }
            }

            return CyErr.Ok;
        }
    }
}
