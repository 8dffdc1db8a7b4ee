/*
 * Maps clock-supervision settings to display strings, identifier strings and current enum names.
 * The high-frequency and watch-crystal supervisor enums each pair a GetString extension with a
 * dictionary keyed by the same enum, so a new member needs an entry in both. Fault actions and
 * loss windows become combo-box items by casting each index 0..n-1 to the enum. That only works
 * while the members keep their default consecutive values starting at zero. The CheckOld helpers
 * rewrite stored legacy names so they match the current enum member names.
 */
using NorleNo.Common.Base;
using System;
using System.Collections.Generic;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    #region CSV Types/Constants

    #region Enums

    /// <summary>
    /// The class is static so it can hold the extension methods, and the nested enums are
    /// referenced through it.
    /// </summary>
    internal static class CyMxS40ClockCSV
    {
        #region General Types

        #region Backup Sources

        internal enum HfClkSupervisor
        {
            IMO,
            EXTCLK,
            ALTHF
        }

        /// <summary>
        /// Any value other than EXTCLK or IMO yields "AltHF", including ALTHF itself and any
        /// out-of-range cast.
        /// </summary>
        internal static string GetString(this HfClkSupervisor supervisor)
        {
            switch (supervisor)
            {
                case HfClkSupervisor.EXTCLK:
                    return "ExtClk";
                case HfClkSupervisor.IMO:
                    return "IMO";
                default:
                    return "AltHF";
            }
        }

        /// <summary>
        /// Indexing with a supervisor that has no entry here throws KeyNotFoundException.
        /// </summary>
        internal static readonly Dictionary<HfClkSupervisor, string> HFClkSupervisorIDMap = new Dictionary<HfClkSupervisor, string>()
        {
            {HfClkSupervisor.IMO, "0A08FE05-F885-497B-A02E-BF29CD90D1E9"},
            {HfClkSupervisor.EXTCLK, "82BF9508-65AC-4E3C-A121-369F517EB9A1"},
            {HfClkSupervisor.ALTHF, "ADA77A51-2EDA-49E0-9358-E7A5F2860024"}
        };

        internal enum WcoSupervisor
        {
            ILO,
            ALTLF,
            PILO
        }

        /// <summary>
        /// ALTLF and ILO are matched explicitly, while PILO and any undefined value fall to the
        /// default.
        /// </summary>
        internal static string GetString(this WcoSupervisor supervisor)
        {
            switch (supervisor)
            {
                case WcoSupervisor.ALTLF:
                    return "AltLF";
                case WcoSupervisor.ILO:
                    return "ILO";
                default:
                    return "PILO";
            }
        }

        /// <summary>
        /// Like the high-frequency map, a lookup with a missing key throws rather than returning
        /// null.
        /// </summary>
        internal static readonly Dictionary<WcoSupervisor, string> WCOSupervisorIDMap = new Dictionary<WcoSupervisor, string>()
        {
            {WcoSupervisor.ILO, "86410BAB-C607-4C16-A245-8987C7D5B200"},
            {WcoSupervisor.ALTLF, "63BF4BA1-4624-4B9D-AEA0-72DC726D25DD"},
            {WcoSupervisor.PILO, "5B1637F6-006C-4FD5-94A0-99A2269F6E18"}
        };

        #endregion
        #region Fault Action

        /// <summary>
        /// The member values 0 to 3 double as the item positions built by
        /// ComboBoxItemsForFaultAction.
        /// </summary>
        internal enum FaultAction
        {
            NONE,
            FAULT,
            RESET,
            FAULT_THEN_RESET
        }

        /// <summary>
        /// Helper to convert enum value to string.
        /// </summary>
        internal static string GetString(this FaultAction faultAction, bool shortStr)
        {
            // An undefined value matches no case and returns this empty string.
            string str = string.Empty;
            FaultAction fa = faultAction;
            switch (fa)
            {
                // NONE reads the same in both forms because shortStr is not consulted.
                case FaultAction.NONE:
                    str = "None"; break;
                case FaultAction.FAULT:
                    str = shortStr ? "Flt" : "Fault"; break;
                case FaultAction.RESET:
                    str = shortStr ? "Rst" : "Reset"; break;
                case FaultAction.FAULT_THEN_RESET:
                    str = shortStr ? "Flt-Rst" : "Fault-Reset"; break;
                default:
                    break;
            }
            return str;
        }

        /// <summary>
        /// Helper to create combo box items from enum.
        /// </summary>
        internal static CyComboItem<FaultAction>[] ComboBoxItemsForFaultAction(bool shortStr)
        {
            // The array length equals the number of enum names, four here. For example, index 3
            // casts to FAULT_THEN_RESET and is labelled "Flt-Rst" when shortStr is true.
            CyComboItem<FaultAction>[] comboItems = new CyComboItem<FaultAction>[Enum.GetNames(typeof(FaultAction)).Length];
            for (int i = 0; i < comboItems.Length; ++i)
            {
                comboItems[i] = new CyComboItem<FaultAction>((FaultAction)i, GetString((FaultAction)i, shortStr));
            }
            return comboItems;
        }

        /// <summary>
        /// Helper to convert older (2.2) enum value into new enum value names
        /// </summary>
        /// <param name="oldEnum">old enum value</param>
        /// <returns>new enum value</returns>
        internal static string FaultActionCheckOld(string oldEnum)
        {
            string val = oldEnum;

            // Only these two exact, case-sensitive legacy spellings are rewritten. Every other
            // input, including current names and null, is returned unchanged.
            if (oldEnum == "IGNORE")
            {
                val = FaultAction.NONE.ToString();
            }
            else if (oldEnum == "FAULT, RESET")
            {
                val = FaultAction.FAULT_THEN_RESET.ToString();
            }
            return val;
        }

        #endregion
        #region HWLossFreqDivider

        /// <summary>
        /// GetNum derives the cycle count from the declared order, so the members must stay ordered
        /// from 4 to 512.
        /// </summary>
        internal enum LossWindow
        {
            CYCLE_4,
            CYCLE_8,
            CYCLE_16,
            CYCLE_32,
            CYCLE_64,
            CYCLE_128,
            CYCLE_256,
            CYCLE_512,
        }

        /// <summary>
        /// Helper to convert enum val to number val
        /// </summary>
        internal static uint GetNum(this LossWindow window)
        {
            // Divider = 4, 8, 16, ...
            // LossWindow = 0, 1, 2, ...
            return (uint)Math.Pow(2, (int)window + 2);
        }

        /// <summary>
        /// Helper to create table/combo box items from enum.
        /// </summary>
        internal static string[] ComboBoxItemsForLossWindow()
        {
            // This builds eight labels from "4 cycle" to "512 cycle". For example, index 2 casts
            // to CYCLE_16, and GetNum computes 2^(2+2) = 16, giving "16 cycle".
            string[] comboItems = new string[Enum.GetNames(typeof(LossWindow)).Length];
            for (int i = 0; i < comboItems.Length; ++i)
            {
                comboItems[i] = ((LossWindow)i).GetNum().ToString() + " cycle";
            }
            return comboItems;
        }

        /// <summary>
        /// Helper to convert older (2.3) enum value into new enum value names
        /// </summary>
        /// <param name="oldEnum">old enum value</param>
        /// <returns>new enum value</returns>
        internal static string LossWindowCheckOld(string oldEnum)
        {
            string val = oldEnum;

            string str_loss = "LOSS";
            // Every occurrence of "LOSS" is replaced, so a name such as LOSS_64 becomes CYCLE_64.
            // A null input throws here.
            if (oldEnum.IndexOf(str_loss) >= 0)
            {
                val = oldEnum.Replace(str_loss, "CYCLE");
            }
            return val;
        }

        #endregion
        #endregion
    }
    #endregion

    #endregion
}
