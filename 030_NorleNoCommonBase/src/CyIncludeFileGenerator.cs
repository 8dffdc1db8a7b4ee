/*
 * Turns header defines into an include file in one of five syntaxes: C, Keil, GNU, RealView-style
 * or IAR assembler. Create is a factory that maps a CyIncludeFileType to one of the private nested
 * subclasses, or null for any other type. Each subclass writes the same content differently to the
 * shared TextWriter. A caller is expected to call GenerateFileHeader, then GenerateDefine and
 * GenerateComment as needed, then GenerateFileFooter. Where a header opens an include guard, the
 * footer closes it. Only the C variant overrides GenerateComment; every other format drops
 * comments.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// This class is will generate an include file (*.h or *.inc) to represent the register definitions.
    /// This class is able to generate multiple different formats of header/include files based on the type specified in the constructor.
    /// </summary>
    public abstract class CyIncludeFileGenerator
    {
        /// <summary>
        /// Fixed description text that every header passes into its file comment.
        /// </summary>
        protected const string Description = "This file provides all of the address values for the entire PSoC device.";

        protected string FileName { get; private set; }
        protected string GuardName { get; private set; }
        protected TextWriter Writer { get; private set; }
        protected string Notes { get; private set; }
        protected string PSoCCreatorVersion { get; private set; }

        protected CyIncludeFileGenerator(TextWriter writer, string filename, string notes)
        {
            FileName = filename;
            // Any character other than an ASCII letter, digit or underscore becomes an underscore,
            // after upper-casing. For example, "cydevice.h" gives the guard name "CYDEVICE_H".
            GuardName = Regex.Replace(filename.ToUpperInvariant(), "[^a-z0-9_]", "_", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            Writer = writer;
            Notes = notes;
            // Read from CyApp when the generator is constructed.
            PSoCCreatorVersion = CyApp.GetCurrentApp().AppMarketingProductNameWithVersion;
        }

        public abstract void GenerateFileHeader();
        public abstract void GenerateFileFooter();
        public abstract void GenerateDefine(String name, String value);
        public abstract void GenerateDefine(String name, uint value);
        /// <summary>
        /// The default does nothing, so comments appear only in formats that override this.
        /// </summary>
        public virtual void GenerateComment(String text)
        {
        }

        /// <summary>
        /// The desc argument becomes the Notes shown in the file comment. Returns null for any type
        /// not handled below, so callers must check the result.
        /// </summary>
        public static CyIncludeFileGenerator Create(CyIncludeFileType type, TextWriter writer, string filename, string desc)
        {
            switch (type)
            {
                case CyIncludeFileType.C:
                    return new CyIncludeFileGeneratorC(writer, filename, desc);
                case CyIncludeFileType.ASMKEIL:
                    return new CyIncludeFileGeneratorAsmKeil(writer, filename, desc);
                case CyIncludeFileType.ASMGNU:
                    return new CyIncludeFileGeneratorAsmGnu(writer, filename, desc);
                case CyIncludeFileType.ASMRV:
                    return new CyIncludeFileGeneratorAsmRv(writer, filename, desc);
                case CyIncludeFileType.ASMIAR:
                    return new CyIncludeFileGeneratorAsmIar(writer, filename, desc);
            }
            return null;
        }

        private class CyIncludeFileGeneratorC : CyIncludeFileGenerator
        {
            public CyIncludeFileGeneratorC(TextWriter writer, string filename, string description)
                : base(writer, filename, description)
            {
            }

            public override void GenerateFileHeader()
            {
                Writer.WriteLine(CyBasic.GetFileCommentC(FileName, Notes, Description));
                // Opens an include guard that GenerateFileFooter closes; omitting either call
                // leaves the preprocessor conditional unbalanced.
                Writer.WriteLine("#if !defined({0})", GuardName);
                Writer.WriteLine("#define {0}", GuardName);
            }

            public override void GenerateFileFooter()
            {
                Writer.WriteLine("#endif /* {0} */", GuardName);
            }

            public override void GenerateDefine(String name, String value)
            {
                Writer.WriteLine("#define {0} {1}", name, value);
            }

            public override void GenerateDefine(String name, uint value)
            {
                // Eight-digit lowercase hex with a C unsigned suffix, e.g. 255 becomes "#define
                // NAME 0x000000ffu".
                Writer.WriteLine("#define {0} 0x{1:x8}u", name, value);
            }

            public override void GenerateComment(String text)
            {
                Writer.WriteLine("/* {0} */", text);
            }
        }

        private class CyIncludeFileGeneratorAsmKeil : CyIncludeFileGenerator
        {
            public CyIncludeFileGeneratorAsmKeil(TextWriter writer, string filename, string description)
                : base(writer, filename, description)
            {
            }

            public override void GenerateFileHeader()
            {
                Writer.WriteLine(CyBasic.GetFileCommentAsm(FileName, Notes, Description));
                // Uses the same preprocessor guard as the C format but with an assembler-style
                // file comment.
                Writer.WriteLine("#if !defined({0})", GuardName);
                Writer.WriteLine("#define {0}", GuardName);
            }

            public override void GenerateFileFooter()
            {
                Writer.WriteLine("#endif /* {0} */", GuardName);
            }

            public override void GenerateDefine(String name, String value)
            {
                // Keil assembler SET assigns the value to the symbol.
                Writer.WriteLine("{0} SET {1}", name, value);
            }

            public override void GenerateDefine(String name, uint value)
            {
                // Formats as eight-digit lowercase hex without the C suffix, e.g. 255 becomes
                // 0x000000ff, then reuses the string overload.
                GenerateDefine(name, String.Format("0x{0:x8}", value));
            }
        }

        private class CyIncludeFileGeneratorAsmGnu : CyIncludeFileGenerator
        {
            public CyIncludeFileGeneratorAsmGnu(TextWriter writer, string filename, string description)
                : base(writer, filename, description)
            {
            }

            public override void GenerateFileHeader()
            {
                // The GCC assembler always processes C-style comments if compiled with the preprocessor.
                Writer.WriteLine(CyBasic.GetFileCommentC(FileName, Notes, Description));
            }

            /// <summary>
            /// No guard is opened in the header, so nothing needs closing.
            /// </summary>
            public override void GenerateFileFooter()
            {
            }

            public override void GenerateDefine(String name, String value)
            {
                // GNU assembler .set directive, with the name and value separated by a comma.
                Writer.WriteLine(".set {0}, {1}", name, value);
            }

            public override void GenerateDefine(String name, uint value)
            {
                GenerateDefine(name, String.Format("0x{0:x8}", value));
            }
        }

        private class CyIncludeFileGeneratorAsmRv : CyIncludeFileGenerator
        {
            public CyIncludeFileGeneratorAsmRv(TextWriter writer, string filename, string description)
                : base(writer, filename, description)
            {
            }

            public override void GenerateFileHeader()
            {
                Writer.WriteLine(CyBasic.GetFileCommentAsm(FileName, Notes, Description));
            }

            public override void GenerateFileFooter()
            {
                // END marks the end of the source for this assembler syntax.
                Writer.WriteLine("    END");
            }

            public override void GenerateDefine(String name, String value)
            {
                // Each symbol is wrapped in a conditional, so a symbol already defined elsewhere
                // is left as it is rather than redefined with EQU.
                Writer.WriteLine("    IF :LNOT::DEF:{0}", name);
                Writer.WriteLine("{0} EQU {1}", name, value);
                Writer.WriteLine("    ENDIF");
            }

            public override void GenerateDefine(String name, uint value)
            {
                // Same eight-digit hex conversion as the other assembler formats before the
                // conditional EQU is written.
                GenerateDefine(name, String.Format("0x{0:x8}", value));
            }
        }

        private class CyIncludeFileGeneratorAsmIar : CyIncludeFileGenerator
        {
            public CyIncludeFileGeneratorAsmIar(TextWriter writer, string filename, string description)
                : base(writer, filename, description)
            {
            }

            public override void GenerateFileHeader()
            {
                Writer.WriteLine(CyBasic.GetFileCommentAsm(FileName, Notes, Description));
            }

            public override void GenerateFileFooter()
            {
            }

            public override void GenerateDefine(String name, String value)
            {
                // The IAR variant writes #define lines but opens no guard, so its footer is empty.
                Writer.WriteLine("#define {0} {1}", name, value);
            }

            public override void GenerateDefine(String name, uint value)
            {
                GenerateDefine(name, String.Format("0x{0:x8}", value));
            }
        }
    }
}
