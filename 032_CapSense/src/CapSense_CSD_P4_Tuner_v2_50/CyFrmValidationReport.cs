/*
 * Shows a validation report as HTML inside a browser control, listing scan slots whose SNR or
 * crosstalk fails the tuner's thresholds. GetProperties must be called with the tuner parameters
 * before GenerateErrorsReport, which returns false without them. The browser is kept to its
 * generated page, Ctrl+C copies the selection and Ctrl+P opens the print dialog.
 */
using System;
using System.Windows.Forms;
using CapSense_CSD_P4_v2_50;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public partial class CyFrmValidationReport : Form
    {
        /// <summary>
        /// Appended after each group of listed sensors in a report row.
        /// </summary>
        private const string REPORT_RETUNE_MSG = ">> Retune<br />";
        private CyCSTunerParameters m_packParams;

        public CyFrmValidationReport()
        {
            InitializeComponent();
            Disposed += new EventHandler(CyFrmValidationReport_Disposed);

            // Navigation is enabled so the report can be loaded, and the Navigating handler below
            // limits it to about:blank.
            m_reportBrowser.AllowNavigation = true;
            m_reportBrowser.Navigating += new WebBrowserNavigatingEventHandler(m_reportBrowser_Navigating);
            m_reportBrowser.PreviewKeyDown += new PreviewKeyDownEventHandler(m_reportBrowser_PreviewKeyDown);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.P))
            {
                // Printing is triggered here but the key still passes on to the base handling.
                btnPrint_Click(btnPrint, null);
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void m_reportBrowser_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyData == (Keys.Control | Keys.C) && m_reportBrowser.Document != null)
            {
                m_reportBrowser.Document.ExecCommand("Copy", false, 0);
            }
        }

        private void m_reportBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Loading DocumentText goes through about:blank; any other target, such as a link in
            // the report, is cancelled.
            if (e.Url.ToString() != "about:blank")
            {
                e.Cancel = true;
            }
        }

        private void CyFrmValidationReport_Disposed(object sender, EventArgs e)
        {
            m_reportBrowser.Dispose();
        }

        public void GetProperties(CyCSTunerParameters packParams)
        {
            m_packParams = packParams;
        }

        /// <summary>
        /// Returns true only when at least one failure or borderline row was added, so the caller
        /// can tell whether tuning needs attention.
        /// </summary>
        public bool GenerateErrorsReport()
        {
            if (m_packParams == null)
            {
                return false;
            }

            m_reportBrowser.Navigate("about:blank");
            HtmlDocument doc = m_reportBrowser.Document;
            doc.Write(string.Empty);

            string sHTMLReportingRow = string.Empty;
            string sSNRFailureWidgets = string.Empty;
            string sSNRBorderlineWidgets = string.Empty;
            string sCrossTalkFailure = string.Empty;

            //Filling report scans
            for (int i = 0; i < m_packParams.m_generator.m_listSS.Count; i++)
            {
                CyScanSlot scanSlot = m_packParams.m_generator.m_listSS[i];

                // Each slot lands in at most one SNR group: below the sufficient value is a
                // failure, otherwise below the optimal value is borderline; e.g. with 5 and 10, an
                // SNR of 7 is borderline.
                if (scanSlot.m_snr < m_packParams.m_tunProps.m_sufficientSnrValue)
                {
                    sSNRFailureWidgets += scanSlot.GenHeader() + "<br />";
                }
                else
                    if (scanSlot.m_snr < m_packParams.m_tunProps.m_optimalSnrValue)
                    {
                        sSNRBorderlineWidgets += scanSlot.GenHeader() + "<br />";
                    }

                // The crosstalk limit is the worst-case value scaled by a percentage, e.g. 100 at
                // 50 percent gives 50.
                if (scanSlot.m_worthCrosstalk > m_packParams.m_tunProps.m_worstCaseCrosstalk * m_packParams.m_tunProps.m_worstCaseCrosstalkThresholdPercentage / 100.0)
                {
                    sCrossTalkFailure += string.Format("{0}{1}(Crosstalk - {2}){1}", scanSlot.GenHeader(), "<br />", scanSlot.m_worthCrosstalk);
                }
            }

            string comments = QuameRaResources.strHTMLReportingRowSNRFailureManual;

            // The advice text for SNR rows depends on the tuning method.
            if (m_packParams.m_settings.TuningMethod == CyTuningMethodOptions.FIXED)
            {
                comments = QuameRaResources.strHTMLReportingRowSNRFailureAuto;
            }

            if (sSNRFailureWidgets.Length != 0)
            {
                sHTMLReportingRow += string.Format(QuameRaResources.strHTMLReportingRow, sSNRFailureWidgets + REPORT_RETUNE_MSG, "SNR is too low", comments);
            }
            if (sSNRBorderlineWidgets != string.Empty)
            {
                sHTMLReportingRow += string.Format(QuameRaResources.strHTMLReportingRow,
                    sSNRBorderlineWidgets + REPORT_RETUNE_MSG,
                    "SNR borderline",
                    comments);
            }

            if (sCrossTalkFailure != string.Empty)
            {
                sHTMLReportingRow += string.Format(QuameRaResources.strHTMLReportingRow,
                    sCrossTalkFailure + REPORT_RETUNE_MSG,
                    "Crosstalk failure",
                    QuameRaResources.strHTMLReportingRowCrossTalkFailer);
            }

            // The opening of the table comes from the header resource; this string closes it.
            m_reportBrowser.DocumentText = "<html><head></head><body>"
                + QuameRaResources.strHTMLReportingHeader
                + sHTMLReportingRow
                + "</tbody></table></body></html>";

            return sHTMLReportingRow != string.Empty;
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            m_reportBrowser.ShowPrintDialog();
        }
    }
}
