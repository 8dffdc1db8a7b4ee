/*
 * Base for rewrites applied to a static timing design before analysis. TransformComponents runs a
 * fixed sequence: add supply-voltage attributes, drop ignored component definitions, and let the
 * subclass rewrite each remaining definition and component. It then removes the ignored components
 * and detaches their signals. Subclasses override the three virtual hooks and edit the signal
 * graph of the shared Design through RemoveComponent and Connect.
 */
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitterPSoC.Common.Placer;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    abstract class CyStaDesignTransform
    {
        protected CyStaModel Model { get; private set; }

        protected CyDWRMgr DWRMgr { get; private set; }

        protected CyStaDesign Design { get; private set; }

        protected CyStaDesignTransform(CyStaModel model, CyStaDesign design, CyDWRMgr dwrMgr)
        {
            Model = model;
            Design = design;
            DWRMgr = dwrMgr;
        }

        public CyErr TransformComponents()
        {
            CyErr err = CyErr.OK;

            AddDesignAttributes();

            foreach (string def in Model.IgnoredCompDefs())
            {
                Design.CompDefMgr.RemoveCompDef(def);
            }
            foreach (CyStaCompDef def in Design.CompDefMgr.CompDefs)
            {
                TransformCompDef(def);
            }

            // Works on a copy of the component list, so components removed below are taken out of
            // the manager while this list is enumerated.
            List<CyStaComp> comps = new List<CyStaComp>(Design.CompMgr);
            foreach (CyStaComp comp in comps)
            {
                TransformComponent(comp);
            }

            // remove ignored components
            foreach (CyStaComp comp in comps)
            {
                // Stops at the first removal that fails and returns that error.
                if (Model.IsIgnoredComp(comp.CompDefName))
                {
                    err = RemoveComponent(comp);
                    if (err.IsNotOk) break;
                }
            }

            return err;
        }

        private void AddDesignAttributes()
        {
            CySystemModel sysModel = DWRMgr.GetResourceModel<CySystemModel>(CyResourceType.SYSTEMS);
            if (sysModel != null)
            {
                foreach (KeyValuePair<string, double> kvp in sysModel.RetrievePinSupplyVoltages())
                {
                    // Dots are stripped from pin names, so a supply entry for "P0.1" becomes
                    // attribute "voltage_P01".
                    string pin = kvp.Key.Replace(".", "");
                    Design.Attributes.Add("voltage_" + pin, CyPkVh2Gen.FormatReal(kvp.Value));
                }
            }
        }

        /// <summary>
        /// Hook that does nothing here; subclasses override it to rewrite a definition.
        /// </summary>
        protected virtual CyErr TransformCompDef(CyStaCompDef compDef)
        {
            return CyErr.OK;
        }

        protected virtual CyErr TransformComponent(CyStaComp comp)
        {
            return CyErr.OK;
        }

        public virtual CyErr CreateInternalEdges(CyStaGraph graph)
        {
            return CyErr.OK;
        }

        /// <summary>
        /// When a port of the component drives a signal, the whole signal goes: its source and
        /// every target are detached and it is removed from the signal manager. When the port is
        /// only a target, just that target is detached. Always returns OK.
        /// </summary>
        protected CyErr RemoveComponent(CyStaComp comp)
        {
            // remove component
            Design.CompMgr.Remove(comp);

            foreach (CyStaPort port in comp.Ports.Values)
            {
                CyStaSignal sig = port.Signal;
                if (sig != null)
                {
                    if (sig.Source == port)
                    {
                        // remove source
                        sig.Source = null;
                        // remove targets
                        List<CyStaPort> targets = new List<CyStaPort>(sig.Targets.Keys);
                        foreach (CyStaPort target in targets)
                        {
                            sig.RemoveTarget(target);
                        }
                        // remove this signal
                        Design.SigMgr.Remove(sig.Name);
                    }
                    else
                    {
                        // remove this port which is a target
                        sig.RemoveTarget(port);
                    }
                }
            }

            return CyErr.OK;
        }

        /// <summary>
        /// Does nothing when either port is null. If the source drives no signal yet, a signal
        /// named from the component and port names with a "__sig" suffix is created with this
        /// source. The target is then added to the source's signal.
        /// </summary>
        protected void Connect(CyStaPort source, CyStaPort target)
        {
            if (source == null || target == null) return;
            if (source.Signal == null)
            {
                string sigName = CyPkVh2Gen.AppendIdentifier(source.Comp.Name, "." + source.Name + "__sig");
                CyStaSignal sig = Design.SigMgr.Create(sigName);
                sig.Source = source;
            }
            source.Signal.AddTarget(target);
        }
    }
}
