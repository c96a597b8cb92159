using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace Shared
{
    public class RequestData : IP2PBase
    {
        public int RequestId;
        public DateTime CreatedAt;
        public string Requester, Header, Content;

        public RequestData(int id, int requestId, string requester, string header, string content)
        {
            ID = id;
            RequestId = requestId;
            CreatedAt = DateTime.Now;
            Requester = requester;
            Header = header;
            Content = content;
        }

        public RequestData(byte[] data)
        {
            ID = BitConverter.ToInt32(data, 0);
            RequestId = BitConverter.ToInt32(data, 4);
            CreatedAt = new DateTime(BitConverter.ToInt64(data, 8));
            var RequesterLength = data[16];
            var HeaderLength = BitConverter.ToInt32(data, 17);
            var ContentLength = BitConverter.ToInt32(data, 21);
            if (RequesterLength > 0)
                Requester = Encoding.UTF8.GetString(data, 25, RequesterLength);
            if (HeaderLength > 0)
                Header = Encoding.UTF8.GetString(data, 25 + RequesterLength, HeaderLength);
            if (ContentLength > 0)
                Content = Encoding.UTF8.GetString(data, 25 + RequesterLength + HeaderLength, ContentLength);
        }

        public override byte[] ToByte()
        {
            var requester = Encoding.UTF8.GetBytes(Requester ?? "");
            var header = Encoding.UTF8.GetBytes(Header ?? "");
            var content = Encoding.UTF8.GetBytes(Content ?? "");
            var bytes = new List<byte>();
            bytes.AddRange(BitConverter.GetBytes(ID));
            bytes.AddRange(BitConverter.GetBytes(RequestId));
            bytes.AddRange(BitConverter.GetBytes(CreatedAt.Ticks));
            bytes.Add((byte)requester.Length);
            bytes.AddRange(BitConverter.GetBytes(header.Length));
            bytes.AddRange(BitConverter.GetBytes(content.Length));
            bytes.AddRange(requester);
            bytes.AddRange(header);
            bytes.AddRange(content);
            return bytes.ToArray();
        }
    }

    public class Notification : IP2PBase
    {
        public NotificationsTypes Type;
        public int RequestId;

        public Notification(NotificationsTypes type, int requestId)
        {
            Type = type;
            RequestId = requestId;
        }

        public Notification(byte[] data)
        {
            ID = BitConverter.ToInt32(data, 0);
            Type = (NotificationsTypes)data[4];
            RequestId = BitConverter.ToInt32(data, 5);
        }

        public override byte[] ToByte()
        {
            var bytes = new List<byte>();
            bytes.AddRange(BitConverter.GetBytes(ID));
            bytes.Add((byte)Type);
            bytes.AddRange(BitConverter.GetBytes(RequestId));
            return bytes.ToArray();
        }
    }

    public class Packet
    {
        public int SenderId, RecipientId;
        public BroadcastTypes BroadcastType;
        public DataTypes DataType;
        public ushort Sequence, Index;
        public byte[] Payload;
        public ClientInfo Client;
        public IPEndPoint RemoteEP;

        public Packet(int senderId, int recipientId, BroadcastTypes broadcastType, DataTypes dataType, ushort sequence, ushort index, byte[] data)
        {
            SenderId = senderId;
            RecipientId = recipientId;
            BroadcastType = broadcastType;
            DataType = dataType;
            Sequence = sequence;
            Index = index;
            Payload = data;
        }

        public Packet(int senderId, int recipientId, BroadcastTypes broadcastType, DataTypes dataType, ushort sequence, ushort index, byte[] data, ClientInfo client, IPEndPoint remoteEP)
            : this(senderId, recipientId, broadcastType, dataType, sequence, index, data)
        {
            Client = client;
            RemoteEP = remoteEP;
        }

        public Packet(byte[] data)
        {
            SenderId = BitConverter.ToInt32(data, 0);
            RecipientId = BitConverter.ToInt32(data, 4);
            BroadcastType = (BroadcastTypes)data[8];
            DataType = (DataTypes)data[9];
            Sequence = BitConverter.ToUInt16(data, 10);
            Index = BitConverter.ToUInt16(data, 12);
            var PayloadLength = BitConverter.ToInt32(data, 14);
            if (PayloadLength > 0)
            {
                Payload = new byte[PayloadLength];
                Array.Copy(data, 18, Payload, 0, PayloadLength);
            }
        }

        public byte[] ToByte()
        {
            var bytes = new List<byte>();
            bytes.AddRange(BitConverter.GetBytes(SenderId));
            bytes.AddRange(BitConverter.GetBytes(RecipientId));
            bytes.Add((byte)BroadcastType);
            bytes.Add((byte)DataType);
            bytes.AddRange(BitConverter.GetBytes(Sequence));
            bytes.AddRange(BitConverter.GetBytes(Index));
            if (Payload != null)
            {
                bytes.AddRange(BitConverter.GetBytes(Payload.Length));
                bytes.AddRange(Payload);
            }
            else bytes.AddRange(BitConverter.GetBytes(0));
            return bytes.ToArray();
        }
    }

    public class Data : Packet
    {
        public Data(int senderId, int recipientId, BroadcastTypes broadcastType, DataTypes dataType, ushort sequence, byte[] data)
            : base(senderId, recipientId, broadcastType, dataType, sequence, 0, data)
        {
        }

        public Data(int senderId, int recipientId, BroadcastTypes broadcastType, DataTypes dataType, ClientInfo client, ushort sequence, byte[] data)
            : base(senderId, recipientId, broadcastType, dataType, sequence, 0, data, client, client == null ? null : client.RemoteEndpoint)
        {
        }
    }
}
