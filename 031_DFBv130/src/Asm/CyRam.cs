/*
 * Models a block of RAM as an array of BitVector32 rows with a fixed row count and a nominal bit
 * width, both set once by the constructor. Rows are written all at once from an int array, or one
 * at a time either by index or at the CLC position. They are read back by index, or as zero-padded
 * binary strings with one string per row.
 */
using System;
using System.Collections.Specialized;
using DFB_v1_30.Properties;

namespace DFB_v1_30.Asm
{
    public class CyRam
    {
        /// <summary>
        /// Masks of the low n bits, each equal to 2^n - 1; for example FOUR_BIT is 15, binary 1111.
        /// </summary>
        public const int BIT = 1;
        public const int TWO_BIT = 3;
        public const int THREE_BIT = 7;
        public const int FOUR_BIT = 15;
        public const int FIVE_BIT = 31;
        public const int SIX_BIT = 63;
        public const int SEVEN_BIT = 127;
        public const int EIGHT_BIT = 255;
        public const int SIXTEEN_BIT = 65535;

        protected readonly int length;
        protected readonly int width;
        /// <summary>
        /// Current row used by the one-argument SetRow. Any value can be stored here; the range is
        /// checked only when that SetRow writes.
        /// </summary>
        protected int clc;

        protected BitVector32[] ramArray;

        protected String name;

        public int Width
        {
            get { return width; }
        }
        public int Length
        {
            get { return length; }
        }
        public int CLC
        {
            get
            {
                return clc;
            }
            set
            {
                clc = value;
            }
        }
        public String Name
        {
            get
            {
                return name;
            }
        }
        /// <summary>
        /// Counts rows up to and including the last nonzero one: rows 5, 0, 7, 0 give 3, and an
        /// all-zero RAM gives 0.
        /// </summary>
        public int ArrayLenth
        {
            get
            {
                if (ramArray == null)
                {
                    return 0;
                }
                int i = ramArray.Length - 1;
                while ((i >= 0) && (ramArray[i].Data == 0))
                {
                    --i;
                }
                ++i;
                if (i < 0)
                {
                    return 0;
                }
                return i;
            }
        }

        public CyRam() : base() { }

        public CyRam(String name, int length, int width)
            : base()
        {
            this.length = length;
            this.width = width;
            this.name = name;
            this.ramArray = Build(length);
        }

        public String[] VectorsToStrings()
        {
            String[] ramStr = new String[length];
            for (int i = 0; i < length; i++)
            {
                // Width only pads and never truncates. A value of 5 in a 14-bit RAM gives
                // 00000000000101, but a value wider than width, or a negative value, which prints
                // as 32 bits, comes out longer.
                ramStr[i] = Convert.ToString(ramArray[i].Data, 2);
                ramStr[i] = ramStr[i].PadLeft(width, '0');
            }
            return ramStr;
        }

        protected BitVector32[] Build(int length)
        {
            BitVector32[] rA = new BitVector32[length];
            for (int i = 0; i < length; i++)
            {
                rA[i] = new BitVector32(0);
            }
            return rA;
        }

        public void Build(int[] arr)
        {
            // A shorter array leaves the RAM unchanged without any error, and entries past Length
            // are ignored.
            if (arr.Length < this.ramArray.Length)
            {
                return;
            }
            for (int i = 0; i < this.ramArray.Length; i++)
            {
                this.ramArray[i] = new BitVector32(arr[i]);
            }
        }
        public BitVector32 GetRow(int index)
        {
            // Valid indexes are 0 to Length-1; anything else throws before the array is read.
            if ((this.length > index) && (index >= 0))
            {
                return this.ramArray[index];
            }
            throw new IndexOutOfRangeException(Resources.CyRamMemoryOutOfRange);
        }
        public void SetRow(int row, BitVector32 newRow)
        {
            if (row < 0 || row >= this.length)
            {
                throw new IndexOutOfRangeException(Resources.CyRamMemoryOutOfRange);
            }
            this.ramArray[row] = newRow;
        }
        public void SetRow(BitVector32 newRow)
        {
            if (clc < 0 || clc >= this.length)
            {
                throw new IndexOutOfRangeException(Resources.CyRamMemoryOutOfRange);
            }
            this.ramArray[clc] = newRow;
        }
    }
}
