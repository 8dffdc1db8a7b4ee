// What this part's files call in NorleNo.Common.Base and part 030 does not hold yet: the two
// archiver attributes, CyInstanceDesc.GetFieldValue, the members of CyBasic and of the undo interfaces that 030 declares
// without them, and the undo manager. They are internal to this assembly, so nothing outside
// sees them; once 030 holds them, this file goes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>Marks the method (ICyCloneHelper) that clones an object.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class CyClonerV2Attribute : Attribute
    {
        /// <summary>Whether the fixups run on the clone afterwards.</summary>
        public bool CallFixup { get; set; } = true;
    }

    /// <summary>Marks the constructor (CyArchiver) the archiver builds an object with.</summary>
    [AttributeUsage(AttributeTargets.Constructor)]
    internal sealed class CyCustomDeserializationConstructorV2Attribute : Attribute
    {
    }

    internal static class CyInstanceDescExtensions
    {
        /// <summary>A field of an older stored version, kept by the archiver with the custom fields.</summary>
        public static object GetFieldValue(this NorleNo.Common.Base.CyInstanceDesc id, string name, NorleNo.Common.Base.CyClassDesc cd)
        {
            return id.GetCustomField(cd, name);
        }
    }

    /// <summary>The CyBasic members the canvas and the shapes call.</summary>
    internal static class CyBasic
    {
        public static void RaiseEvent(EventHandler handler, object sender, EventArgs e)
        {
            NorleNo.Common.Base.CyBasic.RaiseEvent(handler, sender, e);
        }

        public static void RaiseEvent<T>(EventHandler<T> handler, object sender, T e) where T : EventArgs
        {
            NorleNo.Common.Base.CyBasic.RaiseEvent(handler, sender, e);
        }

        /// <summary>Anti-aliased lines and text for the screen.</summary>
        public static void MakeHighQualityForDrawing(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
        }

        /// <summary>Anti-aliased, high quality interpolation for bitmaps, metafiles and printers.</summary>
        public static void MakeHighQualityForPrinting(Graphics g)
        {
            MakeHighQualityForDrawing(g);
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
        }

        public static string ToString(RectangleF rect, int decimals)
        {
            return rect.ToString(decimals);
        }
    }

    /// <summary>Undo data that can copy itself, since the live state is changed in place.</summary>
    internal interface ICyUndoData
    {
        ICyUndoData CopyForUndo();
    }

    /// <summary>What undo and redo do with a step's data.</summary>
    internal interface ICyUndoAction<Tdata, Ttag> where Tdata : ICyUndoData
    {
        void RemoveItem(Tdata data, Ttag tag);
        void InsertItem(Tdata data, Ttag tag);
        void UpdateItem(Tdata activeData, Tdata data, Ttag tag);
    }

    /// <summary>
    /// Undo and redo of modifications. AboutToModify keeps a copy of the live data before it
    /// changes; Undo hands the copy back through UpdateItem (which makes it the live data) and
    /// keeps a copy of what was live for Redo.
    /// </summary>
    internal class CyUndoMgr<T> where T : ICyUndoData
    {
        private class Step
        {
            public ICyUndoAction<T, object> Action;
            public T Data;
        }

        private readonly Stack<Step> m_undo = new Stack<Step>();
        private readonly Stack<Step> m_redo = new Stack<Step>();
        private T m_active;

        public void AboutToModify(ICyUndoAction<T, object> action, T data)
        {
            m_undo.Push(new Step { Action = action, Data = (T)data.CopyForUndo() });
            m_redo.Clear();
            m_active = data;
        }

        public bool CanUndo()
        {
            return m_undo.Count > 0;
        }

        public bool CanRedo()
        {
            return m_redo.Count > 0;
        }

        public void Undo()
        {
            Move(m_undo, m_redo);
        }

        public void Redo()
        {
            Move(m_redo, m_undo);
        }

        private void Move(Stack<Step> from, Stack<Step> to)
        {
            if (from.Count == 0)
            {
                return;
            }
            Step step = from.Pop();
            to.Push(new Step { Action = step.Action, Data = (T)m_active.CopyForUndo() });
            step.Action.UpdateItem(m_active, step.Data, null);
            m_active = step.Data;
        }

        public void Clear()
        {
            m_undo.Clear();
            m_redo.Clear();
            m_active = default(T);
        }
    }

    /// <summary>Event data a handler can mark as handled.</summary>
    public class CyHandlableEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }
}
