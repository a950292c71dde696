/*
 * Groups command strings and parameter names as constants, plus four properties that each return a
 * three-entry command set built from a mode id.
 */
namespace DATACONNECTION_UNUSED
{
    internal struct FsmCommand
    {
        /// <summary>
        /// 情報取得コマンド。
        /// </summary>
        public const string GET_INFORMATION = "=INF";


        /// <summary>モデル名。</summary>
        public const string PARAMETER_MODEL_NAME = "MODELNAME";
        /// <summary>シリアルナンバー。</summary>
        public const string PARAMETER_SERIAL_NUMBER = "SERNUM";
        /// <summary>ファームウェアバージョン。</summary>
        public const string PARAMETER_FIRMWARE_VERSION = "FIRMVER";
        /// <summary>ロケール。</summary>
        public const string PARAMETER_LOCALE = "LICENSEDAREA";

        /// <summary>アップグレードモードへ</summary>
        public const string ENTER_UPGRADE_MODE = "?PCUG";


        /// <summary>スプライサーアプリ動作時用IMAGE表示</summary>
        public const string ID_SPLICE = "SPL";
        /// <summary>ヒーターアプリ動作時用IMAGE表示 </summary>
        public const string ID_HEAT = "HEAT";
        /// <summary>ユーティリティアプリ動作時用IMAGE表示 </summary>
        public const string ID_UTILITY = "UTY";
        /// <summary>メモリーアプリ動作時を示すID </summary>
        public const string ID_MEMORY = "MEM";

        public static string[] COMMANDS_SPLICE
        {
            // Each getter builds a fresh array, so a caller may change the result without
            // affecting later calls; here it yields SPL, %SPL and #SPL.
            get { return new string[] { FsmCommand.ID_SPLICE, "%" + FsmCommand.ID_SPLICE, "#" + FsmCommand.ID_SPLICE }; }
        }
        public static string[] COMMANDS_HEAT
        {
            get { return new string[] { FsmCommand.ID_HEAT, "%" + FsmCommand.ID_HEAT, "#" + FsmCommand.ID_HEAT }; }
        }
        public static string[] COMMANDS_UTILITY
        {
            get { return new string[] { FsmCommand.ID_UTILITY, "%" + FsmCommand.ID_UTILITY, "#" + FsmCommand.ID_UTILITY }; }
        }
        public static string[] COMMANDS_MEMORY
        {
            // The memory set has a different form: its second entry is a fixed command string
            // rather than a prefixed id, and its third entry is null, so consumers must handle a
            // null slot.
            get { return new string[] { FsmCommand.ID_MEMORY, "=MEM|DATA", null }; }
        }

        public const string MEMORY_COUNT = "=MEM|COUNT";
        public const string UNLOCK = "!BPSLC";
    }
}
