using System;
using System.Windows.Forms;
using System.Threading;

namespace DalveZa
{
    static class Program
    {
        private static Mutex mutex = null;
        
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            //First Check to See if another instance of the app is running.

            const string appName = "trackrupUpdater";
            bool createdNew;

            // The named mutex stays held until Application.Run returns, so a second launch gets
            // createdNew false and exits.
            using (mutex = new Mutex(true, appName, out createdNew))
            {
                if (!createdNew)
                {
                    //app is already running! Exiting the application  
                    MessageBox.Show("Another updater already running", "ERROR!");
                    return;
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FormMain());
            }
        }

        public static void SendMess()
        {
            string workingDirectory = Environment.CurrentDirectory;
            string directoryName = System.IO.Directory.GetParent(workingDirectory).FullName;
            // Dispose closes the new empty marker file at once; it goes one level above the
            // current directory.
            System.IO.File.Create(directoryName + "\\trackrupdater.done").Dispose();
        }
    }
}
