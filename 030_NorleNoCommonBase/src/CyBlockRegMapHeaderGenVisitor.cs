// Written from its callers (022's fitter, the device headers cydevice*.h and *.inc): the defines of a device's
// register map. A block gives CYDEV_<name>_BASE and _SIZE, a memory CYDEV_ and CYREG_<name>_MBASE and _MSIZE,
// a register CYREG_<name>; a value the overrides hold under the define's name replaces the map's.
using System.Collections.Generic;
using System.IO;

namespace NorleNo.Common.Base
{
    public class CyBlockRegMapHeaderGenVisitor : ICyBlockRegMapVisitor
    {
        private readonly IDictionary<string, uint> m_overrides;

        public CyBlockRegMapHeaderGenVisitor(CyBlockRegMap map, IDictionary<string, uint> overrides,
            IEnumerable<CyHeaderDefine> extraDefines, bool useShortNames, CyIncludeFileGenerator generator)
        {
            BlockRegMap = map;
            m_overrides = overrides ?? new Dictionary<string, uint>();
            ExtraDefines = extraDefines ?? new CyHeaderDefine[0];
            UseShortNames = useShortNames;
            IncludeFileGenerator = generator;
        }

        protected CyBlockRegMap BlockRegMap { get; private set; }
        protected IEnumerable<CyHeaderDefine> ExtraDefines { get; private set; }
        protected bool UseShortNames { get; private set; }
        protected CyIncludeFileGenerator IncludeFileGenerator { get; private set; }

        /// <summary>The file: its header, the map's defines, the extra defines, its footer.</summary>
        public virtual void Run(TextWriter writer)
        {
            IncludeFileGenerator.GenerateFileHeader();
            BlockRegMap.Visit(this);
            foreach (CyHeaderDefine def in ExtraDefines)
            {
                def.Generate(IncludeFileGenerator);
            }
            IncludeFileGenerator.GenerateFileFooter();
        }

        public virtual void Visit(CyBlockRegMap blockRegMap)
        {
            foreach (CyBlockInst block in blockRegMap.Blocks)
            {
                block.Visit(this);
            }
        }

        public virtual void Visit(CyBlockInst blockInst)
        {
            string name = UseShortNames ? blockInst.AddressShortName : blockInst.AddressName;
            Define("CYDEV_" + name + "_BASE", blockInst.Address);
            Define("CYDEV_" + name + "_SIZE", blockInst.Size);
            foreach (CyBlockElement element in blockInst.Elements)
            {
                element.Visit(this);
            }
            foreach (CyBlockInst block in blockInst.Blocks)
            {
                block.Visit(this);
            }
        }

        public virtual void Visit(CyRegister register)
        {
            Define(UseShortNames ? register.ShortDefineAddress : register.DefineAddress, register.Address);
        }

        public virtual void Visit(CyMemory memory)
        {
            string name = UseShortNames ? memory.AddressShortName : memory.AddressName;
            foreach (string prefix in new[] { "CYDEV_", "CYREG_" })
            {
                Define(prefix + name + "_MBASE", memory.Address);
                Define(prefix + name + "_MSIZE", memory.Size);
            }
        }

        /// <summary>Nothing of a field or its values: a subclass that writes them overrides these.</summary>
        public virtual void Visit(CyRegField regField)
        {
        }

        public virtual void Visit(CyRegFieldValue regFieldValue)
        {
        }

        private void Define(string name, uint value)
        {
            uint over;
            IncludeFileGenerator.GenerateDefine(name, m_overrides.TryGetValue(name, out over) ? over : value);
        }
    }
}
