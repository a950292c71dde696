// Stands in for the plug-and-play notifications of the splicer's USB driver library (UsbModule):
// a thread polls the bus for a splicer, raises Arrived when one answers, waits until it is lost
// (or the watcher stops) and raises Removed, then polls again. Both events are raised on the
// watcher's own thread, one after the other.
using System;
using System.Threading;

namespace UsbModule
{
    public sealed class UsbWatcher
    {
        const int POLL_INTERVAL = 500;
        const int OPEN_TIMEOUT = 2000;

        public event Action<UsbDevice> Arrived;
        public event Action<UsbDevice> Removed;

        readonly ManualResetEvent stop_ = new ManualResetEvent(false);
        Thread thread_;
        UsbDevice device_;

        public void Start()
        {
            thread_ = new Thread(Run);
            thread_.IsBackground = true;
            thread_.Name = "UsbWatcher";
            thread_.Start();
        }

        /// <summary>Closes the current device and waits for the thread; raises no event.</summary>
        public void Stop()
        {
            stop_.Set();
            UsbDevice device = device_;
            if (device != null) device.Close();
            if (thread_ != null && thread_ != Thread.CurrentThread) thread_.Join(10000);
        }

        void Run()
        {
            while (!stop_.WaitOne(0))
            {
                UsbDevice device = UsbDevice.Open(OPEN_TIMEOUT);
                if (device == null)
                {
                    stop_.WaitOne(POLL_INTERVAL);
                    continue;
                }
                device_ = device;
                if (stop_.WaitOne(0)) { device.Close(); break; }

                if (Arrived != null) Arrived(device);
                WaitHandle.WaitAny(new WaitHandle[] { device.Removed, stop_ });
                device.Close();
                device_ = null;
                if (!stop_.WaitOne(0) && Removed != null) Removed(device);
            }
        }
    }
}
