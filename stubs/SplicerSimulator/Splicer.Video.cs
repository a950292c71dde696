// Stands in for: the splicer's live video of its screen and its sheet keys (issue 8).
//
// Forms chosen (the protocol leaves them open):
//   =VIDEO|FRAME      -> one frame of the splicer's screen as PNG file bytes (320 x 240).
//                        Every request is a new frame: a frame counter and a moving mark change
//                        from frame to frame.
//   !KEY|<name>       -> "!KEY|<name>=OK"; an unknown name gets no reply.
//                        Names: ARC HEAT SET RESET UP DOWN ENTER ESC MENU OPENCLOSE XY
// The screen: a white status bar at the top (so a turned frame is told apart), the X and Y
// camera views, and at the bottom one cell per key in the order of Keys; the cell of the
// last key pressed is yellow and its name is written beside the frame number.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace SplicerSimulator
{
    public partial class Splicer
    {
        public static readonly string[] Keys = { "ARC", "HEAT", "SET", "RESET", "UP", "DOWN", "ENTER", "ESC", "MENU", "OPENCLOSE", "XY" };
        public const int FrameWidth = 320, FrameHeight = 240, StatusBarHeight = 24, KeyCellHeight = 20;

        int frameNumber_;
        string lastKey_ = "";

        partial void RegisterVideo()
        {
            On("=VIDEO|FRAME", (text, raw) => Frame());
            On("!KEY|", (text, raw) =>
            {
                string key = text.Substring("!KEY|".Length);
                if (Array.IndexOf(Keys, key) < 0) return null;
                lastKey_ = key;
                return Text(text + "=OK");
            });
        }

        /// <summary>The centre of the key's cell in the bottom row of a frame.</summary>
        public static Point KeyCell(string key)
        {
            int width = FrameWidth / Keys.Length;
            return new Point(Array.IndexOf(Keys, key) * width + width / 2, FrameHeight - KeyCellHeight / 2);
        }

        byte[] Frame()
        {
            int n = frameNumber_++;
            using (Bitmap bitmap = new Bitmap(FrameWidth, FrameHeight))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 9))
            {
                g.Clear(Color.Navy);
                g.FillRectangle(Brushes.White, 0, 0, FrameWidth, StatusBarHeight);
                g.DrawString("Frame " + n + "   Key " + lastKey_, font, Brushes.Black, 4, 4);
                for (int view = 0; view < 2; view++)
                {
                    int left = view * FrameWidth / 2, top = StatusBarHeight + 8;
                    Rectangle area = new Rectangle(left + 4, top, FrameWidth / 2 - 8, FrameHeight - top - KeyCellHeight - 8);
                    g.FillRectangle(Brushes.Black, area);
                    g.DrawString(view == 0 ? "X" : "Y", font, Brushes.White, area.Left + 2, area.Top + 2);
                    g.FillRectangle(Brushes.Gray, area.Left, area.Top + area.Height / 2 - 6, area.Width, 12);
                    g.FillEllipse(Brushes.Orange, area.Left + (n * 6) % (area.Width - 12), area.Top + area.Height / 2 - 6, 12, 12);
                }
                int cell = FrameWidth / Keys.Length;
                for (int i = 0; i < Keys.Length; i++)
                {
                    g.FillRectangle(Keys[i] == lastKey_ ? Brushes.Yellow : Brushes.DimGray, i * cell + 1, FrameHeight - KeyCellHeight + 1, cell - 2, KeyCellHeight - 2);
                }
                using (MemoryStream stream = new MemoryStream())
                {
                    bitmap.Save(stream, ImageFormat.Png);
                    return stream.ToArray();
                }
            }
        }
    }
}
