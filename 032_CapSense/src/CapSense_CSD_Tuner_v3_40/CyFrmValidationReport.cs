/*
 * Builds and shows an HTML validation report in an embedded browser, listing sensors with low or
 * borderline SNR and sensors with excessive crosstalk. GetProperties must be called with the tuner
 * parameters before GenerateErrorsReport, which reads thresholds from m_tunProps and per-slot
 * results from the generator's scan-slot list. The browser stays on the blank page that hosts the
 * generated text, Ctrl+C copies the selection, and Print opens the browser's print dialog.
 */
using System;
using CapSense_CSD_v3_40;
using System.Windows.Forms;

namespace CapSense_CSD_Tuner_v3_40
{
    public partial class CyFrmValidationReport : Form
    {
        private CyCSTunerParameters m_packParams = null;

        public CyFrmValidationReport()
        {
            InitializeComponent();
            Disposed += new EventHandler(CyFrmValidationReport_Disposed);
            // Navigation is enabled so the report can load, while the Navigating handler cancels
            // every target other than about:blank.
            m_reportBrowser.AllowNavigation = true;
            m_reportBrowser.Navigating += new WebBrowserNavigatingEventHandler(m_reportBrowser_Navigating);
            m_reportBrowser.PreviewKeyDown += new PreviewKeyDownEventHandler(m_reportBrowser_PreviewKeyDown);
        }

        void m_reportBrowser_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Ctrl+C runs the document's Copy command here, since the control's own browser
            // shortcuts are disabled.
            if ((e.KeyData == (Keys.C | Keys.Control)) && m_reportBrowser.Document != null)
            {
                m_reportBrowser.Document.ExecCommand("Copy", false, 0);
            }
        }

        void m_reportBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (e.Url.ToString() != "about:blank")
                e.Cancel = true;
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
        /// Returns false without changes when no parameters were given; otherwise returns true only
        /// if at least one failure row was produced.
        /// </summary>
        public bool GenerateErrorsReport()
        {
            if (m_packParams == null)
                return false;

            // Resets the page before the new report text is assigned.
            m_reportBrowser.Navigate("about:blank");
            HtmlDocument ReportDocument = m_reportBrowser.Document;
            ReportDocument.Write(string.Empty);

            String strRes = string.Empty;

            String SNRCritical = string.Empty;
            String SNRBorderline = string.Empty;
            String CrossTalkCritical = string.Empty;

            CyScanSlot rSS;
            for (int i = 0; i < m_packParams.m_generator.m_listSS.Count; i++)
            {
                rSS = m_packParams.m_generator.m_listSS[i];
                // A slot lands in at most one SNR list: below m_sufficientSnrValue is critical,
                // otherwise below m_optimalSnrValue is borderline.
                if (rSS.m_snr < m_packParams.m_tunProps.m_sufficientSnrValue)
                {
                    SNRCritical = SNRCritical + rSS.GenHeader() + "<br />";
                }
                else if (rSS.m_snr < m_packParams.m_tunProps.m_optimalSnrValue)
                {
                    SNRBorderline = SNRBorderline + rSS.GenHeader() + "<br />";
                }
                // The threshold is the worst-case crosstalk scaled by a percentage; 40 at 50
                // percent gives 20, so a slot at 25 is listed with its value.
                if (rSS.m_worthCrosstalk > m_packParams.m_tunProps.m_worstCaseCrosstalk * m_packParams.m_tunProps.m_worstCaseCrosstalkThresholdPercentage / 100)
                {
                    CrossTalkCritical += string.Format("{0}{1}(Crosstalk - {2}){1}", rSS.GenHeader(), "<br />", rSS.m_worthCrosstalk);
                }
            }

            // The advice text for SNR rows differs between automatic and manual tuning.
            String strSNRRowManual = QuameRaResources.strHTMLReportingRowSNRFailureManual;
            if (m_packParams.m_settings.TuningMethod == CyTuningMethodOptions.AUTOMATIC)
                strSNRRowManual = QuameRaResources.strHTMLReportingRowSNRFailureAuto;

            if (SNRCritical.Length > 0)
            {
                strRes += string.Format(QuameRaResources.strHTMLReportingRow, SNRCritical, "SNR is too low", strSNRRowManual);
            }
            if (SNRBorderline != string.Empty)
            {
                strRes += string.Format(QuameRaResources.strHTMLReportingRow, SNRBorderline, "SNR borderline", strSNRRowManual);
            }
            if (CrossTalkCritical != string.Empty)
                strRes += string.Format(QuameRaResources.strHTMLReportingRow, CrossTalkCritical, "Crosstalk failure", QuameRaResources.strHTMLReportingRowCrossTalkFailer);

            // Rows go between the header resource and the closing table tags, followed by the
            // datasheet reference.
            m_reportBrowser.DocumentText = "<html><head></head><body>" + QuameRaResources.strHTMLReportingHeader + strRes + "</tbody></table>" +
                                           QuameRaResources.strHTMLDatasheetReference + "</body></html>";

            return strRes != string.Empty ? true : false;
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            m_reportBrowser.ShowPrintDialog();
        }
    }
}
