/*
 * Drives the stored-image page of a simulated 70S splicer from end to end. The page is hosted on
 * the link, numbers are typed into its text box, the download button is clicked, and then the rows
 * built in pnlPicture are checked. The progress delegates only record start and end, and the test
 * pumps messages until the end flag is set before it reads any rows. A bad input, a second
 * download and an unanswered request are then tried on the same page in turn.
 */
using System.Linq;
using System.Windows.Forms;
using DATACONNECTION;
using Xunit;

namespace DataConnection.Tests
{
    public class CameraImageTests
    {
        [Fact]
        public void StoredImagesAreShownWithDateAndErrorsAndEmptySlots()
        {
            using (SplicerLink link = new SplicerLink("70S"))
            {
                TabPageCameraImage page = new TabPageCameraImage();
                bool started = false, ended = false;
                // started is reset before the bad input below, so a false there shows that the
                // download never began.
                page.progressStart = (min, max, state) => started = true;
                page.progressUpdate = progress => { };
                page.progressEnd = () => ended = true;
                link.Host(page);
                link.WaitForEvents(2);
                TextBox numbers = (TextBox)page.mainPanel.Controls["txtBoxNo"];
                Button download = (Button)page.mainPanel.Controls["btnDownload"];

                // the splicer holds images 1..5
                numbers.Text = "6,3-4";
                download.PerformClick();
                link.Pump(() => ended);

                // Rows come back in number order: "6,3-4" gives 3, 4 and 6, and 6, which is beyond
                // the five stored images, becomes an empty slot.
                TabPageCameraImage.PicturePanel[] rows = page.pnlPicture.Controls.OfType<TabPageCameraImage.PicturePanel>().ToArray();
                Assert.Equal(new[] { "No. 3", "No. 4", "No. 6" }, rows.Select(row => row.lblNo.Text));
                Assert.NotNull(rows[0].pictureX.Image);
                Assert.NotNull(rows[0].pictureY.Image);
                Assert.Equal("2024.03.31  18:21", rows[0].lblDate.Text);
                // Splitting on both CR and LF with empty entries removed accepts either line
                // ending between the error names.
                Assert.Equal(new[] { "Too Dusty Fiber", "Large Fiber Offset" }, rows[0].lblErr.Text.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries));
                Assert.Equal("2024.03.31  13:28", rows[1].lblDate.Text);
                Assert.True(rows[2].lblNoImageX.Visible);
                Assert.True(rows[2].lblNoImageY.Visible);
                Assert.Null(rows[2].pictureX.Image);

                started = false;
                numbers.Text = "1-x";
                // MessageShownBy returns the text of the message box that the click raised; the
                // bad token of the range follows the error text in quotes.
                Assert.Equal(FsmText.ERROR_CANNOT_INPUT + "\"x\"", SplicerLink.MessageShownBy(download.PerformClick));
                Assert.False(started);

                // the next download releases the rows and pictures shown before
                System.Drawing.Image shown = rows[0].pictureX.Image;
                numbers.Text = "3";
                ended = false;
                download.PerformClick();
                link.Pump(() => ended);
                // A disposed Image throws ArgumentException on Width, which proves the earlier
                // picture was released and not just replaced.
                Assert.True(rows[0].IsDisposed);
                Assert.Throws<System.ArgumentException>(() => shown.Width);

                // an image request the splicer leaves unanswered ends the download with a message
                link.Splicer.On("=MEM|SIMG-Y-", (text, raw) => null);
                // Only the Y image request goes unanswered, so the download stalls partway and
                // must still end, show the message and enable the button again.
                ended = false;
                Assert.Equal(FsmText.ERROR_SPLICER_NOT_READY, SplicerLink.MessageShownBy(() => { download.PerformClick(); link.Pump(() => ended); }));
                Assert.True(download.Enabled);
            }
        }
    }
}
