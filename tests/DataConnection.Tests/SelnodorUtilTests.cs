using System;
using System.Diagnostics;
using Xunit;

namespace DataConnection.Tests
{
    public class SelnodorUtilTests
    {
        static long VirtualBytes()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Process process = Process.GetCurrentProcess();
            process.Refresh();
            return process.VirtualMemorySize64;
        }

        [Fact]
        public void DisposingTwiceIsSafeAndADroppedBufferIsFreedByTheCollector()
        {
            SelnodorUtil util = new SelnodorUtil();
            util.Dispose();
            util.Dispose();

            long before = VirtualBytes();
            for (int i = 0; i < 400; i++)
            {
                new SelnodorUtil();
                if (i % 20 == 0) VirtualBytes();
            }
            // 400 work buffers of about 1.1 MB: dropped ones must not stay allocated
            Assert.True(VirtualBytes() - before < 100 * 1024 * 1024, "work buffers dropped without Dispose stayed allocated");
        }
    }
}
