/*
 * Holds one undo record: the operation kind, the action object that applies it, its data and tag,
 * and a modified flag, all settable after construction.
 */
using System;
using System.Diagnostics;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace NorleNo.Common.Base
{
    [DebuggerDisplay("{ToString()}")]
    internal class CyUndoItem<Tdata, Ttag> where Tdata : ICyUndoData
    {
        public CyUndoItem(CyUndoOperation op, ICyUndoAction<Tdata, Ttag> action, Tdata data, Ttag tag, bool isModified)
        {
            Op = op;
            Action = action;
            Data = data;
            Tag = tag;
            IsModified = isModified;
        }

        internal CyUndoOperation Op
        {
            get; set;
        }

        internal ICyUndoAction<Tdata, Ttag> Action
        {
            get; set;
        }

        internal Tdata Data
        {
            get; set;
        }

        internal Ttag Tag
        {
            get; set;
        }

        internal bool IsModified
        {
            get; set;
        }

        /// <summary>
        /// Leaves out Data when it is null. DebuggerDisplay shows this text in the debugger.
        /// </summary>
        public override string ToString()
        {
            if (Data == null)
            {
                return String.Format("Op={0}", Op.ToString());
            }
            return String.Format("Op={0}, Data=[{1}]", Op.ToString(), Data);
        }
    }
}
