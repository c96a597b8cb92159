using System.Drawing;
using System.Windows.Forms;

public sealed partial class BalloonPopup
{
    // The balloon: a body of lblClose.Left by lblClose.Top below lblTitle.Top, holding the chat control,
    // and a tail below it from lblMin and lbl縮略 down to lblMax; picMax and picMin mark the tail's painted edge.
    void InitializeComponent()
    {
        lblTitle = new Label();
        lblClose = new Label();
        lblMin = new Label();
        lbl縮略 = new Label();
        lblMax = new Label();
        picMax = new PictureBox();
        picMin = new PictureBox();
        SuspendLayout();
        lblTitle.Location = new Point(0, 0);
        lblClose.Location = new Point(264, 256);
        lblMin.Location = new Point(40, 254);
        lbl縮略.Location = new Point(80, 255);
        lblMax.Location = new Point(24, 288);
        picMax.Location = new Point(24, 288);
        picMin.Location = new Point(40, 255);
        foreach (Control marker in new Control[] { lblTitle, lblClose, lblMin, lbl縮略, lblMax, picMax, picMin })
        {
            marker.Size = new Size(1, 1);
            marker.BackColor = Color.Transparent;
            Controls.Add(marker);
        }
        AutoScaleMode = AutoScaleMode.None;
        BackColor = Color.WhiteSmoke;
        ClientSize = new Size(265, 290);
        FormBorderStyle = FormBorderStyle.None;
        ShowInTaskbar = false;
        TopMost = true;
        Text = Shared.Instance.Name;
        ResumeLayout(false);
    }
}
