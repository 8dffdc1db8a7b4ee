using System;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// Encapsulates a a name value pair for a #define
    /// </summary>
    public class CyHeaderDefine
    {
        /// <summary>
        /// Gets the name of the define
        /// </summary>
        public String Name { get; private set; }

        /// <summary>
        /// Gets the string value of the define if it is a string define; otherwise null.
        /// </summary>
        public String StringValue { get; private set; }

        /// <summary>
        /// Gets the value of the define if it is a uint32 define; otherwise 0.
        /// </summary>
        public uint Uint32Value { get; private set; }

        /// <summary>
        /// Initialize a new instance of CyHeaderDefine
        /// </summary>
        /// <param name="name">The #define name that is being encapsulated.</param>
        /// <param name="value">The #define value that is being encapsulated a String.</param>
        public CyHeaderDefine(string name, string value)
        {
            // Uint32Value stays 0 for a string define.
            Name = name;
            StringValue = value;
        }

        /// <summary>
        /// Initialize a new instance of CyHeaderDefine
        /// </summary>
        /// <param name="name">The #define name that is being encapsulated.</param>
        /// <param name="value">The #define value that is being encapsulated a uint32 value.</param>
        public CyHeaderDefine(string name, uint value)
        {
            Name = name;
            // StringValue stays null, which Generate uses to pick the numeric form.
            Uint32Value = value;
        }

        /// <summary>
        /// A non-null StringValue selects the string form; otherwise the uint form is used, so a
        /// define built with a null string comes out as 0.
        /// </summary>
        public void Generate(CyIncludeFileGenerator generator)
        {
            if (StringValue != null)
            {
                generator.GenerateDefine(Name, StringValue);
            }
            else
            {
                generator.GenerateDefine(Name, Uint32Value);
            }
        }
    }
}
