/*
 * Loads firmware update packages and drives a splicer through a firmware upgrade over USB. A
 * firmware-only S-record file is parsed into a ROM image filled with 0xFF, and the model and
 * version are read from that image. An FJU package is split on a separator into firmware,
 * instruction data and BLE module data, and the S0 headers of the last two give their versions.
 * After a successful load, DoUpgrade erases, writes and checksum-verifies each program sector from
 * the image, while WriteData sends the instruction and BLE text in chunks. Progress and status go
 * out through four events, and every bool method returns true on error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DATACONNECTION
{
    /// <summary>
    /// スプライサーのファームウェア書込み（PCUG：アップグレードモード）
    /// Loads an update package (the firmware as Motorola S-records; an FJU package adds the
    /// instruction data and the BLE module data), reads the model, version and board id of a
    /// splicer in upgrade mode and writes its program area sector by sector.
    /// A PCUG packet is 8 bytes: command, address (4 bytes, big endian), length (3 bytes, big
    /// endian); a write carries its data after the packet.
    /// </summary>
    internal class Pcug
    {
        #region Definition

        /// <summary>
        /// Filled by FsmConstForPCUG.GetSectorInformation. WriteSector uses startAddress as both
        /// the ROM image index and the device address, and sectorSize as the byte count.
        /// </summary>
        public struct StSectorInformation
        {
            public int sectorNumber;
            public uint sectorSize;
            public uint startAddress;
            public uint endAddress;
        }

        /// <summary>
        /// Holds what the connected splicer reported, filled only when GetModelAndVersion succeeds.
        /// </summary>
        public struct StFirmwareInformation
        {
            public string modelName;
            public string version;
        }

        /// <summary>
        /// Holds values read from the loaded image; isAsic records which address offset its records
        /// used.
        /// </summary>
        public struct StMotFirmware
        {
            public string modelName;
            public string version;
            public bool isAsic;
        }

        #endregion

        #region Const

        /// <summary>
        /// TIMEOUT_COMMAND covers information and restart requests, TIMEOUT_WRITE covers each
        /// erase, write and verify of one sector, and TIMEOUT_DATA covers each text chunk.
        /// </summary>
        private const int TIMEOUT_COMMAND = 3000;
        private const int TIMEOUT_WRITE = 10000;
        private const int TIMEOUT_DATA = 20000;

        /// <summary>
        /// A reply counts as acknowledged only when it is exactly this one byte.
        /// </summary>
        private const byte ACK = 0x06;
        /// <summary>
        /// A NUL followed by FJU. LoadFjuFile expects the parts in the order firmware, instruction
        /// data, BLE data.
        /// </summary>
        private const string FJU_SEPARATOR = "\0FJU";

        // ?EW の書込み先
        private const string TARGET_INSTRUCTION = "GUIDEMESSAGE";
        /// <summary>
        /// The target name goes into each text command and into the reply WriteData expects.
        /// </summary>
        private const string TARGET_BLE_MODULE = "BLE";

        #endregion

        #region Variable

        /// <summary>
        /// Raised only through the On* helpers, which do nothing when no handler is attached.
        /// </summary>
        public event DelStartProgress StartProgress;
        public event DelReportProgress ReportProgress;
        public event DelEndProgress EndProgress;
        public event DelChangeStatus ChangeStatus;

        private StFirmwareInformation currentFirmware_;
        private StMotFirmware newMotFirmware_;

        // ROMイメージ（ROMアドレス 0 から、未定義は 0xFF）
        private byte[] romImage_;
        // FJU の取扱説明データ、BLEモジュールデータ（S-record のテキストのまま送る）
        private string instructionData_ = "";
        /// <summary>
        /// An empty string means not loaded; the Ready accessors and WriteData both test for it.
        /// </summary>
        private string bleModuleData_ = "";

        /// <summary>
        /// Static, so the versions are shared by all instances; every firmware load clears them,
        /// and only a complete FJU load sets them.
        /// </summary>
        private static string fileGuideVersion_ = "";
        private static string bleModuleVersion_ = "";

        #endregion

        #region Accesser

        public StFirmwareInformation currentFirmware { get { return currentFirmware_; } }
        public StMotFirmware newMotFirmware { get { return newMotFirmware_; } }
        public string newFirmwareVersion { get { return newMotFirmware_.version; } }
        public bool isInstructionDataReady { get { return instructionData_ != ""; } }
        public bool isBLEModuleDataReady { get { return bleModuleData_ != ""; } }

        public static string FileGuideVersion { get { return fileGuideVersion_; } }
        public static string BLEModuleVersion { get { return bleModuleVersion_; } }

        #endregion

        #region Method

        /// <summary>
        /// ファームウェアだけの更新ファイル（S-record）を読み込む
        /// </summary>
        /// <returns>false=正常終了、true=エラー</returns>
        public bool LoadSelnodorFile(string data)
        {
            // Clearing first means a firmware-only file, or an FJU load that fails later, leaves
            // no instruction or BLE data from an earlier package.
            instructionData_ = bleModuleData_ = "";
            fileGuideVersion_ = bleModuleVersion_ = "";

            return LoadMotFirmware(data);
        }

        /// <summary>
        /// FJU ファイルを読み込む：ファームウェア "\0FJU" 取扱説明データ "\0FJU" BLEモジュールデータ
        /// 各データは S-record で、S0 レコードがそのバージョン
        /// </summary>
        /// <returns>false=正常終了、true=エラー</returns>
        public bool LoadFjuFile(string data)
        {
            string guideVersion, bleVersion;
            // StringSplitOptions.None keeps empty parts, so each part's position stays fixed:
            // index 0 is firmware, 1 is instruction, 2 is BLE.
            string[] parts = data.Split(new string[] { FJU_SEPARATOR }, StringSplitOptions.None);

            // If a later version check fails, the new firmware image stays loaded but the
            // instruction and BLE data stay empty.
            if (LoadSelnodorFile(parts[0])) return true;
            if (ReadDataVersion(parts[1], out guideVersion)) return true;
            if (ReadDataVersion(parts[2], out bleVersion)) return true;

            // Trimming removes whitespace such as a line break next to the separator. The text
            // stays as S-record text and is never parsed into bytes.
            instructionData_ = parts[1].Trim();
            bleModuleData_ = parts[2].Trim();
            fileGuideVersion_ = guideVersion;
            bleModuleVersion_ = bleVersion;
            return false;
        }

        /// <summary>
        /// アップグレードモードのスプライサーからモデル、バージョン、ボードIDを取得する
        /// </summary>
        /// <returns>false=正常終了、true=エラー</returns>
        public bool GetModelAndVersion()
        {
            byte[] model, version, boardId;

            // Any failed request returns at once, leaving currentFirmware_ and the board settings
            // unchanged.
            if (RequestInformation(FsmConstForPCUG.COMMAND_FOR_MODELNAME, FsmConstForPCUG.ADDRESS_OF_MODEL, out model)) return true;
            if (RequestInformation(FsmConstForPCUG.COMMAND_FOR_VERSION, FsmConstForPCUG.ADDRESS_OF_VERSION, out version)) return true;
            if (RequestInformation(FsmConstForPCUG.COMMAND_FOR_BOARD_ID, FsmConstForPCUG.ADDRESS_OF_BOARD_ID, out boardId)) return true;

            currentFirmware_.modelName = ToInformationText(model, 0);
            currentFirmware_.version = ToInformationText(version, 0);

            // Only the first board id byte is tested, against two separate thresholds.
            FsmParam.SetBoardType(boardId[0] >= FsmConstForPCUG.THRESHOLD_BOARD_ID);
            FsmParam.SetBoardVersion(boardId[0] >= FsmConstForPCUG.THRESHOLD_NEW_BOARD_ID);
            VersionManager.SetCurrentFirmwareVersion(currentFirmware_.version);
            return false;
        }

        /// <summary>
        /// プログラムエリアをセクタごとに消去、書込み、ベリファイする（メッセージエリアは除く）
        /// </summary>
        /// <returns>false=正常終了、true=エラー</returns>
        public bool DoUpgrade()
        {
            // The image is null when nothing has loaded or the last load failed.
            if (romImage_ == null) return true;

            List<StSectorInformation> sectors = new List<StSectorInformation>();
            StSectorInformation sectorInfo;
            // The range is inclusive and message sectors are skipped; for example, program sectors
            // 0 to 10 with message sectors 3 to 4 give nine sectors.
            for (int sector = FsmConstForPCUG.SECTOR_PROGRAM_START; sector <= FsmConstForPCUG.SECTOR_PROGRAM_END; sector++)
            {
                if (FsmConstForPCUG.SECTOR_MESSAGE_START <= sector && sector <= FsmConstForPCUG.SECTOR_MESSAGE_END) continue;
                // A lookup failure returns before any event is raised or anything is sent.
                if (FsmConstForPCUG.GetSectorInformation(sector, out sectorInfo)) return true;
                sectors.Add(sectorInfo);
            }

            OnChangeStatus(FsmText.STATUS_UPGRADING);
            OnStartProgress(0, sectors.Count, FsmText.STATUS_UPGRADING);

            bool isError = false;
            // The loop stops after the first failed sector, but that sector is still reported and
            // EndProgress and the final status are still raised.
            for (int i = 0; i < sectors.Count && !isError; i++)
            {
                isError = WriteSector(sectors[i]);
                OnReportProgress(i + 1);
            }

            OnEndProgress();
            OnChangeStatus(isError ? FsmText.STATUS_FAILED_UPGRADING : FsmText.STATUS_UPGRADE_COMPLETED);
            return isError;
        }

        /// <summary>
        /// 通常モードで取扱説明データを書き込む（?EW、DATA_DIVIDE_SIZE ずつ）
        /// </summary>
        /// <returns>false=正常終了、true=エラー</returns>
        public bool DoUpgradeInstruction()
        {
            return WriteData(TARGET_INSTRUCTION, instructionData_, FsmText.STATUS_UPGRADING_INSTRUCTION);
        }

        /// <summary>
        /// 通常モードでBLEモジュールデータを書き込む（plus モデル）
        /// </summary>
        /// <returns>false=正常終了、true=エラー</returns>
        public bool DoUpgradeBLEModule()
        {
            if (WriteData(TARGET_BLE_MODULE, bleModuleData_, FsmText.STATUS_UPGRADING_BLEMODULE)) return true;

            // The static flag is set only after every chunk was accepted.
            TabFormUpgrade.isBLEUpdated_ = true;
            return false;
        }

        /// <summary>
        /// アップグレードモードのスプライサーを再起動する（通常モードで戻る）
        /// </summary>
        /// <returns>false=正常終了、true=エラー</returns>
        public bool RequestRestart()
        {
            // The restart packet has address 0, length 0 and no data.
            return !IsAcknowledged(FsmUSBComm.SendBinaryAndReceiveBinary(MakePacket(FsmConstForPCUG.COMMAND_RESTART, 0, 0, null), TIMEOUT_COMMAND));
        }

        #endregion

        #region Private Method

        private bool LoadMotFirmware(string data)
        {
            string header;
            List<KeyValuePair<uint, byte[]>> records;

            // Cleared first so that any failure below leaves DoUpgrade refusing to run.
            romImage_ = null;
            // A file with no S1, S2 or S3 records counts as an error.
            if (ParseMot(data, out header, out records) || records.Count == 0) return true;

            byte[] image = new byte[FsmConstForPCUG.ADDRESS_ROM_SIZE];
            // Every byte no record covers stays 0xFF, which also ends ToInformationText at an
            // unwritten field.
            for (int i = 0; i < image.Length; i++) image[i] = 0xFF;

            // ASIC のファームウェアは ADDRESS_OFFSET_ASIC からのアドレスで書かれている
            bool isAsic = records[0].Key >= FsmConstForPCUG.ADDRESS_OFFSET_ASIC;
            // Only the first record decides the offset, and every later record must then lie at or
            // above it.
            uint offset = isAsic ? FsmConstForPCUG.ADDRESS_OFFSET_ASIC : FsmConstForPCUG.ADDRESS_OFFSET_FPGA;

            foreach (KeyValuePair<uint, byte[]> record in records)
            {
                // The ulong sum keeps a record near the top of the address range from wrapping.
                // For example, with offset 0x1000, a 16-byte record at 0x1800 lands on image bytes
                // 0x800 to 0x80F.
                if (record.Key < offset || (ulong)(record.Key - offset) + (ulong)record.Value.Length > FsmConstForPCUG.ADDRESS_ROM_SIZE) return true;
                Array.Copy(record.Value, 0, image, record.Key - offset, record.Value.Length);
            }

            // Read at the same addresses GetModelAndVersion queries on the device.
            newMotFirmware_.modelName = ToInformationText(image, FsmConstForPCUG.ADDRESS_OF_MODEL);
            newMotFirmware_.version = ToInformationText(image, FsmConstForPCUG.ADDRESS_OF_VERSION);
            newMotFirmware_.isAsic = isAsic;
            // An empty model or version rejects the file, so romImage_ stays null.
            if (newMotFirmware_.modelName == "" || newMotFirmware_.version == "") return true;

            romImage_ = image;
            return false;
        }

        // データ部の S0 レコードからバージョンを取り出す
        private static bool ReadDataVersion(string data, out string version)
        {
            List<KeyValuePair<uint, byte[]>> records;

            if (ParseMot(data, out version, out records)) return true;
            // A blank part is accepted with an empty version; a non-blank part without S0 text is
            // an error.
            return data.Trim() != "" && version == "";
        }

        /// <summary>
        /// S-record を解析する。S0 の内容を header、S1/S2/S3 を (アドレス, データ) で返す
        /// </summary>
        /// <returns>false=正常終了、true=エラー</returns>
        private static bool ParseMot(string data, out string header, out List<KeyValuePair<uint, byte[]>> records)
        {
            header = "";
            records = new List<KeyValuePair<uint, byte[]>>();

            // Splitting on both CR and LF with empty entries removed handles both CRLF and LF line
            // ends.
            foreach (string text in data.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string line = text.Trim();
                if (line == "") continue;
                // Ten characters is the shortest record: S, type, count, a 2-byte address and the
                // checksum. For example, S1030000FC.
                if (line.Length < 10 || line.Length % 2 != 0 || line[0] != 'S') return true;

                // Holds count, address, data and checksum. For S1030000FC, that is 4 bytes: 03 00
                // 00 FC.
                byte[] record = new byte[line.Length / 2 - 1];
                int sum = 0;
                for (int i = 0; i < record.Length; i++)
                {
                    if (!byte.TryParse(line.Substring(2 + i * 2, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out record[i])) return true;
                    sum += record[i];
                }
                // record[0]=バイト数、最後がチェックサム（合計の下位バイトが 0xFF）
                if (record[0] != record.Length - 1 || (sum & 0xFF) != 0xFF) return true;

                int addressLength;
                switch (line[1])
                {
                    // Only these types are accepted, and each sets how many address bytes follow
                    // the count.
                    case '0': case '1': case '5': case '9': addressLength = 2; break;
                    case '2': case '6': case '8': addressLength = 3; break;
                    case '3': case '7': addressLength = 4; break;
                    default: return true;
                }
                // There must be room for the count byte, the address and the checksum; data may be
                // empty.
                if (record.Length < addressLength + 2) return true;

                uint address = 0;
                // Big endian: the bytes 00 01 23 45 give 0x12345.
                for (int i = 1; i <= addressLength; i++) address = (address << 8) | record[i];
                byte[] bytes = new byte[record.Length - addressLength - 2];
                Array.Copy(record, 1 + addressLength, bytes, 0, bytes.Length);

                // S0 text becomes the header (a later S0 replaces an earlier one). S1 to S3 become
                // records. S5 to S9 are checked but dropped.
                if (line[1] == '0') header = ToInformationText(bytes, 0, bytes.Length);
                else if (line[1] <= '3') records.Add(new KeyValuePair<uint, byte[]>(address, bytes));
            }
            return false;
        }

        private bool WriteSector(StSectorInformation sector)
        {
            byte[] data = new byte[sector.sectorSize];
            // The data is copied before sending, because the write packet and the checksum both
            // use it.
            Array.Copy(romImage_, sector.startAddress, data, 0, data.Length);

            // Erase, write and verify run in this order, and erase and write must each be
            // acknowledged.
            byte[] reply = FsmUSBComm.SendBinaryAndReceiveBinary(MakePacket(FsmConstForPCUG.COMMAND_ERASE, sector.startAddress, sector.sectorSize, null), TIMEOUT_WRITE);
            if (!IsAcknowledged(reply)) return true;

            reply = FsmUSBComm.SendBinaryAndReceiveBinary(MakePacket(FsmConstForPCUG.COMMAND_WRITE, sector.startAddress, sector.sectorSize, data), TIMEOUT_WRITE);
            if (!IsAcknowledged(reply)) return true;

            // ベリファイ：スプライサーが計算したセクタのバイト合計（4バイト、ビッグエンディアン）と比べる
            reply = FsmUSBComm.SendBinaryAndReceiveBinary(MakePacket(FsmConstForPCUG.COMMAND_VERIFY_INTERNAL, sector.startAddress, sector.sectorSize, null), TIMEOUT_WRITE);
            // The verify reply must be exactly the 4-byte sum.
            if (reply == null || reply.Length != 4) return true;

            uint sum = 0;
            // The uint sum wraps modulo 2^32. For example, 0x10000 bytes of 0xFF sum to
            // 0x00FF0000.
            foreach (byte b in data) sum += b;
            return ((uint)reply[0] << 24 | (uint)reply[1] << 16 | (uint)reply[2] << 8 | reply[3]) != sum;
        }

        private bool WriteData(string target, string data, string status)
        {
            // Empty data means nothing was loaded, and counts as an error.
            if (data == "") return true;

            // Ceiling division: with a chunk size of 1000, 2500 characters give 3 chunks of 1000,
            // 1000 and 500.
            int count = (data.Length + FsmConstForPCUG.DATA_DIVIDE_SIZE - 1) / FsmConstForPCUG.DATA_DIVIDE_SIZE;
            // Every chunk must get back exactly this text, with no chunk number.
            string expected = FsmConstForPCUG.WRITE_INSTRUCTION_DATA + "|" + target + "=OK";

            OnChangeStatus(status);
            OnStartProgress(0, count, status);

            bool isError = false;
            for (int i = 0; i < count && !isError; i++)
            {
                int start = i * FsmConstForPCUG.DATA_DIVIDE_SIZE;
                // Builds prefix|target|n/count|chunk, where n is 1-based, so the first of three
                // chunks is numbered 1/3.
                string command = FsmConstForPCUG.WRITE_INSTRUCTION_DATA + "|" + target + "|" + (i + 1) + "/" + count + "|"
                                 + data.Substring(start, Math.Min(FsmConstForPCUG.DATA_DIVIDE_SIZE, data.Length - start));
                // Any other reply, including none, stops the loop.
                isError = FsmUSBComm.SendTextAndReceiveText(command, TIMEOUT_DATA) != expected;
                OnReportProgress(i + 1);
            }

            OnEndProgress();
            return isError;
        }

        private bool RequestInformation(byte command, uint address, out byte[] reply)
        {
            // The length comes from the command table, and the reply must match it exactly.
            int length = FsmConstForPCUG.GetInformationLength(command);

            reply = FsmUSBComm.SendBinaryAndReceiveBinary(MakePacket(command, address, (uint)length, null), TIMEOUT_COMMAND);
            return reply == null || reply.Length != length;
        }

        private static byte[] MakePacket(byte command, uint address, uint length, byte[] data)
        {
            // COMMAND_LENGTH header bytes, followed by any data.
            byte[] packet = new byte[FsmConstForPCUG.COMMAND_LENGTH + (data == null ? 0 : data.Length)];

            packet[0] = command;
            // For example, address 0x00012345 is sent as 00 01 23 45.
            packet[1] = (byte)(address >> 24);
            packet[2] = (byte)(address >> 16);
            packet[3] = (byte)(address >> 8);
            packet[4] = (byte)address;
            // Only the low 24 bits of the length are sent; 0x010000 becomes 01 00 00.
            packet[5] = (byte)(length >> 16);
            packet[6] = (byte)(length >> 8);
            packet[7] = (byte)length;
            if (data != null) Array.Copy(data, 0, packet, FsmConstForPCUG.COMMAND_LENGTH, data.Length);
            return packet;
        }

        private static bool IsAcknowledged(byte[] reply)
        {
            return reply != null && reply.Length == 1 && reply[0] == ACK;
        }

        // モデル、バージョン欄の文字列（0x00 か 0xFF まで）
        private static string ToInformationText(byte[] buffer, uint index, int length = FsmConstForPCUG.INFORMATION_LENGTH)
        {
            // Scans at most length bytes from index and stops at the first 0x00 or 0xFF. For
            // example, "V1.0 " followed by 0x00 decodes and trims to "V1.0".
            int end = (int)index;
            while (end < index + length && buffer[end] != 0x00 && buffer[end] != 0xFF) end++;
            return Encoding.ASCII.GetString(buffer, (int)index, end - (int)index).Trim();
        }

        private void OnStartProgress(int min, int max, string status)
        {
            // The other three helpers do the same null check.
            if (StartProgress != null) StartProgress(min, max, status);
        }

        private void OnReportProgress(int progress)
        {
            if (ReportProgress != null) ReportProgress(progress);
        }

        private void OnEndProgress()
        {
            if (EndProgress != null) EndProgress();
        }

        private void OnChangeStatus(string status)
        {
            if (ChangeStatus != null) ChangeStatus(status);
        }

        #endregion
    }
}
