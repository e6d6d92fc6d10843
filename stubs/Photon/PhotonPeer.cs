// Replacement of the Photon client library (ExitGames.Client.Photon), which no registry serves
// here: only the members the game calls. It really sends, as UDP datagrams to the "host:port" given
// to Connect, in a small own encoding of byte keys with int, string, enum (as int) and null values;
// stubs/ChairServer speaks the same through Message.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;

namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol { Udp }
    public enum PeerStateValue { Disconnected, Connecting, Connected }
    public enum StatusCode { Connect = 1024 }
    public enum DebugLevel { ERROR = 1 }

    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnEvent(EventData eventData);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters;
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public Dictionary<byte, object> Parameters;
    }

    /// <summary>One datagram: connect, connected (the peer ID as parameter 0), request, response, event or ping.</summary>
    public class Message
    {
        public const byte Connect = 0, Connected = 1, Request = 2, Response = 3, Event = 4, Ping = 5;
        public byte Kind, Code;
        public short ReturnCode;
        public Dictionary<byte, object> Parameters;

        public byte[] Encode()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);
            w.Write(Kind);
            w.Write(Code);
            w.Write(ReturnCode);
            w.Write(Parameters != null);
            if (Parameters != null)
            {
                w.Write((byte)Parameters.Count);
                foreach (KeyValuePair<byte, object> p in Parameters)
                {
                    w.Write(p.Key);
                    if (p.Value is string s) { w.Write((byte)2); w.Write(s); }
                    else if (p.Value == null) w.Write((byte)0);
                    else { w.Write((byte)1); w.Write(Convert.ToInt32(p.Value)); }
                }
            }
            return stream.ToArray();
        }

        public static Message Decode(byte[] data)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(data));
            Message m = new Message { Kind = r.ReadByte(), Code = r.ReadByte(), ReturnCode = r.ReadInt16() };
            if (r.ReadBoolean())
            {
                m.Parameters = new Dictionary<byte, object>();
                for (int n = r.ReadByte(); n > 0; n--)
                {
                    byte key = r.ReadByte();
                    byte type = r.ReadByte();
                    m.Parameters[key] = type == 2 ? r.ReadString() : type == 1 ? (object)r.ReadInt32() : null;
                }
            }
            return m;
        }
    }

    public class PhotonPeer
    {
        readonly IPhotonPeerListener listener;
        readonly Stopwatch sinceSent = Stopwatch.StartNew();
        UdpClient udp;

        public PeerStateValue PeerState { get; private set; }
        public int PeerID { get; private set; } = -1;

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            this.listener = listener;
        }

        /// <summary>
        /// applicationName is ignored, whereas Photon uses it to pick the application on the
        /// server.
        /// </summary>
        public bool Connect(string serverAddress, string applicationName)
        {
            string[] hostPort = serverAddress.Split(':');
            udp = new UdpClient();
            udp.Connect(hostPort[0], int.Parse(hostPort[1]));
            PeerState = PeerStateValue.Connecting;
            Send(new Message { Kind = Message.Connect });
            return true;
        }

        void Send(Message message)
        {
            byte[] data = message.Encode();
            try
            {
                udp.Send(data, data.Length);
            }
            catch (SocketException e)
            {
                listener.DebugReturn(DebugLevel.ERROR, e.Message);
            }
            sinceSent.Restart();
        }

        /// <summary>
        /// sendReliable is ignored: the request leaves at once as one datagram and is never resent,
        /// whereas Photon queues operations until Service and resends reliable ones until they are
        /// acknowledged.
        /// </summary>
        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            if (PeerState != PeerStateValue.Connected) return false;
            Send(new Message { Kind = Message.Request, Code = customOpCode, Parameters = customOpParameters });
            return true;
        }

        /// <summary>Hands what arrived to the listener on the caller's thread; repeats an unanswered connect and keeps the connection alive with a ping each second.</summary>
        public void Service()
        {
            if (udp == null) return;
            // No timeout or disconnect is ever reported, and PeerState never goes back to
            // Disconnected, whereas Photon reports a timeout when the server stops answering.
            if (PeerState != PeerStateValue.Disconnected && sinceSent.ElapsedMilliseconds > 1000) Send(new Message { Kind = PeerState == PeerStateValue.Connected ? Message.Ping : Message.Connect });
            while (true)
            {
                Message m;
                try
                {
                    if (udp.Available == 0) return;
                    System.Net.IPEndPoint from = null;
                    m = Message.Decode(udp.Receive(ref from));
                }
                catch (SocketException)
                {
                    return;
                }
                if (m.Kind == Message.Connected)
                {
                    PeerID = (int)m.Parameters[0];
                    PeerState = PeerStateValue.Connected;
                    listener.OnStatusChanged(StatusCode.Connect);
                }
                else if (m.Kind == Message.Response)
                    listener.OnOperationResponse(new OperationResponse { OperationCode = m.Code, ReturnCode = m.ReturnCode, Parameters = m.Parameters ?? new Dictionary<byte, object>() });
                else if (m.Kind == Message.Event)
                    listener.OnEvent(new EventData { Code = m.Code, Parameters = m.Parameters ?? new Dictionary<byte, object>() });
            }
        }
    }
}
