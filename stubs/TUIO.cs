// Small replacement for the TUIO client library, which no package registry serves. It binds a UDP
// port, reads TUIO 1.1 /tuio/2Dcur messages (alive, set, fseq) from OSC bundles and reports the
// cursors to its listeners at each fseq. Objects are not tracked.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TUIO
{
    public interface TuioListener
    {
        void addTuioObject(TuioObject tobj);
        void updateTuioObject(TuioObject tobj);
        void removeTuioObject(TuioObject tobj);
        void addTuioCursor(TuioCursor tcur);
        void updateTuioCursor(TuioCursor tcur);
        void removeTuioCursor(TuioCursor tcur);
        /// <summary>
        /// Listeners are given an empty TuioTime here, where the TUIO library passes the time of
        /// the frame.
        /// </summary>
        void refresh(TuioTime frameTime);
    }

    public class TuioObject
    {
    }

    public class TuioTime
    {
    }

    public class TuioPoint
    {
        protected float xpos, ypos;

        internal TuioPoint(float x, float y)
        {
            xpos = x;
            ypos = y;
        }

        public float getX()
        {
            return xpos;
        }

        public float getY()
        {
            return ypos;
        }
    }

    public class TuioCursor : TuioPoint
    {
        private readonly long sessionId;
        private readonly List<TuioPoint> path = new List<TuioPoint>();

        internal TuioCursor(long sessionId, float x, float y) : base(x, y)
        {
            this.sessionId = sessionId;
            path.Add(new TuioPoint(x, y));
        }

        public long getSessionID()
        {
            return sessionId;
        }

        /// <summary>
        /// Every position of the cursor, oldest first; the last one is the current position.
        /// </summary>
        public List<TuioPoint> getPath()
        {
            return path;
        }

        internal void update(float x, float y)
        {
            xpos = x;
            ypos = y;
            path.Add(new TuioPoint(x, y));
        }
    }

    public class TuioClient
    {
        private readonly int port;
        private readonly List<TuioListener> listeners = new List<TuioListener>();
        private readonly Dictionary<long, TuioCursor> cursors = new Dictionary<long, TuioCursor>();
        private readonly Dictionary<long, TuioPoint> framePositions = new Dictionary<long, TuioPoint>();
        private List<long> alive = new List<long>();
        private UdpClient socket;
        private volatile bool connected;

        public TuioClient(int port)
        {
            this.port = port;
        }

        public void addTuioListener(TuioListener listener)
        {
            lock (listeners)
            {
                listeners.Add(listener);
            }
        }

        public void removeTuioListener(TuioListener listener)
        {
            lock (listeners)
            {
                listeners.Remove(listener);
            }
        }

        public bool isConnected()
        {
            return connected;
        }

        public void connect()
        {
            try
            {
                socket = new UdpClient(port);
            }
            catch (SocketException)
            {
                return;
            }
            connected = true;
            Thread thread = new Thread(receive);
            thread.IsBackground = true;
            thread.Start();
        }

        public void disconnect()
        {
            connected = false;
            if (socket != null)
                socket.Close();
        }

        private void receive()
        {
            IPEndPoint from = null;
            while (connected)
            {
                List<List<object>> messages = new List<List<object>>();
                try
                {
                    byte[] packet = socket.Receive(ref from);
                    readPacket(packet, 0, packet.Length, messages);
                }
                catch (Exception)
                {
                    // A closed socket ends the loop through connected; a malformed packet is
                    // dropped.
                    continue;
                }
                foreach (List<object> args in messages)
                    handle(args);
            }
        }

        /// <summary>
        /// Collects the arguments of every /tuio/2Dcur message in an OSC packet, looking into
        /// nested bundles.
        /// </summary>
        private static void readPacket(byte[] data, int pos, int end, List<List<object>> messages)
        {
            string address = readString(data, ref pos);
            if (address == "#bundle")
            {
                pos += 8; // time tag
                while (pos < end)
                {
                    int size = readInt(data, ref pos);
                    readPacket(data, pos, pos + size, messages);
                    pos += size;
                }
                return;
            }
            if (address != "/tuio/2Dcur")
                return;
            string types = readString(data, ref pos);
            List<object> args = new List<object>();
            for (int i = 1; i < types.Length; i++)
            {
                if (types[i] == 'i')
                    args.Add(readInt(data, ref pos));
                else if (types[i] == 'f')
                    args.Add(BitConverter.ToSingle(BitConverter.GetBytes(readInt(data, ref pos)), 0));
                else if (types[i] == 's')
                    args.Add(readString(data, ref pos));
                else
                    return;
            }
            if (args.Count > 0 && args[0] is string)
                messages.Add(args);
        }

        private static int readInt(byte[] data, ref int pos)
        {
            int value = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(data, pos));
            pos += 4;
            return value;
        }

        private static string readString(byte[] data, ref int pos)
        {
            int length = Array.IndexOf(data, (byte)0, pos) - pos;
            string value = Encoding.ASCII.GetString(data, pos, length);
            pos += (length / 4 + 1) * 4;
            return value;
        }

        private void handle(List<object> args)
        {
            string command = (string)args[0];
            if (command == "alive")
            {
                alive = new List<long>();
                for (int i = 1; i < args.Count; i++)
                    alive.Add((int)args[i]);
            }
            else if (command == "set")
            {
                // Only the id and position of a set are kept; the speed and acceleration arguments
                // are dropped, whereas the TUIO library's cursors also carry them.
                framePositions[(int)args[1]] = new TuioPoint((float)args[2], (float)args[3]);
            }
            else if (command == "fseq")
            {
                // The frame number is never read, so a late or repeated frame is applied like any
                // other; the TUIO library compares it with the last frame and skips late ones.
                TuioListener[] targets;
                lock (listeners)
                {
                    targets = listeners.ToArray();
                }
                foreach (long id in new List<long>(cursors.Keys))
                {
                    if (alive.Contains(id))
                        continue;
                    TuioCursor gone = cursors[id];
                    cursors.Remove(id);
                    foreach (TuioListener listener in targets)
                        listener.removeTuioCursor(gone);
                }
                foreach (long id in alive)
                {
                    TuioPoint position;
                    TuioCursor cursor;
                    if (!framePositions.TryGetValue(id, out position))
                        continue;
                    if (!cursors.TryGetValue(id, out cursor))
                    {
                        cursor = new TuioCursor(id, position.getX(), position.getY());
                        cursors.Add(id, cursor);
                        foreach (TuioListener listener in targets)
                            listener.addTuioCursor(cursor);
                    }
                    else if (cursor.getX() != position.getX() || cursor.getY() != position.getY())
                    {
                        cursor.update(position.getX(), position.getY());
                        foreach (TuioListener listener in targets)
                            listener.updateTuioCursor(cursor);
                    }
                }
                framePositions.Clear();
                foreach (TuioListener listener in targets)
                    listener.refresh(new TuioTime());
            }
        }
    }
}
