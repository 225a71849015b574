using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace BelleTia
{
    /// <summary>
    /// The clip tile's picture. It holds the clip's details and plays the clip.
    /// </summary>
    public class PreviewBox : PictureBox
    {
        public int Duration;
        public string FileName = "";
        public DateTime CreatedDate = DateTime.MinValue;
        private bool bSelect = false;

        public new bool Select {
            get {
                return bSelect;
            }
            set {
                bSelect = value;
            }
        }

        public bool Selected { get { return bSelect; } }

        /// <summary>
        /// Opens the clip in the system's default player; on Linux that is reached through
        /// xdg-open, since Mono's shell execute does not open documents.
        /// </summary>
        public void PlayMedia(int mode)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start("xdg-open", "\"" + FileName + "\"");
            else
                Process.Start(FileName);
        }
    }
}
