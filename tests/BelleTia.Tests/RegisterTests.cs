/*
 * Drives the main window's Register menu against a local python server reached through the default
 * web proxy, and checks what each click shows. Dialogs answers each message box and hands the
 * register window to the handler, which records the message count after every click.
 */
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace BelleTia.Tests
{
    public class RegisterTests
    {
        [Fact]
        public void Register_AsksForEachFieldThenShowsTheServersAnswer()
        {
            int port = Ui.FreePort();
            Process standin = Ui.Server("python3", "\"" + Ui.Root() + "/stubs/standin.py\" \"" + Ui.TempFolder() + "\" " + port, port);
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // Routing every WebRequest through this port lets the local server answer the
            // registration request; the earlier proxy is restored in finally.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            try
            {
                Ui.Video();
                using (Dialogs dialogs = new Dialogs())
                using (MainForm form = Ui.Open())
                {
                    // Message counts after each of the four clicks: email missing, code blank,
                    // both filled, and server stopped.
                    int[] counts = new int[4];
                    bool stayedOpen = false;
                    // The handler runs on the register window through BeginInvoke, so each
                    // PerformClick and the counts after it happen inside that window's modal loop.
                    dialogs.OnDialog = register =>
                    {
                        Button send = Ui.Find<Button>(register, "button2");
                        Ui.Find<TextBox>(register, "txtReg").Text = "ABC123";
                        send.PerformClick();
                        counts[0] = dialogs.Messages.Count;
                        Ui.Find<TextBox>(register, "txtEmail").Text = "me@example.com";
                        Ui.Find<TextBox>(register, "txtReg").Text = "  ";
                        send.PerformClick();
                        counts[1] = dialogs.Messages.Count;
                        Ui.Find<TextBox>(register, "txtReg").Text = "ABC123";
                        send.PerformClick();
                        counts[2] = dialogs.Messages.Count;
                        // The last click, with the server gone, must add no message and leave the
                        // window open; Stop skips Kill once the process has exited, so the call in
                        // finally only waits.
                        Ui.Stop(standin);
                        send.PerformClick();
                        counts[3] = dialogs.Messages.Count;
                        stayedOpen = register.Visible;
                        register.Close();
                    };
                    // The asserts follow at once, so they rely on this click returning only after
                    // the handler has closed the register window.
                    form.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Register").PerformClick();

                    Assert.Equal("We need your email address to register, please try again.", dialogs.Messages[0]);
                    Assert.Equal("We need your registration code we emailed you to register, please try again.", dialogs.Messages[1]);
                    Assert.Equal(new[] { 1, 2 }, counts.Take(2));
                    Assert.True(counts[2] > 2);
                    Assert.All(dialogs.Messages.Skip(2), m => Assert.Equal("Registered: REGISTERFAILED", m));
                    Assert.Equal(counts[2], counts[3]);
                    Assert.True(stayedOpen);
                }
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
                Ui.Stop(standin);
            }
        }
    }
}
