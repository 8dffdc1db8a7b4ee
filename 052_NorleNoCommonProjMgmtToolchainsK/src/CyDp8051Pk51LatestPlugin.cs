/*
 * Registers the 8051 toolchain plugin, merges a documentation entry and a registration-dialog
 * entry into the Help menu, and routes their clicks to this class's handlers. After the main form
 * is first shown, it runs the licensing executable with -checkRegistered and, on exit code 15 or
 * 10, opens the registration dialog without user action. Dialogs opened that way are kept in
 * m_processList under m_lock. Each is removed and disposed when it exits, and any still running
 * are asked to close when the plugin is closed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Bar;

using NorleNo.Common;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt;
using NorleNo.Common.ProjMgmt.Toolchains;
using NorleNo.Common.ProjMgmt.Toolchains.KeilPk51;
using NorleNo.Framework;

namespace NorleNo.Common.ProjMgmt.Toolchains.KeilPk51
{
	public class CyDp8051Pk51LatestPlugin : CyToolChainPlugin, ICyCommandTarget
	{
		/// <summary>
		/// Guards m_processList, which is changed both by Closed and by Exited callbacks that can
		/// arrive on other threads.
		/// </summary>
		readonly private object m_lock = new Object();

		static readonly private Guid GUID = CyToolchainMgr.TOOLCHAIN_GUID_8051_PK51_SHIPPED;
		const string KEIL_TOOL_HELP_PATH = "import/keil/pk51/9.51/C51/hlp";
		const string KEIL_HELP_FILENAME = "c51tools.chm";

		static readonly private CyCommandID KeilDocId = CyCommandID.ObtainID("Help", "Keil");
		static readonly public CyCommandID ToolsKeilDialog = CyCommandID.ObtainID("Tools", "Keil Registration Dialog");

		/// <summary>
		/// Holds only automatically launched dialogs that started successfully; dialogs the user
		/// opens are disposed at once and never listed.
		/// </summary>
		private List<Process> m_processList = null;
		/// <summary>
		/// The running registration check, set in CheckRegnLaunchKeilDialog and cleared by its
		/// Exited handler.
		/// </summary>
		private Process m_checkProcess = null;


		public CyDp8051Pk51LatestPlugin() : base(GUID, string.Empty, new CyDp8051Pk51LatestToolchain(GUID))
		{
			m_processList = new List<Process>();
		}
		
		public override void Init(NorleNoFramework framework)
		{
			base.Init(framework);

			CyApp currentApp = CyApp.GetCurrentApp();
			// Stores the plugin in the shared data repository, keyed by its GUID string.
			currentApp.DataRepository.Add(GUID.ToString(), this);
			CyToolchainMgr.GetAppPlugin().RegisterToolChainInfoForEditor(GUID, (CyDp8051Pk51LatestToolchain)ToolChain);

			// Menu items and command handlers need a framework; without one, only the repository
			// registration and the Shown hook take effect.
			if (framework != null)
			{
				CyMenuBar barNew = new CyMenuBar("Keil Documentation Menu");
				CyButtonCommand keilDocCommand = CyButtonCommand.Obtain(framework,
										  KeilDocId, "&Keil");
				keilDocCommand.CanCustomizeCreate = false;

				CyButtonCommand keilDialogCommand = CyButtonCommand.Obtain(framework, ToolsKeilDialog, "&Keil...");
				keilDialogCommand.CanCustomizeCreate = false;

				CyPopupButtonCommand helpCommand = (CyPopupButtonCommand)framework.GetCommand(NorleNoFramework.HelpId);
				BarPopupButtonLink helpLink = new BarPopupButtonLink(helpCommand);
				helpLink.MergeAction = BarMergeAction.MergePopup;

				CyPopupButtonCommand docCommand = (CyPopupButtonCommand)framework.GetCommand(NorleNoFramework.DocumentationsId);
				BarPopupButtonLink docLink = new BarPopupButtonLink(docCommand);
				docLink.MergeAction = BarMergeAction.MergePopup;

				// The help file is checked once here: if it is missing, the documentation popup is
				// added disabled and without the help entry.
				if (File.Exists(Path.Combine(GetKeilHlpDir, KEIL_HELP_FILENAME)))
				{
					docLink.CommandLinks.Add(keilDocCommand.CreateCommandLink());
				}
				else
				{
					docLink.Enabled = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
				}

				CyPopupButtonCommand toolsCommand = (CyPopupButtonCommand)framework.GetCommand(NorleNoFramework.RegisterId);
				BarPopupButtonLink toolsLink = new BarPopupButtonLink(toolsCommand);
				toolsLink.MergeAction = BarMergeAction.MergePopup;
				toolsLink.CommandLinks.Add(keilDialogCommand.CreateCommandLink());

				// The result is Help holding the documentation popup (with the help entry) and the
				// register popup (with the dialog entry); MergePopup on each link folds them into
				// the framework's existing popups.
				helpLink.CommandLinks.AddRange(new BarCommandLink[] { docLink, toolsLink });
				barNew.CommandLinks.Add(helpLink);
				framework.RequestMenuMerge(barNew);

				framework.RegisterCommandHandler(KeilDocId, this, KeilHelpDocClicked);
				framework.RegisterCommandHandler(ToolsKeilDialog, this, KeilDialogClicked);


			}

			// Defers the registration check until the main window is first shown; with no form,
			// the check never runs.
			if (currentApp.AppForm != null)
			{
				currentApp.AppForm.Shown += Form_Shown;
			}
		}

		public override void Closed()
		{
			// The lock keeps process_Exited from removing entries while the list is being
			// enumerated.
			lock (m_lock)
			{
				foreach (var process in m_processList)
				{
					try
					{
						// CloseMainWindow only asks the dialog to close; Dispose then releases
						// this process object.
						process.CloseMainWindow();
						process.Dispose();
					}
					catch (InvalidOperationException)
					{  // Process will not be running if it closed itself down
					}
				}

				m_processList.Clear();
				base.Closed();
			}
		}
		
		private void Form_Shown(Object sender, EventArgs e)
		{
			CyApp currentApp = CyApp.GetCurrentApp();
			// Unsubscribes first, so the check runs on the first Shown event only.
			currentApp.AppForm.Shown -= Form_Shown;
			if (currentApp.IsGraphical)
			{
				LanlaToSettings settings = CyApp.AquireSettings<LanlaToSettings>();
				if (!settings.NoKeilRegistrationDialog)
				{
					CheckRegnLaunchKeilDialog();
				}
			}
		}

		#region ICyCommandTarget Members

		public void Execute(EventHandler<CyCommandClickedEventArgs> handler, Object sender, NorleNo.Framework.CyCommandClickedEventArgs e)
		{
			handler(sender, e);
		}

		public bool IsValid(CyCommandID commandId)
		{
			// Only the two commands registered in Init are accepted.
			if (commandId == KeilDocId || commandId == ToolsKeilDialog)
			{
				return true;
			}
			return false;
		}

		#endregion

		public string GetKeilHlpDir
		{
			get
			{
                // Resolves the help folder under the install location; any exception gives an
                // empty string instead of a path.
                try
                {
                    CyApp currentApp = CyApp.GetCurrentApp();
                    string installLocation = currentApp.InstallLocation;

                    string keilHlpDir;
                    CyErr err;
                    keilHlpDir = currentApp.PathUtil.CreateCanonical(KEIL_TOOL_HELP_PATH, installLocation, out err);

                    return keilHlpDir;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
			}
		}

		/// <summary>
		/// Checks for the file again at click time, because it may have changed since Init.
		/// </summary>
		private void KeilHelpDocClicked(object sender, CyCommandClickedEventArgs e)
		{
			string keilHelpFile = Path.Combine(GetKeilHlpDir, KEIL_HELP_FILENAME);
			CyApp currentApp = CyApp.GetCurrentApp();
			if (File.Exists(keilHelpFile) && currentApp != null)
			{
				using (CyApp.CyHelpProvider hlp = CyApp.CreateHelpProvider(null, keilHelpFile, null))
				{
					if (hlp != null)
					{
						hlp.ShowHelp();
					}
				}
			}
			else
			{
				prj.KeilDocumentationNotFound(CyApp.CurrentMsgMgr, keilHelpFile);
			}
		}

		private void KeilDialogClicked(object sender, CyCommandClickedEventArgs e)
		{
			// Interactive launch: passes -isUser and bypasses the perflogdata skip and process
			// tracking.
			bool isUser = true;
			LaunchKeilDialog(isUser);
		}

		private void CheckRegnLaunchKeilDialog()
		{
			try
			{
				// Starts the check asynchronously; its exit code is read in
				// CheckRegnLaunchKeilDialogCont. EnableRaisingEvents must be set for Exited to
				// fire.
				m_checkProcess = new Process();
				string keilPath =  Path.Combine(CyApp.GetCurrentApp().InstallLocation, "bin", "cykeillic.exe"); 

				// Assign the path string into the StartInfo.FileName property of the process we created
				m_checkProcess.StartInfo.FileName = keilPath;
				m_checkProcess.StartInfo.Arguments = "-checkRegistered";
				m_checkProcess.EnableRaisingEvents = true;
				m_checkProcess.Exited += CheckRegnLaunchKeilDialogCont;
				m_checkProcess.Start();
			}
			catch (Exception)
			{
				// If the executable cannot be started, no dialog is shown.
				if (m_checkProcess != null)
				{
					m_checkProcess.Dispose();
				}
			}
		}

		private void CheckRegnLaunchKeilDialogCont(Object sender, EventArgs args)
		{
			// Runs on process exit, which may be on a thread-pool thread. Dispose and null the
			// field after reading ExitCode.
			int exitCode = m_checkProcess.ExitCode;
			m_checkProcess.Dispose();
			m_checkProcess = null;
			// Only exit codes 15 and 10 open the dialog; any other code leaves it closed.
			if (exitCode == 15 || exitCode == 10)
			{
				LaunchKeilDialog(false);
			}
		}

		private void LaunchKeilDialog(bool isUser)
		{
			CyApp currentApp = CyApp.GetCurrentApp();
			CyErr err;
			CyPathUtil pathUtil = new CyPathUtil();
			string keilDialogPath = pathUtil.CreateCanonical("bin\\cykeillic.exe", currentApp.InstallLocation, out err);

			string args = isUser ? "-isUser" : String.Empty;

			if (err.IsOk)
			{
				// Automatic launches are skipped when the command line contains -.perflogdata;
				// user launches always proceed.
				if (isUser || !(CyApp.Current.ContainsCommandLineArg("-.perflogdata")))
				{
					ProcessStartInfo si = new ProcessStartInfo(keilDialogPath, args);
					Process p = new Process();
					p.Exited += new EventHandler(process_Exited);
					err = CyWinShell.RunAndElevateIfUACEnabled(p, si);
					// Only an automatic launch that started successfully is tracked for closing in
					// Closed; otherwise the process object is released now.
					if (!isUser && err.IsOk)
					{
						lock (m_lock)
						{
							m_processList.Add(p);
						}
					}
					else
					{
						p.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Removes and disposes the process that exited, under the same lock as the list's other
		/// users.
		/// </summary>
		private void process_Exited(object sender, EventArgs e)
		{
			lock (m_lock)
			{
				Process p = sender as Process;

				if (p != null)
				{
					p.Dispose();
					m_processList.Remove(p);
				}
			}
		}

	} //CyToolchainPlugin
}
