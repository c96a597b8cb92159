using System.Windows.Forms;

public sealed class QuietWebBrowser : WebBrowser
{
    public QuietWebBrowser()
    {
        IsWebBrowserContextMenuEnabled = false;
    }
}
