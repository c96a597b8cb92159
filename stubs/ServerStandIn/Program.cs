// STAND-IN: a plain stand-in for the classroom server that commands the student machines; that server
// can't be had and is not rebuilt. It speaks the viewer's wire (each packet: its length, then
// Packet.ToByte()), logs the viewers in, routes their packets, and sends the viewer packets typed on its console.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Shared;

static class Program
{
    const int OwnDevice = 1000;
    const string Usage = "usage: start N | end N | chat N text | request N requester|header|content | screen N | cancel N requestId";
    static readonly Dictionary<int, Stream> viewers = new Dictionary<int, Stream>();
    static string adminName, adminPassword;
    static int lastViewer, lastRequest;
    static ushort sequence;

    static void Main(string[] args)
    {
        if (args.Length != 3)
        {
            Console.WriteLine("usage: ServerStandIn.exe port adminName adminPassword");
            return;
        }
        adminName = args[1];
        adminPassword = args[2];
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine("listening on " + listener.LocalEndpoint + "; " + Usage);
        new Thread(() => { while (true) { var client = listener.AcceptTcpClient(); new Thread(() => Serve(client.GetStream())) { IsBackground = true }.Start(); } }) { IsBackground = true }.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
            Command(line.Trim().Split(new[] { ' ' }, 3));
    }

    static void Command(string[] words)
    {
        int viewer;
        if (words.Length < 2 || !int.TryParse(words[1], out viewer))
        {
            Console.WriteLine(Usage);
            return;
        }
        var text = words.Length > 2 ? words[2] : "";
        var parts = text.Split('|');
        int requestId;
        if (words[0] == "start") Send(viewer, DataTypes.ControlStart, null);
        else if (words[0] == "end") Send(viewer, DataTypes.ControlEnd, null);
        else if (words[0] == "chat") Send(viewer, DataTypes.ChatMessage, new ChatData(OwnDevice, "Server", null, text).ToByte());
        else if (words[0] == "request" && parts.Length == 3)
        {
            Send(viewer, DataTypes.MemberRequest, new RequestData(OwnDevice, ++lastRequest, parts[0], parts[1], parts[2]).ToByte());
            Console.WriteLine("sent request " + lastRequest);
        }
        else if (words[0] == "screen") Send(viewer, DataTypes.ScreenRequest, null);
        else if (words[0] == "cancel" && int.TryParse(text, out requestId))
            Send(viewer, DataTypes.Notification, new Notification(NotificationsTypes.RequestCancelled, requestId).ToByte());
        else Console.WriteLine(Usage);
    }

    static void Send(int viewer, DataTypes type, byte[] data)
    {
        Stream stream;
        lock (viewers) viewers.TryGetValue(viewer, out stream);
        if (stream == null) Console.WriteLine("no viewer " + viewer);
        else Write(stream, new Packet(OwnDevice, viewer, BroadcastTypes.Route, type, ++sequence, 0, data));
    }

    static void Write(Stream stream, Packet packet)
    {
        var bytes = packet.ToByte();
        lock (stream)
        {
            stream.Write(BitConverter.GetBytes(bytes.Length), 0, 4);
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    static byte[] ReadExactly(Stream stream, int count)
    {
        var buffer = new byte[count];
        for (int read = 0, n; read < count; read += n)
            if ((n = stream.Read(buffer, read, count - read)) == 0)
                throw new EndOfStreamException();
        return buffer;
    }

    static void Serve(Stream stream)
    {
        int number = 0;
        try
        {
            while (true)
            {
                var packet = new Packet(ReadExactly(stream, BitConverter.ToInt32(ReadExactly(stream, 4), 0)));
                Console.WriteLine("from " + packet.SenderId + ": " + packet.DataType + " to " + packet.RecipientId + Describe(packet));
                if (packet.DataType == DataTypes.TryStudentLogin && number == 0)
                {
                    number = Interlocked.Increment(ref lastViewer);
                    lock (viewers) viewers[number] = stream;
                }
                if (packet.BroadcastType == BroadcastTypes.Route) Pass(packet, id => id == packet.RecipientId);
                else if (packet.BroadcastType == BroadcastTypes.Broadcast) Pass(packet, id => id != number);
                else if (packet.DataType == DataTypes.TryStudentLogin)
                    Write(stream, Answer(DataTypes.TryStudentLogin, number, true));
                else if (packet.DataType == DataTypes.TryAdminLogin)
                {
                    var account = new AccountData(packet.Payload);
                    Write(stream, Answer(DataTypes.TryAdminLogin, number, account.Username == adminName && account.Password == adminPassword));
                }
                else if (packet.DataType == DataTypes.RequestDesktopView)
                    Write(stream, new Packet(0, number, BroadcastTypes.None, DataTypes.RequestDesktopView, ++sequence, 0, CaptureScreen()));
            }
        }
        catch (IOException)
        {
            Console.WriteLine("viewer " + number + " left");
            lock (viewers) viewers.Remove(number);
        }
    }

    static Packet Answer(DataTypes type, int number, bool responce)
    {
        return new Packet(0, number, BroadcastTypes.None, type, ++sequence, 0, new Ack(0) { Responce = responce, RecipientId = number }.ToByte());
    }

    static void Pass(Packet packet, Func<int, bool> to)
    {
        List<Stream> targets;
        lock (viewers) targets = viewers.Where(v => to(v.Key)).Select(v => v.Value).ToList();
        foreach (var target in targets) Write(target, packet);
    }

    static string Describe(Packet packet)
    {
        if (packet.Payload == null) return "";
        switch (packet.DataType)
        {
            case DataTypes.TryAdminLogin:
            case DataTypes.TryStudentLogin:
                return " (account " + new AccountData(packet.Payload).Username + ")";
            case DataTypes.ChatMessage:
                return " (chat " + new ChatData(packet.Payload).Content + ")";
            case DataTypes.RequestDesktopView:
                using (var frame = Image.FromStream(new MemoryStream(packet.Payload)))
                    return " (frame " + frame.Width + "x" + frame.Height + ")";
            case DataTypes.TransferControl:
                return " (to device " + BitConverter.ToInt32(packet.Payload, 0) + ")";
            case DataTypes.Notification:
                return " (request " + new Notification(packet.Payload).RequestId + " cancelled)";
            default:
                return " (" + packet.Payload.Length + " bytes)";
        }
    }

    static byte[] CaptureScreen()
    {
        var bounds = Screen.PrimaryScreen.Bounds;
        using (var screen = new Bitmap(bounds.Width, bounds.Height))
        using (var png = new MemoryStream())
        {
            using (var graphics = Graphics.FromImage(screen))
                graphics.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            screen.Save(png, ImageFormat.Png);
            return png.ToArray();
        }
    }
}
