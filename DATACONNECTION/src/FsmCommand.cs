/*
 * Gathers the command and parameter strings exchanged with the connected device as constants. The
 * memory, splice, heat and utility groups are also exposed as three-element arrays. Each array
 * holds an ID followed by two command strings, except that the memory group's third slot is null.
 */
namespace DATACONNECTION
{
    /// <summary>
    /// ATK901(PLB)による固有通信を示すクラスです。
    /// </summary>
    struct FsmCommand
    {

        // ==================================================
        // Splicer共通コマンド
        // ==================================================
        public const string GET_INFORMATION = "=INF";
        public const string PARAMETER_MODEL_NAME = "MODELNAME";
        public const string PARAMETER_SERIAL_NUMBER = "SERNUM";
        public const string PARAMETER_FIRMWARE_VERSION = "FIRMVER";
        public const string PARAMETER_LOCALE = "LICENSEDAREA";
        public const string PARAMETER_SOUTHASIA_LOCALE = "SOUTHASIALOCALE";
        public const string PARAMETER_MESSAGE_VERSION = "INSTMSGVER";
        public const string PARAMETER_BOARD_VERSION = "BOARDVER";
        // Temporary
        public const string PARAMETER_STATE = "STATE";


        // ==================================================
        // 「メモリ管理」タブで使用します
        // ==================================================
        //
        public const string ID_MEMORY = "MEM";
        /// <summary>
        /// Each get builds a new array, so a caller that changes an element does not affect later
        /// callers.
        /// </summary>
        public static string[] COMMANDS_MEMORY
        {
            get { return new string[] { ID_MEMORY, "=MEM|DATA", null }; }
        }
        public const string MEMORY_COUNT = "=MEM|COUNT";
        public const string MEMORY_SPLICE_SETTING = "=MEM|SPL";

        public const string GET_MOMERY_IMAGE_INFORMATION = "=MEM|SIMGINF";
        public const string GET_MOMERY_IMAGE = "=MEM|SIMG";

        public const string ID_SPLICE = "SPL";
        public static string[] COMMANDS_SPLICE
        {
            // The layout is the same in every group: the ID first, then the % command, then the #
            // command.
            get { return new string[] { ID_SPLICE, "%SPL", "#SPL" }; }
        }

        public const string ID_HEAT = "HEAT";
        public static string[] COMMANDS_HEAT
        {
            get { return new string[] { ID_HEAT, "%HEAT", "#HEAT" }; }
        }

        public const string ID_UTILITY = "UTY";
        public static string[] COMMANDS_UTILITY
        {
            get { return new string[] { ID_UTILITY, "%UTY", "#UTY" }; }
        }

        // ==================================================
        // 「機器設定」タブで使用します
        // ==================================================
        //
        // Tab2 security privacy code
        public const string RECEIVE_SECRET = "?GETCONFIGSECRET";
        /// <summary>
        /// Get and set commands come in pairs for each configuration item: secret, fluid and lens
        /// comp.
        /// </summary>
        public const string SEND_SECRET = "?SETCONFIGSECRET";

        public const string RECEIVE_FLUID = "?GETCONFIGFLUID";
        public const string SEND_FLUID = "?SETCONFIGFLUID";


        public const string RECEIVE_LENS_COMP = "?GETECCCOMP";
        public const string SEND_LENS_COMP = "?SETECCCOMP";
        //
        public const string UNLOCK = "!BPSLC";


        // Temporary
        public const string DOWNLOAD_ERROR_INFORMATION = "COMMAND";
        public const string GET_ERROR_DATA = "COMMAND";
        public const string ERASE_ERROR_DATA = "COMMAND";
        public const string ERASE_ERROR_DATA_ALL = "COMMAND";

        public const string CHANGE_TO_UPGRADE_MODE = "?PCUG";


    }

}
