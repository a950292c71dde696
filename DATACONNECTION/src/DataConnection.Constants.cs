/*
 * Compile-time limits on entry counts and fixed byte sizes of data blocks, shared across the
 * namespace.
 */
namespace DATACONNECTION
{
    static class FsmConst
    {
        //FileData
        public const int MAX_SPLICE_MODE_COUNT = 100;
        public const int MAX_HEAT_MODE_COUNT = 30;
        public const int DEFAULT_MEMORY_COUNT = 200;
        public const int MAX_IMAGE_COUNT = 100;
        public const int KEY_WORD_LENGTH = 40;
        public const int DATA_SIZE_SECRET = 4096;
        public const int DATA_SIZE_FLUID = 1024;
        public const int DATA_SIZE_LENS_COMP = 5128;
    }
}
