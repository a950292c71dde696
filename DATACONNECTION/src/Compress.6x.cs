/*
 * Reads and writes whole files as byte arrays, reorders bytes with a reversible interleave, and
 * gzips or ungzips buffers in memory. The methods are independent of one another and share no
 * state. ShuffleEX, GZipCompress and GZipDecompress report through their return value: false means
 * success and true means an exception was caught. Their results come back through a ref parameter.
 * GZipDecompress also reads that parameter's incoming length as its output capacity, so the caller
 * must preallocate it.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace DATACONNECTION
{
    /// <summary>
    /// Every message is prefixed with "CompressException : ", so an empty message still identifies
    /// the type.
    /// </summary>
    class CompressException : ApplicationException
    {
        public CompressException(string msg = "") : base("CompressException : " + msg) { }
    }

    static class Compress
    {
        //Read File Stream
        public static byte[] ReadFileStream(string fileName)
        {
            byte[] bfBuffer;
            using (FileStream myFsr = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                bfBuffer = new byte[myFsr.Length];
                myFsr.Read(bfBuffer, 0, bfBuffer.Length);
            }
            return bfBuffer;
        }

        //Write File Stream
        public static void WriteFileStream(string fileName, byte[] byteArray)
        {
            using (FileStream myFsw = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                myFsw.Write(byteArray, 0, byteArray.Length);
            }
        }

        //Convert Byte Array for EX
        public static Boolean ShuffleEX(byte[] pIBuffer, ref byte[] pOBuffer, Boolean pShuffle, Int32 pPattern)
        {
            try
            {
                Int32 iSize = pIBuffer.Length;

                pOBuffer = new byte[iSize];

                // iSize / pPattern is already integer division, so iWidth is the number of full
                // groups of pPattern bytes. A pPattern of 0 throws here and the method returns
                // true.
                int iWidth = (int)Decimal.Truncate(new Decimal(iSize / pPattern));
                Int32 iRemain = iSize % pPattern;

                Int32 iI, iJ;

                // Trace with iSize 10 and pPattern 3, so iWidth is 3 and iRemain is 1. Shuffling
                // sets out[0] = in[9]. Then j=0 fills slots 3, 6, 9; j=1 fills 2, 5, 8; j=2 fills
                // 1, 4, 7. Every output slot is written exactly once.
                if (pShuffle == true)
                {
                    //for splice image
                    if (iRemain != 0)
                    {
                        // The iRemain trailing bytes that do not fill a whole group go, reversed,
                        // to the front of the output.
                        for (Int32 i = 0; i < iRemain; i++)
                        {
                            pOBuffer[i] = pIBuffer[iSize - i - 1];
                        }
                    }

                    for (Int32 j = 0; j < pPattern; j++)
                    {
                        for (Int32 k = 0; k < iWidth; k++)
                        {
                            // Input block j, which is contiguous, is spread with stride pPattern
                            // into column pPattern-j-1, offset past the leading remainder bytes.
                            iJ = k * pPattern + (pPattern - j - 1) + iRemain;
                            iI = j * iWidth + k;

                            pOBuffer[iJ] = pIBuffer[iI];
                        }
                    }
                }
                else
                {
                    //for splice image
                    if (iRemain != 0)
                    {
                        // This undoes the shuffle branch. It reads the same index pairs in the
                        // opposite direction, so shuffling and then unshuffling with the same
                        // pPattern restores the input.
                        for (Int32 i = 0; i < iRemain; i++)
                        {
                            pOBuffer[iSize - i - 1] = pIBuffer[i];
                        }
                    }

                    for (Int32 j = 0; j < pPattern; j++)
                    {
                        for (Int32 k = 0; k < iWidth; k++)
                        {
                            iJ = k * pPattern + (pPattern - j - 1) + iRemain;
                            iI = j * iWidth + k;

                            pOBuffer[iI] = pIBuffer[iJ];
                        }
                    }
                }

                return false;
            }
            catch
            {
                return true;
            }
        }

        //Compress
        public static Boolean GZipCompress(byte[] byteArray, ref byte[] compressBuffer)
        {
            try
            {
                MemoryStream memoryStream = new MemoryStream();
                // leaveOpen is true so memoryStream survives disposal of the GZipStream. Disposal
                // writes the gzip trailer, which is why ToArray runs only after the using block.
                using (GZipStream myGsr = new GZipStream(memoryStream, CompressionMode.Compress, true))
                {
                    myGsr.Write(byteArray, 0, byteArray.Length);
                }

                compressBuffer = memoryStream.ToArray();

                return false;
            }
            catch
            {
                return true;
            }
        }

        //Decompress
        public static Boolean GZipDecompress(byte[] byteArray, ref byte[] decompressBuffer)
        {
            try
            {
                // The caller's decompressBuffer length caps the output; a null decompressBuffer
                // throws and the method returns true.
                Byte[] buffer = new Byte[decompressBuffer.Length];
                Int32 len = 0;
                Int32 read = 0;

                using (MemoryStream memoryStream = new MemoryStream(byteArray))
                {
                    using (GZipStream myGsr = new GZipStream(memoryStream, CompressionMode.Decompress))
                    {
                        // Reading loops because one Read may return fewer bytes than requested. It
                        // stops at end of stream or when the buffer is full, so any data past the
                        // capacity is dropped.
                        do
                        {
                            read = myGsr.Read(buffer, len, buffer.Length - len);
                            len += read;
                        } while (read > 0 && len < buffer.Length);
                    }
                }

                // The result is trimmed to the bytes actually read.
                decompressBuffer = new Byte[len];

                Array.Copy(buffer, 0, decompressBuffer, 0, len);

                return false;
            }
            catch
            {
                return true;
            }
        }
    }
}
