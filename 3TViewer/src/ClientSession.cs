using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Shared;

// The main window: the link to the classroom server and the chat panels of the member requests.
// Each packet crosses the TCP link as its length, then Packet.ToByte().
public class ClientSession : Form
{
    public ClientInfo RootDevice = new ClientInfo { Name = Environment.MachineName, ActorType = ActorTypes.Student };
    public DesktopViewForm DesktopView;
    readonly string serverAddress;
    readonly int serverPort;
    readonly BlockingCollection<Packet> sendingQueue = new BlockingCollection<Packet>();
    readonly FlowLayoutPanel requests = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
    readonly Dictionary<int, BalloonPopup> popups = new Dictionary<int, BalloonPopup>();
    readonly System.Windows.Forms.Timer screenTimer = new System.Windows.Forms.Timer { Interval = 1000 };
    readonly Queue<Packet> postponed = new Queue<Packet>();
    EventHandler controlStart, controlEnd;
    TcpClient connection;
    int sequence;
    bool receiving;

    public ClientSession(string serverAddress, int serverPort)
    {
        this.serverAddress = serverAddress;
        this.serverPort = serverPort;
        Text = Instance.Name;
        Icon = ImageResources.GetIcon1();
        ClientSize = new Size(540, 520);
        Controls.Add(requests);
        CreateHandle();
        screenTimer.Tick += (sender, e) => SendScreens();
        screenTimer.Start();
        pfAddPacketToSendingQueue(new Packet(0, 0, BroadcastTypes.None, DataTypes.TryStudentLogin, NextSequence(), 0, new AccountData(0, RootDevice.Name, null).ToByte()));
        new Thread(Run) { IsBackground = true }.Start();
    }

    public void pfAddPacketToSendingQueue(Packet packet)
    {
        if (!sendingQueue.IsAddingCompleted) sendingQueue.Add(packet);
    }

    public void SendData(Data data)
    {
        pfAddPacketToSendingQueue(data);
    }

    public ushort NextSequence()
    {
        return (ushort)Interlocked.Increment(ref sequence);
    }

    public void pfTransferControl(ClientInfo target)
    {
        pfAddPacketToSendingQueue(new Packet(RootDevice.ID, 0, BroadcastTypes.None, DataTypes.TransferControl, NextSequence(), 0, BitConverter.GetBytes(target == null ? 0 : target.ID)));
    }

    public void OnReceivingControlStart(EventHandler handler)
    {
        controlStart += handler;
    }

    public void OnReceivingControlEnd(EventHandler handler)
    {
        controlEnd += handler;
    }

    public void StopScreen(ClientInfo client)
    {
        client.IsCameraOn = false;
        client.IsScreenFromRequest = false;
    }

    void Run()
    {
        try
        {
            connection = new TcpClient(serverAddress, serverPort);
            var stream = connection.GetStream();
            new Thread(() => Read(stream)) { IsBackground = true }.Start();
            foreach (var packet in sendingQueue.GetConsumingEnumerable())
            {
                var bytes = packet.ToByte();
                stream.Write(BitConverter.GetBytes(bytes.Length), 0, 4);
                stream.Write(bytes, 0, bytes.Length);
            }
        }
        catch (Exception e) when (e is SocketException || e is IOException || e is ObjectDisposedException)
        {
            Fail(e);
        }
    }

    void Read(Stream stream)
    {
        try
        {
            while (true)
            {
                var packet = new Packet(ReadExactly(stream, BitConverter.ToInt32(ReadExactly(stream, 4), 0)));
                BeginInvoke(new Action<Packet>(Receive), packet);
            }
        }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
        {
            Fail(e);
        }
    }

    // The server can't be reached or the link dropped: nothing more is queued, and the tray icon says so.
    // After Dispose (which completes the queue) it stays quiet.
    void Fail(Exception e)
    {
        if (sendingQueue.IsAddingCompleted) return;
        BeginInvoke(new Action(() =>
        {
            if (sendingQueue.IsAddingCompleted) return;
            sendingQueue.CompleteAdding();
            var icon = TrayIconManager.GetTrayIcon();
            icon.BalloonTipText = "與伺服器 " + serverAddress + ":" + serverPort + " 的連線失敗：" + e.Message;
            icon.BalloonTipIcon = ToolTipIcon.Error;
            icon.ShowBalloonTip(10000);
        }));
    }

    static byte[] ReadExactly(Stream stream, int count)
    {
        var buffer = new byte[count];
        for (int read = 0, n; read < count; read += n)
            if ((n = stream.Read(buffer, read, count - read)) == 0)
                throw new EndOfStreamException();
        return buffer;
    }

    // The chat controls call Application.DoEvents, which can hand in the next packet before this one is done:
    // that one waits in the queue and is handled after it, in the order received.
    void Receive(Packet packet)
    {
        postponed.Enqueue(packet);
        if (receiving) return;
        receiving = true;
        try
        {
            while (postponed.Count > 0) Handle(postponed.Dequeue());
        }
        finally
        {
            receiving = false;
        }
    }

    void Handle(Packet packet)
    {
        var panel = FindPanel(p => p.Client.ID == packet.SenderId);
        BalloonPopup popup;
        switch (packet.DataType)
        {
            case DataTypes.TryStudentLogin:
                RootDevice.ID = new Ack(packet.Payload).RecipientId;
                break;
            case DataTypes.TryAdminLogin:
                if (new Ack(packet.Payload).Responce)
                {
                    RootDevice.ActorType = ActorTypes.Admin;
                    RootDevice.Name = RootDevice.AdminName;
                }
                break;
            case DataTypes.ControlStart:
                if (controlStart != null) controlStart(this, EventArgs.Empty);
                break;
            case DataTypes.ControlEnd:
                if (controlEnd != null) controlEnd(this, EventArgs.Empty);
                break;
            case DataTypes.RequestDesktopView:
                if (DesktopView != null) DesktopView.Frame = Image.FromStream(new MemoryStream(packet.Payload));
                break;
            case DataTypes.MemberRequest:
                var request = new RequestData(packet.Payload);
                var client = new ClientInfo { ID = packet.SenderId, Name = request.Requester, MemberRequest = request };
                RootDevice.Clients.Add(client);
                var requestPanel = new ChatPanel(this, client);
                requests.Controls.Add(requestPanel);
                requestPanel.ShowRequest(request);
                break;
            case DataTypes.ChatMessage:
                var chat = new ChatData(packet.Payload);
                if (panel != null)
                {
                    panel.ShowChatData(chat.From, chat);
                    break;
                }
                if (!popups.TryGetValue(packet.SenderId, out popup) || popup.IsDisposed)
                {
                    popups[packet.SenderId] = popup = new BalloonPopup(this, packet.SenderId, chat.From);
                    popup.Show();
                }
                popup.Item.ShowChatMessage(chat.From, chat);
                break;
            case DataTypes.Typing:
                if (panel != null) panel.TouchActivity();
                else if (popups.TryGetValue(packet.SenderId, out popup) && !popup.IsDisposed) popup.Item.MarkActivity();
                break;
            case DataTypes.Notification:
                var notification = new Notification(packet.Payload);
                var cancelled = FindPanel(p => p.Client.MemberRequest != null && p.Client.MemberRequest.RequestId == notification.RequestId);
                if (notification.Type == NotificationsTypes.RequestCancelled && cancelled != null)
                {
                    cancelled.Client.IsDisconnected = true;
                    cancelled.SetInputEnabled(false);
                    cancelled.ShowMessage(false, cancelled.Client.Name, "請求已取消", true);
                }
                break;
            case DataTypes.ScreenRequest:
                var viewer = RootDevice.Clients.FirstOrDefault(packet.SenderId);
                if (viewer == null) RootDevice.AddClient(viewer = new ClientInfo { ID = packet.SenderId });
                viewer.IsCameraOn = viewer.IsScreenFromRequest = true;
                break;
        }
    }

    ChatPanel FindPanel(Func<ChatPanel, bool> match)
    {
        return requests.Controls.OfType<ChatPanel>().LastOrDefault(match);
    }

    void SendScreens()
    {
        var viewers = RootDevice.Clients.Items.Where(c => c.IsCameraOn && c.IsScreenFromRequest).ToArray();
        if (viewers.Length == 0) return;
        var bounds = Screen.PrimaryScreen.Bounds;
        using (var screen = new Bitmap(bounds.Width, bounds.Height))
        using (var png = new MemoryStream())
        {
            using (var graphics = Graphics.FromImage(screen))
                graphics.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            screen.Save(png, ImageFormat.Png);
            var frame = png.ToArray();
            foreach (var viewer in viewers)
                pfAddPacketToSendingQueue(new Packet(RootDevice.ID, viewer.ID, BroadcastTypes.Route, DataTypes.RequestDesktopView, NextSequence(), 0, frame));
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            screenTimer.Dispose();
            sendingQueue.CompleteAdding();
            if (connection != null) connection.Close();
        }
        base.Dispose(disposing);
    }
}
