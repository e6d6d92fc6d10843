// Stand-in for the game's realtime server: a console program on UDP that keeps a PlayerData per
// connected peer, logs players in, matches them into rooms of a fixed size and relays room traffic.
// Usage: ChairServer [port] [room size] [required version]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Serialization;
using Common;
using ExitGames.Client.Photon;

namespace ChairServer
{
    public class Server
    {
        class Peer
        {
            public int ID;
            public IPEndPoint EndPoint;
            public PlayerData Data = new PlayerData();
            public List<Peer> Room;
            public DateTime Seen = DateTime.UtcNow;
        }

        /// <summary>A peer silent for this long is gone (the client pings every second).</summary>
        public static TimeSpan Timeout = TimeSpan.FromSeconds(3);

        readonly UdpClient udp;
        readonly int roomSize;
        readonly string version;
        readonly Dictionary<IPEndPoint, Peer> peers = new Dictionary<IPEndPoint, Peer>();
        readonly List<Peer> queue = new List<Peer>();
        int lastID;
        volatile bool running = true;

        public int Port => ((IPEndPoint)udp.Client.LocalEndPoint).Port;

        public Server(int port, int roomSize, string version)
        {
            udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            udp.Client.ReceiveTimeout = 200;
            this.roomSize = roomSize;
            this.version = version;
        }

        public static void Main(string[] args)
        {
            Server server = new Server(args.Length > 0 ? int.Parse(args[0]) : 5055, args.Length > 1 ? int.Parse(args[1]) : 2, args.Length > 2 ? args[2] : null);
            Console.WriteLine("ChairServer on 127.0.0.1:" + server.Port + ", rooms of " + server.roomSize);
            server.Run();
        }

        public void RunInBackground() => new Thread(Run) { IsBackground = true }.Start();

        public void Stop()
        {
            running = false;
        }

        public void Run()
        {
            while (running)
            {
                try
                {
                    IPEndPoint from = null;
                    byte[] data = udp.Receive(ref from);
                    Handle(from, Message.Decode(data));
                }
                catch (SocketException)
                {
                }
                foreach (Peer gone in peers.Values.Where(p => DateTime.UtcNow - p.Seen > Timeout).ToList()) Leave(gone, true);
            }
            udp.Close();
        }

        void Send(Peer peer, Message message)
        {
            byte[] data = message.Encode();
            udp.Send(data, data.Length, peer.EndPoint);
        }

        void Respond(Peer peer, OperationCode op, ReturnCode code) =>
            Send(peer, new Message { Kind = Message.Response, Code = (byte)op, ReturnCode = (short)code });

        void Tell(IEnumerable<Peer> to, EventCode code, ReqParamCode key, object value)
        {
            foreach (Peer peer in to.ToList())
                Send(peer, new Message { Kind = Message.Event, Code = (byte)code, Parameters = new Dictionary<byte, object> { { (byte)key, value } } });
        }

        void Handle(IPEndPoint from, Message m)
        {
            if (m.Kind == Message.Connect)
            {
                if (!peers.TryGetValue(from, out Peer fresh)) peers[from] = fresh = new Peer { ID = ++lastID, EndPoint = from };
                Send(fresh, new Message { Kind = Message.Connected, Parameters = new Dictionary<byte, object> { { 0, fresh.ID } } });
                return;
            }
            if (!peers.TryGetValue(from, out Peer peer)) return;
            peer.Seen = DateTime.UtcNow;
            if (m.Kind != Message.Request) return;
            Dictionary<byte, object> p = m.Parameters ?? new Dictionary<byte, object>();
            object Param(ReqParamCode key) => p.TryGetValue((byte)key, out object v) ? v : null;

            switch ((OperationCode)m.Code)
            {
                case OperationCode.Login:
                    if (version != null && !version.Equals(Param(ReqParamCode.Version)))
                    {
                        Respond(peer, OperationCode.Login, ReturnCode.NotChange);
                        break;
                    }
                    peer.Data = new PlayerData { PlayerID = (int)Param(ReqParamCode.PlayerID), Username = (string)Param(ReqParamCode.Username), Role = (int)Param(ReqParamCode.RoleID) };
                    Console.WriteLine("Login " + peer.Data.Username + " as " + peer.Data.PlayerID);
                    Respond(peer, OperationCode.Login, ReturnCode.Success);
                    break;
                case OperationCode.Role:
                    peer.Data.Role = (int)Param(ReqParamCode.RoleID);
                    Respond(peer, OperationCode.Role, ReturnCode.Success);
                    break;
                case OperationCode.Match:
                    if ((MatchCode)(int)Param(ReqParamCode.MatchCode) == MatchCode.Cancel)
                    {
                        Respond(peer, OperationCode.Match, queue.Remove(peer) ? ReturnCode.Success : ReturnCode.Fail);
                        break;
                    }
                    if (!queue.Contains(peer)) queue.Add(peer);
                    if (queue.Count >= roomSize) FormRoom();
                    break;
                case OperationCode.SyncPosition:
                    Tell(peer.Room ?? new List<Peer>(), EventCode.SyncPosition, ReqParamCode.PlayerParam, Param(ReqParamCode.PlayerParam));
                    break;
                case OperationCode.GameData:
                    Tell(peer.Room ?? new List<Peer>(), EventCode.GameData, ReqParamCode.GameParam, Param(ReqParamCode.GameParam));
                    break;
                case OperationCode.QuitRoom:
                    Leave(peer, false);
                    break;
            }
        }

        void FormRoom()
        {
            List<Peer> room = queue.Take(roomSize).ToList();
            queue.RemoveRange(0, roomSize);
            StringWriter xml = new StringWriter();
            new XmlSerializer(typeof(List<PlayerData>)).Serialize(xml, room.Select(r => r.Data).ToList());
            foreach (Peer member in room) member.Room = room;
            Console.WriteLine("Room: " + string.Join(", ", room.Select(r => r.Data.Username)));
            Tell(room, EventCode.Match, ReqParamCode.PlayerList, xml.ToString());
        }

        /// <summary>Takes the peer out of the queue and its room; the others in the room get QuitRoom with its ID.</summary>
        void Leave(Peer peer, bool gone)
        {
            queue.Remove(peer);
            if (gone) peers.Remove(peer.EndPoint);
            if (peer.Room == null) return;
            peer.Room.Remove(peer);
            Tell(peer.Room, EventCode.QuitRoom, ReqParamCode.PlayerID, peer.Data.PlayerID);
            peer.Room = null;
        }
    }
}
