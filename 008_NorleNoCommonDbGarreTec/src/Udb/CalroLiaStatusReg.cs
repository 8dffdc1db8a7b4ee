/*
 * Models a status register without interrupt support: eight plain status bits, with no mask and no
 * interrupt alias. PushConfig and PullConfig move configuration between this register and any
 * ICalroLiaStatusReg. OnDataChanged uses PushConfig to copy the instance name and bits into the
 * drawn shape. Undo and paste copies clone each bit onto the new register, and a successful paste
 * re-syncs the shape and adds the register to the model. Params reports the register as
 * non-interrupting with a zero mask.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.ProjMgmt.Library;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    /// <summary>
    /// Represents a NON-interrupt version of CalroLiaStatusIntReg, for PSoCs that don't support them.
    /// Basically the same except lacks the mask bits/logic.
    /// </summary>
    [Guid("180729F8-22A4-470b-926E-9D450B8948BE")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    public class CalroLiaStatusReg : CalroLiaStatusOrStatusIntReg<CalroLiaStatusBit, CalroLiaStatusReg>, ICalroLiaStatusReg, ICalroLiaCtrlStatReg<CalroLiaStatusBit>
    {
        public static readonly string COMPONENT_TYPE = CySystemComponents.GetMaxComponentVersion(
            CySystemComponents.Set.StatusReg);

        public const string DEFAULT_NAME_PREFIX = "StatusReg_";
        /// <summary>
        /// Eight bits, one more than the interrupt variant's seven.
        /// </summary>
        public const int MAX_BITS = 8;

        protected override CalroLiaNameSrc NameSrc
        {
            get { return CalroLiaNameSrc.StatusReg; }
        }

        protected CalroLiaStatusReg(CyArchiver ar)
            : base(ar)
        {
        }

        public CalroLiaStatusReg(CalroLiaModel model, string name, CalroLiaStatusRegShape shape)
            : base(model, name, shape, COMPONENT_TYPE)
        {
            m_bits = new CyVector<CalroLiaStatusBit>();
            for (int i = 0; i < MAX_BITS; i++)
            {
                // Each new bit uses the default expression and is sticky.
                m_bits.Add(new CalroLiaStatusBit(this, DEFAULT_EXPR, true));
            }
        }

        public CalroLiaStatusReg(CalroLiaStatusReg src)
            : base(src)
        {
            // Each source bit is cloned with this register as host, so the copy owns new bit
            // objects.
            foreach (CalroLiaStatusBit bit in src.Bits)
            {
                m_bits.Add(new CalroLiaStatusBit(bit, this));
            }
        }

        public override string DefaultNamePrefix
        {
            get { return DEFAULT_NAME_PREFIX; }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public void PushConfig(ICalroLiaStatusReg dst)
        {
            // Name and bits go first, and PushComplete is called last to tell the destination the
            // push has finished.
            dst.SetInstName(InstName.CanonicalName);
            dst.SetAllBits(Bits, BitCount);
            dst.PushComplete();
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public void PullConfig(ICalroLiaStatusReg src)
        {
            // Pulls name and bits from src, then passes the result on to this register's own shape
            // through OnDataChanged.
            SetInstName(src.InstName.CanonicalName);
            SetAllBits(src.Bits, src.BitCount);
            OnDataChanged();
        }

        protected override void OnDataChanged()
        {
            // Throws when the drawn shape is not a CalroLiaStatusRegShape, because Shape is then
            // null.
            PushConfig(Shape);
        }

        protected override CalroLiaStatusBit CloneBit(CalroLiaStatusBit bit)
        {
            // Clones are built from the source bit but hosted by this register.
            return new CalroLiaStatusBit(bit, this);
        }

        /// <summary>
        /// Null when the drawn shape is not a CalroLiaStatusRegShape, so the members that use it
        /// depend on the shape being of this type.
        /// </summary>
        public CalroLiaStatusRegShape Shape
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
            get { return GdeShape.Shape as CalroLiaStatusRegShape; }
        }

        #region ICyUndoObj Members

        public override ICyUndoObj CopyForUndo()
        {
            // The undo snapshot is a full copy with cloned bits.
            return new CalroLiaStatusReg(this);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public override void RemoveFromHost(ICyUndoHost host)
        {
            // The host is expected to be a CalroLiaModel; any other host gives a null model here.
            CalroLiaModel model = host as CalroLiaModel;
            // ReSharper disable once PossibleNullReferenceException
            model.RemoveStatusReg(this);
        }

        #endregion

        protected override CyErr _pasteIntoTarget(ICyPasteTarget tgt, CyNameChangeMap nameMap, CyPasteType type)
        {
            CyErr err = base._pasteIntoTarget(tgt, nameMap, type);
            // The shape is re-synced and the register added to the model only when the base paste
            // succeeds.
            if (err.IsOK)
            {
                PostDeserializeFixup();
                UdbModel.AddStatusReg(this);
            }
            return err;
        }

        internal void PostDeserializeFixup()
        {
            PushConfig(Shape);
        }

        public override Dictionary<string, string> Params
        {
            get
            {
                var retval = base.Params;
                // These values are fixed: no interrupt and no mask bits, unlike the interrupt
                // variant's computed MaskValue.
                retval.Add("Interrupt", "0");
                retval.Add("MaskValue", "0");
                return retval;
            }
        }

        public override bool IsSelected
        {
            get { return Shape.Selected; }
        }
    }
}
