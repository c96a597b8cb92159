using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Shared;
using Xunit;

// The viewer as Program joins it (a ClientSession given to TrayIconManager), against a server that the test owns.
public sealed class ViewerTests : IDisposable
{
    const int Teacher = 1000;
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    readonly BlockingCollection<Packet> received = new BlockingCollection<Packet>();
    readonly ClientSession session;
    NetworkStream stream;

    public ViewerTests()
    {
        listener.Start();
        session = new ClientSession("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        TrayIconManager.Initialize(session);
        var accepted = listener.AcceptTcpClient();
        stream = accepted.GetStream();
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    var length = new BinaryReader(stream).ReadInt32();
                    received.Add(new Packet(new BinaryReader(stream).ReadBytes(length)));
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }) { IsBackground = true }.Start();
    }

    public void Dispose()
    {
        foreach (var form in Application.OpenForms.Cast<Form>().ToArray()) form.Dispose();
        session.Dispose();
        listener.Stop();
    }

    static void Pump(double seconds)
    {
        for (var end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(10)) Application.DoEvents();
    }

    static void Until(Func<bool> condition)
    {
        for (var end = DateTime.Now.AddSeconds(10); !condition(); Thread.Sleep(10))
        {
            Assert.True(DateTime.Now < end, "timed out");
            Application.DoEvents();
        }
    }

    Packet Next(DataTypes type)
    {
        Packet packet = null;
        Until(() => received.TryTake(out packet) && packet.DataType == type);
        return packet;
    }

    void Send(DataTypes type, IP2PBase payload, int sender = Teacher)
    {
        var bytes = new Packet(sender, session.RootDevice.ID, BroadcastTypes.Route, type, 1, 0, payload == null ? null : payload.ToByte()).ToByte();
        stream.Write(BitConverter.GetBytes(bytes.Length), 0, 4);
        stream.Write(bytes, 0, bytes.Length);
    }

    static void Click(string text, string parent = null)
    {
        var items = TrayIconManager.GetTrayIcon().ContextMenuStrip.Items.OfType<ToolStripMenuItem>();
        if (parent != null) items = items.Single(i => i.Text == parent).DropDownItems.OfType<ToolStripMenuItem>();
        items.Single(i => i.Text == text).PerformClick();
    }

    static void Raise(Control control, string method, EventArgs e)
    {
        typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
    }

    void LogIn(int number)
    {
        var login = new AccountData(Next(DataTypes.TryStudentLogin).Payload);
        Assert.Equal(Environment.MachineName, login.Username);
        Send(DataTypes.TryStudentLogin, new Ack(0) { Responce = true, RecipientId = number }, 0);
        Until(() => session.RootDevice.ID == number);
    }

    ChatPanel RequestPanel(int requestId)
    {
        Send(DataTypes.MemberRequest, new RequestData(Teacher, requestId, "Alice", "Help", "Please look"));
        ChatPanel panel = null;
        Until(() => (panel = session.Controls[0].Controls.OfType<ChatPanel>().SingleOrDefault(p => p.Client.MemberRequest.RequestId == requestId)) != null);
        return panel;
    }

    [Fact]
    public void StartLogsInAsAStudentAndTakesItsNumber()
    {
        LogIn(7);
        Assert.Equal(ActorTypes.Student, session.RootDevice.ActorType);
        Assert.Equal(Instance.Name, TrayIconManager.GetTrayIcon().Text);
    }

    [Fact]
    public void AdminLoginSendsTheDialogsAccountAndTakesTheServersAnswer()
    {
        LogIn(3);
        foreach (var accepted in new[] { false, true })
        {
            EventHandler answer = null;
            answer = (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<Login>().FirstOrDefault();
                if (dialog == null) return;
                Application.Idle -= answer;
                dialog.Controls["nameBox"].Text = "boss";
                dialog.Controls["passwordBox"].Text = "pw";
                ((Button)dialog.Controls["okButton"]).PerformClick();
            };
            Application.Idle += answer;
            Click("登入(&L)...", "管理者動作(&A)");
            var account = new AccountData(Next(DataTypes.TryAdminLogin).Payload);
            Assert.Equal(new[] { "boss", "pw" }, new[] { account.Username, account.Password });
            Assert.Equal(3, account.ID);
            Send(DataTypes.TryAdminLogin, new Ack(0) { Responce = accepted, RecipientId = 3 }, 0);
            Pump(0.5);
            Assert.Equal(accepted ? ActorTypes.Admin : ActorTypes.Student, session.RootDevice.ActorType);
            Assert.Equal(accepted ? "boss" : Environment.MachineName, session.RootDevice.Name);
        }

        Click("登出(&O)", "管理者動作(&A)");
        Assert.Equal("boss", new AccountData(Next(DataTypes.TryStudentLogin).Payload).Username);
        Assert.Equal(ActorTypes.Student, session.RootDevice.ActorType);
        Assert.Equal(Environment.MachineName, session.RootDevice.Name);
    }

    [Fact]
    public void GeneralLoginKeepsAnAgentAndLogoutMakesAStudent()
    {
        session.RootDevice.ActorType = ActorTypes.Agent;
        Click("登入(&L)...", "一般使用動作(&S)");
        Assert.Equal(ActorTypes.Agent, session.RootDevice.ActorType);
        Click("登出(&O)", "一般使用動作(&S)");
        Assert.Equal(ActorTypes.Student, session.RootDevice.ActorType);
        session.RootDevice.ActorType = ActorTypes.RemoteViewerProgram;
        Click("登入(&L)...", "一般使用動作(&S)");
        Assert.Equal(ActorTypes.Student, session.RootDevice.ActorType);
    }

    [Fact]
    public void TransferControlNamesNoTarget()
    {
        Click("轉送控制權限(&T)...", "一般使用動作(&S)");
        Assert.Equal(0, BitConverter.ToInt32(Next(DataTypes.TransferControl).Payload, 0));
    }

    [Fact]
    public void RemoteDesktopViewOpensOnceAndShowsTheFrameItReceives()
    {
        Click("取得遠端桌面檢視(&V)");
        Next(DataTypes.RequestDesktopView);
        var view = session.DesktopView;
        Assert.True(view.Visible);
        Click("取得遠端桌面檢視(&V)");
        Assert.Same(view, session.DesktopView);
        using (var frame = new Bitmap(40, 30))
        using (var png = new MemoryStream())
        {
            frame.Save(png, ImageFormat.Png);
            var bytes = new Packet(0, 0, BroadcastTypes.None, DataTypes.RequestDesktopView, 1, 0, png.ToArray()).ToByte();
            stream.Write(BitConverter.GetBytes(bytes.Length), 0, 4);
            stream.Write(bytes, 0, bytes.Length);
        }
        Until(() => view.Frame != null);
        Assert.Equal(new Size(40, 30), view.Frame.Size);
        view.Close();
        Assert.Null(session.DesktopView);
        Assert.Empty(received);
    }

    [Fact]
    public void ADroppedLinkIsShownOnTheTrayAndStopsTheQueue()
    {
        LogIn(2);
        stream.Close();
        var icon = TrayIconManager.GetTrayIcon();
        Until(() => icon.BalloonTipIcon == ToolTipIcon.Error && icon.BalloonTipText.Contains(":" + ((IPEndPoint)listener.LocalEndpoint).Port + " "));
        Click("轉送控制權限(&T)...", "一般使用動作(&S)");
    }

    [Fact]
    public void PacketsHandedInWhileOneIsHandledKeepTheirOrder()
    {
        session.OnReceivingControlStart((s, e) =>
        {
            Send(DataTypes.TryStudentLogin, new Ack(0) { RecipientId = 5 }, 0);
            Thread.Sleep(300);
            Application.DoEvents(); // as the chat controls do: 5 is handed in while ControlStart is handled
            Send(DataTypes.TryStudentLogin, new Ack(0) { RecipientId = 6 }, 0);
            Thread.Sleep(300);
        });
        Send(DataTypes.ControlStart, null);
        Pump(1);
        Assert.Equal(6, session.RootDevice.ID);
    }

    [Fact]
    public void ExitClosesTheProgramsWindows()
    {
        session.Show();
        Click("結束(&X)");
        Until(() => !session.Visible);
    }

    [Fact]
    public void ControlStartAndEndChangeTheTrayIcon()
    {
        Send(DataTypes.ControlStart, null);
        Until(() => TrayIconManager.GetTrayIcon().Text == Instance.Name + " (使用中)");
        Send(DataTypes.ControlEnd, null);
        Until(() => TrayIconManager.GetTrayIcon().Text == Instance.Name);
    }

    [Fact]
    public void AChatMessageOpensOnePopupPerSender()
    {
        Send(DataTypes.ChatMessage, new ChatData(Teacher, "Teacher", null, "hello"));
        Send(DataTypes.ChatMessage, new ChatData(Teacher, "Teacher", null, "again"));
        Send(DataTypes.ChatMessage, new ChatData(9, "Other", null, "hi"), 9);
        Until(() => Application.OpenForms.OfType<BalloonPopup>().Count() == 2);
        Application.DoEvents();
        var popups = Application.OpenForms.OfType<BalloonPopup>().OrderBy(p => p.Slot).ToArray();
        Assert.Equal(new[] { 9, Teacher }, popups.Select(p => p.Slot));
        Assert.Equal(new[] { "Other", "Teacher" }, popups.Select(p => p.Item.channelName));
        Assert.True(popups.All(p => p.Visible && p.Region != null));
        popups[1].Item.ShowChatMessage("Teacher", new ChatData(Teacher, "Teacher", null, "before the page has loaded"));

        var input = popups[1].Item.Controls.OfType<ChatInput>().Single();
        input.SetActive(true);
        input.Text = "reply";
        Raise(input, "OnKeyPress", new KeyPressEventArgs('r'));
        Raise(input, "OnKeyDown", new KeyEventArgs(Keys.Return));
        Assert.Equal(Teacher, Next(DataTypes.Typing).RecipientId);
        var message = Next(DataTypes.ChatMessage);
        Assert.Equal(new object[] { Teacher, "reply", "Teacher" }, new object[] { message.RecipientId, new ChatData(message.Payload).Content, new ChatData(message.Payload).To });
    }

    [Fact]
    public void AMemberRequestAddsAPanelThatChatsWithTheRequester()
    {
        LogIn(4);
        var panel = RequestPanel(21);
        panel.ShowChatData("Alice", new ChatData(Teacher, "Alice", null, "before the page has loaded"));
        Assert.Equal(new object[] { Teacher, "Alice", 21 }, new object[] { panel.Client.ID, panel.Client.Name, panel.Client.MemberRequest.RequestId });
        Assert.Same(panel.Client, session.RootDevice.Clients.FirstOrDefault(Teacher));

        var input = panel.Controls.OfType<ChatInput>().Single();
        Raise(input, "OnKeyDown", new KeyEventArgs(Keys.Return));
        Raise(input, "OnKeyPress", new KeyPressEventArgs('a'));
        var typing = Next(DataTypes.Typing);
        Assert.Equal(new[] { 4, Teacher }, new[] { typing.SenderId, typing.RecipientId });

        input.SetActive(true);
        input.Text = "第一";
        Raise(input, "OnKeyDown", new KeyEventArgs(Keys.Return));
        input.Text = "second";
        Raise(panel.Controls["sendButton"], "OnClick", EventArgs.Empty);
        foreach (var text in new[] { "第一", "second" })
        {
            var message = Next(DataTypes.ChatMessage);
            var chat = new ChatData(message.Payload);
            Assert.Equal(new object[] { 4, Teacher, BroadcastTypes.Route, text, Environment.MachineName },
                new object[] { message.SenderId, message.RecipientId, message.BroadcastType, chat.Content, chat.From });
        }
    }

    [Fact]
    public void CancellingARequestDisablesOnlyItsPanel()
    {
        var first = RequestPanel(31);
        var second = RequestPanel(32);
        Send(DataTypes.Notification, new Notification(NotificationsTypes.RequestCancelled, 32));
        var input = second.Controls.OfType<ChatInput>().Single();
        Until(() => !input.Enabled);
        Assert.True(second.Client.IsDisconnected);
        Assert.False(first.Client.IsDisconnected);
        Assert.True(first.Controls.OfType<ChatInput>().Single().Enabled);
    }

    [Fact]
    public void AScreenRequestSendsFramesUntilStopScreen()
    {
        LogIn(5);
        Send(DataTypes.ScreenRequest, null);
        for (int i = 0; i < 2; i++)
        {
            var frame = Next(DataTypes.RequestDesktopView);
            Assert.Equal(new[] { 5, Teacher }, new[] { frame.SenderId, frame.RecipientId });
            using (var image = Image.FromStream(new MemoryStream(frame.Payload)))
                Assert.Equal(Screen.PrimaryScreen.Bounds.Size, image.Size);
        }
        var viewer = session.RootDevice.Clients.FirstOrDefault(Teacher);
        Assert.True(viewer.IsCameraOn && viewer.IsScreenFromRequest);
        session.StopScreen(viewer);
        Pump(1.5);
        while (received.TryTake(out _)) { }
        Pump(2.5);
        Assert.Empty(received);
    }

    [Fact]
    public void TheStringTableHoldsEveryNumberAndAWorkingChatPage()
    {
        var source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "3TViewer", "src");
        var numbers = Directory.GetFiles(source, "*.cs", SearchOption.AllDirectories)
            .SelectMany(file => Regex.Matches(File.ReadAllText(file), @"(?:Get|akh)\((\d{10})\)").Cast<Match>())
            .Select(match => int.Parse(match.Groups[1].Value)).Distinct().ToList();
        Assert.Equal(391, numbers.Count);
        foreach (var number in numbers) StringLookup.Get(number);

        var constructor = File.ReadAllText(Path.Combine(source, "ChatPanel.cs"));
        constructor = constructor.Substring(constructor.IndexOf("string html"), constructor.IndexOf("browser.DocumentText") - constructor.IndexOf("string html"));
        var page = Regex.Replace(constructor, @"StringLookup\.Get\((\d+)\)|this\.browser\.(Width|Height)|[^\n]*?(?=StringLookup|this\.browser)|[^\n]*\n?",
            match => match.Groups[1].Success ? StringLookup.Get(int.Parse(match.Groups[1].Value)) : match.Groups[2].Success ? "200" : "");
        Assert.StartsWith("\n<!DOCTYPE html>", page);
        Assert.Contains("<div id=\"" + StringLookup.Get(1831301077) + "\">", page);
        foreach (var script in new[] { 1831300016, 1831300001, 1831299075 })
            Assert.Contains("function " + StringLookup.Get(script) + "(", page);
        foreach (var style in new[] { ".system", ".own", ".other", "width: 200px;", "height: 200px;" })
            Assert.Contains(style, page);
        Assert.EndsWith("</html>\n\n", page);
    }
}
