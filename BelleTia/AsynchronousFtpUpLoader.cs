using System;
using System.IO;
using System.Net;

namespace BelleTia
{
    /// <summary>
    /// One upload: the bytes to store under filename on server ("host:port").
    /// </summary>
    public class FTPTask
    {
        public string server;
        public bool passive;
        public string user;
        public string password;
        public string filename;
        public byte[] data;
        public int tag;

        public FTPTask(string server, bool passive, string user, string password, string filename, byte[] data, int tag)
        {
            this.server = server;
            this.passive = passive;
            this.user = user;
            this.password = password;
            this.filename = filename;
            this.data = data;
            this.tag = tag;
        }
    }

    public class AsynchronousFtpUpLoader
    {
        /// <summary>
        /// Uploads an FTPTask on a thread pool thread. A finished upload shows in the main
        /// window's log; a failure is written to the error log file.
        /// </summary>
        public void FTP(object state)
        {
            FTPTask task = (FTPTask)state;
            try
            {
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + task.server + "/" + task.filename);
                request.Method = WebRequestMethods.Ftp.UploadFile;
                request.Credentials = new NetworkCredential(task.user, task.password);
                request.UsePassive = task.passive;
                request.ContentLength = task.data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(task.data, 0, task.data.Length);
                }
                request.GetResponse().Close();
                MainForm.LogEvent(task.server + "/" + task.filename, 14);
            }
            catch (Exception ex)
            {
                MainForm.LogExceptionToFile(ex);
            }
        }
    }
}
