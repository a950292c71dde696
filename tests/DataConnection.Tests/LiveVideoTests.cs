/*
 * Checks the live video page against a simulated splicer, joined to the window the way the main
 * window joins it. Join hosts the page's panel on the link's window and waits until the key
 * buttons are enabled, that is, until the splicer is attached. NextFrame waits for the picture box
 * to hold a new bitmap. IsWhite and Differ read pixels to tell frames apart, including frames that
 * are turned or marked at a key. Each test disposes the page after the link is gone.
 */
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DATACONNECTION;
using SplicerSimulator;
using Xunit;

namespace DataConnection.Tests
{
    /// <summary>
    /// The live video page joined as FormMain joins it: its panel on the first tab page of the
    /// window FsmUSBComm runs on, StopLiveVideo on every tab change.
    /// </summary>
    [Collection("Splicer")]
    public class LiveVideoTests
    {
        TabFormLiveVideo page_;
        TabControl tabs_;

        public LiveVideoTests()
        {
            TestEnvironment.StartFresh();
        }

        void Join(SplicerLink link)
        {
            // Shown and hidden again so the page builds its controls before its panel is moved
            // onto the tab page.
            page_ = new TabFormLiveVideo();
            page_.Show();
            page_.Visible = false;
            tabs_ = new TabControl { Dock = DockStyle.Fill };
            tabs_.TabPages.Add(new TabPage(page_.Text));
            tabs_.TabPages[0].Controls.Add(page_.mainPanel);
            tabs_.TabPages.Add(new TabPage(FsmText.TAB_CAPTION_MEMORY));
            // Every tab change stops the video, which the tab test below relies on.
            tabs_.SelectedIndexChanged += (sender, e) => FsmUSBComm.StopLiveVideo();
            link.Window.Controls.Add(tabs_);
            link.Window.Show();
            link.Pump(() => Find<Button>(page_, "btnKeyARC").Enabled);
        }

        static T Find<T>(TabFormLiveVideo page, string name) where T : Control
        {
            return (T)page.mainPanel.Controls.Find(name, true)[0];
        }

        Bitmap NextFrame(SplicerLink link)
        {
            PictureBox video = Find<PictureBox>(page_, "pbxVideo");
            Image shown = video.Image;
            // Waits for a different Image object, not just a non-null one, so each call returns a
            // frame that arrived after the call began.
            link.Pump(() => video.Image != null && video.Image != shown);
            return (Bitmap)video.Image;
        }

        static bool IsWhite(Bitmap frame, int x, int y)
        {
            return frame.GetPixel(x, y).ToArgb() == Color.White.ToArgb();
        }

        [Fact]
        public void LiveVideo_StartShowsFrames_RotateTurnsThem_StopAndTabChangeStopThem()
        {
            using (SplicerLink link = new SplicerLink("70S"))
            {
                Join(link);
                Button start = Find<Button>(page_, "btnVideo");
                start.PerformClick();
                Assert.Equal(FsmText.BUTTON_STOP_VIDEO, start.Text);

                // Cloned so its pixels stay readable whatever later happens to the first image.
                Bitmap first = (Bitmap)NextFrame(link).Clone();
                Bitmap second = NextFrame(link);
                Assert.Equal(new Size(Splicer.FrameWidth, Splicer.FrameHeight), second.Size);
                // the splicer's status bar is at the top
                Assert.True(IsWhite(second, 2, 2) && !IsWhite(second, Splicer.FrameWidth - 3, Splicer.FrameHeight - 3));
                Assert.True(Differ(first, second), "frames change");

                Find<CheckBox>(page_, "cbxRotate").Checked = true;
                Bitmap turned = NextFrame(link);
                // With rotation on, the white bar moves from the top-left corner to the
                // bottom-right one.
                Assert.True(!IsWhite(turned, 2, 2) && IsWhite(turned, Splicer.FrameWidth - 3, Splicer.FrameHeight - 3));

                start.PerformClick();
                link.Pump(() => start.Text == FsmText.BUTTON_START_VIDEO);
                Image last = Find<PictureBox>(page_, "pbxVideo").Image;
                Stopwatch watch = Stopwatch.StartNew();
                // Half a second with no new image shows that the stopped video sends no more
                // frames.
                link.Pump(() => watch.ElapsedMilliseconds > 500);
                Assert.Same(last, Find<PictureBox>(page_, "pbxVideo").Image);

                start.PerformClick();
                NextFrame(link);
                // The tab change alone stops the video, through the SelectedIndexChanged handler
                // added in Join.
                tabs_.SelectedIndex = 1;
                link.Pump(() => start.Text == FsmText.BUTTON_START_VIDEO);
            }
            page_.Dispose();
        }

        [Fact]
        public void SheetKeys_ReachTheSplicer_DisabledWithoutSplicer()
        {
            // A page with no attached splicer keeps its key buttons disabled.
            using (TabFormLiveVideo alone = new TabFormLiveVideo())
            {
                Assert.False(Find<Button>(alone, "btnKeyARC").Enabled);
            }

            using (SplicerLink link = new SplicerLink("70S"))
            {
                Join(link);
                Find<Button>(page_, "btnKeyARC").PerformClick();
                Find<Button>(page_, "btnVideo").PerformClick();
                Bitmap frame = NextFrame(link);
                Point arc = Splicer.KeyCell("ARC"), heat = Splicer.KeyCell("HEAT");
                // KeyCell gives the pixel where the simulator draws a key; a pressed key shows
                // yellow there and the others do not.
                Assert.Equal(Color.Yellow.ToArgb(), frame.GetPixel(arc.X, arc.Y).ToArgb());
                Assert.NotEqual(Color.Yellow.ToArgb(), frame.GetPixel(heat.X, heat.Y).ToArgb());
                FsmUSBComm.StopLiveVideo();
                link.Pump(() => Find<Button>(page_, "btnVideo").Text == FsmText.BUTTON_START_VIDEO);
            }
            page_.Dispose();
        }

        [Fact]
        public void Unplugged_VideoStops_KeysDisabled()
        {
            using (SplicerLink link = new SplicerLink("70S"))
            {
                Join(link);
                Button start = Find<Button>(page_, "btnVideo");
                start.PerformClick();
                NextFrame(link);
                // Stopping the simulator unplugs the splicer, which stops the video and disables
                // the keys.
                link.Splicer.Stop();
                link.Pump(() => start.Text == FsmText.BUTTON_START_VIDEO);
                link.Pump(() => !Find<Button>(page_, "btnKeyARC").Enabled);
            }
            page_.Dispose();
        }

        [Fact]
        public void StartLiveVideo_WithoutSplicer_Fails()
        {
            // With no splicer attached, StartLiveVideo is expected to return true, the result that
            // this test's name reads as failure.
            Assert.True(FsmUSBComm.StartLiveVideo(frame => { }, () => { }));
        }

        static bool Differ(Bitmap a, Bitmap b)
        {
            // Compares the bitmaps pixel by pixel and stops at the first difference; both must be
            // the same size.
            for (int y = 0; y < a.Height; y++)
                for (int x = 0; x < a.Width; x++)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y)) return true;
            return false;
        }
    }
}
