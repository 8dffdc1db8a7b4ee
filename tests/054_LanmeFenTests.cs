using System;
using System.Linq;
using System.Windows.Forms;
using LanmeFen;
using Xunit;

namespace Tests
{
    [Collection("serial")]
    public class P054_RegistrationTests
    {
        /// <summary>
        /// Runs action on the registration dialog once it is up, from inside its modal loop.
        /// Returns whether a dialog came up while show ran.
        /// </summary>
        static bool WithDialog(Action show, Action<Form> action)
        {
            bool shown = false;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "CyUserRegistrationForm");
                    if (dlg != null && dlg.Visible)
                    {
                        timer.Stop();
                        shown = true;
                        action(dlg);
                        if (dlg.Visible) dlg.Close();
                    }
                };
                timer.Start();
                show();
            }
            return shown;
        }

        static T Find<T>(Form dlg, string name) where T : Control
        {
            return (T)dlg.Controls.Find(name, true).Single();
        }

        [Fact]
        public void DialogStoresUserAndLevel()
        {
            Guid product = Guid.NewGuid();
            CyRegistration.LevelInfo levels = new CyRegistration.LevelInfo();
            levels.AddLevel(CyRegistration.ReportingLevel2, "Usage and project data", "Full");
            levels.AddLevel(CyRegistration.ReportingLevel1, "Tool usage only", "Basic");
            CyRegistration.AddCollectionLevelInfo(product, 3);

            bool shown = WithDialog(
                () => CyRegistration.AutoDisplayDialog(null, "Tool", "1.0", product, "info", levels),
                dlg =>
                {
                    Find<TextBox>(dlg, "m_emailTextBox").Text = "user@example.com";
                    Find<RadioButton>(dlg, "m_level2").Checked = true;
                    Find<Button>(dlg, "m_registerButton").PerformClick();
                });

            Assert.True(shown);
            Assert.Equal("user@example.com", CyRegistration.GetUsername(product));
            Assert.Equal(2, CyRegistration.GetReportingLevel(product));
            Assert.True(CyRegistration.CanGatherAnonymousInfo(product));
            // registered: the automatic dialog stays away
            Assert.False(WithDialog(() => CyRegistration.AutoDisplayDialog(null, "Tool", "1.0", product, "info", levels), dlg => { }));
        }
    }
}
