// Stands in for: the maker's firmware packages (.fju) that its update server offers.
// Layout (what Pcug reads): the text of the package, gzip-compressed with the program's own
// SELNODORFileHandler, shuffled with interval 3, with an optional 8-byte header
// "FJK" FF FF FF <boards> 00 (boards: 1 old board only, 2 new board only, 3 both).
// The text is  firmware "\0FJU" instruction data "\0FJU" BLE module data,  each part Motorola
// S-records. The firmware's records (S3) carry ROM addresses plus 0x0D000000 for an ASIC board;
// the model name and version are 16-byte fields at 0x7FE000 / 0x7FE010. Each data part starts with
// an S0 record holding its version; an empty part means "not in this package".
using System;
using System.Reflection;
using System.Text;

namespace UpdateServer
{
    public static class FirmwarePackage
    {
        public const int BOTH_BOARDS = 3;
        public const int NO_HEADER = -1;

        /// <summary>The firmware model field of a splicer model (70S, 70R, 70S+, ...).</summary>
        public static string RomModelName(string model)
        {
            return model.StartsWith("70S") ? "FSM-70S/R" : "FSM-70R";
        }

        /// <summary>A whole package: firmware, instruction data and BLE module data ("" = none).</summary>
        public static byte[] Make(string model, string version, bool isAsic, string guideVersion, string bleVersion, int boards)
        {
            string text = Firmware(RomModelName(model), version, isAsic) + "\0FJU"
                        + Data(guideVersion, 200000) + "\0FJU" + Data(bleVersion, 20000);
            return Pack(Encoding.ASCII.GetBytes(text), boards);
        }

        public static byte[] Pack(byte[] plain, int boards)
        {
            // the program's SELNODORFileHandler is internal to DataConnection.exe (copied beside)
            Type handler = Type.GetType("DATACONNECTION.SELNODORFileHandler, DataConnection", true);
            object[] shuffle = { handler.GetMethod("GZipCompress").Invoke(null, new object[] { plain }), null, true, 3 };
            handler.GetMethod("ShuffleEX").Invoke(null, shuffle);
            byte[] shuffled = (byte[])shuffle[1];
            if (boards == NO_HEADER) return shuffled;
            byte[] package = new byte[shuffled.Length + 8];
            new byte[] { 0x46, 0x4A, 0x4B, 0xFF, 0xFF, 0xFF, (byte)boards, 0 }.CopyTo(package, 0);
            shuffled.CopyTo(package, 8);
            return package;
        }

        public static string Firmware(string romModel, string version, bool isAsic)
        {
            uint offset = isAsic ? 0x0D000000u : 0u;
            byte[] code = Pattern(version, 4096);
            byte[] info = new byte[32];
            Encoding.ASCII.GetBytes(romModel).CopyTo(info, 0);
            Encoding.ASCII.GetBytes(version).CopyTo(info, 16);
            return Records(3, offset + 0x00020000, code) + Records(3, offset + 0x007FE000, info) + Record(7, 4, 0, new byte[0]);
        }

        public static string Data(string version, int size)
        {
            if (version == "") return "";
            return Record(0, 2, 0, Encoding.ASCII.GetBytes(version)) + Records(2, 0, Pattern(version, size)) + Record(8, 3, 0, new byte[0]);
        }

        static byte[] Pattern(string seed, int size)
        {
            byte[] bytes = new byte[size];
            int hash = seed.GetHashCode();
            for (int i = 0; i < size; i++) bytes[i] = (byte)(i * 7 + hash + i / 251);
            return bytes;
        }

        static string Records(int type, uint address, byte[] data)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < data.Length; i += 32)
            {
                byte[] part = new byte[Math.Min(32, data.Length - i)];
                Array.Copy(data, i, part, 0, part.Length);
                text.Append(Record(type, type + 1, address + (uint)i, part));
            }
            return text.ToString();
        }

        static string Record(int type, int addressLength, uint address, byte[] data)
        {
            byte[] body = new byte[1 + addressLength + data.Length];
            body[0] = (byte)(addressLength + data.Length + 1);
            for (int i = 0; i < addressLength; i++) body[addressLength - i] = (byte)(address >> (8 * i));
            data.CopyTo(body, 1 + addressLength);
            int sum = 0;
            StringBuilder text = new StringBuilder("S" + type);
            foreach (byte b in body) { sum += b; text.Append(b.ToString("X2")); }
            return text.Append(((byte)~sum).ToString("X2")).Append("\r\n").ToString();
        }
    }
}
