/*
 * Finishes loading a deserialized CySsModel by running its post-deserialize fixup.
 * ICySsModelLoader.PerformFixup forwards to the abstract Fixup, which each subclass overrides. The
 * normal loader binds against the model when it hosts instances. The elaboration loader first
 * attaches the parent instance, then uses an elaboration context and document parameters. The cut
 * loader calls a separate cut fixup. The path given at construction is kept in ModelPath and
 * passed to each fixup.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
    // Resurrects CySsModel objects from Cydsn files.
    public abstract class CySsModelLoader : ICySsModelLoader
    {
        CyErr ICySsModelLoader.PerformFixup(CySsModel model)
        {
            return Fixup(model);
        }

        /// <summary>
        /// Set once by the constructor. It keys the translator trial and is passed to each fixup.
        /// </summary>
        protected readonly string ModelPath;

        protected abstract CyErr Fixup(CySsModel model);

        #region lifetime
        protected CySsModelLoader(string path)
        {
            ModelPath = path;
        }
        #endregion

        /// <summary>
        /// Shared by the normal and elaboration loaders. A null model produces an error instead of
        /// an exception.
        /// </summary>
        protected CyErr FixupImpl(
            CySsModel model,
            CyInstBindContext context,
            CyParamSet schDocParams
            )
        {
            CyErr err;
            if (model != null)
            {
                GarreTecFactory tf = GarreTecFactory.GetAppPlugin();
                // Only schematics get the translator trial registered around the fixup. Clearing
                // tf for other models makes both later tf calls skip.
                if (!(model is CySchematic))
                {
                    tf = null;   // not a schematic, don't need
                }
                if (tf != null)
                {
                    tf.UpdateTranslatorTrial(ModelPath, model);
                }
                err = model.PostDeserializeFixup(ModelPath, context, schDocParams);
                if (tf != null)
                {
                    // Removed right after the fixup and before its result is checked, so a failed
                    // fixup still unregisters the trial.
                    tf.RemoveTranslatorTrial(ModelPath);
                }

                if (err.IsNotOK)
                {
                    return err;
                }
            }
            else
            {
                err = new CyErr("Object in file is not a CySsModel");
            }
            return err;
        }
    }
    public class CyNormalSsModelLoader : CySsModelLoader
    {
        public CyNormalSsModelLoader(string path)
            : base(path)
        { }

        protected override CyErr Fixup(CySsModel model)
        {
            CyInstBindContext context;
            // Models that do not host instances get a null binding context.
            ICyInstHost host = model as ICyInstHost;
            if (host == null)
            {
                context = null;
            }
            else
            {
                context = new CyEditorInstBindContext(host);
            }
            return FixupImpl(model, context, null);
        }
    }
    public class CyCutSchematicLoader : CySsModelLoader
    {
        public CyCutSchematicLoader(string path)
            : base(path)
        { }

        protected override CyErr Fixup(CySsModel model)
        {
            // Bypasses FixupImpl, so no translator trial, binding context or document parameters
            // are involved.
            return model.PostDeserializeFixupForCut(ModelPath);
        }

    }
    public class CyElabSchematicLoader : CySsModelLoader
    {
        public CyElabSchematicLoader(LanlaToProjectPSoCExe topPrj, CyInst parentInst, string path, CyParamSet schDocParams, string[] instNamePath)
            : base(path)
        {
            m_parentInst = parentInst;
            m_context = new CyElabInstBindContext(topPrj, instNamePath);
            m_schDocParams = schDocParams;
        }

        protected override CyErr Fixup(CySsModel model)
        {
            CySchematic sch = model as CySchematic;
            if (sch != null)
            {
                // Assigned before FixupImpl runs, so the schematic already has its parent instance
                // during fixup.
                sch.ParentInst = m_parentInst;
            }

            return FixupImpl(model, m_context, m_schDocParams);
        }

        private CyInst m_parentInst;
        private CyElabInstBindContext m_context;
        private CyParamSet m_schDocParams;
    }
}
