using System;
using System.Text;
using System.Windows.Forms;
using UsbModule;
using UsbModule.UsbDefinition;

namespace DATACONNECTION
{
    /// <summary>
    /// スプライサとのUSB通信. The driver (UsbModule) watches for the splicer on its own thread;
    /// the attach, detach and transfer events are raised on the UI thread of the window given to
    /// Initialize. Send* may be called from any thread: one request and its reply at a time.
    /// </summary>
    static partial class FsmUSBComm
    {
        #region イベント
        /// <summary>通常モードで接続された直後 (情報取得前)</summary>
        public static event DelUsbAttach AttachUsbFirst;
        /// <summary>通常モードの接続 (情報取得後) / 切断</summary>
        public static event DelUsbAttachforTab AttachUsbOnNormalMode;
        /// <summary>アップグレードモードの接続 / 切断</summary>
        public static event DelUsbAttach AttachUsbOnPcugMode;
        /// <summary>転送の開始 / 終了</summary>
        public static event DelUsbTransfer transferUSB;
        #endregion

        const int TIMEOUT_UPGRADE_MODE = 3000;

        static readonly object lock_ = new object();
        static Control window_;
        static UsbWatcher watcher_;
        static volatile UsbDevice device_;
        static volatile bool isUpgradeMode_;
        static volatile bool isTransferring_;
        static volatile bool isExchanging_;

        #region 状態
        /// <summary>通常モードまたはアップグレードモードで接続中</summary>
        public static bool isAttached { get { return device_ != null; } }
        public static bool isUpgradeMode { get { return device_ != null && isUpgradeMode_; } }
        /// <summary>スプライサが READY を返す (問い合わせる)</summary>
        public static bool isReady { get { return device_ != null && !isUpgradeMode_ && FsmParam.CheckStatus(); } }
        public static bool isTransferring { get { return isTransferring_; } }
        /// <summary>通信中または転送中</summary>
        public static bool isBusy { get { return isExchanging_ || isTransferring_; } }
        #endregion

        #region 初期化
        /// <summary>
        /// Starts watching for the splicer. One already plugged in is reported through the window's
        /// message queue, so after the window's Load.
        /// </summary>
        public static void Initialize(IntPtr handle)
        {
            window_ = Control.FromHandle(handle);
            UsbWatcher watcher = new UsbWatcher();
            watcher.Arrived += device => DeviceArrived(watcher, device);
            watcher.Removed += device => DeviceRemoved(watcher, device);
            watcher_ = watcher;
            watcher.Start();
        }

        /// <summary>What the stopped watcher still reports is dropped (RaiseFrom).</summary>
        public static void Uninitialize()
        {
            UsbWatcher watcher = watcher_;
            watcher_ = null;
            device_ = null;
            if (watcher != null)
            {
                watcher.Stop();
            }
        }
        #endregion

        #region 接続・切断 (UsbWatcher のスレッド)
        private static void DeviceArrived(UsbWatcher watcher, UsbDevice device)
        {
            if (watcher != watcher_) return;
            isUpgradeMode_ = (device.Mode == UsbDeviceMode.PCUG);
            device_ = device;
            if (isUpgradeMode_)
            {
                RaiseFrom(watcher, () => { if (AttachUsbOnPcugMode != null) AttachUsbOnPcugMode(true); });
                return;
            }

            RaiseFrom(watcher, () => { if (AttachUsbFirst != null) AttachUsbFirst(true); });

            // 機器情報の取得 (数秒かかる) はこのスレッドで行う
            FsmParam.currentSplicerinformation.Clear();
            bool attachmodel = !FsmParam.GetSplicerInformation() && FsmParam.parameterVersion_.ContainsKey(FsmParam.modelName.Replace("80S", "70S"));
            VersionManager.SetCurrentFirmwareVersion(FsmParam.firmVersion);

            RaiseFrom(watcher, () => { if (AttachUsbOnNormalMode != null) AttachUsbOnNormalMode(true, attachmodel); });
        }

        private static void DeviceRemoved(UsbWatcher watcher, UsbDevice device)
        {
            if (watcher != watcher_) return;
            device_ = null;
            if (isUpgradeMode_)
            {
                RaiseFrom(watcher, () => { if (AttachUsbOnPcugMode != null) AttachUsbOnPcugMode(false); });
            }
            else
            {
                RaiseFrom(watcher, () => { if (AttachUsbOnNormalMode != null) AttachUsbOnNormalMode(false, false); });
            }
        }

        /// <summary>An event of a watcher that has been stopped since is dropped.</summary>
        private static void RaiseFrom(UsbWatcher watcher, Action raise)
        {
            RaiseOnUIThread(() => { if (watcher == watcher_) raise(); });
        }

        /// <summary>
        /// From another thread the event is posted to the window's queue (in order); on the UI
        /// thread it is raised at once.
        /// </summary>
        private static void RaiseOnUIThread(Action raise)
        {
            Control window = window_;
            if (window != null && window.InvokeRequired)
            {
                window.BeginInvoke(raise);
            }
            else
            {
                raise();
            }
        }
        #endregion

        #region 転送
        /// <summary>
        /// Marks a long transfer. True on failure: no splicer, or a transfer already running.
        /// </summary>
        public static bool StartTransfer()
        {
            if (device_ == null || isTransferring_) return true;

            isTransferring_ = true;
            RaiseOnUIThread(() => { if (transferUSB != null) transferUSB(true); });
            return false;
        }

        public static void EndTransfer()
        {
            isTransferring_ = false;
            RaiseOnUIThread(() => { if (transferUSB != null) transferUSB(false); });
        }

        /// <summary>
        /// ?PCUG: the splicer answers, drops and comes back in upgrade mode (AttachUsbOnPcugMode).
        /// True on failure.
        /// </summary>
        public static bool RequestUpgradeMode()
        {
            if (device_ == null || isUpgradeMode_) return true;

            return SendTextAndReceiveResponse(FsmCommand.CHANGE_TO_UPGRADE_MODE, TIMEOUT_UPGRADE_MODE);
        }

        /// <summary>ライブ映像を停止 (映像が動いていなければ何もしない)</summary>
        public static void StopLiveVideo()
        {
            StopLiveVideoCore();
        }

        /// <summary>Implemented where live video is (FsmUSBComm.LiveVideo.cs).</summary>
        static partial void StopLiveVideoCore();
        #endregion

        #region 送受信
        /// <summary>
        /// One request frame, one reply frame. Null when no splicer is attached or it does not
        /// answer in time.
        /// </summary>
        private static byte[] Exchange(byte[] request, int timeout)
        {
            lock (lock_)
            {
                UsbDevice device = device_;
                if (device == null) return null;

                isExchanging_ = true;
                try
                {
                    return device.Transfer(request, timeout);
                }
                finally
                {
                    isExchanging_ = false;
                }
            }
        }

        /// <summary>Null or "" on failure.</summary>
        public static string SendTextAndReceiveText(string text, int timeout)
        {
            byte[] reply = Exchange(Encoding.ASCII.GetBytes(text), timeout);
            return reply == null ? null : Encoding.ASCII.GetString(reply);
        }

        /// <summary>The reply of any length; null on failure or an empty reply.</summary>
        public static byte[] SendTextAndReceiveFlexibleBinary(string text, int timeout)
        {
            byte[] reply = Exchange(Encoding.ASCII.GetBytes(text), timeout);
            return (reply == null || reply.Length == 0) ? null : reply;
        }

        /// <summary>The reply of exactly length bytes; null otherwise.</summary>
        public static byte[] SendTextAndReceiveFixedBinary(string text, int length, int timeout)
        {
            byte[] reply = Exchange(Encoding.ASCII.GetBytes(text), timeout);
            return (reply == null || reply.Length != length) ? null : reply;
        }

        /// <summary>True on failure (no reply, or an empty one).</summary>
        public static bool SendTextAndReceiveResponse(string text, int timeout)
        {
            string reply = SendTextAndReceiveText(text, timeout);
            return reply == null || reply == "";
        }
        #endregion
    }
}
