// Stands in for the splice images the splicer stores (part of the simulated splicer, see
// Splicer.cs). Slots 1..storedImages hold an image pair (X and Y camera) with its save date and
// error codes, generated from the slot number; every other slot is empty.
//   =MEM|SIMGINF-n  -> =MEM|SIMGINF-n|DATE=yyyyMMddHHmmss|ERROR=code,code,...
//                      (codes are the splicer's error names, NOERROR when none)
//   =MEM|SIMG-X-n   -> the X camera image as a BMP file (portrait on models with an R)
//   =MEM|SIMG-Y-n   -> the same for the Y camera
//   an empty slot or a number that is not one: one byte 0x15 (NAK) for each of the three
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace SplicerSimulator
{
    public partial class Splicer
    {
        const byte NAK = 0x15;
        static readonly string[] IMAGE_ERRORS = { "NOERROR", "L-Bad Fiber Position", "Too Dusty Fiber", "L-R Large Cleave Angle", "Large Fiber Offset", "Weak Arc Power" };

        /// <summary>Number of filled image slots, counted from 1.</summary>
        public int storedImages = 5;

        partial void RegisterImages()
        {
            On("=MEM|SIMGINF-", (text, raw) => ImageInformation(ImageSlot(text, "=MEM|SIMGINF-")));
            On("=MEM|SIMG-X-", (text, raw) => Image(ImageSlot(text, "=MEM|SIMG-X-"), "X"));
            On("=MEM|SIMG-Y-", (text, raw) => Image(ImageSlot(text, "=MEM|SIMG-Y-"), "Y"));
        }

        /// <summary>The slot number, 0 when empty or not a number.</summary>
        int ImageSlot(string request, string head)
        {
            int slot;
            if (!int.TryParse(request.Substring(head.Length), out slot) || slot < 1 || slot > storedImages) return 0;
            return slot;
        }

        byte[] ImageInformation(int slot)
        {
            if (slot == 0) return new byte[] { NAK };
            DateTime saved = new DateTime(2024, 4, 1, 9, 0, 0).AddHours(-5 * slot).AddMinutes(7 * slot).AddSeconds(slot);
            string errors = IMAGE_ERRORS[(slot - 1) % IMAGE_ERRORS.Length];
            if (slot % 3 == 0) errors += "," + IMAGE_ERRORS[(slot + 1) % IMAGE_ERRORS.Length];
            return Text("=MEM|SIMGINF-" + slot + "|DATE=" + saved.ToString("yyyyMMddHHmmss") + "|ERROR=" + errors);
        }

        /// <summary>Two fibers meeting at the centre, their offset growing with the slot.</summary>
        byte[] Image(int slot, string camera)
        {
            if (slot == 0) return new byte[] { NAK };
            bool portrait = modelName.Contains("R");
            using (Bitmap bitmap = portrait ? new Bitmap(240, 320) : new Bitmap(320, 240))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 12))
            {
                int w = bitmap.Width, h = bitmap.Height;
                int offset = camera == "X" ? slot * 2 : -slot * 2;
                g.Clear(Color.FromArgb(40, 40, 48));
                g.FillRectangle(Brushes.LightGray, 0, h / 2 - 20, w / 2 - 4, 40);
                g.FillRectangle(Brushes.LightGray, w / 2 + 4, h / 2 - 20 + offset, w / 2 - 4, 40);
                g.DrawString(camera + "  No. " + slot, font, Brushes.Yellow, 6, 6);

                using (MemoryStream stream = new MemoryStream())
                {
                    bitmap.Save(stream, ImageFormat.Bmp);
                    return stream.ToArray();
                }
            }
        }
    }
}
