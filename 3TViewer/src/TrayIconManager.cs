/*
 * Keeps one tray NotifyIcon and its context menu for the whole process, and turns menu clicks into
 * actions on the ClientSession given to Initialize. GetTrayIcon creates the icon and menu on its
 * first call and returns the same instance after that. Initialize stores the session, subscribes
 * to the control start and end events so the icon and tooltip change, and shows the icon. The menu
 * handlers read mdiMain, so Initialize must run before any item is clicked. Several handlers
 * change RootDevice.ActorType and queue a packet through pfAddPacketToSendingQueue with the next
 * sequence number.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

public static class TrayIconManager
{
    /// <summary>
    /// Stays null until the first GetTrayIcon call.
    /// </summary>
    static NotifyIcon icon = null;
    static ClientSession mdiMain = null;

    public static NotifyIcon GetTrayIcon()
    {
        if (icon == null)
        {
            icon = new NotifyIcon();
            icon.Icon = ImageResources.GetIcon1();
            icon.Text = Shared.Instance.Name;
            icon.Visible = true;
            icon.BalloonTipTitle = Shared.Instance.Name;
            // 建立通知區右鍵選單

            ContextMenuStrip cm = new ContextMenuStrip();
            // Its handler 不做事 has an empty body, so clicking this item does nothing.
            cm.Items.Add("3T傳輸視頻檢視器 v", new Bitmap(ImageResources.GetBitmap14()), 不做事);
            cm.Items.Add(new ToolStripSeparator());
            // The casts below find this menu as cm.Items[2], after the title item and a separator;
            // any item inserted above it shifts that index.
            cm.Items.Add("管理者動作(&A)", new Bitmap((ImageResources.GetBitmap22())));
            (cm.Items[2] as ToolStripMenuItem).DropDownItems.Add("登入(&L)...", new Bitmap((ImageResources.GetBitmap18())), 管理者登入);
            (cm.Items[2] as ToolStripMenuItem).DropDownItems.Add("登出(&O)", new Bitmap((ImageResources.GetBitmap19())), 管理者登出);
            // This becomes cm.Items[3], which the next three lines cast to add its submenu.
            cm.Items.Add("一般使用動作(&S)", new Bitmap((ImageResources.GetBitmap15())));
            (cm.Items[3] as ToolStripMenuItem).DropDownItems.Add("登入(&L)...", new Bitmap(ImageResources.GetBitmap18()), 一般使用登入);
            (cm.Items[3] as ToolStripMenuItem).DropDownItems.Add("轉送控制權限(&T)...", new Bitmap(ImageResources.GetBitmap20()), 請求控制);
            (cm.Items[3] as ToolStripMenuItem).DropDownItems.Add("登出(&O)", new Bitmap((ImageResources.GetBitmap19())), 一般使用登出);
            cm.Items.Add(new ToolStripSeparator());
            cm.Items.Add("取得遠端桌面檢視(&V)", new Bitmap((ImageResources.GetBitmap17())), 取得遠端桌面檢視);
            cm.Items.Add("原始畫面模式(&N)", new Bitmap((ImageResources.GetBitmap21())), 原始畫面模式);
            cm.Items.Add(new ToolStripSeparator());
            cm.Items.Add("結束(&X)", new Bitmap((ImageResources.GetBitmap16())), 結束);
            icon.ContextMenuStrip = cm;
        }
        return icon;
    }

    static void 不做事(object sender, EventArgs e)
    {

    }

    static void 管理者登入(object sender, EventArgs e)
    {
        // The dialog opens only when the device is not already Admin, and it is modal.
        if (mdiMain.RootDevice.ActorType != Shared.ActorTypes.Admin)
        {
            Login dlg = new Login();
            dlg.ShowDialog();
            if (dlg.DialogResult == DialogResult.OK)
            {
                mdiMain.RootDevice.ActorType = Shared.ActorTypes.Student;
                mdiMain.RootDevice.AdminName = dlg.GetAdminName();
                mdiMain.RootDevice.AdminPassword = dlg.GetAdminPassword();
                // The packet carries the device ID, TryAdminLogin and account data built from the
                // name and password entered in the dialog.
                mdiMain.pfAddPacketToSendingQueue(new Shared.Packet(mdiMain.RootDevice.ID, 0, Shared.BroadcastTypes.None, Shared.DataTypes.TryAdminLogin, mdiMain.NextSequence(), 0, new Shared.AccountData(mdiMain.RootDevice.ID, dlg.GetAdminName(), dlg.GetAdminPassword()).ToByte()));
            }
        }
    }

    static void 管理者登出(object sender, EventArgs e)
    {
        mdiMain.RootDevice.ActorType = Shared.ActorTypes.Student;
        mdiMain.RootDevice.Name = System.Environment.MachineName;
        // Resets the device name to the machine name and sends TryStudentLogin with the admin name
        // and password kept from the last admin login.
        mdiMain.pfAddPacketToSendingQueue(new Shared.Packet(mdiMain.RootDevice.ID, 0, Shared.BroadcastTypes.None, Shared.DataTypes.TryStudentLogin, mdiMain.NextSequence(), 0, new Shared.AccountData(mdiMain.RootDevice.ID, mdiMain.RootDevice.AdminName, mdiMain.RootDevice.AdminPassword).ToByte()));
    }

    static void 一般使用登入(object sender, EventArgs e)
    {
        // An Agent keeps its type; any other type becomes Student.
        if (mdiMain.RootDevice.ActorType != Shared.ActorTypes.Agent)
        {
            mdiMain.RootDevice.ActorType = Shared.ActorTypes.Student;
        }
    }
    static void 請求控制(object sender, EventArgs e)
    {
        mdiMain.pfTransferControl(null);
    }

    static void 一般使用登出(object sender, EventArgs e)
    {
        mdiMain.RootDevice.ActorType = Shared.ActorTypes.Student;
    }

    static void 取得遠端桌面檢視(object sender, EventArgs e)
    {
        // Allows at most one desktop view; the Closed handler clears the field, so the next click
        // builds a new form.
        if (mdiMain.DesktopView == null)
        {
            mdiMain.DesktopView = new DesktopViewForm(mdiMain);
            mdiMain.DesktopView.Closed += (s, args) => { mdiMain.DesktopView = null; };
            mdiMain.DesktopView.Left = 0;
            // Places the form against the bottom of the working area; a height of 1040 and a form
            // height of 300 give 1040 - 300 + 1 = 741.
            mdiMain.DesktopView.Top = SystemInformation.WorkingArea.Height - mdiMain.DesktopView.Height + 1;
            mdiMain.DesktopView.Show();
            mdiMain.pfAddPacketToSendingQueue(new Shared.Packet(mdiMain.RootDevice.ID, 0, Shared.BroadcastTypes.None, Shared.DataTypes.RequestDesktopView, mdiMain.NextSequence(), 0, null));
        }
    }

    static void 原始畫面模式(object sender, EventArgs e)
    {
        System.Diagnostics.Process process = System.Diagnostics.Process.GetCurrentProcess();
        // Brings the main window of the current process to the foreground, then passes it to
        // ShowWindow.
        MemoryUtils.SetForegroundWindow(process.MainWindowHandle);
        MemoryUtils.ShowWindow(process.MainWindowHandle, 9);
    }

    static void 結束(object sender, EventArgs e)
    {
        Application.Exit();
    }

    public static void Initialize(ClientSession mdi)
    {
        mdiMain = mdi;
        // Events from the session swap the icon and tooltip through the two handlers below.
        mdiMain.OnReceivingControlStart(new EventHandler(z檢視控制開始));
        mdiMain.OnReceivingControlEnd(new EventHandler(z檢視控制結束));
        GetTrayIcon().Visible = true;
    }

    static void z檢視控制開始(Object sender, EventArgs e)
    {
        // The handler uses the icon field directly rather than GetTrayIcon.
        icon.Icon = ImageResources.GetIcon2();
        icon.Text = Shared.Instance.Name + " (使用中)";
    }

    static void z檢視控制結束(Object sender, EventArgs e)
    {
        icon.Icon = ImageResources.GetIcon1();
        icon.Text = Shared.Instance.Name;
    }

    public static void Hide()
    {
        // The icon field stays set after the dispose, so later GetTrayIcon calls return this same
        // instance.
        GetTrayIcon().Visible = false;
        GetTrayIcon().Dispose();
    }
}
