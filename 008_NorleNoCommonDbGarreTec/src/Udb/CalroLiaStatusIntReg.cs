/*
 * Models an interrupt-capable status register: a set of status bits that each carry a mask flag,
 * plus an interrupt alias that is exposed as an extra HDL name. Changes flow outward through
 * OnDataChanged, which pushes the register's configuration into its drawn shape, and flow inward
 * through PullConfig from another register. Undo and paste both build copies whose bits are cloned
 * onto the new register; a successful paste then re-syncs the shape and adds the copy to the
 * model. Params folds the per-bit mask flags into one MaskValue integer.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.ProjMgmt.Library;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    [Guid("5a5ec393-3dc8-4490-8a9c-f44f9ad83e22")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    public class CalroLiaStatusIntReg : CalroLiaStatusOrStatusIntReg<CalroLiaStatusIntBit, CalroLiaStatusIntReg>, ICalroLiaStatusIntReg, ICalroLiaCtrlStatReg<CalroLiaStatusIntBit>
    {
        public static readonly string COMPONENT_TYPE = CySystemComponents.GetMaxComponentVersion(
            CySystemComponents.Set.StatusReg);

        public const string DEFAULT_NAME_PREFIX = "StatusIntReg_";
        public const bool DEFAULT_MASKED = true;
        /// <summary>
        /// The interrupt register builds seven bits, one fewer than the plain status register's
        /// eight.
        /// </summary>
        public const int MAX_BITS = 7;

        /// <summary>
        /// Name of the interrupt output, kept apart from the instance name; CreateLegalHdlNames
        /// checks it for HDL legality.
        /// </summary>
        GarreTecName m_interruptAlias;

        protected override CalroLiaNameSrc NameSrc
        {
            get { return CalroLiaNameSrc.StatusIntReg; }
        }

        protected CalroLiaStatusIntReg(CyArchiver ar)
            : base(ar)
        {
        }

        public CalroLiaStatusIntReg(CalroLiaModel model, string name, CalroLiaStatusIntRegShape shape)
            : base(model, name, shape, COMPONENT_TYPE)
        {
            // Each new bit starts with the default expression and is sticky and masked, so a fresh
            // register yields a MaskValue of 127 (bits 0 to 6 set).
            m_bits = new CyVector<CalroLiaStatusIntBit>();
            for (int i = 0; i < MAX_BITS; i++)
            {
                m_bits.Add(new CalroLiaStatusIntBit(this, DEFAULT_EXPR, true, DEFAULT_MASKED));
            }
            // The alias starts as the register name with _int appended, so a register named
            // StatusIntReg_1 gets StatusIntReg_1_int.
            m_interruptAlias = new GarreTecName(name + "_int");
        }

        public CalroLiaStatusIntReg(CalroLiaStatusIntReg src)
            : base(src)
        {
            // Each source bit is cloned with this register as its host, so the copied bits are new
            // objects owned by this register.
            foreach (CalroLiaStatusIntBit bit in src.Bits)
            {
                m_bits.Add(new CalroLiaStatusIntBit(bit, this));
            }
            m_interruptAlias = new GarreTecName(src.m_interruptAlias);
        }

        public override string DefaultNamePrefix
        {
            get { return DEFAULT_NAME_PREFIX; }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public void PushConfig(ICalroLiaStatusIntReg dst)
        {
            // The alias is sent to the destination before the base push runs.
            dst.SetInterruptAlias(InterruptAlias.CanonicalName);
            base.PushConfig(dst);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public void PullConfig(ICalroLiaStatusIntReg src)
        {
            // SetInterruptAlias already calls OnDataChanged, so the shape receives the new alias
            // before the base pull applies the remaining settings.
            SetInterruptAlias(src.InterruptAlias.CanonicalName);
            base.PullConfig(src);
        }

        protected override void OnDataChanged()
        {
            // Keeps the drawn shape in sync. If the shape is not a CalroLiaStatusIntRegShape,
            // Shape is null and this push throws.
            PushConfig(Shape);
        }

        protected override CalroLiaStatusIntBit CloneBit(CalroLiaStatusIntBit bit)
        {
            return new CalroLiaStatusIntBit(bit, this);
        }

        public CalroLiaStatusIntRegShape Shape
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
            get { return GdeShape.Shape as CalroLiaStatusIntRegShape; }
        }

        #region ICyUndoObj Members

        public override ICyUndoObj CopyForUndo()
        {
            return new CalroLiaStatusIntReg(this);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public override void RemoveFromHost(ICyUndoHost host)
        {
            // Any host other than a CalroLiaModel gives a null model here, and the next call then
            // throws.
            CalroLiaModel model = host as CalroLiaModel;
            // ReSharper disable once PossibleNullReferenceException
            model.RemoveStatusIntReg(this);
        }

        #endregion

        protected override CyErr _pasteIntoTarget(ICyPasteTarget tgt, CyNameChangeMap nameMap, CyPasteType type)
        {
            // The shape is re-synced and the register added to the model only when the base paste
            // succeeds; on failure the error is returned and neither step runs.
            CyErr err = base._pasteIntoTarget(tgt, nameMap, type);
            if (err.IsOk)
            {
                PostDeserializeFixup();
                UdbModel.AddStatusIntReg(this);
            }
            return err;
        }

        internal void PostDeserializeFixup()
        {
            PushConfig(Shape);
        }

        public override void CreateLegalHdlNames(CalroLiaModel model)
        {
            base.CreateLegalHdlNames(model);
            // InterruptAlias could be null, hence the null-safe check:
            if (InterruptAlias == null || string.IsNullOrEmpty(InterruptAlias.CanonicalName))
            {
                SetInterruptAlias(InstName + "_int");  // can wind up still empty name but that's ok
            }

            // Even a freshly set alias may clash with another HDL name. In that case the model
            // supplies an available name built from the instance base name plus _int.
            if (!model.IsAvailableHdlName(InterruptAlias.CanonicalName))
            {
                string baseName = InstName.BaseName + "_int";
                string altName = model.GetAvailableHdlName(baseName);
                SetInterruptAlias(altName);
            }
        }

        public override IEnumerable<CalroLiaHdlName> GetHdlNames()
        {
            foreach (CalroLiaHdlName name in AvoidStupidVsWarningsHdlNames())
            {
                yield return name;
            }
            // The alias is yielded after all base names, tagged as a StatusIntReg name with the
            // flag set to true.
            yield return new CalroLiaHdlName(InterruptAlias, CalroLiaNameSrc.StatusIntReg, true);
        }

        /// <summary>
        /// Wraps the base HDL names so the iterator above can yield them before it appends the
        /// alias.
        /// </summary>
        IEnumerable<CalroLiaHdlName> AvoidStupidVsWarningsHdlNames()
        {
            return base.GetHdlNames();
        }

        public override bool IsSelected
        {
            get { return Shape.Selected; }
        }

        public GarreTecName InterruptAlias
        {
            get { return m_interruptAlias; }
        }

        public void SetInterruptAlias(string name)
        {
            // Builds a new name from the current alias with only its base name replaced, then
            // pushes the change to the shape.
            m_interruptAlias = GarreTecName.CreateWithNewBaseName(m_interruptAlias, name);
            OnDataChanged();
        }

        public override Dictionary<string, string> Params
        {
            get
            {
                // Add throws if the base dictionary already holds an Interrupt or MaskValue key.
                var retval = base.Params;
                retval.Add("Interrupt", "1");
                int maskValue = 0;
                for (int i = 0; i < m_bits.Count; i++)
                {
                    CalroLiaStatusIntBit bit = m_bits[i];
                    if (bit.IsMasked)
                    {
                        // Masked bit i adds 1 << i. With bits 0 and 2 masked and the others
                        // unmasked, MaskValue is 1 + 4 = 5, written in invariant culture.
                        maskValue += 1 << i;
                    }
                }
                retval.Add("MaskValue", maskValue.ToString(CultureInfo.InvariantCulture));
                return retval;
            }
        }
    }
}
