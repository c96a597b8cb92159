using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

public class BaseForm : Form
{
}

// Field types of BalloonPopup that nothing here fills.
public class NotificationInfo
{
}

public class NotificationListPanel : Panel
{
}

// A clickable image that shows NormalImage, HoverImage or PressedImage as the mouse moves over it and presses it.
public class ImageButton : PictureBox
{
    public Image NormalImage { get; set; }
    public Image HoverImage { get; set; }
    public Image PressedImage { get; set; }

    public void AddActivated(EventHandler handler)
    {
        Click += handler;
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        BackgroundImage = HoverImage;
        base.OnMouseEnter(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        BackgroundImage = NormalImage;
        base.OnMouseLeave(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        BackgroundImage = PressedImage;
        base.OnMouseDown(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        BackgroundImage = HoverImage;
        base.OnMouseUp(e);
    }
}

// A text box that shows a grey placeholder while it is empty and inactive.
public class ChatInput : TextBox
{
    string placeholder = string.Empty;
    bool placeholderShown;

    public bool HasUserText
    {
        get { return !placeholderShown; }
    }

    public void SetPlaceholder(string text)
    {
        placeholder = text;
        SetActive(Focused);
    }

    public void SetActive(bool active)
    {
        if (active && placeholderShown)
        {
            placeholderShown = false;
            Text = string.Empty;
            ForeColor = SystemColors.WindowText;
        }
        else if (!active && Text.Length == 0)
        {
            placeholderShown = true;
            Text = placeholder;
            ForeColor = SystemColors.GrayText;
        }
    }

    protected override void OnGotFocus(EventArgs e)
    {
        SetActive(true);
        base.OnGotFocus(e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
        SetActive(false);
        base.OnLostFocus(e);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        SetActive(true);
        base.OnKeyDown(e);
    }
}

public static class ImageEncoder
{
    public static string ToBase64(Image image, ImageFormat format)
    {
        using (var stream = new MemoryStream())
        {
            image.Save(stream, format);
            return Convert.ToBase64String(stream.ToArray());
        }
    }
}

public static class MemoryUtils
{
    [DllImport("user32.dll")]
    public static extern bool SetForegroundWindow(IntPtr hWnd);

    [DllImport("user32.dll")]
    public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
}
