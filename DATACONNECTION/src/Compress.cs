/*
 * Reads and writes whole files as byte arrays, reorders bytes with a reversible block shuffle, and
 * wraps GZip compression and decompression over in-memory streams. ShuffleEX and both GZip methods
 * return their results through ref parameters. They return false on success and true when any
 * exception was caught, so callers test for true to detect failure. The shuffle's second mode is
 * the exact inverse of its first when called with the same pattern. GZipDecompress takes its
 * output capacity from the array the caller passes in.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;



namespace DATACONNECTION
{
    static class Compress
    {
        /// <summary>
        /// ファイルからbyte配列に読み込みます。
        /// </summary>
        /// <param name="fileName"></param>
        public static byte[] ReadFileStream(String fileName)
        {
            byte[] byteStream;

            using (FileStream inputStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                // Sized from the stream length, so the whole file is held in memory at once.
                byteStream = new byte[inputStream.Length];

                inputStream.Read(byteStream, 0, byteStream.Length);
            }

            return byteStream;
        }

        /// <summary>
        /// byte配列からファイルに書き込みます。
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="byteArray"></param>
        public static void WriteFileStream(String fileName, byte[] byteArray)
        {
            // FileMode.Create replaces an existing file or creates a new one.
            using (FileStream outputStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                outputStream.Write(byteArray, 0, byteArray.Length);
            }
        }

        /// <summary>
        /// ShuffleEXメソッド
        /// </summary>
        /// <param name="pIBuffer"></param>
        /// <param name="pOBuffer"></param>
        /// <param name="pShuffle"></param>
        /// <param name="pPattern"></param>
        /// <returns></returns>
        public static bool ShuffleEX(byte[] pIBuffer, ref byte[] pOBuffer, bool pShuffle, int pPattern)
        {
            try
            {
                int dataLen = pIBuffer.Length;
                // The output is always a fresh array of the input's length, replacing whatever the
                // caller passed in. A null input or a zero pattern throws and lands in the catch,
                // which returns true.
                pOBuffer = new byte[dataLen];

                // Both operands are int, so the division already truncates and decimal.Truncate
                // leaves it unchanged. Example: 10 bytes with pattern 4 give nLoop 2 and nMod 2.
                int nLoop = (int)decimal.Truncate(dataLen / pPattern);
                int nMod = dataLen % pPattern;
                int oIndex = 0;
                int iIndex = 0;

                if (pShuffle)
                {
                    if (nMod != 0)
                    {
                        //最初の余りのデータをコピー
                        for (int j = 0; j < nMod; j++)
                        {
                            // In shuffle mode the last nMod input bytes go to the front in reverse
                            // order: with 10 bytes and nMod 2, out[0]=in[9] and out[1]=in[8].
                            pOBuffer[j] = pIBuffer[dataLen - j - 1];
                        }
                    }
                    for (int i = 0; i < pPattern; i++)
                    {
                        for (int j = 0; j < nLoop; j++)
                        {
                            // Each run of nLoop consecutive input bytes starting at i*nLoop is
                            // spread into every pattern-th slot, counted from the end of each
                            // block and shifted past the remainder. With pattern 4, nLoop 2 and
                            // nMod 2, in[0] and in[1] go to out[5] and out[9], and in[6] and in[7]
                            // go to out[2] and out[6].
                            oIndex = (j * pPattern) + (pPattern - (i + 1)) + nMod;
                            iIndex = i * nLoop + j;
                            pOBuffer[oIndex] = pIBuffer[iIndex];
                        }
                    }
                }
                else
                {
                    if (nMod != 0)
                    {
                        //最初の余りのデータをコピー
                        for (int j = 0; j < nMod; j++)
                        {
                            pOBuffer[dataLen - j - 1] = pIBuffer[j];
                        }
                    }

                    for (int i = 0; i < pPattern; i++)
                    {
                        for (int j = 0; j < nLoop; j++)
                        {
                            oIndex = (j * pPattern) + (pPattern - (i + 1)) + nMod;
                            iIndex = i * nLoop + j;
                            // Unshuffle uses the same index pairs in the opposite direction, so
                            // ShuffleEX(x, ref y, true, p) followed by ShuffleEX(y, ref z, false,
                            // p) restores x.
                            pOBuffer[iIndex] = pIBuffer[oIndex];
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

        /// <summary>
        /// GZip圧縮を行います。
        /// </summary>
        /// <param name="byteArray"></param>
        /// <param name="compressBuffer"></param>
        /// <returns></returns>
        public static bool GZipCompress(byte[] byteArray, ref byte[] compressBuffer)
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                // leaveOpen keeps ms usable after the GZipStream is disposed. Disposing flushes
                // the remaining compressed data and the GZip trailer, which is why ToArray runs
                // only after the using block.
                using (GZipStream compressStream = new GZipStream(ms, CompressionMode.Compress, leaveOpen: true))
                {
                    compressStream.Write(byteArray, 0, byteArray.Length);
                }
                compressBuffer = ms.ToArray();
                return false;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// GZip伸長を行います。
        /// </summary>
        /// <param name="byteArray"></param>
        /// <param name="decompressBuffer"></param>
        /// <returns></returns>
        public static bool GZipDecompress(byte[] byteArray, ref byte[] decompressBuffer)
        {
            try
            {
                // The incoming decompressBuffer only supplies a capacity. It must be non-null,
                // since null throws and returns true, and at least as long as the expected output.
                // The loop ends when the stream has no more data or the buffer is full.
                byte[] tempBuff = new byte[decompressBuffer.Length];
                Int32 len = 0;
                Int32 read;
                using (GZipStream gzip = new GZipStream(new MemoryStream(byteArray), CompressionMode.Decompress))
                {
                    while ((read = gzip.Read(tempBuff, len, tempBuff.Length - len)) > 0) len += read;
                }

                // The result is trimmed to the bytes actually read; for example, a 4096-byte
                // buffer that receives 1500 bytes is replaced by a 1500-byte array.
                decompressBuffer = new byte[len];
                Array.Copy(tempBuff, 0, decompressBuffer, 0, len);

                return false;


            }
            catch
            {
                return true;
            }
        }

    }//classの終わり


}
