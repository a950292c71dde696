/*
 * Defines the command bytes for flash erase, write, read, verify and restart, the flash address
 * map and the sector layout. Two helpers derive the reply length of an information command and the
 * address range of each sector. The map covers 8 MiB: sectors 0 to 126 are 64 KiB each, sectors
 * 127 to 134 are 8 KiB each starting at 0x007F0000, and the last small sector holds the firmware
 * information block and the checksum.
 */
using System.Windows.Forms;

namespace DATACONNECTION
{
    static class FsmConstForPCUG
    {
        public const byte COMMAND_CHECK_UPGRADE_MODE = 0x00;
        public const byte COMMAND_ERASE = 0x22;
        public const byte COMMAND_WRITE = 0x20;
        public const byte COMMAND_READ = 0x21;
        public const byte COMMAND_VERIFY_INTERNAL = 0x30;
        public const byte COMMAND_RESTART = 0xff;

        /* 制御 */
        public const byte COMMAND_FOR_MODELNAME = 0x23;
        public const byte COMMAND_FOR_VERSION = 0x24;
        public const byte COMMAND_FOR_BOARD_ID = 0x25;

        public const int COMMAND_LENGTH = 8;
        public const byte THRESHOLD_BOARD_ID = 0x80;
        public const byte THRESHOLD_NEW_BOARD_ID = 0x85;

        public const uint ADDRESS_OFFSET_FPGA = 0x00000000;
        public const uint ADDRESS_OFFSET_ASIC = 0x0D000000;

        public const uint ADDRESS_ROM_START = 0x00000000;
        public const uint ADDRESS_ROM_SIZE = 0x00800000;
        public const uint ADDRESS_ROM_END = 0x007fffff; //0x00800000-1

        /// <summary>
        /// The program area starts at sector 2 (2 × 0x10000 = 0x00020000). Sectors 0 and 1 lie
        /// below it, and the boot version and board ID are stored there at 0x0001FFEC and
        /// 0x0001FFFC.
        /// </summary>
        public const uint ADDRESS_PROGRAM_START = 0x00020000;
        public const uint ADDRESS_PROGRAM_END = 0x007fffff;
        public const uint ADDRESS_OF_BOOT_VERSION = 0x0001ffec;
        public const uint ADDRESS_OF_BOARD_ID = 0x0001fffc;
        public const uint ADDRESS_OF_MODEL = 0x007fe000;
        public const uint ADDRESS_OF_VERSION = 0x007fe010;
        /// <summary>
        /// The checksum occupies the last four bytes of ROM, 0x007FFFFC to 0x007FFFFF.
        /// </summary>
        public const uint ADDRESS_OF_CHECKSUM = 0x007ffffc;

        /// <summary>
        /// The information block is 0x20 bytes from 0x007FE000. The model name sits at offset
        /// POSITION_OF_MODEL 0 and the version at offset POSITION_OF_VERSION 16, which is
        /// ADDRESS_OF_VERSION 0x007FE010; each field is INFORMATION_LENGTH 16 bytes long.
        /// </summary>
        public const uint ADDRESS_FIRMWARE_INFORMATION_SIZE = 0x00000020;
        public const uint ADDRESS_FIRMWARE_INFORMATION_START = 0x007fe000;
        public const uint ADDRESS_FIRMWARE_INFORMATION_END = 0x007fe01f;

        public const int INFORMATION_LENGTH = 16;
        public const int POSITION_OF_TEST_VERSION = 8;
	
        /// <summary>
        /// The message range 48 to 126 lies inside the program range 2 to 134; sector 48 starts at
        /// 48 × 0x10000 = 0x00300000.
        /// </summary>
        public const int SECTOR_PROGRAM_START = 2;
        public const int SECTOR_PROGRAM_END = 134;
        public const int SECTOR_MESSAGE_START = 48;
        public const int SECTOR_MESSAGE_END = 126;

        public const uint POSITION_OF_MODEL = 0;
        public const uint POSITION_OF_VERSION = 16;

        //書込みモードのコントロールワード
        public const string WRITE_INSTRUCTION_DATA = "?EW";

        /* メッセージファイル、フォントファイル */
        public const string FILENAME_MESSAGE_TABLE = "MessageTable.bin";
        public const string FILENAME_FONT_TABLE = "FontTable.bin";

        //書込みデータ用のメッセージサイズ
        public const int DATA_DIVIDE_SIZE = 380000;

        /// <summary>
        /// Returns how many information bytes a read command yields: 16 for the model name or
        /// version, 1 for the board ID, and 0 for any other command, including the flash commands.
        /// </summary>
        public static int GetInformationLength(byte command)
        {
            switch (command)
            {
                case COMMAND_FOR_MODELNAME:
                case COMMAND_FOR_VERSION:
                    return INFORMATION_LENGTH;
                case COMMAND_FOR_BOARD_ID:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Returns false on success and true when the sector number is outside 0 to 134. The out
        /// struct is fully assigned on every path, with sectorNumber always copied and zeros for
        /// size and addresses on failure.
        /// </summary>
        public static bool GetSectorInformation(int sectorNumber, out Pcug.StSectorInformation sectorInfo)
        {
            sectorInfo.sectorNumber = sectorNumber;
            // Large sectors 0 to 126 (SECTOR_MESSAGE_END) are 0x10000 bytes each. For example,
            // sector 2 gives 0x00020000 to 0x0002FFFF, and sector 126 ends at 0x007EFFFF.
            if(0 <= sectorNumber && sectorNumber <= FsmConstForPCUG.SECTOR_MESSAGE_END)
            {
                sectorInfo.sectorSize = 0x00010000;
                sectorInfo.startAddress = sectorInfo.sectorSize * (uint)sectorNumber;
                sectorInfo.endAddress = sectorInfo.sectorSize * (uint)(sectorNumber + 1) - 1;
                return false;
            }
            else if(127 <= sectorNumber && sectorNumber <= FsmConstForPCUG.SECTOR_PROGRAM_END)
            {
                sectorInfo.sectorSize = 0x00002000;
                sectorInfo.startAddress = sectorInfo.sectorSize * (uint)(sectorNumber - 127) + 0x007F0000;
                sectorInfo.endAddress = sectorInfo.sectorSize * (uint)(sectorNumber - 127 + 1) - 1 + 0x007F0000;
                return false;
            }
            else
            {
                sectorInfo.sectorSize = 0;
                sectorInfo.startAddress = 0;
                sectorInfo.endAddress = 0;
                return true;
            }		
        }
    }
}
