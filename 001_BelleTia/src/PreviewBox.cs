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
        /// Opens the clip in the system's default player.
        /// </summary>
        public void PlayMedia(int mode)
        {
            Process.Start(FileName);
        }
    }
}
