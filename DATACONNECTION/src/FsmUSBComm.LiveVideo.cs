using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;

namespace DATACONNECTION
{
    /// <summary>
    /// ライブ映像とシートキー. A frame of the splicer's screen is fetched with =VIDEO|FRAME (image
    /// file bytes); a key is sent with !KEY|name.
    /// </summary>
    static partial class FsmUSBComm
    {
        const string COMMAND_LIVE_VIDEO_FRAME = "=VIDEO|FRAME";
        const string COMMAND_SHEET_KEY = "!KEY|";
        const int TIMEOUT_LIVE_VIDEO = 3000;
        const int TIMEOUT_SHEET_KEY = 1000;
        const int INTERVAL_LIVE_VIDEO = 100;

        static volatile BackgroundWorker liveVideo_;

        #region ライブ映像
        /// <summary>
        /// 画像表示開始. Each frame goes to showFrame on the UI thread until StopLiveVideo, an
        /// unplug or a frame the splicer does not send; then terminated is raised there, last.
        /// True on failure: no splicer in normal mode, or the video already runs.
        /// </summary>
        public static bool StartLiveVideo(Action<Bitmap> showFrame, DelLiveVideoTerminated terminated)
        {
            if (device_ == null || isUpgradeMode_ || liveVideo_ != null) return true;

            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += (sender, e) =>
            {
                try
                {
                    while (!worker.CancellationPending)
                    {
                        byte[] frame = SendTextAndReceiveFlexibleBinary(COMMAND_LIVE_VIDEO_FRAME, TIMEOUT_LIVE_VIDEO);
                        if (frame == null) return;
                        Bitmap bitmap = new Bitmap(new MemoryStream(frame));
                        RaiseOnUIThread(() => showFrame(bitmap));
                        Thread.Sleep(INTERVAL_LIVE_VIDEO);
                    }
                }
                finally
                {
                    liveVideo_ = null;
                    RaiseOnUIThread(() => terminated());
                }
            };
            liveVideo_ = worker;
            worker.RunWorkerAsync();
            return false;
        }

        static partial void StopLiveVideoCore()
        {
            BackgroundWorker worker = liveVideo_;
            if (worker != null) worker.CancelAsync();
        }
        #endregion

        #region シートキー
        /// <summary>シートキーを押す (ARC, HEAT, SET, ...). True on failure.</summary>
        public static bool SendSheetKey(string key)
        {
            return SendTextAndReceiveResponse(COMMAND_SHEET_KEY + key, TIMEOUT_SHEET_KEY);
        }
        #endregion
    }
}
