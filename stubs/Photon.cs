// Stand-in for the Photon client library (ExitGames.Client.Photon, Photon.Realtime),
// plus GameServer: a stand-in for the game's server, which is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters;
    }

    public enum StatusCode
    {
        ExceptionOnConnect = 1023,
        Connect = 1024,
        Disconnect = 1025,
        Exception = 1026,
        TimeoutDisconnect = 1040
    }

    public enum DebugLevel
    {
        OFF = 0,
        ERROR = 1,
        WARNING = 2,
        INFO = 3,
        ALL = 5
    }

    public enum ConnectionProtocol
    {
        Udp = 0,
        Tcp = 1
    }

    public enum PeerStateValue
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 3,
        Disconnecting = 4
    }

    public struct SendOptions
    {
        public bool Reliable;

        public static readonly SendOptions SendReliable = new SendOptions { Reliable = true };
    }

    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }

    public class PhotonPeer
    {
        private readonly IPhotonPeerListener _listener;
        private readonly List<StatusCode> _pendingStatus = new List<StatusCode>();

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            _listener = listener;
            PeerState = PeerStateValue.Disconnected;
        }

        public PeerStateValue PeerState { get; private set; }

        /// <summary>
        /// Unlike Photon, this stub never fails to connect, and it uses the address only in the
        /// printed line. A Connect status is queued and reaches the listener on the next Service,
        /// so no ExceptionOnConnect or timeout status is ever raised.
        /// </summary>
        public bool Connect(string serverAddress, string applicationName)
        {
            PeerState = PeerStateValue.Connecting;
            Console.WriteLine("Photon: connect " + serverAddress);
            _pendingStatus.Add(StatusCode.Connect);
            return true;
        }

        public void Disconnect()
        {
            if (PeerState == PeerStateValue.Disconnected)
            {
                return;
            }
            PeerState = PeerStateValue.Disconnected;
            Console.WriteLine("Photon: disconnect");
            _pendingStatus.Remove(StatusCode.Connect);
            _pendingStatus.Add(StatusCode.Disconnect);
        }

        public void Service()
        {
            while (_pendingStatus.Count > 0)
            {
                StatusCode status = _pendingStatus[0];
                _pendingStatus.RemoveAt(0);
                if (status == StatusCode.Connect && PeerState == PeerStateValue.Connecting)
                {
                    PeerState = PeerStateValue.Connected;
                }
                if (_listener != null)
                {
                    _listener.OnStatusChanged(status);
                }
            }
            EventData eventData;
            while (GameServer.TryTakeEvent(out eventData))
            {
                if (_listener != null)
                {
                    _listener.OnEvent(eventData);
                }
            }
        }

        /// <summary>
        /// The operation goes straight to GameServer within this call, and the send options are
        /// ignored. Photon instead queues the operation for sending and later answers through
        /// OnOperationResponse, which this stub never calls.
        /// </summary>
        public bool SendOperation(byte operationCode, Dictionary<byte, object> operationParameters, SendOptions sendOptions)
        {
            GameServer.Receive(operationCode, operationParameters);
            return true;
        }
    }

    // Not a Photon class: the stand-in for the game's server. It records and prints every
    // operation a peer sends, and holds events handed to it until a peer's next Service.
    public static class GameServer
    {
        private static readonly object Gate = new object();
        private static readonly Queue<EventData> Events = new Queue<EventData>();

        public static List<Dictionary<byte, object>> Operations = new List<Dictionary<byte, object>>();

        public static Func<Dictionary<byte, object>, string> Describe = DefaultDescribe;

        public static void Receive(byte operationCode, Dictionary<byte, object> parameters)
        {
            Dictionary<byte, object> copy = parameters == null
                ? new Dictionary<byte, object>()
                : new Dictionary<byte, object>(parameters);
            lock (Gate)
            {
                Operations.Add(copy);
            }
            Console.WriteLine("GameServer: operation " + Describe(copy));
        }

        public static void Push(byte code, Dictionary<byte, object> parameters)
        {
            EventData eventData = new EventData();
            eventData.Code = code;
            eventData.Parameters = parameters ?? new Dictionary<byte, object>();
            lock (Gate)
            {
                Events.Enqueue(eventData);
            }
        }

        public static bool TryTakeEvent(out EventData eventData)
        {
            lock (Gate)
            {
                if (Events.Count > 0)
                {
                    eventData = Events.Dequeue();
                    return true;
                }
            }
            eventData = null;
            return false;
        }

        public static void Reset()
        {
            lock (Gate)
            {
                Operations.Clear();
                Events.Clear();
            }
            Describe = DefaultDescribe;
        }

        public static string DefaultDescribe(Dictionary<byte, object> parameters)
        {
            List<string> parts = new List<string>();
            if (parameters != null)
            {
                foreach (KeyValuePair<byte, object> pair in parameters)
                {
                    parts.Add(pair.Key + "=" + FormatValue(pair.Value));
                }
            }
            return string.Join(", ", parts);
        }

        private static string FormatValue(object value)
        {
            if (value == null)
            {
                return "null";
            }
            if (value is string)
            {
                return (string)value;
            }
            IEnumerable items = value as IEnumerable;
            if (items != null)
            {
                List<string> parts = new List<string>();
                foreach (object item in items)
                {
                    parts.Add(FormatValue(item));
                }
                return "[" + string.Join(", ", parts) + "]";
            }
            return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

namespace Photon.Realtime
{
    internal static class RealtimeNamespace
    {
    }
}
