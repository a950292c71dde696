/*
 * Holds one fixed-size block of unmanaged memory, used as an int buffer. It is allocated when the
 * object is constructed and freed by Dispose, or by the finalizer if Dispose is never called.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

using System.Drawing.Imaging;
using System.Windows.Forms;

public class SelnodorUtil : IDisposable
{
    Bitmap Bp;
    unsafe int* WorkBuf;

    public unsafe SelnodorUtil()
    {
        // The block is allocated once here and never resized.
        WorkBuf = (int*)Marshal.AllocHGlobal(1152056);
    }

    unsafe private void FreeWorkBuf()
    {
        Marshal.FreeHGlobal((IntPtr)WorkBuf);
    }

    ~SelnodorUtil()
    {
        FreeWorkBuf();
    }

    protected virtual unsafe void Dispose(bool disposing)
    {
        if(disposing)
        {
            Marshal.FreeHGlobal((IntPtr)WorkBuf);
            // Setting the pointer to null marks the block as released.
            WorkBuf = null;
        }
    }

    public void Dispose()
    {
        this.Dispose(true);
        // Skipping finalization keeps the finalizer from freeing the same block a second time.
        GC.SuppressFinalize(this);
    }
}
