// Written from its caller (026's graphical editor, the Format Shape command): the dialog that sets the line,
// fill and font of the selected shapes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace NorleNo.Common.Base.Dialogs
{
    public class CyShapeFormattingDialog : Form
    {
        /// <summary>The line, fill and font the user chose; a Use flag is set for each part shown for editing.</summary>
        public class CyShapeFormatInfo
        {
            public bool UseLineInfo { get; set; }
            public bool UseFillInfo { get; set; }
            public bool UseFontInfo { get; set; }
            /// <summary>Null leaves each shape's line shown or hidden as it is.</summary>
            public bool? ShowLine { get; set; }
            public bool? ShowFill { get; set; }
            public CyPenInfo LinePenInfo { get; set; }
            public Brush FillBrush { get; set; }
            public Font CurrentFont { get; set; }
            public Brush FontBrush { get; set; }
        }

        /// <summary>The color, width and dash of a line, applied over a shape's own pen.</summary>
        public class CyPenInfo
        {
            public CyPenInfo(Pen pen)
            {
                Color = pen.Color;
                Width = pen.Width;
                DashStyle = pen.DashStyle;
            }

            public Color Color { get; set; }
            public float Width { get; set; }
            public DashStyle DashStyle { get; set; }

            public Pen CreatePen(Pen basis)
            {
                Pen pen = basis == null ? new Pen(Color, Width) : (Pen)basis.Clone();
                pen.Color = Color;
                pen.Width = Width;
                pen.DashStyle = DashStyle;
                return pen;
            }
        }

        private readonly Action<CyShapeFormatInfo, PropertyDescriptorCollection> m_apply;
        private readonly List<CyPropDescriptor> m_descriptors = new List<CyPropDescriptor>();
        private readonly PropertyGrid m_grid = new PropertyGrid { Dock = DockStyle.Fill };

        public CyShapeFormattingDialog(Action<CyShapeFormatInfo, PropertyDescriptorCollection> apply)
        {
            m_apply = apply;
            ShapeFormatInfo = new CyShapeFormatInfo();
            Text = "Format Shape";
            ClientSize = new Size(360, 420);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button applyButton = new Button { Text = "Apply" };
            applyButton.Click += (s, e) => m_apply(ShapeFormatInfo, AdditionalDescriptors);
            buttons.Controls.AddRange(new Control[] { cancel, ok, applyButton });
            Controls.Add(m_grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            m_grid.SelectedObject = ShapeFormatInfo;
        }

        public CyShapeFormatInfo ShapeFormatInfo { get; private set; }

        /// <summary>The shapes' own format properties beyond line, fill and font.</summary>
        public PropertyDescriptorCollection AdditionalDescriptors
        {
            get { return new PropertyDescriptorCollection(m_descriptors.ToArray()); }
        }

        /// <summary>
        /// Adds one selected shape's format; the first shape's values are shown, and a part is offered
        /// for editing when the editor controls it for some shape.
        /// </summary>
        public void AddFormat(bool controlsLine, Pen line, bool controlsFill, Brush fill, bool controlsFont, Font font,
            SolidBrush fontBrush, IEnumerable<CyPropDescriptor> additional)
        {
            CyShapeFormatInfo info = ShapeFormatInfo;
            if (controlsLine && !info.UseLineInfo)
            {
                info.UseLineInfo = true;
                info.ShowLine = line != null;
                info.LinePenInfo = line == null ? null : new CyPenInfo(line);
            }
            if (controlsFill && !info.UseFillInfo)
            {
                info.UseFillInfo = true;
                info.ShowFill = fill != null;
                info.FillBrush = fill;
            }
            if (controlsFont && !info.UseFontInfo)
            {
                info.UseFontInfo = true;
                info.CurrentFont = font;
                info.FontBrush = fontBrush;
            }
            if (additional != null)
            {
                m_descriptors.AddRange(additional);
            }
            m_grid.Refresh();
        }
    }
}
