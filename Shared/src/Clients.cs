using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;

namespace Shared
{
    public class AccountData : IP2PBase
    {
        public string Username, Password;

        public AccountData(int id, string username, string password)
        {
            ID = id;
            Username = username;
            Password = password;
        }

        public AccountData(byte[] data)
        {
            ID = BitConverter.ToInt32(data, 0);
            var UserLength = data[4];
            var PasswordLength = data[5];
            if (UserLength > 0)
                Username = Encoding.UTF8.GetString(data, 6, UserLength);
            if (PasswordLength > 0)
                Password = Encoding.UTF8.GetString(data, 6 + UserLength, PasswordLength);
        }

        public override byte[] ToByte()
        {
            var bytes = new List<byte>();
            bytes.AddRange(BitConverter.GetBytes(ID));
            if (Username != null) bytes.Add((byte)Encoding.UTF8.GetBytes(Username).Length);
            else bytes.Add(0);
            if (Password != null) bytes.Add((byte)Encoding.UTF8.GetBytes(Password).Length);
            else bytes.Add(0);
            if (Username != null) bytes.AddRange(Encoding.UTF8.GetBytes(Username));
            if (Password != null) bytes.AddRange(Encoding.UTF8.GetBytes(Password));
            return bytes.ToArray();
        }
    }

    public class Ack : IP2PBase
    {
        public int RecipientId;
        public bool Responce;
        public IPEndPoint RemoteEP;

        public Ack(int Sender_Id)
        {
            ID = Sender_Id;
        }

        public Ack(byte[] data)
        {
            Responce = BitConverter.ToBoolean(data, 0);
            ID = BitConverter.ToInt32(data, 1);
            RecipientId = BitConverter.ToInt32(data, 5);
        }

        public override byte[] ToByte()
        {
            var bytes = new List<byte>();
            bytes.AddRange(BitConverter.GetBytes(Responce));
            bytes.AddRange(BitConverter.GetBytes(ID));
            bytes.AddRange(BitConverter.GetBytes(RecipientId));
            return bytes.ToArray();
        }
    }

    public class ChatData : IP2PBase
    {
        public string From, To;
        public string Content;

        public ChatData(string from, string to, string content) : this(0, from, to, content) { }

        public ChatData(int id, string from, string to, string content)
        {
            ID = id;
            From = from;
            To = to;
            Content = content;
        }

        public ChatData(byte[] data)
        {
            ID = BitConverter.ToInt32(data, 0);
            var FromLength = data[4];
            var ToLength = data[5];
            var ContentLength = BitConverter.ToInt32(data, 6);
            if (FromLength > 0)
                From = Encoding.ASCII.GetString(data, 10, FromLength);
            if (ToLength > 0)
                To = Encoding.ASCII.GetString(data, 10 + FromLength, ToLength);
            if (ContentLength > 0)
                Content = Encoding.UTF8.GetString(data, 10 + FromLength + ToLength, ContentLength);
        }

        public override byte[] ToByte()
        {
            var bytes = new List<byte>();
            bytes.AddRange(BitConverter.GetBytes(ID));
            if (From != null) bytes.Add((byte)Encoding.ASCII.GetBytes(From).Length);
            else bytes.Add(0);
            if (To != null) bytes.Add((byte)Encoding.ASCII.GetBytes(To).Length);
            else bytes.Add(0);
            if (Content != null) bytes.AddRange(BitConverter.GetBytes(Encoding.UTF8.GetBytes(Content).Length));
            else bytes.AddRange(BitConverter.GetBytes(0));
            if (From != null) bytes.AddRange(Encoding.ASCII.GetBytes(From));
            if (To != null) bytes.AddRange(Encoding.ASCII.GetBytes(To));
            if (Content != null) bytes.AddRange(Encoding.UTF8.GetBytes(Content));
            return bytes.ToArray();
        }
    }

    public class ClientInfo
    {
        #region Public Fields

        public ConnectionTypes ConnectionType = ConnectionTypes.RELAY;
        public P2PTypes P2PType = P2PTypes.Relay;
        public string MachineId;
        public string Computer;
        public string Name;
        public int ID;
        public string Password;
        public string Forecolor;
        public string ExternalAddress;
        public ushort ExternalPort;
        IPEndPoint externalEP;
        public string InternalAddress;
        public ushort InternalPort;
        IPEndPoint internalEP;
        public List<string> InternalAddresses = new List<string>();
        private ClientList clients;
        private ClientList servers;
        public TcpClient Client;
        public IPEndPoint RemoteEndpoint;
        public bool IsDisconnected;
        public bool IsConnected, IsReconnecting, IsConnecting, IsCountingdown, IsSendToBack;
        public long ConnectedAt;
        public bool Initialized;
        public ushort LastScreenIndex;
        public bool IsClient;
        public bool IsScreenFromRequest, IsCameraOn, IsAfterEndRequest;
        public ActorTypes ActorType;

        public string AdminName;
        public string AdminPassword;
        public RequestData MemberRequest;

        public delegate void KeepAlive(object sender, ClientInfo e);

        public event KeepAlive OnKeepAlive;

        public List<long> KeepAlives = new List<long>();
        private readonly int KeepAliveMaxCount = 60;

        #endregion Public Fields

        #region Constructors

        public ClientInfo()
        {
        }

        public ClientInfo(byte[] data)
        {
            ConnectionType = (ConnectionTypes)data[0];
            ExternalPort = BitConverter.ToUInt16(data, 2);
            InternalPort = BitConverter.ToUInt16(data, 5);
            ID = BitConverter.ToInt32(data, 9);

            var ExternalAddressLength = data[1];
            var InternalAddressLength = data[4];
            var MachineIdLength = data[7];
            var NameLength = data[8];
            var PasswordLength = data[13];

            if (ExternalAddressLength > 0)
                ExternalAddress = Encoding.ASCII.GetString(data, 14, ExternalAddressLength);
            if (InternalAddressLength > 0)
                InternalAddress = Encoding.ASCII.GetString(data, 14 + ExternalAddressLength, InternalAddressLength);
            if (MachineIdLength > 0)
                MachineId = Encoding.ASCII.GetString(data, 14 + ExternalAddressLength + InternalAddressLength, MachineIdLength);
            if (NameLength > 0)
                Name = Encoding.ASCII.GetString(data, 14 + ExternalAddressLength + InternalAddressLength + MachineIdLength, NameLength);
            if (PasswordLength > 0)
                Password = Encoding.ASCII.GetString(data, 14 + ExternalAddressLength + InternalAddressLength + MachineIdLength + NameLength, PasswordLength);

            int Index = 14 + ExternalAddressLength + InternalAddressLength + MachineIdLength + NameLength + PasswordLength;

            while (data.Length > Index)
            {
                var InternalAddressesLength = data[Index];
                if (InternalAddressesLength > 0)
                    InternalAddresses.Add(Encoding.ASCII.GetString(data, Index + 1, InternalAddressesLength));
                Index += InternalAddressesLength + 1;
            }
        }

        #endregion Constructors

        #region Public Properties

        public IPEndPoint ExternalEndpoint
        {
            get
            {
                if (string.IsNullOrEmpty(ExternalAddress) || ExternalPort == 0) return null;
                if (externalEP == null ||
                    !externalEP.Address.ToString().Equals(ExternalAddress) ||
                    !externalEP.Port.Equals(ExternalPort))
                    externalEP = new IPEndPoint(IPAddress.Parse(ExternalAddress), ExternalPort);
                return externalEP;
            }
        }

        public IPEndPoint InternalEndpoint
        {
            get
            {
                if (string.IsNullOrEmpty(InternalAddress) || InternalPort == 0) return null;
                if (internalEP == null ||
                    !internalEP.Address.ToString().Equals(InternalAddress) ||
                    !internalEP.Port.Equals(InternalPort))
                    internalEP = new IPEndPoint(IPAddress.Parse(InternalAddress), InternalPort);
                return internalEP;
            }
        }

        public ClientList Clients
        {
            get { return clients ?? (clients = new ClientList()); }
            set { clients = value; }
        }

        public ClientList Servers
        {
            get { return servers ?? (servers = new ClientList()); }
            set { servers = value; }
        }

        #endregion Public Properties

        #region Public Methods

        public byte[] ToByte()
        {
            var bytes = new List<byte>();

            bytes.Add((byte)ConnectionType);

            if (ExternalAddress != null) bytes.Add((byte)Encoding.ASCII.GetBytes(ExternalAddress).Length);
            else bytes.Add(0);
            bytes.AddRange(BitConverter.GetBytes(ExternalPort));

            if (InternalAddress != null) bytes.Add((byte)Encoding.ASCII.GetBytes(InternalAddress).Length);
            else bytes.Add(0);
            bytes.AddRange(BitConverter.GetBytes(InternalPort));

            if (MachineId != null) bytes.Add((byte)Encoding.ASCII.GetBytes(MachineId).Length);
            else bytes.Add(0);

            if (Name != null) bytes.Add((byte)Encoding.ASCII.GetBytes(Name).Length);
            else bytes.Add(0);

            bytes.AddRange(BitConverter.GetBytes(ID));

            if (Password != null) bytes.Add((byte)Encoding.ASCII.GetBytes(Password).Length);
            else bytes.Add(0);

            if (ExternalAddress != null) bytes.AddRange(Encoding.ASCII.GetBytes(ExternalAddress));
            if (InternalAddress != null) bytes.AddRange(Encoding.ASCII.GetBytes(InternalAddress));
            if (MachineId != null) bytes.AddRange(Encoding.ASCII.GetBytes(MachineId));
            if (Name != null) bytes.AddRange(Encoding.ASCII.GetBytes(Name));
            if (Password != null) bytes.AddRange(Encoding.ASCII.GetBytes(Password));

            if (InternalAddresses != null && InternalAddresses.Count > 0)
                foreach (var address in InternalAddresses)
                    if (address.Length > 0)
                    {
                        bytes.Add((byte)Encoding.ASCII.GetBytes(address).Length);
                        bytes.AddRange(Encoding.ASCII.GetBytes(address));
                    }
            return bytes.ToArray();
        }

        public bool Update(ClientInfo CI)
        {
            if (MachineId == CI.MachineId)
            {
                ConnectionType = CI.ConnectionType;
                if (!string.IsNullOrEmpty(CI.ExternalAddress)) ExternalAddress = CI.ExternalAddress;
                if (CI.ExternalPort != 0) ExternalPort = CI.ExternalPort;
                if (!string.IsNullOrEmpty(CI.InternalAddress)) InternalAddress = CI.InternalAddress;
                if (CI.InternalPort != 0) InternalPort = CI.InternalPort;
                if (!string.IsNullOrEmpty(CI.Name)) Name = CI.Name;
                if (CI.ID != 0) ID = CI.ID;
                if (!string.IsNullOrEmpty(CI.Password)) Password = CI.Password;
                if (CI.Client != null) Client = CI.Client;
                Initialized = CI.Initialized;
                IsClient = CI.IsClient;
                if (CI.InternalAddresses.Count > 0)
                {
                    var tmp = new List<string>();
                    tmp.AddRange(CI.InternalAddresses);
                    InternalAddresses.Clear();
                    InternalAddresses.AddRange(tmp);
                }
            }
            return MachineId == CI.MachineId;
        }

        public void AddServer(ClientInfo item)
        {
            var exist = Servers.FirstOrDefault(item.ID);
            if (exist == null) Servers.Add(item);
        }

        public void RemoveServer(ClientInfo item)
        {
            RemoveServer(item.ID);
        }

        public void RemoveServer(int id)
        {
            var exist = Servers.FirstOrDefault(id);
            if (exist != null) Servers.Remove(exist);
        }

        public void AddClient(ClientInfo item)
        {
            var exist = Clients.FirstOrDefault(item.ID);
            if (exist == null) Clients.Add(item);
        }

        public void RemoveClient(ClientInfo item)
        {
            RemoveClient(item.ID);
        }

        public void RemoveClient(int id)
        {
            var exist = Clients.FirstOrDefault(id);
            if (exist != null) Clients.Remove(exist);
        }

        public void RunKeepAlive()
        {
            if (OnKeepAlive != null)
                OnKeepAlive(this, this);
        }

        public void KeepAliveAdd()
        {
            lock (KeepAlives)
            {
                if (KeepAlives.Count >= KeepAliveMaxCount)
                    KeepAlives.RemoveAt(0);
                KeepAlives.Add(DateTime.Now.Ticks);
            }
        }

        public override string ToString()
        {
            if (ExternalEndpoint != null)
                return Name + " [" + ExternalEndpoint.Address + "] ";
            return Name + " [...]";
        }

        public ClientInfo Simplified()
        {
            ClientInfo ci = new ClientInfo();
            ci.Name = Name;
            ci.MachineId = MachineId;
            ci.ID = ID;
            ci.Password = Password;
            ci.ExternalAddress = ExternalAddress;
            ci.ExternalPort = ExternalPort;
            ci.InternalAddress = InternalAddress;
            ci.InternalPort = InternalPort;
            return ci;
        }

        #endregion Public Methods
    }

    public class ClientList
    {
        #region Public Fields

        public List<ClientInfo> Items = new List<ClientInfo>();

        #endregion Public Fields

        #region Public Constructors

        public ClientList()
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public void Add(ClientInfo item)
        {
            if (item == null) return;
            lock (Items)
            {
                if (string.IsNullOrEmpty(item.Forecolor))
                    item.Forecolor = Instance.Colors[new Random().Next(0, Instance.Colors.Length - 1)];
                Items.Add(item);
            }
        }

        public void Remove(ClientInfo item)
        {
            if (item == null) return;
            lock (Items)
            {
                Items.Remove(item);
            }
        }

        public void Disconnect()
        {
            lock (Items)
                foreach (var item in Items)
                {
                    item.IsDisconnected = true;
                }
        }

        public ClientInfo FirstOrDefault(int id, string password)
        {
            if (id == 0 || string.IsNullOrEmpty(password)) return null;
            lock (Items)
                foreach (var item in Items)
                    if (item.ID == id && item.Password == password)
                        return item;
            return null;
        }

        public ClientInfo FirstOrDefault(int id)
        {
            if (id == 0) return null;
            lock (Items)
                foreach (var item in Items)
                    if (item.ID == id)
                        return item;
            return null;
        }

        public ClientInfo FirstOrDefaultMachineId(string MachineId)
        {
            if (string.IsNullOrEmpty(MachineId)) return null;
            lock (Items)
                foreach (var item in Items)
                    if (item.MachineId == MachineId)
                        return item;
            return null;
        }

        public ClientInfo FirstOrDefault(TcpClient client)
        {
            lock (Items)
                foreach (var item in Items)
                    if (item.Client == client)
                        return item;
            return null;
        }

        public ClientInfo FirstOrDefault(IPEndPoint remoteEP)
        {
            lock (Items)
                foreach (var item in Items)
                    if (item.RemoteEndpoint != null &&
                        item.RemoteEndpoint.Equals(remoteEP))
                        return item;
            return null;
        }

        public int Count
        {
            get
            {
                return Items.Count;
            }
        }

        #endregion Public Methods
    }
}
