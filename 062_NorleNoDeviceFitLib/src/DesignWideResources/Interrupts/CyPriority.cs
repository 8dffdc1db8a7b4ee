// Written from its callers (parts 022 and 033): the priorities of interrupts and DMA channels as the
// design-wide resource models keep them and their editors offer them, and what the fitter and the code
// generators read of a design's interrupts. Only the members the callers use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitLib.DesignWideResources
{
    /// <summary>Which end of a device's priority range is the more urgent.</summary>
    public enum CyPriorityDir
    {
        /// <summary>A smaller number is more urgent (0 is the highest priority).</summary>
        Smaller,
        /// <summary>A larger number is more urgent.</summary>
        Larger,
    }

    /// <summary>A priority and whether it is the device's default (a default is not stored).</summary>
    public class CyPriority
    {
        public CyPriority(int priority, bool isDefault)
        {
            Priority = priority;
            IsDefault = isDefault;
        }

        public int Priority { get; private set; }
        public bool IsDefault { get; private set; }

        /// <summary>Orders two priorities by their number.</summary>
        public static int ComparePriorities(CyPriority priority1, CyPriority priority2)
        {
            return priority1.Priority.CompareTo(priority2.Priority);
        }

        public override bool Equals(object obj)
        {
            var other = obj as CyPriority;
            return other != null && other.Priority == Priority && other.IsDefault == IsDefault;
        }

        public override int GetHashCode()
        {
            return Priority;
        }

        /// <summary>The number, marked when it is the default (the editors' drop-down text).</summary>
        public override string ToString()
        {
            return IsDefault ? string.Format(CultureInfo.InvariantCulture, "{0} (default)", Priority)
                : Priority.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The priorities a device allows: the range, its default and which end is the more urgent.</summary>
    public class CyPriorityInfo
    {
        public CyPriorityInfo(int minimum, int maximum, int defaultPriority, CyPriorityDir direction)
        {
            Minimum = minimum;
            Maximum = maximum;
            Default = defaultPriority;
            Direction = direction;
        }

        public int Minimum { get; private set; }
        public int Maximum { get; private set; }
        public int Default { get; private set; }
        public CyPriorityDir Direction { get; private set; }

        /// <summary>
        /// Reads the device catalog's priorities, "minimum,maximum,default[,Smaller|Larger]" (the direction is
        /// Smaller when left out); an empty text allows the single priority 0.
        /// </summary>
        public static CyPriorityInfo ParsePriorityInfo(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return new CyPriorityInfo(0, 0, 0, CyPriorityDir.Smaller);
            }
            string[] parts = text.Split(',');
            if (parts.Length < 3)
            {
                throw new FormatException(string.Format("Malformed priorities '{0}': minimum,maximum,default expected", text));
            }
            CyPriorityDir dir = parts.Length > 3 ? (CyPriorityDir)Enum.Parse(typeof(CyPriorityDir), parts[3].Trim(), true)
                : CyPriorityDir.Smaller;
            return new CyPriorityInfo(int.Parse(parts[0].Trim(), CultureInfo.InvariantCulture),
                int.Parse(parts[1].Trim(), CultureInfo.InvariantCulture), int.Parse(parts[2].Trim(), CultureInfo.InvariantCulture), dir);
        }

        /// <summary>Each priority of the range, lowest number first; the default one is marked.</summary>
        public IEnumerable<CyPriority> GetValidPriorities()
        {
            var list = new List<CyPriority>();
            for (int p = Minimum; p <= Maximum; p++)
            {
                list.Add(new CyPriority(p, p == Default));
            }
            return list;
        }
    }

    /// <summary>Reads a priority from an editor cell's value: a priority, its number or its text.</summary>
    public class CyPriorityTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(CyPriority) || sourceType == typeof(int) || sourceType == typeof(string)
                || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is CyPriority)
            {
                return value;
            }
            if (value is int)
            {
                return new CyPriority((int)value, false);
            }
            var text = value as string;
            if (text != null)
            {
                bool isDefault = text.EndsWith("(default)", StringComparison.Ordinal);
                string number = isDefault ? text.Substring(0, text.Length - "(default)".Length) : text;
                return new CyPriority(int.Parse(number.Trim(), CultureInfo.InvariantCulture), isDefault);
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>An interrupt of the design on one processor: its id, whether it is assigned there, its priority and vector.</summary>
    public class CyInterruptData
    {
        public CyInterruptData(string id, bool assigned, CyPriority priority, int vector)
        {
            Id = id;
            Assigned = assigned;
            Priority = priority;
            Vector = vector;
        }

        public string Id { get; private set; }
        public bool Assigned { get; private set; }
        public CyPriority Priority { get; private set; }
        public int Vector { get; private set; }
    }

    /// <summary>What the fitter, its code generators and the interrupt editors read of a design's interrupts.</summary>
    public interface ICyInterruptModel
    {
        CyPriorityInfo GetPriorityInfo(CyDcProcessor processor);

        /// <summary>The instance GUID path of the interrupt of the hierarchical name.</summary>
        string GetGUIDByHierName(string hierName);

        /// <summary>Every interrupt's data by instance and processor.</summary>
        Dictionary<string, Dictionary<CyDcProcessor, CyInterruptData>> GetInterruptData();

        /// <summary>One interrupt's data from that table; the default when it holds none.</summary>
        CyInterruptData GetInterruptData(Dictionary<string, Dictionary<CyDcProcessor, CyInterruptData>> dict,
            CyDcProcessor processor, string id);
    }
}
