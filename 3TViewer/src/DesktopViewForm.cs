using System.Drawing;
using System.Windows.Forms;

// A small window that shows the newest remote desktop frame.
public class DesktopViewForm : Form
{
    readonly PictureBox picture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };

    public DesktopViewForm(ClientSession session)
    {
        Controls.Add(picture);
        Text = "遠端桌面檢視";
        ClientSize = new Size(320, 240);
        StartPosition = FormStartPosition.Manual;
        ShowInTaskbar = false;
    }

    public Image Frame
    {
        get { return picture.Image; }
        set
        {
            var old = picture.Image;
            picture.Image = value;
            if (old != null) old.Dispose();
        }
    }
}
