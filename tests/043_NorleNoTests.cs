using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Common.Base.Controls;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>The exception dialog opened as the program opens it, under xvfb.</summary>
    [Collection("serial")]
    public class P043_ExceptionCatcherTests
    {
        static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control inner in All(child))
                {
                    yield return inner;
                }
            }
        }

        /// <summary>Plays a key press the way the form's message loop hands it on.</summary>
        class EscapeCatcher : CyExceptionCatcher
        {
            public EscapeCatcher(Exception ex) : base(ex) { }

            public bool Press(Keys key)
            {
                Message msg = new Message();
                return ProcessCmdKey(ref msg, key);
            }
        }

        [Fact]
        public void Opens_showing_the_message_and_collapsed_details()
        {
            Exception ex = new InvalidOperationException("disk is gone");
            using (CyExceptionCatcher dialog = new CyExceptionCatcher(ex))
            {
                dialog.Show();
                Application.DoEvents();

                Assert.Equal("Error Encountered", dialog.Text);
                TextBox[] boxes = All(dialog).OfType<TextBox>().ToArray();
                Assert.Contains(boxes, b => b.Text == Application.ProductName + " has encountered a problem. disk is gone");
                Assert.Contains(boxes, b => b.Text == ex.ToString());
                Assert.True(All(dialog).OfType<CyCollapsibleGroup>().Single().Collapsed);
                dialog.Close();
            }
        }

        [Fact]
        public void Escape_closes_with_cancel_and_other_keys_pass_on()
        {
            using (EscapeCatcher dialog = new EscapeCatcher(new Exception("x")))
            {
                dialog.Show();
                Assert.False(dialog.Press(Keys.A));
                Assert.Equal(DialogResult.None, dialog.DialogResult);
                Assert.True(dialog.Press(Keys.Escape));
                Assert.Equal(DialogResult.Cancel, dialog.DialogResult);
            }
        }
    }
}
