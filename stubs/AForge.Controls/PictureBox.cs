// Stand-in for the AForge.NET controls library (AForge.Controls.dll), which no package
// registry reachable here serves. infoband's designer uses only Windows Forms PictureBox
// members, so this class adds nothing to them.
namespace AForge.Controls
{
    public class PictureBox : System.Windows.Forms.PictureBox
    {
    }
}
