/*
 * Test helpers for driving WinForms windows without a person: Dialogs polls the open forms on a
 * WinForms timer and answers every new modal one, while Ui prepares folders, opens the main
 * window, reads controls and private fields by reflection, and starts and stops helper server
 * processes. The timer ticks only while messages are pumped, through Pump, a modal loop or the
 * program's own loop, so tests pump while waiting for dialogs. Server waits for a TCP connection
 * before returning, and Stop waits for the process to end, so callers can rely on the port being
 * up or free.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BelleTia.Tests
{
    /// <summary>
    /// Answers each modal window that opens while a test runs: a message box gets Reply and its
    /// text is kept in Messages; any other dialog is handed to OnDialog.
    /// </summary>
    sealed class Dialogs : IDisposable
    {
        /// <summary>
        /// Found by name among MessageBox's non-public nested types; if there is none this is null,
        /// no form's type matches it, and message boxes go to OnDialog instead.
        /// </summary>
        static readonly Type MessageBoxForm = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic);
        public readonly List<string> Messages = new List<string>();
        public DialogResult Reply = DialogResult.OK;
        public Action<Form> OnDialog = form => form.Close();
        /// <summary>
        /// Forms already answered; without it a dialog still open at the next tick, 200 ms later,
        /// would be answered again and its text recorded twice.
        /// </summary>
        readonly List<Form> seen = new List<Form>();
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };

        public Dialogs()
        {
            timer.Tick += Answer;
            timer.Start();
        }

        void Answer(object sender, EventArgs e)
        {
            // The open forms are copied first because answering a form can close it and change
            // Application.OpenForms during the loop.
            foreach (Form form in new ArrayList(Application.OpenForms))
            {
                if (!form.Modal || seen.Contains(form))
                    continue;
                seen.Add(form);
                if (form.GetType() == MessageBoxForm)
                {
                    lock (Messages)
                        Messages.Add((string)Ui.Get(form, "msgbox_text"));
                    // BeginInvoke defers the answer until this tick returns; setting DialogResult
                    // on a modal form ends its modal loop with that result.
                    form.BeginInvoke(new Action(() => form.DialogResult = Reply));
                }
                else
                    form.BeginInvoke(new Action(() => OnDialog(form)));
            }
        }

        public bool Shown(string text)
        {
            lock (Messages)
                return Messages.Contains(text);
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    static class Ui
    {
        public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        public static string Root([CallerFilePath] string file = "")
        {
            // CallerFilePath gives the compile-time path of this file, so for
            // tests/BelleTia.Tests/Ui.cs the directory tests/BelleTia.Tests plus two ".." steps is
            // the repository root that holds stubs.
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));
        }

        /// <summary>Pumps messages until the condition holds or the time runs out.</summary>
        public static bool Pump(Func<bool> until, int ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!until() && sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // The condition is checked once more after the loop, so one that became true during
            // the last sleep is still reported as true.
            return until();
        }

        /// <summary>
        /// Makes the video folder beside the program hold just these clips, each with some
        /// bytes, and returns its path.
        /// </summary>
        public static string Video(params string[] clips)
        {
            string video = Path.Combine(Bin, "video");
            if (Directory.Exists(video))
                Directory.Delete(video, true);
            Directory.CreateDirectory(video);
            foreach (string clip in clips)
                File.WriteAllBytes(Path.Combine(video, clip), new byte[] { 0, 0, 0, 8, 102, 114, 101, 101, 1, 2, 3 });
            return video;
        }

        /// <summary>Opens the main window as the program starts it, run from its own folder.</summary>
        public static MainForm Open()
        {
            Environment.CurrentDirectory = Bin;
            MainForm form = new MainForm();
            form.Show();
            // The condition never holds, so this just pumps messages for 300 ms to let the window
            // finish loading.
            Pump(() => false, 300);
            return form;
        }

        public static List<PreviewButton> Tiles(Form form)
        {
            List<PreviewButton> tiles = new List<PreviewButton>();
            foreach (Control tile in form.Controls.Find("PreviewButton", true))
                tiles.Add((PreviewButton)tile);
            // Sorting by file name with an ordinal comparison gives tests a fixed order that does
            // not depend on the layout.
            tiles.Sort((a, b) => string.Compare(a.FileName, b.FileName, StringComparison.Ordinal));
            return tiles;
        }

        /// <summary>The log's rows, newest first, as "type|item|time".</summary>
        public static List<string> Log(Form form)
        {
            List<string> rows = new List<string>();
            foreach (ListViewItem row in Find<ListView>(form, "listLog").Items)
            {
                List<string> cells = new List<string>();
                foreach (ListViewItem.ListViewSubItem cell in row.SubItems)
                    cells.Add(cell.Text);
                rows.Add(string.Join("|", cells));
            }
            return rows;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all nested controls; when no control has the name, indexing the empty
            // result throws.
            return (T)parent.Controls.Find(name, true)[0];
        }

        public static object Get(object target, string field)
        {
            // Walks up the base types because a field looked up with NonPublic on a derived type
            // does not include private fields declared on its base classes.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
                if (f != null)
                    return f.GetValue(target);
            }
            throw new MissingFieldException(field);
        }

        public static object Call(Type type, string method, object target, params object[] args)
        {
            // The method is looked up on the given type, so Press finds the protected OnMouseDown
            // declared on Control even for a derived control; a missing name makes GetMethod
            // return null and the call throw.
            return type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Invoke(target, args);
        }

        /// <summary>A left mouse press at (x, y), as the control receives it.</summary>
        public static void Press(Control control, int x, int y)
        {
            Call(typeof(Control), "OnMouseDown", control, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        public static string TempFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(path);
            return path;
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Port 0 lets the system pick an unused port; the listener is stopped so the server
            // can bind the number it reports.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Starts a server and waits until it accepts connections on the port.</summary>
        public static Process Server(string file, string args, int port)
        {
            Process server = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false });
            // Retries a connection every pump step for up to 15 seconds and fails the test with
            // the command line if none is accepted.
            Assert.True(Pump(() =>
            {
                try { using (new TcpClient("127.0.0.1", port)) return true; }
                catch (SocketException) { return false; }
            }, 15000), "server did not start: " + file + " " + args);
            return server;
        }

        public static void Stop(Process server)
        {
            if (!server.HasExited)
                server.Kill();
            server.WaitForExit();
        }

        /// <summary>Writes an executable shell script.</summary>
        public static void Script(string path, string body)
        {
            File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
            // chmod makes the file runnable, and waiting for it ensures the script can be started
            // as soon as this returns.
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
        }
    }
}
