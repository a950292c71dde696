// Stands in for the fusion splicer itself, the device at the other end of the USB cable.
// Starting it is plugging the splicer in, Stop() is unplugging it. It keeps its own state and
// answers the program over TCP on 127.0.0.1 (the USB driver stand-in, stubs/UsbModule, is the
// other end).   mono SplicerSimulator.exe <model> [port]
//   model: 70S, 70R, 70S+, 70R+ or any other name (reported as is); port: else FSM_SPLICER_PORT,
//   else 50070.
//
// Framing, both ways: 4-byte little-endian length, then the payload; an empty frame is "no answer".
// On connect the splicer sends one frame first: its mode, ASCII "NORMAL" or "PCUG" (the USB
// product it enumerates as). After that every request frame gets exactly one reply frame.
// Normal mode: a request is ASCII text "HEAD|..." and goes to the handler registered (On) for
// its longest matching prefix; the reply is text "HEAD|ID=VALUE|..." or binary. A request no
// handler takes gets an empty frame. Upgrade mode: every frame goes to pcugHandler.
// Replug(upgradeMode) drops the connection (after the current reply, when called from a
// handler) and lets the splicer come back in that mode at the program's next poll.
//
// Commands, each file's header giving the forms it chose:
//   Splicer.Info.cs        =INF|..., ?GETVERSION|GUIDEMESSAGE, ?BV, %SPLINITIAL:, %HEATINITIAL:
//   Splicer.Images.cs      =MEM|SIMGINF-n, =MEM|SIMG-X-n, =MEM|SIMG-Y-n
//   Splicer.Pcug.cs        ?PCUG and the upgrade mode
//   Splicer.Parameters.cs  =MEM|COUNT, =MEM|DATA-n, %SPL/#SPL, %HEAT/#HEAT, %UTY/#UTY
//   Splicer.Config.cs      ?GETCONFIG*, ?SETCONFIG*, ?GETECCCOMP, ?SETECCCOMP, !BPSLC
//   Splicer.Video.cs       live frames, keys
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SplicerSimulator
{
    public partial class Splicer
    {
        public const string ENV_PORT = "FSM_SPLICER_PORT";
        public const int DEFAULT_PORT = 50070;

        /// <summary>The model as given ("70S", "70S+", ...).</summary>
        public readonly string modelName;

        /// <summary>Set by RegisterPcug: answers every frame in upgrade mode.</summary>
        public Func<byte[], byte[]> pcugHandler;

        public bool isUpgradeMode { get; private set; }

        readonly Dictionary<string, Func<string, byte[], byte[]>> handlers_ = new Dictionary<string, Func<string, byte[], byte[]>>();
        readonly object lock_ = new object();
        TcpListener listener_;
        TcpClient client_;
        Thread thread_;
        bool dropAfterReply_;

        public Splicer(string model)
        {
            modelName = model;
            RegisterInfo();
            RegisterImages();
            RegisterPcug();
            RegisterParameters();
            RegisterConfig();
            RegisterVideo();
        }

        partial void RegisterInfo();
        partial void RegisterImages();
        partial void RegisterPcug();
        partial void RegisterParameters();
        partial void RegisterConfig();
        partial void RegisterVideo();

        /// <summary>
        /// handler(request as ASCII text, raw request) returns the reply; null = empty frame.
        /// </summary>
        public void On(string prefix, Func<string, byte[], byte[]> handler)
        {
            handlers_[prefix] = handler;
        }

        public static byte[] Text(string s)
        {
            return s == null ? null : Encoding.ASCII.GetBytes(s);
        }

        /// <summary>Plugs the splicer in.</summary>
        public void Start(int port)
        {
            lock (lock_)
            {
                listener_ = new TcpListener(IPAddress.Loopback, port);
                listener_.Start();
                thread_ = new Thread(Serve);
                thread_.IsBackground = true;
                thread_.Name = "Splicer " + modelName;
                thread_.Start(listener_);
            }
        }

        /// <summary>Unplugs the splicer.</summary>
        public void Stop()
        {
            Thread thread;
            lock (lock_)
            {
                if (listener_ != null) listener_.Stop();
                listener_ = null;
                if (client_ != null) client_.Close();
                thread = thread_;
            }
            if (thread != null && thread != Thread.CurrentThread) thread.Join(5000);
        }

        /// <summary>Drops the connection and comes back in the given mode.</summary>
        public void Replug(bool upgradeMode)
        {
            lock (lock_)
            {
                isUpgradeMode = upgradeMode;
                if (Thread.CurrentThread == thread_) dropAfterReply_ = true;
                else if (client_ != null) client_.Close();
            }
        }

        void Serve(object state)
        {
            TcpListener listener = (TcpListener)state;
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception e)
                {
                    if (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException) return;
                    throw;
                }
                lock (lock_)
                {
                    if (listener_ != listener) { client.Close(); return; }
                    client_ = client;
                    dropAfterReply_ = false;
                }
                try
                {
                    Session(client.GetStream());
                }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
                lock (lock_)
                {
                    client.Close();
                    client_ = null;
                }
            }
        }

        void Session(NetworkStream stream)
        {
            WriteFrame(stream, Text(isUpgradeMode ? "PCUG" : "NORMAL"));
            byte[] request;
            while (!dropAfterReply_ && (request = ReadFrame(stream)) != null)
            {
                WriteFrame(stream, Answer(request) ?? new byte[0]);
            }
        }

        byte[] Answer(byte[] request)
        {
            try
            {
                if (isUpgradeMode) return pcugHandler == null ? null : pcugHandler(request);

                string text = Encoding.ASCII.GetString(request);
                string best = null;
                foreach (string prefix in handlers_.Keys)
                {
                    if (text.StartsWith(prefix, StringComparison.Ordinal) && (best == null || prefix.Length > best.Length)) best = prefix;
                }
                return best == null ? null : handlers_[best](text, request);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Splicer: request failed: " + e);
                return null;
            }
        }

        static void WriteFrame(Stream stream, byte[] payload)
        {
            byte[] frame = new byte[4 + payload.Length];
            BitConverter.GetBytes(payload.Length).CopyTo(frame, 0);
            payload.CopyTo(frame, 4);
            stream.Write(frame, 0, frame.Length);
        }

        static byte[] ReadFrame(Stream stream)
        {
            byte[] header = ReadBytes(stream, 4);
            if (header == null) return null;
            int length = BitConverter.ToInt32(header, 0);
            if (length < 0) throw new IOException("bad frame length " + length);
            return ReadBytes(stream, length);
        }

        static byte[] ReadBytes(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int done = 0; done < count; )
            {
                int n = stream.Read(buffer, done, count - done);
                if (n <= 0) return null;
                done += n;
            }
            return buffer;
        }

        static void Main(string[] args)
        {
            int port;
            if (args.Length < 2 || !int.TryParse(args[1], out port))
            {
                if (!int.TryParse(Environment.GetEnvironmentVariable(ENV_PORT), out port)) port = DEFAULT_PORT;
            }
            Splicer splicer = new Splicer(args.Length > 0 ? args[0] : "70S");
            splicer.Start(port);
            Console.WriteLine("Splicer " + splicer.modelName + " plugged in on 127.0.0.1:" + port + " (Enter unplugs it)");
            // Without a console (stdin closed) it stays plugged in until the process is ended.
            if (Console.ReadLine() == null) Thread.Sleep(Timeout.Infinite);
            splicer.Stop();
        }
    }
}
