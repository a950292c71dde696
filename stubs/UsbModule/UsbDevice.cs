// Stands in for an opened splicer in the splicer's USB driver library (UsbModule).
// Frames on the wire, both ways: 4-byte little-endian length, then the payload. The splicer
// sends its mode first ("NORMAL" or "PCUG"); after that every request frame gets one reply
// frame. A reader thread takes the frames in; when the connection is lost the device counts
// as unplugged (Removed is set).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UsbModule.UsbDefinition;

namespace UsbModule
{
    public sealed class UsbDevice : IDisposable
    {
        const int MAX_FRAME = 64 * 1024 * 1024;

        readonly TcpClient client_;
        readonly NetworkStream stream_;
        readonly BlockingCollection<byte[]> frames_ = new BlockingCollection<byte[]>();
        readonly ManualResetEvent removed_ = new ManualResetEvent(false);
        readonly object writeLock_ = new object();

        public UsbDeviceMode Mode { get; private set; }

        /// <summary>Set once the splicer is gone (connection lost or closed).</summary>
        public WaitHandle Removed { get { return removed_; } }

        UsbDevice(TcpClient client, UsbDeviceMode mode)
        {
            client_ = client;
            stream_ = client.GetStream();
            Mode = mode;
            Thread reader = new Thread(ReadFrames);
            reader.IsBackground = true;
            reader.Name = "UsbDevice reader";
            reader.Start();
        }

        /// <summary>
        /// Looks for a splicer on the bus. Returns null when none answers with its mode within
        /// timeoutMs.
        /// </summary>
        public static UsbDevice Open(int timeoutMs)
        {
            TcpClient client = new TcpClient();
            try
            {
                client.Connect(UsbBus.HOST, UsbBus.Port);
                client.NoDelay = true;
                client.GetStream().ReadTimeout = timeoutMs;
                byte[] hello = ReadFrame(client.GetStream());
                client.GetStream().ReadTimeout = Timeout.Infinite;
                string mode = hello == null ? "" : Encoding.ASCII.GetString(hello);
                if (mode == "NORMAL") return new UsbDevice(client, UsbDeviceMode.NORMAL);
                if (mode == "PCUG") return new UsbDevice(client, UsbDeviceMode.PCUG);
            }
            catch (SocketException) { }
            catch (IOException) { }
            client.Close();
            return null;
        }

        /// <summary>
        /// Sends one frame and waits for the reply frame. Returns null when the splicer is gone
        /// or does not answer within timeoutMs. A reply left over from an earlier timeout is
        /// dropped first.
        /// </summary>
        public byte[] Transfer(byte[] request, int timeoutMs)
        {
            lock (writeLock_)
            {
                byte[] frame;
                while (frames_.TryTake(out frame)) { }

                frame = new byte[4 + request.Length];
                BitConverter.GetBytes(request.Length).CopyTo(frame, 0);
                request.CopyTo(frame, 4);
                try
                {
                    stream_.Write(frame, 0, frame.Length);
                }
                catch (Exception e)
                {
                    if (!(e is IOException || e is ObjectDisposedException)) throw;
                    Close();
                    return null;
                }
                byte[] reply;
                return frames_.TryTake(out reply, timeoutMs) ? reply : null;
            }
        }

        public void Close()
        {
            client_.Close();
            removed_.Set();
        }

        public void Dispose()
        {
            Close();
        }

        void ReadFrames()
        {
            try
            {
                byte[] frame;
                while ((frame = ReadFrame(stream_)) != null)
                {
                    frames_.Add(frame);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            frames_.CompleteAdding();
            removed_.Set();
        }

        /// <summary>Null at the end of the stream.</summary>
        static byte[] ReadFrame(Stream stream)
        {
            byte[] header = ReadBytes(stream, 4);
            if (header == null) return null;
            int length = BitConverter.ToInt32(header, 0);
            if (length < 0 || length > MAX_FRAME) throw new IOException("bad frame length " + length);
            return length == 0 ? new byte[0] : ReadBytes(stream, length);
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
    }
}
