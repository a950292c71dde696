// Stands in for: the splicer's upgrade ("PCUG") mode with its 8 MiB ROM, and the writing of
// instruction data and BLE module data in normal mode (issue 4). Forms chosen:
//  ?PCUG -> ?PCUG|STATE=OK    (normal mode) then the splicer drops and comes back in upgrade mode.
//  PCUG packet (upgrade mode, one frame): 8 bytes  command, address (4, big endian),
//                            length (3, big endian); a write carries its data after the packet.
//    0x22 erase     -> 06 (ACK) / 15 (NAK)   the range becomes FF
//    0x20 write     -> 06 / 15               flash write: bits only go from 1 to 0 (erase first)
//    0x21 read      -> the bytes
//    0x30 verify    -> 4-byte sum of the bytes of the range (big endian)
//    0x23 model / 0x24 version -> the 16-byte field at 0x7FE000 / 0x7FE010 (text, 00-padded)
//    0x25 board id  -> 1 byte (ROM 0x1FFFC)
//    0xFF restart   -> 06, then the splicer comes back in normal mode with the version in its ROM
//  On ?PCUG the ROM's model ("FSM-70S/R" for 70S/70S+, "FSM-70R" for 70R/70R+), version and board
//  id fields are set from what the splicer reports in normal mode.
//  ROM map: sectors of 64 KiB up to 0x7EFFFF, then of 8 KiB; the program area starts at 0x20000.
//  The program writes sectors 2-47 and 127-134 (the message area, 48-126, is left alone).
//  ?EW|<target>|<i>/<n>|<text>  (normal mode; target GUIDEMESSAGE or BLE) part i of n of the data
//                            as S-records; the S0 record holds its version. Reply ?EW|<target>=OK
//                            (=NG for a part out of order or data without version). After the
//                            last part ?GETVERSION|GUIDEMESSAGE / ?BV report the new version.
using System;
using System.Collections.Generic;
using System.Text;

namespace SplicerSimulator
{
    public partial class Splicer
    {
        const uint ROM_SIZE = 0x00800000;
        const uint ADDRESS_OF_BOARD_ID = 0x0001FFFC;
        const uint ADDRESS_OF_MODEL = 0x007FE000;
        const uint ADDRESS_OF_VERSION = 0x007FE010;
        static readonly byte[] PCUG_ACK = { 0x06 };
        static readonly byte[] PCUG_NAK = { 0x15 };

        /// <summary>The ROM of the splicer (kept while it is unplugged or restarted).</summary>
        public byte[] Rom { get; private set; }

        readonly Dictionary<string, StringBuilder> received_ = new Dictionary<string, StringBuilder>();

        partial void RegisterPcug()
        {
            Rom = new byte[ROM_SIZE];
            for (int i = 0; i < Rom.Length; i++) Rom[i] = 0xFF;

            On("?PCUG", (text, raw) => { WriteInformation(); Replug(true); return Text("?PCUG|STATE=OK"); });
            On("?EW", (text, raw) => Text(ReceiveData(text)));
            pcugHandler = Pcug;
        }

        // ROM の情報欄 (model, version, board id) = the state the splicer reports in normal mode
        void WriteInformation()
        {
            byte[] information = new byte[32];
            Encoding.ASCII.GetBytes(modelName.StartsWith("70S") ? "FSM-70S/R" : "FSM-70R").CopyTo(information, 0);
            Encoding.ASCII.GetBytes(firmwareVersion).CopyTo(information, 16);
            information.CopyTo(Rom, ADDRESS_OF_MODEL);
            Rom[ADDRESS_OF_BOARD_ID] = boardVersion;
        }

        string ReceiveData(string text)
        {
            string[] fields = text.Split(new[] { '|' }, 4);
            if (fields.Length < 4) return "?EW|=NG";
            string result = "?EW|" + fields[1] + "=";
            string[] part = fields[2].Split('/');
            StringBuilder data;
            if (part[0] == "1") received_[fields[1]] = new StringBuilder();
            if (part.Length != 2 || !received_.TryGetValue(fields[1], out data)) return result + "NG";
            data.Append(fields[3]);
            if (part[0] != part[1]) return result + "OK";
            received_.Remove(fields[1]);
            string version = Header(data.ToString());
            if (version == "") return result + "NG";
            if (fields[1] == "BLE") bleVersion = version; else guideMessageVersion = version;
            return result + "OK";
        }

        // the text of the S0 record
        static string Header(string records)
        {
            foreach (string line in records.Split('\r', '\n'))
            {
                if (!line.StartsWith("S0") || line.Length < 10) continue;
                StringBuilder text = new StringBuilder();
                for (int i = 8; i < line.Length - 2; i += 2) text.Append((char)Convert.ToByte(line.Substring(i, 2), 16));
                return text.ToString().Trim('\0', ' ');
            }
            return "";
        }

        byte[] Pcug(byte[] packet)
        {
            if (packet.Length < 8) return PCUG_NAK;
            uint address = (uint)(packet[1] << 24 | packet[2] << 16 | packet[3] << 8 | packet[4]);
            uint length = (uint)(packet[5] << 16 | packet[6] << 8 | packet[7]);
            if ((ulong)address + length > ROM_SIZE) return PCUG_NAK;
            switch (packet[0])
            {
                case 0x23: return Slice(ADDRESS_OF_MODEL, 16);
                case 0x24: return Slice(ADDRESS_OF_VERSION, 16);
                case 0x25: return Slice(ADDRESS_OF_BOARD_ID, 1);
                case 0x21: return Slice(address, length);
                case 0x22:
                    for (uint i = 0; i < length; i++) Rom[address + i] = 0xFF;
                    return PCUG_ACK;
                case 0x20:
                    if (packet.Length != 8 + length) return PCUG_NAK;
                    for (uint i = 0; i < length; i++) Rom[address + i] &= packet[8 + i];
                    return PCUG_ACK;
                case 0x30:
                    uint sum = 0;
                    for (uint i = 0; i < length; i++) sum += Rom[address + i];
                    return new[] { (byte)(sum >> 24), (byte)(sum >> 16), (byte)(sum >> 8), (byte)sum };
                case 0xFF:
                    firmwareVersion = Encoding.ASCII.GetString(Slice(ADDRESS_OF_VERSION, 16)).TrimEnd('\0', ' ');
                    Replug(false);
                    return PCUG_ACK;
                default:
                    return PCUG_NAK;
            }
        }

        byte[] Slice(uint address, uint length)
        {
            byte[] bytes = new byte[length];
            Array.Copy(Rom, address, bytes, 0, length);
            return bytes;
        }
    }
}
