/*
 * Runs the cykeillic program under mono with -checkRegistered twice. The first run is from the
 * test output folder and must end with error id 10. The second run is from a fresh temporary
 * folder that holds only the program, its config and the base library; there the licence library
 * cannot load, so the run must end with 15 and a message on stderr. The second test builds the
 * registration dialog by reflection inside a unit-test app and sends its message boxes to a
 * recorder. It then checks the computer id and clicks add with an invented code, which must bring
 * exactly one refusal message and leave no products listed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.CyKeilLic;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>cykeillic: the licence check reports unregistered, and the registration dialog refuses a code.</summary>
    [Collection("serial")]
    public class P036_KeilLicenceTests
    {
        /// <summary>
        /// Registered as an unattended display, this collects the summary of every message the
        /// dialog raises instead of showing it, and answers OK so the calling code carries on;
        /// Write drops log text.
        /// </summary>
        class Recorder : CyStsMsgDisp
        {
            public readonly List<string> Shown = new List<string>();
            public override CyDialogResult DisplayMsg(CyStsMsgMgr mgr, string module, CyStsMsg msg, string summary, string desc) { Shown.Add(summary); return CyDialogResult.OK; }
            public override void Write(string msg, CyStsMsgLevel level) { }
        }

        [Fact]
        public void CheckRegisteredReportsNotRegistered()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cykeillic.exe");
            string stdOut, stdErr;
            // EscapeArgument keeps the executable path one argument even if the output folder has
            // spaces; the returned CyErr's ErrorId is what the assertions compare, and stdout and
            // stderr are captured for the second run's check.
            CyErr err = CyProcess.RunProcess("mono", CyProcess.EscapeArgument(exe) + " -checkRegistered", out stdOut, out stdErr);
            Assert.Equal(10, err.ErrorId);   // the Keil plug-in opens the dialog on 10 (and 15)

            // Without the Keil licence library the check cannot answer: 15, never registered.
            string dir = Path.Combine(Path.GetTempPath(), "p036-" + Guid.NewGuid().ToString("N"));
            // The GUID in the folder name keeps each run apart, and copying only these three files
            // is what leaves the licence library out.
            Directory.CreateDirectory(dir);
            try
            {
                foreach (string name in new[] { "cykeillic.exe", "cykeillic.exe.config", "NorleNo.Common.Base.dll" })
                {
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), Path.Combine(dir, name));
                }
                err = CyProcess.RunProcess("mono", CyProcess.EscapeArgument(Path.Combine(dir, "cykeillic.exe")) + " -checkRegistered", out stdOut, out stdErr);
                Assert.Equal(15, err.ErrorId);
                Assert.Contains("KeilLicense.dll cannot be loaded", stdErr);
            }
            finally
            {
                // Deleting recursively in finally removes the folder and its copies even when an
                // assertion above fails.
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void DialogShowsTheComputerIdAndRefusesALicenceCode()
        {
            using (CyApp app = CyApp.CreateUnitTestApp())
            {
                Recorder shown = new Recorder();
                // The recorder is added before the dialog is built, so a message raised while it
                // opens would also be caught; the Assert.Empty below relies on that.
                CyApp.CurrentMsgMgr.AddUnattenedDisplay(shown);
                // The dialog is looked up by its full name in the loader's assembly and built with
                // a new loader and an empty string as constructor arguments.
                Type dialogType = typeof(CyKeilDllLoader).Assembly.GetType("NorleNo.Common.ProjMgmt.CyKeilLic.CyKeilRegistrationDialog");
                using (Form dialog = (Form)Activator.CreateInstance(dialogType, new CyKeilDllLoader(), string.Empty))
                {
                    dialog.Show();
                    // DoEvents lets the shown form finish loading so the computer id box is filled
                    // before it is read.
                    Application.DoEvents();
                    // Find with searchAllChildren true looks inside nested containers; indexing
                    // [0] throws if the name is missing.
                    TextBox cid = (TextBox)dialog.Controls.Find("m_CIDTextBox", true)[0];
                    TextBox code = (TextBox)dialog.Controls.Find("m_addLICTextBox", true)[0];
                    Button add = (Button)dialog.Controls.Find("m_addLICButton", true)[0];
                    // Two groups of five upper-case hex digits joined by a hyphen, for example
                    // "0A1B2-C3D4E".
                    Assert.Matches("^[0-9A-F]{5}-[0-9A-F]{5}$", cid.Text);
                    Assert.Empty(shown.Shown);

                    code.Text = "ABCDE-12345-FGHIJ-67890-KLMNO";
                    Assert.True(add.Enabled);   // adding needs elevation: the tests run as root
                    add.PerformClick();
                    // Assert.Single fails unless the click raised exactly one message, and its
                    // summary must hold the refusal text.
                    Assert.Contains("Unable to register your license number: the licence code was refused", Assert.Single(shown.Shown));
                    Assert.Equal("ABCDE-12345-FGHIJ-67890-KLMNO", code.Text);   // nothing was added: the code stays, no product is listed
                    CyErr err;
                    using (CyKeilDllLoader loader = new CyKeilDllLoader())
                    {
                        // A second, separate loader is asked for the product list after the click;
                        // it must be empty with an OK error.
                        Assert.Empty(loader.GetAllProducts(out err));
                    }
                    // err was set by GetAllProducts inside the using block and is checked after
                    // that loader has been disposed.
                    Assert.True(err.IsOk);
                }
            }
        }
    }
}
