/*
 * Shows a popup form that hosts a ChatControl for one session slot, with the window clipped to a
 * non-rectangular shape taken from the positions of its designer labels. The constructor runs
 * InitializeComponent first, because the clip shape reads those label coordinates. It then builds
 * the ChatControl from the same session, id and name arguments and exposes it through Item.
 * OnPaint adds one dark gray line between picMax and picMin.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

public sealed partial class BalloonPopup : BaseForm
{
    bool isMouseDown;
    bool isDragging;
    public ClientSession Owner;
    public int Slot;
    public ChatControl Item;
    public NotificationInfo Info;
    EventHandler closedHandler;
    int showCount;
    EventHandler clickHandler;
    IContainer components;
    ToolTip toolTip;
    ChatControl chatControl;
    NotificationListPanel notificationListPanel;
    ImageButton imageButton1;
    ImageButton imageButton2;
    ImageButton imageButton3;
    PictureBox pictureBox1;
    Label label1;
    PictureBox pictureBox2;
    Label label2;
    Label lblMin;
    Label lblMax;
    Label lblClose;
    Label lbl縮略;
    PictureBox pictureBox3;
    PictureBox pictureBox4;
    PictureBox pictureBox5;
    PictureBox picMax;
    PictureBox pictureBox6;
    PictureBox pictureBox7;
    PictureBox picMin;
    Label label3;
    Label lblTitle;
    Point mouseOffset = new Point(0, 0);

    public BalloonPopup(ClientSession mdi, int DataID, string IP_PC名稱)
    {
        InitializeComponent();
        GraphicsPath gp = new GraphicsPath();
        try
        {
            // Rectangle takes x, y, width, height, so lblClose's Left and Top act as a width and a
            // height here; for example, lblTitle.Top 10 and lblClose at (300, 200) give a
            // rectangle from x 0 to 300 and from y 10 to 210.
            gp.AddRectangle(new Rectangle(0, lblTitle.Top, lblClose.Left, lblClose.Top));
            // The four corners come from the lbl縮略, lblMax and lblMin positions and are added as a
            // second figure of the same path.
            gp.AddPolygon(new Point[]{new Point(lblMin.Left,lbl縮略.Top),new Point(lbl縮略.Left,lbl縮略.Top),new Point(lblMax.Left,lblMax.Top),new Point(lblMin.Left,lblMin.Top+1)});
            this.Region = new Region(gp);
        }
        finally
        {
            // The path is disposed even if building the shape throws.
            gp.Dispose();
        }

        Owner = mdi;
        Slot = DataID;
        chatControl = new ChatControl(mdi, DataID, IP_PC名稱);
        // The control sits at (2, 4) inside the form, and Item refers to this same instance.
        chatControl.Location = new Point(2, 4);
        Controls.Add(chatControl);
        Item = chatControl;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        Graphics g = e.Graphics;
        Pen pen1 = new Pen(Color.DarkGray, 1);
        // Height - 1 puts the start on the last pixel row of picMax, so the line runs from
        // picMax's bottom-left corner to picMin's top-left corner.
        g.DrawLine(pen1, picMax.Left, picMax.Top + picMax.Height - 1, picMin.Left, picMin.Top);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    Point formLocation = new Point(0, 0);

}
