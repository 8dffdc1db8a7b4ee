// Written from its callers (absent from the first commit): what a fitter hands back to the build for each file it
// generated (its build type, the folder it is shown under, and whether it stays out of the project's header), and
// the generated files that stand in for library files.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace NorleNo.Common.ProjMgmt.Model
{
    public class CyBuildItem
    {
        public CyBuildItem(CyBuildType buildType, string folder, bool excludeFromProjectHeader)
        {
            BuildType = buildType;
            Folder = folder;
            ExcludeFromProjectHeader = excludeFromProjectHeader;
        }

        public CyBuildType BuildType { get; private set; }

        /// <summary>The folder of the project's generated files it is shown under (empty: the top).</summary>
        public string Folder { get; private set; }

        public bool ExcludeFromProjectHeader { get; private set; }
    }

    public partial class CyBuildType
    {
        public static readonly CyBuildType SOURCE_C = new CyBuildType(".c");
        public static readonly CyBuildType HEADER = new CyBuildType(".h");
    }

    /// <summary>
    /// A build item as the text a path dictionary keeps for it (the fitter's build items file): its type's extension,
    /// its folder and whether it stays out of the project's header, separated by '|'.
    /// </summary>
    public class CyBuildItemConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == null)
            {
                return base.ConvertFrom(context, culture, value);
            }
            string[] parts = text.Split('|');
            if (parts.Length != 3)
            {
                throw new FormatException(string.Format("'{0}' is no build item (extension|folder|exclude).", text));
            }
            return new CyBuildItem(new CyBuildType(parts[0]), parts[1], bool.Parse(parts[2]));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            CyBuildItem item = value as CyBuildItem;
            if (destinationType != typeof(string) || item == null)
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
            return string.Join("|", item.BuildType.Extension, item.Folder ?? string.Empty, item.ExcludeFromProjectHeader.ToString());
        }
    }

    /// <summary>Generated files by the path of the library file each stands in for.</summary>
    public class CyReferencePathDict : Dictionary<string, string>
    {
        /// <summary>
        /// The generated file (from) stands in for the library file (to): kept under the library file's path, made
        /// relative to relativeTo when it lies under it. With replace false an entry already there is an error; the
        /// build type and whether the stand-in is kept from the project's header are the build's, not kept here.
        /// </summary>
        public NorleNo.Common.Base.CyErr AddFile(NorleNo.Common.Base.CyAbsPath from, NorleNo.Common.Base.CyAbsPath to, CyBuildType buildType,
            bool replace, NorleNo.Common.Base.CyAbsPath relativeTo, bool excludeFromProjectHeader)
        {
            string key = to.ToString();
            string root = relativeTo != null ? relativeTo.ToString().TrimEnd('/', '\\') : null;
            if (root != null && key.StartsWith(root + System.IO.Path.DirectorySeparatorChar, System.StringComparison.Ordinal))
            {
                key = key.Substring(root.Length + 1);
            }
            if (!replace && ContainsKey(key))
            {
                return new NorleNo.Common.Base.CyErr("{0} already stands in for {1}.", this[key], key);
            }
            this[key] = from.ToString();
            return NorleNo.Common.Base.CyErr.Ok;
        }
    }
}
