/*
 * Provides a modal property-grid editor for a parameter's validators, where each validator pairs a
 * boolean expression with a failure message. EditValue opens CySymParamVldEditUI on the incoming
 * proxy. The dialog edits the list returned by the proxy's ValidatorsClone, with one table row per
 * validator, and keeps a row's Tag pointing at its validator so that cell edits, added rows and
 * deletions reach that list. Each expression is evaluated against the shared ICyExprContext to set
 * the row's error text. Only a close started by the OK button re-checks every row, and the edited
 * list is assigned back to the proxy only when no row has an error.
 */
#region Using directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel.Design;
using System.Drawing.Design;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.GarreTec;

#endregion

namespace NorleNo.Gde.Symbol
{
    /// <summary>
    /// A UITypeEditor that holds the expression context given at construction and hands it to every
    /// dialog it opens.
    /// </summary>
    public class CySymParamVldEdit : UITypeEditor
    {
        private ICyExprContext m_context;

        public CySymParamVldEdit(ICyExprContext context)
        {
            m_context = context;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The value must be a CySymParamVldEditProxy or the cast throws; a null value passes
            // the cast but fails when the dialog constructor reads proxy.ValidatorsClone.
            CySymParamVldEditProxy proxy = (CySymParamVldEditProxy)value;
            CySymParamVldEditUI ctrl = new CySymParamVldEditUI(proxy, m_context);

            // On OK, a new proxy is built from the dialog proxy's type manager, parameter
            // definition and document properties and returned; on any other result the incoming
            // value is returned unchanged.
            if (ctrl.ShowDialog() == DialogResult.OK)
                {
                value = new CySymParamVldEditProxy(ctrl.Proxy.TypeMgr, ctrl.Proxy.ParamDef, ctrl.Proxy.DocProps);
                }
                
            return value;
        }
        
        /// <summary>
        /// Modal tells the property grid to show an ellipsis button that calls EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }


    }
    /// <summary>
    /// Summary description for CySymParamVldEditUI.
    /// </summary>
    public class CySymParamVldEditUI : CyDialog
    {
        #region Attributes
        private CyTableView<CyTableViewMultiRowSelector> m_tv;
        /// <summary>
        /// These indices follow the order in which InitTV adds the columns: expression first (0),
        /// error message second (1).
        /// </summary>
        const int TV_MESSAGE_COLUMN = 1;
        const int TV_EXPRESSION_COLUMN = 0;
        
        
        private CySymParamVldEditProxy m_proxy;
        private ICyExprEval m_eval;
        private ICyExprContext m_context;
        private CyExprTypeMgr m_typeMgr;
        /// <summary>
        /// The working list that rows edit, add to and remove from; it is assigned to the proxy
        /// only on a successful OK close.
        /// </summary>
        private CyVector<CyParamValidator> m_validators;
        /// <summary>
        /// Set only while CyOkButton_Click runs Close, so FormClosing can tell an OK close from
        /// Cancel, Escape or the window's close box.
        /// </summary>
        private bool m_okButtonClicked;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer m_splitContainer1;
        private NorleNo.Common.Base.Controls.CyCancelButton m_cyCancelButton;
        private NorleNo.Common.Base.Controls.CyOkButton m_cyOkButton;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RichTextBox m_descTxtBox;

        #endregion

        public CySymParamVldEditUI(CySymParamVldEditProxy proxy, ICyExprContext context)
        {
            m_proxy = proxy;
            m_validators = proxy.ValidatorsClone;
            m_typeMgr = proxy.TypeMgr;
            m_eval = CyExprEval.Create(m_typeMgr);
            m_context = context;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            AddHelp("GDE/Creating_Parameter_Validators.htm");
            // Order matters: InitTV creates the table and its columns, PopulateTV needs them to
            // add rows, and ValidateAll needs the rows to set their error text.
            InitTV();
            PopulateTV();
            ValidateAll();

            m_cyOkButton.Click += new EventHandler(CyOkButton_Click);
            m_cyCancelButton.Click += new EventHandler(CyCancelButton_Click);

            this.FormClosing += new FormClosingEventHandler(CySymParamVldEditUI_FormClosing);
        }

        public CySymParamVldEditProxy Proxy { get { return m_proxy; } }
        private void InitTV()
        {
            m_tv = new CyTableView<CyTableViewMultiRowSelector>();
            m_tv.Dock = DockStyle.Fill;
            m_tv.AllowUserToDeleteRows = true;
            m_splitContainer1.Panel1.Controls.Add(m_tv);

            CyTableViewColumn contextColumn = new CyTableViewColumn();
            contextColumn.HeaderCell.Text = "Expression";
            contextColumn.HeaderCell.ToolTipText = "The expression validating the parameter"; 
            contextColumn.SortAutomatically = false;
            contextColumn.SizeMode = CyTableViewSizeMode.Fill;
            contextColumn.FillWeight = 50;
            m_tv.Columns.Add(contextColumn);

            CyTableViewColumn descColumn = new CyTableViewColumn();
            descColumn.HeaderCell.Text = "Error Message";
             descColumn.HeaderCell.ToolTipText = "The error message to be displayed"; 
            descColumn.SortAutomatically = false;
            descColumn.SizeMode = CyTableViewSizeMode.Fill;
            descColumn.FillWeight = 50;
            m_tv.Columns.Add(descColumn);

            // The placeholder row is the table's empty entry row with two empty text cells; typing
            // into it raises UserAddedRow, which attaches a new validator.
            m_tv.UserAddRowPlaceHolderCreator = new CyTableViewBase.CyPlaceholderRowCreatorDelegate(NewRowCreator);
            m_tv.UserAddedRow += new EventHandler<CyTableViewRowEventArgs>(m_tv_UserAddedRow);
            m_tv.MouseDoubleClickedTable += new EventHandler<CyTableViewMouseEventArgs>(m_tv_MouseDoubleClickedTable);
            m_tv.UserDeletingRows += new EventHandler<CyTableViewCancelableRowsEventArgs>(m_tv_UserDeletingRows);
            m_tv.CurrentCellChanged += new EventHandler<CyTableViewCellEventArgs>(m_tv_CurrentCellChanged);
            m_tv.CellValueChanged += new EventHandler<CyTableViewCellEventArgs>(m_tv_CellValueChanged);
            m_tv.CellValidating += new EventHandler<CyTableViewCellValidatingEventArgs>(m_tv_CellValidating);
            
        }
        
        private CyTableViewRow NewRowCreator()
        {
            CyTableViewRow newRow = new CyTableViewRow();
            newRow.Cells.Add(new CyTableViewTextCell(false));
            newRow.Cells.Add(new CyTableViewTextCell(false));

            return newRow;
        }
        
        private void PopulateTV()
        {
            CyTableViewRow row;

            foreach (CyParamValidator validator in m_validators)
            {
                row = new CyTableViewRow();

                CyTableViewTextCell predicateCell = new CyTableViewTextCell(false, validator.Predicate);
                row.Cells.Add(predicateCell);


                CyTableViewTextCell failureMessageCell = new CyTableViewTextCell(false, validator.FailureMessage);
                row.Cells.Add(failureMessageCell);

                // The Tag links the row to its validator; the cell-change and delete handlers
                // depend on it.
                row.Tag = validator;

                m_tv.Rows.Add(row);
            }
        }
        
        /// <summary>
        /// Any message-manager result other than OK is treated as No.
        /// </summary>
        private DialogResult DisplayRemoveRowConfirmationDialog()
        {
            if (gde.ConfirmDeleteRow(CyApp.CurrentMsgMgr, "Deleting Validator") == CyStsMsgDisp.CyDialogResult.OK)
                return DialogResult.Yes;
            return DialogResult.No;
        }

        /// <summary>
        /// Evaluates the text as a boolean expression in the dialog's context. It returns
        /// string.Empty when the result is not an error type; otherwise it returns the error's
        /// message. Callers treat an empty string as valid.
        /// </summary>
        private string CheckValidator(string validatorText)
        {
            string errorString = string.Empty;
            CyErr err = CyErr.Ok;
            CyExprItem item = m_eval.Evaluate(m_typeMgr.BoolType, validatorText, m_context);
            if (item.ValueType.IsErrorType == true)
            {
                err = item.GetValueAsError();
                errorString = err.Message;
            }

            return errorString;
        }

        private void ValidateAll()
        {
            foreach (CyTableViewRow row in m_tv.Rows)
            {
                // The placeholder row has no validator behind it, so it is skipped.
                if (row.IsPlaceholder == false)
                    row.ErrorText = CheckValidator((string)row.Cells[TV_EXPRESSION_COLUMN].Value);
            }
        }

        /// <summary>
        /// Writes a committed cell value straight into the row's validator: column 0 sets Predicate
        /// and column 1 sets FailureMessage.
        /// </summary>
        private void m_tv_CellValueChanged(object sender, CyTableViewCellEventArgs e)
        {
            CyParamValidator validator = e.Cell.OwningRow.Tag as CyParamValidator;
            Debug.Assert(validator != null, "Validator is null?");

            if (e.Cell.ColumnIndex == TV_EXPRESSION_COLUMN)
                validator.Predicate = e.Cell.Value as string;
            else if (e.Cell.ColumnIndex == TV_MESSAGE_COLUMN)
                validator.FailureMessage = e.Cell.Value as string;
        }
        
        private void m_tv_CellValidating(object sender, CyTableViewCellValidatingEventArgs e)
        {

            // The pending FormattedValue is checked before it is committed. Only the expression
            // column is validated, and the placeholder row is skipped.
            if (!e.Info.Row.IsPlaceholder && e.Info.Column.Index == TV_EXPRESSION_COLUMN)
            {
                string error = CheckValidator(e.FormattedValue as string);
                e.Info.Row.ErrorText = error;
            }
        }

        private void m_tv_UserAddedRow(object sender, CyTableViewRowEventArgs e)
        {
            // A new validator defaults to the predicate "true" and a message built from the
            // parameter name; for a parameter named Width the message is "Width Validation
            // Failed".
            CyParamValidator validator = new CyParamValidator("true", m_proxy.ParamDef.UserGivenName + " Validation Failed");
            m_validators.Add(validator);

            e.Row.Tag = validator;
            // Only the cell the user is not editing gets its default, so the text being typed is
            // kept. Typing in the message column, for example, fills the expression cell with
            // "true".
            if (m_tv.CurrentCell.ColumnIndex == TV_EXPRESSION_COLUMN)
                e.Row.Cells[TV_MESSAGE_COLUMN].Value = validator.FailureMessage;
            else
                e.Row.Cells[TV_EXPRESSION_COLUMN].Value = validator.Predicate;
        }
        
        private void m_tv_MouseDoubleClickedTable(object sender, CyTableViewMouseEventArgs e)
        {
            // Double-clicking where the hit test reports empty fill space deletes the selected
            // rows, which raises UserDeletingRows and its confirmation.
            if (e.Info.Type == CyTableViewBase.CyHitTestType.EmptyFillSpace)
                m_tv.DeleteSelectedRows(true);    
        }
        
        private void m_tv_UserDeletingRows(object sender, CyTableViewCancelableRowsEventArgs e)
        {
            // Removes each confirmed row's validator from the working list. Cancelling leaves both
            // the rows and the list untouched, so the two stay in step.
            if (DisplayRemoveRowConfirmationDialog() == DialogResult.Yes)
            {
                foreach (CyTableViewRow row in e.Rows)
                {
                    Debug.Assert(row.Tag is CyParamValidator);
                    m_validators.Remove(row.Tag as CyParamValidator);
                }
            }
            else
            {
                e.Cancel = true;
            }
        }
        
        private void m_tv_CurrentCellChanged(object sender, CyTableViewCellEventArgs e)
        {
            // Both cells are read through the table indexer by the current row's index, so the
            // text reflects the whole row whichever column has focus.
            string predicate = (string)m_tv[TV_EXPRESSION_COLUMN, e.Cell.OwningRow.Index].Value;
            string message = (string)m_tv[TV_MESSAGE_COLUMN, e.Cell.OwningRow.Index].Value;
            string error = e.Cell.OwningRow.ErrorText;

            // An error takes priority and is shown in red bold. Otherwise the placeholder row
            // shows how to write a new expression, and any other row restates its predicate and
            // message. The text is concatenated into the RTF unchanged.
            if (error != string.Empty)
                m_descTxtBox.Rtf = @"{\rtf1\fbidis\ansi\ansicpg1252\deff0\deflang1033{\fonttbl{\f0\fswiss\fprq2\fcharset0 Microsoft Sans Serif;}{\f1\fnil\fcharset0 Microsoft Sans Serif;}}
{\colortbl ;\red255\green0\blue0;}
\viewkind4\uc1\pard\ltrpar\cf1\b\f0\fs16Error: " + error + @"\par
\cf0\b0 ";
            else if(e.Cell.OwningRow.IsPlaceholder)
                m_descTxtBox.Rtf = @"{\rtf1\fbidis\ansi\ansicpg1252\deff0\deflang1033{\fonttbl{\f0\fswiss\fprq2\fcharset0 Microsoft Sans Serif;}{\f1\fnil\fcharset0 Microsoft Sans Serif;}}
\viewkind4\uc1\pard\ltrpar\f0\fs16Enter a new validator expression 
Parameter names can be referenced by prepending their name with the $ sign. ie $foo>5\f1\fs16\par
}
";
            else
                m_descTxtBox.Rtf = @"{\rtf1\fbidis\ansi\ansicpg1252\deff0\deflang1033{\fonttbl{\f0\fswiss\fprq2\fcharset0 Microsoft Sans Serif;}{\f1\fnil\fcharset0 Microsoft Sans Serif;}}
\viewkind4\uc1\pard\ltrpar\f0\fs16If (" + predicate + @") fails, the error message """ + message + @""" will be used\f1\fs16\par
}
";

        }



        private void CySymParamVldEditUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only an OK close validates and commits; any other close leaves the proxy as it was.
            if (m_okButtonClicked == true)
            {
                //validate right before form closing in the case that you add a row with invalid
                //data but no cell value changed event was triggered
                bool invalid = false;
                string validationString = string.Empty;
                
                foreach(CyTableViewRow row in m_tv.Rows)
                {
                    if (row.IsPlaceholder == false)
                    {
                        string error = CheckValidator((string)row.Cells[TV_EXPRESSION_COLUMN].Value);;
                        if (error != string.Empty)
                        {
                            invalid = true;
                            // Each failing row adds a newline and its error, so rows failing with
                            // A and B give a string that begins with a newline and lists A, then
                            // B.
                            validationString += Environment.NewLine + error;
                        }
                    }
                }
                if (invalid)
                {
                    // Cancelling keeps the dialog open so the user can fix the listed expressions.
                    e.Cancel = true;
                    sdb.InValidParameter(CyApp.CurrentMsgMgr, "The following errors need to be corrected: " + validationString);
                }
                else
                {
                    // Reached only when every non-placeholder row evaluates without error.
                    m_proxy.Validators = m_validators;
                }

            }
        }

        private void CyOkButton_Click(object sender, EventArgs e)
        {
            // The flag is set before Close because Close raises FormClosing synchronously, and the
            // handler reads the flag there.
            m_okButtonClicked = true;
            Close();
            // Reset after Close returns, so a later close that does not come from OK does not
            // validate or commit.
            m_okButtonClicked = false;
        }

        private void CyCancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the handlers added in the constructor and in InitTV, using new delegates
                // that compare equal to the ones registered.
                m_cyOkButton.Click -= new EventHandler(CyOkButton_Click);
                m_cyCancelButton.Click -= new EventHandler(CyCancelButton_Click);

                this.FormClosing -= new FormClosingEventHandler(CySymParamVldEditUI_FormClosing);

                m_tv.UserAddedRow -= new EventHandler<CyTableViewRowEventArgs>(m_tv_UserAddedRow);
                m_tv.MouseDoubleClickedTable -= new EventHandler<CyTableViewMouseEventArgs>(m_tv_MouseDoubleClickedTable);
                m_tv.UserDeletingRows -= new EventHandler<CyTableViewCancelableRowsEventArgs>(m_tv_UserDeletingRows);
                m_tv.CurrentCellChanged -= new EventHandler<CyTableViewCellEventArgs>(m_tv_CurrentCellChanged);
                m_tv.CellValueChanged -= new EventHandler<CyTableViewCellEventArgs>(m_tv_CellValueChanged);
                m_tv.CellValidating -= new EventHandler<CyTableViewCellValidatingEventArgs>(m_tv_CellValidating);

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_descTxtBox = new System.Windows.Forms.RichTextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_cyOkButton = new NorleNo.Common.Base.Controls.CyOkButton();
            this.m_cyCancelButton = new NorleNo.Common.Base.Controls.CyCancelButton();
            this.m_splitContainer1.Panel1.SuspendLayout();
            this.m_splitContainer1.Panel2.SuspendLayout();
            this.m_splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_splitContainer1
            // 
            this.m_splitContainer1.BackColor = System.Drawing.Color.Transparent;
            this.m_splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.m_splitContainer1.Name = "m_splitContainer1";
            this.m_splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_splitContainer1.Panel2
            // 
            this.m_splitContainer1.Panel2.Controls.Add(this.m_descTxtBox);
            this.m_splitContainer1.Panel2.Controls.Add(this.groupBox1);
            this.m_splitContainer1.Size = new System.Drawing.Size(470, 350);
            this.m_splitContainer1.SplitterDistance = 260;
            this.m_splitContainer1.TabIndex = 0;
            // 
            // m_descTxtBox
            // 
            this.m_descTxtBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_descTxtBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_descTxtBox.Location = new System.Drawing.Point(5, 3);
            this.m_descTxtBox.Name = "m_descTxtBox";
            this.m_descTxtBox.ReadOnly = true;
            this.m_descTxtBox.Size = new System.Drawing.Size(459, 40);
            this.m_descTxtBox.TabIndex = 4;
            this.m_descTxtBox.Text = "";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.m_cyOkButton);
            this.groupBox1.Controls.Add(this.m_cyCancelButton);
            this.groupBox1.Location = new System.Drawing.Point(5, 39);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(465, 47);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            // 
            // m_cyOkButton
            // 
            this.m_cyOkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cyOkButton.AutoSize = true;
            this.m_cyOkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_cyOkButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_cyOkButton.Location = new System.Drawing.Point(252, 10);
            this.m_cyOkButton.Name = "m_cyOkButton";
            this.m_cyOkButton.Size = new System.Drawing.Size(100, 28);
            this.m_cyOkButton.TabIndex = 0;
            this.m_cyOkButton.Text = "OK";
            this.m_cyOkButton.UseVisualStyleBackColor = true;
            // 
            // m_cyCancelButton
            // 
            this.m_cyCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cyCancelButton.AutoSize = true;
            this.m_cyCancelButton.CausesValidation = false;
            this.m_cyCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cyCancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_cyCancelButton.Location = new System.Drawing.Point(358, 10);
            this.m_cyCancelButton.Name = "m_cyCancelButton";
            this.m_cyCancelButton.Size = new System.Drawing.Size(100, 28);
            this.m_cyCancelButton.TabIndex = 1;
            this.m_cyCancelButton.Text = "Cancel";
            this.m_cyCancelButton.UseVisualStyleBackColor = true;
            // 
            // CySymParamVldEditUI
            // 
            this.AcceptButton = this.m_cyOkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cyCancelButton;
            this.ClientSize = new System.Drawing.Size(470, 350);
            this.Controls.Add(this.m_splitContainer1);
            this.MinimumSize = new System.Drawing.Size(268, 367);
            this.Name = "CySymParamVldEditUI";
            this.Text = "Parameter Validators";
            this.m_splitContainer1.Panel1.ResumeLayout(false);
            this.m_splitContainer1.Panel2.ResumeLayout(false);
            this.m_splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
