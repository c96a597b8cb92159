using System.Linq;
using Shared;
using Xunit;

public class SharedTests
{
    [Fact]
    public void AccountDataAckAndChatDataCrossAsBytes()
    {
        var account = new AccountData(new AccountData(7, "管理者", null).ToByte());
        Assert.Equal(7, account.ID);
        Assert.Equal("管理者", account.Username);
        Assert.Null(account.Password);

        var ack = new Ack(new Ack(3) { Responce = true, RecipientId = 9 }.ToByte());
        Assert.Equal(3, ack.ID);
        Assert.True(ack.Responce);
        Assert.Equal(9, ack.RecipientId);

        var chat = new ChatData(new ChatData(5, "pc1", null, "你好 ok").ToByte());
        Assert.Equal(5, chat.ID);
        Assert.Equal("pc1", chat.From);
        Assert.Null(chat.To);
        Assert.Equal("你好 ok", chat.Content);
    }

    [Fact]
    public void ClientInfoCrossesAsBytesAndUpdatesOnlyTheSameMachine()
    {
        var info = new ClientInfo
        {
            ExternalAddress = "127.0.0.2", ExternalPort = 5000, InternalAddress = "127.0.0.3", InternalPort = 6000,
            MachineId = "m1", Name = "pc1", ID = 42, Password = "pw"
        };
        info.InternalAddresses.Add("127.0.0.4");
        info.InternalAddresses.Add("127.0.0.5");
        var copy = new ClientInfo(info.ToByte());
        Assert.Equal(new object[] { "127.0.0.2", (ushort)5000, "127.0.0.3", (ushort)6000, "m1", "pc1", 42, "pw" },
            new object[] { copy.ExternalAddress, copy.ExternalPort, copy.InternalAddress, copy.InternalPort, copy.MachineId, copy.Name, copy.ID, copy.Password });
        Assert.Equal(new[] { "127.0.0.4", "127.0.0.5" }, copy.InternalAddresses);
        Assert.Equal(6000, copy.InternalEndpoint.Port);

        Assert.False(copy.Update(new ClientInfo { MachineId = "m2", Name = "other", ID = 1 }));
        Assert.Equal("pc1", copy.Name);
        Assert.True(copy.Update(new ClientInfo { MachineId = "m1", Name = "renamed", ExternalPort = 7000 }));
        Assert.Equal("renamed", copy.Name);
        Assert.Equal(7000, copy.ExternalPort);
        Assert.Equal(42, copy.ID);
        Assert.Equal(new[] { "127.0.0.4", "127.0.0.5" }, copy.InternalAddresses);
    }

    [Fact]
    public void ClientListLooksUpAddsWithAColourAndDisconnects()
    {
        var list = new ClientList();
        var a = new ClientInfo { ID = 1, Password = "x", MachineId = "ma" };
        var b = new ClientInfo { ID = 0, Password = "y", MachineId = "mb" };
        list.Add(a);
        list.Add(b);
        list.Add(null);
        Assert.Equal(2, list.Count);
        Assert.Contains(a.Forecolor, Instance.Colors);
        Assert.Same(a, list.FirstOrDefault(1));
        Assert.Same(a, list.FirstOrDefault(1, "x"));
        Assert.Null(list.FirstOrDefault(1, "wrong"));
        Assert.Null(list.FirstOrDefault(1, ""));
        Assert.Null(list.FirstOrDefault(0));
        Assert.Null(list.FirstOrDefault(0, "y"));
        Assert.Same(b, list.FirstOrDefaultMachineId("mb"));
        Assert.Null(list.FirstOrDefaultMachineId(""));
        list.Disconnect();
        Assert.True(a.IsDisconnected && b.IsDisconnected);
        list.Remove(a);
        Assert.Null(list.FirstOrDefault(1));

        var adding = System.Threading.Tasks.Task.Run(() =>
        {
            for (int i = 0; i < 200000; i++) { var c = new ClientInfo { ID = 5 }; list.Add(c); list.Remove(c); }
        });
        while (!adding.IsCompleted)
        {
            Assert.Null(list.FirstOrDefault(9));
            list.Disconnect();
        }
        adding.Wait();
    }

    [Fact]
    public void ServersAndClientsKeepOnePerIdAndKeepAlivesTheNewestSixty()
    {
        var root = new ClientInfo();
        root.AddServer(new ClientInfo { ID = 1 });
        root.AddServer(new ClientInfo { ID = 1 });
        root.AddClient(new ClientInfo { ID = 2 });
        root.AddClient(new ClientInfo { ID = 2 });
        root.AddClient(new ClientInfo { ID = 3 });
        Assert.Equal(1, root.Servers.Count);
        Assert.Equal(2, root.Clients.Count);
        root.RemoveServer(1);
        root.RemoveClient(root.Clients.FirstOrDefault(2));
        Assert.Equal(0, root.Servers.Count);
        Assert.Equal(3, root.Clients.Items.Single().ID);

        for (int i = 0; i < 60; i++) root.KeepAliveAdd();
        root.KeepAlives[0] = -1;
        root.KeepAliveAdd();
        Assert.Equal(60, root.KeepAlives.Count);
        Assert.DoesNotContain(-1, root.KeepAlives);
    }

    [Fact]
    public void PacketsAndTheirPayloadsCrossAsBytes()
    {
        var packet = new Packet(new Packet(4, 8, BroadcastTypes.Route, DataTypes.ChatMessage, 65535, 2, new byte[] { 1, 2, 3 }).ToByte());
        Assert.Equal(new object[] { 4, 8, BroadcastTypes.Route, DataTypes.ChatMessage, (ushort)65535, (ushort)2 },
            new object[] { packet.SenderId, packet.RecipientId, packet.BroadcastType, packet.DataType, packet.Sequence, packet.Index });
        Assert.Equal(new byte[] { 1, 2, 3 }, packet.Payload);

        var data = new Packet(new Data(1, 2, BroadcastTypes.Broadcast, DataTypes.Typing, new ClientInfo { ID = 2 }, 9, null).ToByte());
        Assert.Equal(new object[] { 1, 2, BroadcastTypes.Broadcast, DataTypes.Typing, (ushort)9, (ushort)0, null },
            new object[] { data.SenderId, data.RecipientId, data.BroadcastType, data.DataType, data.Sequence, data.Index, data.Payload });

        var request = new RequestData(1, 77, "老師", null, "請看 www.example.org");
        var requestCopy = new RequestData(request.ToByte());
        Assert.Equal(new object[] { 1, 77, "老師", null, "請看 www.example.org", request.CreatedAt },
            new object[] { requestCopy.ID, requestCopy.RequestId, requestCopy.Requester, requestCopy.Header, requestCopy.Content, requestCopy.CreatedAt });

        var notification = new Notification(new Notification(NotificationsTypes.RequestCancelled, 77).ToByte());
        Assert.Equal(NotificationsTypes.RequestCancelled, notification.Type);
        Assert.Equal(77, notification.RequestId);
    }

    [Fact]
    public void DetectUrlLinksEachKindOfAddressAndLeavesTextAlone()
    {
        Assert.Equal("see <a href=\"http://www.a.tw\" target=\"_blank\">www.a.tw</a> and <a href=\"https://b.org/x?y=1&amp;z=2\" target=\"_blank\">https://b.org/x?y=1&amp;z=2</a>",
            Methods.DetectUrl("see www.a.tw and https://b.org/x?y=1&amp;z=2"));
        Assert.Equal("no link here", Methods.DetectUrl("no link here"));
    }
}
