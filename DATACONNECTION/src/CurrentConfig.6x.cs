/*
 * Holds process-wide settings: culture, upgrade flag, user type, and which model the program
 * targets. JudgeFileForModel decides the model from marker files named 61S and 62S beside the
 * executable. It must run before isFor61S or IsUnknown are read, or both stay false.
 */
using System.IO;
using System.Windows.Forms;
using System.Globalization;

namespace DATACONNECTION
{
    static class CurrentConfig
    {
        public static CultureInfo currentCulture;
        public static bool isDoingUpgrade = false;

        public enum EnUserType
        {
            USER_NORMAL,
            USER_AGENT
        }
        public static EnUserType userType_ = EnUserType.USER_NORMAL;

        private static bool isFor61S_ = false;
        public static bool isFor61S
        {
            get
            {
                return isFor61S_;
            }
        }

        private static bool isUnknown_ = false;
        public static bool IsUnknown
        {
            get
            {
                return isUnknown_;
            }
        }

        public static void JudgeFileForModel()
        {
            bool is61exist = File.Exists(Path.GetDirectoryName(Application.ExecutablePath) + "\\61S");
            bool is62exist = File.Exists(Path.GetDirectoryName(Application.ExecutablePath) + "\\62S");

            isFor61S_ = is61exist;

            // The model is unknown when both markers or neither exist. isFor61S is still true
            // whenever 61S exists, even when IsUnknown is true as well.
            isUnknown_ = (is61exist && is62exist) || (!is61exist && !is62exist);
        }
    }
}
