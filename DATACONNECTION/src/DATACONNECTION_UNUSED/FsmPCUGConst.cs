/*
 * Holds USB identifiers, single-byte command codes, address and sector constants for reading and
 * writing device ROM, plus one method that turns a sector number into its address range. Program
 * sectors are 64 KB each starting at address zero, and message sectors are 8 KB each starting at
 * 0x003f0000. GetSectorInformation fills a StSectorInformation out value and signals failure by
 * returning true.
 */
using static DATACONNECTION.Pcug;

// カタログ上のメモリーマップ
// 0x00000000-0x00ffffff	ROM   エリア(16MByte)
// 0x00000000-0x0003ffff	ファーム更新プログラム(256KByte)
// 0x00040000-0x003effff	アプリケーション(3840KByte)
// 0x003f0000-0x003fdfff	メッセージエリア(※)
// 0x003ff800-0x003ffbff	バージョン情報格納エリア
// 0x003ffc00-0x003fffff	モデル情報格納エリア
// 0x01000000-0x027fffff	プログラムエリアのワークエリア(=ROM,available32MByte)
// 0x02800000-0x02ffffff	画像エリア(8MByte)
// 0x03000000-0x036fffff	スプライス用フォント表示エリア(7MByte)
// 0x03700000-0x03ffffff	予備(9MByte)
// 0x04000000-0x043fffff	プログラムエリアを非キャッシュ化したエリア(※)
// なお、0x02000000-0x027fffff に出現可能な情報（VERやMODEL)があるので
// これもROMの勘定に含める。

namespace DATACONNECTION_UNUSED
{
    internal static class FsmPCUGConst
    {
        public const short USB_VENDER_ID = 0x1243;
        public const short USB_PRODUCT_ID = 0x0006;

        public const byte COMMAND_UPGRADE_MODE = 0x00;
        public const byte COMMAND_ERASE = 0x22;
        public const byte COMMAND_WRITE = 0x20;
        public const byte COMMAND_READ = 0x21;
        public const byte COMMAND_VERIFY_INTERNAL = 0x30;
        public const byte COMMAND_RESTART = 0xFF;

        public const byte COMMAND_FOR_MODELNAME = 0x23;
        public const byte COMMAND_FOR_VERSION = 0x24;

        // 通信コマンド長
        public const int  COMMAND_LENGTH = 8;
        // 物理ＲＯＭ開始位置（この前にメッセージエリアがある）
        public const uint ADDRESS_OFFSET = 0x07000000;

        // ROMエリア全体、プログラムエリア
        public const uint ADDRESS_ROM_START      = 0x00000000;
        /// <summary>
        /// ROM_SIZE equals ROM_END + 1, covering 0x00000000 through 0x003fffff inclusive; the
        /// program area spans the same range.
        /// </summary>
        public const uint ADDRESS_ROM_SIZE       = 0x00400000; // = 4MByte
        public const uint ADDRESS_ROM_END        = 0x003fffff; // = 4MByte
        public const uint ADDRESS_PROGRAM_START  = 0x00000000;
        public const uint ADDRESS_PROGRAM_END    = 0x003fffff; // = 4MByte

        // モデル情報エリアとバージョン情報エリア
        public const uint ADDRESS_OF_MODEL          = 0x003affd0;
        /// <summary>
        /// The model and version fields sit 16 bytes apart, matching INFORMATION_LENGTH, so the
        /// model field ends exactly where the version field begins (0x3affd0 + 16 = 0x3affe0).
        /// </summary>
        public const uint ADDRESS_OF_VERSION        = 0x003affe0;
        public const int  INFORMATION_LENGTH        = 16;
        public const int  TEST_VERSION_POSITION     = 8; // VERの後ろから数えて8文字位置

        public const int SECTOR_PROGRAM_START   =  0; // プラグラムエリアのセクタ開始番号
        public const int SECTOR_PROGRAM_END     = 58; // プラグラムエリアのセクタ終了番号
        public const int SECTOR_MESSAGE_START   = 21; // メッセージエリアのセクタ開始番号
        public const int SECTOR_MESSAGE_END     = 54; // メッセージエリアのセクタ終了番号

        public const string ROM_FILE_EXTENTION  = ".mot";  // ROMバイナリファイルのファイル拡張子
        public const string ROM_FILE_FILTER     = "mot Files (*.mot;*.MOT)|*.mot;*.MOT";

        /// <summary>
        /// セクタ番号を指定してセクタ情報を取得する
        /// セクタ番号0--62は、プログラムエリアのセクタを指す
        /// セクタ番号63--70は、メッセージエリアのセクタを指す
        /// </summary>
        /// <param name="sectorNumber">情報を欲しいセクタ番号</param>
        /// <param name="sectorInfo">取得したセクタ情報を格納する構造体</param>
        /// <returns>false=正常終了、true=セクタ番号が存在しないのでエラー</returns>
        public static bool GetSectorInformation(int sectorNumber, out StSectorInformation sectorInfo)
        {
            // sectorNumber is stored in every branch, including invalid numbers, and every field
            // of the out value is assigned before each return, as C# requires.
            sectorInfo.sectorNumber = sectorNumber;
            if((0 <= sectorNumber) && (sectorNumber <= 62))
            {// プログラムエリアのセクタ
                sectorInfo.sectorSize = 0x10000;
                // Example: sector 5 starts at 5 * 0x10000 = 0x50000 and ends at 6 * 0x10000 - 1 =
                // 0x5ffff; sector 62 ends at 0x3effff, just below the message area.
                sectorInfo.startAddress = sectorInfo.sectorSize * (uint)(sectorNumber);
                sectorInfo.endAddress = sectorInfo.sectorSize * (uint)(sectorNumber + 1) - 1;
                return false;
            }
            else if((63 <= sectorNumber) && (sectorNumber <= 70))
            {// メッセージエリアのセクタ
                sectorInfo.sectorSize = 0x2000;
                // Sector 63 maps to 0x3f0000..0x3f1fff, and sector 70 to 0x3fe000..0x3fffff, whose
                // end is ROM_END.
                sectorInfo.startAddress = sectorInfo.sectorSize * (uint)(sectorNumber - 63) + 0x003f0000;
                sectorInfo.endAddress = sectorInfo.sectorSize * (uint)(sectorNumber - 63 + 1) - 1 + 0x003f0000;
                return false;
            }
            else
            {// エラー
                sectorInfo.sectorSize = 0;
                sectorInfo.startAddress = 0;
                sectorInfo.endAddress = 0;
                // The convention is inverted: true means error. Any number outside 0 to 70,
                // negatives included, lands here with its range fields zeroed.
                return true;
            }
        }
    }
}
