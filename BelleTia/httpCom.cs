using System;
using System.Net;

namespace BelleTia
{
    /// <summary>
    /// Sends a request to the registration server and keeps its answer.
    /// </summary>
    public class httpCom
    {
        private const string URL = "http://register.example/register?product=BelleTia";
        private string returned = "";

        /// <summary>
        /// The string, which starts with "&amp;", continues the server address's query. Returns
        /// true when an answer came back, false when sending failed.
        /// </summary>
        public bool sendString(string s)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    returned = client.DownloadString(URL + s);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string httpReturned()
        {
            return returned;
        }
    }
}
