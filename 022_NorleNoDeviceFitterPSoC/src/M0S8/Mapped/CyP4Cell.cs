/*
 * An abstract cell base with shared helpers: a count of a net's targets that ignores no-connect
 * cells, a connection walk that hands each reached port to a caller-supplied rule check, and
 * writers that add register-address and bit-shift defines to a code-generation dictionary. It also
 * exposes the cell's name through ICyPkCellDevViewerHelper.
 */
namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using NorleNo.Common.Base;
    using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Device.FitterPSoC.Common;
    using NorleNo.Device.FitterPSoC.Common.Mapped;
    using System.Runtime.InteropServices;

    [Guid("12C3B92C-6649-4d10-B8E8-97AF30B6C935")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    internal abstract class CyP4Cell : CyPkFFBCell, ICyPkCellDevViewerHelper
    {
        protected CyP4Cell(CyArchiver ar) : base(ar) { }

        protected CyP4Cell(DralaLix design, CyCompDef cDef, CyName name)
            : base(design, cDef, name) { }

        public IEnumerable<String> UserCompNames
        {
            // Always exactly one entry: the cell's own name converted to String.
            get { return new[] { (String)Name }; }
        }

        public virtual bool IsValidForAnalogPlaceAndRoute
        {
            get { return true; }
        }

        /// <summary>
        /// The rule check run on each reached port; the nets it returns are where CheckConnections
        /// continues, and null stops the walk at that port.
        /// </summary>
        protected delegate IEnumerable<CySignal> DRCTest(CyPort port, CyStsMsgMgr msgMgr, string appName);

        internal static int GetActualTargetCount(CySignal net)
        {
            if (net == null)
            {
                return 0;
            }

            // Example: a net with three targets, one of them on a CyPkAnalogNoconnectCell, counts
            // 2; a null net counts 0.
            return net.Targets.Count(port => !(port.Comp is CyPkAnalogNoconnectCell));
        }

        protected void CheckConnections(CySignal sig, DRCTest drc, CyStsMsgMgr msgMgr, string appName)
        {
            var connectedPorts = new HashSet<CyPort>();

            if (sig != null)
            {
                var queue = new CyLinkedList<CyPort>(sig.Targets);

                while (queue.Count > 0)
                {
                    // Ports are taken from the back and new ones are added at the front, so they
                    // are visited in the order they were found.
                    var port = queue.Last.Value;
                    queue.RemoveLast();

                    // Ports on this cell and on no-connect cells are skipped, so they are neither
                    // recorded nor checked.
                    if ((Object) port.Comp != this && !(port.Comp is CyPkAnalogNoconnectCell))
                    {
                        connectedPorts.Add(port);

                        var nets = drc(port, msgMgr, appName);

                        if (nets != null)
                        {
                            foreach (var net in nets)
                            {
                                // A net equal to the port's own signal is not followed again, and
                                // only ports on other components that are not yet recorded get
                                // queued.
                                if ((Object) net != port.Signal && net != null)
                                {
                                    foreach (var newPort in net.Targets)
                                    {
                                        if ((Object) newPort.Comp != port.Comp && !(connectedPorts.Contains(newPort)))
                                        {
                                            queue.AddFirst(newPort);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        protected void GenerateShiftDefine(string fieldName, string defName, CyRegister reg, Dictionary<string, string> cgDict)
        {
            string baseName = CyRTLUtils.ConvertRTLNameToHierName((string)Name);

            CyRegField field = reg.GetFieldByName(fieldName);

            // Example: with a field at offset 4 and defName "CTRL", the key is baseName +
            // "__CTRL_SHIFT" and the value is "4u"; Dictionary.Add throws if the key already
            // exists.
            cgDict.Add(baseName + "__" + defName + "_SHIFT", field.Offset.ToString() + "u");
        }

        protected CyRegister GenerateRegisterDefine(string regName, CyBlockInst inst, Dictionary<string, string> cgDict)
        {
            // The register's own name doubles as the define name.
            return GenerateRegisterDefine(regName, regName, inst, cgDict);
        }

        protected CyRegister GenerateRegisterDefine(string regName, string defineName, CyBlockInst inst, Dictionary<string, string> cgDict)
        {
            string baseName = CyRTLUtils.ConvertRTLNameToHierName((string)Name);

            CyRegister reg = inst.GetRegisterByName(regName);

            cgDict.Add(baseName + "__" + defineName, reg.ShortDefineAddress);

            // The returned register can be handed to GenerateShiftDefine to add shift defines for
            // its fields.
            return reg;
        }

        CyName ICyPkCellDevViewerHelper.Name
        {
            get { return Name; }
        }
    }
}
