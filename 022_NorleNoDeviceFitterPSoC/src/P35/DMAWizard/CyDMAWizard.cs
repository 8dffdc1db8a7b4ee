/*
 * Runs a multi-page dialog in which the user picks a project and one of its DMA instances, sets
 * global transfer settings, edits a table of transaction descriptors (TDs), and gets C source text
 * that configures that channel. StartWizard fills the project list from the supplied map, and each
 * project change refills the DMA list. Every page change passes through
 * m_wizardControl_SelectionChanging, which hides the page-specific buttons, switches the help
 * topic and runs the matching OnPageNEntered routine. Page 2 loads the specification control with
 * capabilities from the design plus built-in memory entries, page 3 syncs the TD table to the
 * chosen count, and page 4 reads the table cells back to write the code. Cell Tags mark user edits
 * so that resyncs keep them, and validators write cell ErrorText that page 4 checks before showing
 * its error banner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using ActiproSoftware.Wizard;

using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.P35.DMAWizard
{
    /// <summary>
    /// Dialog hosting a six-page wizard. Page positions matter because SelectionChanging,
    /// UpdateHelp and GoToWizardNotValidPage all work from a page's index in m_wizardControl.Pages.
    /// </summary>
    internal class CyDMAWizard : CyDialog
    {
        /// <summary>
        /// Built-in Flash capability, parsed by CyDMACapability.FromXML in GetDMACapabilities. Its
        /// single location is declared with direction "source", which GetEnabledLocations matches
        /// only when asked for the Source direction.
        /// </summary>
        const string m_flashXML = "<DMACapability>\r\n" +
                                  "    <Category name=\"Flash\"\r\n" +
                                  "              enabled=\"true\"\r\n" +
                                  "              bytes_in_burst=\"127\"\r\n" +
                                  "              bytes_in_burst_is_strict=\"false\"\r\n" +
                                  "              spoke_width=\"4\"\r\n" +
                                  "              inc_addr=\"true\"\r\n" +
                                  "              each_burst_req_request=\"false\">\r\n" +
                                  "        <Location name=\"\" enabled=\"true\" direction=\"source\"/>\r\n" +
                                  "    </Category>\r\n" +
                                  "</DMACapability>";

        /// <summary>
        /// Built-in SRAM capability, with the same shape as the Flash one. Its location direction
        /// is "both", so GetEnabledLocations returns it for source lists and for destination lists.
        /// </summary>
        const string m_sramXML = "<DMACapability>\r\n" +
                                  "    <Category name=\"SRAM\"\r\n" +
                                  "              enabled=\"true\"\r\n" +
                                  "              bytes_in_burst=\"127\"\r\n" +
                                  "              bytes_in_burst_is_strict=\"false\"\r\n" +
                                  "              spoke_width=\"4\"\r\n" +
                                  "              inc_addr=\"true\"\r\n" +
                                  "              each_burst_req_request=\"false\">\r\n" +
                                  "        <Location name=\"\" enabled=\"true\" direction=\"both\"/>\r\n" +
                                  "    </Category>\r\n" +
                                  "</DMACapability>";

        /// <summary>
        /// Built-in EEPROM capability. It matches the Flash entry except for its spoke_width
        /// attribute, and it is also source-only.
        /// </summary>
        const string m_eepromXML = "<DMACapability>\r\n" +
                                  "    <Category name=\"EEPROM\"\r\n" +
                                  "              enabled=\"true\"\r\n" +
                                  "              bytes_in_burst=\"127\"\r\n" +
                                  "              bytes_in_burst_is_strict=\"false\"\r\n" +
                                  "              spoke_width=\"1\"\r\n" +
                                  "              inc_addr=\"true\"\r\n" +
                                  "              each_burst_req_request=\"false\">\r\n" +
                                  "        <Location name=\"\" enabled=\"true\" direction=\"source\"/>\r\n" +
                                  "    </Category>\r\n" +
                                  "</DMACapability>";

        /// <summary>
        /// Every access to a CyEndian factory property creates a new instance, so this field holds
        /// one shared instance that SetEndianCellToDefault stores in cells. Code comparing endian
        /// values must use Equals or the Is flags, not reference equality.
        /// </summary>
        private static readonly CyEndian DEFAULT_ENDIAN = CyEndian.EndianOff;

        /// <summary>
        /// Column positions in m_tdTable, taken from the return values of Columns.Add in
        /// InitTDTable. AddTD adds cells in the same order, so a cell's position in its row matches
        /// these indices.
        /// </summary>
        private int m_tbNumColIndex, m_endianColIndex, m_termInColIndex, m_termOutColIndex, m_lengthColIndex, m_sourceColIndex, m_srcIncColIndex, m_dstColIndex, m_dstIncColIndex, m_autoNextColIndex, m_nextTDColIndex;
        /// <summary>
        /// DMA instances found in each project. The key set fills the project combo box, and each
        /// value list fills the DMA combo box when its project is selected.
        /// </summary>
        private Dictionary<LanlaToProjectPSoCExe, List<CyInst>> m_dmaData;
        /// <summary>
        /// Notice set and agent received by the public constructor and passed unchanged to every
        /// CyDMACapability factory call.
        /// </summary>
        private CyStsMsgNoticeSet m_noticeSet;
        private object m_agent;
        /// <summary>
        /// Grid of transaction descriptors, one row per TD. It is built in InitTDTable and placed
        /// on page 3. Rows beyond NumTDs are hidden, not removed.
        /// </summary>
        private CyTableView<CyTableViewCellSelector> m_tdTable;
        /// <summary>
        /// Elaboration data for each project. It gives GetDefaultSourceDMACapability and
        /// GetDMACapabilities access to the project's design.
        /// </summary>
        private Dictionary<LanlaToProjectPSoCExe, CyElabInfo> m_infos;
        private CyTableViewStyle m_nonDefaultStyle;

        /// <summary>
        /// Per-column defaults. The Set*CellToDefault methods write them into cells that the user
        /// has not edited, and into every cell when Reset to Defaults is pressed.
        /// </summary>
        private const bool DEFAULT_TERM_IN = false;
        private const bool DEFAULT_TERM_OUT = false;
        private const string DEFAULT_LENGTH = "";
        private const bool DEFAULT_AUTO_NEXT = false;

        private IContainer components = null;
        /// <summary>
        /// Wizard control whose Pages collection, filled in InitializeComponent, fixes the page
        /// indices 0 to 5 that the selection handler and UpdateHelp switch on.
        /// </summary>
        private CyWizard m_wizardControl;
        private WizardPage m_wizardPage0;
        private WizardPage m_wizardPage1;
        private WizardPage m_wizardPage2;
        private WizardPage m_wizardPage3;
        private WizardPage m_wizardPage4;
        private WizardPage m_wizardPage5;
        private ComboBox m_dmaComboBox;
        private Label label2;
        private ComboBox m_projectComboBox;
        private Label label1;
        private TableLayoutPanel tableLayoutPanel1;
        private CyCenteredTextControl m_wizardNotValidCenteredTextControl;
        private CyDMASpecificationControl m_dmaSpecificationControl;
        private CyButton m_resetToDefaultsButton;
        private TextBox m_generatedCodeTextBox;
        private TableLayoutPanel tableLayoutPanel2;
        private Label m_errLabel;
        private PictureBox m_errIconPictureBox;
        private Label m_gettingStartedLabel;
        private CyButton m_copyAllButton;
        private TableLayoutPanel tableLayoutPanel3;
        private ProgressBar progressBar1;

        /// <summary>
        /// Entry point for callers. It chains to the private constructor, which builds the UI, and
        /// then stores the notice set and agent needed by later capability lookups. StartWizard
        /// must be called next to fill the lists.
        /// </summary>
        public CyDMAWizard(CyStsMsgNoticeSet noticeSet, object agent) : this()
        {
            m_noticeSet = noticeSet;
            m_agent = agent;
        }

        /// <summary>
        /// Builds the designer controls first. InitTDTable must come after InitializeComponent
        /// because it adds the table to m_wizardPage3, which InitializeComponent creates. The
        /// constructor then sets page captions from resources and wires the event handlers.
        /// </summary>
        private CyDMAWizard()
        {
            InitializeComponent();

            AddHelp(@"GDE/DMA_Wizard.htm");

            m_wizardNotValidCenteredTextControl.Text = cyp3fit.DMAWizard_InvalidMsg;
            m_wizardPage1.PageCaption = cyp3fit.DMAWizard_Page1Text;
            m_wizardPage2.PageCaption = cyp3fit.DMAWizard_Page2Text;
            m_wizardPage3.PageCaption = cyp3fit.DMAWizard_Page3Text;
            m_wizardPage4.PageCaption = cyp3fit.DMAWizard_Page4Text;

            m_errIconPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            m_errIconPictureBox.Image = cyfitlib.ErrorImage;

            InitTDTable();

            // DropDownList stops the user from typing free text, so SelectedProject is either null
            // or one of the added keys. Sorting means the index-0 fallback in StartWizard picks
            // the first project in display order, not the first key in the dictionary.
            m_projectComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_projectComboBox.Sorted = true;
            m_projectComboBox.DisplayMember = "Name";
            // Only the project combo box raises an event. The DMA choice is read when it is
            // needed, through SelectedDMA.
            m_projectComboBox.SelectedIndexChanged += this.m_projectComboBox_SelectedIndexChanged;
            m_dmaComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_dmaComboBox.Sorted = true;
            m_dmaComboBox.DisplayMember = "HierName";

            // Both footer buttons start hidden. OnPage3Entered and OnPage4Entered show them, and
            // every page change hides them again first.
            m_resetToDefaultsButton.Visible = false;
            m_resetToDefaultsButton.Click += this.m_resetToDefaultsButton_Click;

            m_copyAllButton.Visible = false;
            m_copyAllButton.Click += this.m_copyAllButton_Click;

            // Keeps the selection visible after Ctrl+A or Copy to Clipboard, even when the text
            // box loses focus.
            m_generatedCodeTextBox.HideSelection = false;
            m_generatedCodeTextBox.KeyDown += this.m_generatedCodeTextBox_KeyDown;
            // Monospace font, so the generated C lines keep their column alignment.
            m_generatedCodeTextBox.Font = new Font(FontFamily.GenericMonospace, m_generatedCodeTextBox.Font.Size);

            // SelectionChanging fires before the new page is shown, which lets each page's content
            // be rebuilt ahead of display.
            this.m_wizardControl.SelectionChanging += this.m_wizardControl_SelectionChanging;
        }

        /// <summary>
        /// Precondition: dmaData must hold at least one project, and each project at least one DMA
        /// instance. The fallback sets index 0, and the project handler also selects index 0.
        /// Selecting a project raises SelectedIndexChanged, which fills the DMA list before the
        /// wizard moves on.
        /// </summary>
        public void StartWizard(Dictionary<LanlaToProjectPSoCExe, List<CyInst>> dmaData, Dictionary<LanlaToProjectPSoCExe, CyElabInfo> infos)
        {
            m_dmaData = dmaData;
            m_infos = infos;

            foreach (LanlaToProjectPSoCExe proj in m_dmaData.Keys)
            {
                m_projectComboBox.Items.Add(proj);
            }

            // When the workspace's current project is not one of the added items, no item becomes
            // selected and the next check falls back to the first sorted entry.
            m_projectComboBox.SelectedItem = CallaLio.GetAppPlugin().CurrentWrkspc.CurrentProject;
            if (m_projectComboBox.SelectedItem == null)
            {
                m_projectComboBox.SelectedIndex = 0;
            }

            // Jumps from the analysis page to the Getting Started page. Index 1 has no entry
            // routine in the selection handler, so only the help topic changes.
            m_wizardControl.SelectedIndex = 1;
        }

        /// <summary>
        /// Multiline text box with an explicit Ctrl+A handler that selects the whole generated
        /// code.
        /// </summary>
        private void m_generatedCodeTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.Control | Keys.A))
            {
                m_generatedCodeTextBox.SelectAll();
            }
        }

        /// <summary>
        /// The index comes from e.Page, the page about to be shown, because the control's selected
        /// index still names the page being left. Pages 0, 1 and 5 need no setup and fall through
        /// the switch.
        /// </summary>
        private void m_wizardControl_SelectionChanging(object sender, WizardPageCancelEventArgs e)
        {
            int selectedIndex = m_wizardControl.Pages.IndexOf(e.Page);

            m_resetToDefaultsButton.Visible = false;
            m_copyAllButton.Visible = false;
            UpdateHelp(selectedIndex);
            switch (selectedIndex)
            {
                case 2:
                    OnPage2Entered();
                    break;
                case 3:
                    OnPage3Entered();
                    break;
                case 4:
                    OnPage4Entered();
                    break;
            }
        }

        /// <summary>
        /// Changes the help topic only when both the current app and the documentation plugin
        /// exist. The case numbers follow the page order set in InitializeComponent.
        /// </summary>
        private void UpdateHelp(int index)
        {
            CyApp app = CyApp.GetCurrentApp();
            CyDocumentationPlugin docPlugIn = CyDocumentationPlugin.GetAppPlugin();

            if (app != null && docPlugIn != null)
            {
                switch (index)
                {
                    case 0: // m_wizardPage0 - Analyzing Design
                        HelpProvider.ChangeHelpTopic(@"GDE/DMA_Wizard.htm");
                        break;
                    case 1: // m_wizardPage1 - Getting Started
                        HelpProvider.ChangeHelpTopic(@"GDE/DMA_Wizard.htm");
                        break;
                    case 2: // m_wizardPage2 - Global Settings
                        HelpProvider.ChangeHelpTopic(@"GDE/DMA_Wizard_Global_Settings.htm");
                        break;
                    case 3: // m_wizardPage3 - Transaction Descriptors
                        HelpProvider.ChangeHelpTopic(@"GDE/DMA_Wizard_Transaction_Descriptors.htm");
                        break;
                    case 4: // m_wizardPage4 - Generated Code
                        HelpProvider.ChangeHelpTopic(@"GDE/DMA_Wizard_Generated_Code.htm");
                        break;
                    case 5: // m_wizardPage5 - Wizard Not Valid
                        HelpProvider.ChangeHelpTopic(@"GDE/DMA_Wizard.htm");
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the DMA list for the newly selected project. The indexer cannot miss because
        /// the project items come from m_dmaData's keys. Setting SelectedIndex to 0 needs the list
        /// to be non-empty.
        /// </summary>
        private void m_projectComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_dmaComboBox.Items.Clear();
            LanlaToProjectPSoCExe proj = SelectedProject;
            List<CyInst> dmas = m_dmaData[proj];
            m_dmaComboBox.Items.AddRange(dmas.ToArray());
            m_dmaComboBox.SelectedIndex = 0;
        }
        
        /// <summary>
        /// The as-cast yields null when nothing is selected. Callers after page 1 rely on
        /// StartWizard having made a selection.
        /// </summary>
        private LanlaToProjectPSoCExe SelectedProject
        {
            get { return m_projectComboBox.SelectedItem as LanlaToProjectPSoCExe; }
        }

        private CyInst SelectedDMA
        {
            get { return m_dmaComboBox.SelectedItem as CyInst; }
        }

        private bool GetPage1ContainErros()
        {
            return false;
        }

        /// <summary>
        /// Runs on every entry to page 2. It finds a default source from whatever drives the DMA's
        /// request input, collects all capabilities for the project, and passes both, with the
        /// project's device, to the specification control.
        /// </summary>
        private void OnPage2Entered()
        {
            CyDMACapability source = GetDefaultSourceDMACapability();
            List<CyDMACapability> caps = GetDMACapabilities(SelectedProject);
            m_dmaSpecificationControl.Init(caps, SelectedProject.SelectedDevice, source);
        }

        /// <summary>
        /// Follows the selected DMA's "drq" terminal to the signal on bit 0 and then to that
        /// signal's driver. From the driving instance it climbs the host chain, collecting
        /// instances from the innermost outward. It then tries them outermost first and returns the
        /// first one that CyDMACapability.FromInst accepts. Example: driver A hosted inside B,
        /// which sits inside C, gives sources [A, B, C], and C is tried before B and A. The result
        /// is null when there is no signal, no driver, or no capable instance.
        /// </summary>
        private CyDMACapability GetDefaultSourceDMACapability()
        {
            CyDMACapability source = null;
            CyElabInfo info = m_infos[SelectedProject];
            // GetInstByElabInst and GetTerminalByName are used without null checks, so the
            // selected DMA must have a flat instance with a "drq" terminal.
            CyFlatInst flatDma = info.Design.FlatDesign.GetInstByElabInst(SelectedDMA);
            CyFlatTerminal drqFlatTerm = flatDma.GetTerminalByName("drq");
            CyFlatSignal sig = drqFlatTerm.GetSignal(0);
            if (sig != null)
            {
                CyFlatTerminal driver = sig.FindDriver();
                if (driver != null)
                {
                    CyFlatInst flatDriver = driver.Inst;
                    if (flatDriver != null)
                    {
                        List<CyInst> sources = new List<CyInst>();
                        CyInst drq = flatDriver.ElabInst;
                        // Each pass records the current instance and moves to the parent instance
                        // of its host schematic. The loop stops when there is no host or no
                        // parent.
                        while(drq != null)
                        {
                            sources.Add(drq);

                            CyInst controlInst = drq.Host != null ? drq.Host.ParentInst : null;
                            drq = controlInst;
                        }
                        // Tries the last entry, which is the outermost, and removes it when it
                        // yields no capability, so the list shrinks toward the driver itself.
                        while (sources.Count > 0)
                        {
                            CyDMACapability info_source = CyDMACapability.FromInst(sources[sources.Count - 1], m_noticeSet, m_agent);
                            if (info_source != null)
                            {
                                source = info_source;
                                break;
                            }
                            else
                            {
                                sources.RemoveAt(sources.Count - 1);
                            }
                        }
                    }
                }
            }

            return source;
        }

        /// <summary>
        /// These properties read the specification control's current values each time, so the table
        /// and the generated code always reflect the present page-2 settings.
        /// </summary>
        private int NumTDs
        {
            get { return m_dmaSpecificationControl.NumTDs; }
        }

        private CyDMACategory SourceCategory
        {
            get { return m_dmaSpecificationControl.SourceCategory; }
        }

        private CyDMACategory DestinationCategory
        {
            get { return m_dmaSpecificationControl.DestinationCategory; }
        }

        private bool IsLoop
        {
            get { return m_dmaSpecificationControl.IsLoop; }
        }

        private bool IsSingleChain
        {
            get { return m_dmaSpecificationControl.IsSingleChain; }
        }

        private int BytesPerBurst
        {
            get { return m_dmaSpecificationControl.BytesPerBurst; }
        }

        /// <summary>
        /// Convert.ToInt16 throws OverflowException for values outside the Int16 range. The result
        /// is then widened back to int.
        /// </summary>
        private int RequestPerBurst
        {
            get { return Convert.ToInt16(m_dmaSpecificationControl.RequestPerBurst); }
        }

        private string SourceBaseAddress
        {
            get { return m_dmaSpecificationControl.SourceBaseAddress; }
        }

        private string DestinationBaseAddress
        {
            get { return m_dmaSpecificationControl.DestinationBaseAddress; }
        }

        private bool GetPage2ContainErros()
        {
            return m_dmaSpecificationControl.ContainsErros;
        }

        /// <summary>
        /// Builds a new list for each call. Capabilities from the design are sorted first. Then
        /// EEPROM, Flash and SRAM are each inserted at index 0, which leaves the final order SRAM,
        /// Flash, EEPROM, followed by the sorted design entries. Each built-in entry gets the
        /// project's id from LanlaToProject.GetProjectId.
        /// </summary>
        private List<CyDMACapability> GetDMACapabilities(LanlaToProjectPSoCExe proj)
        {
            CyElabInfo info = m_infos[proj];
            List<CyDMACapability> caps = GetDMACapabilitiesFromDesign(info.Design);
            caps.Sort();

            //Add EEPROM as a source to the beginning of the caps
            CyDMACapability eeprom = CyDMACapability.FromXML("EEPROM", m_eepromXML, m_agent, false, false, true, m_noticeSet, LanlaToProject.GetProjectId(proj));
            caps.Insert(0, eeprom);

            //Add Flash as a source to the beginning of the caps
            CyDMACapability flash = CyDMACapability.FromXML("Flash", m_flashXML, m_agent, false, true, false, m_noticeSet, LanlaToProject.GetProjectId(proj));
            caps.Insert(0, flash);

            //Add SRAM to the beginning of the caps
            CyDMACapability sram = CyDMACapability.FromXML("SRAM", m_sramXML, m_agent, true, false, false, m_noticeSet, LanlaToProject.GetProjectId(proj));
            caps.Insert(0, sram);

            return caps;
        }

        /// <summary>
        /// Tries every instance in the design tree and keeps only those for which
        /// CyDMACapability.FromInst returns a capability.
        /// </summary>
        private List<CyDMACapability> GetDMACapabilitiesFromDesign(CyFullDesign design)
        {
            List<CyDMACapability> caps = new List<CyDMACapability>();
            foreach (CyInst inst in GetAllInst(design))
            {
                CyDMACapability cap = CyDMACapability.FromInst(inst, m_noticeSet, m_agent);
                if (cap != null)
                {
                    caps.Add(cap);
                }
            }

            return caps;
        }

        /// <summary>
        /// A null design yields an empty sequence, so the caller gets an empty capability list and
        /// only the three built-in entries remain.
        /// </summary>
        private IEnumerable<CyInst> GetAllInst(CyFullDesign design)
        {
            if (design == null)
            {
                return new CyInst[0];
            }
            else
            {
                return _getAllInst(design.ElabRoot);
            }
        }

        /// <summary>
        /// Lazy depth-first, pre-order walk. Each instance is yielded before everything in its
        /// child schematic, recursively. Example: a top schematic holding X, whose child schematic
        /// holds Y, followed by Z yields X, Y, Z.
        /// </summary>
        private IEnumerable<CyInst> _getAllInst(CySchematic schematic)
        {
            if (schematic != null)
            {
                foreach (CyInst inst in schematic.Insts)
                {
                    yield return inst;

                    CyInst subInst = inst;
                    if (subInst.ChildSchematic != null)
                    {
                        foreach (CyInst childInst in _getAllInst(subInst.ChildSchematic))
                        {
                            yield return childInst;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the reset button and brings the table in line with the current TD count and
        /// categories from page 2.
        /// </summary>
        private void OnPage3Entered()
        {
            m_resetToDefaultsButton.Visible = true;
            UpdateTDTable();
        }

        /// <summary>
        /// Detaches CellValueChanged while writing, because that handler sets Tag to true and would
        /// mark every reset cell as user-edited. Passing true overwrites edited cells and clears
        /// their Tags. The loop covers hidden rows too, while ValidateTableContents checks only the
        /// first NumTDs rows. The TD# column is left as it is.
        /// </summary>
        private void m_resetToDefaultsButton_Click(object sender, EventArgs e)
        {
            m_tdTable.CellValueChanged -= this.m_tdTable_CellValueChanged;
            m_tdTable.SuspendBoundsUpdates();

            for (int i = 0; i < m_tdTable.Rows.Count; i++)
            {
                SetEndianCellToDefault(i, true);
                SetTermInCellToDefault(i, true);
                SetTermOutCellToDefault(i, true);
                SetLengthCellToDefault( i, true);
                SetSourceCellToDefault(i, true);
                SetSrcIncCellToDefault(i, true);
                SetDstCellToDefault(i, true);
                SetDstIncCellToDefault(i, true);
                SetAutoNextCellToDefault(i, true);
                SetNextTDCellToDefault(i, true);
            }

            ValidateTableContents();
            m_tdTable.ResumeBoundsUpdates();
            m_tdTable.CellValueChanged += this.m_tdTable_CellValueChanged;
        }

        /// <summary>
        /// Returns the cell text exactly as typed. It goes into the generated
        /// CyDmaTdSetConfiguration call without conversion.
        /// </summary>
        private string GetTDLength(int tdNum)
        {
            return m_tdTable[m_lengthColIndex, tdNum].Value.ToString();
        }

        /// <summary>
        /// An integer entry becomes a reference into the TD array. Example: HierName "DMA_1" and
        /// value 2 give "DMA_1_TD[2]". Any value that does not parse as an int, such as the end
        /// entry from the combo box, gives CY_DMA_DISABLE_TD.
        /// </summary>
        private string GetNextTD(int tdNum)
        {
            string s = m_tdTable[m_nextTDColIndex, tdNum].Value.ToString();
            int td;
            string nextTD;
            if (int.TryParse(s, out td))
            {
                nextTD = string.Format("{0}_TD[{1}]", SelectedDMA.HierName, td);
            }
            else
            {
                nextTD = "CY_DMA_DISABLE_TD";
            }

            return nextTD;
        }

        /// <summary>
        /// Builds a C bitwise-OR expression from the row's cells. Endian 2 adds the swap enable,
        /// endian 4 adds swap enable and swap size 4, and Off adds nothing. The term-out flag uses
        /// a macro prefixed with the DMA's hierarchical name. Example: endian 4 with source
        /// increment gives "CY_DMA_TD_SWAP_EN | CY_DMA_TD_SWAP_SIZE4 | CY_DMA_TD_INC_SRC_ADR", and
        /// no flags at all gives "0".
        /// </summary>
        private string GetTDFlags(int tdNum, string dmaHierName)
        {
            List<String> flags = new List<string>();

            CyEndian endian = m_tdTable[m_endianColIndex, tdNum].Value as CyEndian;
            if (endian.Is2)
            {
                flags.Add("CY_DMA_TD_SWAP_EN");
            }
            else if (endian.Is4)
            {
                flags.Add("CY_DMA_TD_SWAP_EN");
                flags.Add("CY_DMA_TD_SWAP_SIZE4");
            }
            // The checkbox columns are cast straight to bool, so these cells must hold bool
            // values, as the defaults and the check-all handlers write.
            bool termIn = (bool)m_tdTable[m_termInColIndex, tdNum].Value;
            if (termIn)
            {
                flags.Add("CY_DMA_TD_TERMIN_EN");
            }
            bool termOut = (bool)m_tdTable[m_termOutColIndex, tdNum].Value;
            if (termOut)
            {
                flags.Add(string.Format("{0}__TD_TERMOUT_EN", dmaHierName));
            }
            bool srcInc = (bool)m_tdTable[m_srcIncColIndex, tdNum].Value;
            if (srcInc)
            {
                flags.Add("CY_DMA_TD_INC_SRC_ADR");
            }
            bool dstInc = (bool)m_tdTable[m_dstIncColIndex, tdNum].Value;
            if (dstInc)
            {
                flags.Add("CY_DMA_TD_INC_DST_ADR");
            }
            bool autoNext = (bool)m_tdTable[m_autoNextColIndex, tdNum].Value;
            if (autoNext)
            {
                flags.Add("CY_DMA_TD_AUTO_EXEC_NEXT");
            }

            string result;
            if (flags.Count == 0)
            {
                result = "0";
            }
            else
            {
                result = string.Join(" | ", flags.ToArray());
            }

            return result;
        }

        private string GetSourceLocation(int tdNum)
        {
            return m_tdTable[m_sourceColIndex, tdNum].Value.ToString();
        }

        private string GetDestinationLocation(int tdNum)
        {
            return m_tdTable[m_dstColIndex, tdNum].Value.ToString();
        }

        /// <summary>
        /// Reports an error if any cell returned by GetAllCells has non-empty ErrorText left by the
        /// Validate* methods.
        /// </summary>
        private bool GetPage3ContainErros()
        {
            foreach (CyTableViewCell cell in m_tdTable.GetAllCells())
            {
                if (!string.IsNullOrEmpty(cell.ErrorText))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reuses existing rows up to NumTDs, showing and refreshing them, and appends rows past
        /// the current count. Rows beyond NumTDs are hidden, so their cells and Tags survive if the
        /// count grows again. Example: with 5 rows and NumTDs 3, rows 0 to 2 are updated and rows 3
        /// and 4 are hidden. If NumTDs later becomes 6, rows 0 to 4 are shown and updated, and row
        /// 5 is added. The handler is detached so that default writes are not tagged as edits.
        /// </summary>
        private void UpdateTDTable()
        {
            m_tdTable.CellValueChanged -= this.m_tdTable_CellValueChanged;
            m_tdTable.SuspendBoundsUpdates();

            for (int i = 0; i < this.NumTDs; i++)
            {
                if (i < m_tdTable.Rows.Count)
                {
                    m_tdTable.Rows[i].Visible = true;
                    this.UpdateTD(i);
                }
                else
                {
                    this.AddTD(i);
                }
            }

            for (int i = this.NumTDs; i < m_tdTable.Rows.Count; i++)
            {
                m_tdTable.Rows[i].Visible = false;
            }
            ValidateTableContents();

            m_tdTable.ResumeBoundsUpdates();
            m_tdTable.CellValueChanged += this.m_tdTable_CellValueChanged;
        }

        /// <summary>
        /// Checks only the visible rows and only the four columns that can hold invalid values. The
        /// checkbox columns and the Next TD column need no check.
        /// </summary>
        private void ValidateTableContents()
        {
            for (int i = 0; i < NumTDs; i++)
            {
                ValidateEndianValue(i);
                ValidateLengthValue(i);
                ValidateSourceValue(i);
                ValidateDestinationValue(i);
            }
        }

        /// <summary>
        /// Takes the first enabled location that can act as a source. The list must not be empty,
        /// or indexing [0] throws.
        /// </summary>
        private string GetDefaultSource()
        {
            List<CyDMALocation> sourceLocations = GetEnabledLocations(this.SourceCategory, CyDMADirection.Source);
            return sourceLocations[0].Name;
        }

        /// <summary>
        /// The address-increment default comes from the chosen category, so it changes when page 2
        /// selects a different category.
        /// </summary>
        private bool GetDefaultSrcInc()
        {
            return this.SourceCategory.IncrementAddress;
        }

        /// <summary>
        /// Same as GetDefaultSource but for the destination direction. It also needs at least one
        /// enabled location.
        /// </summary>
        private string GetDefaultDst()
        {
            List<CyDMALocation> destinationLocations = GetEnabledLocations(this.DestinationCategory, CyDMADirection.Destination);
            return destinationLocations[0].Name;
        }

        private bool GetDefaultDstInc()
        {
            return this.DestinationCategory.IncrementAddress;
        }

        /// <summary>
        /// Chains TD n to n + 1. The last TD points back to 0 when looping, otherwise to the end
        /// text. Example: NumTDs 3 without looping gives 0→1, 1→2, 2→End. It returns object because
        /// the value is an int or a string, and GetNextTD maps the string case to
        /// CY_DMA_DISABLE_TD.
        /// </summary>
        private object GetDefaultNextTD(int tdNum)
        {
            if (tdNum == this.NumTDs - 1)
            {
                if (this.IsLoop)
                {
                    return 0;
                }
                else
                {
                    return cyp3fit.DMAWizard_End;
                }
            }
            return tdNum + 1;
        }

        /// <summary>
        /// A non-null Tag marks a cell that the user edited. When evenIfUserSet is false, edited
        /// cells keep their values. Writing a default always clears the Tag, so the cell counts as
        /// unedited afterwards. The other Set*CellToDefault methods follow the same pattern.
        /// </summary>
        private void SetEndianCellToDefault(int tdNum, bool evenIfUserSet)
        {
            CyTableViewCell cell = m_tdTable[m_endianColIndex, tdNum];
            if (evenIfUserSet || cell.Tag == null)
            {
                cell.Value = DEFAULT_ENDIAN;
                cell.Tag = null;
            }
        }

        private void SetTermInCellToDefault(int tdNum, bool evenIfUserSet)
        {
            CyTableViewCell cell = m_tdTable[m_termInColIndex, tdNum];
            if (evenIfUserSet || cell.Tag == null)
            {
                cell.Value = DEFAULT_TERM_IN;
                cell.Tag = null;
            }
        }

        private void SetTermOutCellToDefault(int tdNum, bool evenIfUserSet)
        {
            CyTableViewCell cell = m_tdTable[m_termOutColIndex, tdNum];
            if (evenIfUserSet || cell.Tag == null)
            {
                cell.Value = DEFAULT_TERM_OUT;
                cell.Tag = null;
            }
        }

        private void SetLengthCellToDefault(int tdNum, bool evenIfUserSet)
        {
            CyTableViewCell cell = m_tdTable[m_lengthColIndex, tdNum];
            if (evenIfUserSet || cell.Tag == null)
            {
                cell.Value = DEFAULT_LENGTH;
                cell.Tag = null;
            }
        }

        /// <summary>
        /// The default is computed at call time from the current source category, so an unedited
        /// cell follows later category changes on page 2.
        /// </summary>
        private void SetSourceCellToDefault(int tdNum, bool evenIfUserSet)
        {
            CyTableViewCell cell = m_tdTable[m_sourceColIndex, tdNum];
            if (evenIfUserSet || cell.Tag == null)
            {
                cell.Value = GetDefaultSource();
                cell.Tag = null;
            }
        }

        private void SetSrcIncCellToDefault(int tdNum, bool evenIfUserSet)
        {
            CyTableViewCell cell = m_tdTable[m_srcIncColIndex, tdNum];
            if (evenIfUserSet || cell.Tag == null)
            {
                cell.Value = GetDefaultSrcInc();
                cell.Tag = null;
            }
        }

        private void SetDstCellToDefault(int tdNum, bool evenIfUserSet)
        {
            CyTableViewCell cell = m_tdTable[m_dstColIndex, tdNum];
            if (evenIfUserSet || cell.Tag == null)
            {
                cell.Value = GetDefaultDst();
                cell.Tag = null;
            }
        }

        private void SetDstIncCellToDefault(int tdNum, bool evenIfUserSet)
        {
            CyTableViewCell cell = m_tdTable[m_dstIncColIndex, tdNum];
            if (evenIfUserSet || cell.Tag == null)
            {
                cell.Value = GetDefaultDstInc();
                cell.Tag = null;
            }
        }

        private void SetAutoNextCellToDefault(int tdNum, bool evenIfUserSet)
        {
            CyTableViewCell cell = m_tdTable[m_autoNextColIndex, tdNum];
            if (evenIfUserSet || cell.Tag == null)
            {
                cell.Value = DEFAULT_AUTO_NEXT;
                cell.Tag = null;
            }
        }

        /// <summary>
        /// The default depends on both tdNum and NumTDs. An unedited final row therefore changes
        /// from End or 0 to the next index when the TD count grows.
        /// </summary>
        private void SetNextTDCellToDefault(int tdNum, bool evenIfUserSet)
        {
            CyTableViewCell cell = m_tdTable[m_nextTDColIndex, tdNum];
            if (evenIfUserSet || cell.Tag == null)
            {
                cell.Value = GetDefaultNextTD(tdNum);
                cell.Tag = null;
            }
        }

        /// <summary>
        /// Writes the row index into the TD# cell, which CellValueChanged reads back as the TD
        /// number. Then it applies defaults to unedited cells.
        /// </summary>
        private void UpdateTD(int tdNum)
        {
            //Update the column values.
            CyTableViewCell tdCell = m_tdTable[m_tbNumColIndex, tdNum];
            tdCell.Value = tdNum;

            SetEndianCellToDefault(tdNum, false);
            SetTermInCellToDefault(tdNum, false);
            SetTermOutCellToDefault(tdNum, false);
            SetLengthCellToDefault(tdNum, false);

            SetSourceCellToDefault(tdNum, false);
            SetSrcIncCellToDefault(tdNum, false);
            SetDstCellToDefault(tdNum, false);
            SetDstIncCellToDefault(tdNum, false);
            SetAutoNextCellToDefault(tdNum, false);

            // Rebuilds the Next TD choices for the current count before applying the default, so
            // the default is one of the items. Example: NumTDs 3 gives 0, 1, 2 and End.
            CyTableViewComboBoxCell comboBoxCell = m_tdTable[m_nextTDColIndex, tdNum] as CyTableViewComboBoxCell;
            comboBoxCell.Items.Clear();
            for (int i = 0; i < this.NumTDs; i++)
            {
                comboBoxCell.Items.Add(i);
            }
            comboBoxCell.Items.Add(cyp3fit.DMAWizard_End);
            SetNextTDCellToDefault(tdNum, false);
        }

        /// <summary>
        /// Creates a row whose cells are added in exactly the column order set in InitTDTable, then
        /// lets UpdateTD fill in the values. The source and destination cells come from
        /// GetLocationCell, which also replaces that column's header cell.
        /// </summary>
        private void AddTD(int tdNum)
        {
            CyTableViewRow row = new CyTableViewRow();

            CyTableViewTextCell tdCell = new CyTableViewTextCell(false);

            CyTableViewComboBoxCell endianCell = new CyTableViewComboBoxCell(false);
            endianCell.DisplayStyle = CyTableViewComboBoxDisplayStyle.TextWithDropDownButton;
            endianCell.DropDownStyle = ComboBoxStyle.DropDownList;
            endianCell.Items.Add(CyEndian.EndianOff);
            endianCell.Items.Add(CyEndian.Endian2);
            endianCell.Items.Add(CyEndian.Endian4);

            CyTableViewCheckBoxCell termInCell = new CyTableViewCheckBoxCell(false);
            CyTableViewCheckBoxCell termOutCell = new CyTableViewCheckBoxCell(false);
            CyTableViewTextCell lengthCell = new CyTableViewTextCell(false);

            CyTableViewCell sourceCell = this.GetLocationCell(this.SourceCategory, CyDMADirection.Source, m_sourceColIndex);
            CyTableViewCheckBoxCell srcIncCell = new CyTableViewCheckBoxCell(false);

            CyTableViewCell destinationCell = this.GetLocationCell(this.DestinationCategory, CyDMADirection.Destination, m_dstColIndex);
            CyTableViewCheckBoxCell dstIncCell = new CyTableViewCheckBoxCell(false);
            CyTableViewCheckBoxCell autoNextCell = new CyTableViewCheckBoxCell(false);

            CyTableViewComboBoxCell nextTDCell = new CyTableViewComboBoxCell(false);
            nextTDCell.DisplayStyle = CyTableViewComboBoxDisplayStyle.TextWithDropDownButton;
            nextTDCell.DropDownStyle = ComboBoxStyle.DropDownList;
            // These items are cleared and rebuilt straight away by the UpdateTD call at the end of
            // this method.
            for (int i = 0; i < this.NumTDs; i++)
            {
                nextTDCell.Items.Add(i);
            }
            nextTDCell.Items.Add(cyp3fit.DMAWizard_End);

            row.Cells.Add(tdCell);
            row.Cells.Add(endianCell);
            row.Cells.Add(termInCell);
            row.Cells.Add(termOutCell);
            row.Cells.Add(lengthCell);

            row.Cells.Add(sourceCell);
            row.Cells.Add(srcIncCell);
            row.Cells.Add(destinationCell);
            row.Cells.Add(dstIncCell);
            row.Cells.Add(autoNextCell);

            row.Cells.Add(nextTDCell);

            m_tdTable.Rows.Add(row);

            this.UpdateTD(tdNum);
        }

        /// <summary>
        /// Uses a plain text cell when there is at most one enabled location, including none, and
        /// an editable combo box otherwise. On each call it also replaces the column's header with
        /// a new split header, copying the current header's text and tooltip. That header holds a
        /// text box or combo box whose text changes are written to every row of the column.
        /// Pressing Enter in it closes the header menu.
        /// </summary>
        private CyTableViewCell GetLocationCell(CyDMACategory category, CyDMADirection direction, int colIndex)
        {
            CyTableViewCell cell;
            string name = ((CyTableViewTextCell)m_tdTable.Columns[colIndex].HeaderCell).Text;
            string tooltip = m_tdTable.Columns[colIndex].HeaderCell.ToolTipText;
            CyTableViewSplitColumnHeaderCell headerCell = new CyTableViewSplitColumnHeaderCell();
            // The anonymous method captures colIndex, so the header edit always targets this
            // column. The item's text becomes the new value of every row.
            EventHandler EventHandler = delegate(object sender, EventArgs e)
            {
                ToolStripItem item = sender as ToolStripItem;
                SetAllValues(colIndex, item.Text);
            };
            KeyEventHandler keyEventHandler = delegate(object sender, KeyEventArgs e)
            {
                if (e.KeyData == Keys.Return)
                {
                    CyTableViewSplitColumnHeaderCell h = m_tdTable.Columns[colIndex].HeaderCell as CyTableViewSplitColumnHeaderCell;
                    h.CloseMenu();
                }
            };

            List<CyDMALocation> locations = GetEnabledLocations(category, direction);
            if (locations.Count <= 1)
            {
                cell = new CyTableViewTextCell(false);

                ToolStripTextBox tb = new ToolStripTextBox();
                tb.TextChanged += new EventHandler(EventHandler);
                tb.KeyDown += new KeyEventHandler(keyEventHandler);
                headerCell.Items.Add(tb);
            }
            else
            {
                cell = new CyTableViewComboBoxCell(false);
                CyTableViewComboBoxCell c = cell as CyTableViewComboBoxCell;
                c.DisplayStyle = CyTableViewComboBoxDisplayStyle.TextWithDropDownButton;
                // DropDown rather than DropDownList, so the user can type an address expression
                // that is not one of the listed location names.
                c.DropDownStyle = ComboBoxStyle.DropDown;

                ToolStripComboBox tscb = new ToolStripComboBox();
                // Doubles the header combo box's list width so that longer location names show in
                // full.
                tscb.DropDownWidth *= 2;
                tscb.TextChanged += new EventHandler(EventHandler);
                tscb.KeyDown += new KeyEventHandler(keyEventHandler);
                tscb.DropDownStyle = ComboBoxStyle.DropDown;
                foreach (CyDMALocation dmaLoc in locations)
                {
                    c.Items.Add(dmaLoc.Name);
                    tscb.Items.Add(dmaLoc.Name);
                }
                headerCell.Items.Add(tscb);
            }

            headerCell.Text = name;
            headerCell.ToolTipText = tooltip;
            m_tdTable.Columns[colIndex].HeaderCell = headerCell;

            return cell;
        }

        /// <summary>
        /// Keeps enabled locations whose direction equals dir or is Both, in the category's own
        /// order. The default getters take the first entry of this list.
        /// </summary>
        private static List<CyDMALocation> GetEnabledLocations(CyDMACategory category, CyDMADirection dir)
        {
            List<CyDMALocation> locations = new List<CyDMALocation>();
            foreach(CyDMALocation loc in category.Locations)
            {
                if (loc.Enabled)
                {
                    if (loc.Direction == dir || loc.Direction == CyDMADirection.Both)
                    {
                        locations.Add(loc);
                    }
                }
            }

            return locations;
        }

        /// <summary>
        /// Creates the TD table on page 3 and defines its eleven columns. Most columns get split
        /// headers whose menu items call the bulk-set handlers. The source and destination headers
        /// created here are replaced later by GetLocationCell. The Fill mode with equal weights of
        /// 50 splits the leftover width evenly between source and destination.
        /// </summary>
        private void InitTDTable()
        {
            m_tdTable = new CyTableView<CyTableViewCellSelector>();

            m_tdTable.AllowUserToDeleteRows = false;
            m_tdTable.ColumnHeadersVisible = true;
            m_tdTable.CurrentCellRequired = false;
            m_tdTable.RowHeadersVisible = false;
            m_tdTable.ShowCellErrors = true;
            m_tdTable.Dock = DockStyle.Fill;
            m_tdTable.DefaultCellStyle.ShowDisabledOnReadonly = true;
            m_tdTable.DefaultColumnHeadersStyle.LineWrap = true;
            //Make room for 2 lines of column header text.
            m_tdTable.ColumnHeadersHeight *= 2;

            m_tdTable.TabStop = true;
            m_tdTable.TabIndex = 0;

            this.m_wizardPage3.Controls.Add(m_tdTable);
            m_tdTable.BringToFront();

            //The non-default style is the default style with BackColor/ForeColor swapped.
            m_nonDefaultStyle = new CyTableViewStyle();
            m_nonDefaultStyle.BackColor = m_tdTable.DefaultCellStyle.ForeColor;
            m_nonDefaultStyle.ForeColor = m_tdTable.DefaultCellStyle.BackColor;

            CyTableViewColumn tdCol = new CyTableViewColumn();
            tdCol.SizeMode = CyTableViewSizeMode.AutoSize;
            tdCol.Readonly = true;
            tdCol.HeaderCell = new CyTableViewColumnHeaderCell();
            tdCol.HeaderCell.Text = "TD#";
            tdCol.Reorderable = false;
            tdCol.SortAutomatically = false;
            tdCol.HeaderCell.ToolTipText = cyp3fit.DMAWizard_TDNumToolTip;

            CyTableViewColumn endianCol = new CyTableViewColumn();
            endianCol.SizeMode = CyTableViewSizeMode.AutoSize;
            CyTableViewSplitColumnHeaderCell endianHeaderCell = new CyTableViewSplitColumnHeaderCell();
            endianHeaderCell.Items.Add(cyp3fit.DMAWizard_Off, null, SetAllEndianOff);
            endianHeaderCell.Items.Add("2", null, SetAllEndian2);
            endianHeaderCell.Items.Add("4", null, SetAllEndian4);
            endianCol.HeaderCell = endianHeaderCell;
            endianCol.HeaderCell.Text = cyp3fit.DMAWizard_EndianColHeader;
            endianCol.Reorderable = false;
            endianCol.SortAutomatically = false;
            endianCol.HeaderCell.ToolTipText = cyp3fit.DMAWizard_EndianToolTip;

            CyTableViewColumn termInCol = new CyTableViewColumn();
            termInCol.SizeMode = CyTableViewSizeMode.AutoSize;
            CyTableViewSplitColumnHeaderCell termInHeaderCell = new CyTableViewSplitColumnHeaderCell();
            termInHeaderCell.Items.Add(cyp3fit.DMAWizard_CheckAll, null, CheckAllTermIn);
            termInHeaderCell.Items.Add(cyp3fit.DMAWizard_UncheckAll, null, UncheckAllTermIn);
            termInCol.HeaderCell = termInHeaderCell;
            termInCol.HeaderCell.Text = string.Format(cyp3fit.DMAWizard_TermInColHeader, Environment.NewLine);
            termInCol.Reorderable = false;
            termInCol.SortAutomatically = false;
            termInCol.HeaderCell.ToolTipText = cyp3fit.DMAWizard_TermInToolTip;

            CyTableViewColumn termOutCol = new CyTableViewColumn();
            termOutCol.SizeMode = CyTableViewSizeMode.AutoSize;
            CyTableViewSplitColumnHeaderCell termOutHeaderCell = new CyTableViewSplitColumnHeaderCell();
            termOutHeaderCell.Items.Add(cyp3fit.DMAWizard_CheckAll, null, CheckAllTermOut);
            termOutHeaderCell.Items.Add(cyp3fit.DMAWizard_UncheckAll, null, UncheckAllTermOut);
            termOutCol.HeaderCell = termOutHeaderCell;
            termOutCol.HeaderCell.Text = string.Format(cyp3fit.DMAWizard_TermOutColHeader, Environment.NewLine);
            termOutCol.Reorderable = false;
            termOutCol.SortAutomatically = false;
            termOutCol.HeaderCell.ToolTipText = cyp3fit.DMAWizard_TermOutToolTip;

            CyTableViewColumn lengthCol = new CyTableViewColumn();
            lengthCol.SizeMode = CyTableViewSizeMode.AutoSize;
            CyTableViewSplitColumnHeaderCell lengthHeaderCell = new CyTableViewSplitColumnHeaderCell();
            // Text typed into the length column's header menu goes to every row through
            // lengthTextBox_TextChanged.
            ToolStripTextBox lengthTextBox = new ToolStripTextBox();
            lengthTextBox.Dock = DockStyle.Fill;
            lengthTextBox.TextChanged += this.lengthTextBox_TextChanged;
            lengthTextBox.KeyDown += this.lengthTextBox_KeyDown;
            lengthHeaderCell.Items.Add(lengthTextBox);
            lengthCol.HeaderCell = lengthHeaderCell;
            lengthCol.HeaderCell.Text = cyp3fit.DMAWizard_LengthColHeader;
            lengthCol.Reorderable = false;
            lengthCol.SortAutomatically = false;
            lengthCol.HeaderCell.ToolTipText = cyp3fit.DMAWizard_LengthToolTip;

            CyTableViewColumn sourceCol = new CyTableViewColumn();
            sourceCol.SizeMode = CyTableViewSizeMode.Fill;
            sourceCol.FillWeight = 50;
            CyTableViewSplitColumnHeaderCell sourceHeaderCell = new CyTableViewSplitColumnHeaderCell();
            sourceCol.HeaderCell = sourceHeaderCell;
            sourceCol.HeaderCell.Text = cyp3fit.DMAWizard_SourceColHeader;
            sourceCol.Reorderable = false;
            sourceCol.SortAutomatically = false;
            sourceCol.HeaderCell.ToolTipText = cyp3fit.DMAWizard_SourceToolTip;

            CyTableViewColumn srcIncCol = new CyTableViewColumn();
            srcIncCol.SizeMode = CyTableViewSizeMode.AutoSize;
            CyTableViewSplitColumnHeaderCell srcIncHeaderCell = new CyTableViewSplitColumnHeaderCell();
            srcIncHeaderCell.Items.Add(cyp3fit.DMAWizard_CheckAll, null, CheckAllSourceInc);
            srcIncHeaderCell.Items.Add(cyp3fit.DMAWizard_UncheckAll, null, UncheckAllSourceInc);
            srcIncCol.HeaderCell = srcIncHeaderCell;
            srcIncCol.HeaderCell.Text = cyp3fit.DMAWizard_IncColHeader;
            srcIncCol.Reorderable = false;
            srcIncCol.SortAutomatically = false;
            srcIncCol.HeaderCell.ToolTipText = cyp3fit.DMAWizard_SourceIncToolTip;

            CyTableViewColumn dstCol = new CyTableViewColumn();
            dstCol.SizeMode = CyTableViewSizeMode.Fill;
            dstCol.FillWeight = 50;
            CyTableViewSplitColumnHeaderCell dstHeaderCell = new CyTableViewSplitColumnHeaderCell();
            dstCol.HeaderCell = dstHeaderCell;
            dstCol.HeaderCell.Text = cyp3fit.DMAWizard_DestColHeader;
            dstCol.Reorderable = false;
            dstCol.SortAutomatically = false;
            dstCol.HeaderCell.ToolTipText = cyp3fit.DMAWizard_DestToolTip;

            CyTableViewColumn dstIncCol = new CyTableViewColumn();
            dstIncCol.SizeMode = CyTableViewSizeMode.AutoSize;
            CyTableViewSplitColumnHeaderCell dstIncHeaderCell = new CyTableViewSplitColumnHeaderCell();
            dstIncHeaderCell.Items.Add(cyp3fit.DMAWizard_CheckAll, null, CheckAllDstInc);
            dstIncHeaderCell.Items.Add(cyp3fit.DMAWizard_UncheckAll, null, UncheckAllDstInc);
            dstIncCol.HeaderCell = dstIncHeaderCell;
            dstIncCol.HeaderCell.Text = cyp3fit.DMAWizard_IncColHeader;
            dstIncCol.Reorderable = false;
            dstIncCol.SortAutomatically = false;
            dstIncCol.HeaderCell.ToolTipText = cyp3fit.DMAWizard_DestIncToolTip;

            CyTableViewColumn autoNextCol = new CyTableViewColumn();
            autoNextCol.SizeMode = CyTableViewSizeMode.AutoSize;
            CyTableViewSplitColumnHeaderCell autoNextHeaderCell = new CyTableViewSplitColumnHeaderCell();
            autoNextHeaderCell.Items.Add(cyp3fit.DMAWizard_CheckAll, null, CheckAllAutoNext);
            autoNextHeaderCell.Items.Add(cyp3fit.DMAWizard_UncheckAll, null, UncheckAllAutoNext);
            autoNextCol.HeaderCell = autoNextHeaderCell;
            autoNextCol.HeaderCell.Text = string.Format(cyp3fit.DMAWizard_AutoNextColHeader, Environment.NewLine);
            autoNextCol.Reorderable = false;
            autoNextCol.SortAutomatically = false;
            autoNextCol.HeaderCell.ToolTipText = cyp3fit.DMAWizard_AutoNextToolTip;

            CyTableViewColumn nextTDCol = new CyTableViewColumn();
            nextTDCol.SizeMode = CyTableViewSizeMode.AutoSize;
            nextTDCol.HeaderCell = new CyTableViewColumnHeaderCell();
            nextTDCol.HeaderCell.Text = cyp3fit.DMAWizard_NextTDColHeader;
            nextTDCol.Reorderable = false;
            nextTDCol.SortAutomatically = false;
            nextTDCol.HeaderCell.ToolTipText = cyp3fit.DMAWizard_NextTDToolTip;

            // The order of these Add calls defines the cell order that AddTD must reproduce.
            m_tbNumColIndex = m_tdTable.Columns.Add(tdCol);
            m_endianColIndex = m_tdTable.Columns.Add(endianCol);
            m_termInColIndex = m_tdTable.Columns.Add(termInCol);
            m_termOutColIndex = m_tdTable.Columns.Add(termOutCol);
            m_lengthColIndex = m_tdTable.Columns.Add(lengthCol);
            m_sourceColIndex = m_tdTable.Columns.Add(sourceCol);
            m_srcIncColIndex = m_tdTable.Columns.Add(srcIncCol);
            m_dstColIndex = m_tdTable.Columns.Add(dstCol);
            m_dstIncColIndex = m_tdTable.Columns.Add(dstIncCol);
            m_autoNextColIndex = m_tdTable.Columns.Add(autoNextCol);
            m_nextTDColIndex = m_tdTable.Columns.Add(nextTDCol);

            m_tdTable.CellValueChanged += m_tdTable_CellValueChanged;
        }

        /// <summary>
        /// Enter closes the length header's menu, matching the Enter handling of the location
        /// headers in GetLocationCell.
        /// </summary>
        private void lengthTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                CyTableViewSplitColumnHeaderCell lengthHeaderCell = m_tdTable.Columns[m_lengthColIndex].HeaderCell as CyTableViewSplitColumnHeaderCell;
                lengthHeaderCell.CloseMenu();
            }
        }

        /// <summary>
        /// The TD number is read from the row's TD# cell, which UpdateTD sets to the row index.
        /// Only the changed column is revalidated, and only when that column has a validator.
        /// </summary>
        private void m_tdTable_CellValueChanged(object sender, CyTableViewCellEventArgs e)
        {
            e.Cell.Tag = true; //used to not set the cell back to its default value when UpdateTDTable() is called
            int tdNum = (int)m_tdTable[m_tbNumColIndex, e.Cell.OwningRow.Index].Value;

            if (e.Cell.ColumnIndex == m_endianColIndex)
            {
                ValidateEndianValue(tdNum);
            }
            else if (e.Cell.ColumnIndex == m_lengthColIndex)
            {
                ValidateLengthValue(tdNum);
            }
            else if (e.Cell.ColumnIndex == m_sourceColIndex)
            {
                ValidateSourceValue(tdNum);
            }
            else if (e.Cell.ColumnIndex == m_dstColIndex)
            {
                ValidateDestinationValue(tdNum);
            }
        }

        /// <summary>
        /// The error is set only when the cell is null or empty. Any non-empty text passes, because
        /// location names and typed expressions are both accepted.
        /// </summary>
        private void ValidateSourceValue(int tdNum)
        {
            string errorMsg = string.Empty;
            CyTableViewCell cell = m_tdTable[m_sourceColIndex, tdNum];
            if (cell.Value == null || string.IsNullOrEmpty(cell.Value.ToString()))
            {
                errorMsg = string.Format(cyp3fit.DMAWizard_InvalidSrc);
            }

            cell.ErrorText = errorMsg;
        }

        private void ValidateDestinationValue(int tdNum)
        {
            string errorMsg = string.Empty;
            CyTableViewCell cell = m_tdTable[m_dstColIndex, tdNum];
            if (cell.Value == null || string.IsNullOrEmpty(cell.Value.ToString()))
            {
                errorMsg = string.Format(cyp3fit.DMAWizard_InvalidDestination);
            }

            cell.ErrorText = errorMsg;
        }

        /// <summary>
        /// An empty value, or an integer outside 0 to 4095, is an error. The length must also be a
        /// multiple of the endian swap width. Examples: "8" with endian 4 passes, "6" with endian 4
        /// fails (6 % 4 = 2), "1.5" and "4096" fail. Text that parses as neither an int nor a
        /// double gets no error and goes into the generated code as written.
        /// </summary>
        private void ValidateLengthValue(int tdNum)
        {
            string errorMsg = string.Empty;
            CyTableViewCell cell = m_tdTable[m_lengthColIndex, tdNum];
            if (cell.Value == null || string.IsNullOrEmpty(cell.Value.ToString()))
            {
                errorMsg = string.Format(cyp3fit.DMWWizard_InvalidLength, 0, 4095);
            }
            else
            {
                int len;
                double dLen;
                if (int.TryParse(cell.Value.ToString(), out len))
                {
                    if (len < 0 || 4095 < len)
                    {
                        errorMsg = string.Format(cyp3fit.DMWWizard_InvalidLength, 0, 4095);
                    }
                    else
                    {
                        CyEndian endian = m_tdTable[m_endianColIndex, tdNum].Value as CyEndian;
                        if (endian.Is2 && (len % 2) != 0)
                        {
                            errorMsg = string.Format(cyp3fit.DMWWizard_InvalidLength, 0, 4095);
                        }
                        else if(endian.Is4 && (len % 4) != 0)
                        {
                            errorMsg = string.Format(cyp3fit.DMWWizard_InvalidLength, 0, 4095);
                        }
                    }
                }
                else if (double.TryParse(cell.Value.ToString(), out dLen))
                {

                    errorMsg = string.Format(cyp3fit.DMWWizard_InvalidLength, 0, 4095);
                }

            }

            cell.ErrorText = errorMsg;
        }

        /// <summary>
        /// Off never raises an error. For swap width 2 or 4, the specification control gives the
        /// largest valid bytes per burst, and a negative result means swapping is not allowed at
        /// all. Otherwise BytesPerBurst must divide evenly by the width. Example: BytesPerBurst 6
        /// with endian 4 leaves 6 % 4 = 2, so the error message includes the reported maximum.
        /// </summary>
        private void ValidateEndianValue(int tdNum)
        {
            CyTableViewCell cell = m_tdTable[m_endianColIndex, tdNum];
            CyEndian endian = cell.Value as CyEndian;
            string errorMsg = string.Empty;
            if (!endian.IsOff)
            {
                int numBytes = endian.Is2 ? 2 : 4;
                int maxValidBytesPerBurst = m_dmaSpecificationControl.GetMaxValidBytesPerBurst(numBytes);
                if (maxValidBytesPerBurst < 0)
                {
                    errorMsg = cyp3fit.DMAWizard_IllegalEndianWithBytes;
                }
                else if (endian.Is2 && (BytesPerBurst % 2) != 0)
                {
                    errorMsg = string.Format(cyp3fit.DMAWizard_InvalidEndianWithBytes, maxValidBytesPerBurst);
                }
                else if (endian.Is4 && (BytesPerBurst % 4) != 0)
                {
                    errorMsg = string.Format(cyp3fit.DMAWizard_InvalidEndianWithBytes, maxValidBytesPerBurst);
                }
            }

            cell.ErrorText = errorMsg;
        }

        /// <summary>
        /// Writes the value into every row, hidden rows included, then revalidates the visible
        /// rows. The cell-change handler stays attached while this runs.
        /// </summary>
        private void SetAllValues(int colNum, object value)
        {
            m_tdTable.SuspendBoundsUpdates();
            foreach (CyTableViewRow row in m_tdTable.Rows)
            {
                CyTableViewCell cell = row.Cells[colNum];
                cell.Value = value;
            }
            ValidateTableContents();
            m_tdTable.ResumeBoundsUpdates();
        }

        /// <summary>
        /// The check-all and uncheck-all handlers below are wired to header menu items in
        /// InitTDTable. Each one sets a single column for every row.
        /// </summary>
        private void CheckAllAutoNext(object sender, EventArgs e)
        {
            SetAllValues(m_autoNextColIndex, true);
        }

        private void UncheckAllAutoNext(object sender, EventArgs e)
        {
            SetAllValues(m_autoNextColIndex, false);
        }

        private void CheckAllDstInc(object sender, EventArgs e)
        {
            SetAllValues(m_dstIncColIndex, true);
        }

        private void UncheckAllDstInc(object sender, EventArgs e)
        {
            SetAllValues(m_dstIncColIndex, false);
        }

        private void CheckAllSourceInc(object sender, EventArgs e)
        {
            SetAllValues(m_srcIncColIndex, true);
        }
        
        private void UncheckAllSourceInc(object sender, EventArgs e)
        {
            SetAllValues(m_srcIncColIndex, false);
        }

        private void CheckAllTermIn(object sender, EventArgs e)
        {
            SetAllValues(m_termInColIndex, true);
        }

        private void UncheckAllTermIn(object sender, EventArgs e)
        {
            SetAllValues(m_termInColIndex, false);
        }

        private void CheckAllTermOut(object sender, EventArgs e)
        {
            SetAllValues(m_termOutColIndex, true);
        }

        private void UncheckAllTermOut(object sender, EventArgs e)
        {
            SetAllValues(m_termOutColIndex, false);
        }

        /// <summary>
        /// Each handler passes a new CyEndian instance. Later checks compare values through the Is
        /// flags or Equals, not through identity.
        /// </summary>
        private void SetAllEndianOff(object sender, EventArgs e)
        {
            SetAllValues(m_endianColIndex, CyEndian.EndianOff);
        }

        private void SetAllEndian2(object sender, EventArgs e)
        {
            SetAllValues(m_endianColIndex, CyEndian.Endian2);
        }

        private void SetAllEndian4(object sender, EventArgs e)
        {
            SetAllValues(m_endianColIndex, CyEndian.Endian4);
        }

        /// <summary>
        /// Runs on every keystroke in the length header box, so each partial entry is copied to all
        /// rows and revalidated.
        /// </summary>
        private void lengthTextBox_TextChanged(object sender, EventArgs e)
        {
            ToolStripTextBox tb = sender as ToolStripTextBox;
            SetAllValues(m_lengthColIndex, tb.Text);
        }

        /// <summary>
        /// Builds C code in a fixed order: defines, variable declarations, channel initialization,
        /// TD allocation, per-TD configuration, per-TD addresses, then setting TD 0 as the start
        /// and enabling the channel. All TDs are allocated before any configuration line refers to
        /// one as a next TD. Code is produced even when errors exist; only the error banner signals
        /// them.
        /// </summary>
        private void OnPage4Entered()
        {
            m_copyAllButton.Visible = true;

            CyInst dma = SelectedDMA;
            StringBuilder code = new StringBuilder();

            code.AppendLine(string.Format("/* Defines for {0} */", dma.HierName));
            code.AppendLine(string.Format("#define {0}_BYTES_PER_BURST {1}", dma.HierName, this.BytesPerBurst));
            code.AppendLine(string.Format("#define {0}_REQUEST_PER_BURST {1}", dma.HierName, this.RequestPerBurst));
            code.AppendLine(string.Format("#define {0}_SRC_BASE ({1})", dma.HierName, this.SourceBaseAddress));
            code.AppendLine(string.Format("#define {0}_DST_BASE ({1})", dma.HierName, this.DestinationBaseAddress));
            code.AppendLine();
            code.AppendLine(string.Format("/* Variable declarations for {0} */", dma.HierName));
            code.AppendLine("/* Move these variable declarations to the top of the function */");
            code.AppendLine(string.Format("uint8 {0}_Chan;", dma.HierName));
            code.AppendLine(string.Format("uint8 {0}_TD[{1}];", dma.HierName, this.NumTDs));
            code.AppendLine();
            code.AppendLine(string.Format("/* DMA Configuration for {0} */", dma.HierName));
            // The initialization call spans two output lines. This line ends with ", ", and the
            // next one supplies the HI16 parts of the source and destination bases.
            code.AppendLine(string.Format("{0}_Chan = {0}_DmaInitialize({0}_BYTES_PER_BURST, {0}_REQUEST_PER_BURST, ", dma.HierName));
            code.AppendLine(string.Format("    HI16({0}_SRC_BASE), HI16({0}_DST_BASE));", dma.HierName));
            for (int i = 0; i < this.NumTDs; i++)
            {
                code.AppendLine(string.Format("{0}_TD[{1}] = CyDmaTdAllocate();", dma.HierName, i));
            }

            for (int i = 0; i < this.NumTDs; i++)
            {
                string length = this.GetTDLength(i);
                string nextTD = this.GetNextTD(i);
                string tdFlags = this.GetTDFlags(i, dma.HierName);
                // Example for HierName "DMA_1", length 8, TD 0 pointing to TD 1 with no flags:
                // CyDmaTdSetConfiguration(DMA_1_TD[0], 8, DMA_1_TD[1], 0);
                code.AppendLine(string.Format("CyDmaTdSetConfiguration({0}_TD[{1}], {2}, {3}, {4});", dma.HierName, i, length, nextTD, tdFlags));
            }

            for (int i = 0; i < this.NumTDs; i++)
            {
                string source = this.GetSourceLocation(i);
                string destination = this.GetDestinationLocation(i);
                // Source and destination cell text is inserted as written inside a uint32 cast,
                // and only the LO16 part reaches each TD.
                code.AppendLine(string.Format("CyDmaTdSetAddress({0}_TD[{1}], LO16((uint32){2}), LO16((uint32){3}));", dma.HierName, i, source, destination));
            }

            code.AppendLine(string.Format("CyDmaChSetInitialTd({0}_Chan, {0}_TD[0]);", dma.HierName));
            code.AppendLine(string.Format("CyDmaChEnable({0}_Chan, 1);", dma.HierName));

            m_errLabel.Text = GetErrorMgs();
            // The icon and the label are shown or hidden together, depending on whether
            // GetErrorMgs returned any text.
            m_errIconPictureBox.Visible = m_errLabel.Visible = !string.IsNullOrEmpty(m_errLabel.Text);

            m_generatedCodeTextBox.Text = code.ToString();
        }

        /// <summary>
        /// Selects the whole generated code before copying, so the clipboard gets all of it
        /// whatever the user had selected.
        /// </summary>
        private void m_copyAllButton_Click(object sender, EventArgs e)
        {
            m_generatedCodeTextBox.SelectAll();
            m_generatedCodeTextBox.Copy();
        }

        /// <summary>
        /// Returns the resource message when any page check reports a problem, otherwise an empty
        /// string.
        /// </summary>
        private string GetErrorMgs()
        {
            string res = string.Empty;
            if (this.GetPage1ContainErros() || this.GetPage2ContainErros() || this.GetPage3ContainErros())
            {
                res = cyp3fit.DMAWizard_ErrorsExistsWhenCodeGenerated;
            }
            return res;
        }

        /// <summary>
        /// Selects the final page, which is the invalid-wizard page only as long as it stays last
        /// in Pages.
        /// </summary>
        public void GoToWizardNotValidPage()
        {
            m_wizardControl.SelectedIndex = m_wizardControl.Pages.Count - 1;
        }

        /// <summary>
        /// Escape cancels and closes the dialog on any page. Returning true stops further handling
        /// of the key.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Escape))
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Disposes designer components when called from Dispose, then lets the base class release
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The Pages.AddRange order here sets the page indices that the rest of
        /// the class switches on.
        /// </summary>
        private void InitializeComponent()
        {
            WindowsClassicWizardRenderer windowsClassicWizardRenderer1 = new WindowsClassicWizardRenderer();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CyDMAWizard));
            this.m_wizardControl = new CyWizard();
            this.m_wizardPage0 = new WizardPage();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.progressBar1 = new ProgressBar();
            this.m_wizardPage1 = new WizardPage();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.label2 = new Label();
            this.m_dmaComboBox = new ComboBox();
            this.m_projectComboBox = new ComboBox();
            this.label1 = new Label();
            this.m_gettingStartedLabel = new Label();
            this.m_wizardPage2 = new WizardPage();
            this.m_dmaSpecificationControl = new CyDMASpecificationControl();
            this.m_wizardPage3 = new WizardPage();
            this.m_wizardPage4 = new WizardPage();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.m_generatedCodeTextBox = new TextBox();
            this.m_errLabel = new Label();
            this.m_errIconPictureBox = new PictureBox();
            this.m_wizardPage5 = new WizardPage();
            this.m_wizardNotValidCenteredTextControl = new CyCenteredTextControl();
            this.m_resetToDefaultsButton = new CyButton();
            this.m_copyAllButton = new CyButton();
            ((ISupportInitialize)(this.m_wizardControl)).BeginInit();
            this.m_wizardPage0.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.m_wizardPage1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.m_wizardPage2.SuspendLayout();
            this.m_wizardPage4.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((ISupportInitialize)(this.m_errIconPictureBox)).BeginInit();
            this.m_wizardPage5.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_wizardControl
            // 
            this.m_wizardControl.BackButtonWidth = 100;
            this.m_wizardControl.ButtonHeight = 28;
            this.m_wizardControl.CancelButtonWidth = 100;
            this.m_wizardControl.Dock = DockStyle.Fill;
            this.m_wizardControl.FinishButtonWidth = 100;
            this.m_wizardControl.HelpButtonWidth = 100;
            this.m_wizardControl.Location = new Point(0, 0);
            this.m_wizardControl.Name = "m_wizardControl";
            this.m_wizardControl.NextButtonWidth = 100;
            this.m_wizardControl.Pages.AddRange(new WizardPage[] {
                this.m_wizardPage0,
                this.m_wizardPage1,
                this.m_wizardPage2,
                this.m_wizardPage3,
                this.m_wizardPage4,
                this.m_wizardPage5});
            this.m_wizardControl.Renderer = windowsClassicWizardRenderer1;
            this.m_wizardControl.Size = new Size(622, 437);
            this.m_wizardControl.TabIndex = 0;
            this.m_wizardControl.Text = "wizard1";
            // 
            // m_wizardPage0
            // 
            this.m_wizardPage0.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_wizardPage0.BackButtonVisible = false;
            this.m_wizardPage0.Controls.Add(this.tableLayoutPanel3);
            this.m_wizardPage0.FinishButtonVisible = false;
            this.m_wizardPage0.HelpButtonVisible = false;
            this.m_wizardPage0.Location = new Point(16, 76);
            this.m_wizardPage0.Name = "m_wizardPage0";
            this.m_wizardPage0.NextButtonVisible = false;
            this.m_wizardPage0.PageCaption = "Analyzing Design";
            this.m_wizardPage0.PageDescription = "Searching the design(s) for DMA and DMA supporting components.";
            this.m_wizardPage0.Size = new Size(590, 306);
            this.m_wizardPage0.TabIndex = 5;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.progressBar1, 0, 1);
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Location = new Point(0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 3;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel3.Size = new Size(590, 306);
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = DockStyle.Fill;
            this.progressBar1.Location = new Point(3, 141);
            this.progressBar1.MarqueeAnimationSpeed = 10;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(584, 23);
            this.progressBar1.Style = ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 1;
            // 
            // m_wizardPage1
            // 
            this.m_wizardPage1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_wizardPage1.BackButtonVisible = false;
            this.m_wizardPage1.Controls.Add(this.tableLayoutPanel1);
            this.m_wizardPage1.HelpButtonVisible = false;
            this.m_wizardPage1.Location = new Point(16, 76);
            this.m_wizardPage1.Name = "m_wizardPage1";
            this.m_wizardPage1.PageCaption = "Getting Started";
            this.m_wizardPage1.PageDescription = "Select the DMA instance to use.";
            this.m_wizardPage1.Size = new Size(590, 306);
            this.m_wizardPage1.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.m_dmaComboBox, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.m_projectComboBox, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.m_gettingStartedLabel, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new Size(590, 306);
            this.tableLayoutPanel1.TabIndex = 1;
            this.tableLayoutPanel1.TabStop = true;
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(3, 107);
            this.label2.Name = "label2";
            this.label2.Size = new Size(42, 17);
            this.label2.TabIndex = 24;
            this.label2.Text = "DMA:";
            // 
            // m_dmaComboBox
            // 
            this.m_dmaComboBox.Dock = DockStyle.Fill;
            this.m_dmaComboBox.FormattingEnabled = true;
            this.m_dmaComboBox.Location = new Point(65, 104);
            this.m_dmaComboBox.Name = "m_dmaComboBox";
            this.m_dmaComboBox.Size = new Size(522, 24);
            this.m_dmaComboBox.TabIndex = 3;
            // 
            // m_projectComboBox
            // 
            this.m_projectComboBox.Dock = DockStyle.Fill;
            this.m_projectComboBox.FormattingEnabled = true;
            this.m_projectComboBox.Location = new Point(65, 74);
            this.m_projectComboBox.Name = "m_projectComboBox";
            this.m_projectComboBox.Size = new Size(522, 24);
            this.m_projectComboBox.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 77);
            this.label1.Name = "label1";
            this.label1.Size = new Size(56, 17);
            this.label1.TabIndex = 22;
            this.label1.Text = "Project:";
            // 
            // m_gettingStartedLabel
            // 
            this.m_gettingStartedLabel.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.m_gettingStartedLabel, 2);
            this.m_gettingStartedLabel.Location = new Point(3, 0);
            this.m_gettingStartedLabel.Name = "m_gettingStartedLabel";
            this.m_gettingStartedLabel.Size = new Size(581, 51);
            this.m_gettingStartedLabel.TabIndex = 25;
            this.m_gettingStartedLabel.Text = resources.GetString("m_gettingStartedLabel.Text");
            // 
            // m_wizardPage2
            // 
            this.m_wizardPage2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_wizardPage2.Controls.Add(this.m_dmaSpecificationControl);
            this.m_wizardPage2.FinishButtonEnabled = WizardButtonEnabledDefault.False;
            this.m_wizardPage2.HelpButtonVisible = false;
            this.m_wizardPage2.Location = new Point(16, 76);
            this.m_wizardPage2.Name = "m_wizardPage2";
            this.m_wizardPage2.PageCaption = "Global Settings";
            this.m_wizardPage2.PageDescription = "Configure the global transaction descriptor settings.";
            this.m_wizardPage2.Size = new Size(590, 306);
            this.m_wizardPage2.TabIndex = 1;
            // 
            // m_dmaSpecificationControl
            // 
            this.m_dmaSpecificationControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_dmaSpecificationControl.AutoScroll = true;
            this.m_dmaSpecificationControl.Location = new Point(0, 0);
            this.m_dmaSpecificationControl.Name = "m_dmaSpecificationControl";
            this.m_dmaSpecificationControl.Size = new Size(590, 306);
            this.m_dmaSpecificationControl.TabIndex = 0;
            // 
            // m_wizardPage3
            // 
            this.m_wizardPage3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_wizardPage3.HelpButtonVisible = false;
            this.m_wizardPage3.Location = new Point(16, 76);
            this.m_wizardPage3.Name = "m_wizardPage3";
            this.m_wizardPage3.PageCaption = "Transaction Descriptors";
            this.m_wizardPage3.PageDescription = "Configure the transaction descriptor settings.";
            this.m_wizardPage3.Size = new Size(2200, 991);
            this.m_wizardPage3.TabIndex = 3;
            // 
            // m_wizardPage4
            // 
            this.m_wizardPage4.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_wizardPage4.Controls.Add(this.tableLayoutPanel2);
            this.m_wizardPage4.FinishButtonEnabled = WizardButtonEnabledDefault.True;
            this.m_wizardPage4.HelpButtonVisible = false;
            this.m_wizardPage4.Location = new Point(16, 76);
            this.m_wizardPage4.Name = "m_wizardPage4";
            this.m_wizardPage4.PageCaption = "Generated Code";
            this.m_wizardPage4.PageDescription = "Copy and paste the code below into your design.";
            this.m_wizardPage4.Size = new Size(2200, 991);
            this.m_wizardPage4.TabIndex = 4;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.m_generatedCodeTextBox, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.m_errLabel, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.m_errIconPictureBox, 0, 0);
            this.tableLayoutPanel2.Location = new Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new Size(2200, 991);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // m_generatedCodeTextBox
            // 
            this.tableLayoutPanel2.SetColumnSpan(this.m_generatedCodeTextBox, 2);
            this.m_generatedCodeTextBox.Dock = DockStyle.Fill;
            this.m_generatedCodeTextBox.Location = new Point(3, 25);
            this.m_generatedCodeTextBox.Multiline = true;
            this.m_generatedCodeTextBox.Name = "m_generatedCodeTextBox";
            this.m_generatedCodeTextBox.ReadOnly = true;
            this.m_generatedCodeTextBox.ScrollBars = ScrollBars.Both;
            this.m_generatedCodeTextBox.Size = new Size(2194, 963);
            this.m_generatedCodeTextBox.TabIndex = 0;
            this.m_generatedCodeTextBox.WordWrap = false;
            // 
            // m_errLabel
            // 
            this.m_errLabel.Anchor = AnchorStyles.Left;
            this.m_errLabel.AutoSize = true;
            this.m_errLabel.Location = new Point(25, 2);
            this.m_errLabel.Name = "m_errLabel";
            this.m_errLabel.Size = new Size(76, 17);
            this.m_errLabel.TabIndex = 1;
            this.m_errLabel.Text = "error msgs";
            // 
            // m_errIconPictureBox
            // 
            this.m_errIconPictureBox.Location = new Point(3, 3);
            this.m_errIconPictureBox.Name = "m_errIconPictureBox";
            this.m_errIconPictureBox.Size = new Size(16, 16);
            this.m_errIconPictureBox.TabIndex = 2;
            this.m_errIconPictureBox.TabStop = false;
            // 
            // m_wizardPage5
            // 
            this.m_wizardPage5.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_wizardPage5.BackButtonVisible = false;
            this.m_wizardPage5.BackColor = SystemColors.Window;
            this.m_wizardPage5.CancelButtonVisible = false;
            this.m_wizardPage5.Controls.Add(this.m_wizardNotValidCenteredTextControl);
            this.m_wizardPage5.FinishButtonEnabled = WizardButtonEnabledDefault.True;
            this.m_wizardPage5.HelpButtonVisible = false;
            this.m_wizardPage5.IsInteriorPage = false;
            this.m_wizardPage5.Location = new Point(0, 0);
            this.m_wizardPage5.Name = "m_wizardPage5";
            this.m_wizardPage5.NextButtonVisible = false;
            this.m_wizardPage5.Size = new Size(2232, 1083);
            this.m_wizardPage5.TabIndex = 2;
            // 
            // m_wizardNotValidCenteredTextControl
            // 
            this.m_wizardNotValidCenteredTextControl.Dock = DockStyle.Fill;
            this.m_wizardNotValidCenteredTextControl.Location = new Point(0, 0);
            this.m_wizardNotValidCenteredTextControl.Name = "m_wizardNotValidCenteredTextControl";
            this.m_wizardNotValidCenteredTextControl.Size = new Size(2232, 1083);
            this.m_wizardNotValidCenteredTextControl.TabIndex = 0;
            // 
            // m_resetToDefaultsButton
            // 
            this.m_resetToDefaultsButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_resetToDefaultsButton.AutoSize = true;
            this.m_resetToDefaultsButton.FlatStyle = FlatStyle.System;
            this.m_resetToDefaultsButton.Location = new Point(16, 405);
            this.m_resetToDefaultsButton.Name = "m_resetToDefaultsButton";
            this.m_resetToDefaultsButton.Size = new Size(131, 28);
            this.m_resetToDefaultsButton.TabIndex = 2;
            this.m_resetToDefaultsButton.Text = "&Reset to Defaults";
            this.m_resetToDefaultsButton.UseVisualStyleBackColor = true;
            // 
            // m_copyAllButton
            // 
            this.m_copyAllButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_copyAllButton.AutoSize = true;
            this.m_copyAllButton.FlatStyle = FlatStyle.System;
            this.m_copyAllButton.Location = new Point(16, 405);
            this.m_copyAllButton.Name = "m_copyAllButton";
            this.m_copyAllButton.Size = new Size(153, 28);
            this.m_copyAllButton.TabIndex = 3;
            this.m_copyAllButton.Text = "&Copy to Clipboard";
            this.m_copyAllButton.UseVisualStyleBackColor = true;
            // 
            // CyDMAWizard
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(622, 437);
            this.Controls.Add(this.m_copyAllButton);
            this.Controls.Add(this.m_resetToDefaultsButton);
            this.Controls.Add(this.m_wizardControl);
            this.MinimumSize = new Size(504, 346);
            this.Name = "CyDMAWizard";
            this.Text = "DMA Wizard";
            ((ISupportInitialize)(this.m_wizardControl)).EndInit();
            this.m_wizardPage0.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.m_wizardPage1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.m_wizardPage2.ResumeLayout(false);
            this.m_wizardPage4.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((ISupportInitialize)(this.m_errIconPictureBox)).EndInit();
            this.m_wizardPage5.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Endian swap setting with three states. Each factory property creates a new instance with
        /// exactly one flag set. Equality is by flags, so separate instances of the same setting
        /// compare equal. ToString supplies the text shown in cells and menus.
        /// </summary>
        private class CyEndian
        {
            /// <summary>
            /// Only the private constructor sets these flags. No member changes them afterwards.
            /// </summary>
            private bool m_is2, m_is4, m_isOff;

            public static CyEndian Endian2 { get { return new CyEndian(true, false, false); } }
            public static CyEndian Endian4 { get { return new CyEndian(false, true, false); } }
            public static CyEndian EndianOff { get { return new CyEndian(false, false, true); } }

            public bool Is2 { get { return m_is2; } }
            public bool Is4 { get { return m_is4; } }
            public bool IsOff { get { return m_isOff; } }

            /// <summary>
            /// Private, so the three factory properties are the only way to create values.
            /// </summary>
            private CyEndian(bool is2, bool is4, bool isOff)
            {
                m_is2 = is2;
                m_is4 = is4;
                m_isOff = isOff;
            }

            /// <summary>
            /// Gives "2", "4" or the localized Off text for display. The final branch needs all
            /// flags false, which none of the factories produces.
            /// </summary>
            public override string ToString()
            {
                if (this.Is2)
                {
                    return "2";
                }
                else if (this.Is4)
                {
                    return "4";
                }
                else if (this.IsOff)
                {
                    return cyp3fit.DMAWizard_Off;
                }
                else
                {
                    return base.ToString();
                }
            }

            /// <summary>
            /// Value equality over all three flags. Any object that is not a CyEndian, including
            /// null, is unequal.
            /// </summary>
            public override bool Equals(object obj)
            {
                CyEndian endian = obj as CyEndian;
                if (endian == null)
                {
                    return false;
                }

                return (this.Is2 == endian.Is2) &&
                       (this.Is4 == endian.Is4) &&
                       (this.IsOff == endian.IsOff);
            }

            /// <summary>
            /// XOR of the flags' bool hashes. Each factory value has exactly one true flag, so each
            /// hashes to 1 ^ 0 ^ 0 = 1, which keeps hashes consistent with Equals.
            /// </summary>
            public override int GetHashCode()
            {
                return m_is2.GetHashCode() ^ m_is4.GetHashCode() ^ m_isOff.GetHashCode();
            }
        }
    }
}
