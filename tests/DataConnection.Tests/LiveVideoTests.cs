using System;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using DATACONNECTION;
using SplicerSimulator;
using Xunit;

namespace DataConnection.Tests
{
    /// <summary>
    /// The live video page joined as FormMain joins it: its panel on a tab page, StopLiveVideo on
    /// every tab change, FsmUSBComm started on the window. The simulator is the splicer.
    /// </summary>
    [Collection("Splicer")]
    public class LiveVideoTests
    {
        Form window_;
        TabControl tabs_;
        TabFormLiveVideo page_;
        Splicer splicer_;

        /// <summary>Builds the window; plugs a splicer in when model is given.</summary>
        void Open(string model)
        {
            TestEnvironment.Init();
            // as FormMain does before USB starts (the model list the attach checks)
            if (FsmParam.parameterVersion_ == null) FsmParam.Initialize();
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Environment.SetEnvironmentVariable("FSM_SPLICER_PORT", port.ToString());

            window_ = new Form();
            tabs_ = new TabControl { Dock = DockStyle.Fill };
            window_.Controls.Add(tabs_);
            FsmUSBComm.Initialize(window_.Handle);
            page_ = new TabFormLiveVideo();
            page_.Show();
            page_.Visible = false;
            TabPage tabPage = new TabPage(page_.Text);
            tabPage.Controls.Add(page_.mainPanel);
            page_.tabPage = tabPage;
            tabs_.TabPages.Add(tabPage);
            tabs_.TabPages.Add(new TabPage("Memory"));
            tabs_.SelectedIndexChanged += (sender, e) => FsmUSBComm.StopLiveVideo();
            window_.Show();

            if (model != null) PlugIn(model);
        }

        void PlugIn(string model)
        {
            splicer_ = new Splicer(model);
            splicer_.Start(int.Parse(Environment.GetEnvironmentVariable("FSM_SPLICER_PORT")));
            Assert.True(WaitFor(() => Find<Button>("btnKeyARC").Enabled), "attach");
        }

        void Close()
        {
            if (splicer_ != null) splicer_.Stop();
            FsmUSBComm.Uninitialize();
            window_.Dispose();
            page_.Dispose();
        }

        T Find<T>(string name) where T : Control
        {
            return (T)page_.mainPanel.Controls.Find(name, true)[0];
        }

        Bitmap Picture { get { return (Bitmap)Find<PictureBox>("pbxVideo").Image; } }

        static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds) return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>The status bar of the splicer's screen is white, the rest of that row is not.</summary>
        static bool IsWhite(Bitmap bitmap, int x, int y)
        {
            return bitmap.GetPixel(x, y).ToArgb() == Color.White.ToArgb();
        }

        Bitmap NextFrame()
        {
            Image shown = Picture;
            Assert.True(WaitFor(() => Picture != null && Picture != shown), "a new frame");
            return Picture;
        }

        [Fact]
        public void LiveVideo_StartShowsFrames_RotateTurnsThem_StopAndTabChangeStopThem()
        {
            Open("70S");
            try
            {
                Button start = Find<Button>("btnVideo");
                start.PerformClick();
                Assert.Equal(FsmText.BUTTON_STOP_VIDEO, start.Text);

                Bitmap first = (Bitmap)NextFrame().Clone();
                Bitmap second = NextFrame();
                Assert.Equal(new Size(Splicer.FrameWidth, Splicer.FrameHeight), second.Size);
                Assert.True(IsWhite(second, 2, 2) && !IsWhite(second, 2, Splicer.FrameHeight - 3));
                Assert.NotEqual(Pixels(first), Pixels(second));

                Find<CheckBox>("cbxRotate").Checked = true;
                Bitmap turned = NextFrame();
                Assert.True(!IsWhite(turned, 2, 2) && IsWhite(turned, Splicer.FrameWidth - 3, Splicer.FrameHeight - 3));

                start.PerformClick();
                Assert.True(WaitFor(() => start.Text == FsmText.BUTTON_START_VIDEO), "stopped by the button");
                Image last = Picture;
                WaitFor(() => false, 500);
                Assert.Same(last, Picture);

                start.PerformClick();
                NextFrame();
                tabs_.SelectedIndex = 1;
                Assert.True(WaitFor(() => start.Text == FsmText.BUTTON_START_VIDEO), "stopped by a tab change");
            }
            finally
            {
                Close();
            }
        }

        [Fact]
        public void SheetKeys_ReachTheSplicer_DisabledWithoutSplicer()
        {
            Open(null);
            try
            {
                Button arc = Find<Button>("btnKeyARC");
                Assert.False(arc.Enabled);

                PlugIn("70S");
                arc.PerformClick();
                Find<Button>("btnVideo").PerformClick();
                Bitmap frame = NextFrame();
                Point cell = Splicer.KeyCell("ARC");
                Assert.Equal(Color.Yellow.ToArgb(), frame.GetPixel(cell.X, cell.Y).ToArgb());
                cell = Splicer.KeyCell("HEAT");
                Assert.NotEqual(Color.Yellow.ToArgb(), frame.GetPixel(cell.X, cell.Y).ToArgb());
            }
            finally
            {
                Close();
            }
        }

        [Fact]
        public void Unplugged_VideoStops_KeysDisabled()
        {
            Open("70S");
            try
            {
                Button start = Find<Button>("btnVideo");
                start.PerformClick();
                NextFrame();
                splicer_.Stop();
                Assert.True(WaitFor(() => start.Text == FsmText.BUTTON_START_VIDEO), "stopped by the unplug");
                Assert.False(Find<Button>("btnKeyARC").Enabled);
            }
            finally
            {
                Close();
            }
        }

        [Fact]
        public void StartLiveVideo_WithoutSplicer_Fails()
        {
            Open(null);
            try
            {
                Assert.True(FsmUSBComm.StartLiveVideo(frame => { }, () => { }));
            }
            finally
            {
                Close();
            }
        }

        static long Pixels(Bitmap bitmap)
        {
            long sum = 0;
            for (int y = 0; y < bitmap.Height; y += 2)
                for (int x = 0; x < bitmap.Width; x += 2)
                    sum = sum * 31 + bitmap.GetPixel(x, y).ToArgb();
            return sum;
        }
    }
}
