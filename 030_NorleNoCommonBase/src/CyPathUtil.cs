using System;
using System.IO;
using System.Linq;
using System.Text;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// A file location with a file path, line, and column.
    /// </summary>
    /// <remarks>
    /// This is a base-0 table of made of integers. So, negative values
    /// are possible, and zero values means the first value. If you
    /// find yourself having people worry about having a "67" versus
    /// a "68" muddling up things, use CyFileLocation1
    /// </remarks>
    public class CyFileLocation0 : IEquatable<CyFileLocation0>
    {
        public readonly String File;
        public readonly Int32 Line;
        public readonly Int32 Column;
        private Nullable<Int32> m_cachedHash;


        /// <summary>
        /// Defaults of -1 mark an unknown line or column.
        /// </summary>
        public CyFileLocation0(String file, Int32 line = -1, Int32 column = -1)
        {
            this.File = file;
            this.Line = line;
            this.Column = column;
        }

        public CyFileLocation0(String file, ActiproSoftware.SyntaxEditor.DocumentPosition pos)
            : this(file, pos.Line, pos.Character) { }

        public ActiproSoftware.SyntaxEditor.DocumentPosition CreateDocumentPostion()
        {
            return new ActiproSoftware.SyntaxEditor.DocumentPosition(Line, Column);
        }

        public static CyFileLocation0 CreateFrom(CyFileLocation1 loc)
        {
            // Base-1 zero values become -1 here, so an invalid base-1 location maps onto the
            // base-0 invalid marker.
            return new CyFileLocation0(loc.File, (Int32)loc.Line - 1, (Int32)loc.Column - 1);
        }

        public CyFileLocation1 ConvertToBase1()
        {
            return CyFileLocation1.CreateFrom(this);
        }

        public override String ToString()
        {
            StringBuilder builder = new StringBuilder();

            // Only the file name is shown, so two locations in different folders can print
            // identically.
            builder.Append(Path.GetFileName(this.File)).Append(":").Append(Line).Append(":").Append(Column);

            return builder.ToString();
        }

        public override Boolean Equals(Object obj)
        {
            return this.Equals(obj as CyFileLocation0);
        }

        public Boolean Equals(CyFileLocation0 other)
        {
            if (other == null) return false;

            if (Object.ReferenceEquals(this, other)) return true;

            // Paths are compared through the path helper rather than by string equality, so
            // differently written paths to one file can compare equal.
            return (     this.Line == other.Line
                      && this.Column == other.Column
                      && CyPathUtil.ArePathsTheSame(this.File, other.File));
        }

        /// <summary>
        /// The hash uses the upper-cased path with relative segments removed, so it can match what
        /// the path comparison treats as equal; it is cached because the fields are readonly.
        /// </summary>
        public override Int32 GetHashCode()
        {
            if (!m_cachedHash.HasValue)
            {
                String filePathForHashCode = CyPathUtil.RemoveRelatives(File).ToUpperInvariant();
                m_cachedHash = filePathForHashCode.GetHashCode() ^ Line.GetHashCode() ^ Column.GetHashCode();
            }
            return m_cachedHash.Value;
        }

        public readonly static CyFileLocation0 INVALID = new CyFileLocation0(String.Empty, -1, -1);

    }


    /// <summary>
    /// A file location with a file path, line, and column.
    /// </summary>
    /// <remarks>
    /// This is a base-1 table of made of unsigned integers. So, negative values
    /// are impossible, and zero values are invalid but unambiguously invalid. Use
    /// CyFileLocation0 if you want to tell whether something is invalid or not.
    /// </remarks>
    public class CyFileLocation1 : IEquatable<CyFileLocation1>
    {
        public readonly String File;
        public readonly UInt32 Line;
        public readonly UInt32 Column;
        private Nullable<Int32> m_cachedHash;

        public CyFileLocation1(String file, UInt32 line = 0, UInt32 column = 0)
        {
            this.File = file;
            this.Line = line;
            this.Column = column;
        }

        /// <summary>
        /// A base-0 value of -1 becomes 0, the base-1 invalid marker; e.g. line 4 base-0 becomes
        /// line 5.
        /// </summary>
        public static CyFileLocation1 CreateFrom(CyFileLocation0 loc)
        {
            // Values below -1 wrap around to large unsigned numbers when cast.
            return new CyFileLocation1(loc.File, (UInt32)(loc.Line + 1), (UInt32)(loc.Column + 1));
        }

        public CyFileLocation0 ConvertToBase0()
        {
            return CyFileLocation0.CreateFrom(this);
        }

        public override String ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append(Path.GetFileName(this.File)).Append(":").Append(Line).Append(":").Append(Column);

            return builder.ToString();
        }

        public override Boolean Equals(Object obj)
        {
            return this.Equals(obj as CyFileLocation1);
        }

        public Boolean Equals(CyFileLocation1 other)
        {
            if (other == null) return false;

            if (Object.ReferenceEquals(this, other)) return true;

            return (     this.Line == other.Line
                      && this.Column == other.Column
                      && CyPathUtil.ArePathsTheSame(this.File, other.File));
        }

        public override Int32 GetHashCode()
        {
            if (!m_cachedHash.HasValue)
            {
                // Same hashing rule as the base-0 class so equal locations hash equally.
                String filePathForHashCode = CyPathUtil.RemoveRelatives(File).ToUpperInvariant();
                m_cachedHash = filePathForHashCode.GetHashCode() ^ Line.GetHashCode() ^ Column.GetHashCode();
            }
            return m_cachedHash.Value;
        }

        public readonly static CyFileLocation1 INVALID = new CyFileLocation1(String.Empty, 0, 0);

    }
}
