/*
 * Holds the fixed strings for the splicer's text command channel, the update server and install
 * locations, and the byte commands and flash layout used in upgrade mode. Text requests are built
 * by joining these strings with '|', and replies are split on the same character. The upgrade-mode
 * part maps a sector number to its flash address range and gives the reply length expected for
 * each information command. Both functions use only the constants declared beside them.
 */
using System;
using System.Windows.Forms;

namespace DATACONNECTION
{
    /// <summary>
    /// Text command constants; each parameter group has an identifier plus a three-element command
    /// array.
    /// </summary>
    internal struct FsmCommand
    {
        // Get Information
        public const string GET_INFORMATION                 = "=INF";
        public const string PARAMETER_MODEL_NAME            = "MODELNAME";
        public const string PARAMETER_SERIAL_NUMBER         = "SERNUM";
        public const string PARAMETER_FIRMWARE_VERSION      = "FIRMVER";
        public const string PARAMETER_LOCALE                = "LICENSEDAREA";
        public const string PARAMETER_MESSAGE_VERSION       = "INSTMSGVER";
        public const string PARAMETER_BOARD_VERSION         = "BOARDVER";
        public const string PARAMETER_STATE                 = "STATE";

        // Memory parameter
        public const string ID_MEMORY                       = "MEM";
        /// <summary>
        /// Each COMMANDS_ property builds a new array on every read, so a caller that changes its
        /// copy cannot affect later callers. Element 0 is the group identifier, which FsmParam uses
        /// as the table key; the memory group has no third command, so its last element is null.
        /// </summary>
        public static string[] COMMANDS_MEMORY { get { return new string[] { ID_MEMORY, "=MEM|DATA", null }; } }
        public const string MEMORY_COUNT                    = "=MEM|COUNT";
        public const string MEMORY_SPLICE_SETTING           = "=MEM|SPL";
        public const string GET_MOMERY_IMAGE_INFORMATION    = "=MEM|SIMGINF";
        public const string GET_MOMERY_IMAGE                = "=MEM|SIMG";

        // Splice parameter
        public const string ID_SPLICE                       = "SPL";
        public static string[] COMMANDS_SPLICE { get { return new string[] { ID_SPLICE, "%SPL", "#SPL" }; } }
        
        // Heater parameter
        public const string ID_HEAT                         = "HEAT";
        public static string[] COMMANDS_HEAT { get { return new string[] { ID_HEAT, "%HEAT", "#HEAT" }; } }
        
        // Utility parameter
        public const string ID_UTILITY                      = "UTY";
        public static string[] COMMANDS_UTILITY { get { return new string[] { ID_UTILITY, "%UTY", "#UTY" }; } }

        // Construction Data
        public const string RECEIVE_SECRET                  = "?GETCONFIGURATIONSECRET";
        public const string SEND_SECRET                     = "?SETCONFIGURATIONSECRET";
        public const string RECEIVE_FLUID                   = "?GETCONFIGURATIONFLUID";
        public const string SEND_FLUID                      = "?SETCONFIGURATIONFLUID";
        public const string RECEIVE_LENS_COMP               = "?GETCOMPECC";    // Receive lens_compensation data
        public const string SEND_LENS_COMP                  = "?SETCOMPECC";   // Send lens_compensation data
        public const string UNLOCK                          = "!BPSLC";   // Send unlock command

        // Error
        public const string DOWNLOAD_ERROR_INFORMATION      = "COMMAND";
        public const string GET_ERROR_DATA                  = "COMMAND";
        public const string ERASE_ERROR_DATA                = "COMMAND";
        public const string ERASE_ERROR_DATA_ALL           = "COMMAND";

        // Upgrade Mode
        public const string CHANGE_TO_UPGRADE_MODE          = "?UPG";
    }

    internal static class FsmConstForUpdate
    {
        public const string ID_FIRMWARE                     = "Splicer";
        public const string ID_PC_SOFTWARE                  = "DataConnection";
        public const string EXECUTABLE_NAME                 = "DataConnection.exe";

        public const string DEFAULT_SERVER                  = "http://www.updates.example";
        public const string DEFAULT_LOCATION_UPDATE_INFORMATION = "/dev/splicers/6x/Update/UpdateInformation.xml";
        public const string DEFAULT_LOCATION_DOWNLOADER     = "/dev/splicers/6x/Update/DataConnection/DC_dlr.selnodor";

        /// <summary>
        /// The install directory is chosen by CurrentConfig.isFor61S and read anew on every access.
        /// Both paths end in a backslash, so a file name can be appended directly.
        /// </summary>
        public static string DIRECTORY_PROGRAM_FILES
        {
			get
            {
				if (!CurrentConfig.isFor61S)
				{
					return "C:\\Program Files\\Elnozo\\Data Connection 62S\\";
				}
                else {
					return "C:\\Program Files\\Elnozo\\Data Connection 61S\\";
				}
			}
        }
    }

    internal static class FsmConstForPCUG
    {
        /// <summary>
        /// Single-byte command codes for upgrade mode; the three information commands pair with
        /// GetInformationLength.
        /// </summary>
        public const byte COMMAND_CHECK_UPGRADE_MODE        = 0x00;
        public const byte COMMAND_ERASE                     = 0x22;
        public const byte COMMAND_WRITE                     = 0x20;
        public const byte COMMAND_READ                      = 0x21;
        public const byte COMMAND_VERIFY_INTERNAL           = 0x30;
        public const byte COMMAND_RESTART                   = 0xFF;
        public const byte COMMAND_FOR_MODELNAME             = 0x23;
        public const byte COMMAND_FOR_VERSION               = 0x24;
        public const byte COMMAND_FOR_BOARD_ID              = 0x25;

        public const int COMMAND_LENGTH                     = 0x08;
        /// <summary>
        /// FsmParam.GetSplicerInformation treats a board version byte at or above this value as the
        /// ASIC board: 0x80 counts, 0x7F does not.
        /// </summary>
        public const byte THRESHOLD_BOARD_ID                = 0x80;

        public const uint ADDRESS_OFFSET_FPGA               = 0x00000000;
        public const uint ADDRESS_OFFSET_ASIC               = 0x0D000000;

        /// <summary>
        /// The ROM spans 0x0000_0000 to 0x007F_FFFF, that is 0x0080_0000 bytes. This is exactly
        /// what GetSectorInformation covers: 127 sectors of 0x1_0000 (0x7F_0000) plus 8 sectors of
        /// 0x2000 (0x1_0000).
        /// </summary>
        public const uint ADDRESS_ROM_START                 = 0x00000000;
        public const uint ADDRESS_ROM_SIZE                  = 0x0080_0000;
        public const uint ADDRESS_ROM_END                   = 0x007F_FFFF;

        /// <summary>
        /// The program area begins at sector 2 (2 × 0x1_0000 = 0x2_0000), matching
        /// SECTOR_PROGRAM_START. The boot version and board ID below lie just before it, at the end
        /// of sector 1.
        /// </summary>
        public const uint ADDRESS_PROGRAM_START             = 0x0002_0000;
        public const uint ADDRESS_PROGRAM_END               = 0x007F_FFFF;

        public const uint ADDRESS_OF_BOOT_VERSION           = 0x0001_FFEC;
        public const uint ADDRESS_OF_BOARD_ID               = 0x0001_FFFC;

        /// <summary>
        /// The 0x20-byte firmware information block starts the last 8 KB sector (sector 134, at
        /// 0x7F_E000). It holds 16 bytes of model at offset 0 and 16 bytes of version at offset 16,
        /// matching INFORMATION_LENGTH and the POSITION_OF_ constants.
        /// </summary>
        public const uint ADDRESS_OF_MODEL                  = 0x007F_E000;
        public const uint ADDRESS_OF_VERSION                = 0x007F_E010;
        public const uint ADDRESS_OF_CHECKSUM               = 0x007F_FFFC;

        public const uint ADDRESS_FIRMWARE_INFORMATION_SIZE = 0x20;
        public const uint ADDRESS_FIRMWARE_INFORMATION_START= 0x007F_E000;
        public const uint ADDRESS_FIRMWARE_INFORMATION_END  = 0x007F_E01F;

        public const int INFORMATION_LENGTH                 = 16;

        public const int POSITION_OF_TEST_VERSION           = 8;

        public const int SECTOR_PROGRAM_START               = 2;
        public const int SECTOR_PROGRAM_END                 = 134;

        public const int SECTOR_MESSAGE_START               = 48;
        public const int SECTOR_MESSAGE_END                 = 126;

        public const uint POSITION_OF_MODEL                 = 0;
        public const uint POSITION_OF_VERSION               = 16;

        /// <summary>
        /// Returns the number of payload bytes an information command yields: 16 for model name and
        /// version, 1 for the board ID, and 0 for any other code.
        /// </summary>
        public static int GetInformationLength ( Byte command )
        {
            switch ( command )
            {
                case COMMAND_FOR_MODELNAME:
                case COMMAND_FOR_VERSION :
                    return INFORMATION_LENGTH;

                case COMMAND_FOR_BOARD_ID:
                    return 1;
 
                default:
                    return 0;
             }
        } 
        /// <summary>
        /// Fills sectorInfo with the size and inclusive address range of one flash sector. It
        /// returns false on success and true when the number is outside 0..134. Every path assigns
        /// all fields, so the out value is defined either way.
        /// </summary>
        public static bool GetSectorInformation ( int sectorNumber, out Pcug.StSectorInformation sectorInfo )
        {
            sectorInfo.sectorNumber     = sectorNumber;

            // Sectors 0 to 126 are 64 KB each. Sector 2 gives 0x2_0000 to 0x2_FFFF, and sector 126
            // ends at 0x7E_FFFF.
            if ( sectorNumber >= 0 && sectorNumber <= SECTOR_MESSAGE_END )
            {
                sectorInfo.sectorSize       = 0x01_0000;
                sectorInfo.startAddress     = sectorInfo.sectorSize * (uint)sectorNumber;
                sectorInfo.endAddress       = sectorInfo.sectorSize * (uint)(sectorNumber + 1) - 1;
                return ( false );
            }
            else if ( sectorNumber >= ( SECTOR_MESSAGE_END + 1 ) && sectorNumber <= SECTOR_PROGRAM_END )
            {
                // Sectors 127 to 134 are 8 KB each, counted from 0x7F_0000. Sector 127 covers
                // 0x7F_0000 to 0x7F_1FFF, and sector 134 covers 0x7F_E000 to 0x7F_FFFF, the end of
                // ROM.
                sectorInfo.sectorSize       = 0x00_2000;
                sectorInfo.startAddress     = sectorInfo.sectorSize * (uint)( sectorNumber - ( SECTOR_MESSAGE_END + 1)) + 0x007F_0000;
                sectorInfo.endAddress       = sectorInfo.sectorSize * (uint)( sectorNumber - ( SECTOR_MESSAGE_END + 1) + 1) - 1 + 0x007F_0000;
                return ( false );
            }
            else
            {
                // Negative numbers and numbers above 134 land here, with zero size and zero
                // addresses.
                sectorInfo.sectorSize       = 0;
                sectorInfo.startAddress     = 0;
                sectorInfo.endAddress       = 0;
                return ( true );
            }
        }
    }
}
