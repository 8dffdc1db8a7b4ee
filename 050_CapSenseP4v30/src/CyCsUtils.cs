/*
 * Chooses reference voltages for the sensing and ADC blocks from a 32-entry table in which entry i
 * equals 38.4/(i+1) volts. GetGain picks the table index closest to a requested voltage without
 * going above a ceiling taken from the analog supply. GetVrefMillivolts turns that index back into
 * the voltage actually reachable. The other helpers pick the symbol type, map widget types to
 * filter kinds and build sensor scan orders.
 */
using System;
using System.Linq;

namespace CapSense_P4_v3_0
{
    public static class CyCsUtils
    {
        /// <summary>
        /// Gains and reference table
        /// </summary>
        private static readonly double[] VREF_GAIN_TABLE =
        {
             38.4d,    //0: (=4.8/0.125)
             19.2d,    //1: 4.8/(0.125*2)
             12.8d,    //2: 4.8/(0.125*3)
              9.6d,    //3: 4.8/(0.125*4)
              7.68d,   //4: 4.8/(0.125*5)
              6.4d,    //5: 4.8/(0.125*6)
              5.4857d, //6: 4.8/(0.125*7)
              4.8d,    //7: 4.8/(0.125*8)
              4.2667d, //8: 4.8/(0.125*9)
              3.84d,   //9: 4.8/(0.125*10)
              3.4909d, //10: 4.8/(0.125*11)
              3.2d,    //11: 4.8/(0.125*12)
              2.9538d, //12: 4.8/(0.125*13)
              2.7429d, //13: 4.8/(0.125*14)
              2.56d,   //14: 4.8/(0.125*15)
              2.4d,    //15: 4.8/(0.125*16)
              2.2588d, //16: 4.8/(0.125*17)
              2.1333d, //17: 4.8/(0.125*18)
              2.0211d, //18: 4.8/(0.125*19)
              1.92d,   //19: 4.8/(0.125*20)
              1.8286d, //20: 4.8/(0.125*21)
              1.7455d, //21: 4.8/(0.125*22)
              1.6696d, //22: 4.8/(0.125*23)
              1.6d,    //23: 4.8/(0.125*24)
              1.536d,  //24: 4.8/(0.125*25)
              1.4769d, //25: 4.8/(0.125*26)
              1.4222d, //26: 4.8/(0.125*27)
              1.3714d, //27: 4.8/(0.125*28)
              1.3241d, //28: 4.8/(0.125*29)
              1.28d,   //29: 4.8/(0.125*30)
              1.2387d, //30: 4.8/(0.125*31)
              1.2d     //31: 4.8/(0.125*32)
        };

        /// <summary>
        /// The reference must stay at least this far below the analog supply; GetMaxVref subtracts
        /// it from vdda.
        /// </summary>
        private const Double VDDA_VREF_DIFF = 0.6d;
        private const Double VREF_FALLBACK = 1.2d;

        /// <summary>
        /// Returns symbol type that depends on selected components
        /// </summary>
        public static CyESymbolType GetSymbolType(Boolean hasCapSense, Boolean hasAdc)
        {
            // Without an ADC the result is CapSense even when hasCapSense is false.
            if (!hasAdc)
                return CyESymbolType.CapSense;
            if (!hasCapSense)
                return CyESymbolType.ADC;
            return CyESymbolType.CapSense_ADC;
        }

        public static CyESensorProxKind GetFilterSensorType(this CyEWidgetType type)
        {
            switch(type)
            {
                case CyEWidgetType.Proximity:
                    return CyESensorProxKind.Proximity;
                default:
                    return CyESensorProxKind.Regular;
            }
        }

        /// <summary>
        /// Fills the first half with 0..count-1 and the second half with every third index from 0,
        /// then from 1, then from 2; count 5 gives 0,1,2,3,4,0,3,1,4,2. The second half is always a
        /// permutation of the first, so the array of length 2*count is filled exactly.
        /// </summary>
        public static Int32[] GenerateDiplexIndexes(Int32 count)
        {
            Int32[] indexes = new Int32[2 * count];
            Int32 i;
            for (i = 0; i < count; i++) indexes[i] = i;

            i = count;
            for (int j = 0; j < 3; j++)
            {
                for (int k = j; k < count; k += 3) indexes[i++] = k;
            }

            return indexes;
        }

        public static Int32 GetGain(double vref, double vdda)
        {
            Double max = GetMaxVref(vdda);
            Int32 gain = GetGainByVref(vref, max);

            return gain;
        }

        public static Int32 GetVrefMillivolts(double vref, double vdda)
        {
            Int32 gain = GetGain(vref, vdda);
            Double calcVref = GetVrefByGain(gain);

            // Example: vref 2.75 V with vdda 3.3 V gives gain 14, then 2.56 V, returned as 2560
            // mV.
            return (Int32) (Math.Round(calcVref*1000));
        }

        private static double GetMaxVref(double vdda)
        {
            Double vrefMax = VREF_GAIN_TABLE[VREF_GAIN_TABLE.Length - 1];

            // The ceiling never drops below the smallest entry, 1.2 V, so index 31 is always a
            // candidate in GetGainByVref.
            return Math.Max(vrefMax, vdda - VDDA_VREF_DIFF);
        }

        public static double GetProposedCsdVref(double vdda)
        {
            // The thresholds work out to about 2.733 V and 4.867 V; vdda 3.3 V proposes index 17,
            // about 2.133 V.
            if (vdda <= VREF_GAIN_TABLE[17] + VDDA_VREF_DIFF)
                return VREF_GAIN_TABLE[31];
            if (vdda <= VREF_GAIN_TABLE[8] + VDDA_VREF_DIFF)
                return VREF_GAIN_TABLE[17];
            return VREF_GAIN_TABLE[8];
        }


        public static double GetProposedAdcVref(double vdda)
        {
            if (vdda <= VREF_GAIN_TABLE[17] + VDDA_VREF_DIFF)
                return VREF_GAIN_TABLE[31];
            // Above 4.5 V the ADC gets index 9, 3.84 V, where the CSD choice would still be index
            // 17 up to about 4.867 V.
            if (vdda <= 4.5)
                return  VREF_GAIN_TABLE[17];
            return VREF_GAIN_TABLE[9];
        }

        private static Int32 GetGainByVref(double vref, double max)
        {
            Int32 gain = -1;
            double min = Double.MaxValue;

            for (Int32 i = 0; i < VREF_GAIN_TABLE.Length; i++)
            {
                Double tmp = VREF_GAIN_TABLE[i];
                // Example: vdda 3.3 V sets the ceiling at 2.7 V, so 2.7429 (index 13) is skipped
                // and 2.56 (index 14) is nearest to 2.75 V.
                if (tmp > max)
                    continue;

                Double diff = Math.Abs(vref - tmp);
                // The strict comparison keeps the earlier, larger entry on a tie; gain stays -1
                // only if no difference compares below MaxValue, as with a NaN vref.
                if (diff < min)
                {
                    min = diff;
                    gain = i;
                }
            }

            return gain;
        }

        private static double GetVrefByGain(Int32 gain)
        {
            // A negative gain, as from a search that found nothing, yields the 1.2 V fallback.
            if (gain < 0 || gain > VREF_GAIN_TABLE.Length)
                return VREF_FALLBACK;

            return VREF_GAIN_TABLE[gain];
        }
    }
}
