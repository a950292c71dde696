/*
 * Holds the limits, data-block sizes and update identifiers for the 12 series: model and software
 * IDs matched in update information, install and working directories, the executable name, and
 * server-relative paths of the update information and the downloader. The separate namespace keeps
 * these classes from colliding with the same-named FsmConst in DATACONNECTION, whose sizes differ
 * (DATA_SIZE_SECRET is 1024 here and 4096 there).
 */
namespace DATACONNECTION_UNUSED
{
    internal static class FsmConst
    {
        public const int MAX_SPLICE_MODE_COUNT = 100;
        public const int MAX_HEAT_MODE_COUNT = 30;
        public const int MAX_MEMORY_COUNT = 2000;
        public const int MAX_IMAGE_COUNT = 100;

        public const int DATA_SIZE_SECRET = 1024;
        public const int DATA_SIZE_FLUID = 1024;
        public const int DATA_SIZE_LENS_COMP = 10240;
    }

    internal static class FsmUpdateInformation
    {
        public const string ID_FIRMWARE = "12SR";
        public const string ID_PC_SOFTWARE = "DC12";
        public const string DIRECTORY_PRGRAM_FILES = "C:\\Program Files\\Elnozo\\Data Connection For 12 Series\\";
        public const string DIRECTORY_ELNOZO = "C:\\Elnozo\\12Series\\DataConnection\\";
        public const string EXECUTABLE_NAME = "DataConnection12.exe";
        public const string DEFAULT_SERVER = "http://www.elnozo.example";
        public const string DEFAULT_LOCATION_UPDATE_INFORMATION = "/dev/splicers/12Series/Update/UpdateInformation12Series.xml";
        public const string DEFAULT_LOCATION_DOWNLOADER = "/dev/splicers/12Series/Update/DataConnection/DC_dlr.selnodor";
    }
}
