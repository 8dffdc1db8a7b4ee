// Written from their callers (absent from the first commit): the small dialogs and property
// editors that terminal, wire and annotation editing open.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>Asks for a new name for the annotation's owner, checking it before closing.</summary>
    public class CyNameDialog : Form
    {
        private readonly TextBox m_name = new TextBox();
        private readonly Label m_error = new Label();
        private readonly Func<string, CyErr> m_check;

        protected CyNameDialog(string title, Func<string, CyErr> check)
        {
            m_check = check;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(300, 90);
            // The name box sits above the error label, and the two buttons share the bottom row of
            // the fixed 300 by 90 client area.
            m_name.SetBounds(10, 10, 280, 20);
            m_error.SetBounds(10, 35, 280, 20);
            m_error.ForeColor = Color.Red;
            // OK has no dialog result of its own, so clicking it does not close the form by
            // itself; only the click handler below closes it, once the name passes the check.
            var ok = new Button { Text = "OK", DialogResult = DialogResult.None };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.SetBounds(130, 60, 75, 23);
            cancel.SetBounds(215, 60, 75, 23);
            ok.Click += (s, e) =>
            {
                // The delegate given by the subclass judges the entered text; an OK result sets
                // DialogResult, which ends ShowDialog with OK.
                CyErr err = m_check(m_name.Text);
                if (err.IsOK)
                {
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    // A failed check leaves the dialog open and shows the error's message in the
                    // red label, so the user can edit and press OK again.
                    m_error.Text = err.Message;
                }
            };
            Controls.AddRange(new Control[] { m_name, m_error, ok, cancel });
            // With AcceptButton set to OK, pressing Enter runs the same check rather than closing
            // at once; Escape cancels through CancelButton.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The name entered; the annotation's text when the dialog is cancelled.</summary>
        public string ShowNameDialog(CyAnnotation ann)
        {
            // The box starts with the annotation's current text, so cancelling and confirming an
            // unchanged name both return that same text.
            m_name.Text = ann.EditText;
            return ShowDialog() == DialogResult.OK ? m_name.Text : ann.EditText;
        }
    }

    /// <summary>Asks for a terminal name (Name or Name[left:right]).</summary>
    public class CyTermNameDialog : CyNameDialog
    {
        public CyTermNameDialog() : base("Terminal Name", name =>
        {
            GarreTecName parsed;
            // Only the error decides; the parsed name that IsValidUserName also gives is not used.
            return CyTerminal.IsValidUserName(name, out parsed);
        })
        {
        }
    }

    /// <summary>Asks for a signal (wire) name.</summary>
    public class CySignalNameDialog : CyNameDialog
    {
        public CySignalNameDialog() : base("Signal Name", name =>
        {
            CyErr err;
            // The returned value is dropped; the error it sets through out is what the dialog
            // checks.
            GarreTecName.IsValidNetName(name, out err);
            return err;
        })
        {
        }
    }

    /// <summary>The properties a wire shows: its name and type, read-only.</summary>
    public class CyWireProperties
    {
        public CyWireProperties(CyWireShape wire)
        {
            PropertyBag = new CyPropBag();
            // A wire with no effective name shows an empty Name rather than null.
            var name = new CyPropDescriptor(typeof(string), "Name", wire.EffectiveName ?? string.Empty, "The wire's name.", "Wire", "Name");
            name.SetReadOnly(true);
            PropertyBag.AddProp(name);
            // The type comes from the wire seen as a connectable and is shown by its display name;
            // both properties are read-only.
            var type = new CyPropDescriptor(typeof(string), "Type", CyTerminal.GetTermTypeDisplayName(((ICyConnectable)wire).TermType), "The wire's type.", "Wire", "Type");
            type.SetReadOnly(true);
            PropertyBag.AddProp(type);
        }

        public CyPropBag PropertyBag { get; private set; }
    }

    /// <summary>The edit handles of a wire: its two end points.</summary>
    public class CyWireEditHandles : ICyEditHandle
    {
        public CyWireEditHandles(CyWireShape wire)
        {
            Wire = wire;
        }

        public CyWireShape Wire { get; private set; }

        public PointF[] Points
        {
            // Each read builds a new two-element array, Point1 first then Point2, so changing it
            // leaves the wire as it was.
            get { return new[] { Wire.Point1, Wire.Point2 }; }
        }
    }

    /// <summary>Picks a ContentAlignment from a drop-down list.</summary>
    public class ContentAlignmentEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var service = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            // Without the editor service, for example when no provider is given, the value comes
            // back unchanged.
            if (service == null)
            {
                return value;
            }
            var list = new ListBox { BorderStyle = BorderStyle.None };
            // Every ContentAlignment value is offered, and the current one is preselected.
            foreach (ContentAlignment alignment in Enum.GetValues(typeof(ContentAlignment)))
            {
                list.Items.Add(alignment);
            }
            list.SelectedItem = value;
            // A click closes the drop-down, which ends the wait in DropDownControl on the next
            // line.
            list.Click += (s, e) => service.CloseDropDown();
            service.DropDownControl(list);
            // When nothing is selected, the old value is kept.
            return list.SelectedItem ?? value;
        }
    }

    /// <summary>A property whose value is a solid brush, edited and shown as its color.</summary>
    public class CySolidBrushPropertyDescriptor : CyPropDescriptor
    {
        public CySolidBrushPropertyDescriptor(SolidBrush brush, string name, string category, string descr, string insenName)
            : base(typeof(Color), name, brush.Color, descr, category, insenName)
        {
        }

        /// <summary>The color as the brush it stands for.</summary>
        public SolidBrush Brush
        {
            // The brush is made from the descriptor's current color value, and each read gives a
            // new SolidBrush.
            get { return new SolidBrush((Color)GetValue(null)); }
        }
    }

    /// <summary>Edits a schematic macro's catalog placements, one per line (hierarchy/title/description).</summary>
    public class CySchMacroCatalogPlacementEditor : Form
    {
        private readonly TextBox m_text = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical };

        public CySchMacroCatalogPlacementEditor(CySchMacro macro, CyVector<string> value)
        {
            Text = "Catalog Placement" + (macro == null ? string.Empty : " - " + macro.CompName);
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 240);
            m_text.SetBounds(10, 10, 380, 190);
            // A null value opens the editor with no lines.
            m_text.Lines = value == null ? new string[0] : value.ToArray();
            // Unlike the name dialog, OK closes at once here: the lines are not checked before
            // closing.
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.SetBounds(230, 208, 75, 23);
            cancel.SetBounds(315, 208, 75, 23);
            Controls.AddRange(new Control[] { m_text, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The placements entered, empty lines left out.</summary>
        public CyVector<string> Data
        {
            get
            {
                var data = new CyVector<string>();
                // Each line is trimmed before it is kept, and lines that are empty or only spaces
                // are left out: "  a/b/c " gives "a/b/c", and "   " gives nothing.
                foreach (string line in m_text.Lines)
                {
                    if (line.Trim().Length > 0)
                    {
                        data.Add(line.Trim());
                    }
                }
                return data;
            }
        }
    }
}
