using System.Windows.Forms;

public sealed class QuietWebBrowser : WebBrowser
{
    System.Action waiting;

    public QuietWebBrowser()
    {
        IsWebBrowserContextMenuEnabled = false;
        DocumentCompleted += (s, e) => { var later = waiting; waiting = null; if (later != null) later(); };
    }

    // While the page is still loading, or earlier calls still wait for it, later is kept to run once it has
    // loaded, after those; then this returns true.
    public bool WaitForPage(System.Action later)
    {
        if (waiting == null && ReadyState == WebBrowserReadyState.Complete) return false;
        waiting += later;
        return true;
    }
}
